using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Cuts an animation down to a chosen number of frames: the frames past it are dropped and
	/// Duration_us follows.
	/// </summary>
	public class FormAnimationSetFrame : System.Windows.Forms.Form
	{
		private Animation m_Animation;

		public FormAnimationSetFrame(Project project, int i_animation)
		{
			InitializeComponent();
			m_Animation = (Animation)project.Animations[i_animation];

			Text = L.s("CTX_ANM_TRNC") + " - " + m_Animation.Name;
			label1.Text = L.s("FORM_ANIM_NFRAMES");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");
			// Only fewer frames can be chosen: there is nothing to fill new ones with.
			NumericNFrames.Maximum = System.Math.Max(1, m_Animation.N_Frames);
			NumericNFrames.Value = NumericNFrames.Maximum;

			Icon = Resource.logo;
		}

		internal void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// Frames past N_Frames stay in the temp file but are never read or saved again.
			m_Animation.N_Frames = (int)NumericNFrames.Value;
			m_Animation.Duration_us = (long)m_Animation.N_Frames * m_Animation.Frame_Duration_us;
			this.DialogResult = DialogResult.OK;
		}

		private void FormAnimationSetFrame_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#set_frame");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			NumericNFrames = new System.Windows.Forms.NumericUpDown();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			NumericNFrames.Location = new Point(130, 12);
			NumericNFrames.Name = "NumericNFrames";
			NumericNFrames.Size = new Size(140, 20);
			NumericNFrames.Minimum = 1;
			NumericNFrames.TabIndex = 0;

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
			Controls.Add(NumericNFrames);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormAnimationSetFrame_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown NumericNFrames;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
