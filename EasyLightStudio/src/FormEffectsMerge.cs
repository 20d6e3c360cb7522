/*
 * Lets the user pick two animations with equal frame counts and builds a new animation in which
 * each pixel takes the first animation's color unless that color is black, where the second one
 * shows through. The OK handler checks both list selections and stores the chosen animations and
 * frame settings in fields, then starts a background worker. The worker inserts the new animation
 * at the given position, merges frame by frame and reports each frame index to the progress
 * handler. Cancel holds the worker through a volatile flag while it asks the user, then requests
 * cancellation, and the worker then removes the inserted animation again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio {
	public partial class FormEffectsMerge : Form{

		/// <summary>
		/// Index where the merged animation is inserted; the same index is removed again on cancel.
		/// </summary>
		private Project m_Project;
		private Int32 m_Position;
		private Int32 m_iAnimationA;
		private Int32 m_iAnimationB;
		/// <summary>
		/// Set in ButtonOK_Click before the worker starts and only read by the worker.
		/// </summary>
		private Int32 m_FrameDuration;
		private Int32 m_NFrames;
		private Animation m_AnimationA;
		private Animation m_AnimationB;
		private System.ComponentModel.BackgroundWorker m_BackgroundScanWorker;
		/// <summary>
		/// Written by the UI thread and polled by the worker thread, hence volatile.
		/// </summary>
		private volatile bool m_AddPause;

		
		//
		// Constructor
		//
		public FormEffectsMerge(Project project, Int32 position) {
			InitializeComponent();
			m_Project = project;
			m_Position = position;
			InitList();
			m_BackgroundScanWorker = new System.ComponentModel.BackgroundWorker();
			this.Icon = Resource.logo;
		}

		//
		// Execute Form
		//
		public Boolean Exec() {
			// Two distinct animations are needed, so with fewer the dialog is never shown and
			// false is returned.
			if (m_Project.Animations.Count < 2) {

				MessageBox.Show(
					L.s("FORM_ANIMMRG_2ANIM_MSG"),
					L.s("WORD_Error"), 
					MessageBoxButtons.OK, MessageBoxIcon.Hand
				);

				return(false);
			}

			if (this.ShowDialog() == DialogResult.OK) {
				return(true);
			}
			else {
				return(false);
			}
		}

		//
		// Initialize list
		//
		private void InitList() {
			ColumnHeader columnAnimA = new ColumnHeader();
			ColumnHeader columnAnimB = new ColumnHeader();

			columnAnimA.Text = L.s("FORM_ANIMMRG_ANIMA");
			columnAnimB.Text = L.s("FORM_ANIMMRG_ANIMB");

			columnAnimA.Width = 120;
			columnAnimB.Width = 120;

			this.ListViewAnimA.Columns.Add(columnAnimA);
			this.ListViewAnimB.Columns.Add(columnAnimB);

			ColumnHeader columnDurA = new ColumnHeader();
			ColumnHeader columnDurB = new ColumnHeader();

			columnDurA.Text = L.s("FORM_ANIMMRG_NFRM");
			columnDurB.Text = L.s("FORM_ANIMMRG_NFRM");

			columnDurA.Width = 120;
			columnDurB.Width = 120;

			this.ListViewAnimA.Columns.Add(columnDurA);
			this.ListViewAnimB.Columns.Add(columnDurB);

			int max = m_Project.Animations.Count;

			for (int i = 0; i < max; ++i) {
				Animation anim = (Animation)m_Project.Animations[i];
				// The first column shows a 1-based number, so index 0 named "Intro" appears as "1
				// Intro".
				ListViewItem itemA = new ListViewItem(new String[] { String.Format("{0} {1,-12}", i + 1, anim.Name), String.Format("{0}", anim.N_Frames) });
				ListViewItem itemB = new ListViewItem(new String[] { String.Format("{0} {1,-12}", i + 1, anim.Name), String.Format("{0}", anim.N_Frames) });

				// Tag keeps the zero-based index into Animations, which ButtonOK_Click reads back.
				itemA.Tag = i;
				itemB.Tag = i;

				this.ListViewAnimA.Items.Add(itemA);
				this.ListViewAnimB.Items.Add(itemB);
			}
		}

		//
		// Do the Merge
		//
		private void ProcessMerge(DirectBitmap bmp_inA, DirectBitmap bmp_inB, DirectBitmap bmp_out) {
			Int32 x;
			Int32 y;

			// All three bitmaps are indexed with the output's stride and three bytes per pixel, so
			// they must share size and layout; all are created with the project's width and
			// height.
			int stride = bmp_out.Stride;

			for (y = 0; y < m_Project.Height; ++y) {

				// With a stride of 30, row 2 starts at byte 60, and pixel 1 of that row uses bytes
				// 63 to 65.
				int p = y * stride;
				int p2 = p;

				for (x = 0; x < m_Project.Width; ++x) {

					byte redA = bmp_inA.Bits[p];
					byte redB = bmp_inB.Bits[p++];

					byte greenA = bmp_inA.Bits[p];
					byte greenB = bmp_inB.Bits[p++];

					byte blueA = bmp_inA.Bits[p];
					byte blueB = bmp_inB.Bits[p++];

					byte red, green, blue;

					// Only exact black counts as empty: A=(0,0,0) with B=(10,20,30) gives
					// (10,20,30), but A=(0,0,1) keeps A.
					if (blueA == 0 && greenA == 0 && redA == 0) {
						red = redB;
						green = greenB;
						blue = blueB;
					}
					else {
						red = redA;
						green = greenA;
						blue = blueA;
					}

					bmp_out.Bits[p2++] = red;
					bmp_out.Bits[p2++] = green;
					bmp_out.Bits[p2++] = blue;
				}
			}
		}

		//
		// Execute Background Process
		//
		#region BackgroundWorker
		private void BackgroundScanWorker_AddFrames(object sender, System.ComponentModel.DoWorkEventArgs e) {

			//
			// Prepare bitmaps
			//
			DirectBitmap bmpA = new DirectBitmap(m_Project.Width, m_Project.Height, false);
			DirectBitmap bmpB = new DirectBitmap(m_Project.Width, m_Project.Height, false);
			DirectBitmap bmpOut = new DirectBitmap(m_Project.Width, m_Project.Height, false);

			//
			// Load frames and merge
			//
			Animation anim = new Animation(m_Project);
			// Total length is frame duration times frame count, e.g. 40000 µs × 25 frames =
			// 1000000 µs.
			anim.Duration_us = m_FrameDuration * m_NFrames;

			anim.Frame_Duration_us = m_FrameDuration;
			anim.N_Frames = m_NFrames;

			anim.Name = L.s("WORD_merged");
			// Sources A and B are held by reference, so the index shift caused by this insert does
			// not change which animations are read.
			m_Project.Animations.Insert(m_Position, anim);

			// Each frame waits while m_AddPause is set, which holds the merge still while the
			// cancel question is open.
			for (int i = 0; i < m_NFrames; ++i) {
				while (m_AddPause) System.Threading.Thread.Sleep(1);

				bmpOut.SetBlack();
				m_AnimationA.LoadBitmap(i, bmpA);
				m_AnimationB.LoadBitmap(i, bmpB);				

				ProcessMerge(bmpA, bmpB, bmpOut);

				anim.SaveBitmap(i, bmpOut);

				// The reported value is the frame index, not a percentage; the progress handler
				// clamps it to the bar's range.
				m_BackgroundScanWorker.ReportProgress(i);

				// Checked after each saved frame, so cancel takes effect between frames, and
				// removing the inserted animation leaves the list as it was.
				if (m_BackgroundScanWorker.CancellationPending) {
					m_Project.Animations.RemoveAt(m_Position);
					DialogResult = DialogResult.Cancel;
					return;
				}
			}

			DialogResult = DialogResult.OK;
		}

		private void BackgroundScanWorker_AddFramesProgress(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			int n = e.ProgressPercentage;

			// Clamping keeps Value within Minimum and Maximum, since ProgressBar throws outside
			// that range.
			if (n < 0) {
				n = 0;
			}

			if (n > ProgressBar.Maximum) {
				n = ProgressBar.Maximum;
			}

			ProgressBar.Value = n;
			// The title shows the raw frame index next to the total frame count.
			this.Text = string.Format(EasyLightStudio.L.s("FORM_ANIMMRG_PRGRS"), e.ProgressPercentage, m_NFrames);
		}
		#endregion

		//
		// Execute merge
		//
		private void ButtonOK_Click(object sender, EventArgs e) {
			if (ListViewAnimA.SelectedItems.Count == 0) {
				MessageBox.Show(
					L.s("FORM_ANIMMRG_ERR1"),
					L.s("WORD_Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Hand
				);

				return;
			}

			if (ListViewAnimB.SelectedItems.Count == 0) {
				MessageBox.Show(
					L.s("FORM_ANIMMRG_ERR2"),
					L.s("WORD_Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Hand
				);

				return;
			}

			m_iAnimationA = (Int32)ListViewAnimA.SelectedItems[0].Tag;
			m_iAnimationB = (Int32)ListViewAnimB.SelectedItems[0].Tag;

			if (m_iAnimationA == m_iAnimationB) {
				MessageBox.Show(
					L.s("FORM_ANIMMRG_ERR3"),
					L.s("WORD_Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Hand
				);

				return;
			}

			//
			// check for matching frame counts
			//

			Animation animA = (Animation)m_Project.Animations[m_iAnimationA];
			Animation animB = (Animation)m_Project.Animations[m_iAnimationB];

			int nAnimA = animA.N_Frames;
			int nAnimB = animB.N_Frames;

			if (nAnimA != nAnimB) {
				MessageBox.Show(
					L.s("FORM_ANIMMRG_ERR4"),
					L.s("WORD_Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Hand
				);

				return;
			}

			// Only A's frame duration is used; B's duration is not compared.
			m_FrameDuration = animA.Frame_Duration_us;

			m_NFrames = nAnimA;
			m_AnimationA = animA;
			m_AnimationB = animB;

			//
			// start background worker to do the merge
			//
			ProgressBar.Minimum = 0;
			ProgressBar.Maximum = m_NFrames;
			ProgressBar.Step = 1;

			// Disabling OK stops a second start, which would also attach the worker handlers
			// twice.
			ButtonOK.Enabled = false;

			m_BackgroundScanWorker.WorkerSupportsCancellation = true;
			m_BackgroundScanWorker.WorkerReportsProgress = true;

			m_BackgroundScanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(BackgroundScanWorker_AddFrames);
			m_BackgroundScanWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);

			m_BackgroundScanWorker.RunWorkerAsync();
		}

		//
		// Cancel button clicked
		//
		private void ButtonCancel_Click(object sender, EventArgs e) {
			// While the worker runs, Cancel asks first; otherwise it closes the dialog at once.
			if (m_BackgroundScanWorker.IsBusy) {
				// Set before the question so the worker waits at the start of its next frame while
				// the box is open.
				m_AddPause = true;

				DialogResult dr = MessageBox.Show(
					EasyLightStudio.L.s("FORM_ANIMMRG_CANCEL_MSG"),
					EasyLightStudio.L.s("FORM_ANIMMRG_CANCEL_MSG_TITLE"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2
				);

				if (dr == DialogResult.No) {
					m_AddPause = false;
					return;
				}

				// The pause is cleared so the worker can move on and reach its cancellation check.
				m_AddPause = false;

				m_BackgroundScanWorker.CancelAsync();
				ButtonCancel.Enabled = false;
			}
			else {
				DialogResult = DialogResult.Cancel;
			}
		}

		//
		// List View - prevent column change
		//
		private void ListViewAnimA_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e) {
			// Restoring the current width keeps the columns at the widths set in InitList.
			e.NewWidth = this.ListViewAnimA.Columns[e.ColumnIndex].Width;
			e.Cancel = true;
		}

		private void ListViewAnimB_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e) {
			e.NewWidth = this.ListViewAnimB.Columns[e.ColumnIndex].Width;
			e.Cancel = true;
		}

		//
		// Key Down
		//
		private void FormEffectsMerge_KeyDown(object sender, KeyEventArgs e) {
			// KeyPreview is on, so F1 reaches this handler even when a list has focus.
			if (e.KeyCode == Keys.F1) {
				Help.ShowHelp(this, Globals.HelpFile, "animation_merge.htm");
			}
		}
	}
}
