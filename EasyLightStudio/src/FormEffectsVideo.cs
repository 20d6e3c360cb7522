/*
 * Lets the user pick a video file, browse its frames through a native decoding library, scale and
 * place a frame on the project's canvas, and then insert a chosen range of frames into the project
 * as a new animation. Exec opens the file, checks it, reads the first frame and shows the dialog
 * modally. Navigation and sizing handlers each decode a frame into m_FileFrameBitmapOriginal,
 * stretch it into m_FileFrameBitmap at the chosen width and height, and paste it at m_BitmapOffset
 * into m_FrameBitmap, which the picture box paints at the current zoom and pan. OK starts a
 * background worker that repeats the same decode, scale and paste for each selected frame and
 * saves the result into the new animation. The constructor must run before Exec, and Exec before
 * any handler that touches the decoded bitmaps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public partial class FormEffectsVideo : Form
	{
		#region Init
		/// <summary>
		/// Library that every DllImport below binds to; it is first loaded when the constructor
		/// calls FFMPEG_Init.
		/// </summary>
		const string FFMPEG_PATH = "FFMPEG_Jarni.dll";

		//----------------------------------
		[DllImport(FFMPEG_PATH, EntryPoint = "Init", CallingConvention = CallingConvention.Cdecl)]
		static extern void FFMPEG_Init();
		/// <summary>
		/// Exec treats any return value other than 0 as a failed open.
		/// </summary>
		[DllImport(FFMPEG_PATH, EntryPoint = "Open", CallingConvention = CallingConvention.Cdecl)]
		static extern int FFMPEG_Open( string filename);
		[DllImport(FFMPEG_PATH, EntryPoint = "Close", CallingConvention = CallingConvention.Cdecl)]
		static extern void FFMPEG_Close();
		[DllImport(FFMPEG_PATH, EntryPoint = "GetWidth", CallingConvention = CallingConvention.Cdecl)]
		static extern int FFMPEG_GetWidth();
		[DllImport(FFMPEG_PATH, EntryPoint = "GetHeight", CallingConvention = CallingConvention.Cdecl)]
		static extern int FFMPEG_GetHeight();
		/// <summary>
		/// Total frame count; Exec rejects a file where this is 0 and uses it as the trackbar range
		/// and the default selection.
		/// </summary>
		[DllImport(FFMPEG_PATH, EntryPoint = "GetFrameLength", CallingConvention = CallingConvention.Cdecl)]
		static extern long FFMPEG_GetFrameLength();
		/// <summary>
		/// Positions the decoder so the next FFMPEG_GetFrame24bit call reads that frame; the
		/// preview handlers call it right before each read.
		/// </summary>
		[DllImport(FFMPEG_PATH, EntryPoint = "GotoFrame", CallingConvention = CallingConvention.Cdecl)]
		static extern long FFMPEG_GotoFrame( long position);
		[DllImport(FFMPEG_PATH, EntryPoint = "GotoFrameAny", CallingConvention = CallingConvention.Cdecl)]
		static extern long FFMPEG_GotoFrameAny( long position);
		/// <summary>
		/// Fills the given managed buffer with the current frame; the caller always passes
		/// m_FileFrameBitmapOriginal.Bits, which is sized from GetWidth and GetHeight.
		/// </summary>
		[DllImport(FFMPEG_PATH, EntryPoint = "GetFrame24bit", CallingConvention = CallingConvention.Cdecl)]
		static extern int FFMPEG_GetFrame24bit(byte[] data);
		[DllImport(FFMPEG_PATH, EntryPoint = "GetFrame24bitSize", CallingConvention = CallingConvention.Cdecl)]
		static extern int FFMPEG_GetFrame24bitSize();
		/// <summary>
		/// Microseconds per frame; Exec derives the displayed fps from it and DoWork copies it into
		/// the new animation.
		/// </summary>
		[DllImport(FFMPEG_PATH, EntryPoint = "GetFrameDurationUs", CallingConvention = CallingConvention.Cdecl)]
		static extern int FFMPEG_GetFrameDurationUs();
		//----------------------------------


		private Project m_Project;
		/// <summary>
		/// Index in m_Project.Animations where the new animation is inserted, and from which it is
		/// removed again on cancel.
		/// </summary>
		private int m_Position;
		private OpenFileDialog m_ofd;
		private BackgroundWorker m_BackgroundScanWorker;
		/// <summary>
		/// Written by ButtonCancel_Click on the UI thread and polled by the worker thread; volatile
		/// so the worker's wait loop sees each change.
		/// </summary>
		private volatile bool m_AddPause;

		/// <summary>
		/// Picture-box rectangle, in screen pixels, where the project canvas is drawn; its size is
		/// the project size times m_ZoomFactor, and its position follows panning and zooming.
		/// </summary>
		private Rectangle m_ProjectViewRect;
		private bool m_IsPanning;
		private Point m_PanMouseStartPos;
		/// <summary>
		/// Screen pixels per project pixel, kept between 1 and 300 and cut to a whole number
		/// whenever it is above 5.
		/// </summary>
		private double m_ZoomFactor;

		/// <summary>
		/// True while the left button drags the frame across the canvas; m_DragMouseStartPos holds
		/// the last mouse point in project pixels.
		/// </summary>
		private bool m_IsDragging;
		private Point m_DragMouseStartPos;

		/// <summary>
		/// Canvas position, in project pixels, where the top-left of the scaled frame is pasted; it
		/// may be negative.
		/// </summary>
		private Point m_BitmapOffset;

		/// <summary>
		/// Canvas-sized image shown in the picture box; its size also sets the size of every frame
		/// saved by DoWork.
		/// </summary>
		private DirectBitmap m_FrameBitmap;
		/// <summary>
		/// The decoded frame stretched to m_FileBitmapWidth by m_FileBitmapHeight; it is recreated
		/// whenever those sizes change.
		/// </summary>
		private DirectBitmap m_FileFrameBitmap;
		/// <summary>
		/// The decoded frame at the file's native size; each FFMPEG_GetFrame24bit call writes into
		/// its Bits.
		/// </summary>
		private DirectBitmap m_FileFrameBitmapOriginal;
		private int m_FileBitmapWidth;
		private int m_FileBitmapHeight;
		private int m_FileBitmapWidthOriginal;
		private int m_FileBitmapHeightOriginal;

		private int m_WidthTextBoxOldValue;
		private int m_HeightTextBoxOldValue;

		private long m_nFramesTotal = 0;
		private long m_iFrame = 0;

		/// <summary>
		/// Selection of frames to export; the selection buttons keep start no greater than end, and
		/// DoWork saves end minus start frames beginning at start.
		/// </summary>
		private long m_SelectionFrameStart = 0;
		private long m_SelectionFrameEnd = 0;

		private long m_nFramesToAdd = 0;

		/// <summary>
		/// Graphics over m_FileFrameBitmap's bitmap, replaced on each
		/// RefreshFileFrameBitmapWithZoom call.
		/// </summary>
		private Graphics m_gr;

		/// <summary>
		/// Native width over height of the file, used to keep the size boxes in step while
		/// CheckBoxAspectRatio is checked.
		/// </summary>
		private double m_AspectRatio;
		/// <summary>
		/// Which text box has an unapplied keyboard edit: 0 width, 1 height, 2 offset X, 3 offset
		/// Y, -1 none. ButtonOK_Click applies it so an edit confirmed with Enter, which clicks the
		/// AcceptButton while the box keeps focus, is not lost.
		/// </summary>
		private int m_nLastEdit = -1;

		#endregion

		#region Initialization
		/// <summary>
		/// Stores the target project and the insert position, initializes the native library and
		/// prepares the file dialog; no video is opened until Exec.
		/// </summary>
		public FormEffectsVideo(Project project, int position)
		{
			m_Project = project;
			m_Position = position;

			FFMPEG_Init();

			InitializeComponent();

			CheckBoxAspectRatio.Checked = true;
			CheckBoxGrid.Checked = false;

			m_BackgroundScanWorker = new BackgroundWorker();

			m_FrameBitmap = project.FrameBitmap.Clone();

			Icon = Resource.logo;

			m_ofd = new OpenFileDialog();
			m_ofd.InitialDirectory = Globals.Preferences.LastPath;
			m_ofd.Filter = L.s("FORM_ANIMVDO_FILTER");
		}

		/// <summary>
		/// Runs the whole workflow: file choice, open and validation, first-frame preview, then the
		/// modal dialog. Returns true only when the dialog ends with OK, which DoWork sets after
		/// saving all selected frames; returns false on file-dialog cancel, on a file that fails to
		/// open or has no frames or size, or on user cancel.
		/// </summary>
		public bool Exec()
		{
			if (m_ofd.ShowDialog() != DialogResult.OK)
				return false;

			if (FFMPEG_Open(m_ofd.FileName) != 0)
			{
				MessageBox.Show(L.s("FORM_ANIMVDO_FILERR"), L.s("WORD_Error"));
				return false;
			}

			// frame rate info
			if (FFMPEG_GetFrameLength() == 0 || FFMPEG_GetWidth() < 1 || FFMPEG_GetHeight() < 1)
			{
				MessageBox.Show(L.s("FORM_ANIMVDO_FILERR"), L.s("WORD_Error"));
				return false;
			}

			// E.g. a frame duration of 40000 us gives 1000000 / 40000 = 25 fps.
			double fps = 1000000.0 / FFMPEG_GetFrameDurationUs();
			TextBoxFps.Text = fps.ToString();
			// frame rate info

			m_nFramesTotal = FFMPEG_GetFrameLength();

			m_FileFrameBitmapOriginal = new DirectBitmap(FFMPEG_GetWidth(), FFMPEG_GetHeight(), false);
			m_FileBitmapWidth = m_FileFrameBitmapOriginal.Width;
			m_FileBitmapHeight = m_FileFrameBitmapOriginal.Height;
			m_FileBitmapWidthOriginal = m_FileBitmapWidth;
			m_FileBitmapHeightOriginal = m_FileBitmapHeight;

			m_AspectRatio = (double)m_FileBitmapWidthOriginal / (double)m_FileBitmapHeightOriginal;

			TextBoxWidth.Text = m_FileBitmapWidth.ToString();
			TextBoxHeight.Text = m_FileBitmapHeight.ToString();
			m_WidthTextBoxOldValue = m_FileBitmapWidth;
			m_HeightTextBoxOldValue = m_FileBitmapHeight;

			m_iFrame = 0;
			m_SelectionFrameStart = 0;
			// The selection starts as the whole file, e.g. frames 0 to 249 for a 250-frame video.
			m_SelectionFrameEnd = (int)m_nFramesTotal - 1;

			// TrackBar works in int, so the long frame count is cast down here.
			m_TrackBar.SetRange(0, (int)m_nFramesTotal - 1);
			m_TrackBar.Value = (int)m_iFrame;

			TextBoxCurrentFrame.Text = m_iFrame.ToString();

			FFMPEG_GotoFrame(m_iFrame);
			FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);

			// On the first Exec m_FileFrameBitmap is still null; on a later one the old bitmap is
			// disposed before it is replaced.
			if (m_FileFrameBitmap != null)
				m_FileFrameBitmap.Dispose();
			m_FileFrameBitmap = new DirectBitmap(m_FileBitmapWidth, m_FileBitmapHeight, false);
			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, 0, 0);

			// Reset zeroes the offset fields and fits the view to the picture box before the
			// dialog appears.
			Reset();

			if (ShowDialog() != DialogResult.OK)
				return false;

			return true;
		}

		/// <summary>
		/// Stretches the native-size frame into m_FileFrameBitmap; each caller passes that bitmap's
		/// own size, so the scaled image fills it exactly. PixelOffsetMode.Half is set only for
		/// this draw so scaling does not shift the image by half a pixel, then restored to Default.
		/// </summary>
		private void RefreshFileFrameBitmapWithZoom(int width, int height)
		{
			m_gr = Graphics.FromImage(m_FileFrameBitmap.Bitmap); // direct bitmap
			m_gr.PixelOffsetMode = PixelOffsetMode.Half;
			m_gr.DrawImage(m_FileFrameBitmapOriginal.Bitmap, 0, 0, width, height);
			m_gr.PixelOffsetMode = PixelOffsetMode.Default;
		}

		/// <summary>
		/// Returns the view to its starting state: no pan or drag in progress, frame offset at 0,0
		/// in both fields and text boxes, and the zoom refitted to the picture box.
		/// </summary>
		public void Reset()
		{
			m_ZoomFactor = 1;
			m_IsPanning = false;
			m_IsDragging = false;
			m_BitmapOffset.X = 0;
			m_BitmapOffset.Y = 0;
			TextBoxOffsetX.Text = "0";
			TextBoxOffsetY.Text = "0";
			SetInitialZoom();
		}
		#endregion

		#region Mouse

		// returns the coordinates in the project, compensated for scrolling and zooming
		private Point GetProjectCoordByMouse(MouseEventArgs e)
		{
			// Example: with the view at X = 40 and zoom 4, a mouse at X = 100 maps to project X
			// (100 - 40) / 4 = 15; the result is truncated toward zero.
			Point ptLoc = e.Location;
			return new Point(
				(int)((ptLoc.X - m_ProjectViewRect.X) / m_ZoomFactor), 
				(int)((e.Location.Y - m_ProjectViewRect.Y) / m_ZoomFactor));
		}

		/// <summary>
		/// Draws the border so the pen's full width lies inside the rectangle when interno is true
		/// and outside it when false, compensating for a centred pen. E.g. a 3-pixel pen outside
		/// moves X and Y back by (3 + 1) / 2 = 2 and widens both sizes by 3.
		/// </summary>
		private void DrawBorder(PaintEventArgs e, bool interno, Pen pen, Rectangle rect)
		{
			pen.Alignment = PenAlignment.Center;
			int PEN_SIZE = (int)pen.Width;
			if ((PEN_SIZE % 2) == 0)
			{ //PAR
				if (interno)
				{
					rect.X += PEN_SIZE / 2; rect.Y += PEN_SIZE / 2;
					rect.Width -= PEN_SIZE; rect.Height -= PEN_SIZE;
				}
				else
				{
					rect.X -= PEN_SIZE / 2; rect.Y -= PEN_SIZE / 2;
					rect.Width += PEN_SIZE; rect.Height += PEN_SIZE;
				}
			}
			else
			{  //impar
				if (interno)
				{
					rect.X += (PEN_SIZE - 1) / 2; rect.Y += (PEN_SIZE - 1) / 2;
					rect.Width -= PEN_SIZE; rect.Height -= PEN_SIZE;
				}
				else
				{
					rect.X -= (PEN_SIZE + 1) / 2; rect.Y -= (PEN_SIZE + 1) / 2;
					rect.Width += PEN_SIZE; rect.Height += PEN_SIZE;
				}
			}
			e.Graphics.DrawRectangle(pen, rect);
		}

		/// <summary>
		/// Picks the largest zoom at which the canvas fits the picture box with 40 pixels free on
		/// each side of the limiting dimension, then centres it. Example: box 800x600 and project
		/// 64x32; box aspect 1.33 is below 2, so width limits: (800 - 80) / 64 = 11.25, cut to 11,
		/// giving a 704x352 view at (48, 124).
		/// </summary>
		public void SetInitialZoom()
		{
			m_ZoomFactor = 1.0;
			double theoricAspect = (double)m_PictureBox.Width / (double)m_PictureBox.Height;
			double actualAspect = (double)m_Project.Width / (double)m_Project.Height;

			if (theoricAspect > actualAspect)
				m_ZoomFactor = (double)(m_PictureBox.Height - 80) / (double)m_Project.Height;
			else
				m_ZoomFactor = (double)(m_PictureBox.Width - 80) / (double)m_Project.Width;

			if (m_ZoomFactor > 5.0)
				m_ZoomFactor = (double)((int)m_ZoomFactor); // set zoom only integers, to avoid antialiasing when doing direct drawing

			// Whatever the box size, the zoom stays within 1 to 300.
			if (m_ZoomFactor > 300)
				m_ZoomFactor = 300;
			if (m_ZoomFactor < 1)
				m_ZoomFactor = 1;

			m_ProjectViewRect.Width = (int)(m_ZoomFactor * m_Project.Width);
			m_ProjectViewRect.Height = (int)(m_ZoomFactor * m_Project.Height);

			m_ProjectViewRect.X = (m_PictureBox.Width - m_ProjectViewRect.Width) / 2;
			m_ProjectViewRect.Y = (m_PictureBox.Height - m_ProjectViewRect.Height) / 2;

			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Drops any offset and refits the view; ignored while the worker is exporting, since the
		/// worker reads m_BitmapOffset for every frame.
		/// </summary>
		private void m_PictureBox_DoubleClick(object sender, EventArgs e)
		{
			if (m_BackgroundScanWorker.IsBusy)
				return;
			m_BitmapOffset.X = 0;
			m_BitmapOffset.Y = 0;
			TextBoxOffsetX.Text = "0";
			TextBoxOffsetY.Text = "0";

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			SetInitialZoom();
			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Leaving the box's area cancels both a drag and a pan, so a button released outside
		/// cannot leave either stuck on.
		/// </summary>
		private void m_PictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			// picture drag
			if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
			{
				m_PictureBox.Cursor = Cursors.Default;
				m_IsPanning = false;
				m_IsDragging = false;
				return;
			}

			if (m_IsDragging)
			{
				// In project pixels, so at zoom 4 a 12-pixel mouse move shifts the offset by 3;
				// the start point is updated each time so each move adds only its own delta.
				Point ptDrag = GetProjectCoordByMouse(e);
				m_BitmapOffset.X += ptDrag.X - m_DragMouseStartPos.X;
				m_BitmapOffset.Y += ptDrag.Y - m_DragMouseStartPos.Y;
				TextBoxOffsetX.Text = m_BitmapOffset.X.ToString();
				TextBoxOffsetY.Text = m_BitmapOffset.Y.ToString();
				m_DragMouseStartPos.X = ptDrag.X;
				m_DragMouseStartPos.Y = ptDrag.Y;

				m_FrameBitmap.SetBlackNoAlpha();
				m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

				m_PictureBox.Invalidate();
			}

			// panning
			if (m_IsPanning)
			{
				// Panning moves the view in screen pixels, unscaled by zoom; the early return
				// keeps the SizeAll cursor instead of the cross.
				m_ProjectViewRect.X += e.X - m_PanMouseStartPos.X;
				m_ProjectViewRect.Y += e.Y - m_PanMouseStartPos.Y;
				m_PanMouseStartPos.X = e.X;
				m_PanMouseStartPos.Y = e.Y;
				m_PictureBox.Invalidate();
				return;
			}
			m_PictureBox.Cursor = Cursors.Cross;
		}

		/// <summary>
		/// Middle button starts a pan and left button starts a frame drag; the drag is refused
		/// while the worker runs so the offset cannot change mid-export.
		/// </summary>
		private void m_PictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
			{
				m_PictureBox.Cursor = Cursors.Default;
				m_IsPanning = false;
				return;
			}

			if (e.Button == MouseButtons.Middle)
			{
				if (!m_IsPanning)
				{
					m_IsPanning = true;
					m_PictureBox.Cursor = Cursors.SizeAll;
					m_PanMouseStartPos.X = e.X;
					m_PanMouseStartPos.Y = e.Y;
				}
			}
			if (e.Button == MouseButtons.Left)
			{
				if (!m_IsDragging && !m_BackgroundScanWorker.IsBusy)
				{
					m_IsDragging = true;
					m_DragMouseStartPos = GetProjectCoordByMouse(e);
				}
			}
		}

		/// <summary>
		/// Releasing the middle button clamps the view with CheckBitmapOut so the canvas cannot be
		/// left off screen.
		/// </summary>
		private void m_PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
			{
				m_PictureBox.Cursor = Cursors.Default;
				m_IsPanning = false;
				return;
			}

			if (e.Button == MouseButtons.Middle)
			{
				CheckBitmapOut();
				m_PictureBox.Invalidate();
				m_PictureBox.Cursor = Cursors.Cross;
				m_IsPanning = false;
			}

			if (e.Button == MouseButtons.Left)
			{
				m_IsDragging = false;
			}
		}


		/// <summary>
		/// Each notch scales zoom by 1.25 in or 0.8 out. Above 5 the value is cut to a whole number
		/// and, if cutting changed nothing, pushed one more step so the zoom always moves. E.g.
		/// from 8, 1.25 x 8 = 10 is already whole, so it becomes 11; from 11, 0.8 x 11 = 8.8 gives
		/// 8.
		/// </summary>
		private void m_PictureBox_MouseWheel(object sender, MouseEventArgs e)
		{
			if (!m_PictureBox.DisplayRectangle.Contains(e.Location))
			{
				m_PictureBox.Cursor = Cursors.Default;
				return;
			}

			double oldZoom = m_ZoomFactor;
			double actualZoom = m_ZoomFactor;

			if (e.Delta > 0)
			{
				m_ZoomFactor = 1.25 * m_ZoomFactor;
				if (m_ZoomFactor > 5)
				{
					actualZoom = (double)((int)m_ZoomFactor);
					if (actualZoom == m_ZoomFactor)
						actualZoom++;
				}
				else
					actualZoom = m_ZoomFactor;
			}
			else
			{
				m_ZoomFactor = 0.8 * m_ZoomFactor;
				if (m_ZoomFactor > 5)
				{
					actualZoom = (double)((int)m_ZoomFactor);
					if (actualZoom == m_ZoomFactor)
						actualZoom--;
				}
				else
					actualZoom = m_ZoomFactor;
			}

			if (actualZoom > 300)
				actualZoom = 300;
			if (actualZoom < 1)
				actualZoom = 1;

			// Keeps the project point under the cursor still: its distance from the mouse scales
			// by new over old zoom. E.g. mouse X 200, view X 100, zoom 2 to 3: X = 200 - 1.5 x 100
			// = 50.
			m_ProjectViewRect.X = (int)(e.X - actualZoom / oldZoom * (e.X - m_ProjectViewRect.X));
			m_ProjectViewRect.Y = (int)(e.Y - actualZoom / oldZoom * (e.Y - m_ProjectViewRect.Y));
			m_ProjectViewRect.Width = (int)(m_Project.Width * actualZoom);
			m_ProjectViewRect.Height = (int)(m_Project.Height * actualZoom);

			// Storing the snapped, clamped value makes the next notch start from what is shown.
			m_ZoomFactor = actualZoom; // finally assign double

			CheckBitmapOut();
			m_PictureBox.Invalidate();
		}

		private void m_PictureBox_MouseLeave(object sender, EventArgs e)
		{
			CheckBitmapOut();
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Focusing on hover lets the picture box receive MouseWheel events without a click.
		/// </summary>
		private void m_PictureBox_MouseHover(object sender, EventArgs e)
		{
			m_PictureBox.Focus();
		}

		#endregion

		#region Buttons
		/// <summary>
		/// Applies any pending text edit, disables every editing and navigation control except
		/// Cancel, sizes the progress bar, then starts the worker. The worker's handlers are
		/// attached here, and the OK button is disabled right after, so they are attached once.
		/// </summary>
		private void ButtonOK_Click(object sender, EventArgs e)
		{
			if (m_nLastEdit == 0) TextBoxWidth_Leave(null, null);
			if (m_nLastEdit == 1) TextBoxHeight_Leave(null, null);
			if (m_nLastEdit == 2) TextBoxOffsetX_Leave(null, null);
			if (m_nLastEdit == 3) TextBoxOffsetY_Leave(null, null);

			TextBoxWidth.Enabled = false;
			TextBoxHeight.Enabled = false;
			ButtonOK.Enabled = false;
			ButtonCropIN.Enabled = false;
			ButtonCropOUT.Enabled = false;
			ButtonOriginal.Enabled = false;
			ButtonGoToStart.Enabled = false;
			ButtonGoToEnd.Enabled = false;
			ButtonGoPrev.Enabled = false;
			ButtonGoNext.Enabled = false;
			ButtonSelectionStart.Enabled = false;
			ButtonSelectionEnd.Enabled = false;
			m_TrackBar.Enabled = false;
			TextBoxOffsetX.Enabled = false;
			TextBoxOffsetY.Enabled = false;
			// E.g. a selection from 10 to 250 gives 240 frames and a progress bar running from 0
			// to 240.
			m_nFramesToAdd = m_SelectionFrameEnd - m_SelectionFrameStart;
			ProgressBar.Minimum = 0;
			ProgressBar.Maximum = (int)m_nFramesToAdd;
			ProgressBar.Step = 1;


			m_BackgroundScanWorker.WorkerReportsProgress = true;
			m_BackgroundScanWorker.WorkerSupportsCancellation = true;
			m_BackgroundScanWorker.DoWork += new DoWorkEventHandler(m_BackgroundScanWorker_DoWork);
			m_BackgroundScanWorker.ProgressChanged += new ProgressChangedEventHandler(m_BackgroundScanWorker_ProgressChanged);

			m_BackgroundScanWorker.RunWorkerAsync();
		}

		/// <summary>
		/// ReportProgress is passed the frame index, not a percentage, so the value is clamped into
		/// the bar's range and shown with the total in the title.
		/// </summary>
		void m_BackgroundScanWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			int val = e.ProgressPercentage;
			if (val < 0)
				val = 0;
			if (val > ProgressBar.Maximum)
				val = ProgressBar.Maximum;
			ProgressBar.Value = val;

			Text = string.Format(L.s("FORM_ANIMVDO_PRGRS"), e.ProgressPercentage, m_nFramesToAdd);
		}

		/// <summary>
		/// Runs on the worker thread. Inserts the new animation first and fills it frame by frame;
		/// on cancellation it is removed again and the dialog closes with Cancel.
		/// </summary>
		void m_BackgroundScanWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			int nFrames = (int)m_nFramesToAdd;
			int frameDuration_us = FFMPEG_GetFrameDurationUs();;

			Animation anim_new = new Animation(m_Project); // no undo
			m_Project.Animations.Insert(m_Position, anim_new);
			// E.g. 240 frames of 40000 us give a Duration_us of 9,600,000.
			anim_new.Duration_us = nFrames * frameDuration_us;
			anim_new.Frame_Duration_us = frameDuration_us;
			anim_new.N_Frames = nFrames;
			anim_new.Name = L.s("WORD_video");

			// One canvas-sized buffer is reused for every frame.
			DirectBitmap fbNew = new DirectBitmap(m_FrameBitmap.Width, m_FrameBitmap.Height, false);

			// Only one seek is made; the loop then calls FFMPEG_GetFrame24bit once per frame with
			// no further GotoFrame.
			FFMPEG_GotoFrame(m_SelectionFrameStart);

			int i = 0;
			while (i < nFrames)
			{
				// Waits while the cancel confirmation is open, because ButtonCancel_Click sets
				// m_AddPause before asking. No frame is read or saved until the user answers.
				while (m_AddPause)
				{
					System.Threading.Thread.Sleep(1);
				} // sleeping wait

				// exec 1 frame
				FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);
				RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

				// Uses the size and offset set in the dialog, so each saved frame is laid out like
				// the last preview.
				fbNew.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
				anim_new.SaveBitmap(i, fbNew);
				// exec 1 frame

				m_BackgroundScanWorker.ReportProgress(i);

				// Cancellation is checked after a frame is saved, so one more frame may be written
				// before the animation is removed.
				if (m_BackgroundScanWorker.CancellationPending)
				{
					m_Project.Animations.RemoveAt(m_Position);
					DialogResult = DialogResult.Cancel; // also exits
					return;
				}

				i++;
			}
			DialogResult = DialogResult.OK; // also exits
		}


		/// <summary>
		/// While exporting, pauses the worker during the question; No resumes it, Yes requests
		/// cancellation and disables the button so it cannot be requested twice, leaving the worker
		/// to end the dialog. When idle, closes the video and ends the dialog at once.
		/// </summary>
		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			if (m_BackgroundScanWorker.IsBusy)
			{
				m_AddPause = true;

				if (MessageBox.Show(L.s("FORM_ANIMVDO_CANCEL_MSG"), L.s("FORM_ANIMVDO_CANCEL_MSG_TITLE"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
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
				FFMPEG_Close();
				DialogResult = DialogResult.Cancel; //also exits
			}
		}


		#endregion

		#region Drawing
		/// <summary>
		/// Paints the gradient background, then the canvas scaled into m_ProjectViewRect with
		/// nearest-neighbour sampling so each project pixel shows as a sharp block, then a 3-pixel
		/// gray border outside it, then the optional grid.
		/// </summary>
		private void m_PictureBox_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

			LinearGradientBrush br1 = new LinearGradientBrush(new Point(0, 0), new Point(0, m_PictureBox.Height), Globals.Preferences.ScreenGradient1, Globals.Preferences.ScreenGradient2);
			e.Graphics.FillRectangle(br1, new Rectangle(new Point(0, 0), m_PictureBox.Size));

			e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
			e.Graphics.DrawImage(m_FrameBitmap.Bitmap, m_ProjectViewRect);
			e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;

			DrawBorder(e, false, new Pen(Color.Gray, 3), m_ProjectViewRect);

			if (CheckBoxGrid.Checked)
				DrawGrid(e);

		}

		/// <summary>
		/// Draws a line at each project-pixel boundary, only at zoom 10 or more and only inside the
		/// box's width or height. Lines where i % 10 == 9 use penGorda and are drawn first; the
		/// rest use penFina. E.g. at zoom 12 with view X = 0, lines fall at X = 12, 24 and so on,
		/// with the one at X = 120 in penGorda.
		/// </summary>
		private void DrawGrid(PaintEventArgs e)
		{
			Pen penFina = new Pen(Color.FromArgb(40, 40, 40), 2);
			Pen penGorda = new Pen(Color.FromArgb(150, 150, 150), 2);
			int maxX = m_Project.Width;
			int maxY = m_Project.Height;

			if (m_ZoomFactor >= 10)
			{
				double X_aux;
				double Y_aux;
				int i;

				X_aux = m_ProjectViewRect.X + m_ZoomFactor;
				for (i = 0; i < maxX - 1; i++)
				{
					if ((X_aux > 0) && (X_aux < m_PictureBox.Width) && ((i % 10) == 9))
					{
						// linha gorda a cada 10 pixels
						e.Graphics.DrawLine(penGorda, (int)X_aux, m_ProjectViewRect.Top, (int)X_aux, m_ProjectViewRect.Bottom);
					}
					X_aux += m_ZoomFactor;
				}

				Y_aux = m_ProjectViewRect.Y + m_ZoomFactor;
				for (i = 0; i < maxY - 1; i++)
				{
					if ((Y_aux > 0) && (Y_aux < m_PictureBox.Height) && ((i % 10) == 9))
					{
						// linha gorda a cada 10 pixels
						e.Graphics.DrawLine(penGorda, m_ProjectViewRect.Left, (int)Y_aux, m_ProjectViewRect.Right, (int)Y_aux);
					}
					Y_aux += m_ZoomFactor;
				}

				X_aux = m_ProjectViewRect.X + m_ZoomFactor;
				for (i = 0; i < maxX - 1; i++)
				{
					if ((X_aux > 0) && (X_aux < m_PictureBox.Width) && ((i % 10) != 9))
					{
						e.Graphics.DrawLine(penFina, (int)X_aux, m_ProjectViewRect.Top, (int)X_aux, m_ProjectViewRect.Bottom);
					}
					X_aux += m_ZoomFactor;
				}

				Y_aux = m_ProjectViewRect.Y + m_ZoomFactor;
				for (i = 0; i < maxY - 1; i++)
				{
					if ((Y_aux > 0) && (Y_aux < m_PictureBox.Height) && ((i % 10) != 9))
					{
						e.Graphics.DrawLine(penFina, m_ProjectViewRect.Left, (int)Y_aux, m_ProjectViewRect.Right, (int)Y_aux);
					}
					Y_aux += m_ZoomFactor;
				}
			}
		}

		/// <summary>
		/// Keeps at least 80 pixels of the canvas inside the picture box on each side. E.g. with a
		/// box 800 wide the left edge is capped at 720, and a view 300 wide gets X of at least 80 -
		/// 300 = -220.
		/// </summary>
		public void CheckBitmapOut()
		{
			if (m_ProjectViewRect.Left > (m_PictureBox.Width - 80))
				m_ProjectViewRect.X = (m_PictureBox.Width - 80);
			if (m_ProjectViewRect.Top > (m_PictureBox.Height - 80))
				m_ProjectViewRect.Y = (m_PictureBox.Height - 80);

			if (m_ProjectViewRect.Right < 80)
				m_ProjectViewRect.X = (80 - m_ProjectViewRect.Width);
			if (m_ProjectViewRect.Bottom < 80)
				m_ProjectViewRect.Y = (80 - m_ProjectViewRect.Height);
			m_PictureBox.Invalidate();
		}


		#endregion


		#region Aux functions
		/// <summary>
		/// Decodes and shows the trackbar's frame. The Go buttons set m_TrackBar.Value, which also
		/// raises this handler when the value actually changes.
		/// </summary>
		private void m_TrackBar_ValueChanged(object sender, EventArgs e)
		{
			m_iFrame = m_TrackBar.Value;
			TextBoxCurrentFrame.Text = m_iFrame.ToString();

			FFMPEG_GotoFrame(m_iFrame);
			FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);

			if (m_FileFrameBitmap != null)
				m_FileFrameBitmap.Dispose();
			m_FileFrameBitmap = new DirectBitmap(m_FileBitmapWidth, m_FileBitmapHeight, false);
			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Restores the file's native size and a zero offset, then rescales and re-pastes the
		/// current frame.
		/// </summary>
		private void ButtonOriginal_Click(object sender, EventArgs e)
		{
			// restore original width and height

			m_FileBitmapWidth = FFMPEG_GetWidth();
			m_FileBitmapHeight = FFMPEG_GetHeight();
			TextBoxWidth.Text = m_FileBitmapWidth.ToString();
			TextBoxHeight.Text = m_FileBitmapHeight.ToString();
			m_BitmapOffset.X = 0;
			m_BitmapOffset.Y = 0;
			TextBoxOffsetX.Text = "0";
			TextBoxOffsetY.Text = "0";

			if (m_FileFrameBitmap != null)
				m_FileFrameBitmap.Dispose();
			m_FileFrameBitmap = new DirectBitmap(m_FileBitmapWidth, m_FileBitmapHeight, false);
			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Scales the file frame by one factor, keeping its aspect, and centres it on the canvas.
		/// internal_crop true keeps the whole frame inside the canvas; false fills the canvas and
		/// lets the frame overflow. Example: file 128x128, project 64x32: in gives 32 / 128 = 0.25,
		/// a 32x32 frame at offset (16, 0); out gives 64 / 128 = 0.5, a 64x64 frame at (0, -16).
		/// </summary>
		private void Crop(bool internal_crop)
		{
			double w;
			double h;
			double matcParam;
			double matc;

			int file_width = FFMPEG_GetWidth();
			int file_height = FFMPEG_GetHeight();

			w = (double)file_width / (double)file_height;
			h = (double)m_Project.Width / (double)m_Project.Height;

			// Next, decide if the scale factor to be used is Width or Height of the project
			// Do this by finding which dimension provides the "most difference" 
			// i.e. the axis that requires the most "resizing" to get it to fit.
			if (w >= h)
			{ //The target aspect is "wider"
				if (internal_crop)
					matcParam = (double)m_Project.Width / (double)file_width;
				else
					matcParam = (double)m_Project.Height / (double)file_height;
			} // end if
			else //The target aspect is "narrower"
			{
				if (internal_crop)
					matcParam = (double)m_Project.Height / (double)file_height;
				else
					matcParam = (double)m_Project.Width / (double)file_width;
			} // end else

			m_FileBitmapWidth = (int)(matcParam * file_width);
			m_FileBitmapHeight = (int)(matcParam * file_height);
			m_BitmapOffset.X = (m_Project.Width - m_FileBitmapWidth) / 2;
			m_BitmapOffset.Y = (m_Project.Height - m_FileBitmapHeight) / 2;
			TextBoxOffsetX.Text = m_BitmapOffset.X.ToString();
			TextBoxOffsetY.Text = m_BitmapOffset.Y.ToString();
			TextBoxWidth.Text = m_FileBitmapWidth.ToString();
			TextBoxHeight.Text = m_FileBitmapHeight.ToString();

			if (m_FileFrameBitmap != null)
				m_FileFrameBitmap.Dispose();
			m_FileFrameBitmap = new DirectBitmap(m_FileBitmapWidth, m_FileBitmapHeight, false);
			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		private void ButtonCropIN_Click(object sender, EventArgs e)
		{
			Crop(true);
		}

		private void ButtonCropOUT_Click(object sender, EventArgs e)
		{
			Crop(false);
		}

		/// <summary>
		/// The size is unchanged, so m_FileFrameBitmap is reused rather than recreated; the same
		/// holds for the other three Go buttons.
		/// </summary>
		private void ButtonGoToStart_Click(object sender, EventArgs e)
		{
			m_iFrame = 0;
			m_TrackBar.Value = (int) m_iFrame;
			TextBoxCurrentFrame.Text = m_iFrame.ToString();

			FFMPEG_GotoFrame(m_iFrame);
			FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);

			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		private void ButtonGoToEnd_Click(object sender, EventArgs e)
		{
			m_iFrame = m_nFramesTotal - 1;
			m_TrackBar.Value = (int)m_iFrame;
			TextBoxCurrentFrame.Text = m_iFrame.ToString();

			FFMPEG_GotoFrame(m_iFrame);
			FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);

			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Stops at frame 0.
		/// </summary>
		private void ButtonGoPrev_Click(object sender, EventArgs e)
		{
			m_iFrame--;
			if (m_iFrame < 0)
				m_iFrame = 0;
			m_TrackBar.Value = (int)m_iFrame;
			TextBoxCurrentFrame.Text = m_iFrame.ToString();

			FFMPEG_GotoFrame(m_iFrame);
			FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);

			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Stops at the last frame, m_nFramesTotal - 1.
		/// </summary>
		private void ButtonGoNext_Click(object sender, EventArgs e)
		{
			m_iFrame++;
			if (m_iFrame >= m_nFramesTotal)
				m_iFrame = m_nFramesTotal - 1;
			m_TrackBar.Value = (int)m_iFrame;
			TextBoxCurrentFrame.Text = m_iFrame.ToString();

			FFMPEG_GotoFrame(m_iFrame);
			FFMPEG_GetFrame24bit(m_FileFrameBitmapOriginal.Bits);

			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);

			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Marks the current frame as start and moves the end up if needed so start never exceeds
		/// end; Invalidate repaints the form's selection bar.
		/// </summary>
		private void ButtonSelectionStart_Click(object sender, EventArgs e)
		{
			m_SelectionFrameStart = m_iFrame;
			if (m_SelectionFrameStart > m_SelectionFrameEnd)
				m_SelectionFrameEnd = m_SelectionFrameStart;
			Invalidate();
		}

		private void ButtonSelectionEnd_Click(object sender, EventArgs e)
		{
			m_SelectionFrameEnd = m_iFrame;
			if (m_SelectionFrameStart > m_SelectionFrameEnd)
				m_SelectionFrameStart = m_SelectionFrameEnd;
			Invalidate();
		}

		/// <summary>
		/// Draws the selection as a green bar 10 pixels above the trackbar, inset 15 pixels at each
		/// end. Example: a trackbar 330 wide leaves 300 pixels; with 300 frames that is 1 pixel per
		/// frame, so a selection from 50 to 150 starts 65 pixels in and is 100 wide.
		/// </summary>
		private void FormEffectsVideo_Paint(object sender, PaintEventArgs e)
		{
			int minX = 15;
			int maxX = m_TrackBar.Width - 2 * minX;
			double pixelSlice = (double)maxX / (double)m_nFramesTotal;

			Rectangle rect = new Rectangle();
			rect.X = m_TrackBar.Location.X + (int)(pixelSlice * m_SelectionFrameStart) + minX;
			rect.Y = m_TrackBar.Location.Y - 10;
			rect.Height = 10;
			rect.Width = (int)(pixelSlice * (m_SelectionFrameEnd - m_SelectionFrameStart));
			e.Graphics.FillRectangle(new SolidBrush(Color.Green), rect);
		}


		/// <summary>
		/// Resizing only repaints; the view rectangle keeps its position and zoom.
		/// </summary>
		private void FormEffectsVideo_Resize(object sender, EventArgs e)
		{
			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// An unparsable or below-1 width restores the current one. With the aspect locked, height
		/// = width / native aspect, truncated and at least 1; e.g. aspect 2 and width 65 give
		/// height 32.
		/// </summary>
		private void TextBoxWidth_Leave(object sender, EventArgs e)
		{
			m_nLastEdit = -1;
			int newW = 1;
			int newH = 1;


			if (!int.TryParse(TextBoxWidth.Text, out newW) || newW < 1)
			{
				TextBoxWidth.Text = m_FileBitmapWidth.ToString();
				return;
			}

			if (CheckBoxAspectRatio.Checked)
			{
				newH = (int)((double)newW / m_AspectRatio);
				if (newH < 1)
					newH = 1;
				TextBoxHeight.Text = newH.ToString();
				m_FileBitmapHeight = newH;
			}

			m_FileBitmapWidth = newW;

			if (m_FileFrameBitmap != null)
				m_FileFrameBitmap.Dispose();
			m_FileFrameBitmap = new DirectBitmap(m_FileBitmapWidth, m_FileBitmapHeight, false);
			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Marks a pending width edit for ButtonOK_Click.
		/// </summary>
		private void TextBoxWidth_KeyDown(object sender, KeyEventArgs e)
		{
			m_nLastEdit = 0;
		}

		/// <summary>
		/// Mirrors TextBoxWidth_Leave: with the aspect locked, width = height x native aspect,
		/// truncated and at least 1; e.g. aspect 2 and height 33 give width 66.
		/// </summary>
		private void TextBoxHeight_Leave(object sender, EventArgs e)
		{
			m_nLastEdit = -1;
			int newW = 1;
			int newH = 1;


			if (!int.TryParse(TextBoxHeight.Text, out newH) || newH < 1)
			{
				TextBoxHeight.Text = m_FileBitmapHeight.ToString();
				return;
			}

			if (CheckBoxAspectRatio.Checked)
			{
				newW = (int)((double)newH * m_AspectRatio);
				if (newW < 1)
					newW = 1;
				TextBoxWidth.Text = newW.ToString();
				m_FileBitmapWidth = newW;
			}

			m_FileBitmapHeight = newH;

			if (m_FileFrameBitmap != null)
				m_FileFrameBitmap.Dispose();
			m_FileFrameBitmap = new DirectBitmap(m_FileBitmapWidth, m_FileBitmapHeight, false);
			RefreshFileFrameBitmapWithZoom(m_FileBitmapWidth, m_FileBitmapHeight);

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
			m_PictureBox.Invalidate();
		}

		private void TextBoxHeight_KeyDown(object sender, KeyEventArgs e)
		{
			m_nLastEdit = 1;
		}

		/// <summary>
		/// Selects the whole text so a click lets the user type a new size at once.
		/// </summary>
		private void TextBoxWidth_Click(object sender, EventArgs e)
		{
			TextBoxWidth.SelectAll(); TextBoxWidth.Focus();
		}

		private void TextBoxHeight_Click(object sender, EventArgs e)
		{
			TextBoxHeight.SelectAll(); TextBoxHeight.Focus();
		}


		private void CheckBoxGrid_CheckedChanged(object sender, EventArgs e)
		{
			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Any integer is accepted, including negatives; the size is unchanged, so only the paste
		/// is redone.
		/// </summary>
		private void TextBoxOffsetX_Leave(object sender, EventArgs e)
		{
			m_nLastEdit = -1;
			int newOffset = 0;

			if (!int.TryParse(TextBoxOffsetX.Text, out newOffset))
			{
				TextBoxOffsetX.Text = m_BitmapOffset.X.ToString();
				return;
			}
			TextBoxOffsetX.Text = newOffset.ToString();

			m_BitmapOffset.X = newOffset;

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
			m_PictureBox.Invalidate();
		}

		/// <summary>
		/// Same as TextBoxOffsetX_Leave, for the vertical offset.
		/// </summary>
		private void TextBoxOffsetY_Leave(object sender, EventArgs e)
		{
			m_nLastEdit = -1;
			int newOffset = 0;

			if (!int.TryParse(TextBoxOffsetY.Text, out newOffset))
			{
				TextBoxOffsetY.Text = m_BitmapOffset.Y.ToString();
				return;
			}
			TextBoxOffsetY.Text = newOffset.ToString();

			m_BitmapOffset.Y = newOffset;

			m_FrameBitmap.SetBlackNoAlpha();
			m_FrameBitmap.CopyImageNoAlpha(m_FileFrameBitmap, m_BitmapOffset.X, m_BitmapOffset.Y);
			m_PictureBox.Invalidate();
		}

		private void TextBoxOffsetX_KeyDown(object sender, KeyEventArgs e)
		{
			m_nLastEdit = 2;
		}

		private void TextBoxOffsetY_KeyDown(object sender, KeyEventArgs e)
		{
			m_nLastEdit = 3;
		}

		/// <summary>
		/// KeyPreview is on for the form, so F1 opens the help page even while a child control has
		/// focus.
		/// </summary>
		private void FormEffectsVideo_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				Help.ShowHelp(this, Globals.HelpFile, "animation_video.htm");
			}
		}

		#endregion

	} // FormEffectsVideo
} // EasyLightStudio
