using System;
using System.Collections;
using System.Drawing;

namespace EasyLightStudio
{
	/// <summary>
	/// An LED controller: its channels hold the LEDs in wiring order.
	/// </summary>
	public class Controller
	{
		public int Address { get; private set; }
		public string Name { get; private set; }
		public int ChannelModeIndex { get; private set; }
		public int RGB_Order { get; set; }
		public ArrayList Channels;
		public int nLEDs;

		// LEDs sent per channel: the longest channel, so that every channel takes the same room.
		private int m_LEDsPerChannel;

		public Controller(int channel_mode_index, int address, int rgb_order)
		{
			ChannelModeIndex = channel_mode_index;
			RGB_Order = rgb_order;
			ChangeAddress(address);
			nLEDs = 0;
			Channels = new ArrayList();
			for (int k = 0; k < Globals.ChannelNumbers[channel_mode_index]; k++)
			{
				Channels.Add(new Channel(Globals.ChannelLength[channel_mode_index], k + 1, k));
			}
		}

		public static string NameOf(int address)
		{
			return string.Format("SIGI-{0:0000}", address);
		}

		public void ChangeAddress(int new_address)
		{
			Address = new_address;
			Name = NameOf(new_address);
		}

		/// <summary>
		/// Sets the data length of a frame, the same for every frame of a compile: all channels
		/// go out in the first stream, each padded to the longest channel.
		/// </summary>
		public void CalcDataSize()
		{
			m_LEDsPerChannel = 0;
			foreach (Channel channel in Channels)
			{
				m_LEDsPerChannel = Math.Max(m_LEDsPerChannel, channel.LEDs.Count);
			}
		}

		public void SetFrameData(FrameData fd, DirectBitmap bmp)
		{
			fd.Mode = ChannelModeIndex;
			fd.Len1 = m_LEDsPerChannel * 3 * Channels.Count;
			fd.Len2 = 0;
			fd.Len3 = 0;
			Array.Clear(fd.Data, 0, fd.Data.Length);
			for (int k = 0; k < Channels.Count; k++)
			{
				FillChannel(fd.Data, k * m_LEDsPerChannel * 3, (Channel)Channels[k], bmp);
			}
		}

		public void SetFrameData(FrameDataSMART fd, DirectBitmap bmp)
		{
			Array.Clear(fd.Data, 0, fd.Data.Length);
			FillChannel(fd.Data, 0, (Channel)Channels[0], bmp);
		}

		private void FillChannel(byte[] data, int offset, Channel channel, DirectBitmap bmp)
		{
			foreach (Point p in channel.LEDs)
			{
				bmp.GetColorChannelsFast(p, RGB_Order, out data[offset], out data[offset + 1], out data[offset + 2]);
				offset += 3;
			}
		}
	}
}
