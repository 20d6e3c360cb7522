using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormSmartEditAddress : Form
	{
		public int NewAddress;

		public FormSmartEditAddress(string name)
		{
		}
	}
}
