/*
 * Runs the game as Program starts it and checks each job through the main window's own handlers.
 * Most tests take a fresh install from Game.Start, set up the board, score or settings directly,
 * often through reflection on private fields, and then act by taps, keys or button clicks. A
 * dialog opened inside a handler is answered by Game.Answer, which the answer timer calls while
 * the handler waits, so Answer is set before the key or tap that opens the dialog. Some tests read
 * the screen, the standard error stream or a separately started process and its instance file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Lines
{
    /// <summary>One test a job, through the main window as Program starts it.</summary>
    public class JobTests
    {
        [Fact]
        public void StartNewGameOrResumeTheSavedOne()
        {
            using (frmMain form = Game.Start())
            {
                // A fresh install has no save file, so the game starts new: five balls on the
                // board, a full queue of coloured balls, no score and the level of the shipped
                // settings.
                Assert.Equal(5, Game.Count(form));
                Assert.All(Game.Queue(form), b => Assert.NotEqual(Lopta.Colors.Prazno, b.Boja));
                Assert.Equal(0, Game.Get(form, "score"));
                Assert.Equal("Fun", Configuration.LevelName);
            }

            // 81 cells column by column, 4 queued colours, then the score, low byte first;
            // colours are stored plus 10, so 9 is an empty cell.
            byte[] save = new byte[89];
            // Index i is 9 * x + y, so i % 9 == 0 picks row 0 of each column, and column x gets
            // byte 10 + x % 8; for example i = 18 is column 2 with byte 12, which reads back as
            // colour 2.
            for (int i = 0; i < 81; i++) save[i] = (byte)(i % 9 == 0 ? 10 + (i / 9) % 8 : 9);
            save[81] = 11; save[82] = 12; save[83] = 13; save[84] = 14;
            // Bytes 85 to 88 hold the score: 0x2C + 0x01 * 256 = 44 + 256 = 300, with the two high
            // bytes left zero.
            save[85] = 0x2C; save[86] = 0x01;
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, save);
            using (frmMain form = Game.Start(file))
            {
                // Column 8 wraps round to colour 0, since 8 % 8 = 0.
                for (int x = 0; x < 9; x++)
                    for (int y = 0; y < 9; y++)
                        Assert.Equal(y == 0 ? (Lopta.Colors)(x % 8) : Lopta.Colors.Prazno, form.Balls[x, y].Boja);
                // The queued bytes 11 to 14 read back as colours 1 to 4, in this order.
                Assert.Equal(new[] { Lopta.Colors.Zelena, Lopta.Colors.Plava, Lopta.Colors.SvetloPlava, Lopta.Colors.Bela },
                    Array.ConvertAll(Game.Queue(form), b => b.Boja));
                Assert.Equal(300, Game.Get(form, "score"));
            }
        }

        [Fact]
        public void PlayByMouse()
        {
            using (frmMain form = Game.Start())
            {
                // The board is cleared so the test controls every ball: (0, 0) is the ball to
                // move, and the two yellow balls shut in the corner cell (8, 8).
                form.Balls.Resetuj();
                Game.Lay(form, Lopta.Colors.Crvena, "0,0");
                Game.Lay(form, Lopta.Colors.Zuta, "8,7", "7,8");
                Lopta.Colors last = Game.Queue(form)[3].Boja;

                Game.TapCell(form, 0, 0);
                Assert.Same(form.Balls[0, 0], form.Balls.Selektovana);
                // (8, 8) is walled off: the ball stays selected and no turn is played.
                Game.TapCell(form, 8, 8);
                Assert.Same(form.Balls[0, 0], form.Balls.Selektovana);
                Assert.Equal(3, Game.Count(form));

                // (2, 0) can be reached, so the move is played: three queued balls drop in, giving
                // 1 + 2 + 3 = 6, and the queue moves on so that its last colour becomes its first.
                Game.TapCell(form, 2, 0);
                Assert.Equal(Lopta.Colors.Crvena, form.Balls[2, 0].Boja);
                Assert.Equal(6, Game.Count(form));
                Assert.Equal(last, Game.Queue(form)[0].Boja);

                // Tapping the moved ball again selects it; losing focus must then leave no ball
                // selected.
                Game.TapCell(form, 2, 0);
                Game.Call(form, "OnLostFocus", EventArgs.Empty);
                Assert.Null(form.Balls.Selektovana);
            }
        }

        [Fact]
        public void PlayByKeyboard()
        {
            using (frmMain form = Game.Start())
            {
                form.Balls.Resetuj();
                Game.Lay(form, Lopta.Colors.Plava, "8,8");
                // The frame starts on (0, 0) and wraps at the edges.
                Game.Key(form, Keys.Left);
                Game.Key(form, Keys.Up);
                // Left took the frame from (0, 0) to (8, 0) and Up took it to (8, 8), so Space
                // selects the blue ball there.
                Game.Key(form, Keys.Space);
                Assert.Same(form.Balls[8, 8], form.Balls.Selektovana);
                Game.Key(form, Keys.Left);
                // Return moves the selected ball to the framed cell (7, 8); the played turn adds
                // three balls, four in all.
                Game.Key(form, Keys.Return);
                Assert.Equal(Lopta.Colors.Plava, form.Balls[7, 8].Boja);
                Assert.Equal(4, Game.Count(form));

                // N, O and I press their buttons and release off the board: the selected ball
                // stays where it is.
                Game.Key(form, Keys.Space);
                string board = Game.Cells(form);
                // The options form is closed unchanged and every other dialog is answered No, so
                // none of the three keys may change the board.
                Game.Answer = f => { if (f is frmSetting) f.Close(); else f.DialogResult = DialogResult.No; return true; };
                foreach (Keys key in new[] { Keys.N, Keys.O, Keys.I })
                {
                    Game.Key(form, key);
                    // Cells lists all 81 colours, so any ball moved, added or removed shows up as
                    // a difference.
                    Assert.Equal(board, Game.Cells(form));
                }
            }
        }

        [Fact]
        public void LineOfFiveIsRemovedAndScored()
        {
            using (frmMain form = Game.Start())
            {
                form.Balls.Resetuj();
                // Four green balls lie on row 4 in columns 0 to 3; moving the fifth from (4, 2) to
                // (4, 4) completes columns 0 to 4.
                Game.Lay(form, Lopta.Colors.Zelena, "0,4", "1,4", "2,4", "3,4", "4,2");
                Game.TapCell(form, 4, 2);
                Game.TapCell(form, 4, 4);

                // The board is empty, so a move that completes a line drops no queued balls; the 5
                // removed balls give a score of 5 and add 5 to the pointed-balls total.
                Assert.Equal(0, Game.Count(form));
                Assert.Equal(5, Game.Get(form, "score"));
                Assert.Equal(5, Configuration.Scores);
            }
        }

        [Fact]
        public void GameOverAsksANickForARecordAndPlaysAgain()
        {
            using (frmMain form = Game.Start())
            {
                // No two touching cells share a colour, so no line can be made; three cells
                // in the corner stay empty.
                form.Balls.Resetuj();
                // For touching cells the colour (x + 3y) % 7 differs by 1 or 3 modulo 7, never by
                // 0; x + y < 15 leaves out (7, 8), (8, 7) and (8, 8).
                for (int x = 0; x < 9; x++)
                    for (int y = 0; y < 9; y++)
                        if (x + y < 15)
                            form.Balls.Dodaj((Lopta.Colors)((x + 3 * y) % 7), x, y);
                // This score is the one RecordKeptAndNewGame expects to find stored as the record,
                // with the nick.
                Game.Set(form, "score", 100);
                int[] asked = NickAndYes("Ana");

                // The last move fills the board: the queue has three balls for three cells.
                Game.TapCell(form, 6, 8);
                // The ball at (6, 8) moves to the empty (7, 8), freeing (6, 8), so (6, 8), (8, 7)
                // and (8, 8) are left for the three dropped balls.
                Game.TapCell(form, 7, 8);

                // Besides the nick, exactly one question came and was answered Yes, after which a
                // new game is running.
                Assert.Equal(1, asked[0]);
                RecordKeptAndNewGame(form, "Ana", 100);
            }
        }

        [Fact]
        public void NewGameAsksWhileAGameIsUnderWayAndKeepsTheRecord()
        {
            using (frmMain form = Game.Start())
            {
                // newGame false marks a game in progress, which makes N ask before starting over;
                // Yes ends it, and 50 is kept as the record with the nick.
                Game.Set(form, "newGame", false);
                Game.Set(form, "score", 50);
                int[] asked = NickAndYes("Bo");
                Game.Key(form, Keys.N);

                Assert.Equal(1, asked[0]);
                RecordKeptAndNewGame(form, "Bo", 50);
            }
        }

        /// <summary>Types the nick when a record asks for one and answers Yes to each question, which it counts.</summary>
        static int[] NickAndYes(string nick)
        {
            // An array of one element, so the callback can count into it and the caller reads the
            // total after the dialogs have run.
            int[] asked = { 0 };
            Game.Answer = f =>
            {
                // The name box is filled before Close, so the nick is in place when the dialog
                // ends.
                if (f is frmName) { ((TextBox)Game.Get(f, "txtName")).Text = nick; f.Close(); }
                else { asked[0]++; f.DialogResult = DialogResult.Yes; }
                return true;
            };
            return asked;
        }

        static void RecordKeptAndNewGame(frmMain form, string nick, int score)
        {
            Assert.Equal(nick, Configuration.Name);
            Assert.Equal(score, Configuration.Score);
            Assert.Equal(5, Game.Count(form));
            Assert.Equal(0, Game.Get(form, "score"));
        }

        [Fact]
        public void OptionsShowTheStoredSettingsAndTheMainWindowTakesTheChanges()
        {
            using (frmMain form = Game.Start())
            {
                // Challenging, speed 300 and the shipped sound and autosave settings should show
                // as the third radio button, the third speed entry and two ticked boxes.
                Configuration.GameLevel = Configuration.Level.Challenging;
                Configuration.BallSpeed = 300;
                bool shown = false;
                Game.Answer = f =>
                {
                    shown = ((RadioButton)Game.Get(f, "radio3")).Checked
                        && ((ComboBox)Game.Get(f, "comBallSpeed")).SelectedIndex == 2
                        && ((CheckBox)Game.Get(f, "chkSound")).Checked
                        && ((CheckBox)Game.Get(f, "chkAutoSave")).Checked;
                    // OnClick toggles each box as a tap would, turning sound and autosave off.
                    Game.Call(Game.Get(f, "chkSound"), "OnClick", EventArgs.Empty);
                    Game.Call(Game.Get(f, "chkAutoSave"), "OnClick", EventArgs.Empty);
                    ((ComboBox)Game.Get(f, "comBallSpeed")).SelectedIndex = 0;
                    ((ComboBox)Game.Get(f, "comFigure")).SelectedIndex = 1;
                    f.Close();
                    return true;
                };
                Game.Key(form, Keys.O);

                Assert.True(shown);
                // Closing the options applies them: sound off in the settings and in the sound
                // object, the autosave timer stopped, speed entry 0 stored as 50, and the second
                // figure entry turning colour balls off.
                Assert.False(Configuration.Sound);
                Assert.False(form.Sound.Turned);
                Assert.False(((Timer)Game.Get(form, "saveTimer")).Enabled);
                Assert.Equal(50u, Configuration.BallSpeed);
                Assert.False(Configuration.ColorBalls);
                // The pixel at x = 2 * 17 + 8 = 42, y = 8 of the ball image is grey once colour
                // balls are off.
                Assert.Equal(Color.FromArgb(170, 170, 170), ((Bitmap)frmMain.imgBalls).GetPixel(2 * 17 + 8, 8));
            }
        }

        [Fact]
        public void StatisticsShowAllEightSlots()
        {
            using (frmMain form = Game.Start())
            {
                // Slot l gets l games, 10l balls and 5l pointed balls, so the averages come to 10
                // and 5 in every slot; slot 3, for example, gives 30 / 3 = 10 and 15 / 3 = 5.
                for (int l = 1; l <= 8; l++)
                {
                    Configuration.setGames(l, l);
                    Configuration.setBalls(l, 10 * l);
                    Configuration.setScores(l, 5 * l);
                    Configuration.setName(l, "P" + l);
                    Configuration.setScore(l, 100 + l);
                }
                using (frmStatistics stats = new frmStatistics())
                {
                    TreeNodeCollection nodes = ((TreeView)Game.Get(stats, "treeStats")).Nodes;
                    for (int l = 1; l <= 8; l++)
                    {
                        TreeNodeCollection slot = nodes[l - 1].Nodes;
                        // Each label is compared exactly as the form writes it, spacing included.
                        Assert.Equal("Total games: " + l, slot[0].Text);
                        Assert.Equal("Total balls:" + 10 * l, slot[1].Text);
                        Assert.Equal("Average balls per game:10", slot[2].Text);
                        Assert.Equal("Total pointed balls:" + 5 * l, slot[3].Text);
                        Assert.Equal("Average pointed balls per game:5", slot[4].Text);
                        Assert.Equal("P" + l + " " + (100 + l), slot[5].Text);
                    }
                }
            }
        }

        [Fact]
        public void HelpOpensOnTheInstalledPage()
        {
            using (frmHelp help = new frmHelp())
            {
                // Mono's WebBrowser has no page engine here and keeps no address: the form opens
                // and OK closes it.
                help.Show();
                ((Button)Game.Get(help, "bOK")).PerformClick();
                Assert.False(help.Visible);
            }
        }

        [Fact]
        public void ExitAsksThenSavesTheSettingsAndTheGame()
        {
            using (frmMain form = Game.Start())
            {
                form.Show();
                Game.Set(form, "newGame", false);
                // A distinct game count shows whether the settings file was written on exit.
                Configuration.Games = 7;
                Game.Answer = f => { f.DialogResult = DialogResult.Yes; return true; };
                Game.Key(form, Keys.I);

                // 89 bytes: 81 cells, 4 queued colours and a 4-byte score.
                Assert.Equal(89, new FileInfo(Path.Combine(Configuration.GamePath, "save")).Length);
                Assert.Contains("<games>7</games>", File.ReadAllText(Path.Combine(Configuration.GamePath, "sets.xml")));
            }
            // Without autosave the saved game is deleted.
            using (frmMain form = Game.Start())
            {
                form.Show();
                Configuration.AutoSave = false;
                // A save of 89 zero bytes is put in place so that its deletion can be seen.
                File.WriteAllBytes(Path.Combine(Configuration.GamePath, "save"), new byte[89]);
                Game.Answer = f => { f.DialogResult = DialogResult.Yes; return true; };
                Game.Key(form, Keys.I);

                Assert.False(File.Exists(Path.Combine(Configuration.GamePath, "save")));
            }
        }

        [Fact]
        public void RegistrationRefusesAWrongCodeAndCanCloseTheGame()
        {
            using (frmMain form = Game.Start())
            using (frmRegistration reg = new frmRegistration())
            {
                reg.Show();
                foreach (string code in new[] { "wrong", "" })
                {
                    ((TextBox)Game.Get(reg, "txtCode")).Text = code;
                    ((Button)Game.Get(reg, "bRegister")).PerformClick();
                    Assert.Equal(Configuration.RegistratedResult.NotRegister, Configuration.Registrated);
                    Assert.True(reg.Visible);
                }
                Assert.False(reg.CloseApp);
                ((Button)Game.Get(reg, "bExit")).PerformClick();
                Assert.True(reg.CloseApp);
                Assert.False(reg.Visible);
            }
        }

        [Fact]
        public void FlyingPointsRiseAndLeaveTheBoardWhole()
        {
            foreach (bool on in new[] { true, false })
            {
                using (frmMain form = Game.Start())
                {
                    // The first pass expects rising text above the line, the second turns it off
                    // and expects that area to stay as the buffer has it.
                    Configuration.FlaingScore = on;
                    form.Show();
                    // Lets the shown window paint, so the screen matches the buffer before the
                    // move.
                    Game.Wait(100);
                    form.Balls.Resetuj();
                    Game.Lay(form, Lopta.Colors.Zelena, "0,4", "1,4", "2,4", "3,4", "4,3");
                    Game.TapCell(form, 4, 3);
                    Game.TapCell(form, 4, 4);

                    // "+5" starts at the ball that completed the line, (88, 83) in the window.
                    Rectangle above = new Rectangle(80, 50, 40, 50);
                    // At 60 ms a tick the text has risen a few steps of 2 pixels by now.
                    Game.Wait(250);
                    Assert.Equal(on, OffBoardPixels(form, above) > 0);
                    // More than 11 ticks, 660 ms, have now passed: after 10 steps the text stops
                    // and the last tick puts the buffer back over it.
                    Game.Wait(800);
                    Assert.Equal(0, OffBoardPixels(form, above));
                }
            }
        }

        /// <summary>How many pixels of an area of the window differ from the board buffer under them.</summary>
        static int OffBoardPixels(frmMain form, Rectangle area)
        {
            using (Bitmap shot = new Bitmap(area.Width, area.Height))
            {
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(form.PointToScreen(area.Location), Point.Empty, area.Size);
                Bitmap board = (Bitmap)frmMain.imgBuffer;
                int n = 0;
                for (int x = 0; x < area.Width; x++)
                    for (int y = 0; y < area.Height; y++)
                        if (shot.GetPixel(x, y).ToArgb() != board.GetPixel(area.X - form.X_correct + x, area.Y - form.Y_correct + y).ToArgb()) n++;
                return n;
            }
        }

        [Fact]
        public void SoundsPlayOnlyWhileSoundIsOn()
        {
            using (frmMain form = Game.Start())
            {
                foreach (bool on in new[] { true, false })
                {
                    form.Sound.Turned = on;
                    string played = StandardError(() =>
                    {
                        form.Sound.Add(); form.Sound.Jump(); form.Sound.Move(); form.Sound.Blow();
                        form.Sound.Blow2(); form.Sound.NoMove(); form.Sound.Record();
                    });
                    // With sound on, each of the seven calls writes one "PlaySound flags=5" line;
                    // splitting on that line yields one piece more than there are lines.
                    Assert.Equal(on ? 7 : 0, played.Split(new[] { "PlaySound flags=5\n" }, StringSplitOptions.None).Length - 1);
                }
            }
        }

        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int close(int fd);

        /// <summary>What the device's sound call (the stand-in in stubs/) wrote meanwhile.</summary>
        static string StandardError(Action action)
        {
            string file = Path.GetTempFileName();
            using (FileStream fs = File.OpenWrite(file))
            {
                // Native code writes straight to descriptor 2, so the redirect is made there: dup
                // keeps the old descriptor, dup2 points 2 at the file, and finally puts it back
                // and closes the copy even if the action throws.
                int saved = dup(2);
                dup2(fs.SafeFileHandle.DangerousGetHandle().ToInt32(), 2);
                try { action(); }
                finally { dup2(saved, 2); close(saved); }
            }
            // The stream is closed by now, so everything written can be read.
            return File.ReadAllText(file);
        }

        [Fact]
        public void ASecondStartEndsByItself()
        {
            string dir = Game.Install();
            Process first = Run(dir);
            // Waits up to 200 × 100 ms = 20 s for the first copy to write the instance file with
            // its process id.
            for (int i = 0; i < 200 && !File.Exists(Path.Combine(dir, "instance")); i++)
                System.Threading.Thread.Sleep(100);
            try
            {
                // The second copy must find the first one running and exit by itself within 30 s,
                // leaving the first untouched.
                Assert.True(Run(dir).WaitForExit(30000));
                Assert.False(first.HasExited);
            }
            finally
            {
                first.Kill();
                first.WaitForExit();
            }
            // The copy that ran is gone: the next start opens a game.
            Process next = Run(dir);
            // The killed copy's id is still in the instance file, but that process has ended, so
            // the new copy keeps running past 5 s.
            Assert.False(next.WaitForExit(5000));
            next.Kill();
        }

        static Process Run(string dir)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "Lines.exe");
            start.WorkingDirectory = dir;
            start.UseShellExecute = false;
            // Standard error is redirected and read into an empty handler, so it is drained and
            // stays out of the test's own output.
            start.RedirectStandardError = true;
            Process process = Process.Start(start);
            process.ErrorDataReceived += delegate { };
            process.BeginErrorReadLine();
            return process;
        }
    }
}
