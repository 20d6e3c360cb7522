/*
 * A modal dialog where the user picks a controller and then one of its channels to receive a new
 * LED. The constructor fills the controller list from the project. Selecting a controller rebuilds
 * the channel list and clears any earlier channel choice. OK closes with DialogResult.OK only when
 * both are chosen and the channel is not full, so callers read SelectedController and
 * SelectedChannel after that result.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace EasyLightStudio
{
    public partial class FormAddLED : Form
    {
        private Project m_Project;

        /// <summary>
        /// Public fields the caller reads after the dialog returns OK; both stay null until the
        /// user selects items.
        /// </summary>
        public Controller SelectedController;
        public Channel SelectedChannel;

        public FormAddLED(Project project)
        {
            InitializeComponent();
            m_Project = project;

            ColumnHeader columnHeader1 = new ColumnHeader();
            columnHeader1.Text = L.s("WORD_Controllers");
            columnHeader1.Name = "col1";
            columnHeader1.Width = 150;
            ControllerList.Columns.Add(columnHeader1);
            // i holds the count once, and ElementAt(j) walks the dictionary's values in
            // enumeration order on each pass.
            for (int i = m_Project.ControllersMap.Count, j = 0; j < i; j++)
            {
                Controller c = m_Project.ControllersMap.Values.ElementAt(j);
                ListViewItem li = new ListViewItem(c.Name);
                li.Tag = c;
                ControllerList.Items.Add(li);
                ControllerList.Items[j].Selected = false;
            }

            ColumnHeader columnHeader2 = new ColumnHeader();
            columnHeader2.Text = L.s("WORD_Channels");
            columnHeader2.Name = "col1";
            columnHeader2.Width = 150;
            ChannelList.Columns.Add(columnHeader2);
            this.Icon = Resource.logo;
        }

        private void ControllerList_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Resets the requested width to the current one and cancels the change, so the user
            // cannot resize the columns.
            e.NewWidth = ControllerList.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        private void ChannelList_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            e.NewWidth = ChannelList.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (SelectedController == null)
            {
                MessageBox.Show(L.s("FORM_ADDLED_MSG1"), L.s("WORD_Error"));
                return;
            }
            if (SelectedChannel == null)
            {
                MessageBox.Show(L.s("FORM_ADDLED_MSG2"), L.s("WORD_Error"));
                return;
            }
            // Equality test: a channel whose LED count equals MaxLength is rejected as full.
            if (SelectedChannel.LEDs.Count == SelectedChannel.MaxLength)
            {
                MessageBox.Show(L.s("FORM_ADDLED_MSG3"), L.s("WORD_Error"));
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void ControllerList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // ItemSelectionChanged also fires on deselection; e.IsSelected filters those events
            // out, so the previous choice stays until a new item is selected.
            if (e.IsSelected && ControllerList.SelectedItems.Count > 0)
            {
                ListViewItem li = ControllerList.SelectedItems[0];

                SelectedController = (Controller)li.Tag;
                
                ChannelList.Items.Clear();
                for (int i = SelectedController.Channels.Count, j = 0; j < i; j++)
                {
                   Channel c = ((Channel)SelectedController.Channels[j]);
                    // Each row shows the channel label, its current LED count and MaxLength,
                    // filled into the localized template.
                    string channelName =  String.Format(L.s ("FORM_ADDLED_MSG4"),
                        c.Label.ToString (),
                        c.LEDs.Count.ToString(),
                        c.MaxLength.ToString()
                        );

                    ListViewItem li2 = new ListViewItem(channelName);
                    li2.Tag = c;
                    ChannelList.Items.Add(li2);
                    ChannelList.Items[j].Selected = false;
                }
                // Cleared because the channel list was just rebuilt for another controller, so a
                // channel from the previous controller must not be kept.
                SelectedChannel = null;
            }
        }

        private void ChannelList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected && ChannelList.SelectedItems.Count > 0)
            {
                ListViewItem li = ChannelList.SelectedItems[0];

                SelectedChannel = (Channel)li.Tag;
            }
        }

        private void FormAddLED_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 works while any child control has focus because KeyPreview is enabled in the
            // designer.
            if (e.KeyCode == Keys.F1) Help.ShowHelp(this, Globals.HelpFile, "add_led.htm");
        }

    }
}
