/*
 * Previews brightness and contrast changes on one frame of an animation, then applies them to
 * every frame on a background worker. The constructor clones the project's bitmaps and loads the
 * chosen frame into m_FileFrameBitmap. Each trackbar handler reloads that frame, rebuilds a
 * 256-entry lookup table, applies contrast and then brightness in place, and copies the result
 * into m_FrameBitmap for painting. The picture box supports middle-button panning and wheel zoom
 * around the cursor, and m_ProjectViewRect holds where the frame sits on screen. On OK the worker
 * builds a new Animation frame by frame with the same tables, and it replaces the original in the
 * project only if the loop reaches the end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAnimationLevels : Form
	{
		/// <summary>
		/// Lookup tables from a 0..255 channel value to its adjusted value. They start as identity
		/// and are rebuilt only by UpdateBrightnessMap and UpdateContrastMap.
		/// </summary>
		private byte[] m_BrightnessMap;
		private byte[] m_ContrastMap;

		/// <summary>
		/// Project being edited; its Animations list receives the rebuilt animation when the worker
		/// finishes.
		/// </summary>
		private Project m_Project;

		/// <summary>
		/// Where the frame is drawn inside PictureBox, in picture box pixels; its size is the
		/// project size times m_ZoomFactor.
		/// </summary>
		private Rectangle m_ProjectViewRect;

		/// <summary>
		/// True while the middle button is held; m_PanMouseStartPos then holds the last mouse
		/// position in picture box pixels.
		/// </summary>
		private bool m_IsPanning;

		private Point m_PanMouseStartPos;

		/// <summary>
		/// Screen pixels per project pixel; SetInitialZoom and the wheel handler keep it between 1
		/// and 300.
		/// </summary>
		private double m_ZoomFactor;

		/// <summary>
		/// True while the left button is held; the drag distance accumulates in m_BitmapOffset in
		/// project pixels.
		/// </summary>
		private bool m_IsDragging;

		private Point m_DragMouseStartPos;

		/// <summary>
		/// Reset to zero by Reset and by a double click.
		/// </summary>
		private Point m_BitmapOffset;

		/// <summary>
		/// Display copy that is painted; it only receives finished results through
		/// CopyImageNoAlpha.
		/// </summary>
		private DirectBitmap m_FrameBitmap;

		/// <summary>
		/// Working copy that the lookup tables rewrite in place, so it is reloaded from the
		/// animation before every adjustment.
		/// </summary>
		private DirectBitmap m_FileFrameBitmap;

		private Animation m_Animation;

		private int m_iAnimation;

		private int m_iFrame;

		/// <summary>
		/// Frame count read once in the constructor; it bounds the worker loop and the progress
		/// bar.
		/// </summary>
		private int m_NFrames;

		private BackgroundWorker m_BackgroundScanWorker;

		/// <summary>
		/// Volatile because the worker thread polls it between frames while the UI thread sets it
		/// during the cancel confirmation.
		/// </summary>
		private volatile bool m_AddPause;

		private IContainer components;

		private Button ButtonOK;

		private Button ButtonCancel;

		public PictureBox PictureBox;

		private TrackBar FrameTrackBar;

		private TrackBar BrightTrackBar;

		private TrackBar ContrastTrackBar;

		private ProgressBar ProgressBar;

		private Label label1;

		private Label label2;

		/// <summary>
		/// An i_frame of -1 is treated as frame 0. The maps are filled as identity before
		/// UpdateContrast and UpdateBrightness run, so this first pass leaves the loaded pixels
		/// unchanged.
		/// </summary>
		public FormAnimationLevels(Project project, int i_anim, int i_frame)
		{
			InitializeComponent();
			this.m_BackgroundScanWorker = new BackgroundWorker();
			this.m_BrightnessMap = new byte[256];
			this.m_ContrastMap = new byte[256];
			this.m_Project = project;
			int width = this.m_Project.Width;
			int height = this.m_Project.Height;
			this.m_FrameBitmap = project.FrameBitmap.Clone();
			this.m_FileFrameBitmap = project.FileFrameBitmap.Clone();
			if (i_frame == -1)
			{
				i_frame = 0;
			}
			this.m_iFrame = i_frame;
			this.m_iAnimation = i_anim;
			this.m_Animation = (Animation)this.m_Project.Animations[i_anim];
			this.m_NFrames = this.m_Animation.N_Frames;
			// Brightness is a percentage, 0 to 200, with 100 meaning unchanged. Contrast runs from
			// -255 to 255, with 0 meaning unchanged.
			this.BrightTrackBar.Minimum = 0;
			this.BrightTrackBar.Maximum = 200;
			this.BrightTrackBar.Value = 100;
			this.BrightTrackBar.SmallChange = 1;
			this.BrightTrackBar.TickFrequency = 10;
			this.ContrastTrackBar.Minimum = -255;
			this.ContrastTrackBar.Maximum = 255;
			this.ContrastTrackBar.Value = 0;
			this.ContrastTrackBar.SmallChange = 1;
			this.ContrastTrackBar.TickFrequency = 10;
			this.m_Animation.LoadBitmap(i_frame, this.m_FileFrameBitmap);
			for (int i = 0; i < 256; i++)
			{
				this.m_BrightnessMap[i] = (byte)i;
				this.m_ContrastMap[i] = (byte)i;
			}
			this.UpdateContrast();
			this.UpdateBrightness();
			this.m_FrameBitmap.CopyImageNoAlpha(this.m_FileFrameBitmap, 0, 0);
			base.Icon = Resource.logo;
			this.FrameTrackBar.Minimum = 0;
			this.FrameTrackBar.Maximum = this.m_Animation.N_Frames - 1;
			this.FrameTrackBar.Value = i_frame;
			this.Reset();
		}

		/// <summary>
		/// Scales each level by the trackbar percentage and clamps it to 255. With 150, level 100
		/// becomes 150 and level 200 becomes 300, then 255. With 0, every level becomes black.
		/// </summary>
		public void UpdateBrightnessMap()
		{
			int value = this.BrightTrackBar.Value;
			for (int i = 0; i < 256; i++)
			{
				int level = i * value / 100;
				if (level > 255)
				{
					level = 255;
				}
				this.m_BrightnessMap[i] = (byte)level;
			}
		}

		/// <summary>
		/// Uses the common contrast factor 259(C+255)/(255(259−C)). C=0 gives factor 1, which is
		/// identity. C=255 gives about 129.5, so levels below 128 go to 0 and levels of 129 or more
		/// go to 255. C=-255 gives 0, so every level becomes 128. C never reaches 259, so the
		/// division is never by zero.
		/// </summary>
		public void UpdateContrastMap()
		{
			int value = this.ContrastTrackBar.Value;
			double factor = 259.0 * (255.0 + value) / (255.0 * (259.0 - value));
			for (int i = 0; i < 256; i++)
			{
				double level = factor * (i - 128.0) + 128.0;
				if (level < 0.0)
				{
					level = 0.0;
				}
				if (level > 255.0)
				{
					level = 255.0;
				}
				// Casting to byte truncates the fraction after clamping.
				this.m_ContrastMap[i] = (byte)level;
			}
		}

		/// <summary>
		/// Rewrites the first three bytes of each pixel through the brightness table, stepping 3
		/// bytes per pixel and jumping a full Stride per row so any row padding is skipped. Running
		/// it twice compounds the effect, which is why callers reload the frame first.
		/// </summary>
		public void UpdateBrightness()
		{
			int width = this.m_Project.Width;
			int height = this.m_Project.Height;
			int rowStart = 0;
			int index = 0;
			for (int i = 0; i < height; i++)
			{
				index = rowStart;
				for (int j = 0; j < width; j++)
				{
					this.m_FileFrameBitmap.Bits[index] = this.m_BrightnessMap[this.m_FileFrameBitmap.Bits[index]];
					this.m_FileFrameBitmap.Bits[index + 1] = this.m_BrightnessMap[this.m_FileFrameBitmap.Bits[index + 1]];
					this.m_FileFrameBitmap.Bits[index + 2] = this.m_BrightnessMap[this.m_FileFrameBitmap.Bits[index + 2]];
					index += 3;
				}
				rowStart += this.m_FileFrameBitmap.Stride;
			}
		}

		/// <summary>
		/// Same in-place pass as UpdateBrightness, but through the contrast table. Every caller
		/// runs it before UpdateBrightness, so the preview and the saved frames use the same order.
		/// </summary>
		public void UpdateContrast()
		{
			int width = this.m_Project.Width;
			int height = this.m_Project.Height;
			int rowStart = 0;
			int index = 0;
			for (int i = 0; i < height; i++)
			{
				index = rowStart;
				for (int j = 0; j < width; j++)
				{
					this.m_FileFrameBitmap.Bits[index] = this.m_ContrastMap[this.m_FileFrameBitmap.Bits[index]];
					this.m_FileFrameBitmap.Bits[index + 1] = this.m_ContrastMap[this.m_FileFrameBitmap.Bits[index + 1]];
					this.m_FileFrameBitmap.Bits[index + 2] = this.m_ContrastMap[this.m_FileFrameBitmap.Bits[index + 2]];
					index += 3;
				}
				rowStart += this.m_FileFrameBitmap.Stride;
			}
		}

		public void Reset()
		{
			this.m_ZoomFactor = 1.0;
			this.m_IsPanning = false;
			this.m_IsDragging = false;
			this.m_BitmapOffset.X = 0;
			this.m_BitmapOffset.Y = 0;
			this.SetInitialZoom();
		}

		/// <summary>
		/// Converts a mouse point to project pixels by subtracting the view origin and dividing by
		/// the zoom, truncating toward zero. With zoom 4, view X 100 and mouse X 110, the result is
		/// 2.
		/// </summary>
		private Point GetProjectCoordByMouse(MouseEventArgs e)
		{
			Point location = e.Location;
			return new Point((int)((double)(location.X - this.m_ProjectViewRect.X) / this.m_ZoomFactor), (int)((double)(e.Location.Y - this.m_ProjectViewRect.Y) / this.m_ZoomFactor));
		}

		/// <summary>
		/// Shifts the rectangle so a centre-aligned stroke lands inside it (interno) or outside it.
		/// For an odd width of 3 outside, X=10 and Width=100 become X=8 and Width=103.
		/// </summary>
		private void DrawBorder(PaintEventArgs e, bool interno, Pen pen, Rectangle rect)
		{
			pen.Alignment = PenAlignment.Center;
			int penWidth = (int)pen.Width;
			if (penWidth % 2 == 0)
			{
				if (interno)
				{
					rect.X += penWidth / 2;
					rect.Y += penWidth / 2;
					rect.Width -= penWidth;
					rect.Height -= penWidth;
				}
				else
				{
					rect.X -= penWidth / 2;
					rect.Y -= penWidth / 2;
					rect.Width += penWidth;
					rect.Height += penWidth;
				}
			}
			else if (interno)
			{
				rect.X += (penWidth - 1) / 2;
				rect.Y += (penWidth - 1) / 2;
				rect.Width -= penWidth;
				rect.Height -= penWidth;
			}
			else
			{
				rect.X -= (penWidth + 1) / 2;
				rect.Y -= (penWidth + 1) / 2;
				rect.Width += penWidth;
				rect.Height += penWidth;
			}
			e.Graphics.DrawRectangle(pen, rect);
		}

		/// <summary>
		/// Fits the frame along its limiting side with an 80 pixel margin, truncates zooms above 5
		/// to whole numbers, clamps to 1..300 and centres the frame. For a 800×600 box and a 64×32
		/// project, the width limits: 720/64 = 11.25 → 11, so the view is 704×352 at (48,124).
		/// </summary>
		public void SetInitialZoom()
		{
			this.m_ZoomFactor = 1.0;
			double boxRatio = (double)this.PictureBox.Width / (double)this.PictureBox.Height;
			double projectRatio = (double)this.m_Project.Width / (double)this.m_Project.Height;
			if (boxRatio > projectRatio)
			{
				this.m_ZoomFactor = (double)(this.PictureBox.Height - 80) / (double)this.m_Project.Height;
			}
			else
			{
				this.m_ZoomFactor = (double)(this.PictureBox.Width - 80) / (double)this.m_Project.Width;
			}
			if (this.m_ZoomFactor > 5.0)
			{
				this.m_ZoomFactor = (double)((int)this.m_ZoomFactor);
			}
			if (this.m_ZoomFactor > 300.0)
			{
				this.m_ZoomFactor = 300.0;
			}
			if (this.m_ZoomFactor < 1.0)
			{
				this.m_ZoomFactor = 1.0;
			}
			this.m_ProjectViewRect.Width = (int)(this.m_ZoomFactor * (double)this.m_Project.Width);
			this.m_ProjectViewRect.Height = (int)(this.m_ZoomFactor * (double)this.m_Project.Height);
			this.m_ProjectViewRect.X = (this.PictureBox.Width - this.m_ProjectViewRect.Width) / 2;
			this.m_ProjectViewRect.Y = (this.PictureBox.Height - this.m_ProjectViewRect.Height) / 2;
			this.PictureBox.Invalidate();
		}

		/// <summary>
		/// NearestNeighbor and PixelOffsetMode.Half keep enlarged project pixels as sharp blocks
		/// aligned with the view rectangle. The border is then drawn just outside the frame.
		/// </summary>
		private void PictureBox_OnPaint(object sender, PaintEventArgs e)
		{
			e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.PictureBox.Height), Color.FromArgb(255, 50, 50, 200), Color.FromArgb(255, 10, 50, 10));
			e.Graphics.FillRectangle(linearGradientBrush, new Rectangle(new Point(0, 0), this.PictureBox.Size));
			e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
			e.Graphics.DrawImage(this.m_FrameBitmap.Bitmap, this.m_ProjectViewRect);
			e.Graphics.PixelOffsetMode = PixelOffsetMode.Default;
			this.DrawBorder(e, false, new Pen(Color.Gray, 3f), this.m_ProjectViewRect);
		}

		private void PictureBox_DoubleClick(object sender, EventArgs e)
		{
			this.m_BitmapOffset.X = 0;
			this.m_BitmapOffset.Y = 0;
			this.SetInitialZoom();
			this.PictureBox.Invalidate();
		}

		/// <summary>
		/// Leaving the display area cancels both pan and drag. Each move adds only the step since
		/// the last event and then moves the start point, so the distances accumulate. Pan is not
		/// clamped here; that waits for the button release.
		/// </summary>
		private void PictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (!this.PictureBox.DisplayRectangle.Contains(e.Location))
			{
				this.PictureBox.Cursor = Cursors.Default;
				this.m_IsPanning = false;
				this.m_IsDragging = false;
				return;
			}
			if (this.m_IsDragging)
			{
				Point projectCoordByMouse = this.GetProjectCoordByMouse(e);
				this.m_BitmapOffset.X += projectCoordByMouse.X - this.m_DragMouseStartPos.X;
				this.m_BitmapOffset.Y += projectCoordByMouse.Y - this.m_DragMouseStartPos.Y;
				this.m_DragMouseStartPos.X = projectCoordByMouse.X;
				this.m_DragMouseStartPos.Y = projectCoordByMouse.Y;
				this.PictureBox.Invalidate();
			}
			if (this.m_IsPanning)
			{
				this.m_ProjectViewRect.X += e.X - this.m_PanMouseStartPos.X;
				this.m_ProjectViewRect.Y += e.Y - this.m_PanMouseStartPos.Y;
				this.m_PanMouseStartPos.X = e.X;
				this.m_PanMouseStartPos.Y = e.Y;
				this.PictureBox.Invalidate();
				return;
			}
			this.PictureBox.Cursor = Cursors.Cross;
		}

		/// <summary>
		/// Middle starts a pan in screen pixels and left starts a drag in project pixels; both can
		/// be active at once.
		/// </summary>
		private void PictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (!this.PictureBox.DisplayRectangle.Contains(e.Location))
			{
				this.PictureBox.Cursor = Cursors.Default;
				this.m_IsPanning = false;
				return;
			}
			if (e.Button == MouseButtons.Middle && !this.m_IsPanning)
			{
				this.m_IsPanning = true;
				this.PictureBox.Cursor = Cursors.SizeAll;
				this.m_PanMouseStartPos.X = e.X;
				this.m_PanMouseStartPos.Y = e.Y;
			}
			if (e.Button == MouseButtons.Left && !this.m_IsDragging)
			{
				this.m_IsDragging = true;
				this.m_DragMouseStartPos = this.GetProjectCoordByMouse(e);
			}
		}

		/// <summary>
		/// Releasing the middle button pulls the frame back into view through CheckBitmapOut.
		/// </summary>
		private void PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.PictureBox.DisplayRectangle.Contains(e.Location))
			{
				this.PictureBox.Cursor = Cursors.Default;
				this.m_IsPanning = false;
				return;
			}
			if (e.Button == MouseButtons.Middle)
			{
				this.CheckBitmapOut();
				this.PictureBox.Invalidate();
				this.PictureBox.Cursor = Cursors.Cross;
				this.m_IsPanning = false;
			}
			if (e.Button == MouseButtons.Left)
			{
				this.m_IsDragging = false;
			}
		}

		/// <summary>
		/// Keeps at least 80 pixels of the frame overlapping the box on each side. With box width
		/// 800, X 750 becomes 720. With a 704-wide frame whose right edge is 54, X becomes 80−704 =
		/// −624.
		/// </summary>
		public void CheckBitmapOut()
		{
			if (this.m_ProjectViewRect.Left > this.PictureBox.Width - 80)
			{
				this.m_ProjectViewRect.X = this.PictureBox.Width - 80;
			}
			if (this.m_ProjectViewRect.Top > this.PictureBox.Height - 80)
			{
				this.m_ProjectViewRect.Y = this.PictureBox.Height - 80;
			}
			if (this.m_ProjectViewRect.Right < 80)
			{
				this.m_ProjectViewRect.X = 80 - this.m_ProjectViewRect.Width;
			}
			if (this.m_ProjectViewRect.Bottom < 80)
			{
				this.m_ProjectViewRect.Y = 80 - this.m_ProjectViewRect.Height;
			}
			this.PictureBox.Invalidate();
		}

		/// <summary>
		/// Zooms by ×1.25 or ×0.8. Above 5 it snaps to whole steps: 6 up gives 7.5, which becomes
		/// 7, and 8 up gives exactly 10, which becomes 11. The view origin is rescaled about the
		/// cursor so the point under it stays put: with mouse X 400, view X 100 and zoom 4→5, X
		/// becomes 400−1.25×300 = 25.
		/// </summary>
		private void PictureBox_MouseWheel(object sender, MouseEventArgs e)
		{
			if (!this.PictureBox.DisplayRectangle.Contains(e.Location))
			{
				this.PictureBox.Cursor = Cursors.Default;
				return;
			}
			double oldZoom = this.m_ZoomFactor;
			double newZoom = this.m_ZoomFactor;
			if (e.Delta > 0)
			{
				this.m_ZoomFactor = 1.25 * this.m_ZoomFactor;
				if (this.m_ZoomFactor > 5.0)
				{
					newZoom = (int)this.m_ZoomFactor;
					if (newZoom == this.m_ZoomFactor)
					{
						newZoom += 1.0;
					}
				}
				else
				{
					newZoom = this.m_ZoomFactor;
				}
			}
			else
			{
				this.m_ZoomFactor = 0.8 * this.m_ZoomFactor;
				if (this.m_ZoomFactor > 5.0)
				{
					newZoom = (int)this.m_ZoomFactor;
					if (newZoom == this.m_ZoomFactor)
					{
						newZoom -= 1.0;
					}
				}
				else
				{
					newZoom = this.m_ZoomFactor;
				}
			}
			if (newZoom > 300.0)
			{
				newZoom = 300.0;
			}
			if (newZoom < 1.0)
			{
				newZoom = 1.0;
			}
			this.m_ProjectViewRect.X = (int)(e.X - newZoom / oldZoom * (e.X - this.m_ProjectViewRect.X));
			this.m_ProjectViewRect.Y = (int)(e.Y - newZoom / oldZoom * (e.Y - this.m_ProjectViewRect.Y));
			this.m_ProjectViewRect.Width = (int)(this.m_Project.Width * newZoom);
			this.m_ProjectViewRect.Height = (int)(this.m_Project.Height * newZoom);
			// m_ZoomFactor was overwritten above as scratch; the clamped value is stored only
			// here.
			this.m_ZoomFactor = newZoom;
			this.CheckBitmapOut();
			this.PictureBox.Invalidate();
		}

		private void PictureBox_MouseLeave(object sender, EventArgs e)
		{
			this.CheckBitmapOut();
			base.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Focus is moved here so wheel events go to the picture box.
		/// </summary>
		private void PictureBox_MouseHover(object sender, EventArgs e)
		{
			this.PictureBox.Focus();
		}

		/// <summary>
		/// Disables every input so the UI thread stops rewriting m_FileFrameBitmap and the tables
		/// while the worker uses them. The handlers are subscribed here, and the button stays
		/// disabled, so they are attached only once.
		/// </summary>
		private void ButtonOK_Click(object sender, EventArgs e)
		{
			this.BrightTrackBar.Enabled = false;
			this.ContrastTrackBar.Enabled = false;
			this.FrameTrackBar.Enabled = false;
			this.ButtonOK.Enabled = false;
			this.ProgressBar.Minimum = 0;
			this.ProgressBar.Maximum = this.m_NFrames;
			this.ProgressBar.Step = 1;
			this.m_BackgroundScanWorker.WorkerReportsProgress = true;
			this.m_BackgroundScanWorker.WorkerSupportsCancellation = true;
			this.m_BackgroundScanWorker.DoWork += this.BackgroundScanWorker_EditFrames;
			this.m_BackgroundScanWorker.ProgressChanged += this.BackgroundScanWorker_EditFramesProgress;
			this.m_BackgroundScanWorker.RunWorkerAsync();
		}

		/// <summary>
		/// When idle, this closes the dialog. While the worker runs, the worker is paused during
		/// the question; No resumes it, and Yes requests cancellation, which the worker checks
		/// after each frame.
		/// </summary>
		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			if (this.m_BackgroundScanWorker.IsBusy)
			{
				this.m_AddPause = true;
				if (MessageBox.Show(L.s("FORM_ANIM_LVLS_MSG"), L.s("FORM_ANIM_LVLS_MSG_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					this.m_AddPause = false;
					return;
				}
				this.m_AddPause = false;
				this.m_BackgroundScanWorker.CancelAsync();
				this.ButtonCancel.Enabled = false;
				return;
			}
			base.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Runs on the worker thread. It copies the timing, GPIO, name and sound settings into a
		/// fresh Animation, then for each frame waits out any pause, reloads the original frame,
		/// applies the current tables and saves the result. The frame index is reported as the
		/// progress value, so it reaches m_NFrames−1.
		/// </summary>
		private void BackgroundScanWorker_EditFrames(object sender, DoWorkEventArgs e)
		{
			Animation animation = new Animation(this.m_Project);
			animation.Duration_us = this.m_Animation.Duration_us;
			animation.Frame_Duration_us = this.m_Animation.Frame_Duration_us;
			animation.N_Frames = this.m_NFrames;
			animation.GPIO = this.m_Animation.GPIO;
			animation.Name = this.m_Animation.Name;
			animation.SoundIndex = this.m_Animation.SoundIndex;
			for (int i = 0; i < this.m_NFrames; i++)
			{
				while (this.m_AddPause)
				{
					System.Threading.Thread.Sleep(1);
				}
				this.m_Animation.LoadBitmap(i, this.m_FileFrameBitmap);
				this.UpdateContrast();
				this.UpdateBrightness();
				animation.SaveBitmap(i, this.m_FileFrameBitmap);
				this.m_BackgroundScanWorker.ReportProgress(i);
				if (this.m_BackgroundScanWorker.CancellationPending)
				{
					base.DialogResult = DialogResult.Cancel;
					return;
				}
			}
			// Reached only when no cancellation was seen, so a cancelled run leaves the project's
			// animation untouched.
			this.m_Project.Animations[this.m_iAnimation] = animation;
			base.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Clamps the reported frame index to the bar range and shows "index of total" in the
		/// title.
		/// </summary>
		private void BackgroundScanWorker_EditFramesProgress(object sender, ProgressChangedEventArgs e)
		{
			int value = e.ProgressPercentage;
			if (value < 0)
			{
				value = 0;
			}
			if (value > this.ProgressBar.Maximum)
			{
				value = this.ProgressBar.Maximum;
			}
			this.ProgressBar.Value = value;
			base.Text = string.Format(L.s("FORM_ANIM_LVLS_PRGRS"), e.ProgressPercentage, this.m_NFrames);
		}

		/// <summary>
		/// Reloads the untouched frame because the tables work in place. Only the brightness table
		/// is rebuilt; the existing contrast table is reapplied.
		/// </summary>
		private void BrightTrackBar_ValueChanged(object sender, EventArgs e)
		{
			this.m_Animation.LoadBitmap(this.m_iFrame, this.m_FileFrameBitmap);
			this.UpdateBrightnessMap();
			this.UpdateContrast();
			this.UpdateBrightness();
			this.m_FrameBitmap.CopyImageNoAlpha(this.m_FileFrameBitmap, 0, 0);
			this.PictureBox.Invalidate();
		}

		/// <summary>
		/// Shows another frame with the current tables; the worker processes all frames regardless
		/// of this choice.
		/// </summary>
		private void FrameTrackBar_ValueChanged(object sender, EventArgs e)
		{
			this.m_iFrame = this.FrameTrackBar.Value;
			this.m_Animation.LoadBitmap(this.m_iFrame, this.m_FileFrameBitmap);
			this.UpdateContrast();
			this.UpdateBrightness();
			this.m_FrameBitmap.CopyImageNoAlpha(this.m_FileFrameBitmap, 0, 0);
			this.PictureBox.Invalidate();
		}

		private void ContrastTrackBar_ValueChanged(object sender, EventArgs e)
		{
			this.m_Animation.LoadBitmap(this.m_iFrame, this.m_FileFrameBitmap);
			this.UpdateContrastMap();
			this.UpdateContrast();
			this.UpdateBrightness();
			this.m_FrameBitmap.CopyImageNoAlpha(this.m_FileFrameBitmap, 0, 0);
			this.PictureBox.Invalidate();
		}

		private void FormAnimationLevels_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#levels");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. ButtonCancel becomes the CancelButton, but its DialogResult is set back
		/// to None so a click runs ButtonCancel_Click rather than closing the form directly.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FormAnimationLevels));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.PictureBox = new System.Windows.Forms.PictureBox();
			this.FrameTrackBar = new System.Windows.Forms.TrackBar();
			this.BrightTrackBar = new System.Windows.Forms.TrackBar();
			this.ContrastTrackBar = new System.Windows.Forms.TrackBar();
			this.ProgressBar = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.PictureBox).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.FrameTrackBar).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BrightTrackBar).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ContrastTrackBar).BeginInit();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			componentResourceManager.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			componentResourceManager.ApplyResources(this.PictureBox, "PictureBox");
			this.PictureBox.BackColor = System.Drawing.Color.LightGray;
			this.PictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.PictureBox.Name = "PictureBox";
			this.PictureBox.TabStop = false;
			this.PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBox_OnPaint);
			this.PictureBox.DoubleClick += new System.EventHandler(this.PictureBox_DoubleClick);
			this.PictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseDown);
			this.PictureBox.MouseLeave += new System.EventHandler(this.PictureBox_MouseLeave);
			this.PictureBox.MouseHover += new System.EventHandler(this.PictureBox_MouseHover);
			this.PictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseMove);
			this.PictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseUp);
			this.PictureBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseWheel);
			componentResourceManager.ApplyResources(this.FrameTrackBar, "FrameTrackBar");
			this.FrameTrackBar.Name = "FrameTrackBar";
			this.FrameTrackBar.ValueChanged += new System.EventHandler(this.FrameTrackBar_ValueChanged);
			componentResourceManager.ApplyResources(this.BrightTrackBar, "BrightTrackBar");
			this.BrightTrackBar.Name = "BrightTrackBar";
			this.BrightTrackBar.ValueChanged += new System.EventHandler(this.BrightTrackBar_ValueChanged);
			componentResourceManager.ApplyResources(this.ContrastTrackBar, "ContrastTrackBar");
			this.ContrastTrackBar.Name = "ContrastTrackBar";
			this.ContrastTrackBar.ValueChanged += new System.EventHandler(this.ContrastTrackBar_ValueChanged);
			componentResourceManager.ApplyResources(this.ProgressBar, "ProgressBar");
			this.ProgressBar.Name = "ProgressBar";
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			base.AcceptButton = this.ButtonOK;
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.ButtonCancel;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			base.ControlBox = false;
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.ProgressBar);
			base.Controls.Add(this.ContrastTrackBar);
			base.Controls.Add(this.BrightTrackBar);
			base.Controls.Add(this.FrameTrackBar);
			base.Controls.Add(this.PictureBox);
			base.Controls.Add(this.ButtonCancel);
			base.Controls.Add(this.ButtonOK);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormAnimationLevels";
			base.ShowInTaskbar = false;
			base.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAnimationLevels_KeyDown);
			((System.ComponentModel.ISupportInitialize)this.PictureBox).EndInit();
			((System.ComponentModel.ISupportInitialize)this.FrameTrackBar).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BrightTrackBar).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ContrastTrackBar).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
