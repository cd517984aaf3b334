/*
 * Keeps the game's settings, high scores and per-level statistics in one static XML document
 * loaded from and saved to sets.xml beside the executable, and checks registration against
 * registry values. Load must run before any property or get/set method, since they all read or
 * write nodes under the settings root of that shared document, and nothing reaches disk until
 * Save. The per-level members pick one of eight stats nodes from the current level and the
 * all-directions flag. Registration hashes the device owner name with RPN and compares the result
 * with a code stored under HKEY_LOCAL_MACHINE.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;

namespace Lines {
    /// <summary>
    /// Obrađuje svojstva aplikacije u sets.xml datoteci.
    /// </summary>
    abstract class Configuration {
        #region Enumeratori

        /// <summary>
        /// Numbers 1 to 4 are what the level node stores; GameLevel maps any other stored number to
        /// Fun, and ScoreLevel adds 4 on top of them to pick a stats slot.
        /// </summary>
        internal enum Level {
            Easy = 1,
            Fun = 2,
            Challenging = 3,
            Profesional = 4
        }

        /// <summary>
        /// Result of Registrated: OwnerChanged means the stored code still matches the owner name
        /// saved at registration but no longer matches the device's current owner name.
        /// </summary>
        internal enum RegistratedResult {
            NotRegister = 0,
            Register = 1,
            OwnerChanged = 2
        }

        #endregion

        #region Polja

        /// <summary>
        /// Directory holding the first module of the running assembly; Load and Save build the
        /// sets.xml path from it, and GamePath can replace it before they run.
        /// </summary>
        private static string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        /// <summary>
        /// Single shared in-memory copy of sets.xml; every setting property and get/set method
        /// works on it, so changes are lost unless Save is called.
        /// </summary>
        private static XmlDocument document = new XmlDocument();

        /// <summary>
        /// Kept only in memory, not in the XML; the GameLevel setter derives it, which is why Load
        /// reassigns the level after reading the file.
        /// </summary>
        private static int chanceAllColor;

        #endregion

        #region Privatna svojstva

        /// <summary>
        /// Score na osnovu koga se želi vratiti score sa trenutnim stanjem kalkulacije aplikacije.
        /// </summary>
        private static int ScoreLevel {
            get {
                // Level 1..4 plus 4 when all directions are on gives slots 1..8, the same range
                // ResetScores and ResetSatistic fill; for example Challenging (3) with
                // AllDirection true gives 7, so the per-level properties use the level7 node.
                Int32 lvl = (Int32)GameLevel;
                lvl += AllDirection == true ? 4 : 0;
                return lvl;
            }
        }

        #endregion

        #region Publicna svojstva

        /// <summary>
        /// Ime uređaja vlasnika.
        /// </summary>
        internal static string DeviceOwner {
            get {
                // The owner is stored as a binary value; a missing key or value gives null and so
                // an empty name.
                object objectOwner = Registry.GetValue(@"HKEY_CURRENT_USER\ControlPanel\Owner", "Owner", null);
                if (objectOwner != null) {
                    byte[] bytes = (byte[])objectOwner;
                    string r = "";
                    // Decodes up to 35 UTF-16 little-endian characters, two bytes each, stopping
                    // at the first zero character; bytes 0x41 and 0x00 form 65, the character A.
                    for (int i = 0; i < 70; i += 2) {
                        int val = bytes[i] + (bytes[i + 1] << 8);
                        if (val == 0) {
                            break;
                        }
                        char c = (char)val;
                        r += c;
                    }
                    return r;
                } else {
                    return "";
                }
            }
        }

        /// <summary>
        /// Pokušaj registracije.
        /// </summary>
        /// <returns></returns>
        internal static bool Register(string code) {
            RPN rpn = new RPN();
            // The code is accepted only if it equals the five-digit RPN hash of the current device
            // owner name; the owner and the code are then written as separate values under
            // HKEY_LOCAL_MACHINE\SOFTWARE, with CreateSubKey opening each key level if it already
            // exists.
            if (code == rpn.ParseRNP(DeviceOwner)) {
                Registry.LocalMachine.CreateSubKey("SOFTWARE")
                    .CreateSubKey("ralvetra")
                    .CreateSubKey("Lines")
                    .SetValue("owner", DeviceOwner);
                Registry.LocalMachine.CreateSubKey("SOFTWARE")
                    .CreateSubKey("ralvetra")
                    .CreateSubKey("Lines")
                    .SetValue("code", code);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Ime registrovanog korisnika.
        /// </summary>
        internal static string RegName {
            get {
                object obuild = null;
                // GetValue returns the passed default, here null, when the value is absent, and
                // null when the key is absent, so null means no owner is stored.
                obuild = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ralvetra\Lines", "owner", obuild);
                if (obuild == null) {
                    return null;
                }
                return (string)obuild;
            }
        }

        /// <summary>
        /// Kod registracije korisnika.
        /// </summary>
        internal static string RegCode {
            get {
                object obuild = null;
                // Same lookup as RegName but for the saved code; null when no code value is
                // stored.
                obuild = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ralvetra\Lines", "code", obuild);
                if (obuild == null) {
                    return null;
                }
                return (string)obuild;
            }
        }

        /// <summary>
        /// Status registracije.
        /// </summary>
        internal static RegistratedResult Registrated {
            get {
                RPN rpn = new RPN();
                string owner = RegName;
                string code = RegCode;
                // The checks run in order: no stored code means unregistered; a code matching the
                // current device owner is a full registration; otherwise a code matching the owner
                // saved at registration means the device owner name has changed since then.
                if (code == null) {
                    return RegistratedResult.NotRegister;
                }
                if (code == rpn.ParseRNP(DeviceOwner)) {
                    return RegistratedResult.Register;
                }
                if (owner == null) {
                    return RegistratedResult.NotRegister;
                }
                if (code == rpn.ParseRNP(owner)) {
                    return RegistratedResult.OwnerChanged;
                }
                return RegistratedResult.NotRegister;
            }
        }

        #endregion

        #region Metode

        #region Reading / Writing

        /// <summary>
        /// Učitvanje konfiguracije aplikacije.
        /// </summary>
        internal static void Load() {
            // Reads the whole file into the shared document; the properties assume it has a
            // settings root.
            document.Load(appPath + @"\sets.xml");
            // Reassigning the level runs its setter, which writes the level back and restores
            // ChanceAllColor, the one value not kept in the file; a stored 3 gives 20, and an
            // out-of-range stored number reads as Fun and is rewritten as 2 with chance 50.
            GameLevel = GameLevel;
        }

        /// <summary>
        /// Snimanje konfiguracije aplikacije.
        /// </summary>
        internal static void Save() {
            // Writes the shared document back to the same path Load used, unless GamePath changed
            // it in between.
            document.Save(appPath + @"\sets.xml");
        }

        #endregion

        #region Reset

        /// <summary>
        /// Resetovanje svih score-ova na podrazumevane vrednosti.
        /// </summary>
        internal static void ResetScores() {
            // Slots 1..8 cover every ScoreLevel value: four levels, each with and without all
            // directions.
            for (Int32 i = 1; i <= 8; i++) {
                setName(i, "NoName");
                setScore(i, 20);
            }
        }

        /// <summary>
        /// Resetovanje statistike na poraizmevane vrednosti.
        /// </summary>
        internal static void ResetSatistic() {
            // Clears the statistics counters of all eight slots but leaves names and best scores
            // as they are.
            for (int i = 1; i <= 8; i++) {
                setBalls(i, 0);
                setGames(i, 0);
                setScores(i, 0);
            }
        }

        #endregion

        #region Properties Metode

        /// <summary>
        /// Postavlja/Vraća putanju programa.
        /// </summary>
        internal static string GamePath {
            get {
                return appPath;
            }
            set {
                // Changing the path only affects later Load and Save calls; the loaded document
                // stays as it is.
                appPath = value;
            }
        }

        /// <summary>
        /// Postavlja/Vraća da li podrška za boje kuglica.
        /// </summary>
        internal static bool ColorBalls {
            get {
                // Values are written with bool.ToString as True or False, which Boolean.Parse
                // reads back.
                return Boolean.Parse(document["settings"]["colorBalls"].InnerText);
            }
            set {
                document["settings"]["colorBalls"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Postavlja/Vraća nivo igre (Easy ... Profesional).
        /// </summary>
        internal static Level GameLevel {
            get {
                Int32 val = Int32.Parse(document["settings"]["level"].InnerText);
                // Any stored number outside 1..4 falls back to 2, Fun; a non-numeric value makes
                // Int32.Parse throw.
                val = val < 1 || val > 4 ? 2 : val;
                return (Level)val;
            }
            set {
                // Stored as the enum's number, not its name, so the getter can parse it as an
                // integer.
                document["settings"]["level"].InnerText = ((Int32)value).ToString();

                // Sets ChanceAllColor per level: Easy 100, Fun 50, Challenging 20, Profesional 0;
                // any other value leaves the previous chance unchanged.
                switch (value) {
                    default:
                        break;
                    case Level.Profesional:
                        ChanceAllColor = 0;
                        break;
                    case Level.Easy:
                        ChanceAllColor = 100;
                        break;
                    case Level.Fun:
                        ChanceAllColor = 50;
                        break;
                    case Level.Challenging:
                        ChanceAllColor = 20;
                        break;
                }
            }
        }

        /// <summary>
        /// Postavlja/Vraća brzinu kuglica.
        /// </summary>
        internal static UInt32 BallSpeed {
            get {
                return UInt32.Parse(document["settings"]["ballSpeed"].InnerText);
            }
            set {
                document["settings"]["ballSpeed"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Postavlja/Vraća da li se koriste zvuci
        /// </summary>
        internal static bool Sound {
            get {
                return Boolean.Parse(document["settings"]["sound"].InnerText);
            }
            set {
                document["settings"]["sound"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Postavlja/Vraća da li je uključena opcija svih smerova.
        /// </summary>
        internal static bool AllDirection {
            get {
                return Boolean.Parse(document["settings"]["allDirection"].InnerText);
            }
            set {
                document["settings"]["allDirection"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Postavlja/Vraća mogućnot automatskog snimanja pri izlazak iz igre.
        /// </summary>
        internal static bool AutoSave {
            get {
                return Boolean.Parse(document["settings"]["autoSave"].InnerText);
            }
            set {
                document["settings"]["autoSave"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Postavlja/Vraća šansu za generisanje obojene kuglice.
        /// </summary>
        internal static int ChanceAllColor {
            get {
                return chanceAllColor;
            }
            set {
                chanceAllColor = value;
            }
        }

        /// <summary>
        /// Vraća ime nivoa igre
        /// </summary>
        internal static string LevelName {
            get {
                string val = GameLevel.ToString();
                // Appends ++ when all directions are on, so Fun with AllDirection reads Fun++.
                val += AllDirection == true ? "++" : "";
                return val;
            }
        }

        /// <summary>
        /// Vraća ime na osnovu tačnog score-a.
        /// </summary>
        internal static string Name {
            get {
                // Name, Score, Games, Balls and Scores all address the stats node chosen by
                // ScoreLevel, so changing GameLevel or AllDirection switches which slot they read
                // and write.
                return document["settings"]["stats"]["level" + ScoreLevel]["name"].InnerText;
            }
            set {
                document["settings"]["stats"]["level" + ScoreLevel]["name"].InnerText = value;
            }
        }

        /// <summary>
        /// Vraća score na osnovu tačnog score-a.
        /// </summary>
        internal static Int32 Score {
            get {
                return Int32.Parse(document["settings"]["stats"]["level" + ScoreLevel]["score"].InnerText);
            }
            set {
                document["settings"]["stats"]["level" + ScoreLevel]["score"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Vraća igre na osnovu tačnog score-a.
        /// </summary>
        internal static Int32 Games {
            get {
                return Int32.Parse(document["settings"]["stats"]["level" + ScoreLevel]["games"].InnerText);
            }
            set {
                document["settings"]["stats"]["level" + ScoreLevel]["games"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Vraća lopte na osnovu tačnog score-a.
        /// </summary>
        internal static Int32 Balls {
            get {
                return Int32.Parse(document["settings"]["stats"]["level" + ScoreLevel]["balls"].InnerText);
            }
            set {
                document["settings"]["stats"]["level" + ScoreLevel]["balls"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Vraća score na osnovu tačnog score-a.
        /// </summary>
        internal static Int32 Scores {
            get {
                return Int32.Parse(document["settings"]["stats"]["level" + ScoreLevel]["scores"].InnerText);
            }
            set {
                document["settings"]["stats"]["level" + ScoreLevel]["scores"].InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Vraća da li postoji migovati za score na osnovu tačnog score-a.
        /// </summary>
        internal static Boolean FlaingScore {
            get {
                // A single flag directly under settings, shared by all levels, unlike the per-slot
                // values above.
                return Boolean.Parse(document["settings"]["flaingScore"].InnerText);
            }
            set {
                document["settings"]["flaingScore"].InnerText = value.ToString();
            }
        }

        #endregion

        #region Get/Set Metode

        public static string getName(Int32 i) {
            // The get/set methods address slot i directly instead of through ScoreLevel; i should
            // be 1..8, as a missing levelN node makes the indexer return null and the access
            // throw.
            return document["settings"]["stats"]["level" + i]["name"].InnerText;
        }

        public static Int32 getScore(Int32 i) {
           return Int32.Parse(document["settings"]["stats"]["level" + i]["score"].InnerText);
        }

        public static Int32 getGames(Int32 i) {
            return Int32.Parse(document["settings"]["stats"]["level" + i]["games"].InnerText);
        }

        public static Int32 getBalls(Int32 i) {
            return Int32.Parse(document["settings"]["stats"]["level" + i]["balls"].InnerText);
        }

        public static Int32 getScores(Int32 i) {
            return Int32.Parse(document["settings"]["stats"]["level" + i]["scores"].InnerText);
        }

        public static void setName(Int32 i, string value) {
            document["settings"]["stats"]["level" + i]["name"].InnerText = value; 
        }

        public static void setScore(Int32 i, Int32 value) {
            document["settings"]["stats"]["level" + i]["score"].InnerText = value.ToString() ;
        }

        public static void setGames(Int32 i, Int32 value) {
            document["settings"]["stats"]["level" + i]["games"].InnerText = value.ToString();
        }

        public static void setBalls(Int32 i, Int32 value) {
            document["settings"]["stats"]["level" + i]["balls"].InnerText = value.ToString();
        }

        public static void setScores(Int32 i, Int32 value) {
            document["settings"]["stats"]["level" + i]["scores"].InnerText = value.ToString();
        }

        #endregion
        
        #endregion
    }
}
