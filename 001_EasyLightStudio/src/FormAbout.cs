using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAbout : Form
	{
		public FormAbout()
		{
		}
	}
}
