/*
 * Keeps one points value and one nickname in process-wide static fields.
 */
using System.IO;


namespace Lines
{
    static class Highscore
    {
        static public int Points;
        static public string Nickname;
    }

}
