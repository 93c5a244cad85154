/*
 * Stand-in for the GoogleVoice library's voicemail: one WAV file of the mailbox folder (see
 * Connection). Download copies it to the program's local store on a worker thread, at the pace of
 * a phone's data link; Play and Stop play the local copy through System.Media.SoundPlayer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Media;
using System.Threading;

namespace GoogleVoice
{
    /// <summary>
    /// A voicemail of the mailbox.
    /// </summary>
    public class VoiceMail
    {
        private string source;
        private string localPath;
        private string displayName;
        private DateTime startDateTime;
        private SoundPlayer player;
        private bool downloading;

        /// <summary>
        /// Raised on the worker thread when Download has stored the audio.
        /// </summary>
        public event EventHandler DownloadComplete;

        internal VoiceMail(string source, string localPath)
        {
            this.source = source;
            this.localPath = localPath;
            string name = Path.GetFileNameWithoutExtension(source);
            startDateTime = DateTime.ParseExact(name.Substring(0, 12), "yyyyMMddHHmm", CultureInfo.InvariantCulture);
            displayName = name.Substring(13);
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        public DateTime DisplayStartDateTime
        {
            get { return startDateTime; }
        }

        public bool IsDownloaded
        {
            get { return File.Exists(localPath); }
        }

        /// <summary>
        /// Copies the audio to the local store on a worker thread, then raises DownloadComplete.
        /// A download already running is not started again: its end raises DownloadComplete.
        /// </summary>
        public void Download(string authToken)
        {
            if (downloading)
            {
                return;
            }
            downloading = true;
            ThreadPool.QueueUserWorkItem(delegate
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                // The copy gets its name only when whole, so IsDownloaded never sees half a file.
                using (Stream from = File.OpenRead(source))
                using (Stream to = File.Create(localPath + ".part"))
                {
                    byte[] block = new byte[1024];
                    int count;
                    while ((count = from.Read(block, 0, block.Length)) > 0)
                    {
                        to.Write(block, 0, count);
                        // About 8 KB a second, as the service sent it to a phone.
                        Thread.Sleep(125);
                    }
                }
                File.Move(localPath + ".part", localPath);
                downloading = false;
                EventHandler handler = DownloadComplete;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }

        public void Play()
        {
            if (player == null)
            {
                player = new SoundPlayer(localPath);
            }
            player.Play();
        }

        public void Stop()
        {
            if (player != null)
            {
                player.Stop();
            }
        }
    }
}
