/*
 * Opens the window on a list file named after the program in the user's application data folder.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace iAppStarter
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            string listPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), BuildInfo.ProgramName + ".xml");
            Application.Run(new MainForm(listPath));
        }
    }
}
