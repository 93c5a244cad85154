/*
 * Shows one voicemail's caller, date and download status in a window, with Play and Stop buttons
 * that call the voicemail's own playback methods. A voicemail that is not yet downloaded opens
 * with both buttons disabled and "Downloading..." shown. The constructor then subscribes to
 * DownloadComplete and starts the download with the connection's auth token. The completion
 * handler enables the buttons and changes the status to "Downloaded". The Back button hides the
 * window with a transition.
 */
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
        Button btnPlay;
        Button btnStop;
        VoiceMail voiceMail;
        /// <summary>
        /// Used only for its AuthToken when a download has to start.
        /// </summary>
        Connection  gvconn;

        static VoiceMailDetail(){
        }

        private void CloseForm()
        {
            // Slide the window upwards with a smooth fading transition.
            Hide(Bridezo.UI.TransitionMask.Top | Bridezo.UI.TransitionMask.Fade);
        }

        /// <summary>
        /// Copied into lblStatus once in the constructor; the completion handler then sets both the
        /// field and the label.
        /// </summary>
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
            // An already downloaded voicemail starts with an empty status line.
            if (!voiceMail.IsDownloaded)
            {
                statusText = "Downloading...";
            }
            else { statusText = ""; }

            //Add a close button to the upper left corner.
            toolbar = new Toolbar();
            Toolbar = toolbar;
            toolbar.LeftButton.Text = "Back";
            // The window cannot be closed by other means, so this button is how it leaves the
            // screen.
            toolbar.LeftButton.Click += (s, e) => CloseForm();


            //Label for person who made the voicemail, and the label's location.
            lblTitle = new Label();
            lblTitle.Text = voiceMail.DisplayName + " on " + voiceMail.DisplayStartDateTime.ToShortDateString() + " at " + voiceMail.DisplayStartDateTime.ToShortTimeString();
            // Both labels share a left edge at a fifteenth of the screen width, e.g. x 32 on a
            // 480-pixel screen.
            lblTitle.Location = new Point(Screen.Width / 15, 10);
            Controls.Add(lblTitle);

            //Label for "Downloading...", "Downloaded", etc.
            lblStatus = new Label();
            lblStatus.Text = statusText;
            lblStatus.Location = new Point(Screen.Width / 15, 30);
            Controls.Add(lblStatus);

            //Set the buttons
            btnPlay = new Button();
            btnPlay.Text = "Play";
            btnPlay.Color = Color.Blue;
            btnPlay.Location = new Point(Screen.Width / 6, Screen.Height / 6);
            btnPlay.Size = new Size(Screen.Width / 3, Screen.Height / 10);

            btnStop = new Button();
            btnStop.Text = "Stop";
            btnStop.Color = Color.Blue;
            // Example on a 480-pixel-wide screen: Play spans x 80 to 240 and Stop spans 240 to
            // 400, so they meet with no gap.
            btnStop.Location = new Point((Screen.Width / 6) * 3, Screen.Height / 6);
            btnStop.Size = new Size(Screen.Width / 3, Screen.Height / 10);

            // Playback is possible only once the audio has been downloaded.
            if (voiceMail.IsDownloaded)
            {
                btnPlay.Enabled = true;
                btnStop.Enabled = true;
            }
            else
            {
                btnPlay.Enabled = false;
                btnStop.Enabled = false;
            }

            //Call the Play() and Stop() methods in the VoiceMail.
            btnPlay.Click += new EventHandler(btnPlay_Click);
            btnStop.Click += new EventHandler(btnStop_Click);



            Controls.Add(btnPlay);
            Controls.Add(btnStop);

            // The download starts once the controls that its completion updates exist.
            if (!voiceMail.IsDownloaded)
            {
                // Subscribing before calling Download means a completion raised during that call
                // still reaches the handler.
                voiceMail.DownloadComplete += new EventHandler(thisVoiceMail_DownloadComplete);
                voiceMail.Download(gvconn.AuthToken);
            }
        }


        void btnPlay_Click(object sender, EventArgs e)
        {
            voiceMail.Play();
        }

        void btnStop_Click(object sender, EventArgs e)
        {
            voiceMail.Stop();
        }

        /// <summary>
        /// Runs when the voicemail reports that its download has finished, and leaves the window
        /// ready for playback.
        /// </summary>
        void thisVoiceMail_DownloadComplete(object sender, EventArgs e)
        {

            

            try
            {
                this.btnPlay.Enabled = true;
                this.btnStop.Enabled = true;
            }
            catch { }

            this.statusText = "Downloaded";
            this.lblStatus.Text = "Downloaded";
            
        }
    }
}
