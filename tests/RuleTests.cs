/*
 * Exercises the game's rules through a real main window and the static Configuration settings, so
 * every test shares one settings store and sets the values it needs itself. Most tests get a
 * cleared board from Empty, lay balls with the Game helpers, trigger a check through Shorten or a
 * tap, and then assert the points, the balls left and the running tallies. Save and options tests
 * use Game.Start and Game.Call to reach a saved file and private handlers. The last tests check
 * the keyboard selection frame and the sliding sections of the options form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Lines
{
    /// <summary>The rules the jobs rest on, through the main window's own board and settings.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Gives each test a window with no balls, which the later count of 1 after a single Dodaj
        /// depends on. Because Configuration is static, these settings would otherwise carry over
        /// from whatever test ran before.
        /// </summary>
        static frmMain Empty(bool allDirection = false)
        {
            frmMain form = Game.Start();
            Configuration.FlaingScore = false;
            Configuration.AllDirection = allDirection;
            form.Balls.Resetuj();
            return form;
        }

        /// <summary>Checks the lines around cell "x,y" as after a move there; returns the points.</summary>
        static int Shorten(frmMain form, string cell)
        {
            // A cell without a comma or with non-numeric parts throws from the indexing or from
            // int.Parse instead of returning points.
            string[] xy = cell.Split(',');
            return form.Balls.Skrati(new Point(int.Parse(xy[0]), int.Parse(xy[1])));
        }

        [Fact]
        public void LinesOfFiveInEveryDirectionAreRemoved()
        {
            // Each line is a row, a column, a diagonal and an anti-diagonal, and the last cell
            // fills the gap, so the check starts from the ball that completes five.
            string[][] lines =
            {
                new[] { "2,1", "3,1", "5,1", "6,1", "4,1" },
                new[] { "7,0", "7,1", "7,2", "7,4", "7,3" },
                new[] { "0,0", "1,1", "3,3", "4,4", "2,2" },
                new[] { "0,8", "1,7", "3,5", "4,4", "2,6" },
            };
            foreach (string[] line in lines)
                using (frmMain form = Empty())
                {
                    Game.Lay(form, Lopta.Colors.Crvena, line);
                    // A ball of another colour far from the line shows that removal takes only the
                    // line: one ball must remain.
                    Game.Lay(form, Lopta.Colors.Plava, "8,8");
                    Assert.Equal(5, Shorten(form, line[4]));
                    Assert.Equal(1, Game.Count(form));
                    Assert.Equal(5, Game.Get(form, "score"));
                    // The tally asserted here follows removed balls: five for a plain line of
                    // five.
                    Assert.Equal(5, Configuration.Scores);
                }
        }

        [Fact]
        public void FourInARowStayAndLongerOrCrossingLinesScoreMore()
        {
            using (frmMain form = Empty())
            {
                // Four in a row is below the line length, so the check scores 0 and all four balls
                // stay.
                Game.Lay(form, Lopta.Colors.Zuta, "0,0", "1,0", "2,0", "3,0");
                Assert.Equal(0, Shorten(form, "3,0"));
                Assert.Equal(4, Game.Count(form));
            }
            using (frmMain form = Empty())
            {
                // Six in a row, closed in the middle, scores 7 against 5 for five, while the
                // removed-ball tally is 6.
                Game.Lay(form, Lopta.Colors.Zuta, "0,0", "1,0", "2,0", "4,0", "5,0", "3,0");
                Assert.Equal(7, Shorten(form, "3,0"));
                Assert.Equal(6, Configuration.Scores);
            }
            // A row and a column of five meet in the last ball: nine balls.
            using (frmMain form = Empty())
            {
                Game.Lay(form, Lopta.Colors.Zuta, "0,4", "1,4", "2,4", "3,4", "4,0", "4,1", "4,2", "4,3", "4,4");
                // Nine balls from two crossing lines score 25, well above 5 + 5, and leave the
                // board empty.
                Assert.Equal(25, Shorten(form, "4,4"));
                Assert.Equal(0, Game.Count(form));
                Assert.Equal(9, Configuration.Scores);
                Assert.Equal(25, Game.Get(form, "score"));
            }
        }

        [Fact]
        public void TheMultiColourBallMatchesAnyColourAndDoublesItsOwnLine()
        {
            using (frmMain form = Empty())
            {
                // A Šarena ball in the middle of four green ones completes the line: five balls, 5
                // points, the same as a plain five.
                Game.Lay(form, Lopta.Colors.Zelena, "0,0", "1,0", "3,0");
                Game.Lay(form, Lopta.Colors.Šarena, "2,0");
                Game.Lay(form, Lopta.Colors.Zelena, "4,0");
                Assert.Equal(5, Shorten(form, "4,0"));
                Assert.Equal(0, Game.Count(form));
            }
            using (frmMain form = Empty())
            {
                // A line made only of Šarena balls scores 10, twice a plain line of five.
                Game.Lay(form, Lopta.Colors.Šarena, "0,0", "0,1", "0,2", "0,3", "0,4");
                Assert.Equal(10, Shorten(form, "0,4"));
            }
        }

        [Fact]
        public void AllDirectionRemovesTouchingGroupsOfNineOrMore()
        {
            // Eight touching balls (one touches only by a corner) stay; the ninth removes them.
            string[] group = { "0,0", "1,0", "2,0", "3,1", "3,2", "2,3", "1,3", "0,3" };
            using (frmMain form = Empty(true))
            {
                // With AllDirection on, eight touching balls are not yet enough: the check scores
                // 0.
                Game.Lay(form, Lopta.Colors.Bela, group);
                Assert.Equal(0, Shorten(form, "0,3"));
                Game.Lay(form, Lopta.Colors.Bela, "0,2");
                // The ninth ball at 0,2 touches 0,3 and the group goes: 9 points, 9 removed, board
                // empty.
                Assert.Equal(9, Shorten(form, "0,2"));
                Assert.Equal(0, Game.Count(form));
                Assert.Equal(9, Configuration.Scores);
            }
            using (frmMain form = Empty(true))
            {
                Game.Lay(form, Lopta.Colors.Bela, group);
                Game.Lay(form, Lopta.Colors.Bela, "0,2", "5,5");
                Game.Lay(form, Lopta.Colors.Šarena, "0,1");
                // Ten balls, one multi-coloured, and a ball apart that stays.
                Assert.Equal(11, Shorten(form, "0,2"));
                Assert.Equal(1, Game.Count(form));
            }
        }

        [Fact]
        public void ABallWalksRoundAWall()
        {
            using (frmMain form = Empty())
            {
                // The assertions follow the taps with no Game.Wait, so the test relies on this
                // speed setting to finish the move before they run.
                Configuration.BallSpeed = 0;
                Game.Lay(form, Lopta.Colors.Crvena, "0,0");
                // The wall fills column 1 from row 0 to 7, so the only way from 0,0 to 2,0 goes
                // down column 0, through 1,8 and up column 2.
                Game.Lay(form, Lopta.Colors.Zuta, "1,0", "1,1", "1,2", "1,3", "1,4", "1,5", "1,6", "1,7");
                Game.TapCell(form, 0, 0);
                Game.TapCell(form, 2, 0);
                Assert.Equal(Lopta.Colors.Crvena, form.Balls[2, 0].Boja);
                // Nine laid balls plus three more placed after the move make 12, so the move
                // counted as a turn without forming a line.
                Assert.Equal(12, Game.Count(form));
                Assert.Null(form.Balls.Selektovana);
            }
        }

        [Fact]
        public void PlacingABallRefusesAnEmptyColourAnOffBoardOrTakenCell()
        {
            using (frmMain form = Empty())
            {
                // Columns and rows run from 0 to 8, as the loops below show, so 9 and -1 are off
                // the board.
                Assert.True(form.Balls.Dodaj(Lopta.Colors.Crna, 4, 4));
                Assert.False(form.Balls.Dodaj(Lopta.Colors.Prazno, 0, 0));
                Assert.False(form.Balls.Dodaj(Lopta.Colors.Crna, 9, 0));
                Assert.False(form.Balls.Dodaj(Lopta.Colors.Crna, 0, -1));
                // A taken cell is refused and keeps its first ball, as the next assertion checks.
                Assert.False(form.Balls.Dodaj(Lopta.Colors.Zuta, 4, 4));
                Assert.Equal(Lopta.Colors.Crna, form.Balls[4, 4].Boja);
                Assert.Equal(1, Game.Count(form));
            }
        }

        [Fact]
        public void ATurnPlacesThreeQueuedBallsAndRefillsTheQueue()
        {
            using (frmMain form = Empty())
            {
                Game.Set(form, "newGame", false);
                // The queue is read before the turn so the placed colours can be compared with it.
                Lopta.Colors[] queued = Array.ConvertAll(Game.Queue(form), b => b.Boja);
                int balls = Configuration.Balls;
                Game.Call(form, "RedIsprazni", 3);

                Lopta.Colors[] placed = new Lopta.Colors[0];
                for (int x = 0; x < 9; x++)
                    for (int y = 0; y < 9; y++)
                        if (form.Balls[x, y].Boja != Lopta.Colors.Prazno)
                            placed = Append(placed, form.Balls[x, y].Boja);
                // Where the balls land isn't known, so both colour lists are sorted and compared
                // as collections.
                Array.Sort(placed);
                Lopta.Colors[] expected = { queued[0], queued[1], queued[2] };
                Array.Sort(expected);
                Assert.Equal(expected, placed);
                // The fourth queued colour moving to the front shows the queue shifted by three,
                // so it holds at least four entries.
                Assert.Equal(queued[3], Game.Queue(form)[0].Boja);
                Assert.All(Game.Queue(form), b => Assert.NotEqual(Lopta.Colors.Prazno, b.Boja));
                Assert.Equal(balls + 3, Configuration.Balls);
            }
        }

        /// <summary>
        /// Array.Resize replaces the array, so callers must keep the returned one, as the loop does
        /// with placed.
        /// </summary>
        static Lopta.Colors[] Append(Lopta.Colors[] colors, Lopta.Colors color)
        {
            Array.Resize(ref colors, colors.Length + 1);
            colors[colors.Length - 1] = color;
            return colors;
        }

        [Fact]
        public void ASavedGameComesBackAsItWasAndAnotherFileStartsANewGame()
        {
            string save;
            string board;
            Lopta.Colors[] queued;
            using (frmMain form = Empty())
            {
                Game.Set(form, "newGame", false);
                Game.Set(form, "score", 70000);
                // Šarena balls at the edges and a score of 70000 give the save data that a reload
                // must bring back unchanged.
                Game.Lay(form, Lopta.Colors.Šarena, "8,0", "2,5");
                Game.Lay(form, Lopta.Colors.Zuta, "0,8");
                Game.Call(form, "SaveGame");
                save = Path.Combine(Configuration.GamePath, "save");
                board = Game.Cells(form);
                queued = Array.ConvertAll(Game.Queue(form), b => b.Boja);
            }
            // Loading the file through Game.Start must restore the cells, the queued colours and
            // the score exactly.
            using (frmMain form = Game.Start(save))
            {
                Assert.Equal(board, Game.Cells(form));
                Assert.Equal(queued, Array.ConvertAll(Game.Queue(form), b => b.Boja));
                Assert.Equal(70000, Game.Get(form, "score"));
            }
            // A file of zero bytes in place of the save isn't taken as a game: the window starts a
            // fresh one with 5 balls and score 0.
            File.WriteAllBytes(save, new byte[88]);
            using (frmMain form = Game.Start(save))
            {
                Assert.Equal(5, Game.Count(form));
                Assert.Equal(0, Game.Get(form, "score"));
            }
        }

        [Fact]
        public void LevelsKeepTheirOwnSlotsAndChances()
        {
            using (frmMain form = Game.Start())
            {
                // Challenging with AllDirection writes to slot 7, leaving slot 3 at its default of
                // 20, and the level name gains "++".
                Configuration.GameLevel = Configuration.Level.Challenging;
                Configuration.AllDirection = true;
                Configuration.Score = 77;
                Configuration.Name = "Cy";
                Assert.Equal(77, Configuration.getScore(7));
                Assert.Equal("Cy", Configuration.getName(7));
                Assert.Equal(20, Configuration.getScore(3));
                Assert.Equal("Challenging++", Configuration.LevelName);

                // Levels 1 to 4 give these chances in order, from 100 down to 0.
                int[] chances = { 100, 50, 20, 0 };
                for (int level = 1; level <= 4; level++)
                {
                    Configuration.GameLevel = (Configuration.Level)level;
                    Assert.Equal(chances[level - 1], Configuration.ChanceAllColor);
                }
                // An out-of-range level falls back to Fun rather than being kept.
                Configuration.GameLevel = (Configuration.Level)9;
                Assert.Equal(Configuration.Level.Fun, Configuration.GameLevel);

                // After the resets, all eight slots hold NoName, a score of 20 and zero games,
                // balls and scores, even where games were set to 3.
                Configuration.setGames(5, 3);
                Configuration.ResetScores();
                Configuration.ResetSatistic();
                for (int i = 1; i <= 8; i++)
                {
                    Assert.Equal("NoName", Configuration.getName(i));
                    Assert.Equal(20, Configuration.getScore(i));
                    Assert.Equal(0, Configuration.getGames(i) + Configuration.getBalls(i) + Configuration.getScores(i));
                }
            }
        }

        [Fact]
        public void TheSelectionFrameWrapsAtTheEdges()
        {
            Selekcija frame = new Selekcija();
            using (Bitmap bitmap = new Bitmap(240, 240))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // A key other than an arrow doesn't move the frame and returns false.
                Assert.False(frame.Pomeri(Keys.A, graphics));
                Assert.True(frame.Pomeri(Keys.Left, graphics));
                // Left then Up from the start wraps to the far corner, 163,163; Right then Down
                // wraps back to 3,3.
                Assert.True(frame.Pomeri(Keys.Up, graphics));
                Assert.Equal(new Point(163, 163), new Point(frame.EkranX, frame.EkranY));
                Assert.True(frame.Pomeri(Keys.Right, graphics));
                Assert.True(frame.Pomeri(Keys.Down, graphics));
                Assert.Equal(new Point(3, 3), new Point(frame.EkranX, frame.EkranY));
                Assert.True(frame.Vidljiva);
            }
        }

        [Fact]
        public void OptionsAskBeforeChangingTheRulesOfAGameUnderWay()
        {
            using (frmMain form = Game.Start())
            using (frmSetting options = new frmSetting(false))
            {
                options.Show();
                DialogResult answer = DialogResult.No;
                // The lambda reads answer when a dialog opens, so changing answer further down
                // changes later replies.
                Game.Answer = f => { f.DialogResult = answer; return true; };

                ((RadioButton)Game.Get(options, "radio4")).Checked = true;
                Assert.Equal(Configuration.Level.Fun, Configuration.GameLevel);
                Assert.True(((RadioButton)Game.Get(options, "radio2")).Checked);
                Assert.False(options.NeedNewGame);

                Configuration.setName(1, "Dee");
                Configuration.setGames(1, 4);
                // With No, the clear buttons leave both the name and the game count as set.
                Game.Call(Game.Get(options, "bCleanRecords"), "OnClick", EventArgs.Empty);
                Game.Call(Game.Get(options, "bCleanStatistic"), "OnClick", EventArgs.Empty);
                Assert.Equal("Dee", Configuration.getName(1));
                Assert.Equal(4, Configuration.getGames(1));

                answer = DialogResult.Yes;
                ((RadioButton)Game.Get(options, "radio4")).Checked = true;
                Assert.Equal(Configuration.Level.Profesional, Configuration.GameLevel);
                Assert.True(options.NeedNewGame);
                Game.Call(Game.Get(options, "bCleanRecords"), "OnClick", EventArgs.Empty);
                Game.Call(Game.Get(options, "bCleanStatistic"), "OnClick", EventArgs.Empty);
                Assert.Equal("NoName", Configuration.getName(1));
                Assert.Equal(0, Configuration.getGames(1));
            }
        }

        [Fact]
        public void OptionsSectionsSlideOpen()
        {
            using (frmMain form = Game.Start())
            using (frmSetting options = new frmSetting(true))
            {
                options.Show();
                Control game = (Control)Game.Get(options, "pGame");
                Control settings = (Control)Game.Get(options, "pSettings");
                Control video = (Control)Game.Get(options, "pVideo");

                // Each click is followed by a wait so the slide can finish before the tops are
                // read.
                Game.Call(settings, "OnClick", EventArgs.Empty);
                Game.Wait(600);
                // With settings open, video sits lower at 215; opening video lifts it to 110, and
                // opening game pushes settings down to 192.
                Assert.Equal(new[] { 87, 215 }, new[] { settings.Top, video.Top });
                Game.Call(video, "OnClick", EventArgs.Empty);
                Game.Wait(600);
                Assert.Equal(new[] { 87, 110 }, new[] { settings.Top, video.Top });
                Game.Call(game, "OnClick", EventArgs.Empty);
                Game.Wait(600);
                Assert.Equal(new[] { 192, 215 }, new[] { settings.Top, video.Top });
            }
        }
    }
}
