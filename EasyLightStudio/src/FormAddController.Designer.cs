using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormAddController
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

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddController));
            label1 = new System.Windows.Forms.Label();
            TextBoxAddress = new System.Windows.Forms.TextBox();
            ComboChannels = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            ButtonOK = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            ComboRGB = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // TextBoxAddress
            // 
            resources.ApplyResources(TextBoxAddress, "TextBoxAddress");
            TextBoxAddress.Name = "TextBoxAddress";
            // 
            // ComboChannels
            // 
            resources.ApplyResources(ComboChannels, "ComboChannels");
            ComboChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboChannels.FormattingEnabled = true;
            ComboChannels.Name = "ComboChannels";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";
            ButtonOK.UseVisualStyleBackColor = true;
            ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            ButtonCancel.Click += new System.EventHandler(ButtonCancel_Click);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // ComboRGB
            // 
            resources.ApplyResources(ComboRGB, "ComboRGB");
            ComboRGB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboRGB.FormattingEnabled = true;
            ComboRGB.Name = "ComboRGB";
            // 
            // FormAddController
            // 
            AcceptButton = ButtonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = ButtonCancel;
            ControlBox = false;
            Controls.Add(label3);
            Controls.Add(ComboRGB);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(label2);
            Controls.Add(ComboChannels);
            Controls.Add(TextBoxAddress);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAddController";
            ShowInTaskbar = false;
            KeyDown += new System.Windows.Forms.KeyEventHandler(FormAddController_KeyDown);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TextBoxAddress;
        private System.Windows.Forms.ComboBox ComboChannels;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox ComboRGB;
    }
}
