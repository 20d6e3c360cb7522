/*
 * Closes with OK only once the typed text parses as an int, leaving the number in NewAddress;
 * Cancel closes without checking it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Asks the new address of a SMART controller; the caller sends it to the device.
	/// </summary>
	public class FormSmartEditAddress : System.Windows.Forms.Form
	{
		public int NewAddress;

		public FormSmartEditAddress(string name)
		{
			InitializeComponent();

			Text = L.s("FORM_SMARTADDR_TITLE");
			label1.Text = string.Format(L.s("FORM_SMARTADDR_LABEL"), name);
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			Icon = Resource.logo;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// On a parse failure TryParse sets NewAddress to 0 and the dialog stays open after the
			// error, so callers read NewAddress only after OK.
			if (!int.TryParse(TextBoxAddress.Text, out NewAddress))
			{
				MessageBox.Show(L.s("FORM_EDITCTR_ADDR_ERR"), L.s("WORD_Error"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			TextBoxAddress = new System.Windows.Forms.TextBox();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(170, 13);
			TextBoxAddress.Location = new Point(190, 12);
			TextBoxAddress.Name = "TextBoxAddress";
			TextBoxAddress.Size = new Size(80, 20);
			TextBoxAddress.TabIndex = 0;

			ButtonOK.Location = new Point(114, 48);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 1;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 48);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 2;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 83);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(label1);
			Controls.Add(TextBoxAddress);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TextBoxAddress;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
