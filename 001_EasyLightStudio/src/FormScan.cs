using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormScan : Form
	{
		public FormScan(TreeView controllerTreeView, Project project)
		{
		}
	}
}
