/*
 * Keeps a 9 by 9 board of Lopta cells and runs the game rules on it: clicks select a ball or move
 * it, a move follows a shortest free path found by a breadth-first wave search, and each placement
 * or move is checked for balls to clear. Clearing works as straight lines of five or more, or,
 * when Configuration.AllDirection is set, as connected groups of nine or more. All drawing goes
 * into frmMain.imgBuffer through each Lopta's Crtanje_Nacrtaj and reaches the screen through
 * NacrtajBafer. Shared state is the board, the selection, lastmove and a running count of empty
 * cells, which Dodaj, Ukloni and Resetuj keep in step with the board. Results leave through the
 * AddScore, EndTurn and EndGame events.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Lines
{
    internal class Lopte
    {
        /// <summary>
        /// Board size in cells. Dodaj's row-major scan splits a flat index with idx % width and idx
        /// / width, so it relies on these values.
        /// </summary>
        private const int width = 9;
        private const int height = 9;

        /// <summary>
        /// Pixel geometry: cell (i, j) has its top-left corner at (left + i*step, top + j*step), so
        /// cell (2, 4) sits at (43, 83). Klik inverts this mapping, and every blit covers 17 by 17
        /// pixels, inside the 20-pixel step.
        /// </summary>
        private static int left = 3;
        private static int top = 3;
        private static int step = 20;

        internal delegate void OnAddScore(int points);
        internal delegate void OnEndGame();
        internal delegate void OnEndTurn();

        /// <summary>
        /// These are invoked directly by Dodaj, Pomeri and Skrati with no null check, so a handler
        /// must be subscribed before any of them can fire.
        /// </summary>
        internal event OnEndGame EndGame;
        internal event OnEndTurn EndTurn;
        internal event OnAddScore AddScore;

        /// <summary>
        /// Each Lopta is created once in the constructor with fixed screen coordinates; later code
        /// only changes its Boja.
        /// </summary>
        private Lopta[,] matrix;                // Matrica staticnih lopti width x height
        /// <summary>
        /// It can also point at an empty cell, when Klik lands on an empty cell with no ball
        /// selected; Selektovana then returns null.
        /// </summary>
        private Point selected;                 // Da li je neka lopta selektovana (-1 - nije selektovana)
        /// <summary>
        /// Set only by a successful Pomeri; the parameterless Skrati reads it.
        /// </summary>
        private Point lastmove;                 // Na kom je mestu igrac poslednji put vrsio promenu
        /// <summary>
        /// Pomeri's animation pumps messages with Application.DoEvents, so Klik can run while a
        /// move is still in progress; this flag makes Klik return at once.
        /// </summary>
        private bool isMoving;                  // Sprecava novu akciju dok je stara u toku
        /// <summary>
        /// Must equal the number of Prazno cells: Dodaj decrements it, Ukloni increments it,
        /// Resetuj restores 81, and Pomeri moves a ball without changing it.
        /// </summary>
        private int numOfEmpty;                 // Ukupan broj praznih polja
        private Timer timerJump;                // Skacuca lopta = selektovana
        /// <summary>
        /// Alternates between 0 and 1 and is passed to Crtanje_Nacrtaj as the frame to draw.
        /// </summary>
        private int jumpFrame;
        private Random random = new Random();
        public Lopte()
        {
            matrix = new Lopta[width, height];
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                {
                    int x, y;
                    // Screen coordinates are computed once here and stay with the cell for its
                    // whole life.
                    LokacijaLopteNaEkranu(i, j, out x, out y);
                    matrix[i, j] = new Lopta(Lopta.Colors.Prazno, x, y);
                }

            // A WinForms timer ticks on the UI thread, so its handler never runs at the same time
            // as Klik or Pomeri; one full jump cycle takes two ticks, 400 ms.
            timerJump = new Timer();
            timerJump.Interval = 200;
            timerJump.Tick += new EventHandler(timerJump_Tick);

            // Leaves every cell empty, no selection and numOfEmpty at 81.
            Resetuj();
        }

        private void Skaci(bool jump)
        {
            if (jump)
            {
                // Each new jump starts from frame 0, so the first tick draws frame 1 and plays the
                // sound.
                jumpFrame = 0;
                timerJump.Enabled = true;
            }
            else
            {
                timerJump.Enabled = false;
                // When the timer stops on frame 1, the ball is redrawn in frame 0 so it does not
                // stay in its raised pose; an empty or missing selection is left alone.
                if (jumpFrame != 0)
                {
                    Lopta sel = Selektovana;

                    if (sel == null) return;

                    Graphics gr = Graphics.FromImage(frmMain.imgBuffer);
                    sel.Crtanje_Nacrtaj(gr, 0);
                    gr.Dispose();

                    frmMain.MainForm.NacrtajBafer(sel.X, sel.Y, 17, 17);
                }
            }
        }

        private void timerJump_Tick(object sender, EventArgs e)
        {
            Lopta sel = Selektovana;
            if (sel != null)
            {
                // Toggles 0, 1, 0, ...; the jump sound plays only on frame 1, once every 400 ms.
                jumpFrame = (jumpFrame + 1) % 2;
                if (jumpFrame == 1) frmMain.MainForm.Sound.Jump();
                Graphics gr = Graphics.FromImage(frmMain.imgBuffer);
                sel.Crtanje_Nacrtaj(gr, jumpFrame);
                gr.Dispose();
                frmMain.MainForm.NacrtajBafer(sel.X, sel.Y, 17, 17);
            }
        }

        public void Resetuj()
        {
            // Only the model is cleared; nothing is redrawn, so callers follow with Crtaj and a
            // blit.
            timerJump.Enabled = false;
            selected = new Point(-1, -1);
            lastmove = new Point(-1, -1);
            for(int i=0; i<width; i++)
                for (int j = 0; j < height; j++)
                {
                    matrix[i, j].Boja = Lopta.Colors.Prazno;
                }

            numOfEmpty = width * height;
        }

        public static void LokacijaLopteNaEkranu(int x, int y, out int nx, out int ny)
        {
            // Pure arithmetic with no range check, so it works for any integers, including
            // off-board ones.
            nx = left + x * step;
            ny = top + y * step;
        }

        public Lopta this[int x, int y]
        {
            get
            {
                // No bounds check of its own; indices outside 0..8 throw IndexOutOfRangeException
                // from the array.
                return matrix[x, y];
            }
        }

        // Dohvatanje selektovane lopte
        public Lopta Selektovana
        {
            get
            {
                // Only X is tested for -1 because selected is always set as a pair.
                if (selected.X != -1 && matrix[selected.X, selected.Y].Boja != Lopta.Colors.Prazno)
                    return matrix[selected.X, selected.Y];
                return null;
            }
        }

        public void Ukloni(int x, int y, Stack<Lopta> stack)
        {
            Lopta tmp = matrix[x, y];
            // Empty cells are skipped, so a cell lying on two cleared lines is counted and pushed
            // only once.
            if (tmp.Boja != Lopta.Colors.Prazno)
            {
                numOfEmpty++;

                Graphics gr = Graphics.FromImage(frmMain.imgBuffer);
                // The removed ball is drawn in frame 3 into the buffer; Skrati shows that image,
                // then erases the cell with frame -1 after a pause.
                tmp.Crtanje_Nacrtaj(gr, 3);
                gr.Dispose();

                tmp.Boja = Lopta.Colors.Prazno;
                // The stack collects the removed cells so Skrati can erase them later in one pass.
                stack.Push(tmp);
            }
        }

        public bool Dodaj(Lopta.Colors color, out Lopta newBall)
        {
            // Next(n) returns 0..n-1, so num lands in 1..n; the modulo turns n into 0 and the next
            // line turns it back, leaving the value unchanged. At least one empty cell is
            // required: with numOfEmpty at 0 the modulo throws DivideByZeroException.
            int num = random.Next(numOfEmpty)+1;
            int idx = -1;

            num %= numOfEmpty;
            if (num == 0) num = numOfEmpty;

            // Row-major scan that counts down on each empty cell and stops at the num-th one.
            // Example: empty cells at flat indices 3, 10 and 40 with num 2 stop at idx 10, which
            // gives x 1, y 1.
            for (int i = 0; i < width * height; i++)
            {
                if (matrix[i % width, i / width].Boja == Lopta.Colors.Prazno)
                    num--;

                if (num == 0)
                {
                    idx = i;
                    break;
                }
            }

            int x = idx % width;
            int y = idx / width;

            Lopta tmp = matrix[x, y];
            tmp.Boja = color;
            numOfEmpty--;
            // Provera da li je 5 lopti u nizu, ukoliko nije i nema praznih polja, igra je gotova
            int points = Skrati(new Point(x, y));
            if (points == 0 && numOfEmpty == 0)
            {
                // The board is full and no line was cleared, so no ball is handed back and the
                // caller gets false.
                EndGame();
                newBall = null;
                return false;
            }

            newBall = tmp;
            return true;
        }

        // Koristi se za load game i u bot-opti za dodavanje random lopti u svakom zavoju
        public bool Dodaj(Lopta.Colors color, int x, int y)
        {
            // Rejects an empty colour, an off-board cell, a full board or an occupied cell. No
            // line check and no drawing happen here, so callers redraw afterwards.
            if (color == Lopta.Colors.Prazno || x < 0 || x >= width || y < 0 || y >= height
                || numOfEmpty == 0 || matrix[x, y].Boja != Lopta.Colors.Prazno)
            {
                // Nezvanican poziv funkcije
                return false;
            }
            matrix[x, y].Boja = color;
            numOfEmpty--;
            return true;
        }

   
        /// <summary>
        /// Free cells are 0 and blocked or off-board cells are 32000; the search writes wave
        /// numbers from 1 up.
        /// </summary>
        enum MaskaState { OK=0, Zauzeto=32000 };
                
        /// <summary>
        /// Off-board cells read as blocked, so the search never indexes outside the array.
        /// Backtracking also never steps off the board, because 32000 never equals any wave number
        /// minus one on an 81-cell board.
        /// </summary>
        private int MaskaOKLocation(int[,] matrix, int x, int y)
        {
            if (x >= width || y >= height || x < 0 || y < 0)
                return (int)MaskaState.Zauzeto;
            return matrix[x, y];
        }
        /// <summary>
        /// Breadth-first wave fill over cells holding OK in the given mask (the parameter shadows
        /// the field). The start gets 1, and each later cell gets its wave when dequeued. On
        /// reaching (x2, y2) it walks back through decreasing wave numbers and pushes each cell
        /// except the start, so popping the stack yields the path from the first step to the
        /// target. It returns false when the queue drains first; either way the mask is left
        /// filled.
        /// </summary>
        private bool MaskaPomeranja(int[,] matrix, Stack<Point> stack, int x1, int y1, int x2, int y2)
        {
            int leftInWave = 0, queuedForNextWave = 0;
            int wave = 1; // Val na kom se nalazi ovaj nivo
            // Marking the start non-zero keeps its neighbours from queuing it again.
            matrix[x1, y1] = wave;
            Queue<Point> queue = new Queue<Point>();
            if (MaskaOKLocation(matrix, x1 + 1, y1) == (int)MaskaState.OK)
            {
                queue.Enqueue(new Point(x1 + 1, y1));
                leftInWave++;
            }
            if (MaskaOKLocation(matrix, x1 - 1, y1) == (int)MaskaState.OK)
            {
                queue.Enqueue(new Point(x1 - 1, y1));
                leftInWave++;
            }
            if (MaskaOKLocation(matrix, x1, y1 + 1) == (int)MaskaState.OK)
            {
                queue.Enqueue(new Point(x1, y1 + 1));
                leftInWave++;
            }
            if (MaskaOKLocation(matrix, x1, y1 - 1) == (int)MaskaState.OK)
            {
                queue.Enqueue(new Point(x1, y1 - 1));
                leftInWave++;
            }

            // The start's neighbours, already queued, will receive wave 2.
            wave++;

            while (queue.Count > 0)
            {
                Point p = queue.Dequeue();
                x1 = p.X;
                y1 = p.Y;
                // A cell gets its wave only when it is dequeued, so it may be queued more than
                // once before that. leftInWave and queuedForNextWave count queued entries,
                // duplicates included.
                matrix[x1, y1] = wave;

                // Da li je lopta dosla do cilja -> ukoliko jeste, vratiti unazad put i obezbediti stack sa svim pozicijama
                if (x1 == x2 && y1 == y2)
                {
                    // Stops on the start cell, which holds 1, so the start itself is never pushed.
                    while (matrix[x1, y1] != 1)
                    {
                        stack.Push(new Point(x1, y1));

                        // Tries up, down, left, then right, and takes the first neighbour whose
                        // wave is one lower. Example: a target at wave 4 pushes the target, steps
                        // to a 3, pushes it, steps to a 2, pushes it, and stops at the 1: three
                        // points for a three-step move.
                        if (MaskaOKLocation(matrix, x1, y1 - 1) == matrix[x1, y1] - 1)
                        {
                            y1--;
                        }
                        else if (MaskaOKLocation(matrix, x1, y1 + 1) == matrix[x1, y1] - 1)
                        {
                            y1++;
                        }
                        else if (MaskaOKLocation(matrix, x1 - 1, y1) == matrix[x1, y1] - 1)
                        {
                            x1--;
                        }
                        else if (MaskaOKLocation(matrix, x1 + 1, y1) == matrix[x1, y1] - 1)
                        {
                            x1++;
                        }
                    }

                    return true;
                }

                if (MaskaOKLocation(matrix, x1 + 1, y1) == (int)MaskaState.OK)
                {
                    queue.Enqueue(new Point(x1 + 1, y1));
                    queuedForNextWave++;
                }
                if (MaskaOKLocation(matrix, x1 - 1, y1) == (int)MaskaState.OK)
                {
                    queue.Enqueue(new Point(x1 - 1, y1));
                    queuedForNextWave++;
                }
                if (MaskaOKLocation(matrix, x1, y1 + 1) == (int)MaskaState.OK)
                {
                    queue.Enqueue(new Point(x1, y1 + 1));
                    queuedForNextWave++;
                }
                if (MaskaOKLocation(matrix, x1, y1 - 1) == (int)MaskaState.OK)
                {
                    queue.Enqueue(new Point(x1, y1 - 1));
                    queuedForNextWave++;
                }

                // Sacekaj dok na nivou svi pomaci nisu odradjeni
                leftInWave--;
                // When the current wave runs out, the next one becomes current.
                if (leftInWave == 0)
                {
                    wave++;
                    leftInWave = queuedForNextWave;
                    queuedForNextWave = 0;
                }
            }

            return false;
        }
        /// <summary>
        /// Moves the ball only when the start holds a ball, the target is empty and a free path
        /// exists, animating one cell per step. It returns true after the move and its line check,
        /// and false otherwise, playing the no-move sound when no path exists.
        /// </summary>
        private bool Pomeri(int x1, int y1, int x2, int y2)
        {
            // Da li je pocetna pozicija zauzeta, a krajnja prazna
            if (matrix[x1, y1].Boja != Lopta.Colors.Prazno && matrix[x2, y2].Boja == Lopta.Colors.Prazno)
            {
                // Maska pokupi u koju se zapisuju trenutna stanja šta je zauzeto i šta ne
                int[,] mask = new int[width, height];
                // Empty cells and the moving ball's own cell are OK; every other ball blocks the
                // path.
                for(int i=0; i<width; i++)
                    for(int j=0; j<height; j++)
                        mask[i, j] = (matrix[i, j].Boja == Lopta.Colors.Prazno || (i == x1 && j == y1)) ?
                            (int)MaskaState.OK : (int)MaskaState.Zauzeto;

                // Stack pokupi sve pomake od poslednjeg do prvog
                Stack<Point> stack = new Stack<Point>();

                if (MaskaPomeranja(mask, stack, x1, y1, x2, y2))  // Ukoliko je put slobodan, samo vratiti listu sa svim pozicijama,
                {                                                   // velicina svakog sledeceg i svim potezima
                    isMoving = true;

                    Point lastPoint = new Point(x1, y1);
                    // The colour is read before the loop because the start cell is emptied on the
                    // first step.
                    Lopta.Colors color = matrix[x1, y1].Boja;

                    Graphics gr = Graphics.FromImage(frmMain.imgBuffer);
                    int interval = (int)Configuration.BallSpeed;

                    while (stack.Count > 0)
                    {
                        Point np = lastPoint;
                        lastPoint = stack.Pop();
                        // The deadline is taken before drawing, so drawing time counts toward the
                        // step interval.
                        int tTime = Environment.TickCount + interval;

                        // The colour moves into the next cell and the previous one is emptied, so
                        // the board holds exactly one copy of the moving ball at every step.
                        matrix[lastPoint.X, lastPoint.Y].Boja = color;
                        matrix[np.X, np.Y].Boja = Lopta.Colors.Prazno;

                        // Erases the old cell with frame -1, draws the new one in frame 0, and
                        // blits both 17 by 17 areas.
                        matrix[np.X, np.Y].Crtanje_Nacrtaj(gr, -1);
                        matrix[lastPoint.X, lastPoint.Y].Crtanje_Nacrtaj(gr, 0);

                        frmMain.MainForm.NacrtajBafer(matrix[np.X, np.Y].X, matrix[np.X, np.Y].Y, 17, 17);
                        frmMain.MainForm.NacrtajBafer(matrix[lastPoint.X, lastPoint.Y].X, matrix[lastPoint.X, lastPoint.Y].Y, 17, 17);

                        // Each step then waits for Configuration.BallSpeed milliseconds while
                        // pumping messages; isMoving keeps Klik out during that wait.
                        frmMain.MainForm.Sound.Move();

                        while (tTime > Environment.TickCount) Application.DoEvents();
                    }

                    gr.Dispose();

                    // Sve je proslo u najboljem redu, kada je moguce pomeranje, postavi novu lokaciju
                    lastmove = new Point(x2, y2);
                    // Ukoliko i nije moguce skracivanje pomeranje, stavljaju se nove lopte
                    if (Skrati() == 0)
                        EndTurn();
                    // isMoving stays true until Skrati and any EndTurn handler have returned.
                    isMoving = false;

                    return true;
                }
                else
                    frmMain.MainForm.Sound.NoMove();
            }

            // Pogresna polja, ukoliko je prazno selektovano ili ciljno polje pomeranja popunjeno
            return false;
        }

        /// <summary>
        /// Checks the cell of the last move; lastmove is (-1, -1) until the first successful
        /// Pomeri, so this must only be called after one.
        /// </summary>
        public int Skrati()
        {
            return Skrati(lastmove);
        }

        /// <summary>
        /// Clears balls linked to the given cell, plays the effects, raises AddScore and returns
        /// the points, or 0 when nothing was cleared. A Šarena ball matches any colour.
        /// </summary>
        public int Skrati(Point lastmove)
        {
            // When the checked ball is itself Šarena, only other Šarena cells match, because every
            // test compares against lastColor or Šarena.
            Lopta.Colors lastColor = matrix[lastmove.X, lastmove.Y].Boja;
            int remove = 0;
            Stack<Lopta> matrixRem = new Stack<Lopta>(30); // Samo da je inicijalizovan

            bool alldir = Configuration.AllDirection;
            if(alldir)
            {
                // true means not yet in the group; false marks a visited group cell.
                bool[,] mask = new bool[width, height];
                for (int i = 0; i < width; ++i)
                    for (int j = 0; j < height; ++j)
                        mask[i, j] = true;

                // track holds the current depth-first path, with the current cell on top.
                Stack<Point> track = new Stack<Point>();
                Point tack = new Point(lastmove.X, lastmove.Y);
                mask[tack.X, tack.Y] = false;
                track.Push(new Point(tack.X, tack.Y));

                int groupSize = 1;

                // Depth-first walk: each pass moves to the first unvisited matching neighbour in
                // the order left, right, up, down, then the four diagonals, and marks, counts and
                // pushes it. With no neighbour left it backs up one cell, and it ends when only
                // the start remains. groupSize then counts every 8-connected matching cell
                // reachable from the start, the start included.
                while (true)
                {
                    bool stepped = true;
                    if (tack.X > 0 && mask[tack.X - 1, tack.Y]
                        && (matrix[tack.X - 1, tack.Y].Boja == lastColor ||
                            matrix[tack.X - 1, tack.Y].Boja == Lopta.Colors.Šarena))
                    {
                        tack.X -= 1;
                    }
                    else if (tack.X < width - 1 && mask[tack.X + 1, tack.Y]
                        && (matrix[tack.X + 1, tack.Y].Boja == lastColor ||
                            matrix[tack.X + 1, tack.Y].Boja == Lopta.Colors.Šarena))
                    {
                        tack.X += 1;
                    }
                    else if (tack.Y > 0 && mask[tack.X, tack.Y - 1]
                        && (matrix[tack.X, tack.Y - 1].Boja == lastColor ||
                            matrix[tack.X, tack.Y - 1].Boja == Lopta.Colors.Šarena))
                    {
                        tack.Y -= 1;
                    }
                    else if (tack.Y < height - 1 && mask[tack.X, tack.Y + 1]
                        && (matrix[tack.X, tack.Y + 1].Boja == lastColor ||
                            matrix[tack.X, tack.Y + 1].Boja == Lopta.Colors.Šarena))
                    {
                        tack.Y += 1;
                    }
                    // Dijagonalni
                    else if (tack.X > 0 && tack.Y > 0 && mask[tack.X - 1, tack.Y - 1]
                        && (matrix[tack.X - 1, tack.Y - 1].Boja == lastColor ||
                            matrix[tack.X - 1, tack.Y - 1].Boja == Lopta.Colors.Šarena))
                    {
                        tack.X -= 1;
                        tack.Y -= 1;
                    }
                    else if (tack.X < width - 1 && tack.Y < height - 1 && mask[tack.X + 1, tack.Y + 1]
                        && (matrix[tack.X + 1, tack.Y + 1].Boja == lastColor ||
                            matrix[tack.X + 1, tack.Y + 1].Boja == Lopta.Colors.Šarena))
                    {
                        tack.X += 1;
                        tack.Y += 1;
                    }
                    else if (tack.X < width - 1 && tack.Y > 0 && mask[tack.X + 1, tack.Y - 1]
                        && (matrix[tack.X + 1, tack.Y - 1].Boja == lastColor ||
                            matrix[tack.X + 1, tack.Y - 1].Boja == Lopta.Colors.Šarena))
                    {
                        tack.X += 1;
                        tack.Y -= 1;
                    }
                    else if (tack.X > 0 && tack.Y < height - 1 && mask[tack.X - 1, tack.Y + 1]
                        && (matrix[tack.X - 1, tack.Y + 1].Boja == lastColor ||
                            matrix[tack.X - 1, tack.Y + 1].Boja == Lopta.Colors.Šarena))
                    {
                        tack.X -= 1;
                        tack.Y += 1;
                    }
                    else
                    {
                        if (track.Count == 1)
                            break;

                        // Pop drops the dead end; Peek reads the new top without removing it, so
                        // it stays on the path.
                        tack = track.Pop();
                        tack = track.Peek();
                        stepped = false;
                    }

                    if (stepped)
                    {
                        mask[tack.X, tack.Y] = false;
                        groupSize++;
                        track.Push(tack);
                    }
                }

                // Groups of 9 or more cells are removed. remove is groupSize - 1 here and gets the
                // start cell added back below.
                if (groupSize >= 9)  // Vec smo nasli niz od 9 lopti u svim pravcima
                {
                    // Remove all
                    for (int i = 0; i < width; i++)
                        for (int j = 0; j < height; j++)
                        {
                            // Visited cells are exactly those with mask false, the start included.
                            if(!mask[i, j])
                                Ukloni(i, j, matrixRem);
                        }
                    remove = groupSize - 1;
                }
                else
                    remove = 0;
            }
            else
            {   // Nizovi gde se broje brojevi, posto nema screen, nema potrebe za memorijom
                // Indices follow a numeric keypad with y growing downward: 4 left, 6 right, 8 up,
                // 2 down, 7 up-left, 9 up-right, 1 down-left, 3 down-right. Each counts matching
                // balls beyond the start cell, and index 0 sums the neighbours to remove.
                int[] remsw = new int[10];

                // All eight counts are taken before any removal, so clearing one axis cannot
                // shorten the count of another.
                int xpom = lastmove.X;
                int ypom = lastmove.Y;
                while ((--xpom) >= 0 && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[4]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((++xpom) < width && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[6]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((--ypom) >= 0 && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[8]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((++ypom) < height && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[2]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((--xpom) >= 0 && (--ypom) >= 0 && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[7]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((++xpom) < width && (--ypom) >= 0 && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[9]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((--xpom) >= 0 && (++ypom) < height && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[1]++;
                xpom = lastmove.X;
                ypom = lastmove.Y;
                while ((++xpom) < width && (++ypom) < height && (matrix[xpom, ypom].Boja == lastColor
                    || matrix[xpom, ypom].Boja == Lopta.Colors.Šarena)) remsw[3]++;


                // An axis qualifies when its two sides plus the start reach 5. Example: 1 to the
                // left and 3 to the right give 4, so x runs from X-1 to X+3.
                if (remsw[4] + remsw[6] >= 4)
                {
                    remsw[0] += remsw[4] + remsw[6];
                    ypom = lastmove.Y;
                    // The span includes the start cell; once one axis has emptied it, Ukloni skips
                    // it on later axes, so it is counted once.
                    for (xpom = lastmove.X - remsw[4]; xpom <= lastmove.X + remsw[6]; xpom++)
                        Ukloni(xpom, ypom, matrixRem);
                }

                if (remsw[2] + remsw[8] >= 4)
                {
                    remsw[0] += remsw[2] + remsw[8];
                    xpom = lastmove.X;
                    for (ypom = lastmove.Y - remsw[8]; ypom <= lastmove.Y + remsw[2]; ypom++)
                        Ukloni(xpom, ypom, matrixRem);
                }

                if (remsw[7] + remsw[3] >= 4)
                {
                    remsw[0] += remsw[7] + remsw[3];
                    // Runs from the up-left end (X - r7, Y - r7) toward the down-right.
                    ypom = lastmove.Y - remsw[7];
                    for (xpom = lastmove.X - remsw[7]; xpom <= lastmove.X + remsw[3]; xpom++, ypom++)
                        Ukloni(xpom, ypom, matrixRem);
                }


                if (remsw[1] + remsw[9] >= 4)
                {
                    remsw[0] += remsw[1] + remsw[9];
                    // Starts at the down-left end (X - r1, Y + r1) and steps right and up.
                    ypom = lastmove.Y + remsw[1];
                    for (xpom = lastmove.X - remsw[1]; xpom <= lastmove.X + remsw[9]; xpom++, ypom--)
                        Ukloni(xpom, ypom, matrixRem);
                }
                // Holds neighbours only; the start is added below.
                remove = remsw[0];
            }

            if (remove > 0)
            {
                // Counts the start cell. Example: two crossing lines of five give remsw[0] 8 and
                // remove 9.
                remove++;

                // Scores receives the raw ball count. The next lines turn the count n into points:
                // in line mode 5+(n-5)(n-4), so 5 balls give 5, 6 give 7 and 9 give 25; in group
                // mode 9+(n-9)(n-8), so 9 give 9 and 10 give 11. A Šarena start ball doubles the
                // result.
                Configuration.Scores += remove;

                // Sabiranje rezultata
                if (alldir)
                    remove = 9 + (remove - 9) * (remove - 8);
                else
                    remove = 5 + (remove - 5) * (remove - 4);

                // Dupli poeni za sarenu loptu
                if (lastColor == Lopta.Colors.Šarena)
                    remove *= 2;

                // Malo pauze da se prikaze lopta pre nestajanja
                int tTime = Environment.TickCount + 250;

                Graphics gr = Graphics.FromImage(frmMain.imgBuffer);

                // Single-digit scores are shifted 5 pixels right of the cell's corner.
                int pointsX = matrix[lastmove.X, lastmove.Y].X + (remove < 10 ? 5 : 0),
                    pointsY = matrix[lastmove.X, lastmove.Y].Y;
                if (Configuration.FlaingScore)
                    new FlaingString('+' + remove.ToString(), new Point(pointsX + frmMain.MainForm.X_correct,
                        pointsY + frmMain.MainForm.Y_correct));

                // Shows the buffer while the removed balls still hold the frame-3 image drawn by
                // Ukloni.
                frmMain.MainForm.NacrtajBafer();

                // The louder sound plays above 16 points in group mode or above 10 in line mode.
                if (remove > (alldir ? 16 : 10))
                    frmMain.MainForm.Sound.Blow2();
                else
                    frmMain.MainForm.Sound.Blow();

                // Obrisi uklonjene lopte iz bafera
                while (matrixRem.Count > 0)
                {
                    // Erases each removed cell into the buffer; the screen does not show this
                    // until the final blit.
                    Lopta tmp = matrixRem.Pop();
                    tmp.Crtanje_Nacrtaj(gr, -1);
                }
                gr.Dispose();

                // Busy-waits without pumping messages until 250 ms after the deadline was taken,
                // so the frame-3 image stays visible for the rest of that time.
                do
                {
                } while (tTime > Environment.TickCount);

                // Dodavanje poena igracu
                AddScore(remove);

                // Iscrtaj bafer
                frmMain.MainForm.NacrtajBafer();
            }
            // 0 means nothing was cleared; Dodaj and Pomeri branch on this.
            return remove;
        }

        /// <summary>
        /// Handles a click at pixel (px, py) on the board: it selects a ball or moves the selected
        /// ball to an empty cell.
        /// </summary>
        public void Klik(int px, int py)
        {
            if (isMoving) return; // Obezbedi da u toku akcije ne moze selektovati novu

            // Integer division maps pixels to cells: px 45 gives (45 - 3) / 20 = 2.
            int x = (px - left) / step;
            int y = (py - top) / step;

            // Klik na vec selektovanu lopticu se ignorise
            if (x == selected.X && y == selected.Y) return;

            // The jump stops before any selection change, so the old ball is redrawn in frame 0.
            Skaci(false);

            // Validan samo ukoliko je u opsegu x,y [0, 9)
            if (!(x >= 0 && x < width && y >= 0 && y < height))
            {
                // A click outside the board drops the selection.
                selected.X = -1;
                selected.Y = -1;
                return;
            }

            if (selected.X != x || selected.Y != y)
            {
                // Nova pozicija se pokazuje
                Point prevPos = new Point(selected.X, selected.Y);
                Lopta prevLopta = Selektovana;

                selected.X = x;
                selected.Y = y;

                // A clicked ball becomes the selection and starts jumping.
                if (Selektovana != null)
                {
                    Skaci(true);
                }
                else if (prevLopta != null)
                {
                    // An empty cell clicked while a ball was selected is a move target. Success
                    // clears the selection and failure keeps the old ball selected; with no
                    // previous ball, selected simply stays on the empty cell.
                    if (Pomeri(prevPos.X, prevPos.Y, selected.X, selected.Y))
                    {
                        selected.X = -1;
                        selected.Y = -1;
                    }
                    else
                    {
                        // Vraca se na staru poziciju (inace se nikako ne mozre vratiti)
                        selected = prevPos;
                        Skaci(true);
                    }
                }
            }
        }

        /// <summary>
        /// Draws every cell in frame 0 into the buffer only; callers blit it with NacrtajBafer.
        /// </summary>
        public void Crtaj()
        {
            Graphics gr = Graphics.FromImage(frmMain.imgBuffer);
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                {
                    matrix[i, j].Crtanje_Nacrtaj(gr, 0);
                }
            gr.Dispose();
        }
    }
}
