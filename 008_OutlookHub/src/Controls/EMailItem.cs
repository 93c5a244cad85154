/*
 * Shows one Message as a list row: sender as the title (bold when unread), subject below it in the
 * accent color, and date and size in a 100-pixel column on the right, with a checkbox on the left
 * that slides in and out. OnDataChanged copies the bound Message into the labels and restores its
 * checked state. IsChecked writes each change to both the Message and the checkbox. The checkbox
 * width is animated through a registered property accessor. Panning left while the checkbox is
 * shown cancels the pan and raises a command to leave select mode.
 */
using System.Globalization;

using OutlookHub.Models;
using OutlookHub.Utils;
using OutlookHub.Controllers;

using Bridezo;
using Bridezo.OpenGL;
using Bridezo.UI;

using Bridezo.Drawing;

using Bridezo.Controls;
using Bridezo.Windows;
using Bridezo.Animations;
using Bridezo.Controls.Base;

using Bridezo.Shapes;

namespace OutlookHub.Controls
{
    public class EMailItem : ContainerItem
    {
        private Message message;
        private Label titleLabel, detailsLabel;
        private Label dateLabel, sizeLabel;
        private CheckBox checkBox;
        private bool isCheckBoxVisible;

        /// <summary>
        /// Animatable width property of the checkbox; its setter also ties visibility to width, so
        /// the box is hidden at 0 and visible at any positive width during the animation.
        /// </summary>
        static PropertyAccessor<EMailItem, int> CheckBoxWidthProperty = PropertyAccessor.Register<EMailItem, int>("CBWidth",
             (EMailItem c) => { return c.checkBox.Width; },
             (EMailItem c, int v) => { c.checkBox.Width = v; c.checkBox.Visible = v>0; });

        public EMailItem()
        {
            CanPan = true;

            Margin = new Margin(0, 0, 12, 10);

            titleLabel = new Label
            {
                Font = FontPool.MediumRegularFont,
                Margin = new Margin(5, 5, 5, 0),
                LineMode = LineMode.NoBreaks,
                AutoSize = true
            };

            detailsLabel = new Label
            {
                Margin = new Margin(5, 0, 0, 0),
                Opacity = 200,
                LineMode = LineMode.Clip | LineMode.BreakByCharacters,
                AutoSize = false,
                LineAlignment = Alignment.Near,
                TextColor = PhoneColors.Accent
            };

            dateLabel = new Label
            {
                Margin = new Margin(5, 5, 5, null),
                FontScale = 0.75f,
                LineAlignment = Alignment.Near,
                Alignment = Alignment.Far, Height=24,
            };

            sizeLabel = new Label
            {
                Margin = new Margin(5, 2, 5, null),
                FontScale = 0.75f,
                LineAlignment = Alignment.Near,
                Alignment = Alignment.Far, 
                Height = 24,
            };


            StackPanel dateStack = new StackPanel { Margin=new Margin(null,0,0,0), Width = 100, Height = 140, Alignment=StackPanelAlignment.Far };
            dateStack.Controls.Add(dateLabel, sizeLabel);

            StackPanel textStack = new StackPanel { Margin = new Margin(0, 0, 5,0), FillControlIndex = 1 };
            textStack.Controls.Add(titleLabel, detailsLabel);

            // Starts collapsed and hidden; IsCheckBoxVisible later animates the width between 0
            // and 64.
            checkBox = new CheckBox { Margin = new Margin(false, true) { Left=5}, Width=0, Visible=false };
            checkBox.CheckedChanged += checkBox_CheckedChanged;

            StackPanel stackRoot = new StackPanel { Margin = Margin.Zero, FillControlIndex = 1, Orientation = StackPanelOrientation.Horizontal};
            stackRoot.Controls.Add(checkBox, textStack, dateStack);

            AutoHeight = false;
            Height = 140;
            

            Control = stackRoot;
        }

        void checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // User toggles go through IsChecked so the bound Message is updated as well.
            this.IsChecked = checkBox.IsChecked;
        }

        public bool IsChecked
        {
            get { return checkBox.IsChecked; }
            set
            {
                // message stays null until OnDataChanged binds a Message, so only the checkbox
                // changes before then.
                if (message != null)
                    message.IsChecked = value;

                checkBox.IsChecked = value;
            }
        }

        public bool IsCheckBoxVisible
        {
            get { return isCheckBoxVisible; }
            set
            {
                // Starts an animation only on a real change, so repeated assignments of the same
                // value do nothing.
                if (isCheckBoxVisible != value)
                {
                    isCheckBoxVisible = value;
                    OnCheckboxVisibilityChanged();
                }
            }
        }

        private void OnCheckboxVisibilityChanged()
        {
            // 200 ms slide to 64 pixels when showing and to 0 when hiding.
            IntTransition transition = new IntTransition
            {
                Duration = 200,
                To = (isCheckBoxVisible ? 64 : 0)
            };

            CheckBoxWidthProperty.Animate(this, transition);
        }

        protected override void OnDataChanged()
        {
            base.OnDataChanged();

            // Data that is not a Message leaves message null and the labels unchanged.
            message = DataValue as Message;
            if (message != null)
            {
                bool isRead = message.ReadFlag;

                titleLabel.Font = (isRead ? FontPool.MediumRegularFont : FontPool.MediumBoldFont);
                titleLabel.Text = (message.Sender != null ? message.Sender : "{no sender}");

                detailsLabel.Text = message.Subject;
                sizeLabel.Text = GetSize(message.Size);
                dateLabel.Text = GetDate(message);

                // Restores the stored check state; through the setter this also writes the same
                // value back to the Message.
                IsChecked = message.IsChecked;
            }
        }

        /// <summary>
        /// Values under 4095 stay in bytes, otherwise they are integer-divided by 1024 and tested
        /// again. For example, 4095 gives "3 KB", 5000 gives "4 KB", and 5,000,000 becomes 4882,
        /// which is still at least 4095, so it gives "4 MB".
        /// </summary>
        string GetSize(int size)
        {
            if (size < 4095)
                return string.Format("{0} B", size);

            size /= 1024;

            if (size < 4095)
                return string.Format("{0} KB", size);

            size /= 1024;

            return string.Format("{0} MB", size);
        }

        protected override void OnBeginPan(PanEventArgs e)
        {
            // Only a left pan in select mode is marked handled and cancelled; every pan is still
            // passed to the base class.
            if (e.Direction == PanDirection.Left)
            {
                if (IsCheckBoxVisible)
                {
                    e.Handled = true;
                    e.Cancel = true;
                    RaiseCommand(OutlookCommands.DisableEMailItemSelectMode);
                }
            }

            base.OnBeginPan(e);
        }

        /// <summary>
        /// Today's mail shows the delivery time. A delivery date under 7 days before today shows
        /// the shortest day name, indexed by DayOfWeek with Sunday as 0. Anything older shows the
        /// short date. A date after today gives a negative day count, which also takes the day-name
        /// branch.
        /// </summary>
        private string GetDate(Message message)
        {
            System.DateTime dt = message.DeliveryDate;
            System.DateTime date = dt.Date;
            int days;

            if (date.Date.Equals(System.DateTime.Now.Date))
                return dt.ToShortTimeString();

            days = (System.DateTime.Now.Date - date).Days;
            if (days < 7) 
                return CultureInfo.CurrentUICulture.DateTimeFormat.ShortestDayNames[(int)date.DayOfWeek];

            return date.ToShortDateString();
        }
    }
}
