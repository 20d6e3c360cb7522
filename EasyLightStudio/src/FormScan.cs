using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace EasyLightStudio
{
	/// <summary>
	/// Looks for the project's controllers on the network: each answers to its name (SIGI-nnnn)
	/// as a host name. Every controller found goes into the project's NetworkControllers and
	/// into the controller tree, its address in the node's Tag.
	/// </summary>
	public class FormScan : System.Windows.Forms.Form
	{
		private TreeView m_TreeView;
		private Project m_Project;

		public FormScan(TreeView controllerTreeView, Project project)
		{
			InitializeComponent();
			m_TreeView = controllerTreeView;
			m_Project = project;

			Text = L.s("FORM_SCAN_TITLE");
			ButtonClose.Text = L.s("FORM_SCAN_CLOSE");

			Icon = Resource.logo;
		}

		private void FormScan_Shown(object sender, System.EventArgs e)
		{
			Scan();
		}

		internal void Scan()
		{
			m_Project.NetworkControllers.Clear();
			foreach (Controller controller in m_Project.ControllersMap.Values)
			{
				string ip = Resolve(controller.Name);
				if (ip == null)
				{
					ListResults.Items.Add(string.Format(L.s("FORM_SCAN_NOT_FOUND"), controller.Name));
				}
				else
				{
					NetController net = new NetController(controller.Address);
					net.IP = ip;
					m_Project.NetworkControllers.Add(net.Address, net);
					TreeNode tn = new TreeNode(net.Name);
					tn.Tag = net.Address;
					m_TreeView.Nodes.Add(tn);
					ListResults.Items.Add(string.Format(L.s("FORM_SCAN_FOUND"), net.Name, ip));
				}
				Application.DoEvents();
			}
			LabelStatus.Text = string.Format(L.s("FORM_SCAN_DONE"), m_Project.NetworkControllers.Count, m_Project.ControllersMap.Count);
		}

		/// <summary>
		/// The IPv4 address of a host name (Comm connects over IPv4), or null if it has none.
		/// </summary>
		private static string Resolve(string name)
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(name))
				{
					if (address.AddressFamily == AddressFamily.InterNetwork) return address.ToString();
				}
			}
			catch (SocketException)
			{
			}
			return null;
		}

		private void InitializeComponent()
		{
			ListResults = new System.Windows.Forms.ListBox();
			LabelStatus = new System.Windows.Forms.Label();
			ButtonClose = new System.Windows.Forms.Button();
			SuspendLayout();

			ListResults.Location = new Point(12, 12);
			ListResults.Name = "ListResults";
			ListResults.Size = new Size(260, 134);
			ListResults.TabIndex = 0;
			LabelStatus.Location = new Point(12, 156);
			LabelStatus.Size = new Size(260, 13);

			ButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonClose.Location = new Point(197, 178);
			ButtonClose.Size = new Size(75, 23);
			ButtonClose.TabIndex = 1;

			AcceptButton = ButtonClose;
			CancelButton = ButtonClose;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(284, 213);
			// Mono takes a title bar off ClientSize; growing to the controls keeps the buttons in view.
			AutoSize = true;
			Padding = new System.Windows.Forms.Padding(12);
			ControlBox = false;
			Controls.Add(ListResults);
			Controls.Add(LabelStatus);
			Controls.Add(ButtonClose);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Shown += new System.EventHandler(FormScan_Shown);
			ResumeLayout(false);
			PerformLayout();
		}

		private System.Windows.Forms.ListBox ListResults;
		private System.Windows.Forms.Label LabelStatus;
		private System.Windows.Forms.Button ButtonClose;
	}
}
