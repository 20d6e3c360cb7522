/*
 * Compiles small projects through the main window's handlers, then sends the packs over TCP to
 * controller processes on loopback addresses, or to SMART devices that are files in the folder
 * named by EASYLIGHT_SMART_DIR. The received bytes are then compared with the pack files. The
 * local Run differs from MainFormTests.Run: one timer stays live for the whole handler, answers
 * every message box with Yes, records its text, and hands any other modal window to a callback.
 * Compiled builds and compiles a project with one LED per address. Select picks the
 * controller-tree node whose Tag holds an address, before a send or configure handler runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using EasyLightStudio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// Compiling and sending packs through the main window's handlers, to network controller
	/// stand-ins (processes on 127.0.0.x) and to SMART devices (files of the SmartUSB stand-in).
	/// </summary>
	public class NetworkTests
	{
		public NetworkTests()
		{
			// Globals is static, so it is reset for each new test instance.
			Globals.Init();
			Globals.IsCommandLineFile = false;
		}

		/// <summary>
		/// Runs a handler; message boxes are answered Yes and their texts returned, other modal
		/// windows go to answer at every tick until they close.
		/// </summary>
		private static List<string> Run(MainForm form, string handler, Action<Form> answer = null)
		{
			// Texts are collected in order, so callers read the final outcome with Last().
			List<string> texts = new List<string>();
			Timer timer = new Timer { Interval = 20 };
			timer.Tick += (s, e) =>
			{
				// A window whose DialogResult is already set is closing, so filtering on None
				// stops the next tick from picking it again.
				Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.DialogResult == DialogResult.None);
				if (modal == null) return;
				// A private msgbox_text field marks the program's own message box. Any other
				// window goes to answer, so callers that pass no answer must expect message boxes
				// only.
				FieldInfo text = modal.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text == null)
				{
					answer(modal);
					return;
				}
				texts.Add((string)text.GetValue(modal));
				modal.DialogResult = DialogResult.Yes;
			};
			timer.Start();
			MainFormTests.Run(form, handler);
			// Windows that open after the handler returns are no longer answered.
			timer.Stop();
			return texts;
		}

		private static MainForm Compiled(bool smart, params int[] addresses)
		{
			MainForm form = new MainForm();
			Project project = form.m_Project;
			project.CreateNew(4, 2, smart);
			foreach (int a in addresses)
			{
				// For network packs, the first argument alternates with the address: 2 gives 0 and
				// 5 gives 1. The LED's x is a % 4, so addresses 2 and 5 light (2,1) and (1,1), and
				// their packs differ.
				project.AddController(smart ? 5 : a % 2, a, Globals.RGB_ORDER_GRB);
				project.AddLEDByAddress(a % 4, 1, a, 0, false);
			}
			Animation animation = new Animation(project) { Name = "a", Frame_Duration_us = 40000, N_Frames = 2, Duration_us = 80000 };
			DirectBitmap frame = new DirectBitmap(4, 2, false);
			// The two frames get different colours, so the two frame blocks of a pack differ.
			frame.SetBackgroundColor(Color.FromArgb(10, 20, 30));
			animation.SaveBitmap(0, frame);
			frame.SetBackgroundColor(Color.FromArgb(40, 50, 60));
			animation.SaveBitmap(1, frame);
			project.Animations.Add(animation);
			string dir = Path.Combine(Path.GetTempPath(), "els-net-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			project.FileName = Path.Combine(dir, "show.ELSP");
			MainFormTests.Run(form, "MenuProjectCompile_Click");
			return form;
		}

		private static TreeView Tree(MainForm form)
		{
			return (TreeView)form.Controls.Find("ControllerTreeView", true)[0];
		}

		private static void Select(MainForm form, int address)
		{
			TreeView tree = Tree(form);
			// First throws if no node carries that address, and the cast needs each Tag to be a
			// boxed int.
			tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => (int)n.Tag == address);
		}

		private static byte[] Pack(MainForm form, int address)
		{
			// The pack path is the project path with its extension replaced by the controller name
			// plus ".pack".
			return File.ReadAllBytes(Path.ChangeExtension(form.m_Project.FileName, Controller.NameOf(address) + ".pack"));
		}

		[Fact]
		public void PacksOfControllersAtTwoAndFiveReachTheirNetworkControllers()
		{
			MainForm form = Compiled(false, 2, 5);
			// Two frames give two blocks of 11776 bytes.
			Assert.Equal(2 * 11776, Pack(form, 2).Length);
			Assert.NotEqual(Pack(form, 2), Pack(form, 5));

			string dir = Path.GetDirectoryName(form.m_Project.FileName);
			string standIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetControllerStandIn.exe");
			Dictionary<int, string> ips = new Dictionary<int, string> { { 2, "127.0.0.102" }, { 5, "127.0.0.105" } };
			List<Process> controllers = new List<Process>();
			try
			{
				foreach (KeyValuePair<int, string> ip in ips)
				{
					// Each process serves one loopback address and writes what it receives as
					// "<ip>.prog" into the project folder.
					Process p = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", standIn, ip.Value, dir)) { UseShellExecute = false, RedirectStandardOutput = true });
					controllers.Add(p);
					// Waiting for the first output line means the process is already listening
					// before any send starts.
					p.StandardOutput.ReadLine(); // listening
					// The controller and its tree node are registered by hand, so no scan is
					// needed.
					form.m_Project.NetworkControllers.Add(ip.Key, new NetController(ip.Key) { IP = ip.Value });
					Tree(form).Nodes.Add(new TreeNode(Controller.NameOf(ip.Key)) { Tag = ip.Key });
				}
				Func<int, string> received = a => Path.Combine(dir, ips[a] + ".prog");

				Select(form, 5);
				Assert.Equal(L.s("PROG_OK"), Run(form, "MenuNetworkSendPack_Click").Last());
				Assert.Equal(Pack(form, 5), File.ReadAllBytes(received(5)));
				// Send Pack reaches only the selected address 5.
				Assert.False(File.Exists(received(2)));

				// Deleting the file first means the send-all check sees a new write.
				File.Delete(received(5));
				Run(form, "MenuNetworkSendPacksAll_Click");
				Assert.Equal(Pack(form, 2), File.ReadAllBytes(received(2)));
				Assert.Equal(Pack(form, 5), File.ReadAllBytes(received(5)));
			}
			finally
			{
				// The processes are killed even when an assertion fails, so they do not keep the
				// addresses bound.
				controllers.ForEach(p => p.Kill());
			}
		}

		[Fact]
		public void AControllerThatResetsTheUploadLeavesNoProgressDialog()
		{
			// The controller reads the PROG header and resets the connection.
			TcpListener listener = new TcpListener(IPAddress.Parse("127.0.0.110"), 3500);
			// The listener starts before the send, so the connection is not refused.
			listener.Start();
			System.Threading.Thread controller = new System.Threading.Thread(() =>
			{
				TcpClient client = listener.AcceptTcpClient();
				client.GetStream().Read(new byte[64], 0, 64);
				// A zero linger time makes Close reset the connection instead of ending it
				// normally, so the sender's write fails.
				client.Client.LingerState = new LingerOption(true, 0);
				client.Client.Close();
			});
			controller.Start();
			FormProgress progress = new FormProgress();
			using (FileStream file = new FileStream(Path.GetTempFileName(), FileMode.Open))
				Assert.ThrowsAny<IOException>(() => new Comm().SendProgram("127.0.0.110", file, 1, 512, 0, "SIGI-0110", progress));
			controller.Join();
			listener.Stop();
			// The progress window must be disposed even though the send threw.
			Assert.True(progress.IsDisposed);
		}

		[Fact]
		public void ScanFindsControllerByItsHostName()
		{
			// Needs the hosts entry "127.0.0.2 SIGI-0001" (README).
			MainForm form = new MainForm();
			form.m_Project.AddController(0, 1, Globals.RGB_ORDER_RGB);
			// Entry 9 has no IP. After the scan, one network controller remains, and it carries
			// the resolved IP.
			form.m_Project.NetworkControllers.Add(9, new NetController(9));
			// Closed once the scan, started when the dialog shows, has listed the controller.
			Run(form, "MenuNetworkScan_Click", f => { if (((ListBox)f.Controls.Find("ListResults", true)[0]).Items.Count > 0) f.CancelButton.PerformClick(); });
			Assert.Equal("127.0.0.2", form.m_Project.NetworkControllers.Values.Single().IP);
			Assert.Equal(("SIGI-0001", 1), (Tree(form).Nodes[0].Text, (int)Tree(form).Nodes[0].Tag));
		}

		[Fact]
		public void ConfigureOpensTheControllersPageInTheBrowser()
		{
			// xdg-open (xdg-utils) hands the URL to the program that BROWSER names.
			string dir = Path.Combine(Path.GetTempPath(), "els-browser-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string browser = Path.Combine(dir, "browser"), opened = Path.Combine(dir, "url");
			// The script writes its first argument, the URL, into the url file.
			File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > \"" + opened + "\"\n");
			Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();
			// The handler starts xdg-open as a child process, so it inherits BROWSER from this
			// process.
			Environment.SetEnvironmentVariable("BROWSER", browser);
			try
			{
				MainForm form = new MainForm();
				form.m_Project.NetworkControllers.Add(1, new NetController(1) { IP = "127.0.0.2" });
				Tree(form).Nodes.Add(new TreeNode(Controller.NameOf(1)) { Tag = 1 });
				Select(form, 1);
				Run(form, "MenuNetworkConfig_Click");
				// The browser runs asynchronously, so this polls for up to 100 × 50 ms, which is 5
				// s.
				for (int i = 0; i < 100 && !File.Exists(opened); i++)
					System.Threading.Thread.Sleep(50);
				Assert.Equal("http://127.0.0.2", File.ReadAllText(opened).Trim());
			}
			finally
			{
				// BROWSER is cleared so that later tests do not inherit it.
				Environment.SetEnvironmentVariable("BROWSER", null);
			}
		}

		[Fact]
		public void SmartPackReachesTheDeviceAndAFailedBlockReportsKO()
		{
			MainForm form = Compiled(true, 3);
			// Each device is a file named after its address, in the same folder as the packs.
			string devices = Path.GetDirectoryName(form.m_Project.FileName), device = Path.Combine(devices, "3");
			Environment.SetEnvironmentVariable("EASYLIGHT_SMART_DIR", devices);
			try
			{
				// An empty file counts as a plugged-in device that the scan lists under address 3.
				File.WriteAllBytes(device, new byte[0]);
				Run(form, "MenuNetworkScan_Click");
				Select(form, 3);
				Assert.Equal(L.s("PROG_OK"), Run(form, "MenuNetworkSendPacksAll_Click").Last());
				Assert.Equal(Pack(form, 3), File.ReadAllBytes(device));
				// A SMART pack is 16384 bytes, while two frames for a network controller take
				// 23552.
				Assert.Equal(16384, Pack(form, 3).Length);

				File.WriteAllBytes(device, new byte[0]);
				Assert.Equal(L.s("PROG_OK"), Run(form, "MenuNetworkSendPack_Click").Last());
				Assert.Equal(Pack(form, 3), File.ReadAllBytes(device));

				// Unplugged after the scan: SendData fails.
				File.Delete(device);
				Assert.Equal(L.s("PROG_KO"), Run(form, "MenuNetworkSendPack_Click").Last());
				Assert.Equal(L.s("PROG_KO"), Run(form, "MenuNetworkSendPacksAll_Click").Last());

				// Configure gives the device a new address; the tree is scanned again.
				File.WriteAllBytes(device, new byte[0]);
				// The configure dialog is given address 7 and accepted. The device file then
				// appears as "7", and the tree is rebuilt from a new scan.
				Run(form, "MenuNetworkConfig_Click", f => { f.Controls.Find("TextBoxAddress", true)[0].Text = "7"; f.AcceptButton.PerformClick(); });
				Assert.True(File.Exists(Path.Combine(devices, "7")));
				Assert.Equal(new object[] { 7 }, Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Tag));

				// A scan that finds no device leaves no controller selected.
				Assert.NotEqual(IntPtr.Zero, Tree(form).Handle); // Mono selects only in a tree that has its handle
				Select(form, 7);
				File.Delete(Path.Combine(devices, "7"));
				Run(form, "MenuNetworkScan_Click");
				// -1 is the value the project reports when no controller is selected.
				Assert.Equal(-1, form.m_Project.SelectedControllerAddress);
			}
			finally
			{
				Environment.SetEnvironmentVariable("EASYLIGHT_SMART_DIR", null);
			}
		}
	}
}
