namespace EasyLightStudio
{
	public partial class FormServicePassword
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServicePassword));
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			TextBoxPassword = new System.Windows.Forms.TextBox();
			SuspendLayout();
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
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// TextBoxPassword
			// 
			resources.ApplyResources(TextBoxPassword, "TextBoxPassword");
			TextBoxPassword.Name = "TextBoxPassword";
			TextBoxPassword.UseSystemPasswordChar = true;
			// 
			// FormServicePassword
			// 
			AcceptButton = ButtonOK;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = ButtonCancel;
			ControlBox = false;
			Controls.Add(TextBoxPassword);
			Controls.Add(label1);
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOK);
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormServicePassword";
			ShowInTaskbar = false;
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TextBoxPassword;
	}
}
