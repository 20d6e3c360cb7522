using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAnimationEditDuration : Form
	{
		public FormAnimationEditDuration(int i_animation, Project project)
		{
		}
	}
}
