using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormLanguage : Form
	{
		public FormLanguage()
		{
		}
	}
}
