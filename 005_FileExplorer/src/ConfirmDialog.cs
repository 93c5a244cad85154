/*
 * A confirm dialog with a disabled text box that serves as its title, a word-wrapped message on a
 * black panel, and OK and Cancel buttons. Each button carries its own dialog result. Field
 * initializers build the label and the title box before any constructor body runs, so the
 * parameterless constructor can add them at once. The two-argument constructor chains to it and
 * then replaces the default title and message.
 */
using Bridezo.Controls;
using Bridezo.Controls.Classes;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Visuals;

namespace FileExplorer
{
    public class ConfirmDialog : Dialog
    {
        Label label = 
                new Label()
                              {
                                  Margin = 16,
                                  LineMode = LineMode.WordWrap,
                                  Alignment = Alignment.Left,
                                  Text = "Confirm"
                              };
        TextBox titleBox =
            new TextBox()
            {
                Text = "Confirm delete",
                Height = 48,
                Margin = new Margin (16,16,16, null),
                Enabled = false
            };

        public ConfirmDialog(string title, string message)
            : this()
        {
            this.titleBox.Text = title;
            this.Message = message;
        }


        public ConfirmDialog()
        {
            this.Height = 340;
            // The bottom edge is left open, so the fixed height of 340 decides how far down the
            // dialog reaches.
            this.Margin = new Margin(10, 100, 10, null);
            this.Alpha = 220;
            Controls.Add(titleBox);
            // The panel's top of 68 starts 4 below the title box, whose top of 16 plus height 48
            // ends at 64. Its bottom of 84 leaves room for the 64-high buttons at bottom 16, which
            // end at 80.
            var txtDeco = new TextureDecorator()
                            {
                                Margin = new Margin(16, 68, 16, 84),
                                TextColor = Color.White,
                                Color = Color.Black,
                                Gradiented = false,
                                Control = label
                            };

            Controls.Add(txtDeco);

            var ok = new DialogButton()
                        {
                            Text = "OK",
                            Color = Color.Green,
                            Size = new Size (160, 64),
                            Margin = new Margin(null, null, 16, 16),
                            Result = DialogResult.OK
                        };
            Controls.Add(ok);

            // The right margin of 186 places Cancel just left of OK, which spans 16 to 176 from
            // the right edge, leaving a gap of 10.
            var cancel = new DialogButton()
            {
                Text = "Cancel",
                Color = Color.Red,
                Size = new Size(160, 64),
                Margin = new Margin(null, null, 186, 16),
                Result = DialogResult.Cancel
            };
            Controls.Add(cancel);
           

           
        }

        /// <summary>
        /// The text lives only in the label, so reading the message returns whatever the label
        /// currently shows.
        /// </summary>
        public string Message
        {
            get
            {
                return label.Text;
            }
            set
            {
                label.Text = value;
            }
        }

    }
}
