/*
 * Resizes a project in place from a modal dialog. ResizeProject checks the new size and offset,
 * then rebuilds the project at that size. It adds back every controller with its LEDs shifted, and
 * every animation with its frames redrawn at the same shift. On failure the dialog shows an error
 * and stays open; on success it closes with OK, and F1 opens the help page.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Resizes the project and moves its LEDs and the pixels of every frame by an offset. The
	/// whole rebuild happens here; the caller only refreshes its views after OK.
	/// </summary>
	public class FormResize : System.Windows.Forms.Form
	{
		/// <summary>
		/// ResizeProject rebuilds this same object, so the caller sees the changes without taking
		/// anything back.
		/// </summary>
		private Project m_Project;

		public FormResize(Project project)
		{
			InitializeComponent();
			m_Project = project;

			Text = L.s("FORM_RESIZE_TITLE");
			label1.Text = L.s("WORD_Width");
			label2.Text = L.s("WORD_Height");
			label3.Text = L.s("FORM_RESIZE_OFFX");
			label4.Text = L.s("FORM_RESIZE_OFFY");
			ButtonOK.Text = L.s("WORD_OK");
			ButtonCancel.Text = L.s("WORD_Cancel");

			// The size fields start at the current size and the offsets at 0, so OK with no edits
			// rebuilds the same layout.
			NumericWidth.Value = m_Project.Width;
			NumericHeight.Value = m_Project.Height;
			// Mono drops the first edit of a NumericUpDown whose value never changed, so the
			// offsets are moved off 0 and back.
			NumericOffsetX.Value = 1;
			NumericOffsetX.Value = 0;
			NumericOffsetY.Value = 1;
			NumericOffsetY.Value = 0;

			Icon = Resource.logo;
		}

		/// <summary>
		/// Rebuilds the project at the size and offset in the controls. Returns false, leaving the
		/// project untouched, when an LED would fall outside the new size.
		/// </summary>
		internal bool ResizeProject()
		{
			Point offset = new Point((int)NumericOffsetX.Value, (int)NumericOffsetY.Value);
			Size size = new Size((int)NumericWidth.Value, (int)NumericHeight.Value);
			if (!m_Project.ResizeIsPossible(offset, size))
				return false;

			// Create clears controllers, animations and network controllers: keep them first.
			List<Controller> controllers = m_Project.ControllersMap.Values.ToList();
			ArrayList animations = m_Project.Animations;
			Dictionary<int, NetController> network = m_Project.NetworkControllers;
			int i_animation = m_Project.i_Animation;
			// Both buffers are made before Create, while Width and Height still give the old size;
			// they are reused for every frame of every animation.
			DirectBitmap oldFrame = new DirectBitmap(m_Project.Width, m_Project.Height, false);
			DirectBitmap newFrame = new DirectBitmap(size.Width, size.Height, false);

			m_Project.Create(size.Width, size.Height);

			foreach (Controller controller in controllers)
			{
				// Each controller comes back with its channel mode, address and colour order, then
				// its LEDs are placed channel by channel at the shifted spot: an LED at (3, 2)
				// with offset (-1, 4) goes to (2, 6).
				m_Project.AddController(controller.ChannelModeIndex, controller.Address, controller.RGB_Order);
				for (int i_channel = 0; i_channel < controller.Channels.Count; i_channel++)
				{
					foreach (Point p in ((Channel)controller.Channels[i_channel]).LEDs)
					{
						m_Project.AddLEDByAddress(p.X + offset.X, p.Y + offset.Y, controller.Address, i_channel, false);
					}
				}
			}

			// An animation keeps the frame size of the project it was made for, so each is made anew.
			foreach (Animation old in animations)
			{
				Animation animation = new Animation(m_Project);
				animation.Name = old.Name;
				animation.Frame_Duration_us = old.Frame_Duration_us;
				animation.N_Frames = old.N_Frames;
				animation.Duration_us = old.Duration_us;
				animation.GPIO = old.GPIO;
				animation.SoundIndex = old.SoundIndex;
				animation.type = old.type;
				animation.has_param = old.has_param;
				animation.parameters = old.parameters;
				for (int i_frame = 0; i_frame < old.N_Frames; i_frame++)
				{
					old.LoadBitmap(i_frame, oldFrame);
					// Clearing first keeps pixels of the previous frame out of the parts that the
					// shifted image does not cover.
					newFrame.SetBlack();
					newFrame.CopyImageNoAlpha(oldFrame, offset.X, offset.Y);
					animation.SaveBitmap(i_frame, newFrame);
				}
				m_Project.Animations.Add(animation);
			}

			m_Project.NetworkControllers = network;
			// The animation index saved before Create is put back, and its frame 0 is redrawn so
			// the views show the resized project.
			m_Project.i_Animation = i_animation;
			m_Project.RefreshFrameBitmap(i_animation, 0);
			return true;
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// A false result means nothing was changed, so the dialog stays open for other values.
			if (!ResizeProject())
			{
				MessageBox.Show(L.s("FORM_RESIZE_ERR"), L.s("WORD_Error"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void FormResize_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, Globals.HelpFile, "project_menu.htm#resize");
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			NumericWidth = new System.Windows.Forms.NumericUpDown();
			label2 = new System.Windows.Forms.Label();
			NumericHeight = new System.Windows.Forms.NumericUpDown();
			label3 = new System.Windows.Forms.Label();
			NumericOffsetX = new System.Windows.Forms.NumericUpDown();
			label4 = new System.Windows.Forms.Label();
			NumericOffsetY = new System.Windows.Forms.NumericUpDown();
			ButtonOK = new System.Windows.Forms.Button();
			ButtonCancel = new System.Windows.Forms.Button();
			SuspendLayout();

			label1.Location = new Point(12, 15);
			label1.Size = new Size(110, 13);
			NumericWidth.Location = new Point(130, 12);
			NumericWidth.Name = "NumericWidth";
			NumericWidth.Size = new Size(140, 20);
			NumericWidth.Minimum = 1;
			NumericWidth.Maximum = 10000;
			NumericWidth.TabIndex = 0;

			label2.Location = new Point(12, 44);
			label2.Size = new Size(110, 13);
			NumericHeight.Location = new Point(130, 41);
			NumericHeight.Name = "NumericHeight";
			NumericHeight.Size = new Size(140, 20);
			NumericHeight.Minimum = 1;
			NumericHeight.Maximum = 10000;
			NumericHeight.TabIndex = 1;

			label3.Location = new Point(12, 73);
			label3.Size = new Size(110, 13);
			NumericOffsetX.Location = new Point(130, 70);
			NumericOffsetX.Name = "NumericOffsetX";
			NumericOffsetX.Size = new Size(140, 20);
			NumericOffsetX.Minimum = -10000;
			NumericOffsetX.Maximum = 10000;
			NumericOffsetX.TabIndex = 2;

			label4.Location = new Point(12, 102);
			label4.Size = new Size(110, 13);
			NumericOffsetY.Location = new Point(130, 99);
			NumericOffsetY.Name = "NumericOffsetY";
			NumericOffsetY.Size = new Size(140, 20);
			NumericOffsetY.Minimum = -10000;
			NumericOffsetY.Maximum = 10000;
			NumericOffsetY.TabIndex = 3;

			ButtonOK.Location = new Point(114, 135);
			ButtonOK.Size = new Size(75, 23);
			ButtonOK.TabIndex = 4;
			ButtonOK.Click += new System.EventHandler(ButtonOK_Click);
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new Point(195, 135);
			ButtonCancel.Size = new Size(75, 23);
			ButtonCancel.TabIndex = 5;

			AcceptButton = ButtonOK;
			CancelButton = ButtonCancel;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 170);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(label1);
			Controls.Add(NumericWidth);
			Controls.Add(label2);
			Controls.Add(NumericHeight);
			Controls.Add(label3);
			Controls.Add(NumericOffsetX);
			Controls.Add(label4);
			Controls.Add(NumericOffsetY);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			KeyDown += new System.Windows.Forms.KeyEventHandler(FormResize_KeyDown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown NumericWidth;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown NumericHeight;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown NumericOffsetX;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown NumericOffsetY;
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
