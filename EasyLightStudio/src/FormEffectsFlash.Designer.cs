namespace EasyLightStudio
{
    partial class FormEffectsFlash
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsFlash));
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.TextBoxFrames = new System.Windows.Forms.TextBox();
            this.TextBoxPixels = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TextBoxFrameDuration = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.PictureBoxColor = new System.Windows.Forms.PictureBox();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.PictureBoxBackgroundColor = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxBackgroundColor)).BeginInit();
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TextBoxFrames
            // 
            resources.ApplyResources(this.TextBoxFrames, "TextBoxFrames");
            this.TextBoxFrames.Name = "TextBoxFrames";
            this.TextBoxFrames.TextChanged += new System.EventHandler(this.TextBoxFrames_TextChanged);
            // 
            // TextBoxPixels
            // 
            resources.ApplyResources(this.TextBoxPixels, "TextBoxPixels");
            this.TextBoxPixels.Name = "TextBoxPixels";
            this.TextBoxPixels.TextChanged += new System.EventHandler(this.TextBoxPixels_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TextBoxFrameDuration
            // 
            resources.ApplyResources(this.TextBoxFrameDuration, "TextBoxFrameDuration");
            this.TextBoxFrameDuration.Name = "TextBoxFrameDuration";
            this.TextBoxFrameDuration.TextChanged += new System.EventHandler(this.TextBoxDuration_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // PictureBoxColor
            // 
            resources.ApplyResources(this.PictureBoxColor, "PictureBoxColor");
            this.PictureBoxColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PictureBoxColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PictureBoxColor.Name = "PictureBoxColor";
            this.PictureBoxColor.TabStop = false;
            this.PictureBoxColor.Click += new System.EventHandler(this.PictureBoxColor_Click);
            this.PictureBoxColor.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxColor_Paint);
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.Name = "ProgressBar";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // PictureBoxBackgroundColor
            // 
            resources.ApplyResources(this.PictureBoxBackgroundColor, "PictureBoxBackgroundColor");
            this.PictureBoxBackgroundColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PictureBoxBackgroundColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PictureBoxBackgroundColor.Name = "PictureBoxBackgroundColor";
            this.PictureBoxBackgroundColor.TabStop = false;
            this.PictureBoxBackgroundColor.Click += new System.EventHandler(this.PictureBoxBackgroundColor_Click);
            this.PictureBoxBackgroundColor.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxBackgroundColor_Paint);
            // 
            // FormEffectsFlash
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ControlBox = false;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.PictureBoxBackgroundColor);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.PictureBoxColor);
            this.Controls.Add(this.TextBoxFrameDuration);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TextBoxPixels);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TextBoxFrames);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEffectsFlash";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsFlash_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxBackgroundColor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TextBoxFrames;
        private System.Windows.Forms.TextBox TextBoxPixels;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TextBoxFrameDuration;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox PictureBoxColor;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox PictureBoxBackgroundColor;
    }
}
