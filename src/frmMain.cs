/*
 * Runs a Lines-style ball game on a Windows CE form, drawing everything into a 240x240 off-screen
 * bitmap that is copied to the screen whole or in clipped rectangles. Mouse, key and focus events
 * go to the Lopte board through Klik, and the three side buttons start a game, open options or
 * quit. When the board raises EndTurn, RedIsprazni moves queued colours onto the board and refills
 * the four-slot queue. AddScore and EndGame update the score bar and top score. The board, queue
 * and score are saved to an 89-byte file on close or on a two-minute timer, and that file is read
 * back at startup.
 */
namespace Lines
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.WindowsCE.Forms;
    using System.Threading;


    /// <summary>
    /// Main form that owns the board, the colour queue, the score, and the shared image buffer that
    /// other classes reach through the static MainForm and images.
    /// </summary>
    internal class frmMain : Form
    {
        internal static System.Drawing.Image imgBackground = Resorces.imgBackground;
        internal static System.Drawing.Image imgBalls = Resorces.imgBalls;
        internal static System.Drawing.Image imgButtons = Resorces.imgButtons;
        internal static System.Drawing.Image imgScore = Resorces.imgScore;
        /// <summary>
        /// Shared 240x240 off-screen surface; every drawing method paints here first and
        /// NacrtajBafer copies it to the form.
        /// </summary>
        internal static System.Drawing.Image imgBuffer = null;
        internal static frmMain MainForm = null;
        private const int queueCount = 4;
        private OneInstance instance;
        private Selekcija selekcija;
        private Lopte balls;
        private int x_correct;
        private int y_correct;
        private bool newGame;
        /// <summary>
        /// Records which side button went down in MouseDown so that MouseUp can act on it; Ništa
        /// means no button action.
        /// </summary>
        private Buttons buttonMouseDown;
        /// <summary>
        /// Number of balls the last RedIsprazni call actually placed; it also serves as the next
        /// write index into appireBalls.
        /// </summary>
        private int appireBallsCount;
        private bool appireBallsOn;
        private int score;
        private Sound sound;
        private System.Windows.Forms.Timer saveTimer;
        private System.Windows.Forms.Timer regTimer;
        private System.ComponentModel.IContainer components;
        private PictureBox pButtom;
        private InputPanel inputBox;
        /// <summary>
        /// Four upcoming colours laid out as a 2x2 grid in the top right corner of the buffer.
        /// </summary>
        private Lopta[] queue = new Lopta[queueCount];

        private enum Buttons
        {
            Ništa,
            Nova,
            Opcije,
            Izlaz
        }

        internal int Y_correct
        {
            get { return this.y_correct; }
        }

        internal int X_correct
        {
            get { return this.x_correct; }
        }

        internal Sound Sound
        {
            get { return this.sound; }
            set { this.sound = value; }
        }

        internal Lopte Balls
        {
            get { return this.balls; }
            set { this.balls = value; }
        }

        private Random random = new Random();
        private Lopta[] appireBalls = new Lopta[queueCount];
        /// <summary>
        /// Countdown for the registration timer: while above zero the next prompt waits 90 s, and
        /// once it reaches zero it waits 4 s.
        /// </summary>
        private int regCount = 2;

        internal frmMain()
        {
            // Configuration must be loaded before the ball image and the timers are chosen below,
            // because both read its values.
            this.instance = new OneInstance(this);
            Configuration.Load();

            if (!Configuration.ColorBalls)
                imgBalls = Resorces.imgMonoBalls;

            this.InitializeComponent();

            // On screens wider than 240 pixels the bottom picture strip is hidden.
            if (Screen.PrimaryScreen.Bounds.Width > 240)
                this.pButtom.Visible = false;

            selekcija = new Selekcija();
            selekcija.NeedHide +=new Selekcija.OnNeedHide(selekcija_NeedHide);
            saveTimer = new System.Windows.Forms.Timer();
            saveTimer.Interval = 120000;
            saveTimer.Enabled = Configuration.AutoSave;
            saveTimer.Tick += new EventHandler(saveTimer_Tick);

            regTimer = new System.Windows.Forms.Timer();
            regTimer.Interval = 1000;
            // The registration prompt first fires after 1 s, and only when the stored state is not
            // Register.
            regTimer.Enabled = (Configuration.Registrated == Configuration.RegistratedResult.Register) ? false : true;
            regTimer.Tick += new EventHandler(regTimer_Tick);
            
            imgBuffer = new Bitmap(240, 240, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            
            MainForm = this;
            
            // Queue slots start with the Prazno colour; NovaIgra or LoadGame fills them before
            // anything is drawn.
            queue[0] = new Lopta(Lopta.Colors.Prazno, 192, 8);
            queue[1] = new Lopta(Lopta.Colors.Prazno, 215, 8);
            queue[2] = new Lopta(Lopta.Colors.Prazno, 192, 31);
            queue[3] = new Lopta(Lopta.Colors.Prazno, 215, 31);
            
            balls = new Lopte();
            balls.AddScore += new Lopte.OnAddScore(balls_AddScore);
            balls.EndTurn += new Lopte.OnEndTurn(balls_EndTurn);
            balls.EndGame += new Lopte.OnEndGame(balls_EndGame);

            // Sound has to exist before the next step, because both LoadGame and NovaIgra set
            // sound.Turned.
            sound = new Sound();
            
            // If no valid save file exists, a new game is set up; otherwise the loaded state is
            // only drawn into the buffer and reaches the screen on the next paint.
            if (!this.LoadGame())
                this.NovaIgra();
            else
                NacrtajSve();
        }

        /// <summary>
        /// Erases the selection marker by redrawing it with false, on a temporary screen Graphics.
        /// </summary>
        private void selekcija_NeedHide()
        {
            Graphics graphics = this.CreateGraphics();
            selekcija.Crtanje_Nacrtaj(graphics, false);
            graphics.Dispose();
        }


        /// <summary>
        /// The timer is stopped while the modal dialog is open so that ticks cannot stack up. With
        /// regCount starting at 2, prompts come after 1 s, then 90 s, then 90 s, then every 4 s
        /// while the state is still not Register.
        /// </summary>
        private void regTimer_Tick(object sender, EventArgs e)
        {
            this.regTimer.Enabled = false;

            if (Configuration.Registrated != Configuration.RegistratedResult.Register)
            {
                frmRegistration frmReg = new frmRegistration();
                frmReg.ShowDialog();

                // When the dialog asks to close the app, game and settings are saved before
                // Application.Exit.
                if (frmReg.CloseApp)
                {
                    this.Save();

                    this.Enabled = true;

                    Application.Exit();
                }

                frmReg.Dispose();
            }
            if (regCount == 0)
                regTimer.Interval = 4000;
            else
            {
                regTimer.Interval = 90000;
                regCount--;
            }

            regTimer.Enabled = (Configuration.Registrated == Configuration.RegistratedResult.Register) ? false : true;
        }

        private void saveTimer_Tick(object sender, EventArgs e)
        {
            this.SaveGame();
        }

        /// <summary>
        /// Repaints only the invalidated clip rectangle, copied from the buffer.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.NacrtajBafer(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height);
        }

        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            Graphics graphics = this.CreateGraphics();
            switch (e.KeyCode)
            {
                case Keys.Space:
                case Keys.Return:
                    this.balls.Klik(this.selekcija.EkranX, this.selekcija.EkranY);
                    break;

                case Keys.N:
                    // Key shortcuts press the button, then send a release at 240,240. That point
                    // lies outside the buffer, so the board click is off-board.
                    buttonMouseDown = Buttons.Nova;
                    frmMain_MouseUp(null, new MouseEventArgs(MouseButtons.None, 0, 240, 240, 0));
                    break;

                case Keys.O:
                    buttonMouseDown = Buttons.Opcije;
                    frmMain_MouseUp(null, new MouseEventArgs(MouseButtons.None, 0, 240, 240, 0));
                    break;

                case Keys.I:
                    buttonMouseDown = Buttons.Izlaz;
                    frmMain_MouseUp(null, new MouseEventArgs(MouseButtons.None, 0, 240, 240, 0));
                    break;

                default:
                    this.selekcija.Pomeri(e.KeyCode, graphics);
                    break;
            }
            graphics.Dispose();

        }

        /// <summary>
        /// Coordinates are made relative to the buffer. The buttons sit in the column x 192..232
        /// and in three 15-pixel rows starting at y 189, 205 and 221. A hit draws that button's
        /// pressed image, taken from a 44x11 slice of imgButtons at offset 0, 44 or 88, and copies
        /// only that rectangle to the screen.
        /// </summary>
        private void frmMain_MouseDown(object sender, MouseEventArgs e)
        {
            int x = e.X - this.X_correct;
            int y = e.Y - this.Y_correct;

            if (x >= 192 && x <= 232)
            {
                Graphics gi = Graphics.FromImage(imgBuffer);

                if (y >= 189 && y <= 203)
                {
                    this.buttonMouseDown = Buttons.Nova;
                    gi.DrawImage(imgButtons, 191, 191, new Rectangle(0,0,44,11), GraphicsUnit.Pixel);
                    this.NacrtajBafer(191, 191, 44, 11);
                }
                else if (y >= 205 && y <= 219)
                {
                    this.buttonMouseDown = Buttons.Opcije;
                    gi.DrawImage(imgButtons, 191, 206, new Rectangle(44,0,44,11), GraphicsUnit.Pixel);
                    this.NacrtajBafer(191, 206, 44, 11);
                }
                else if (y >= 221 && y <= 235)
                {
                    this.buttonMouseDown = Buttons.Izlaz;
                    gi.DrawImage(imgButtons, 191, 222, new Rectangle(88,0,44,11), GraphicsUnit.Pixel);
                    this.NacrtajBafer(191, 222, 44, 11);
                }
                else
                {
                    this.buttonMouseDown = Buttons.Ništa;
                }
                gi.Dispose();
            }
            else
                this.buttonMouseDown = Buttons.Ništa;
        }

        /// <summary>
        /// Every release is passed to the board first, so a click on a cell works whatever button
        /// state is recorded. The side button action runs afterwards.
        /// </summary>
        private void frmMain_MouseUp(object sender, MouseEventArgs e)
        {
            this.balls.Klik(e.X - this.X_correct, e.Y - this.Y_correct);

            if (this.buttonMouseDown != Buttons.Ništa)
            {
                switch (this.buttonMouseDown)
                {
                    case Buttons.Nova:
                        // While newGame is true no turn has finished yet, so restarting needs no
                        // confirmation.
                        if (this.newGame)
                        {
                            this.CheckTopScore();
                            this.NovaIgra();
                            this.NacrtajBafer();
                        }
                        else
                        {
                            if (MessageBox.Show(Resorces.msgSure_EN, Resorces.msgNewGame_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                this.CheckTopScore();
                                this.NovaIgra();
                            }
                        }

                        this.NacrtajBafer();
                        break;

                    case Buttons.Opcije:


                        // The options dialog is passed newGame, and its flags then decide whether
                        // to restart, redraw, switch sound, or swap the colour and mono ball
                        // images.
                        frmSetting frmOptions = new frmSetting(this.newGame);
                        frmOptions.ShowDialog();                        
                        
                        if (frmOptions.NeedNewGame)
                        {
                            this.NovaIgra();
                        }
                        else if (frmOptions.NeedRedraw)
                        {
                            this.NacrtajSve();
                        }

                        if (frmOptions.SoundChanged)
                        {
                            this.Sound.Turned = Configuration.Sound;
                        }
                        
                        if (frmOptions.BallColorChanged)
                        {
                            if (Configuration.ColorBalls)
                                imgBalls = Resorces.imgBalls;
                            else
                                imgBalls = Resorces.imgMonoBalls;

                            NacrtajSve();
                        }
                        // Autosave follows the option chosen in the dialog, with no restart
                        // needed.
                        this.saveTimer.Enabled = frmOptions.AutoSave;
                        frmOptions.Dispose();
                        break;

                    case Buttons.Izlaz:
                        // Quitting defaults to the second button (No). On Yes, Close raises
                        // Closing, which saves, and the method returns before the button area
                        // would be repainted.
                        if (MessageBox.Show(Resorces.msgSure_EN, Resorces.msgQuit_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            CheckTopScore();
                            Close();
                            return;
                        }
                        break;
                }

                // Restores the unpressed button area (46x43 at 189,189) from the background once
                // any button action has finished.
                Graphics gi = Graphics.FromImage(imgBuffer);
                gi.DrawImage(imgBackground, 189, 189, new Rectangle(189, 189, 46, 43), GraphicsUnit.Pixel);
                gi.Dispose();
                this.NacrtajBafer(189, 189, 46, 43);
            }
        }

        /// <summary>
        /// Stores the settings, then either writes the current game or removes the save file,
        /// depending on AutoSave.
        /// </summary>
        private void Save()
        {
            Configuration.Save();
            if (Configuration.AutoSave)
                this.SaveGame();
            else
                DeleteSaved();
        }

        private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Save();
        }

        /// <summary>
        /// Reads the save file only when it is exactly 89 bytes: 81 board bytes in x-major order, 4
        /// queue bytes, then 4 score bytes. Any exception makes it return false, and the
        /// constructor then starts a new game.
        /// </summary>
        private bool LoadGame()
        {
            try
            {
                FileInfo fi = new FileInfo(Configuration.GamePath + "\\save");
                if (fi.Exists && fi.Length == 89)
                {
                    this.balls.Resetuj();
                    sound.Turned = Configuration.Sound;
                    this.appireBallsOn = true;
                    // A loaded game counts as already under way, so the next turn-end refill does
                    // not count it as a new game again.
                    this.newGame = false;
                    
                    //Insert code Balls
                    FileStream fs = File.Open(Configuration.GamePath + "\\save", FileMode.Open);
                    for (int x = 0; x < 9; x++)
                    {
                        for (int y = 0; y < 9; y++)
                        {
                            Lopta.Colors boja;
                            // Colours are stored offset by 10, so a stored byte of 13 becomes
                            // colour value 3.
                            boja = (Lopta.Colors)(fs.ReadByte() - 10);
                            this.balls.Dodaj(boja, x, y);
                        }
                    }

                    //Insert code Queue
                    for (int i = 0; i < queueCount; i++)
                    {
                        queue[i].Boja = (Lopta.Colors)(fs.ReadByte() - 10);
                    }

                    //Insert rezultat
                    int shift = 8;

                    // The score is stored low byte first. Bytes 0x2C, 0x01, 0, 0 rebuild as
                    // ((0<<8|0)<<8|0x01)<<8|0x2C = 300.
                    int one = fs.ReadByte();
                    int two = fs.ReadByte();
                    int three = fs.ReadByte();
                    int four = fs.ReadByte();

                    this.score = four;
                    this.score <<= shift;
                    this.score |= three;
                    this.score <<= shift;
                    this.score |= two;
                    this.score <<= shift;
                    this.score |= one;
                    
                    fs.Close();
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the same 89-byte layout that LoadGame expects. A game where no turn has finished
        /// is not kept, and its file is deleted instead.
        /// </summary>
        private void SaveGame()
        {
            if (!newGame)
            {
                FileStream fs = File.Create(Configuration.GamePath + "\\save");
                
                //insert code balls &queue
                for (int x = 0; x < 9; x++)
                {
                    for (int y = 0; y < 9; y++)
                    {
                        int boja = (int)balls[x, y].Boja + 10;
                        fs.WriteByte((byte)boja);
                    }
                }
                
                for (int i = 0; i < queueCount; i++)
                {
                    int boja = (int)queue[i].Boja + 10;
                    fs.WriteByte((byte)boja);
                }

                //insert score
                int result = score;
                int maska = 255;
                int shift = 8;
                byte one = (byte)(result & maska);
                result >>= shift;
                byte two = (byte)(result & maska);
                result >>= shift;
                byte three = (byte)(result & maska);
                result >>= shift;
                byte four = (byte)(result & maska);
                
                fs.WriteByte(one);
                fs.WriteByte(two);
                fs.WriteByte(three);
                fs.WriteByte(four);
                
                fs.Close();
            }
            else
                DeleteSaved();
        }

        private void DeleteSaved()
        {
            if (File.Exists(Configuration.GamePath + "\\save"))
                File.Delete(Configuration.GamePath + "\\save");
        }

        /// <summary>
        /// The queue gets colours 0..6, then five balls are placed (3 then 2) with appear effects
        /// and sound turned off. Each call of RedIsprazni raises Configuration.Games by one while
        /// newGame is true, so the later subtraction of 2 cancels both.
        /// </summary>
        private void NovaIgra()
        {
            this.score = 0;
            this.balls.Resetuj();
            
            for (int i = 0; i < queueCount; i++)
            {
                int boja = random.Next(0, 7);
                this.queue[i].Boja = (Lopta.Colors)boja;
            }

            this.appireBallsOn = false;
            this.sound.Turned = false;
            this.newGame = true;
            RedIsprazni(3);

            // RedIsprazni clears newGame only when appireBallsOn is set, which is off here; the
            // flag is set again anyway before each step.
            this.newGame = true;
            RedIsprazni(2);
            Configuration.Games -= 2;

            // newGame stays true until the first turn-end refill, which then counts the game and
            // clears the flag.
            this.newGame = true;
            sound.Turned = Configuration.Sound;
            this.appireBallsOn = true;

            NacrtajSve();
        }

        /// <summary>
        /// The name dialog appears only when the current score is strictly above the stored best;
        /// the score is stored after the name.
        /// </summary>
        private void CheckTopScore()
        {
            if (Configuration.Score < this.score)
            {
                frmName frmSetName = new frmName();
                frmSetName.ShowDialog();

                Configuration.Name = frmSetName.Ime;
                frmSetName.Dispose();
                Configuration.Score = this.score;
            }
        }

        /// <summary>
        /// The record sound plays only on the addition that first crosses the stored best. With a
        /// best of 100, going from 90 to 110 plays it, and later additions starting from 110 do
        /// not.
        /// </summary>
        private void balls_AddScore(int points)
        {
            this.score += points;
            this.NacrtajSkor(true, false);

            if (this.score - points <= Configuration.Score && this.score > Configuration.Score)
            {
                MainForm.Sound.Record();
            }
        }

        /// <summary>
        /// On No the form closes, and the Closing handler saves or deletes the game as usual.
        /// </summary>
        private void balls_EndGame()
        {
            this.CheckTopScore();
            if (MessageBox.Show(Resorces.msgPlayAgain_EN, Resorces.msgNewGame_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                this.NovaIgra();
                this.NacrtajBafer();
            }
            else
            {
                Close();
            }
        }

        private void balls_EndTurn()
        {
            this.RedIsprazni(3);
        }

        /// <summary>
        /// Moves the first count queued colours onto free board cells, shifts the rest of the queue
        /// forward and appends new random colours. If Dodaj fails, the method returns at once, so
        /// the queue is not shifted and nothing is redrawn.
        /// </summary>
        private void RedIsprazni(int count)
        {
            if (this.newGame)
                Configuration.Games +=1;

            this.appireBallsCount = 0;
            Lopta.Colors[] next = new Lopta.Colors[count];
            int i = -1;
            
            while (++i < count)
            {
                if (!this.balls.Dodaj(queue[i].Boja, out appireBalls[appireBallsCount]))
                {
                    return;
                }
                else
                {
                    // Only balls added during play count toward Configuration.Balls, not the balls
                    // placed at game setup.
                    if (!this.newGame)
                        Configuration.Balls += 1;
                    
                    appireBallsCount++;
                    
                    // Next(0, 8) yields 0..7. The value 7 is kept only when Next(1, 100), giving
                    // 1..99, is at most ChanceAllColor; otherwise the value is drawn again from
                    // 0..6.
                    int boja = random.Next(0, 8);
                    if (boja == 7 && random.Next(1, 100) > Configuration.ChanceAllColor)
                        boja = random.Next(0, 7);
                    next[appireBallsCount-1] = (Lopta.Colors)boja;
                }
            }

            // Shifts the unused slots forward. With 3 balls placed, queue[0] takes queue[3]'s
            // colour.
            i = appireBallsCount;
            while (i < queueCount)
            {
                queue[i - appireBallsCount].Boja = queue[i].Boja;
                i++;
            }
            
            // Fills the freed tail slots from next. With 3 placed, i runs 1..3 and reads next[i -
            // 4 + 3], that is next[0..2].
            i = queueCount - appireBallsCount;
            while (i < queueCount)
            {
                queue[i].Boja = next[i - queueCount + appireBallsCount];
                i++;
            }

            Graphics gi = Graphics.FromImage(imgBuffer);
            for (i = 0; i < queueCount; i++)
            {
                queue[i].Crtanje_Nacrtaj(gi, 0);
            }
            
            // Appear effect: the new balls are drawn with argument 2 and shown on screen, then
            // redrawn normally in the buffer only. The busy-wait keeps the first image visible
            // until 200 ms have passed since timereset was set.
            if (appireBallsCount > 0 && this.appireBallsOn)
            {
                for (i = 0; i < appireBallsCount; i++)
                {
                    appireBalls[i].Crtanje_Nacrtaj(gi, 2);
                }

                this.NacrtajBafer();

                int timereset = Environment.TickCount + 200;
                for (i = 0; i < appireBallsCount; i++)
                {
                    appireBalls[i].Crtanje_Nacrtaj(gi, 0);
                }
                while (timereset > Environment.TickCount) ;
            }
            gi.Dispose();

            // With appearing on, the final frame is shown, the add sound plays, and the game stops
            // counting as new.
            if (this.appireBallsOn)
            {
                this.NacrtajBafer();
                sound.Add();
                this.newGame = false;
            }
        }

        /// <summary>
        /// Redraws the four queue slots into the buffer only; nothing reaches the screen.
        /// </summary>
        private void RedCrtaj()
        {
            Graphics gi = Graphics.FromImage(imgBuffer);

            for (int i = 0; i < queueCount; i++)
            {
                queue[i].Crtanje_Nacrtaj(gi, 0);
            }
            
            gi.Dispose();
        }

        /// <summary>
        /// Rebuilds the whole buffer in layers: background first, then board, queue, both score
        /// areas and the level name. The caller must still copy the result to the screen or wait
        /// for a paint.
        /// </summary>
        private void NacrtajSve()
        {
            ResetujBafer();
            this.balls.Crtaj();
            this.RedCrtaj();
            this.NacrtajSkor(true, true);
            this.NacrtajNazivNivoa(false);
        }

        private void ResetujBafer()
        {
            Graphics gi = Graphics.FromImage(imgBuffer);
            gi.DrawImage(imgBackground, 0, 0);
            gi.Dispose();
        }

        /// <summary>
        /// Restores one background rectangle in the buffer, so that a later draw starts from clean
        /// pixels.
        /// </summary>
        internal void ResetujBafer(int x, int y, int width, int height)
        {
            Graphics gi = Graphics.FromImage(imgBuffer);
            gi.DrawImage(imgBackground, x, y, new Rectangle(x, y, width, height), GraphicsUnit.Pixel);
            gi.Dispose();
        }

        internal void ResetujBaferMatrice(System.Drawing.Rectangle rectangle)
        {
            Graphics gi = Graphics.FromImage(imgBuffer);
            gi.DrawImage(imgBackground, rectangle.X, rectangle.Y, rectangle, GraphicsUnit.Pixel);
            gi.Dispose();
        }

        /// <summary>
        /// Copies the whole buffer to the form at the X_correct, Y_correct offset.
        /// </summary>
        internal void NacrtajBafer()
        {
            Graphics graphics = this.CreateGraphics();
            graphics.DrawImage(imgBuffer, this.X_correct, this.Y_correct);
            graphics.Dispose();
        }

        /// <summary>
        /// Copies one buffer rectangle to the same place on screen, shifted by the correction
        /// offset.
        /// </summary>
        internal void NacrtajBafer(int x, int y, int width, int height)
        {
            Graphics graphics = this.CreateGraphics();
            graphics.DrawImage(imgBuffer, this.X_correct + x, this.Y_correct + y, new Rectangle(x, y, width, height), GraphicsUnit.Pixel);
            graphics.Dispose();
        }

        /// <summary>
        /// nowscore redraws the vertical score bar, and bestscore redraws the best name and score
        /// below the board. Each text is drawn four times in dark at diagonal 1-pixel offsets, then
        /// in light on top.
        /// </summary>
        private void NacrtajSkor(bool nowscore, bool bestscore)
        {
            SolidBrush svetloPlava = new SolidBrush(Color.FromArgb(230, 230, 230));
            SolidBrush tamnoPlava = new SolidBrush(Color.FromArgb(0, 128, 128));
            Graphics graph = Graphics.FromImage(imgBuffer);

            if(nowscore)
            {
                Font font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
                int y;

                graph.DrawImage(imgBackground, 190, 60, new Rectangle(190, 60, 43, 116), GraphicsUnit.Pixel);

                // Bar height is score scaled so that the stored best equals 94 pixels, capped at
                // 94, with a divisor of 1 while the best is 0. A score of 150 against a best of
                // 300 gives 47.
                int count = (score * 94) / ((Configuration.Score > 0)? Configuration.Score:1);

                if (count > 94)
                    count = 94;

                y = 175;
                // Stacks full 15-pixel segments upward from y 175, then one partial segment. For
                // 47 that is three segments ending at y 130, then 2 pixels ending at y 128.
                for (; ((count - 15) >= 0); count -= 15)
                {
                    y -= 15;
                    graph.DrawImage(imgScore, 206, y, new Rectangle(23, 0, 11, 15), GraphicsUnit.Pixel);
                }

                if (count > 0)
                {
                    y -= count;
                    graph.DrawImage(imgScore, 206, y, new Rectangle(23, 0, 11, count), GraphicsUnit.Pixel);
                }

                // The 23x10 label goes just above the bar, and the score text is centred over the
                // label's 23-pixel width above it.
                y -= 10;
                graph.DrawImage(imgScore, 200, y, new Rectangle(0, 0, 23, 10), GraphicsUnit.Pixel);

                string sc = score.ToString();
                SizeF scSize = graph.MeasureString(sc, font);
                y -= (int)scSize.Height;
                int x = (int)(200 + (23 - scSize.Width) / 2);

                graph.DrawString(sc, font, tamnoPlava, x + 1, y + 1); //oblik
                graph.DrawString(sc, font, tamnoPlava, x - 1, y + 1); //oblik
                graph.DrawString(sc, font, tamnoPlava, x + 1, y - 1); //oblik
                graph.DrawString(sc, font, tamnoPlava, x - 1, y - 1); //oblik

                graph.DrawString(sc, font, svetloPlava, x, y);
                font.Dispose();
            }

            if(bestscore)
            {
                Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            
                string bsc = Configuration.Score.ToString();
                SizeF scSize = graph.MeasureString(bsc, font);
                SizeF nameSize = graph.MeasureString(Configuration.Name, font);

                // Clears the 101x35 best area, then centres the name at y 188 and the score at y
                // 206 inside the 101-pixel width.
                graph.DrawImage(imgBackground, 82, 188, new Rectangle(82, 188, 101, 35), GraphicsUnit.Pixel);

                graph.DrawString(Configuration.Name, font, tamnoPlava, 83 + (101 - nameSize.Width) / 2, 189);
                graph.DrawString(Configuration.Name, font, tamnoPlava, 81 + (101 - nameSize.Width) / 2, 189);
                graph.DrawString(Configuration.Name, font, tamnoPlava, 83 + (101 - nameSize.Width) / 2, 187);
                graph.DrawString(Configuration.Name, font, tamnoPlava, 81 + (101 - nameSize.Width) / 2, 187);
                graph.DrawString(Configuration.Name, font, svetloPlava, 82 + (101 - nameSize.Width) / 2, 188);

                graph.DrawString(bsc, font, tamnoPlava, 83 + (101 - scSize.Width) / 2, 207);
                graph.DrawString(bsc, font, tamnoPlava, 81 + (101 - scSize.Width) / 2, 207);
                graph.DrawString(bsc, font, tamnoPlava, 83 + (101 - scSize.Width) / 2, 205);
                graph.DrawString(bsc, font, tamnoPlava, 81 + (101 - scSize.Width) / 2, 205);
                graph.DrawString(bsc, font, svetloPlava, 82 + (101 - scSize.Width) / 2, 206);
                font.Dispose();
            }
            graph.Dispose();
            svetloPlava.Dispose();
            tamnoPlava.Dispose();
        }

        /// <summary>
        /// Draws the level name centred in a 101x9 strip at 82,228. With back true it first clears
        /// a rectangle one pixel larger than the measured text.
        /// </summary>
        private void NacrtajNazivNivoa(bool back)
        {
            SolidBrush svetloPlava = new SolidBrush(Color.FromArgb(230, 230, 230));
            SolidBrush tamnoPlava = new SolidBrush(Color.FromArgb(0, 128, 128));
            Graphics graph = Graphics.FromImage(imgBuffer);
       
            Font font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);

            SizeF wsize = graph.MeasureString(Configuration.LevelName, font);
            if (back)
                this.ResetujBafer(82 - 1, 228 - 1, (int)wsize.Width + 2, (int)wsize.Height + 2);

            graph.DrawImage(imgBackground, 82, 228, new Rectangle(82, 228, 101, 9), GraphicsUnit.Pixel);

            graph.DrawString(Configuration.LevelName, font, tamnoPlava, 83 + (101 - wsize.Width) / 2, 228 + 1);
            graph.DrawString(Configuration.LevelName, font, tamnoPlava, 81 + (101 - wsize.Width) / 2, 228 + 1);
            graph.DrawString(Configuration.LevelName, font, tamnoPlava, 83 + (101 - wsize.Width) / 2, 228 - 1);
            graph.DrawString(Configuration.LevelName, font, tamnoPlava, 81 + (101 - wsize.Width) / 2, 228 - 1);
            graph.DrawString(Configuration.LevelName, font, svetloPlava, 82 + (101 - wsize.Width) / 2, 228);

            graph.Dispose();
            font.Dispose();
            svetloPlava.Dispose();
            tamnoPlava.Dispose();
        }

        /// <summary>
        /// Losing focus sends the board the same off-board point that the key shortcuts use.
        /// </summary>
        private void frmMain_LostFocus(object sender, System.EventArgs e)
        {
            this.balls.Klik(240, 240);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a 240x320 client area, with the 240x240 board buffer above an 80-pixel picture at y
        /// 240. It also attaches the mouse, key, focus and closing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.pButtom = new System.Windows.Forms.PictureBox();
            this.components = new System.ComponentModel.Container();
            this.inputBox = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // pButtom
            // 
            this.pButtom.Image = ((System.Drawing.Image)(resources.GetObject("pButtom.Image")));
            this.pButtom.Location = new System.Drawing.Point(0, 240);
            this.pButtom.Name = "pButtom";
            this.pButtom.Size = new System.Drawing.Size(240, 80);
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(111)))), ((int)(((byte)(133)))));
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.pButtom);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmMain";
            this.Text = "Lines";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseUp);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.LostFocus += new System.EventHandler(this.frmMain_LostFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseDown);
            this.ResumeLayout(false);
        }
    }
}
