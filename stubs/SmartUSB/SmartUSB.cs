// A stand-in for the USB link to SMART controllers, which these machines lack. Each device is a
// file named by its address (e.g. "5") in the folder that the environment variable
// EASYLIGHT_SMART_DIR names; empty or unset, no device is attached. SendProg starts a new program
// in the file, SendData appends a block, SendEndProg records the seed in "<address>.seed" beside
// it, and SendAddress renames the device.
using System;
using System.Collections.Generic;
using System.IO;

namespace EasyLightStudio
{
	class SmartUSB
	{
		public int nDevices;
		public int[] Address = new int[0];

		private string m_Device;
		private FileStream m_Program;

		private static string Folder
		{
			get { return Environment.GetEnvironmentVariable("EASYLIGHT_SMART_DIR"); }
		}

		public void Scan()
		{
			List<int> found = new List<int>();
			if (!string.IsNullOrEmpty(Folder) && Directory.Exists(Folder))
			{
				foreach (string file in Directory.GetFiles(Folder))
				{
					int address;
					if (int.TryParse(Path.GetFileName(file), out address)) found.Add(address);
				}
			}
			found.Sort();
			Address = found.ToArray();
			nDevices = Address.Length;
		}

		public bool OpenDeviceByAddress(int address)
		{
			CloseDevice();
			if (string.IsNullOrEmpty(Folder)) return false;
			string device = Path.Combine(Folder, address.ToString());
			if (!File.Exists(device)) return false;
			m_Device = device;
			return true;
		}

		public bool SendProg()
		{
			if (m_Device == null) return false;
			m_Program = File.Create(m_Device);
			return true;
		}

		public bool SendData(byte[] block)
		{
			if (m_Program == null) return false;
			m_Program.Write(block, 0, block.Length);
			return true;
		}

		public bool SendEndProg(uint seed)
		{
			if (m_Program == null) return false;
			m_Program.Close();
			m_Program = null;
			File.WriteAllText(m_Device + ".seed", seed.ToString());
			return true;
		}

		public bool SendAddress(int address)
		{
			if (m_Device == null) return false;
			string device = Path.Combine(Folder, address.ToString());
			if (device == m_Device) return true;
			if (File.Exists(device)) return false;
			File.Move(m_Device, device);
			if (File.Exists(m_Device + ".seed")) File.Move(m_Device + ".seed", device + ".seed");
			m_Device = device;
			return true;
		}

		public void CloseDevice()
		{
			if (m_Program != null) m_Program.Close();
			m_Program = null;
			m_Device = null;
		}
	}
}
