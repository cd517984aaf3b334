using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Lines
{
    /// <summary>
    /// Keeps a second copy of the game from running beside the first, since both would share
    /// sets.xml and the save file. The running copy's process id is kept in the file "instance"
    /// in GamePath until the game ends.
    /// </summary>
    internal class OneInstance
    {
        private string fileName = Configuration.GamePath + "\\instance";

        internal OneInstance(Form form)
        {
            int current = Process.GetCurrentProcess().Id;
            int running;
            // A file left by a copy that has ended is ignored, so a crash does not lock the game.
            if (File.Exists(fileName) && Int32.TryParse(File.ReadAllText(fileName), out running)
                && running != current && IsRunning(running))
            {
                Environment.Exit(0);
            }

            File.WriteAllText(fileName, current.ToString());
            Application.ApplicationExit += new EventHandler(application_Exit);
        }

        private static bool IsRunning(int id)
        {
            try
            {
                return !Process.GetProcessById(id).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private void application_Exit(object sender, EventArgs e)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }
    }
}
