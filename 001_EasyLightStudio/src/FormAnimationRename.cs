using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormAnimationRename : Form
	{
		public string AnimationName;

		public FormAnimationRename(string name, int i_animation)
		{
		}
	}
}
