/*
 * Drives the project dialogs without showing them. Each test builds a small project, sets the
 * dialog's numeric fields by control name and runs its OK path directly. It then checks LED
 * positions, frame pixels, frame counts and durations. SmallProject fixes one known layout and a
 * single red pixel, so every expected coordinate and colour below follows from moving or keeping
 * that pixel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	public class ProjectDialogTests
	{
		public ProjectDialogTests()
		{
			Globals.Init();
		}

		/// <summary>
		/// Only direct children of the form are searched, so a missing name makes [0] throw;
		/// NumericUpDown also throws ArgumentOutOfRangeException for a value outside its Minimum
		/// and Maximum.
		/// </summary>
		private static void Set(Form form, string name, decimal value)
		{
			((NumericUpDown)form.Controls.Find(name, false)[0]).Value = value;
		}

		// A 4x3 project: controller 1 with LEDs (0,0),(1,0) on channel 0 and (2,1) on channel 1,
		// one animation of n_frames black frames with frame 1 red at (1,0).
		private static Project SmallProject(int n_frames)
		{
			Project project = new Project();
			project.CreateNew(4, 3, false);
			project.AddController(0, 1, Globals.RGB_ORDER_RGB);
			project.AddLEDByAddress(0, 0, 1, 0, false);
			project.AddLEDByAddress(1, 0, 1, 0, false);
			project.AddLEDByAddress(2, 1, 1, 1, false);
			Animation animation = new Animation(project) { Name = "a", Frame_Duration_us = 40000, N_Frames = n_frames, Duration_us = 40000 * n_frames };
			// One bitmap is reused for every frame and only pixel (1,0) is rewritten, so each
			// other pixel keeps the value the new bitmap starts with.
			DirectBitmap frame = new DirectBitmap(4, 3, false);
			for (int i = 0; i < n_frames; i++)
			{
				frame.SetPixel(1, 0, i == 1 ? Color.Red : Color.Black);
				animation.SaveBitmap(i, frame);
			}
			project.Animations.Add(animation);
			project.i_Animation = 0;
			return project;
		}

		private static Color PixelOf(Project project, int i_animation, int i_frame, int x, int y)
		{
			// The bitmap takes the project's current size, so after a resize the pixel is read at
			// its moved position.
			DirectBitmap frame = new DirectBitmap(project.Width, project.Height, false);
			((Animation)project.Animations[i_animation]).LoadBitmap(i_frame, frame);
			return frame.GetPixel(x, y);
		}

		[Fact]
		public void ResizeMovesLEDsAndPixelsByOffset()
		{
			Project project = SmallProject(2);
			project.FileName = "keep.ELSP";
			project.NetworkControllers.Add(1, new NetController(1));
			FormResize form = new FormResize(project);
			Set(form, "NumericWidth", 6);
			Set(form, "NumericHeight", 5);
			// An offset of (2,1) adds 2 to x and 1 to y: LEDs (0,0), (1,0) and (2,1) go to (2,1),
			// (3,1) and (4,2), and the red pixel at (1,0) in frame 1 lands at (3,1).
			Set(form, "NumericOffsetX", 2);
			Set(form, "NumericOffsetY", 1);
			Assert.True(form.ResizeProject());

			// The resize must also keep the file name and the network controller added above.
			Assert.Equal((6, 5, "keep.ELSP", 1), (project.Width, project.Height, project.FileName, project.NetworkControllers.Count));
			Controller controller = project.ControllersMap[1];
			Assert.Equal(new object[] { new Point(2, 1), new Point(3, 1) }, ((Channel)controller.Channels[0]).LEDs.ToArray());
			Assert.Equal(new Point(4, 2), ((Channel)controller.Channels[1]).LEDs[0]);
			Assert.Same(controller, project.MapLED[3, 1].Controller);
			Assert.Equal(Color.Red.ToArgb(), PixelOf(project, 0, 1, 3, 1).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), PixelOf(project, 0, 0, 3, 1).ToArgb());
		}

		[Fact]
		public void ResizeRefusesLEDsOutsideNewSize()
		{
			Project project = SmallProject(1);
			FormResize form = new FormResize(project);
			Set(form, "NumericOffsetX", 2);
			// With only the x offset set, the LED at (2,1) would move to (4,1), past the last
			// column of the 4-wide project, so the resize is refused and the LED and width stay as
			// they were.
			Assert.False(form.ResizeProject());
			Assert.Equal(new Point(2, 1), ((Channel)project.ControllersMap[1].Channels[1]).LEDs[0]);
			Assert.Equal(4, project.Width);
		}

		[Fact]
		public void SetFrameTruncatesAnimation()
		{
			Project project = SmallProject(5);
			FormAnimationSetFrame form = new FormAnimationSetFrame(project, 0);
			Set(form, "NumericNFrames", 2);
			// The OK handler is called directly with a null sender; two frames at 40000 us give
			// 80000 us, and frame 1 keeps its red pixel.
			form.ButtonOK_Click(null, EventArgs.Empty);
			Animation animation = (Animation)project.Animations[0];
			Assert.Equal((2, 80000L), (animation.N_Frames, animation.Duration_us));
			Assert.Equal(Color.Red.ToArgb(), PixelOf(project, 0, 1, 1, 0).ToArgb());
		}

		[Fact]
		public void EditDurationSetsFrameAndTotalDuration()
		{
			Project project = SmallProject(4);
			FormAnimationEditDuration form = new FormAnimationEditDuration(0, project);
			// The field is in milliseconds: 12.5 becomes a 12500 us frame, and four frames make
			// 50000 us.
			Set(form, "NumericDuration", 12.5m);
			form.ButtonOK_Click(null, EventArgs.Empty);
			Animation animation = (Animation)project.Animations[0];
			Assert.Equal((12500, 50000L), (animation.Frame_Duration_us, animation.Duration_us));
		}

		[Fact]
		public void FixedInsertsFramesOfChosenColour()
		{
			Project project = SmallProject(1);
			FormEffectsFixed form = new FormEffectsFixed(project, 0);
			form.Controls.Find("PictureBoxColor", false)[0].BackColor = Color.FromArgb(10, 200, 30);
			Set(form, "NumericDuration", 20);
			Set(form, "NumericNFrames", 3);
			// The new animation is inserted at index 0, pushing "a" to index 1; three 20 ms frames
			// give 60000 us, and corner pixel (3,2) of the last frame takes the picture box
			// colour.
			form.ButtonOK_Click(null, EventArgs.Empty);

			Assert.Equal(2, project.Animations.Count);
			Assert.Equal("a", ((Animation)project.Animations[1]).Name);
			Animation animation = (Animation)project.Animations[0];
			Assert.Equal((3, 20000, 60000L), (animation.N_Frames, animation.Frame_Duration_us, animation.Duration_us));
			Assert.Equal(Color.FromArgb(10, 200, 30).ToArgb(), PixelOf(project, 0, 2, 3, 2).ToArgb());
		}
	}
}
