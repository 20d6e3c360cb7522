// A stand-in for the USB link to SMART controllers (skeleton; being written).
namespace EasyLightStudio
{
	class SmartUSB
	{
		public int nDevices;
		public int[] Address = new int[0];

		public void Scan() { }
		public int OpenDeviceByAddress(int address) { return 0; }
		public int SendProg() { return 0; }
		public bool SendData(byte[] block) { return true; }
		public int SendEndProg(uint seed) { return 0; }
		public int SendAddress(int address) { return 0; }
		public void CloseDevice() { }
	}
}
