/*
 * Previews all of a project's animations as one global frame list: the constructor builds lookup
 * tables mapping each global frame to its owning animation, its local frame index and its
 * duration. The sliders, the step buttons and the timer all update m_AnimPosition and
 * m_FramePosition, then call RefreshLabelInfo and Project.RefreshFrameBitmap and invalidate the
 * view manager's PictureBox. While the form is open, the manager's IsFrameOrLayout is forced on.
 * On close, the form puts back that flag and the project's i_Animation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Shows every animation of the project as one flat frame sequence that the sliders and the
	/// timer step through. While open, it takes all mouse-wheel messages in the application.
	/// </summary>
	public class FormAnimationPreview : System.Windows.Forms.Form , IMessageFilter
	{

		private System.ComponentModel.IContainer components;

		public FormAnimationPreview(Project project, ProjectViewManager manager, int position)
		{
			InitializeComponent();
			m_Timer = new System.Windows.Forms.Timer();
			// Must match the 10,000 us added per tick in m_Timer_Tick; changing one without the
			// other makes playback run fast or slow.
			m_Timer.Interval = 10;
			m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
			// Stop is only usable between Play and Stop.
			this.ButtonStop.Enabled = false;

			m_Project = project;
			m_ProjectViewManager = manager;
			m_OriginalPosition = position;
			// Saved here and forced to true while previewing; FormClosing restores it.
			m_OriginalFrameOrLayout = manager.IsFrameOrLayout;
			manager.IsFrameOrLayout = true;

			m_NAnimations = m_Project.Animations.Count;
			m_FirstFrameIndex = new int[m_NAnimations];

			TrackBarAnimation.Minimum = 0;
			// The animation slider ranges over animation indices, while the frame slider ranges
			// over global frame indices.
			TrackBarAnimation.Maximum = m_NAnimations-1;

			m_NFrames = m_Project.GetTotalFrames();

			m_FrameDurations = new long[m_NFrames];
			m_FrameIndex = new int[m_NFrames];
			m_AnimIndex = new int[m_NFrames];

			// Flattens the frames. For animations of 3 and 2 frames: m_FirstFrameIndex = {0,3},
			// m_AnimIndex = {0,0,0,1,1}, m_FrameIndex = {0,1,2,0,1}. GetTotalFrames must equal the
			// sum of N_Frames, or j runs past the arrays.
			int j = 0;
			for (int i = 0; i < m_NAnimations; ++i)
			{
				Animation anim = (Animation)m_Project.Animations[i];
				m_FirstFrameIndex[i] = j;
				for (int k = 0; k < anim.N_Frames; ++k)
				{
					m_FrameDurations[j] = anim.Frame_Duration_us;
					m_FrameIndex[j] = k;
					m_AnimIndex[j] = i;	
					j++;
				}
			}

			TrackBarFrame.Minimum = 0;
			TrackBarFrame.Maximum = m_NFrames - 1;

			// -1 means no animation was selected, so preview starts at the first one.
			if (m_OriginalPosition == -1)
			{
				m_AnimPosition = 0;
			}
			else
			{
				m_AnimPosition = m_OriginalPosition;
			}

			// m_OriginalPosition must be -1 or a valid animation index, since it indexes
			// m_FirstFrameIndex directly.
			m_FramePosition = m_FirstFrameIndex[m_AnimPosition];

			TrackBarAnimation.Value = m_AnimPosition;
			TrackBarFrame.Value = m_FramePosition;

			RefreshLabelInfo(m_AnimPosition, 0, m_FramePosition);
			m_Project.RefreshFrameBitmap(m_AnimPosition, 0);
			m_ProjectViewManager.PictureBox.Invalidate();
			// Must be paired with RemoveMessageFilter on close, or the filter outlives the form.
			Application.AddMessageFilter(this);
			Icon = global::EasyLightStudio.Resource.logo;
		}

		/// <summary>
		/// Each tick advances at most one frame. The target grows by one frame duration per advance
		/// while the clock grows by 10,000 us, so frames shorter than 10,000 us (e.g. 5,000 us) are
		/// still each shown for one tick.
		/// </summary>
		private void m_Timer_Tick(object sender, System.EventArgs e)
		{
			// Elapsed time counts ticks at 10,000 us each (the 10 ms interval), not measured
			// wall-clock time.
			m_TimeStampUs += 10000;
			if (m_TimeStampUs >= m_TimeStampUsTarget)
			{
				m_FramePosition++;
				// After the last frame of the last animation, play wraps to global frame 0 and
				// restarts the clock.
				if (m_FramePosition == m_NFrames)
				{
					m_FramePosition = 0;
					m_TimeStampUs = 0;
					m_TimeStampUsTarget = 0;
				}
				TrackBarFrame.Value = m_FramePosition;
				// Looks up the owning animation so the animation slider follows playback across
				// animation boundaries.
				m_AnimPosition = m_AnimIndex[m_FramePosition];
				TrackBarAnimation.Value = m_AnimPosition;
				RefreshLabelInfo(m_AnimPosition, m_FrameIndex[m_FramePosition], m_FramePosition);
				m_Project.RefreshFrameBitmap(
					m_AnimPosition, 
					m_FrameIndex[m_FramePosition]);
				m_ProjectViewManager.PictureBox.Invalidate();
				// Adds the duration of the frame just shown. With 50,000 us frames, each frame
				// stays for 5 ticks.
				m_TimeStampUsTarget += m_FrameDurations[m_FramePosition];
			}
		}

		public bool PreFilterMessage(ref Message m)
		{
			// WM_MOUSEWHEEL. LParam holds x in the low word and y in the high word; the high word
			// of WParam is the wheel delta. Returning true swallows the message, so only the view
			// manager handles it.
			if (m.Msg == /*Message.WM_MOUSEWHEEL*/ 0x020A)
			{
				int delta, fkeys, cx, cy;
				Point scroll_op_pos;		
				IntPtr ip;

				ip = m.LParam;
				delta  = ip.ToInt32();
				fkeys = unchecked((int)m.WParam.ToInt64());
				// For LParam 0x00C80064, cx = 100 and cy = 200. The shift of the signed WParam
				// keeps the sign, so a downward wheel step arrives as a negative delta.
				cx = delta % 65536;
				cy = delta >> 16;
				delta = fkeys >> 16;
				scroll_op_pos = new Point(cx, cy);
				m_ProjectViewManager.OnMouseWheelFromChild(this, delta, scroll_op_pos);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes the animation index, the local frame number and the global frame index. The global
		/// index selects the duration, which is shown in whole milliseconds (33,333 us shows as
		/// 33). The time comes from m_TimeStampUs, which only Play and the timer change, so
		/// stepping while stopped keeps showing the last played time.
		/// </summary>
		private void RefreshLabelInfo(int i_anim, int i_frame, int i_total_frame)
		{
			int h, m, s, ms;
			int total_secs;
			string timestamp;

			// Microseconds to h:m:s.ms. For example, 3,723,456,000 us is 3,723,456 ms, shown as
			// 1:2:3.456.
			total_secs = (int)(m_TimeStampUs / 1000);
			ms = total_secs % 1000;
			total_secs /= 1000;
			s = total_secs % 60;
			total_secs /= 60;
			m = total_secs % 60;
			total_secs /= 60;
			h = total_secs;
			timestamp = String.Format("{0}:{1}:{2}.{3:000}", h, m, s, ms);
			Animation anim = (Animation)m_Project.Animations[i_anim];
			this.LabelInfo.Text = String.Format(
				L.s("FORM_ANIM_PRVW_INFOLBL"), 
				anim.Name, 
				i_frame.ToString(), 
				(m_FrameDurations[i_total_frame]/1000).ToString(),
				timestamp);
		}

		private void FormAnimationPreview_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Removing the filter first stops wheel messages from reaching the manager once the
			// form is gone.
			Application.RemoveMessageFilter(this);
			m_Timer.Stop();
			// Puts back the caller's animation index, which may be -1.
			m_Project.i_Animation = m_OriginalPosition;
			// Redraws frame 0 of the restored animation.
			m_Project.RefreshFrameBitmap(m_Project.i_Animation, 0);
			m_ProjectViewManager.IsFrameOrLayout = m_OriginalFrameOrLayout;
			m_ProjectViewManager.PictureBox.Invalidate();
		}

		/// <summary>
		/// Jumps to the first global frame of the animation now on the slider, so local frame 0 is
		/// shown.
		/// </summary>
		private void AnimationMove()
		{
			m_AnimPosition = TrackBarAnimation.Value;
			m_FramePosition = m_FirstFrameIndex[m_AnimPosition];
			TrackBarFrame.Value = m_FramePosition;
			RefreshLabelInfo(m_AnimPosition, 0, m_FramePosition);
			m_Project.RefreshFrameBitmap(m_AnimPosition, 0);
			m_ProjectViewManager.PictureBox.Invalidate();
		}

		private void TrackBarAnimation_Scroll(object sender, System.EventArgs e)
		{
			AnimationMove();
		}

		private void FrameMove()
		{
			m_FramePosition = TrackBarFrame.Value;
			// Keeps the animation slider on the animation that owns this frame.
			m_AnimPosition = m_AnimIndex[m_FramePosition];
			TrackBarAnimation.Value = m_AnimPosition;
			RefreshLabelInfo(m_AnimPosition, m_FrameIndex[m_FramePosition], m_FramePosition);
			m_Project.RefreshFrameBitmap(
				m_AnimPosition, 
				m_FrameIndex[m_FramePosition]);
			m_ProjectViewManager.PictureBox.Invalidate();
		}

		private void TrackBarFrames_Scroll(object sender, System.EventArgs e)
		{
			FrameMove();
		}

		private void ButtonAnimationPrev_Click(object sender, System.EventArgs e)
		{
			// Without this check the decrement would go below Minimum, which TrackBar rejects with
			// an exception; the buttons stop at the ends rather than wrap.
			if (m_AnimPosition == 0)
				return;
			// Setting Value in code does not raise Scroll, so the move is applied explicitly.
			TrackBarAnimation.Value--;
			AnimationMove();
		}

		private void ButtonAnimationNext_Click(object sender, System.EventArgs e)
		{
			if (m_AnimPosition == m_Project.Animations.Count-1)
				return;
			TrackBarAnimation.Value++;
			AnimationMove();
		}

		private void ButtonFramePrev_Click(object sender, System.EventArgs e)
		{
			if (m_FramePosition == 0)
				return;
			TrackBarFrame.Value--;
			FrameMove();
		}

		private void ButtonFrameNext_Click(object sender, System.EventArgs e)
		{
			// The upper bound is the last global frame, so Next moves into the following animation
			// when it reaches the end of the current one.
			if (m_FramePosition == m_NFrames - 1)
				return;
			TrackBarFrame.Value++;
			FrameMove();
		}

		protected override bool ProcessDialogKey( System.Windows.Forms.Keys keyData) 
		{
			// Escape closes only when no modifier key is held.
			if (Control.ModifierKeys==0 && keyData==Keys.Escape) 
			{
				this.Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void ButtonPlay_Click(object sender, System.EventArgs e)
		{
			Animation anim = (Animation)m_Project.Animations[m_AnimPosition];
			m_TimeStampUs = 0;
			// Play starts from the current frame, with the clock at zero.
			m_TimeStampUsTarget = m_FrameDurations[m_FramePosition];
			// Navigation is disabled while playing so only the timer changes the positions.
			this.ButtonPlay.Enabled = false;
			// The two slider captions are dimmed along with their sliders.
			this.label1.Enabled = false;
			this.label2.Enabled = false;
			this.TrackBarAnimation.Enabled = false;
			this.TrackBarFrame.Enabled = false;
			this.ButtonAnimationNext.Enabled = false;
			this.ButtonAnimationPrev.Enabled = false;
			this.ButtonFrameNext.Enabled = false;
			this.ButtonFramePrev.Enabled = false;
			this.ButtonStop.Enabled = true;
			m_Timer.Start();
		}

		private void ButtonStop_Click(object sender, System.EventArgs e)
		{
			// Positions stay where playback reached; the next Play resumes from that frame with
			// the clock back at zero.
			m_Timer.Stop();
			this.ButtonPlay.Enabled = true;
			this.label1.Enabled = true;
			this.label2.Enabled = true;
			this.TrackBarAnimation.Enabled = true;
			this.TrackBarFrame.Enabled = true;
			this.ButtonAnimationNext.Enabled = true;
			this.ButtonAnimationPrev.Enabled = true;
			this.ButtonFrameNext.Enabled = true;
			this.ButtonFramePrev.Enabled = true;
			this.ButtonStop.Enabled = false;
		}

		private void FormAnimationPreview_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				// KeyPreview, set in InitializeComponent, lets the form see F1 even when a slider
				// or button has focus.
				Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#preview");
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls, applies their localized layout from the form's resources and wires
		/// every click, scroll, close and key handler used above.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAnimationPreview));
            this.TrackBarAnimation = new System.Windows.Forms.TrackBar();
            this.TrackBarFrame = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ButtonFramePrev = new System.Windows.Forms.Button();
            this.ButtonFrameNext = new System.Windows.Forms.Button();
            this.ButtonAnimationNext = new System.Windows.Forms.Button();
            this.ButtonAnimationPrev = new System.Windows.Forms.Button();
            this.LabelInfo = new System.Windows.Forms.Label();
            this.ButtonPlay = new System.Windows.Forms.Button();
            this.ButtonStop = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarAnimation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // TrackBarAnimation
            // 
            resources.ApplyResources(this.TrackBarAnimation, "TrackBarAnimation");
            this.TrackBarAnimation.Name = "TrackBarAnimation";
            this.TrackBarAnimation.Scroll += new System.EventHandler(this.TrackBarAnimation_Scroll);
            // 
            // TrackBarFrame
            // 
            resources.ApplyResources(this.TrackBarFrame, "TrackBarFrame");
            this.TrackBarFrame.Name = "TrackBarFrame";
            this.TrackBarFrame.Scroll += new System.EventHandler(this.TrackBarFrames_Scroll);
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
            // ButtonFramePrev
            // 
            resources.ApplyResources(this.ButtonFramePrev, "ButtonFramePrev");
            this.ButtonFramePrev.Name = "ButtonFramePrev";
            this.ButtonFramePrev.UseVisualStyleBackColor = true;
            this.ButtonFramePrev.Click += new System.EventHandler(this.ButtonFramePrev_Click);
            // 
            // ButtonFrameNext
            // 
            resources.ApplyResources(this.ButtonFrameNext, "ButtonFrameNext");
            this.ButtonFrameNext.Name = "ButtonFrameNext";
            this.ButtonFrameNext.UseVisualStyleBackColor = true;
            this.ButtonFrameNext.Click += new System.EventHandler(this.ButtonFrameNext_Click);
            // 
            // ButtonAnimationNext
            // 
            resources.ApplyResources(this.ButtonAnimationNext, "ButtonAnimationNext");
            this.ButtonAnimationNext.Name = "ButtonAnimationNext";
            this.ButtonAnimationNext.UseVisualStyleBackColor = true;
            this.ButtonAnimationNext.Click += new System.EventHandler(this.ButtonAnimationNext_Click);
            // 
            // ButtonAnimationPrev
            // 
            resources.ApplyResources(this.ButtonAnimationPrev, "ButtonAnimationPrev");
            this.ButtonAnimationPrev.Name = "ButtonAnimationPrev";
            this.ButtonAnimationPrev.UseVisualStyleBackColor = true;
            this.ButtonAnimationPrev.Click += new System.EventHandler(this.ButtonAnimationPrev_Click);
            // 
            // LabelInfo
            // 
            resources.ApplyResources(this.LabelInfo, "LabelInfo");
            this.LabelInfo.Name = "LabelInfo";
            // 
            // ButtonPlay
            // 
            resources.ApplyResources(this.ButtonPlay, "ButtonPlay");
            this.ButtonPlay.Name = "ButtonPlay";
            this.ButtonPlay.UseVisualStyleBackColor = true;
            this.ButtonPlay.Click += new System.EventHandler(this.ButtonPlay_Click);
            // 
            // ButtonStop
            // 
            resources.ApplyResources(this.ButtonStop, "ButtonStop");
            this.ButtonStop.Name = "ButtonStop";
            this.ButtonStop.UseVisualStyleBackColor = true;
            this.ButtonStop.Click += new System.EventHandler(this.ButtonStop_Click);
            // 
            // FormAnimationPreview
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ButtonStop);
            this.Controls.Add(this.ButtonPlay);
            this.Controls.Add(this.LabelInfo);
            this.Controls.Add(this.ButtonAnimationNext);
            this.Controls.Add(this.ButtonAnimationPrev);
            this.Controls.Add(this.ButtonFrameNext);
            this.Controls.Add(this.ButtonFramePrev);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TrackBarFrame);
            this.Controls.Add(this.TrackBarAnimation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAnimationPreview";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAnimationPreview_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAnimationPreview_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarAnimation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrackBarFrame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		private System.Windows.Forms.TrackBar TrackBarAnimation;
		private System.Windows.Forms.TrackBar TrackBarFrame;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button ButtonFramePrev;
		private System.Windows.Forms.Button ButtonFrameNext;
		private System.Windows.Forms.Button ButtonAnimationNext;
		private System.Windows.Forms.Button ButtonAnimationPrev;
		private System.Windows.Forms.Label LabelInfo;
		private System.Windows.Forms.Button ButtonPlay;
		private System.Windows.Forms.Button ButtonStop;

		private Project m_Project;
		private ProjectViewManager m_ProjectViewManager;
		/// <summary>
		/// The caller's animation index, or -1; restored to the project on close.
		/// </summary>
		private int m_OriginalPosition;
		/// <summary>
		/// The manager's IsFrameOrLayout value from before the preview, restored on close.
		/// </summary>
		private bool m_OriginalFrameOrLayout;

		private int m_AnimPosition;
		private int m_FramePosition;
		/// <summary>
		/// Total frames across all animations; the length of the three per-frame arrays.
		/// </summary>
		int m_NFrames;
		int m_NAnimations;
		/// <summary>
		/// Indexed by global frame: that frame's animation duration in microseconds.
		/// </summary>
		long[] m_FrameDurations;
		/// <summary>
		/// Indexed by global frame: the frame's position within its own animation.
		/// </summary>
		int[] m_FrameIndex;
		/// <summary>
		/// Indexed by global frame: the index of the animation it belongs to.
		/// </summary>
		int[] m_AnimIndex;
		/// <summary>
		/// Indexed by animation: the global index of its first frame.
		/// </summary>
		int[] m_FirstFrameIndex;
		/// <summary>
		/// Simulated playback time in microseconds, advanced 10,000 per tick.
		/// </summary>
		long m_TimeStampUs;
		/// <summary>
		/// The clock value at which the timer moves to the next frame.
		/// </summary>
		long m_TimeStampUsTarget;
		private System.Windows.Forms.Timer m_Timer;
	}
}
