namespace EasyLightStudio
{
	/// <summary>
	/// A controller found on the network; Name is the host name it answers to.
	/// </summary>
	public class NetController
	{
		public int Address;
		public string Name;
		public string IP;

		public NetController(int address)
		{
			Address = address;
			Name = Controller.NameOf(address);
		}
	}
}
