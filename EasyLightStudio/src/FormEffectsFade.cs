/*
 * Builds a fade animation and inserts it into the project's animation list at a given position,
 * blending from the last frame of the preceding animation to the first frame of the following one,
 * with black at either end of the list. The text boxes keep the frame count and the frame duration
 * at positive integers. OK starts a BackgroundWorker that computes and saves each frame and
 * reports progress to the UI thread. Cancel pauses the worker through a shared flag while it asks
 * for confirmation, and a confirmed cancel removes the inserted animation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormEffectsFade : Form
    {
        private Project m_Project;
        /// <summary>
        /// This is the insertion index in Animations: 0 puts the fade before the first animation,
        /// and Animations.Count puts it after the last.
        /// </summary>
        private int m_Position;
        private int m_FrameDuration;
        private int m_NFrames;
        private BackgroundWorker m_BackgroundScanWorker;
        /// <summary>
        /// The UI thread sets this while the cancel confirmation is open, and the worker polls it
        /// before each frame; volatile makes each write visible to the worker.
        /// </summary>
        private volatile bool m_AddPause;

        public FormEffectsFade(Project project, int position)
        {
            InitializeComponent();

            m_BackgroundScanWorker = new BackgroundWorker();

            m_Project = project;
            m_Position = position;
            m_FrameDuration = 40;
            TextBoxDuration.Text = m_FrameDuration.ToString();
            m_NFrames = 100;
            TextBoxNFrames.Text = m_NFrames.ToString();
            this.Icon = Resource.logo;
        }

        /// <summary>
        /// Returns true only when the dialog ends with OK, which the worker sets after saving the
        /// last frame.
        /// </summary>
        public bool Exec()
        {
            if (ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private void TextBoxNFrames_TextChanged(object sender, EventArgs e)
        {
            int nFrames;
            // A non-number or a value below 1 restores the last valid count, so typing 0 brings
            // back 100; setting Text raises this handler again with that valid value.
            if (!int.TryParse(TextBoxNFrames.Text, out nFrames) || nFrames < 1)
            {
                TextBoxNFrames.Text = m_NFrames.ToString();
            }
            else
            {
                m_NFrames = nFrames;
            }
        }

        private void TextBoxDuration_TextChanged(object sender, EventArgs e)
        {
            int duration;
            // The same rule applies to the frame duration in milliseconds, which starts at 40.
            if (!int.TryParse(TextBoxDuration.Text, out duration) || duration < 1)
            {
                TextBoxDuration.Text = m_FrameDuration.ToString();
            }
            else
            {
                m_FrameDuration = duration;
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // During generation the worker is paused while the user decides; No resumes it, and
            // Yes clears the pause and requests cancellation, which the worker handles after its
            // current frame.
            if (m_BackgroundScanWorker.IsBusy)
            {
                m_AddPause = true;
                if (MessageBox.Show(L.s("FORM_ANIMFADE_CANCEL_MSG"), L.s("FORM_ANIMFADE_CANCEL_MSG_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    m_AddPause = false;
                    return;
                }
                m_AddPause = false;
                m_BackgroundScanWorker.CancelAsync();
                ButtonCancel.Enabled = false;
            }
            else
            {
                // The designer sets this button's DialogResult to None, so the form closes only
                // through this idle branch.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            TextBoxDuration.Enabled = false;
            TextBoxNFrames.Enabled = false;
            // Inputs and OK are disabled so the values stay fixed, and the handlers are attached
            // and the worker started only once.
            ButtonOK.Enabled = false;

            ProgressBar.Minimum = 0;
            // The bar counts frames, not percent; the worker reports frame indices from 0 to
            // m_NFrames - 1.
            ProgressBar.Maximum = m_NFrames;
            ProgressBar.Step = 1;

            m_BackgroundScanWorker.WorkerSupportsCancellation = true;
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.DoWork += new DoWorkEventHandler(m_BackgroundScanWorker_DoWork);
            m_BackgroundScanWorker.ProgressChanged += new ProgressChangedEventHandler(m_BackgroundScanWorker_ProgressChanged);
            m_BackgroundScanWorker.RunWorkerAsync();
        }

        private void m_BackgroundScanWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int p = e.ProgressPercentage;
            if (p < 0)
            {
                p = 0;
            }
            // The value is clamped into the bar's range, while the title shows the unclamped frame
            // index against the total.
            if (p > ProgressBar.Maximum)
            {
                p = ProgressBar.Maximum;
            }
            ProgressBar.Value = p;
            this.Text = String.Format(L.s("FORM_ANIMFADE_PRGRS"), e.ProgressPercentage, m_NFrames);
        }

        private void m_BackgroundScanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
             int width = m_Project.Width;
             int height = m_Project.Height;
             int n_animations = m_Project.Animations.Count;

             DirectBitmap animBitmap = new DirectBitmap(width, height, false);
             DirectBitmap animBitmapFrom = new DirectBitmap(width, height, false);
             DirectBitmap animBitmapTo = new DirectBitmap(width, height, false);

             // Gets image before
             if (m_Position == 0)
             {
                 animBitmapFrom.SetBlack();
             }
             else
             {
                Animation animationBefore = (Animation)m_Project.Animations[m_Position-1];
                // The last frame of the preceding animation has index N_Frames - 1.
                int lastBeforeFrame = animationBefore.N_Frames;
                animationBefore.LoadBitmap(lastBeforeFrame - 1, animBitmapFrom);
             }

             // Gets image to
             if (m_Position == n_animations)
             {
                 animBitmapTo.SetBlack();
             }
             else
             {
                Animation animationAfter = (Animation)m_Project.Animations[m_Position];
                int firstAfterFrame = animationAfter.N_Frames;
                animationAfter.LoadBitmap(0, animBitmapTo);
             }


             // Adds Animation
             Animation fadeAnimation = new Animation(m_Project);
             // Durations are stored in microseconds: 40 ms per frame and 100 frames give 40000 per
             // frame and 4000000 in total.
             fadeAnimation.Duration_us = m_FrameDuration * m_NFrames * 1000;
             fadeAnimation.Frame_Duration_us = m_FrameDuration * 1000;
             fadeAnimation.N_Frames = m_NFrames;
             fadeAnimation.Name = L.s("WORD_fade");
             // The animation is inserted before its frames are made, so a cancel removes it again
             // at the same index.
             m_Project.Animations.Insert(m_Position, fadeAnimation);

             // Adds Frames
             for(int iFrame=0; iFrame<m_NFrames; iFrame++)
             {
                // Waits on the worker thread while the UI thread holds the pause flag.
                while (m_AddPause)
                {
                    System.Threading.Thread.Sleep(1);
                    // waits until resume.
                }
                for (int i = 0; i < height; ++i)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        Color c1 = animBitmapFrom.GetPixel(j, i);
                        Color c2 = animBitmapTo.GetPixel(j, i);
                        // Dividing by m_NFrames + 1 leaves both end images out, so red from 0 to
                        // 200 over 3 frames gives 50, 100 and 150. Each result lies between the
                        // two end values, so it stays within 0 to 255.
                        int r = c1.R + (iFrame+1) * (c2.R - c1.R) / (m_NFrames + 1);
                        int g = c1.G + (iFrame+1) * (c2.G - c1.G) / (m_NFrames + 1);
                        int b = c1.B + (iFrame+1) * (c2.B - c1.B) / (m_NFrames + 1);
                        Color newColor = Color.FromArgb(r, g, b);
                        animBitmap.SetPixel(j, i, newColor);
                    }
                }
                fadeAnimation.SaveBitmap(iFrame, animBitmap);
                m_BackgroundScanWorker.ReportProgress(iFrame);
                // Cancellation is checked only after a frame is saved and reported, so one more
                // frame can finish after the request.
                if (m_BackgroundScanWorker.CancellationPending == true)
                {
                    m_Project.Animations.RemoveAt(m_Position);
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
        private void FormEffectsFade_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // F1 opens the fade topic of the help file.
                Help.ShowHelp(this, Globals.HelpFile, "animation_fade.htm");
            }
        }
    }
}
