using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormEditController : Form
	{
		public int NewAddress;
		public int NewChannelModeIndex;
		public int NewRGBOrder;

		public FormEditController(Project project, int address)
		{
		}
	}
}
