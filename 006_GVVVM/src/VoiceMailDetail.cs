using System;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Controls.Base;
using System.Drawing;
using Bridezo.Controls.Classes;
using Bridezo.Animations;
using GoogleVoice;


namespace GVVVM
{
    public class VoiceMailDetail : Window
    {
        Toolbar toolbar;
        Label lblTitle;
        Label lblStatus;
        BackgroundDecorator background;
        Button b1;
        Button b2;
        VoiceMail voiceMail;
        Connection  gvconn;

        static VoiceMailDetail(){
        }

        private void CloseForm()
        {
            // Slide the window upwards with a smooth fading transition.
            Hide(Bridezo.UI.TransitionMask.Top | Bridezo.UI.TransitionMask.Fade);
        }

        string statusText = "";

        public VoiceMailDetail(VoiceMail thisVoiceMail, Connection thiscon)
        {
            //standard GUI window format (you should have seen this before)
            ControlFlags = ControlFlags.NotCloseable;
            background = new BackgroundDecorator();
            background.Color = Color.Silver;
            background.Margin = new Margin(0);
            Controls.Add(background);
            
            gvconn = thiscon;

            //Use the downloaded VoiceMail or download a new one.
            voiceMail = thisVoiceMail;
            if (!voiceMail.IsDownloaded)
            {
                statusText = "Downloading...";
            }
            else { statusText = ""; }

            //Add a close button to the upper left corner.
            toolbar = new Toolbar();
            Toolbar = toolbar;
            toolbar.LeftButton.Text = "Back";
            toolbar.LeftButton.Click += (s, e) => CloseForm();


            //Label for person who made the voicemail, and the label's location.
            lblTitle = new Label();
            lblTitle.Text = voiceMail.DisplayName + " on " + voiceMail.DisplayStartDateTime.ToShortDateString() + " at " + voiceMail.DisplayStartDateTime.ToShortTimeString();
            lblTitle.Location = new Point(Screen.Width / 15, 10);
            Controls.Add(lblTitle);

            //Label for "Downloading...", "Downloaded", etc.
            lblStatus = new Label();
            lblStatus.Text = statusText;
            lblStatus.Location = new Point(Screen.Width / 15, 30);
            Controls.Add(lblStatus);

            //Set the buttons
            b1 = new Button();
            b1.Text = "Play";
            b1.Color = Color.Blue;
            b1.Location = new Point(Screen.Width / 6, Screen.Height / 6);
            b1.Size = new Size(Screen.Width / 3, Screen.Height / 10);

            b2 = new Button();
            b2.Text = "Stop";
            b2.Color = Color.Blue;
            b2.Location = new Point((Screen.Width / 6) * 3, Screen.Height / 6);
            b2.Size = new Size(Screen.Width / 3, Screen.Height / 10);

            if (voiceMail.IsDownloaded)
            {
                b1.Enabled = true;
                b2.Enabled = true;
            }
            else
            {
                b1.Enabled = false;
                b2.Enabled = false;
            }

            //Call the Play() and Stop() methods in the VoiceMail.
            b1.Click += new EventHandler(b1_Click);
            b2.Click += new EventHandler(b2_Click);



            Controls.Add(b1);
            Controls.Add(b2);

            // The download starts once the controls that its completion updates exist.
            if (!voiceMail.IsDownloaded)
            {
                voiceMail.DownloadComplete += new EventHandler(thisVoiceMail_DownloadComplete);
                voiceMail.Download(gvconn.AuthToken);
            }
        }


        void b1_Click(object sender, EventArgs e)
        {
            voiceMail.Play();
        }

        void b2_Click(object sender, EventArgs e)
        {
            voiceMail.Stop();
        }

        void thisVoiceMail_DownloadComplete(object sender, EventArgs e)
        {

            

            try
            {
                this.b1.Enabled = true;
                this.b2.Enabled = true;
            }
            catch { }

            this.statusText = "Downloaded";
            this.lblStatus.Text = "Downloaded";
            
        }
    }
}
