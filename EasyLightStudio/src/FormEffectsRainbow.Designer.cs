namespace EasyLightStudio
{
    partial class FormEffectsRainbow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsRainbow));
            this.TextBoxCycleDuration = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TextBoxNFrames = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TextBoxDuration = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TextBoxFps = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TextBoxFrameDuration = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.TextBoxCycleLength = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CheckBoxStartEmpty = new System.Windows.Forms.CheckBox();
            this.ComboBoxDirection = new System.Windows.Forms.ComboBox();
            this.CheckBoxEndEmpty = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // TextBoxCycleLength
            // 
            resources.ApplyResources(this.TextBoxCycleLength, "TextBoxCycleLength");
            this.TextBoxCycleLength.Name = "TextBoxCycleLength";
            this.TextBoxCycleLength.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxCycleLength_KeyDown);
            this.TextBoxCycleLength.Leave += new System.EventHandler(this.TextBoxCycleLength_Leave);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // CheckBoxStartEmpty
            // 
            resources.ApplyResources(this.CheckBoxStartEmpty, "CheckBoxStartEmpty");
            this.CheckBoxStartEmpty.Name = "CheckBoxStartEmpty";
            this.CheckBoxStartEmpty.UseVisualStyleBackColor = true;
            this.CheckBoxStartEmpty.CheckedChanged += new System.EventHandler(this.CheckBoxEmpty_CheckedChanged);
            // 
            // ComboBoxDirection
            // 
            resources.ApplyResources(this.ComboBoxDirection, "ComboBoxDirection");
            this.ComboBoxDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxDirection.FormattingEnabled = true;
            this.ComboBoxDirection.Name = "ComboBoxDirection";
            // 
            // CheckBoxEndEmpty
            // 
            resources.ApplyResources(this.CheckBoxEndEmpty, "CheckBoxEndEmpty");
            this.CheckBoxEndEmpty.Name = "CheckBoxEndEmpty";
            this.CheckBoxEndEmpty.UseVisualStyleBackColor = true;
            this.CheckBoxEndEmpty.CheckedChanged += new System.EventHandler(this.CheckBoxEndEmpty_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // FormEffectsRainbow
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ControlBox = false;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.CheckBoxEndEmpty);
            this.Controls.Add(this.ComboBoxDirection);
            this.Controls.Add(this.CheckBoxStartEmpty);
            this.Controls.Add(this.TextBoxCycleLength);
            this.Controls.Add(this.label6);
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
            this.Name = "FormEffectsRainbow";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsRainbow_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox TextBoxCycleDuration;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TextBoxNFrames;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TextBoxDuration;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TextBoxFps;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TextBoxFrameDuration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.TextBox TextBoxCycleLength;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox CheckBoxStartEmpty;
        private System.Windows.Forms.ComboBox ComboBoxDirection;
        private System.Windows.Forms.CheckBox CheckBoxEndEmpty;
        private System.Windows.Forms.Label label7;
    }
}
