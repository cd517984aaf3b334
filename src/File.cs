using System.IO;


namespace Lines
{
    static class Configuration
    {
        /// <summary>
        /// Directory of the executing assembly. Combining it with an empty string returns the
        /// directory unchanged.
        /// </summary>
        static internal string GamePath = Path.Combine(new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).Directory.FullName, "");
    }

    static class Highscore
    {
        static public int Points;
        static public string Nickname;
    }

}
