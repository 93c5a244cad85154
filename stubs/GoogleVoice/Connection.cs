/*
 * Stand-in for the GoogleVoice library's connection to the Google Voice service, which is gone.
 * The sign-in is not rebuilt: the connection holds the auth token it is given, with no check.
 * The voice mailbox is a folder on this machine: each voicemail is a WAV file named
 * "yyyyMMddHHmm Caller.wav" (the time it was left and who left it).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GoogleVoice
{
    /// <summary>
    /// A signed-in connection to a voice mailbox.
    /// </summary>
    public class Connection
    {
        private string authToken;
        private string folder;
        private string localStore;

        /// <summary>
        /// Makes a connection to the mailbox in <paramref name="folder"/>; downloaded voicemails are
        /// kept in <paramref name="localStore"/>.
        /// </summary>
        public Connection(string authToken, string folder, string localStore)
        {
            this.authToken = authToken;
            this.folder = folder;
            this.localStore = localStore;
        }

        public string AuthToken
        {
            get { return authToken; }
        }

        /// <summary>
        /// Gets the voicemails in the mailbox, oldest first.
        /// </summary>
        public List<VoiceMail> GetVoiceMails()
        {
            string[] files = Directory.GetFiles(folder, "*.wav");
            Array.Sort(files, StringComparer.Ordinal);
            List<VoiceMail> voiceMails = new List<VoiceMail>();
            foreach (string file in files)
            {
                voiceMails.Add(new VoiceMail(file, Path.Combine(localStore, Path.GetFileName(file))));
            }
            return voiceMails;
        }
    }
}
