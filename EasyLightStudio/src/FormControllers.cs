/*
 * Lists a project's controllers in address order and lets the user add, delete, edit or swap them
 * through child dialogs. ControllersMap is keyed by controller address, and each row's Tag holds
 * its Controller. Each action updates the map, rebuilds the list with PopulateControllerList,
 * redraws through the ProjectViewManager and marks the project for saving and compiling. Delete,
 * Edit and Swap are enabled only while a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormControllers : Form
    {
        private Project m_Project;
        private ProjectViewManager m_ProjectViewManager;
        public FormControllers(Project project, ProjectViewManager manager)
        {
            InitializeComponent();

            m_Project = project;
            m_ProjectViewManager = manager;

            // Smart projects get a suffix on the title, and PopulateControllerList shows a fixed
            // channel label for their controllers.
            if (m_Project.IsSmart)
            {
                this.Text = this.Text + "<SMART>";
            }

            // Headers come from the localized string table; a width of -2 makes the list view size
            // the last column to its header.
            ControllerView.Columns.Add(L.s("WORD_Name"), 100, HorizontalAlignment.Left);
            ControllerView.Columns.Add(L.s("WORD_Channels"), 100, HorizontalAlignment.Left);
            ControllerView.Columns.Add(L.s("WORD_LED"), 50, HorizontalAlignment.Left);
            ControllerView.Columns.Add(L.s("WORD_OrderRGB"), -2, HorizontalAlignment.Left);

            PopulateControllerList();
            this.Icon = Resource.logo;
        }

        /// <summary>
        /// Every user resize is cancelled and the current width is reported back, so widths stay as
        /// set in the constructor.
        /// </summary>
        private void ControllerView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            e.NewWidth = ControllerView.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        /// <summary>
        /// Rows are rebuilt in ascending key order, so keys 5, 1, 3 show as 1, 3, 5. Clearing the
        /// items drops any selection, so the three selection-dependent buttons are disabled at the
        /// end to match.
        /// </summary>
        private void PopulateControllerList()
        {
            List<int> sorted = new List<int>(m_Project.ControllersMap.Keys);
            sorted.Sort();

            int n = m_Project.ControllersMap.Count;
            // One array is refilled for each row; each ListViewItem builds its subitems from the
            // strings when it is constructed, so later rows leave earlier ones unchanged.
            string[] lineoftext = new string[4];
            ControllerView.Items.Clear();
            for (int i = 0; i < n; ++i)
            {
                Controller controller = m_Project.ControllersMap[sorted[i]];

                lineoftext[0] = controller.Name;
                if (m_Project.IsSmart)
                {
                    lineoftext[1] = "SMART1024";
                }
                else
                {
                    lineoftext[1] = Globals.ChannelModeText[controller.ChannelModeIndex];
                }
                lineoftext[2] = controller.nLEDs.ToString();
                lineoftext[3] = Globals.RGBOrder[controller.RGB_Order];

                ListViewItem item = new ListViewItem(lineoftext);
                item.Tag = controller;

                ControllerView.Items.Add(item);
                ControllerView.Items[i].Selected = false;
            }

            ButtonDel.Enabled = false;
            ButtonEdit.Enabled = false;
            ButtonSwap.Enabled = false;
        }

        private void ControllerView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                ButtonDel.Enabled = true;
                ButtonEdit.Enabled = true;
                // A swap needs a partner, so Swap is enabled only when the map holds more than one
                // controller.
                if (m_Project.ControllersMap.Count > 1)
                {
                    ButtonSwap.Enabled = true;
                }
            }
            else
            {
                ButtonDel.Enabled = false;
                ButtonEdit.Enabled = false;
                ButtonSwap.Enabled = false;
            }
        }

        private void ButtonDel_Click(object sender, EventArgs e)
        {
            if (ControllerView.SelectedItems.Count > 0)
            {
                DialogResult result = MessageBox.Show(L.s("FORM_CTRLR_REM_MSG"), L.s("FORM_CTRLR_REM_MSG_TITLE"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                // Only an explicit Yes goes on; No, Cancel and the default third button leave the
                // project unchanged.
                if (result != DialogResult.Yes)
                {
                    return;
                }
                ListViewItem t = ControllerView.SelectedItems[0];
                m_Project.RemoveControllerByAddress(((Controller)t.Tag).Address);
                PopulateControllerList();
                m_ProjectViewManager.PictureBox.Invalidate();
                m_Project.IsToSave = true;
                m_Project.IsToCompile = true;
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            // The form's accept and cancel buttons are both this button, so Enter, Escape and
            // clicks all end here and close the dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            FormAddController form = new FormAddController(m_Project);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The project builds the controller from the dialog's channel mode, address and
                // RGB order; the rebuild then places it in address order.
                m_Project.AddController(form.channel_mode_index, form.address, form.rgb_order);
                PopulateControllerList();
                m_ProjectViewManager.PictureBox.Invalidate();
                m_Project.IsToSave = true;
                m_Project.IsToCompile = true;
            }
        }

        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            if(ControllerView.SelectedItems[0] == null)
            {
                return;
            }

            ListViewItem item = ControllerView.SelectedItems[0];
            Controller controller = (Controller)item.Tag;

            FormEditController form = new FormEditController(m_Project, controller.Address);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // A change of channel mode replaces the controller with a new one built from the
                // dialog's values instead of editing it in place.
                if (form.NewChannelModeIndex != controller.ChannelModeIndex)
                {
                    m_Project.RemoveControllerByAddress(controller.Address);
                    m_Project.AddController(form.NewChannelModeIndex, form.NewAddress, form.NewRGBOrder);
                }
                else
                {
                    // The map is keyed by address, so the old key is removed, the controller is
                    // readdressed and it is re-added under the new key.
                    if (controller.Address != form.NewAddress)
                    {
                        m_Project.ControllersMap.Remove(controller.Address);
                        controller.ChangeAddress(form.NewAddress);
                        m_Project.ControllersMap.Add(form.NewAddress, controller);
                        m_Project.RefreshControllerColor(form.NewAddress);
                    }
                    controller.RGB_Order = form.NewRGBOrder;
                }
                PopulateControllerList();
                m_ProjectViewManager.DeselectPixels();
                m_ProjectViewManager.PictureBox.Invalidate();
                m_Project.IsToSave = true;
                m_Project.IsToCompile = true;
            }
        }

        private void ButtonSwap_Click(object sender, EventArgs e)
        {
            if (ControllerView.SelectedItems[0] == null)
            {
                return;
            }

            ListViewItem item = ControllerView.SelectedItems[0];
            Controller controller = (Controller)item.Tag;

            FormControllerSwap form = new FormControllerSwap(m_Project, controller);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Addresses are exchanged through a temporary: with the selected controller at 1
                // and the partner at 3, lowAddress holds 3, the partner becomes 1 and the selected
                // controller becomes 3.
                int lowAddress = form.SelectedController.Address;
                form.SelectedController.ChangeAddress(controller.Address);
                controller.ChangeAddress(lowAddress);
                // After the exchange both controllers sit under stale keys, so a new map is built
                // from each controller's current address, giving {3: selected, 1: partner} in the
                // example, and it replaces the project's map.
                Dictionary<int, Controller> newDict = new Dictionary<int, Controller>();
                int nController = m_Project.ControllersMap.Count;
                for (int i = 0; i < nController; i++)
                {
                    Controller c = m_Project.ControllersMap.Values.ElementAt(i);
                    newDict.Add(c.Address, c);
                }
                m_Project.ControllersMap = newDict;
                PopulateControllerList();
                m_Project.IsToSave = true;
                m_Project.IsToCompile = true;
                m_ProjectViewManager.AddNameOnBar();
            }
        }
        private void FormControllers_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // KeyPreview lets the form see F1 before the focused control, which opens the
                // controller topic of the help file.
                Help.ShowHelp(this, Globals.HelpFile, "add_controller.htm");
            }
        }
    }
}
