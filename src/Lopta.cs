/*
 * Represents one ball cell at fixed pixel coordinates with a colour that can change, and draws
 * itself from a shared sprite sheet or erases itself by repainting the background.
 */
using System;
using System.Drawing;

namespace Lines {
    class Lopta {
        #region Atributi

        private Colors color;
        private int x;
        private int y;

        #endregion

        #region Konstruktor

        internal Lopta(Colors color, int x, int y) {
            this.color = color;
            this.x = x;
            this.y = y;
        }

        #endregion

        #region Svojstva

        internal Colors Boja {
            get { return color; }
            set { color = value; }
        }

        #endregion

        #region Publicna svojstva

        internal void Crtanje_Nacrtaj(Graphics graphics, Int32 frame) {
            if (frame >= 0) {
                if (color != Colors.Prazno) {
                    // Sprite cells are 17x17: the colour picks the column and the frame the row,
                    // so Crvena (6) at frame 2 copies the rectangle at 102, 34.
                    graphics.DrawImage(frmMain.imgBalls, x, y, new Rectangle((Int32)color * 17, frame * 17, 17, 17), GraphicsUnit.Pixel);
                }
            } else {
                // A negative frame erases the cell by copying the same 17x17 area from the
                // background image.
                graphics.DrawImage(frmMain.imgBackground, x, y, new Rectangle(x, y, 17, 17), GraphicsUnit.Pixel);
            }
        }

        internal int X {
            get { return x; }
        }

        internal int Y {
            get { return y; }
        }

        #endregion

        #region Struktre

        /// <summary>
        /// Prazno, -1, marks an empty cell and is not drawn; 0..7 are sprite columns.
        /// </summary>
        internal enum Colors {
            Prazno = -1,
            Zuta = 0,
            Zelena = 1,
            Plava = 2,
            SvetloPlava = 3,
            Bela = 4,
            Crna = 5,
            Crvena = 6,
            Šarena = 7
        }

        #endregion
    }
}
