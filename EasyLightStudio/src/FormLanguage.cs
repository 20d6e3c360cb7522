using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Chooses the language of the texts. On OK the code is stored and saved and the strings are
	/// reloaded, so windows opened afterwards use the new language.
	/// </summary>
	public class FormLanguage : System.Windows.Forms.Form
	{
		// Codes read by L.Init_Languages_Strings, in the order of the combo's items; each language
		// is named in its own tongue.
		private static readonly string[] m_Codes = { "en", "it" };
		private static readonly string[] m_Names = { "English", "Italiano" };

		public FormLanguage()
		{
			InitializeComponent();

			Text = L.s("FORM_LANG_TITLE");
			label1.Text = L.s("FORM_LANG_LABEL");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			ComboLanguage.Items.AddRange(m_Names);
			ComboLanguage.SelectedIndex = (Globals.LanguageCode == "it") ? 1 : 0;

			Icon = Resource.logo;
		}

		internal void ButtonOK_Click(object sender, System.EventArgs e)
		{
			string code = m_Codes[ComboLanguage.SelectedIndex];
			Globals.LanguageCode = code;
			Globals.Preferences.LanguageCode = code;
			Globals.Preferences.Save();
			L.Init_Languages_Strings();
			this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			ComboLanguage = new System.Windows.Forms.ComboBox();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			ComboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ComboLanguage.Location = new Point(130, 12);
			ComboLanguage.Name = "ComboLanguage";
			ComboLanguage.Size = new Size(140, 21);
			ComboLanguage.TabIndex = 0;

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
			Controls.Add(ComboLanguage);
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
		private System.Windows.Forms.ComboBox ComboLanguage;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
