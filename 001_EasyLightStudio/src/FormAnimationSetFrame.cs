using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAnimationSetFrame : Form
	{
		public FormAnimationSetFrame(Project project, int i_animation)
		{
		}
	}
}
