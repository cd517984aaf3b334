using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lines
{
    /// <summary>
    /// Starts the game as Program does, in a folder of its own holding a copy of the program
    /// with its shipped sets.xml and sounds, and plays it through the window's own mouse and key handlers.
    /// </summary>
    static class Game
    {
        static readonly string shipped = Path.GetDirectoryName(typeof(frmMain).Assembly.Location);
        static Timer answerTimer;
        static frmMain current;

        /// <summary>
        /// What the player answers to the dialogs that the game opens; the registration prompt
        /// is always answered by playing on.
        /// </summary>
        internal static Func<Form, bool> Answer;

        /// <summary>A folder of the program of its own, which becomes GamePath.</summary>
        internal static string Install()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lines-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Sounds"));
            foreach (string pattern in new[] { "Lines.exe*", "System.*.dll", "*.so", "sets.xml", "Sounds/*.wav" })
                foreach (string f in Directory.GetFiles(shipped, pattern))
                    File.Copy(f, Path.Combine(dir, f.Substring(shipped.Length + 1)));
            Configuration.GamePath = dir;
            return dir;
        }

        internal static frmMain Start(string save = null)
        {
            string dir = Install();
            if (save != null)
                File.Copy(save, Path.Combine(dir, "save"));
            Answer = null;
            if (answerTimer == null)
            {
                answerTimer = new Timer();
                answerTimer.Interval = 50;
                answerTimer.Tick += delegate
                {
                    Form[] forms = new Form[Application.OpenForms.Count];
                    ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                    foreach (Form form in forms)
                    {
                        if (!form.Visible || !form.Modal) continue;
                        if (form is frmRegistration) form.Close();
                        else if (Answer != null && Answer(form)) break;
                    }
                };
            }
            answerTimer.Enabled = true;
            // The previous game's window is gone: its timers stop with it.
            if (current != null)
                foreach (object owner in new object[] { current, Get(current, "selekcija"), current.Balls })
                    foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                        if (field.FieldType == typeof(Timer))
                            ((Timer)field.GetValue(owner)).Enabled = false;
            current = new frmMain();
            return current;
        }

        /// <summary>Pumps messages for the given time.</summary>
        internal static void Wait(int milliseconds)
        {
            int end = Environment.TickCount + milliseconds;
            while (Environment.TickCount < end)
                Application.DoEvents();
        }

        internal static object Get(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        internal static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        internal static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null,
                Array.ConvertAll(args, a => a.GetType()), null).Invoke(target, args);
        }

        /// <summary>A tap of the stylus at a point of the main window.</summary>
        internal static void Tap(frmMain form, int x, int y)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Call(form, "OnMouseDown", e);
            Call(form, "OnMouseUp", e);
        }

        /// <summary>A tap on board cell (x, y).</summary>
        internal static void TapCell(frmMain form, int x, int y)
        {
            int px, py;
            Lopte.LokacijaLopteNaEkranu(x, y, out px, out py);
            Tap(form, px + 8, py + 8);
        }

        internal static void Key(frmMain form, Keys key)
        {
            Call(form, "OnKeyDown", new KeyEventArgs(key));
        }

        /// <summary>Puts balls of one colour on the board, on "x,y" cells.</summary>
        internal static void Lay(frmMain form, Lopta.Colors color, params string[] cells)
        {
            foreach (string cell in cells)
            {
                string[] xy = cell.Split(',');
                Assert.True(form.Balls.Dodaj(color, int.Parse(xy[0]), int.Parse(xy[1])));
            }
        }

        internal static int Count(frmMain form)
        {
            int n = 0;
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 9; y++)
                    if (form.Balls[x, y].Boja != Lopta.Colors.Prazno) n++;
            return n;
        }

        /// <summary>The board's colours, cell by cell.</summary>
        internal static string Cells(frmMain form)
        {
            string cells = "";
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 9; y++)
                    cells += form.Balls[x, y].Boja + " ";
            return cells;
        }

        internal static Lopta[] Queue(frmMain form)
        {
            return (Lopta[])Get(form, "queue");
        }
    }
}
