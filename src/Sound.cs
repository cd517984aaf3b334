/*
 * Plays six wave sounds through the Windows CE PlaySound function in CoreDll. The constructor
 * reads each file under Configuration.GamePath\Sounds fully into memory, and each public method
 * plays one of them unless Turned is false. The nested Wav type wraps one sound and plays it
 * either from its in-memory bytes or, when it was built from a file name, straight from disk.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Lines
{
    class Sound
    {
        private Wav add;

        private Wav blow;

        private Wav blow2;

        private Wav jump;

        private Wav nomove;

        private Wav record;

        /// <summary>
        /// When false, every play method returns without sound; it starts as true.
        /// </summary>
        private bool turned = true;

        internal class Wav
        {
            private byte[] m_soundBytes;
            private string m_fileName;
            bool loop;
            private bool synchro;

            /// <summary>
            /// Defaults to false, so Play returns at once while the sound keeps playing
            /// (SND_ASYNC); true makes Play block until the sound ends.
            /// </summary>
            internal bool Synchro
            {
                get { return this.synchro; }
                set { this.synchro = value; }
            }

            [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
            static extern int WCE_PlaySound(string szSound, IntPtr hMod, int flags);

            [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
            static extern int WCE_PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);

            /// <summary>
            /// Only checks that the file exists now; PlaySound reads the file again on each Play. A
            /// missing file throws here.
            /// </summary>
            internal Wav(string fileName)
            {
                FileInfo fi = new FileInfo(fileName);
                if (fi.Exists)
                {
                    m_fileName = fileName;
                }
                else
                {
                    throw new Exception("Fail ne postoji!");
                }
            }

            /// <summary>
            /// Reads the whole stream into memory and closes it.
            /// </summary>
            internal Wav(Stream stream)
            {
                // The using block disposes the stream that was passed in, so the caller must not
                // use it afterwards; Read is called once for the whole length.
                using (stream)
                {
                    m_soundBytes = new byte[stream.Length];
                    stream.Read(m_soundBytes, 0, (int)stream.Length);
                }
            }

            /// <summary>
            /// Chooses file or memory mode by whether m_fileName was set, which only the file-name
            /// constructor does. The flags are OR-ed together: for example, memory mode with
            /// Synchro false and Loop true gives 1 | 4 | 8 = 13.
            /// </summary>
            internal void Play()
            {
                if (this.m_fileName != null)
                {
                    Sound.Wav.WCE_PlaySound(this.m_fileName, IntPtr.Zero, (Synchro ? (int)Flags.SND_SYNC : (int)Flags.SND_ASYNC) | (int)Flags.SND_FILENAME | (loop ? (int)Flags.SND_LOOP : 0));
                }
                else
                {
                    Sound.Wav.WCE_PlaySoundBytes(this.m_soundBytes, IntPtr.Zero, (Synchro ? (int)Flags.SND_SYNC : (int)Flags.SND_ASYNC) | (int)Flags.SND_MEMORY | (loop ? (int)Flags.SND_LOOP : 0));
                }
            }
            #region Flags

            /// <summary>
            /// These values go straight into PlaySound's flags argument; only SYNC, ASYNC, MEMORY,
            /// LOOP and FILENAME are used here.
            /// </summary>
            private enum Flags : int
            {
                /// <summary>play synchronously (default)</summary>
                SND_SYNC = 0,
                /// <summary>play asynchronously</summary>
                SND_ASYNC = 1,
                /// <summary>silence (!default) if sound not found</summary>
                SND_NODEFAULT = 2,
                /// <summary>pszSound points to a memory file</summary>
                SND_MEMORY = 4,
                /// <summary>loop the sound until next sndPlaySound</summary>
                SND_LOOP = 8,
                /// <summary>don't stop any currently playing sound</summary>
                SND_NOSTOP = 16,
                /// <summary>don't wait if the driver is busy</summary>
                SND_NOWAIT = 8192,
                /// <summary>name is a registry alias</summary>
                SND_ALIAS = 65536,
                /// <summary>alias is a predefined id</summary>
                SND_ALIAS_ID = 1114112,
                /// <summary>name is file name</summary>
                SND_FILENAME = 131072,
                /// <summary>name is resource name or atom</summary>
                SND_RESOURCE = 262148,
            }
            #endregion

            internal bool Loop
            {
                get { return loop; }
                set { loop = value; }
            }

        }

        /// <summary>
        /// A missing file makes File.OpenRead throw, so no Sound object is created; all six sounds
        /// load through the stream constructor and play from memory.
        /// </summary>
        internal Sound()
        {

            this.add = new Wav(File.OpenRead(Configuration.GamePath + "\\Sounds\\add.wav"));
            this.jump = new Wav(File.OpenRead(Configuration.GamePath + "\\Sounds\\jump.wav"));
            this.blow = new Wav(File.OpenRead(Configuration.GamePath + "\\Sounds\\blow.wav"));
            this.blow2 = new Wav(File.OpenRead(Configuration.GamePath + "\\Sounds\\blow2.wav"));
            this.nomove = new Wav(File.OpenRead(Configuration.GamePath + "\\Sounds\\nomove.wav"));
            this.record = new Wav(File.OpenRead(Configuration.GamePath + "\\Sounds\\record.wav"));

        }

        internal void Add()
        {
            if (turned) this.add.Play();
        }
        /// <summary>
        /// Plays the same jump.wav sound as Jump.
        /// </summary>
        internal void Move()
        {
            if (turned) this.jump.Play();
        }

        internal void Blow()
        {
            if (turned) this.blow.Play();
        }
        internal void Blow2()
        {
            if (turned) this.blow2.Play();
        }
        internal void Jump()
        {
            if (turned) this.jump.Play();
        }
        internal void Record()
        {
            if (turned) this.record.Play();
        }
        internal void NoMove()
        {
            if (turned) this.nomove.Play();
        }
        internal bool Turned
        {
            get { return this.turned; }
            set { this.turned = value; }
        }

    }
}
