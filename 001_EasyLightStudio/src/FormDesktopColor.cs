using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormDesktopColor : Form
	{
		public FormDesktopColor(ProjectViewManager manager, MainForm mainForm, Project project)
		{
		}
	}
}
