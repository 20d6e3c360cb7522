using System.Windows.Forms;

namespace EasyLightStudio
{
	public class FormNewProject : Form
	{
		public int ProjectWidth;
		public int ProjectHeight;
		public bool IsSmart;

		public FormNewProject()
		{
		}
	}
}
