using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormEffectsFixed : Form
	{
		public FormEffectsFixed(Project project, int position)
		{
		}

		public bool Exec()
		{
			return ShowDialog() == DialogResult.OK;
		}
	}
}
