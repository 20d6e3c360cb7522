using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormGPIO : Form
	{
		public byte GPIO;

		public FormGPIO(Project project)
		{
		}
	}
}
