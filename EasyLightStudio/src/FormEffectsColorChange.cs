/*
 * Builds a color-change animation: a dialog gathers frame duration, total duration and cycle
 * duration, then on OK a BackgroundWorker inserts a new animation into the project at the given
 * position and fills each frame with one solid color from a 1536-entry color table. Each frame
 * index becomes a time, the time within the current cycle picks a table entry, and progress goes
 * back to the UI thread to drive the bar and the title. Edit fields are recomputed when they lose
 * focus, and a last-edited marker lets OK replay that recomputation first. Cancel holds the worker
 * on a shared flag while it asks, then either resumes it or cancels the run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormEffectsColorChange : Form
    {
        Project m_Project;
        int m_Position;
        /// <summary>
        /// Which box has keystrokes not yet applied: -1 none, 0 frame duration, 1 total duration, 2
        /// cycle duration; KeyDown handlers set it and Leave handlers clear it.
        /// </summary>
        int m_nLastEdit = -1;
        int m_FrameDuration_ms;
        int m_Duration_ms;
        int m_NFrames;
        int m_CycleDuration_ms;
        float m_Fps;
        BackgroundWorker m_BackgroundScanWorker;
        /// <summary>
        /// Written by the UI thread and polled by the worker thread, so it is volatile; while true
        /// the frame loop sleeps instead of drawing.
        /// </summary>
        volatile bool m_AddPause;
        Animation m_Animation;
        /// <summary>
        /// Static tables shared by all instances and rebuilt by each constructor; entry n of the
        /// three arrays together gives one RGB color.
        /// </summary>
        private static byte[] m_Red;
        private static byte[] m_Green;
        private static byte[] m_Blue;
        /// <summary>
        /// Created by the worker on its own bitmap and used by ProcessFrame to paint each frame.
        /// </summary>
        Graphics m_gr;


        public FormEffectsColorChange(Project project, int position)
        {
            InitializeComponent();
            m_BackgroundScanWorker = new BackgroundWorker();
            m_Project = project;
            m_Position = position;
            // The defaults agree with each other: 100 frames of 100 ms make the 10000 ms duration,
            // and 1000 / 100 gives 10 fps.
            m_NFrames = 100;
            m_FrameDuration_ms = 100;
            m_Duration_ms = 10000;
            m_CycleDuration_ms = 5000;
            m_Fps = 1000 / m_FrameDuration_ms;

            TextBoxFrameDuration.Text = m_FrameDuration_ms.ToString();
            TextBoxFps.Text = m_Fps.ToString();
            TextBoxDuration.Text = m_Duration_ms.ToString();
            TextBoxNFrames.Text = m_NFrames.ToString();
            TextBoxCycleDuration.Text = m_CycleDuration_ms.ToString();

            this.Icon = EasyLightStudio.Resource.logo;

            InitColors();
        }

        // Horizontal colr cycle with 256*6 values
        private static void InitColors()
        {
            int i, j, k, p, q, r;

            // Six segments of 256 entries each; every segment moves one channel by one step per
            // entry while the other two stay fixed, going red, yellow, green, cyan, blue, magenta
            // and back toward red.
            m_Red = new byte[256 * 6];
            m_Green = new byte[256 * 6];
            m_Blue = new byte[256 * 6];

            j = 0; k = 0; p = 0; q = 0; r = 0;
            for (i = 0; i < 256; i++)
            {
                m_Red[j++] = (byte)255;
                m_Green[k++] = (byte)(i);
                m_Blue[p++] = (byte)0;
            }
            for (i = 0; i < 256; i++)
            {
                m_Red[j++] = (byte)(255 - i);
                m_Green[k++] = (byte)255;
                m_Blue[p++] = (byte)0;
            }
            for (i = 0; i < 256; i++)
            {
                m_Red[j++] = (byte)(0);
                m_Green[k++] = (byte)255;
                m_Blue[p++] = (byte)i;
            }
            for (i = 0; i < 256; i++)
            {
                m_Red[j++] = (byte)0;
                m_Green[k++] = (byte)(255 - i);
                m_Blue[p++] = (byte)255;
            }
            for (i = 0; i < 256; i++)
            {
                m_Red[j++] = (byte)i;
                m_Green[k++] = (byte)0;
                m_Blue[p++] = (byte)255;
            }
            for (i = 0; i < 256; i++)
            {
                m_Red[j++] = (byte)255;
                m_Green[k++] = (byte)0;
                m_Blue[p++] = (byte)(255 - i);
            }
        }
		
		public bool Exec()
        {
            // Returns true only when the dialog closes with OK, which the worker sets after every
            // frame has been saved.
            if (this.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Perform new calculatioins, becaause using the <enter> key does not lost the focus
            if (m_nLastEdit == 0)
            {
                TextBoxFrameDuration_Leave(null, null);
            }
            if (m_nLastEdit == 1)
            {
                TextBoxDuration_Leave(null, null);
            }
            if (m_nLastEdit == 2)
            {
                TextBoxCycleDuration_Leave(null, null);
            }

            // Generate time lapse frames

            this.ButtonOK.Enabled = false;

            // The bar runs from 0 to the frame count; the worker reports zero-based frame indexes,
            // so the last report is one below Maximum.
            this.ProgressBar.Minimum = 0;
            this.ProgressBar.Maximum = m_NFrames;
            this.ProgressBar.Step = 1;
            m_BackgroundScanWorker.WorkerSupportsCancellation = true;
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.DoWork += 
                   new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
            m_BackgroundScanWorker.ProgressChanged += 
                   new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
            m_BackgroundScanWorker.RunWorkerCompleted +=
                   new RunWorkerCompletedEventHandler(BackgroundScanWorker_AddFramesCompleted);
            // The worker runs on a pool thread; its progress and completion events come back on
            // the UI thread.
            m_BackgroundScanWorker.RunWorkerAsync();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (m_BackgroundScanWorker.IsBusy)
            {
                // The flag is raised before the question so the worker stops drawing while the
                // user decides.
                m_AddPause = true;
                if (MessageBox.Show(L.s("MSG_CancelFramesAdd"), L.s("MSG_titlexframes"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    m_AddPause = false;
                    return;
                }

                m_AddPause = false;
                // Cancellation is only requested here; the worker sees it after the frame it is
                // saving, removes its animation and closes the dialog as cancelled.
                m_BackgroundScanWorker.CancelAsync();
                ButtonCancel.Enabled = false;
                return;
            }
            this.DialogResult = DialogResult.Cancel;
        }

        // Process One Frame
        private void ProcessFrame(int i_frame, DirectBitmap bmp)
        {
            int time;
            double phase;
            int cycle;
            int index;
            SolidBrush solidBrush;

            // Worked example: frame 30 at 100 ms is time 3000; with a 5000 ms cycle, phase is 0.6
            // and index is 921, which lies in the fourth segment at step 153, giving red 0, green
            // 102, blue 255.
            time = i_frame * m_FrameDuration_ms;

            cycle = time % m_CycleDuration_ms;

            phase = (double)cycle / (double)m_CycleDuration_ms;
            index = (int)(phase * (double)256*6);
            // The clamps keep the index inside the 1536-entry tables.
            if(index < 0) index = 0;
            if(index > 256 * 6 - 1) index = 256 * 6 - 1;

            solidBrush = new SolidBrush(Color.FromArgb((int)m_Red[index], (int)m_Green[index], (int)m_Blue[index]));
            m_gr.FillRectangle(solidBrush, 0, 0, bmp.Width, bmp.Height);

        }

        //
        // Process background thread that adds frames
        private void BackgroundScanWorker_AddFrames(object sender, DoWorkEventArgs e)
        {
            // One bitmap and one Graphics serve every frame; each frame is blanked, painted and
            // saved before the next.
            DirectBitmap bmp = new DirectBitmap(m_Project.Width, m_Project.Height, false);

            m_gr = Graphics.FromImage(bmp.Bitmap);
            Animation animation;


            m_Animation = animation = new Animation(m_Project);
            animation.N_Frames = m_NFrames;
            // Milliseconds become microseconds: 100 ms gives 100000 us, and 100 frames give
            // 10000000 us in all.
            animation.Frame_Duration_us = m_FrameDuration_ms * 1000;
            animation.Duration_us = animation.Frame_Duration_us * animation.N_Frames;
            animation.Name = L.s("WORD_colorchg");
            // The animation goes into the project before any frame is drawn, so a cancelled or
            // failed run has to take it back out.
            m_Project.Animations.Insert(m_Position, animation);
            int i_frame;

            for (i_frame = 0; i_frame < m_NFrames; i_frame++)
            {
                // AddPause
                while (m_AddPause) System.Threading.Thread.Sleep(1);
                bmp.SetBlack();
                
                ProcessFrame(i_frame, bmp);

                // Save file
                animation.SaveBitmap(i_frame, bmp);
                m_BackgroundScanWorker.ReportProgress(i_frame);
                // Checked only after a frame is saved, so the frame being drawn when Cancel is
                // confirmed is still written first.
                if(m_BackgroundScanWorker.CancellationPending)
                {
                    m_Project.Animations.RemoveAt(m_Position);
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }

            this.DialogResult = DialogResult.OK;
        }

        //
        // Signal processing of each frame
        //
        private void BackgroundScanWorker_AddFramesProgress(object sender,
                    ProgressChangedEventArgs e)
        {

            int p;
            p = e.ProgressPercentage;
            // The value is clamped to the bar's range, while the title shows the raw frame index
            // against the frame count.
            if(p < 0)p = 0;
            if(p > ProgressBar.Maximum)p = ProgressBar.Maximum;
            ProgressBar.Value = p;
            this.Text = string.Format(L.s("Time lapse: {0}/{1}"), e.ProgressPercentage, m_NFrames);
        }

        //
        // A run that failed takes back the animation it inserted, tells why and closes as cancelled
        //
        private void BackgroundScanWorker_AddFramesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Normal and cancelled runs close through the DialogResult the worker sets, so only an
            // error needs handling here.
            if (e.Error == null) return;
            m_Project.Animations.Remove(m_Animation);
            MessageBox.Show(e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.DialogResult = DialogResult.Cancel;
        }
        #region Controles

        private void TextBoxFrameDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int frameDuration;
            // Text that is not a number or is below 1 brings back the last value that was accepted.
            if (!int.TryParse(TextBoxFrameDuration.Text, out frameDuration) || frameDuration < 1)
            {
                TextBoxFrameDuration.Text = m_FrameDuration_ms.ToString();
                return;
            }
            m_FrameDuration_ms = frameDuration;
            // Integer division: 50 ms gives 20 fps and 300 ms gives 3; the total duration follows
            // the frame count, so 100 frames of 50 ms make 5000 ms.
            m_Fps = 1000 / m_FrameDuration_ms;
            m_Duration_ms = m_NFrames * m_FrameDuration_ms;

            TextBoxFps.Text = m_Fps.ToString();
            TextBoxDuration.Text = m_Duration_ms.ToString();
        }

        private void TextBoxDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            if (!int.TryParse(TextBoxDuration.Text, out m_Duration_ms)) return;
            // The frame count follows the duration, rounded down: 10050 ms at 100 ms per frame
            // gives 100 frames.
            m_NFrames = m_Duration_ms / m_FrameDuration_ms;

            TextBoxNFrames.Text = m_NFrames.ToString();
        }

        private void TextBoxCycleDuration_Leave(object sender, EventArgs e)
        {
            m_nLastEdit = -1;
            int cycleDuration;
            if (!int.TryParse(TextBoxCycleDuration.Text, out cycleDuration) || cycleDuration < 1)
            {
                TextBoxCycleDuration.Text = m_CycleDuration_ms.ToString();
                return;
            }
            // Only the field changes here; ProcessFrame reads it for every frame when the
            // animation is built.
            m_CycleDuration_ms = cycleDuration;


        }

        private void TextBoxFrameDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 0;
        }

        private void TextBoxDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 1;
        }

        private void TextBoxCycleDuration_KeyDown(object sender, KeyEventArgs e)
        {
            m_nLastEdit = 2;
        }

        private void FormEffectsColorChange_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 reaches this handler from any control because the form has KeyPreview set.
            if (e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_change_colors.htm");
            }
        }
        #endregion  
    }
}
