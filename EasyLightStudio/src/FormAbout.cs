/*
 * Fills a fixed-size About dialog with localized text from L.s, the assembly version and the logo,
 * then lays out its controls. ButtonOK is both the accept and the cancel button, so Enter and
 * Escape both close the dialog with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Shows the program's name, version and licence state: the licensee read from the key, or
	/// the demo label when the program runs in demo mode.
	/// </summary>
	public class FormAbout : System.Windows.Forms.Form
	{
		public FormAbout()
		{
			InitializeComponent();

			Text = L.s("FORM_ABOUT_TITLE");
			LabelName.Text = Resource.application_name;
			LabelVersion.Text = L.s("FORM_ABOUT_VERSION") + " " + typeof(FormAbout).Assembly.GetName().Version.ToString(3);
			if (Globals.IsDemo)
			{
				LabelLicence.Text = L.s("WORD_DEMO_LABEL");
			}
			else
			{
				LabelLicence.Text = L.s("WORD_LICENSE_LABEL") + " " + Globals.USB_Key.GetUserName();
			}
			ButtonOK.Text = L.s("WORD_OK");

			Icon = Resource.logo;
			// Asks the icon for its 48 by 48 image, the same size as the PictureBox set up in
			// InitializeComponent.
			PictureLogo.Image = new Icon(Resource.logo, 48, 48).ToBitmap();
		}

		private void InitializeComponent()
		{
			PictureLogo = new System.Windows.Forms.PictureBox();
			LabelName = new System.Windows.Forms.Label();
			LabelVersion = new System.Windows.Forms.Label();
			LabelLicence = new System.Windows.Forms.Label();
			ButtonOK = new System.Windows.Forms.Button();
			SuspendLayout();

			PictureLogo.Location = new Point(12, 12);
			PictureLogo.Size = new Size(48, 48);
			PictureLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;

			LabelName.Font = new Font(Font, FontStyle.Bold);
			LabelName.Location = new Point(72, 12);
			LabelName.Size = new Size(240, 16);
			LabelVersion.Location = new Point(72, 34);
			LabelVersion.Size = new Size(240, 13);
			LabelLicence.Location = new Point(72, 53);
			LabelLicence.Size = new Size(240, 26);

			ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			ButtonOK.Location = new Point(237, 88);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 0;

			AcceptButton = ButtonOK;
			CancelButton = ButtonOK;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(324, 123);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(PictureLogo);
			Controls.Add(LabelName);
			Controls.Add(LabelVersion);
			Controls.Add(LabelLicence);
			Controls.Add(ButtonOK);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.PictureBox PictureLogo;
		private System.Windows.Forms.Label LabelName;
		private System.Windows.Forms.Label LabelVersion;
		private System.Windows.Forms.Label LabelLicence;
		private System.Windows.Forms.Button ButtonOK;
	}
}
