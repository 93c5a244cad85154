/*
 * Shows a single message as a scrolling page. The page holds the sender, subject and date labels,
 * a read-only body text box, and a toolbar with a back button and a disabled delete button. The
 * HTML body is converted to plain text on a thread-pool thread. The result is sent back to the UI
 * thread with Invoke and handed to SetText. SetText shows the text and fades it in only when
 * Visibility equals 1. Otherwise it keeps the text in contentText, and OnShown applies it later. A
 * failed conversion shows an error dialog whose two callbacks both go back.
 */
using System;
using Bridezo.Controls;
using OutlookHub.Utils;
using Bridezo.Images;
using Bridezo.Shapes;
using Bridezo.OpenGL;
using Bridezo.Windows;
using Bridezo.UI;
using System.Threading;
using OutlookHub.Models;
using System.Diagnostics;

namespace OutlookHub.Pages
{
    public class EMailDetailsPage : Page
    {
        /// <summary>
        /// Body text waiting for the page to reach Visibility 1, or null when nothing is waiting;
        /// SetText writes it and OnShown uses it.
        /// </summary>
        private string contentText = null;

        private TextBox content;

        private Label titleLabel;

        private Label fromLabel;

        /// <summary>
        /// Message passed to the constructor; InitializePage reads its header fields and LoadBody
        /// reads Body on a worker thread.
        /// </summary>
        private Message msg;

        public EMailDetailsPage(Message msg)
        {
            this.msg = msg;
            // msg must be assigned before this call, because InitializePage reads it and starts
            // the background body load.
            InitializePage();
        }
        
        private void InitializePage()
        {
            // Styling
            this.Styles = OutlookHub.Styles.StylePool.EmailDetails;
            Title = "EMAIL DETAILS";

            this.SetTransition(350, TransitionMask.SlideFromRight, TransitionMask.SlideFromRight);

             int margin =14;

            // Date
            Label dateLabel = new Label()
            {
                AutoSize = true,
                LineMode = LineMode.None,
                Text =msg.DeliveryDate.ToLongDateString(),
                Opacity= 220,
                Margin=new Margin(5,0,5,0),
                FontScale=.9f
                
                
            };

            // Sender Email
            this.fromLabel = new Label()
            {
                AutoSize = true,
                Margin = new Margin(5, 5,margin,5),
                Font =FontPool.BigRegularFont,
                LineMode = LineMode.WrapText,
                FontScale=1.2f,
                Text=msg.Sender
            };

            // Subject Title
            this.titleLabel = new Label()
            {
                AutoSize = true,
                Margin = new Margin(5,5,margin,10),
                LineMode = LineMode.WrapText,
                Text =msg.Subject,
                TextColor=PhoneColors.Accent,
                Font= FontPool.MediumRegularFont
            };

            // Message Body
            content = new TextBox()
            {
                AcceptReturn = true,
                Margin = new Margin(5,15,margin, 0),
                AutoHeight = true,
                ReadOnly = true,
                StateManager = textboxManager,
                Chrome = Shape.Empty
            };

            // Book container for scrollable page
            ScrollStackPanel page = new ScrollStackPanel() { Margin = Margin.Zero };
            // The order of adding sets the stacking order top to bottom: sender, subject, date,
            // then body.
            page.Controls.Add(fromLabel);
            page.Controls.Add(titleLabel);
            page.Controls.Add(dateLabel);
            
            page.Controls.Add(content);

            //Book to current Container
            base.Controls.Add(page);

            // Bottom Navigator Toolbar
            var toolbar = new Toolbar();
            toolbar.AddButton(SysImages.Back, Page.BackCommand);
            // Only the back button does anything; the recycle-bin button is created disabled and
            // has no command.
            toolbar.AddButton(SysImages.RecycleBin).Enabled = false;
            this.Toolbar = toolbar;

            // The load starts during construction, before the page is shown, so the result can
            // arrive while the page is not yet visible.
            GetBody();
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Applies body text that arrived before the page was shown; null or empty pending text
            // is skipped.
            if (!string.IsNullOrEmpty(contentText))
                SetText(contentText);
        }

        private void GetBody()
        {
            try
            {
                // t and d time only the queueing call, not the conversion, because
                // QueueUserWorkItem returns without waiting for the work item.
                int t = Environment.TickCount;

                ThreadPool.QueueUserWorkItem(delegate(object o)
                {
                    // A message that can't be read shows the error on the UI thread.
                    try
                    {
                        LoadBody(o);
                    }
                    catch (Exception ex)
                    {
                        // An exception on the pool thread never reaches the outer catch, so the
                        // error dialog is marshalled to the UI thread here.
                        Invoke(new ThreadStart(delegate
                        {
                            Bridezo.Controls.Forms.MessageDialog.Show("ERROR", ex.Message, GoBack, GoBack);
                        }));
                    }
                });
                int d = Environment.TickCount - t;
                Trace.WriteLine("Delay = " + d);
            }
            catch (Exception ex)
            {
                // Catches only failures while queueing the work item.
                Bridezo.Controls.Forms.MessageDialog.Show("ERROR", ex.Message, GoBack, GoBack);
            }
        }

        private void SetText(string s)
        {
            // Cleared first so the latest call wins: a visible page drops any stale pending text,
            // and a hidden one keeps only the newest.
            contentText = null;

            if (this.Visibility != 1)
                contentText = s;
            else
            {
                content.Text = s;
                // Opacity runs from 0 to 255 over a duration of 1300, so the body fades in from
                // fully transparent.
                IntTransition fadeIn = new IntTransition()
                {
                    From = 0,
                    To = 255,
                    Duration = 1300
                };
                Control.OpacityProperty.Animate(content, fadeIn);
            }
        }


        /// <summary>
        /// Static, so every instance's body text box shares this one state manager.
        /// </summary>
        private static VisualStateManager textboxManager = new VisualStateManager();

        

        private void LoadBody(object o)
        {
            // Lowest priority plus Sleep(0) yields to the UI thread, so the conversion competes
            // less with the page's slide-in transition.
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            Thread.Sleep(0);
            // do long task
            string body = msg.Body.HtmlToAscii();


            // Delay to guarantee a more or less fluid transition animation
            Thread.Sleep(100);

            // update UI with final result
            Invoke(new ThreadStart(delegate
            {
                // Runs on the UI thread; if the page is not yet at Visibility 1, the text is
                // stored for OnShown.
                SetText(body);
            }));
        }
    }
}
