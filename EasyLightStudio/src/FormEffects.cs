/*
 * Shows the effect choices as a large-icon list whose item index, icon index and effect number are
 * the same. Exec then opens the settings dialog of the chosen effect for the given project and
 * position. A double-click or Return records the selected index and closes with OK, while Escape
 * closes without OK. Exec returns false when the choice is cancelled, and otherwise the chosen
 * dialog's own Exec result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyLightStudio
{
	public partial class FormEffects : System.Windows.Forms.Form
	{

		private Project m_Project;
		/// <summary>
		/// Passed unchanged to whichever effect dialog Exec opens.
		/// </summary>
		private int m_Position;

		/// <summary>
		/// Index of the chosen list item; it stays 0 until a selection is confirmed and is read
		/// only after an OK result.
		/// </summary>
		private int m_SelectedEffect;

		public FormEffects(Project project, int position)
		{
			InitializeComponent();

			m_Project = project;
			m_Position = position;

			ImageList largeAnimationIcons = new ImageList();
			// The order of the Images.Add calls fixes the icon indices 0 to 9 that the items below
			// use.
			largeAnimationIcons.ImageSize = new Size(64, 64);

			largeAnimationIcons.Images.Add(Resource.effect_photo_icon);
			largeAnimationIcons.Images.Add(Resource.effect_flash_icon);
			largeAnimationIcons.Images.Add(Resource.effect_fade_icon);
			largeAnimationIcons.Images.Add(Resource.effect_video_icon);			
			largeAnimationIcons.Images.Add(Resource.effect_text_icon);
			largeAnimationIcons.Images.Add(Resource.effect_pixel_icon);
			largeAnimationIcons.Images.Add(Resource.effect_colorchange_icon);
			largeAnimationIcons.Images.Add(Resource.effect_rainbow_icon);
			largeAnimationIcons.Images.Add(Resource.effect_merge_icon);
			largeAnimationIcons.Images.Add(Resource.effect_fixed_icon);

			EffectsList.LargeImageList = largeAnimationIcons;
			ListViewItem item1 = new ListViewItem();

			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM1"), 0);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM2"), 1);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM3"), 2);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM4"), 3);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM5"), 4);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM6"), 5);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM7"), 6);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM8"), 7);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM9"), 8);
			EffectsList.Items.Add(item1);
			item1 = new ListViewItem(L.s("FORM_ANIM_ANIM10"), 9);
			EffectsList.Items.Add(item1);

			this.Icon = Resource.logo;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape with no modifier closes the list without setting DialogResult, so ShowDialog
			// returns Cancel and Exec stops.
			if(Control.ModifierKeys == Keys.None && keyData == Keys.Escape)
			{
				this.Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void EffectsList_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on empty space, or Return with nothing selected, does nothing.
			if (EffectsList.SelectedItems.Count < 1)
			{
				return;
			}

			ListViewItem item = EffectsList.SelectedItems[0];

			m_SelectedEffect = item.Index;

			this.DialogResult = DialogResult.OK;
			Close();
		}

		public bool Exec()
		{
			if( ShowDialog() != DialogResult.OK)
			{
				return false;
			}

			// Each branch below maps a list index to its dialog; an index with no branch falls
			// through to false.
			if(m_SelectedEffect == 0) // photo
			{
				FormEffectsBitmap fef = new FormEffectsBitmap(m_Project, m_Position);
				return fef.Exec();
			}

			if(m_SelectedEffect == 1) // flash
			{
				FormEffectsFlash fef = new FormEffectsFlash(m_Project, m_Position);
				return fef.Exec();
			}

			if(m_SelectedEffect == 2) // fade
			{
				FormEffectsFade fef = new FormEffectsFade(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 3) // video
			{
				FormEffectsVideo fef = new FormEffectsVideo(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 4) // text
			{
				FormEffectsText fef = new FormEffectsText(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 5) // pixel chase
			{
				FormEffectsPixels fef = new FormEffectsPixels(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 6) // color change
			{
				FormEffectsColorChange fef = new FormEffectsColorChange(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 7) // rainbow
			{
				FormEffectsRainbow fef = new FormEffectsRainbow(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 8) // merge
			{
				FormEffectsMerge fef = new FormEffectsMerge(m_Project, m_Position);
				return fef.Exec();			
			}

			if(m_SelectedEffect == 9) // fixed
			{
				FormEffectsFixed fef = new FormEffectsFixed(m_Project, m_Position);
				return fef.Exec();			
			}

			return false;
		}

		private void EffectsList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Return reuses the double-click path, so both keys confirm a choice the same way.
				EffectsList_DoubleClick(sender, e);
			}
		}

		private void FormEffects_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            if (e.KeyCode == Keys.F1)
                Help.ShowHelp(this, Globals.HelpFile, "animation_menu.htm#add_anim");
		}

	}
}
