/*
 * Tracks a selection square on a 9 by 9 grid and draws it as a 20-pixel outline around the screen
 * point that Lopte.LokacijaLopteNaEkranu gives for its cell. An arrow-key move repaints the old
 * outline in grey, draws the new one in black and restarts a 5-second timer. When that timer fires
 * it stops and raises NeedHide, and Vidljiva reports whether it is still running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lines
{
    class Selekcija
    {

        private int x;
        private int y;
        private System.Windows.Forms.Timer timerHide;
       
        private Point screenLocation;

        internal delegate void OnNeedHide();
        internal event OnNeedHide NeedHide;

        internal int EkranX
        {
            get
            {
                return this.screenLocation.X;
            }
        }

        internal int EkranY
        {
            get
            {
                return this.screenLocation.Y;
            }
        }

        /// <summary>
        /// The timer is created stopped, so Vidljiva is false until the first key move; x and y
        /// start at 0.
        /// </summary>
        internal Selekcija()
        {
            this.timerHide = new System.Windows.Forms.Timer();
            this.timerHide.Interval = 5000;
            this.timerHide.Tick += new EventHandler(timerHide_Tick);

            int screenX;
            int screenY;

            Lopte.LokacijaLopteNaEkranu(this.x, this.y, out screenX, out screenY);
            this.screenLocation = new Point(screenX, screenY);

        }
        internal bool Vidljiva
        {
            get
            {
                return this.timerHide.Enabled;
            }
        }

        /// <summary>
        /// With show false the outline is drawn in grey, which paints over the old one;
        /// screenLocation is refreshed on every call, so EkranX and EkranY follow the last drawn
        /// cell.
        /// </summary>
        internal void Crtanje_Nacrtaj(Graphics graphics, bool show)
        {
            Pen pen = new Pen(show ? Color.Black : Color.FromArgb(138, 135, 137));
            int screenX;
            int screenY;
            Lopte.LokacijaLopteNaEkranu(this.x, this.y, out screenX, out screenY);
            this.screenLocation.X = screenX;
            this.screenLocation.Y = screenY;

            // A cell point of (40,60) gives a box from (38,58) to (58,78).
            graphics.DrawRectangle(pen, new Rectangle(screenX - 2, screenY - 2, 20, 20));
            pen.Dispose();
        }

        /// <summary>
        /// Sets the cell without drawing or restarting the timer; values outside 0..8 return false
        /// and change nothing.
        /// </summary>
        internal bool Pomeri(int nx, int ny)
        {

            
            if (nx >= 0 && nx < 9 && ny >= 0 && ny < 9)
            {
                this.x = nx;
                this.y = ny;
                return true;
            }
            return false;

        }

        internal bool Pomeri(System.Windows.Forms.Keys e,Graphics graphics)
        {

            int nx = this.x;
            int ny = this.y;

            // Arrows wrap: Left from 0 gives 8, Right from 8 gives 0, and Up and Down work the
            // same way; other keys change nothing, so nothing is drawn and false is returned.
            switch (e)
            {
                case Keys.Left:
                    nx = this.x > 0 ? this.x - 1 : 8;
                    break;
                case Keys.Right:
                    nx = this.x < 8 ? this.x + 1 : 0;
                    break;
                case Keys.Down:
                    ny = this.y < 8 ? this.y + 1 : 0;
                    break;
                case Keys.Up:
                    ny = this.y > 0 ? this.y - 1 : 8;
                    break;

                default:
                    break;
            }
            //     Brisanje prethodne pozicije
            if (nx != x || ny != y)
            {
                // Turning Enabled off and back on restarts the 5-second countdown from zero on
                // each move.
                this.timerHide.Enabled = false;
                this.timerHide.Enabled = true;
                Crtanje_Nacrtaj(graphics, false);
                
                //     Crtanje nove pozicije
                this.x = nx;
                this.y = ny;
                Crtanje_Nacrtaj(graphics, true);

                return true;
            }

            return false;

        }

        void timerHide_Tick(object sender, EventArgs e)
        {
            this.timerHide.Enabled = false;
            if (this.NeedHide != null)
            {
                NeedHide();
            }
        }
    }
}
