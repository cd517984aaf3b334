using System;
using System.IO;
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
                Assert.Equal(5, Game.Count(form));
                Assert.All(Game.Queue(form), b => Assert.NotEqual(Lopta.Colors.Prazno, b.Boja));
                Assert.Equal(0, Game.Get(form, "score"));
                Assert.Equal("Fun", Configuration.LevelName);
            }

            // 81 cells column by column, 4 queued colours, then the score, low byte first;
            // colours are stored plus 10, so 9 is an empty cell.
            byte[] save = new byte[89];
            for (int i = 0; i < 81; i++) save[i] = (byte)(i % 9 == 0 ? 10 + (i / 9) % 8 : 9);
            save[81] = 11; save[82] = 12; save[83] = 13; save[84] = 14;
            save[85] = 0x2C; save[86] = 0x01;
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, save);
            using (frmMain form = Game.Start(file))
            {
                for (int x = 0; x < 9; x++)
                    for (int y = 0; y < 9; y++)
                        Assert.Equal(y == 0 ? (Lopta.Colors)(x % 8) : Lopta.Colors.Prazno, form.Balls[x, y].Boja);
                Assert.Equal(new[] { Lopta.Colors.Zelena, Lopta.Colors.Plava, Lopta.Colors.SvetloPlava, Lopta.Colors.Bela },
                    Array.ConvertAll(Game.Queue(form), b => b.Boja));
                Assert.Equal(300, Game.Get(form, "score"));
            }
        }
    }
}
