/*
 * Drives the main window, the controllers dialog and the layout view through their own event
 * handlers, found by name with reflection, and then checks the project, the window title and the
 * files those handlers write. A handler that opens a modal window blocks inside that window's
 * message loop. OnNextModal therefore has to be armed before the handler runs: its timer ticks
 * inside that loop and answers the window. An answer can arm OnNextModal again to handle a second
 * window that opens after the first one closes. The constructor resets the static Globals, because
 * every test shares them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The main window's jobs, run through its own handlers. A modal window that a handler
	/// opens (a question or a dialog) is answered by a timer, as a user would answer it.
	/// </summary>
	public class MainFormTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this reset runs before every test.
		/// </summary>
		public MainFormTests()
		{
			Globals.Init();
			Globals.IsCommandLineFile = false;
			Globals.Preferences.ProjectViewFrame = false;
		}

		internal static void Run(object target, string handler, object args = null)
		{
			// GetMethod also finds private handlers. The handler gets a null sender and the given
			// args, or EventArgs.Empty when none are given, which matches the (object, EventArgs)
			// handler shape.
			target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
				.Invoke(target, new object[] { null, args ?? EventArgs.Empty });
		}

		internal static void OnNextModal(Action<Form> answer)
		{
			// A Windows Forms timer ticks only while a message loop is pumping. Here that is the
			// loop of the modal window the handler opens, so the answer runs on the UI thread
			// while the handler waits.
			Timer timer = new Timer { Interval = 20 };
			timer.Tick += (s, e) =>
			{
				// Ticks that find no modal window return and keep polling. Once a window is found,
				// the timer stops, so each call answers exactly one window.
				Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (modal == null) return;
				timer.Stop();
				answer(modal);
			};
			timer.Start();
		}

		/// <summary>
		/// Setting DialogResult on a modal form closes it and makes ShowDialog return that value.
		/// </summary>
		internal static void Yes(Form f) { f.DialogResult = DialogResult.Yes; }

		/// <summary>
		/// This needs the form to have an AcceptButton; clicking it runs the form's own OK path
		/// rather than only setting a result.
		/// </summary>
		internal static void Ok(Form f) { f.AcceptButton.PerformClick(); }

		private static Animation Solid(Project project, string name, Color colour, int n_frames, int frame_us)
		{
			// The duration is computed in long, so a large frame count times the frame length does
			// not overflow int.
			Animation animation = new Animation(project) { Name = name, Frame_Duration_us = frame_us, N_Frames = n_frames, Duration_us = (long)n_frames * frame_us };
			DirectBitmap frame = new DirectBitmap(project.Width, project.Height, false);
			frame.SetBackgroundColor(colour);
			for (int i = 0; i < n_frames; i++)
				animation.SaveBitmap(i, frame);
			return animation;
		}

		private static string TempFile(string name)
		{
			// Each call makes a new GUID-named folder, so separate tests, and runs, never share a
			// project or its compiled packs.
			string dir = Path.Combine(Path.GetTempPath(), "els-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, name);
		}

		[Fact]
		public void FileGivenOnCommandLineOpensAtStart()
		{
			Project project = new Project();
			// This builds a 5×2 project with one controller at address 4 and one animation, saves
			// it, and then opens it as if it had been named on the command line.
			project.CreateNew(5, 2, false);
			project.AddController(0, 4, Globals.RGB_ORDER_RGB);
			project.Animations.Add(Solid(project, "one", Color.Red, 2, 40000));
			project.FileName = TempFile("show.ELSP");
			project.Save();

			Globals.IsCommandLineFile = true;
			Globals.CommandLineFile = project.FileName;
			MainForm form = new MainForm();

			// Opening the command-line file clears the flag, so a later window does not open the
			// file again.
			Assert.False(Globals.IsCommandLineFile);
			Assert.Equal((5, 1), (form.m_Project.Width, form.m_Project.Animations.Count));
			Assert.True(form.m_Project.ControllersMap.ContainsKey(4));
			Assert.Contains(project.FileName + " - " + L.s("WORD_DEMO_LABEL"), form.Text);

			// A file that is not a project is refused once; File > Open then asks for another.
			Globals.IsCommandLineFile = true;
			Globals.CommandLineFile = Path.ChangeExtension(project.FileName, ".txt");
			// Ok answers the single message that refuses the .txt file.
			OnNextModal(Ok);
			new MainForm();
			Assert.False(Globals.IsCommandLineFile);
		}

		[Fact]
		public void AnUnsavedProjectStaysWhenItsSaveAsIsCancelled()
		{
			MainForm form = new MainForm();
			form.m_Project.IsToSave = true;
			FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
			// Yes agrees to save on the closing question. The nested answer then cancels the Save
			// As window that follows, and a cancelled save must keep the window open.
			OnNextModal(f => { Yes(f); OnNextModal(d => d.DialogResult = DialogResult.Cancel); });
			// The exact parameter types select this (object, FormClosingEventArgs) handler rather
			// than Form's protected OnClosing(CancelEventArgs).
			typeof(MainForm).GetMethod("OnClosing", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(FormClosingEventArgs) }, null)
				.Invoke(form, new object[] { form, closing });
			Assert.True(closing.Cancel);
		}

		[Fact]
		public void NewProjectIsSavedAndOpensAgain()
		{
			MainForm form = new MainForm();
			// Accepting the new-project dialog unchanged gives the start size from Preferences,
			// which the next assertion checks.
			OnNextModal(Ok);
			Run(form, "MenuFileNew_Click");
			Assert.Equal(Globals.Preferences.ProjectStartSize, new Size(form.m_Project.Width, form.m_Project.Height));
			Assert.Contains("noname*", form.Text);

			form.m_Project.AddController(1, 6, Globals.RGB_ORDER_GRB);
			// This puts an LED at (1,1) on controller 6, channel 3. After the save and reopen, it
			// must be the first LED of that channel.
			form.m_Project.AddLEDByAddress(1, 1, 6, 3, false);
			form.m_Project.FileName = TempFile("new.ELSP");
			Run(form, "MenuFileSave_Click");
			Assert.False(form.m_Project.IsToSave);

			Globals.IsCommandLineFile = true;
			Globals.CommandLineFile = form.m_Project.FileName;
			Project opened = new MainForm().m_Project;
			Assert.Equal(new Point(1, 1), ((Channel)opened.ControllersMap[6].Channels[3]).LEDs[0]);
		}

		[Fact]
		public void ControllerAndLEDsAreAddedFromTheLayoutView()
		{
			MainForm form = new MainForm();
			// The dialog is given the window's own project and view manager, so the controller it
			// adds lands in form.m_Project.
			FormControllers controllers = new FormControllers(form.m_Project, form.m_ProjectViewManager);
			OnNextModal(Ok);
			Run(controllers, "ButtonAdd_Click");
			Controller controller = form.m_Project.ControllersMap[0];

			ProjectViewManager view = form.m_ProjectViewManager;
			// The view's private rectangle and zoom are read so that grid cells can be turned into
			// screen points.
			Rectangle rect = (Rectangle)typeof(ProjectViewManager).GetField("m_ProjectViewRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
			double zoom = (double)typeof(ProjectViewManager).GetField("m_ZoomFactor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
			// Each cell maps to its centre pixel. For example, with zoom 10 and a rectangle at
			// (0,0), cell (2,3) gives the point (25,35).
			Func<int, int, MouseButtons, MouseEventArgs> at = (x, y, b) => new MouseEventArgs(b, 1, rect.X + (int)((x + 0.5) * zoom), rect.Y + (int)((y + 0.5) * zoom), 0);

			// A right click at cell (2,3) places the context menu there. The dialog answer then
			// picks the first controller and the second channel, which is why the LEDs are
			// expected on Channels[1].
			view.OnMouseDown(null, at(2, 3, MouseButtons.Right));
			OnNextModal(f =>
			{
				((ListView)f.Controls.Find("ControllerList", true)[0]).Items[0].Selected = true;
				((ListView)f.Controls.Find("ChannelList", true)[0]).Items[1].Selected = true;
				Ok(f);
			});
			Run(view, "ContextMenuAddLED_Click");
			view.OnMouseDown(null, at(3, 3, MouseButtons.Left));
			view.OnMouseDown(null, at(3, 4, MouseButtons.Left));

			Assert.Equal(new object[] { new Point(2, 3), new Point(3, 3), new Point(3, 4) }, ((Channel)controller.Channels[1]).LEDs.ToArray());
			Assert.Equal(3, controller.nLEDs);
		}

		[Fact]
		public void CompileWritesOnePackPerControllerBlackedOutInDemo()
		{
			MainForm form = new MainForm();
			Project project = form.m_Project;
			project.CreateNew(4, 2, false);
			project.AddController(0, 0, Globals.RGB_ORDER_RGB);
			project.AddLEDByAddress(3, 1, 0, 2, false);
			project.Animations.Add(Solid(project, "white", Color.White, 17, 1000000));
			project.FileName = TempFile("show.ELSP");

			// Address 0 names the pack SIGI-0000. ChangeExtension turns show.ELSP into
			// show.SIGI-0000.pack beside the project.
			Run(form, "MenuProjectCompile_Click");

			byte[] pack = File.ReadAllBytes(Path.ChangeExtension(project.FileName, "SIGI-0000.pack"));
			// The pack holds one block of 11776 bytes per frame, so 17 frames of 1 s give 17
			// blocks.
			Assert.Equal(17 * 11776, pack.Length);
			// This reads five Int32 values in frame 9's block. The first three equal the frame
			// count, that frame's index and the frame length in µs.
			Assert.Equal(new[] { 17, 9, 1000000, 0, 12 }, new[] { 0, 4, 8, 28, 32 }.Select(o => BitConverter.ToInt32(pack, 9 * 11776 + o)));
			// Demo mode: after 10 s of show, frames are black until 15 s, then lit again.
			Func<int, byte> led = k => pack[k * 11776 + 44 + 2 * 3];
			// The same byte is read in each frame's block: frames 0 and 9 are 255, frames 10 to 15
			// are 0, and frame 16 is 255 again.
			Assert.Equal(new byte[] { 255, 255, 0, 0, 0, 0, 0, 0, 255 }, new[] { 0, 9, 10, 11, 12, 13, 14, 15, 16 }.Select(led));
		}

		[Fact]
		public void AnimationsAreMovedClonedRenamedAndRemoved()
		{
			MainForm form = new MainForm();
			Project project = form.m_Project;
			project.Animations.Add(Solid(project, "a", Color.Red, 1, 40000));
			project.Animations.Add(Solid(project, "b", Color.Blue, 2, 40000));
			// Index 1 makes "b" the current animation, so the commands below act on it.
			project.i_Animation = 1;
			// Shown with the animation list focused, as a user has it: the list is refilled after
			// each command and must select the animation the command left current.
			form.Show();
			form.Controls.Find("AnimTreeView", true)[0].Focus();
			Func<string> names = () => string.Join(",", project.Animations.Cast<Animation>().Select(a => a.Name));

			OnNextModal(Yes);
			Run(form, "AnimMenuMoveUp_Click");
			// Moving up takes "b" from index 1 to 0, and it stays current.
			Assert.Equal(("b,a", 0), (names(), project.i_Animation));

			OnNextModal(Yes);
			Run(form, "AnimMenuClone_Click");
			// The clone is inserted right after "b" and becomes current at index 1.
			Assert.Equal(("b,b,a", 1), (names(), project.i_Animation));
			DirectBitmap frame = new DirectBitmap(project.Width, project.Height, false);
			((Animation)project.Animations[1]).LoadBitmap(1, frame);
			Assert.Equal(Color.Blue.ToArgb(), frame.GetPixel(0, 0).ToArgb());

			OnNextModal(f => { f.Controls.Find("TextBoxName", true)[0].Text = "copy"; Ok(f); });
			Run(form, "AnimMenuRename_Click");
			Assert.Equal("b,copy,a", names());

			OnNextModal(Yes);
			Run(form, "AnimMenuMoveDown_Click");
			// Moving "copy" down takes it from index 1 to 2.
			Assert.Equal(("b,a,copy", 2), (names(), project.i_Animation));

			// Removing one that is not the last, and a new project in place of animations: Mono's
			// tree selects nodes of the old list while it is cleared.
			TreeView tree = form.Controls.Find("AnimTreeView", true).Cast<TreeView>().Single();
			// Node 1 is "a". Removing it leaves "b,copy", with index 1 still current.
			tree.SelectedNode = tree.Nodes[1];
			OnNextModal(Yes);
			Run(form, "AnimMenuRemove_Click");
			Assert.Equal(("b,copy", 1), (names(), project.i_Animation));
			Assert.Equal(2, tree.Nodes.Count);

			// No drops the unsaved changes, then Ok accepts the new-project dialog. Both the list
			// and the tree must end up empty.
			OnNextModal(f => { f.DialogResult = DialogResult.No; OnNextModal(Ok); });
			Run(form, "MenuFileNew_Click");
			Assert.Equal((0, 0), (project.Animations.Count, tree.Nodes.Count));
		}
	}
}
