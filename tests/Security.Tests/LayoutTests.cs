/*
 * Constructs the main window and each dialog on one prepared project and checks every form for a
 * title, and each child control for a non-empty size inside its parent, a caption if it is a
 * button or group box, and no overlap with an earlier sibling. Faults go into one list, so a
 * single run reports every broken window through the final Assert.Empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	public class LayoutTests
	{
		public LayoutTests()
		{
			// xUnit creates a new instance for each test, so Init runs before every test method.
			Globals.Init();
		}

		/// <summary>
		/// Every window of issue 5 takes its layout from its .resx: constructing it throws when the
		/// resources are not embedded, and a control the .resx leaves out stays empty, unlabelled or
		/// piled on a sibling at 0,0.
		/// </summary>
		[Fact]
		public void EveryWindowHasItsLayout()
		{
			List<string> faults = new List<string>();
			MainForm main = Build(faults, "MainForm", () => new MainForm());
			Project project = main.m_Project;
			project.AddController(0, 0, Globals.RGB_ORDER_RGB);
			Controller controller = project.ControllersMap[0];
			// Two saved frames and i_Animation set to 0 give the dialogs built with animation
			// index 0 an animation to open, all on the main window's own project.
			Animation animation = new Animation(project) { Name = "a", N_Frames = 2, Frame_Duration_us = 40000 };
			animation.SaveBitmap(0, project.FileFrameBitmap);
			animation.SaveBitmap(1, project.FileFrameBitmap);
			project.Animations.Add(animation);
			project.i_Animation = 0;
			ProjectViewManager manager = main.m_ProjectViewManager;

			Build(faults, "FormAddController", () => new FormAddController(project));
			Build(faults, "FormAddLED", () => new FormAddLED(project));
			Build(faults, "FormAddLEDPattern", () => new FormAddLEDPattern(project, manager, new Point(1, 1), controller, (Channel)controller.Channels[0]));
			Build(faults, "FormAnimExport", () => new FormAnimExport(project, 0));
			Build(faults, "FormAnimationLevels", () => new FormAnimationLevels(project, 0, 0));
			Build(faults, "FormAnimationMove", () => new FormAnimationMove(project, 0));
			Build(faults, "FormAnimationPreview", () => new FormAnimationPreview(project, manager, 0));
			Build(faults, "FormControllers", () => new FormControllers(project, manager));
			Build(faults, "FormServicePassword", () => new FormServicePassword(main));
			Build(faults, "FormEffects", () => new FormEffects(project, 0));
			Build(faults, "FormEffectsBitmap", () => new FormEffectsBitmap(project, 0));
			Build(faults, "FormEffectsColorChange", () => new FormEffectsColorChange(project, 0));
			Build(faults, "FormEffectsFade", () => new FormEffectsFade(project, 0));
			Build(faults, "FormEffectsFlash", () => new FormEffectsFlash(project, 0));
			Build(faults, "FormEffectsMerge", () => new FormEffectsMerge(project, 0));
			Build(faults, "FormEffectsPixels", () => new FormEffectsPixels(project, 0));
			Build(faults, "FormEffectsRainbow", () => new FormEffectsRainbow(project, 0));
			Build(faults, "FormEffectsText", () => new FormEffectsText(project, 0));
			Build(faults, "FormEffectsVideo", () => new FormEffectsVideo(project, 0));
			Assert.Empty(faults);
		}

		/// <summary>
		/// A construction exception is recorded with its type and message and yields null, so one
		/// broken form does not stop the rest from being built and checked.
		/// </summary>
		private static T Build<T>(List<string> faults, string name, Func<T> create) where T : Form
		{
			T form = null;
			try
			{
				form = create();
			}
			catch (Exception e)
			{
				faults.Add(name + ": " + e.GetType().Name + " " + e.Message);
				return null;
			}
			if (form.Text == "")
			{
				faults.Add(name + ": no title");
			}
			Check(faults, name, form);
			return form;
		}

		private static void Check(List<string> faults, string name, Control parent)
		{
			// Child bounds are in the parent's client coordinates, so the allowed area starts at
			// 0,0; a 100-wide control at x=600 in a 640-wide client ends at 700 and is reported.
			Rectangle area = new Rectangle(Point.Empty, parent.ClientSize);
			List<Control> placed = new List<Control>();
			foreach (Control c in parent.Controls)
			{
				string where = name + "." + c.Name;
				if (c.Width <= 0 || c.Height <= 0 || !area.Contains(c.Bounds))
				{
					faults.Add(where + ": bounds " + c.Bounds + " outside " + area);
				}
				if ((c is ButtonBase || c is GroupBox) && c.Text == "")
				{
					faults.Add(where + ": no text");
				}
				// Each control is compared only with siblings placed before it, so a clashing pair
				// is reported once, under the later control: two buttons both at 0,0 give a single
				// entry for the second.
				foreach (Control other in placed)
				{
					if (c.Bounds.IntersectsWith(other.Bounds))
					{
						faults.Add(where + ": overlaps " + other.Name);
					}
				}
				placed.Add(c);
				// Only group boxes and panels are searched further, against their own client area,
				// with the path extended as in MainForm.Group.OK.
				if (c is GroupBox || c is Panel)
				{
					Check(faults, where, c);
				}
			}
		}
	}
}
