/*
 * Starts the voicemail viewer: connects to the voice service with the settings of the program's
 * config file and shows the list of voicemails in a window of the phone screen's size.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using GoogleVoice;

namespace GVVVM
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // The mailbox folder is relative to the program; downloads are kept in the user's local data.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["VoiceMailFolder"]);
            string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GVVVM");
            Connection connection = new Connection(ConfigurationManager.AppSettings["AuthToken"], folder, store);

            Form form = new Form();
            form.Text = "Visual Voicemail";
            Bridezo.Core.Screen.Initialize(form);
            new VoiceMailList(connection).Show();
            System.Windows.Forms.Application.Run(form);
        }
    }
}
