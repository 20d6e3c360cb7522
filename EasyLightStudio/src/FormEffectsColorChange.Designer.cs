namespace EasyLightStudio
{
    partial class FormEffectsColorChange
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsColorChange));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.TextBoxFrameDuration = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TextBoxFps = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TextBoxNFrames = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TextBoxDuration = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TextBoxCycleDuration = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            // 
            // TextBoxFrameDuration
            // 
            resources.ApplyResources(this.TextBoxFrameDuration, "TextBoxFrameDuration");
            this.TextBoxFrameDuration.Name = "TextBoxFrameDuration";
            this.TextBoxFrameDuration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxFrameDuration_KeyDown);
            this.TextBoxFrameDuration.Leave += new System.EventHandler(this.TextBoxFrameDuration_Leave);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TextBoxFps
            // 
            resources.ApplyResources(this.TextBoxFps, "TextBoxFps");
            this.TextBoxFps.Name = "TextBoxFps";
            this.TextBoxFps.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TextBoxNFrames
            // 
            resources.ApplyResources(this.TextBoxNFrames, "TextBoxNFrames");
            this.TextBoxNFrames.Name = "TextBoxNFrames";
            this.TextBoxNFrames.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // TextBoxDuration
            // 
            resources.ApplyResources(this.TextBoxDuration, "TextBoxDuration");
            this.TextBoxDuration.Name = "TextBoxDuration";
            this.TextBoxDuration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxDuration_KeyDown);
            this.TextBoxDuration.Leave += new System.EventHandler(this.TextBoxDuration_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // TextBoxCycleDuration
            // 
            resources.ApplyResources(this.TextBoxCycleDuration, "TextBoxCycleDuration");
            this.TextBoxCycleDuration.Name = "TextBoxCycleDuration";
            this.TextBoxCycleDuration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxCycleDuration_KeyDown);
            this.TextBoxCycleDuration.Leave += new System.EventHandler(this.TextBoxCycleDuration_Leave);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // FormEffectsColorChange
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ControlBox = false;
            this.Controls.Add(this.TextBoxCycleDuration);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.TextBoxNFrames);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TextBoxDuration);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TextBoxFps);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TextBoxFrameDuration);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEffectsColorChange";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsColorChange_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.TextBox TextBoxFrameDuration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TextBoxFps;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TextBoxNFrames;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TextBoxDuration;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TextBoxCycleDuration;
        private System.Windows.Forms.Label label5;
    }
}
