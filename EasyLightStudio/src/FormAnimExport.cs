/*
 * Exports each frame of one project animation as a numbered image file. ButtonBrowse_Click turns
 * the chosen save path into a file-name root, an extension and an ImageFormat. ButtonOK_Click then
 * starts a BackgroundWorker whose DoWork loads every frame into one reused bitmap, optionally
 * blacks out cells with no controller, and saves it. The worker and the Cancel button share the
 * volatile m_AddPause flag, so the loop waits while the cancel confirmation is open. Setting
 * DialogResult at the end of the loop closes the dialog; after an error, the completion handler
 * re-enables the controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace EasyLightStudio
{
    public partial class FormAnimExport : Form
    {
        /// <summary>
        /// Holds the path, the base name and an underscore. It stays empty until a file is chosen
        /// in the save dialog, and ButtonOK_Click uses that emptiness as its sign to open the
        /// browser first.
        /// </summary>
        private string m_FileNameRoot = "";
        SaveFileDialog m_sfd;
        Project m_Project;
        int m_iAnimation;
        Animation m_Animation;
        /// <summary>
        /// Extensions are listed in the same order as the dialog filter, so FilterIndex minus one
        /// selects the one for the chosen file type.
        /// </summary>
        string[] m_FileNameExtensionArray;
        string m_FileNameExtension;
        ImageFormat m_myImageFormat;
        BackgroundWorker m_BackgroundScanWorker;
        /// <summary>
        /// Set by the UI thread while the cancel confirmation is shown; volatile so the worker loop
        /// sees each change.
        /// </summary>
        volatile Boolean m_AddPause;

        public FormAnimExport(Project project, int i_animation)
        {
            m_Project = project;
            m_iAnimation = i_animation;
            m_Animation = (Animation)(m_Project.Animations[m_iAnimation]);

            InitializeComponent();
            CheckBoxMask.Checked = false;

            m_BackgroundScanWorker = new BackgroundWorker();
            Icon = Resource.logo;
            TextBoxOutput.Text = "";
            m_sfd = new SaveFileDialog();
            m_sfd.InitialDirectory = Globals.Preferences.LastPath;
            if (m_Project.FileName != "")
            {
                m_sfd.InitialDirectory = System.IO.Path.GetDirectoryName(m_Project.FileName);
            }
            m_sfd.Filter = "Bitmap (*.BMP)|*.BMP|PNG (*.PNG)|*.PNG|JPEG (*.JPG;*.JPEG)|*.JPG;*.JPEG|GIF (*.GIF)|*.GIF|TIFF (*.TIF;*.TIFF)|*.TIF;*.TIFF";
            m_FileNameExtensionArray = new String[5];
            m_FileNameExtensionArray[0] = ".bmp";
            m_FileNameExtensionArray[1] = ".png";
            m_FileNameExtensionArray[2] = ".jpg";
            m_FileNameExtensionArray[3] = ".gif";
            m_FileNameExtensionArray[4] = ".tif";
            // The title format receives the animation number counted from one, its name and its
            // frame count.
            this.Text = String.Format(L.s("FORM_ANIM_EXP_INFO"), m_iAnimation + 1, m_Animation.Name, m_Animation.N_Frames);
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // While exporting, Cancel first asks for confirmation and holds the worker between
            // frames until the answer comes; No lets it resume.
            if (m_BackgroundScanWorker.IsBusy == true)
            {
                m_AddPause = true;
                if (MessageBox.Show(L.s("FORM_ANIM_EXP_MSG"), L.s("FORM_ANIM_EXP_MSG_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    m_AddPause = false;
                    return;
                }
                m_AddPause = false;
                // This only requests cancellation: the worker stops after saving its current
                // frame. The button stays disabled so the request isn't repeated.
                m_BackgroundScanWorker.CancelAsync();
                ButtonCancel.Enabled = false;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // With no output chosen yet, the browse dialog is shown; if the user cancels that too,
            // nothing starts.
            if (m_FileNameRoot == "")
            {
                ButtonBrowse_Click(sender, e);
                if (m_FileNameRoot == "")
                    return;
            }
            ButtonBrowse.Enabled = false;
            ButtonOK.Enabled = false;
            ProgressBar.Minimum = 0;
            // ReportProgress passes frame indexes 0 to N_Frames minus 1, so the bar counts frames
            // rather than percent.
            ProgressBar.Maximum = m_Animation.N_Frames;
            ProgressBar.Step = 1;
            m_BackgroundScanWorker.WorkerReportsProgress = true;
            m_BackgroundScanWorker.WorkerSupportsCancellation = true;
            // Handlers are attached here; the completion handler detaches them after an error, so
            // a retry attaches exactly one copy again.
            m_BackgroundScanWorker.DoWork += new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
            m_BackgroundScanWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
            m_BackgroundScanWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundScanWorker_AddFramesCompleted);
            // start the asynchronous operation
            m_BackgroundScanWorker.RunWorkerAsync();
        }

        private void BackgroundScanWorker_AddFrames(object sender, DoWorkEventArgs e)
        {
            int n_frames;
            DirectBitmap bitmap;
            DirectBitmap backup_bitmap;
            string filename;

            n_frames = m_Animation.N_Frames;
            // One bitmap of project size is passed to LoadBitmap for every frame instead of
            // creating one per frame.
            bitmap = new DirectBitmap(m_Project.Width, m_Project.Height,false);
            backup_bitmap = m_Project.FrameBitmap.Clone(); ;
            for (int i = 0; i < n_frames; i++)
            {
                // Spins with 1 ms sleeps while the cancel question is open, so no frame is written
                // until it is answered.
                while (m_AddPause == true)
                {
                    System.Threading.Thread.Sleep(1);
                }
                m_Animation.LoadBitmap(i, bitmap);
                // The frame index is padded to at least four digits. With root out\anim_ and .png,
                // frame 7 gives out\anim_0007.png, and frame 12345 keeps all five digits.
                filename = m_FileNameRoot + String.Format("{0:0000}", i) + m_FileNameExtension;
                // Masking paints black every cell whose MapLED entry has no Controller, after the
                // frame is loaded and before it is saved.
                if(CheckBoxMask.Checked==true)
                {
                    for (int y = 0; y < m_Project.Height; ++y)
                    {
                        for (int x = 0; x < m_Project.Width; ++x)
                        {
                            if (m_Project.MapLED[x, y].Controller == null)
                            {
                                bitmap.SetPixel(x, y, Color.Black);
                            }
                        }
                    }
                }
                bitmap.Bitmap.Save(filename, m_myImageFormat);
                m_BackgroundScanWorker.ReportProgress(i);
                // Cancellation is checked after the frame is saved and reported, so the frames
                // written so far stay on disk.
                if (m_BackgroundScanWorker.CancellationPending)
                {
                    bitmap.Dispose();
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            bitmap.Dispose();
            backup_bitmap.Dispose();

            // Reached only when the loop finished without cancellation; setting DialogResult
            // closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void BackgroundScanWorker_AddFramesProgress(object sender, ProgressChangedEventArgs e)
        {
            int percentage;
            percentage = e.ProgressPercentage;
            // The value is clamped because setting ProgressBar.Value outside Minimum..Maximum
            // throws.
            if (percentage < 0)
                percentage = 0;
            if (percentage > ProgressBar.Maximum)
                percentage = ProgressBar.Maximum;
            ProgressBar.Value = percentage;
            // The title shows the raw frame index reported by the worker next to the frame count.
            Text = String.Format(L.s("FORM_ANIM_EXP_MSG_PRGRS"), e.ProgressPercentage, m_Animation.N_Frames);
        }

        private void BackgroundScanWorker_AddFramesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only failures are handled here. The exception from DoWork arrives in e.Error; the
            // handlers are then detached, the message is shown and all buttons are re-enabled for
            // another try.
            if (e.Error != null)
            {
                m_BackgroundScanWorker.DoWork -= new DoWorkEventHandler(BackgroundScanWorker_AddFrames);
                m_BackgroundScanWorker.ProgressChanged -= new ProgressChangedEventHandler(BackgroundScanWorker_AddFramesProgress);
                m_BackgroundScanWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BackgroundScanWorker_AddFramesCompleted);
                MessageBox.Show(e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ButtonBrowse.Enabled = true;
                ButtonOK.Enabled = true;
                ButtonCancel.Enabled = true;
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens in the last folder used, replacing the directory set in the
            // constructor.
            m_sfd.InitialDirectory = Globals.Preferences.LastPath;
            if (m_sfd.ShowDialog() == DialogResult.Cancel)
                return;
            string filename_no_ext;
            string path;
            filename_no_ext = System.IO.Path.GetFileNameWithoutExtension(m_sfd.FileName);
            path = System.IO.Path.GetDirectoryName(m_sfd.FileName);
            // Picking out\anim.png yields the root out\anim_. The typed extension is dropped and
            // replaced by the filter's extension.
            m_FileNameRoot = System.IO.Path.Combine(path,filename_no_ext)+"_";
            // SaveFileDialog.FilterIndex is one-based, hence the minus one.
            m_FileNameExtension= m_FileNameExtensionArray[m_sfd.FilterIndex-1];
            Globals.Preferences.LastPath=path;
            TextBoxOutput.Text = m_FileNameRoot + "#####" + m_FileNameExtension;

            // The same one-based index selects the encoder passed to Bitmap.Save; any other value
            // falls back to BMP.
            switch (m_sfd.FilterIndex)
            {
                case 1 :
                    m_myImageFormat = ImageFormat.Bmp;
                    break;
                case 2 :
                    m_myImageFormat = ImageFormat.Png;
                    break;
                case 3 :
                    m_myImageFormat = ImageFormat.Jpeg;
                    break;
                case 4 :
                    m_myImageFormat = ImageFormat.Gif;
                    break;
                case 5 :
                    m_myImageFormat = ImageFormat.Tiff;
                    break;
                default :
                    m_myImageFormat = ImageFormat.Bmp;
                    break;
            }
        }

        private void FormAnimExport_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so F1 reaches the form even when a child control has focus.
            if (e.KeyCode == Keys.F1)
            {
                Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#export");
            }

        }
    }
}
