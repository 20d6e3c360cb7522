using System.Text;
using System.Windows.Forms;
using IxleNex.XLight;

namespace EasyLightStudio
{
	/// <summary>
	/// The licence check: the program is licensed only while its dongle is found through the
	/// dongle library. Without the library's driver every call fails, and the program runs in
	/// demo mode.
	/// </summary>
	class USBKey
	{
		// The dongle of this program carries this label; bank 0 holds the licensee's name and
		// bank 1 is protected by the service password.
		private const string KeyLabel = "EasyLightStudio";
		private const uint UserNameBank = 0;
		private const uint ServiceBank = 1;

		private int Locate()
		{
			return XLight.locate(KeyLabel);
		}

		public bool Check()
		{
			return Locate() >= 0;
		}

		public bool CheckServicePassword()
		{
			int device = Locate();
			byte[] data;
			return device >= 0 && XLight.read((uint)device, Globals.Preferences.ServicePassword, ServiceBank, out data) == 0;
		}

		public string GetUserName()
		{
			int device = Locate();
			byte[] data;
			if (device < 0 || XLight.read((uint)device, (byte[])null, UserNameBank, out data) != 0)
			{
				return "";
			}
			return Encoding.ASCII.GetString(data).TrimEnd('\0');
		}

		public void NoKeyMsg()
		{
			MessageBox.Show(L.s("NO_KEY_MSG"), L.s("WORD_Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}
}
