using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormControllerSwap : Form
	{
		public Controller SelectedController;

		public FormControllerSwap(Project project, Controller controller)
		{
		}
	}
}
