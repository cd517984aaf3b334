using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lines
{
    /// <summary>
    /// Text that rises from a point of the main window (client coordinates) for a short while and
    /// is then erased from the buffer. It runs on its own timer, so the caller keeps no reference.
    /// </summary>
    internal class FlaingString
    {
        private const int steps = 10;
        private const int rise = 2;

        private string text;
        private Point location;
        private Size size;
        private int step;
        private Font font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        internal FlaingString(string text, Point location)
        {
            this.text = text;
            this.location = location;

            Graphics graphics = frmMain.MainForm.CreateGraphics();
            SizeF textSize = graphics.MeasureString(text, font);
            graphics.Dispose();
            // The ink reaches the measured edge itself, and the outline one pixel more on each side.
            this.size = new Size((int)Math.Ceiling(textSize.Width) + 3, (int)Math.Ceiling(textSize.Height) + 3);

            timer.Interval = 60;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Puts back what lies under the text; NacrtajBafer takes buffer coordinates.
            frmMain.MainForm.NacrtajBafer(location.X - 1 - frmMain.MainForm.X_correct,
                location.Y - 1 - frmMain.MainForm.Y_correct, size.Width, size.Height);

            if (++step > steps)
            {
                timer.Enabled = false;
                timer.Dispose();
                font.Dispose();
                return;
            }

            location.Y -= rise;

            SolidBrush svetloPlava = new SolidBrush(Color.FromArgb(230, 230, 230));
            SolidBrush tamnoPlava = new SolidBrush(Color.FromArgb(0, 128, 128));
            Graphics graphics = frmMain.MainForm.CreateGraphics();

            // Dark copies offset by one pixel outline the light text, as in NacrtajSkor.
            graphics.DrawString(text, font, tamnoPlava, location.X + 1, location.Y + 1);
            graphics.DrawString(text, font, tamnoPlava, location.X - 1, location.Y + 1);
            graphics.DrawString(text, font, tamnoPlava, location.X + 1, location.Y - 1);
            graphics.DrawString(text, font, tamnoPlava, location.X - 1, location.Y - 1);
            graphics.DrawString(text, font, svetloPlava, location.X, location.Y);

            graphics.Dispose();
            svetloPlava.Dispose();
            tamnoPlava.Dispose();
        }
    }
}
