using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	// The effect dialogs of Animation > Add, driven through their OK path and worker; Fixed is in
	// ProjectDialogTests.
	public class EffectTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public EffectTests()
		{
			Globals.Init();
		}

		static object Get(object o, string name)
		{
			return o.GetType().GetField(name, Any).GetValue(o);
		}

		static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, Any).SetValue(o, value);
		}

		static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, Any).Invoke(o, args);
		}

		// Clicks OK and waits for the worker it starts; an exception of the worker is thrown here.
		static void Ok(Form form)
		{
			BackgroundWorker worker = (BackgroundWorker)Get(form, "m_BackgroundScanWorker");
			Exception error = null;
			worker.RunWorkerCompleted += (s, e) => error = e.Error;
			// Held at its first frame, the worker has made nothing yet: the dialog stays open.
			Set(form, "m_AddPause", true);
			Call(form, "ButtonOK_Click", null, EventArgs.Empty);
			Assert.Equal(DialogResult.None, form.DialogResult);
			Set(form, "m_AddPause", false);
			for (int i = 0; i < 1000 && worker.IsBusy; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.False(worker.IsBusy);
			if (error != null)
				throw error;
			Assert.Equal(DialogResult.OK, form.DialogResult);
		}

		// Mono keeps the selection only of a list view that has its handle.
		static void Select(Form form, string list, int item)
		{
			ListView view = (ListView)Get(form, list);
			Assert.NotEqual(IntPtr.Zero, view.Handle);
			view.Items[item].Selected = true;
			Assert.Equal(1, view.SelectedItems.Count);
		}

		static Project NewProject(int width, int height, params Color[] animations)
		{
			Project project = new Project();
			project.CreateNew(width, height, false);
			foreach (Color colour in animations)
			{
				Animation animation = new Animation(project) { Name = "a", Frame_Duration_us = 40000, N_Frames = 2, Duration_us = 80000 };
				DirectBitmap frame = new DirectBitmap(width, height, false);
				frame.SetBackgroundColor(colour);
				animation.SaveBitmap(0, frame);
				animation.SaveBitmap(1, frame);
				project.Animations.Add(animation);
			}
			return project;
		}

		static Color Pixel(Project project, int i_animation, int i_frame, int x, int y)
		{
			DirectBitmap frame = new DirectBitmap(project.Width, project.Height, false);
			((Animation)project.Animations[i_animation]).LoadBitmap(i_frame, frame);
			return frame.GetPixel(x, y);
		}

		static void AssertNear(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) < 8 && Math.Abs(expected.G - actual.G) < 8 && Math.Abs(expected.B - actual.B) < 8, expected + " != " + actual);
		}

		[Fact]
		public void BitmapShowsBitsAndDrawingReachesBits()
		{
			// The frame view draws the alpha frame again after the next frame is loaded into Bits.
			DirectBitmap frame = new DirectBitmap(2, 1, true);
			Bitmap view = new Bitmap(3, 1);
			using (Graphics g = Graphics.FromImage(view))
			{
				frame.SetBackgroundColor(Color.Red);
				g.DrawImage(frame.Bitmap, 0, 0);
				frame.SetBackgroundColor(Color.Lime);
				g.DrawImage(frame.Bitmap, 0, 0);
			}
			Assert.Equal(Color.Lime.ToArgb(), view.GetPixel(1, 0).ToArgb());

			// A 24-bit one is drawn into, written through SetPixel and its Bits array, and drawn.
			DirectBitmap file = new DirectBitmap(3, 1, false);
			using (Graphics g = Graphics.FromImage(file.Bitmap))
				g.FillRectangle(Brushes.Blue, 0, 0, 3, 1);
			file.SetPixel(1, 0, Color.Red);
			byte[] bits = file.Bits;
			Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255, 255, 0, 0, 0, 0, 0 }, bits);
			bits[6] = 0;
			bits[7] = 255;
			using (Graphics g = Graphics.FromImage(view))
				g.DrawImage(file.Bitmap, 0, 0);
			Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb() }, new[] { view.GetPixel(1, 0).ToArgb(), view.GetPixel(2, 0).ToArgb() });
		}

		[Fact]
		public void TextColourChangeAndRainbowDrawTheirFrames()
		{
			// 40x32 leaves a background corner beside a 20-point W in any font.
			Project project = NewProject(40, 32);
			FormEffectsText text = new FormEffectsText(project, 0);
			((TextBox)Get(text, "TextBoxText")).Text = "W";
			Set(text, "m_NFrames", 2);
			Set(text, "m_BackGroundColor", Color.Blue);
			Ok(text);
			bool lit = false;
			for (int x = 0; x < 16; x++)
				for (int y = 0; y < 16; y++)
					lit |= Pixel(project, 0, 1, x, y).R > 200;
			Assert.True(lit);
			Assert.Equal(Color.Blue.ToArgb(), Pixel(project, 0, 1, 39, 31).ToArgb());

			// A 600 ms cycle of 100 ms frames moves 256 steps of the 1536-colour wheel per frame.
			project = NewProject(2, 3);
			FormEffectsColorChange change = new FormEffectsColorChange(project, 0);
			Set(change, "m_NFrames", 3);
			Set(change, "m_CycleDuration_ms", 600);
			Ok(change);
			Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb(), Color.Lime.ToArgb() },
				new[] { Pixel(project, 0, 0, 1, 2).ToArgb(), Pixel(project, 0, 1, 1, 2).ToArgb(), Pixel(project, 0, 2, 1, 2).ToArgb() });

			// The first direction, UP: rows step 256 colours each, and move up one row per frame.
			FormEffectsRainbow rainbow = new FormEffectsRainbow(project, 1);
			Assert.Equal(L.s("UP"), ((ComboBox)Get(rainbow, "ComboBoxDirection")).Text);
			Set(rainbow, "m_NFrames", 2);
			Set(rainbow, "m_CycleLength", 6);
			Set(rainbow, "m_CycleDuration_ms", 600);
			Set(rainbow, "m_StartEmpty", false);
			Set(rainbow, "m_EndEmpty", false);
			Ok(rainbow);
			Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb(), Color.Cyan.ToArgb() },
				new[] { Pixel(project, 1, 0, 0, 0).ToArgb(), Pixel(project, 1, 0, 1, 2).ToArgb(), Pixel(project, 1, 1, 0, 2).ToArgb() });
		}

		[Fact]
		public void BadTimesInColourChangeAndRainbowKeepTheLastGoodValue()
		{
			Project project = NewProject(2, 3);
			FormEffectsColorChange change = new FormEffectsColorChange(project, 0);
			((TextBox)Get(change, "TextBoxCycleDuration")).Text = "abc";
			Call(change, "TextBoxCycleDuration_Leave", null, EventArgs.Empty);
			((TextBox)Get(change, "TextBoxFrameDuration")).Text = "0";
			Call(change, "TextBoxFrameDuration_Leave", null, EventArgs.Empty);
			Assert.Equal((5000, 100, "5000"), ((int)Get(change, "m_CycleDuration_ms"), (int)Get(change, "m_FrameDuration_ms"), ((TextBox)Get(change, "TextBoxCycleDuration")).Text));

			FormEffectsRainbow rainbow = new FormEffectsRainbow(project, 0);
			((TextBox)Get(rainbow, "TextBoxCycleLength")).Text = "0";
			Call(rainbow, "TextBoxCycleLength_Leave", null, EventArgs.Empty);
			((TextBox)Get(rainbow, "TextBoxCycleDuration")).Text = "x";
			Call(rainbow, "TextBoxCycleDuration_Leave", null, EventArgs.Empty);
			((TextBox)Get(rainbow, "TextBoxFrameDuration")).Text = "0";
			Call(rainbow, "TextBoxFrameDuration_Leave", null, EventArgs.Empty);
			Assert.Equal((20, 5000, 100), ((int)Get(rainbow, "m_CycleLength"), (int)Get(rainbow, "m_CycleDuration_ms"), (int)Get(rainbow, "m_FrameDuration_ms")));
		}

		[Fact]
		public void AColourChangeThatFailsSaysWhyAndAddsNothing()
		{
			Project project = NewProject(2, 1);
			FormEffectsColorChange change = new FormEffectsColorChange(project, 0);
			Set(change, "m_CycleDuration_ms", 0); // the frames divide by it
			string shown = null;
			int ticks = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
			timer.Tick += (s, e) =>
			{
				if (ticks++ == 0)
					change.AcceptButton.PerformClick();
				Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f != change);
				if (box != null)
				{
					shown = box.Text;
					box.DialogResult = DialogResult.OK;
				}
				if (ticks == 250)
					change.DialogResult = DialogResult.Abort; // the dialog was left open
			};
			timer.Start();
			Assert.False(change.Exec());
			timer.Stop();
			Assert.NotNull(shown);
			Assert.Empty(project.Animations);
		}

		[Fact]
		public void ImageAndVideoAreScaledIntoFrames()
		{
			// 8x2 picture, red left half and blue right half, shrunk to 4x1 and put at X 1.
			string picture = Path.Combine(Path.GetTempPath(), "effect_test_" + Guid.NewGuid().ToString("N") + ".png");
			using (Bitmap b = new Bitmap(8, 2))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.FillRectangle(Brushes.Red, 0, 0, 4, 2);
					g.FillRectangle(Brushes.Blue, 4, 0, 4, 2);
				}
				b.Save(picture, ImageFormat.Png);
			}
			Project project = NewProject(6, 2);
			FormEffectsBitmap image = new FormEffectsBitmap(project, 0);
			((OpenFileDialog)Get(image, "m_ofd")).FileName = picture;
			Set(image, "m_FileFrameBitmapOriginal", new Bitmap(picture));
			Set(image, "m_FileBitmapWidth", 4);
			Set(image, "m_FileBitmapHeight", 1);
			Set(image, "m_BitmapOffset", new Point(1, 0));
			Ok(image);
			File.Delete(picture);
			Assert.Equal(Color.Black.ToArgb(), Pixel(project, 0, 0, 0, 0).ToArgb());
			AssertNear(Color.Red, Pixel(project, 0, 0, 1, 0));
			AssertNear(Color.Blue, Pixel(project, 0, 0, 4, 0));
			Assert.Equal(Color.Black.ToArgb(), Pixel(project, 0, 0, 4, 1).ToArgb());

			// 3 red then 3 blue frames of 16x8, shrunk to the 4x2 project.
			string clip = Path.ChangeExtension(picture, ".mp4");
			ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", "-v error -y -f lavfi -i color=c=red:s=16x8:r=10:d=0.3 "
				+ "-f lavfi -i color=c=blue:s=16x8:r=10:d=0.3 -filter_complex [0][1]concat=n=2:v=1 -c:v mpeg4 -q:v 2 " + clip);
			psi.UseShellExecute = false;
			using (Process p = Process.Start(psi))
				p.WaitForExit();
			project = NewProject(4, 2);
			FormEffectsVideo video = new FormEffectsVideo(project, 0);
			try
			{
				Assert.Equal(0, typeof(FormEffectsVideo).GetMethod("FFMPEG_Open", Any).Invoke(null, new object[] { clip }));
				Set(video, "m_FileFrameBitmapOriginal", new DirectBitmap(16, 8, false));
				Set(video, "m_FileFrameBitmap", new DirectBitmap(4, 2, false));
				Set(video, "m_FileBitmapWidth", 4);
				Set(video, "m_FileBitmapHeight", 2);
				Set(video, "m_SelectionFrameEnd", 6L);
				Ok(video);
			}
			finally
			{
				typeof(FormEffectsVideo).GetMethod("FFMPEG_Close", Any).Invoke(null, null);
				File.Delete(clip);
			}
			Assert.Equal(6, ((Animation)project.Animations[0]).N_Frames);
			AssertNear(Color.Red, Pixel(project, 0, 2, 3, 1));
			AssertNear(Color.Blue, Pixel(project, 0, 3, 3, 1));
		}

		[Fact]
		public void FlashFadePixelsAndMergeMakeTheirFrames()
		{
			Project project = NewProject(3, 1, Color.Red, Color.Blue);

			// The fade between red and blue steps a quarter of the way per frame.
			FormEffectsFade fade = new FormEffectsFade(project, 1);
			Set(fade, "m_NFrames", 3);
			Ok(fade);
			Assert.Equal(Color.FromArgb(128, 0, 127).ToArgb(), Pixel(project, 1, 1, 2, 0).ToArgb());

			// One white pixel a frame on black.
			FormEffectsFlash flash = new FormEffectsFlash(project, 0);
			Set(flash, "m_NFrames", 2);
			Ok(flash);
			int white = 0;
			for (int x = 0; x < 3; x++)
			{
				Color c = Pixel(project, 0, 1, x, 0);
				Assert.True(c.ToArgb() == Color.White.ToArgb() || c.ToArgb() == Color.Black.ToArgb(), c.ToString());
				white += c.R / 255;
			}
			Assert.Equal(1, white);

			// A left click at (15, 5) with zoom 10, on the view at (0, 0), paints project pixel (1, 0).
			FormEffectsPixels pixels = new FormEffectsPixels(project, 0);
			Set(pixels, "m_ZoomFactor", 10.0);
			Set(pixels, "m_ProjectViewRect", new Rectangle(0, 0, 30, 10));
			Call(pixels, "DrawPixelByMouse", new MouseEventArgs(MouseButtons.Left, 1, 15, 5, 0));
			Call(pixels, "ButtonOK_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { Color.Black.ToArgb(), Color.Red.ToArgb() }, new[] { Pixel(project, 0, 0, 0, 0).ToArgb(), Pixel(project, 0, 0, 1, 0).ToArgb() });

			// Pixels, flash, red, fade, blue: where the flash is black, the red shows through.
			FormEffectsMerge merge = new FormEffectsMerge(project, 5);
			Select(merge, "ListViewAnimA", 1);
			Select(merge, "ListViewAnimB", 2);
			Ok(merge);
			for (int x = 0; x < 3; x++)
				Assert.Equal(Pixel(project, 1, 0, x, 0).R == 255 ? Color.White.ToArgb() : Color.Red.ToArgb(), Pixel(project, 5, 0, x, 0).ToArgb());
		}

		[Fact]
		public void CancelAnsweredNoLetsTheEffectRunOn()
		{
			// Cancel while the fade runs, answered No: the dialog stays open and the fade is added.
			Project project = NewProject(3, 1, Color.Red, Color.Blue);
			FormEffectsFade fade = new FormEffectsFade(project, 1);
			Set(fade, "m_NFrames", 3);
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
			timer.Tick += (s, e) =>
			{
				timer.Stop();
				Set(fade, "m_AddPause", true); // holds the worker at its first frame
				fade.AcceptButton.PerformClick();
				MainFormTests.OnNextModal(f => f.DialogResult = DialogResult.No);
				((Button)fade.CancelButton).PerformClick();
			};
			timer.Start();
			Assert.True(fade.Exec());
			Assert.Equal(3, project.Animations.Count);
			Assert.Equal(3, ((Animation)project.Animations[1]).N_Frames);
		}
	}
}
