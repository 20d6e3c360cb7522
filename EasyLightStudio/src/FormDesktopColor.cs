/*
 * Two swatch buttons hold the gradient colours in their BackColor. One shared Click handler opens
 * a ColorDialog on whichever button raised it and paints the choice back into that button. Only OK
 * copies both BackColors into Globals.Preferences and saves them; Cancel drops the edits.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Picks the two colours of the views' background gradient (ScreenGradient1 at the top,
	/// ScreenGradient2 at the bottom). The preferences change and are saved only on OK.
	/// </summary>
	public class FormDesktopColor : System.Windows.Forms.Form
	{
		public FormDesktopColor(ProjectViewManager manager, MainForm mainform, Project project)
		{
			InitializeComponent();

			Text = L.s("FORM_DESKCLR_TITLE");
			label1.Text = L.s("FORM_DESKCLR_TOP");
			label2.Text = L.s("FORM_DESKCLR_BOTTOM");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			// The swatches hold the colours being edited until OK.
			ButtonColor1.BackColor = Globals.Preferences.ScreenGradient1;
			ButtonColor2.BackColor = Globals.Preferences.ScreenGradient2;

			Icon = Resource.logo;
		}

		private void ButtonColor_Click(object sender, System.EventArgs e)
		{
			// The sender is cast to Button, so this handler suits only the two swatches it is
			// wired to.
			Button swatch = (Button)sender;
			ColorDialog dialog = new ColorDialog();
			dialog.Color = swatch.BackColor;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				swatch.BackColor = dialog.Color;
			}
		}

		internal void ButtonOK_Click(object sender, System.EventArgs e)
		{
			Globals.Preferences.ScreenGradient1 = ButtonColor1.BackColor;
			Globals.Preferences.ScreenGradient2 = ButtonColor2.BackColor;
			// Both colours are set before Save, so they are stored together.
			Globals.Preferences.Save();
			this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			ButtonColor1 = new System.Windows.Forms.Button();
			label2 = new System.Windows.Forms.Label();
			ButtonColor2 = new System.Windows.Forms.Button();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 17);
			label1.Size = new Size(150, 13);
			ButtonColor1.Location = new Point(170, 12);
			ButtonColor1.Name = "ButtonColor1";
			ButtonColor1.Size = new Size(100, 23);
			ButtonColor1.TabIndex = 0;
			ButtonColor1.Click += new System.EventHandler(ButtonColor_Click);

			label2.Location = new Point(12, 46);
			label2.Size = new Size(150, 13);
			ButtonColor2.Location = new Point(170, 41);
			ButtonColor2.Name = "ButtonColor2";
			ButtonColor2.Size = new Size(100, 23);
			ButtonColor2.TabIndex = 1;
			ButtonColor2.Click += new System.EventHandler(ButtonColor_Click);

			ButtonOK.Location = new Point(114, 80);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 2;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 80);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 3;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 115);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(label1);
			Controls.Add(ButtonColor1);
			Controls.Add(label2);
			Controls.Add(ButtonColor2);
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
		private System.Windows.Forms.Button ButtonColor1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button ButtonColor2;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
