using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormResize : Form
	{
		public FormResize(Project project)
		{
		}
	}
}
