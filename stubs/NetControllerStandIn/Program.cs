// A stand-in for a network LED controller, which these machines lack. It listens on TCP port
// 3500 of a local address and answers the commands the program's Comm class sends: STOP, STAT,
// START and PROG<frames>S<length>A<audio>E followed by the frames. Each program it receives is
// stored in <folder>/<address>.prog, every frame in a slot of 11776 bytes (the bytes Comm leaves
// unsent are zero), so the file can be compared with the controller's .pack.
//   mono NetControllerStandIn.exe [address (127.0.0.1)] [folder (current folder)]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace NetControllerStandIn
{
	static class Program
	{
		const int FrameSlot = 11776;

		static string s_File;
		static bool s_Running = true;

		static void Main(string[] args)
		{
			string address = args.Length > 0 ? args[0] : "127.0.0.1";
			string folder = args.Length > 1 ? args[1] : Directory.GetCurrentDirectory();
			s_File = Path.Combine(folder, address + ".prog");
			TcpListener listener = new TcpListener(IPAddress.Parse(address), 3500);
			listener.Start();
			Console.WriteLine("Listening on {0}:3500, programs go to {1}", address, s_File);
			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					try
					{
						Serve(client.GetStream());
					}
					catch (IOException ex)
					{
						Console.WriteLine("Connection lost: {0}", ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// One command per connection, as Comm connects anew for each one.
		/// </summary>
		static void Serve(NetworkStream stream)
		{
			string command = "";
			while (true)
			{
				int b = stream.ReadByte();
				if (b < 0) return;
				command += (char)b;
				if (command == "STOP" || command == "STAT" || command == "START" || (command.StartsWith("PROG") && command.EndsWith("E"))) break;
				if (command.Length > 64) return;
			}
			Console.WriteLine(command);
			if (command == "STOP")
			{
				s_Running = false;
				Answer(stream, "STOP OK");
			}
			else if (command == "START")
			{
				s_Running = true;
				Answer(stream, "START OK");
			}
			else if (command == "STAT")
			{
				Answer(stream, s_Running ? "RUN" : "STOP");
			}
			else
			{
				Match m = Regex.Match(command, @"^PROG(\d+)S(\d+)A(\d+)E$");
				if (!m.Success)
				{
					Answer(stream, "PROG ERROR");
					return;
				}
				int videoFrames = int.Parse(m.Groups[1].Value);
				int length = int.Parse(m.Groups[2].Value);
				int audioFrames = int.Parse(m.Groups[3].Value);
				Answer(stream, "PROG START OK");
				byte[] slot = new byte[FrameSlot];
				using (FileStream file = File.Create(s_File))
				{
					for (int i = 0; i < videoFrames + audioFrames; i++)
					{
						Array.Clear(slot, 0, FrameSlot);
						int n = i < videoFrames ? length : FrameSlot;
						for (int got = 0; got < n; )
						{
							int r = stream.Read(slot, got, n - got);
							if (r == 0) throw new IOException("program cut short at frame " + i);
							got += r;
						}
						file.Write(slot, 0, FrameSlot);
					}
				}
				Console.WriteLine("Stored {0} frames in {1}", videoFrames + audioFrames, s_File);
				Answer(stream, "PROG END OK");
			}
		}

		static void Answer(NetworkStream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
