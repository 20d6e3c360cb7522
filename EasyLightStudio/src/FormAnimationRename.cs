/*
 * Edits a name in a text box. OK copies the text into AnimationName, while Cancel leaves the name
 * passed in, so AnimationName can be read either way. F1 opens the help page.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Edits an animation's name; the caller stores AnimationName after OK.
	/// </summary>
	public class FormAnimationRename : System.Windows.Forms.Form
	{
		public string AnimationName;

		public FormAnimationRename(string name, int i_animation)
		{
			InitializeComponent();

			// The title shows the index one-based, so index 0 appears as 1.
			Text = L.s("CTX_ANM_REN") + " " + (i_animation + 1);
			label1.Text = L.s("WORD_Name");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");
			TextBoxName.Text = name;
			AnimationName = name;

			Icon = Resource.logo;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// The text is taken as typed, with no trimming or check, so an empty name is accepted.
			AnimationName = TextBoxName.Text;
			this.DialogResult = DialogResult.OK;
		}

		private void FormAnimationRename_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#rename");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			TextBoxName = new System.Windows.Forms.TextBox();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			TextBoxName.Location = new Point(130, 12);
			TextBoxName.Name = "TextBoxName";
			TextBoxName.Size = new Size(140, 20);
			TextBoxName.TabIndex = 0;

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
			Controls.Add(TextBoxName);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormAnimationRename_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TextBoxName;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
