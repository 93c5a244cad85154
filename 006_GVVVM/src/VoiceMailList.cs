/*
 * The first window: one entry per voicemail of the connection, its caller over its date and time.
 * A tap on an entry opens the voicemail's detail window.
 */
using System;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using FileExplorer;
using GoogleVoice;

namespace GVVVM
{
    public class VoiceMailList : Window
    {
        ListViewBase listView;
        Connection gvconn;

        public VoiceMailList(Connection thiscon)
        {
            gvconn = thiscon;
            Color = Color.Black;

            listView = new ListViewBase();
            listView.Margin = new Margin(0);
            listView.ItemHeight = StartMenuItem.ItemHeight;
            foreach (VoiceMail voiceMail in gvconn.GetVoiceMails())
            {
                StartMenuDetailChunk chunk = new StartMenuDetailChunk();
                chunk.Title = voiceMail.DisplayName;
                chunk.Details = voiceMail.DisplayStartDateTime.ToString("g");
                chunk.VoiceMail = voiceMail;
                chunk.Click += new EventHandler(chunk_Click);
                listView.Items.Add(chunk);
            }
            Controls.Add(listView);
        }

        void chunk_Click(object sender, EventArgs e)
        {
            new VoiceMailDetail(((StartMenuDetailChunk)sender).VoiceMail, gvconn).Show();
        }
    }
}
