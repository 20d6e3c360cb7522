/*
 * Checks project code that needs no hardware. A project saved to a temporary file reopens with the
 * same controllers, LED placement, animation fields and frame pixels. Controllers pack a frame's
 * lit pixels into frame data in their colour order. Texts come from the language file, and both
 * licence checks fail with no key attached. The constructor calls Globals.Init before every test,
 * since xUnit builds a new instance of the class for each one.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	public class CoreTests
	{
		public CoreTests()
		{
			Globals.Init();
		}

		[Fact]
		public void SavedProjectOpensUnchanged()
		{
			Project project = new Project();
			project.CreateNew(6, 4, false);
			project.AddController(0, 3, Globals.RGB_ORDER_GRB);
			project.AddController(2, 7, Globals.RGB_ORDER_BGR);
			project.AddLEDByAddress(0, 0, 3, 0, false);
			project.AddLEDByAddress(1, 0, 3, 2, false);
			project.AddLEDByAddress(5, 3, 7, 15, false);
			Animation animation = new Animation(project) { Name = "one", Frame_Duration_us = 40000, N_Frames = 1, GPIO = 5,
				has_param = true, type = Animation.AnimType.RAINBOW, parameters = new byte[] { 7, 8, 9 } };
			DirectBitmap frame = new DirectBitmap(6, 4, false);
			frame.SetPixel(2, 1, Color.FromArgb(10, 20, 30));
			animation.SaveBitmap(0, frame);
			project.Animations.Add(animation);
			project.FileName = Path.Combine(Path.GetTempPath(), "core_roundtrip.ELSP");
			project.Save();

			Project opened = new Project();
			opened.Open(project.FileName);

			Assert.Equal(new[] { 3, 7 }, opened.ControllersMap.Keys.OrderBy(k => k));
			Controller c3 = opened.ControllersMap[3], c7 = opened.ControllersMap[7];
			Assert.Equal(Globals.RGB_ORDER_GRB, c3.RGB_Order);
			// The first argument of AddController comes back as ChannelModeIndex: 2 for controller
			// 7.
			Assert.Equal(2, c7.ChannelModeIndex);
			Assert.Equal(new Point(1, 0), ((Channel)c3.Channels[2]).LEDs[0]);
			Assert.Equal(new Point(5, 3), ((Channel)c7.Channels[15]).LEDs[0]);
			// Two LEDs sit on controller 3 (channels 0 and 2) and one on controller 7 (channel
			// 15).
			Assert.Equal(3, c3.nLEDs + c7.nLEDs);
			Animation read = (Animation)opened.Animations[0];
			Assert.Equal(("one", 40000, 1, (byte)5), (read.Name, read.Frame_Duration_us, read.N_Frames, read.GPIO));
			Assert.Equal(Animation.AnimType.RAINBOW, read.type);
			Assert.Equal(new byte[] { 7, 8, 9 }, read.parameters);
			DirectBitmap back = new DirectBitmap(6, 4, false);
			read.LoadBitmap(0, back);
			Assert.Equal(frame.Bits, back.Bits);
		}

		[Fact]
		public void FrameDataHoldsLitPixelInControllerOrder()
		{
			Project project = new Project();
			project.CreateNew(4, 4, false);
			project.AddController(0, 1, Globals.RGB_ORDER_BRG);
			project.AddLEDByAddress(0, 0, 1, 0, false);
			project.AddLEDByAddress(1, 0, 1, 0, false);
			project.AddLEDByAddress(3, 3, 1, 1, false);
			DirectBitmap frame = new DirectBitmap(4, 4, false);
			frame.SetPixel(3, 3, Color.FromArgb(10, 20, 30));

			Controller controller = project.ControllersMap[1];
			controller.CalcDataSize();
			FrameData fd = new FrameData();
			controller.SetFrameData(fd, frame);
			// Four channels, each as long as the longest (2 LEDs): channel 1 starts at byte 6.
			Assert.Equal((0, 4 * 2 * 3, 0, 0), (fd.Mode, fd.Len1, fd.Len2, fd.Len3));
			// BRG order turns the pixel (10, 20, 30) into blue 30, red 10, green 20.
			Assert.Equal(new byte[] { 30, 10, 20 }, fd.Data.Skip(6).Take(3));
			Assert.True(fd.Data.Take(6).All(b => b == 0));

			// The same frame is reused, so (3, 3) is still its only lit pixel.
			project.CreateNew(4, 4, true);
			project.AddController(5, 2, Globals.RGB_ORDER_GBR);
			project.AddLEDByAddress(2, 2, 2, 0, false);
			project.AddLEDByAddress(3, 3, 2, 0, false);
			FrameDataSMART smart = new FrameDataSMART();
			project.ControllersMap[2].SetFrameData(smart, frame);
			// Pixel (3, 3) is the second LED of channel 0, so its GBR bytes 20, 30, 10 follow
			// three zeros for the unlit (2, 2).
			Assert.Equal(new byte[] { 0, 0, 0, 20, 30, 10 }, smart.Data.Take(6));
		}

		[Fact]
		public void StringsComeFromTheLanguageFile()
		{
			Assert.Equal("Error", L.s("WORD_Error"));
			// An unknown key gives "NO_TEXT" instead of throwing.
			Assert.Equal("NO_TEXT", L.s("NO_SUCH_KEY"));
		}

		[Fact]
		public void NoDongleMeansNoLicence()
		{
			Assert.False(Globals.USB_Key.Check());
			Assert.False(Globals.USB_Key.CheckServicePassword());
		}
	}
}
