/*
 * Starts the application: initializes globals, sets demo mode from the USB key check, records a
 * command-line file, then runs MainForm.
 */
using System;
using System.Windows.Forms;

namespace EasyLightStudio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Globals.Init runs first, before any other Globals member is read.
            Globals.Init();
            
            if (!Globals.USB_Key.Check())
            {
                Globals.IsDemo = true;
            }
			else
			{
				Globals.IsDemo = false;
			}
      				
			// Only the first argument is used, and only if it names an existing file.
			if(args.Length > 0 && System.IO.File.Exists(args[0]))
			{
				Globals.IsCommandLineFile = true;
				Globals.CommandLineFile = args[0];
			}			
			
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
