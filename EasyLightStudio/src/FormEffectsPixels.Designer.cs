namespace EasyLightStudio
{
    partial class FormEffectsPixels
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEffectsPixels));
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.PictureBoxColor1 = new System.Windows.Forms.PictureBox();
            this.TextBoxDuration = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.PictureBoxColor2 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxColor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxColor2)).BeginInit();
            this.SuspendLayout();
            // 
            // m_PictureBox
            // 
            resources.ApplyResources(this.m_PictureBox, "m_PictureBox");
            this.m_PictureBox.BackColor = System.Drawing.Color.LightGray;
            this.m_PictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.TabStop = false;
            this.m_PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBox_Paint);
            this.m_PictureBox.DoubleClick += new System.EventHandler(this.PictureBox_DoubleClick);
            this.m_PictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseDown);
            this.m_PictureBox.MouseLeave += new System.EventHandler(this.PictureBox_MouseLeave);
            this.m_PictureBox.MouseHover += new System.EventHandler(this.PictureBox_MouseHover);
            this.m_PictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseMove);
            this.m_PictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseUp);
            this.m_PictureBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseWheel);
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
            // PictureBoxColor1
            // 
            resources.ApplyResources(this.PictureBoxColor1, "PictureBoxColor1");
            this.PictureBoxColor1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PictureBoxColor1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PictureBoxColor1.Name = "PictureBoxColor1";
            this.PictureBoxColor1.TabStop = false;
            this.PictureBoxColor1.Click += new System.EventHandler(this.PictureBoxColor1_Click);
            this.PictureBoxColor1.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxColor1_Paint);
            // 
            // TextBoxDuration
            // 
            resources.ApplyResources(this.TextBoxDuration, "TextBoxDuration");
            this.TextBoxDuration.Name = "TextBoxDuration";
            this.TextBoxDuration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxDuration_KeyDown);
            this.TextBoxDuration.Leave += new System.EventHandler(this.TextBoxDuration_Leave);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // PictureBoxColor2
            // 
            resources.ApplyResources(this.PictureBoxColor2, "PictureBoxColor2");
            this.PictureBoxColor2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PictureBoxColor2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PictureBoxColor2.Name = "PictureBoxColor2";
            this.PictureBoxColor2.TabStop = false;
            this.PictureBoxColor2.Click += new System.EventHandler(this.PictureBoxColor2_Click);
            this.PictureBoxColor2.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxColor2_Paint);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // FormEffectsPixels
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.PictureBoxColor2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.PictureBoxColor1);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.m_PictureBox);
            this.Controls.Add(this.TextBoxDuration);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEffectsPixels";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEffectsPixels_KeyDown);
            this.Resize += new System.EventHandler(this.FormEffectsPixels_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxColor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxColor2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.PictureBox m_PictureBox;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.PictureBox PictureBoxColor1;
        private System.Windows.Forms.TextBox TextBoxDuration;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox PictureBoxColor2;
        private System.Windows.Forms.Label label3;
    }
}
