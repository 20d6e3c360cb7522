using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	// Drives the stand-in for the video decoding library (stubs/ffmpeg) through FormEffectsVideo's
	// own DllImport declarations.
	public class VideoTests
	{
		static object Call(string name, params object[] args)
		{
			return typeof(FormEffectsVideo).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
		}

		static string MakeClip()
		{
			// 10 red frames then 10 blue ones, 32x16 at 10 fps, with B-frames and a key frame every
			// 3 frames in presentation order (0, 6, 9, 12, ...).
			string clip = Path.Combine(Path.GetTempPath(), "video_test_" + Guid.NewGuid().ToString("N") + ".mp4");
			ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", "-v error -y -f lavfi -i color=c=red:s=32x16:r=10:d=1 "
				+ "-f lavfi -i color=c=blue:s=32x16:r=10:d=1 -filter_complex [0][1]concat=n=2:v=1 -c:v mpeg4 -g 5 -bf 2 " + clip);
			psi.UseShellExecute = false;
			using (Process p = Process.Start(psi))
				p.WaitForExit();
			Assert.True(File.Exists(clip));
			return clip;
		}

		static Color Pixel(DirectBitmap frame)
		{
			Call("FFMPEG_GetFrame24bit", frame.Bits);
			return frame.GetPixel(20, 9);
		}

		static void AssertNear(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) < 8 && Math.Abs(expected.G - actual.G) < 8 && Math.Abs(expected.B - actual.B) < 8, actual.ToString());
		}

		[Fact]
		public void ClipOpensWithItsSizeFramesAndColours()
		{
			string clip = MakeClip();
			try
			{
				Call("FFMPEG_Init");
				Assert.Equal(0, Call("FFMPEG_Open", clip));
				Assert.Equal(32, Call("FFMPEG_GetWidth"));
				Assert.Equal(16, Call("FFMPEG_GetHeight"));
				Assert.Equal(20L, Call("FFMPEG_GetFrameLength"));
				Assert.Equal(100000, Call("FFMPEG_GetFrameDurationUs"));

				DirectBitmap frame = new DirectBitmap(32, 16, false);
				Assert.Equal(frame.Bits.Length, Call("FFMPEG_GetFrame24bitSize"));
				Assert.Equal(10L, Call("FFMPEG_GotoFrame", 10L));
				AssertNear(Color.Blue, Pixel(frame));
				// as the conversion loop reads: one seek, then frame after frame
				Assert.Equal(9L, Call("FFMPEG_GotoFrame", 9L));
				AssertNear(Color.Red, Pixel(frame));
				AssertNear(Color.Blue, Pixel(frame));
				Assert.Equal(12L, Call("FFMPEG_GotoFrameAny", 14L));
				Call("FFMPEG_Close");
			}
			finally
			{
				File.Delete(clip);
			}
		}

		[Fact]
		public void FileWithoutVideoDoesNotOpen()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "not a video");
			try
			{
				Assert.Equal(-1, Call("FFMPEG_Open", file));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
