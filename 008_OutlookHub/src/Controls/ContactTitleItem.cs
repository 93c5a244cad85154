/*
 * Builds a contact's header tile: a wrapping name and company/job text stacked beside a 128×128
 * picture, on a translucent white band. The constructor lays out the controls and then calls
 * SetContact once. SetContact calls CreateImage only when the contact has a picture, so at most
 * one texture is made. That texture is kept in a field so that Dispose can release it.
 */
using System.Text;
using Bridezo.Controls;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Drawing;
using OutlookHub.Images;
using OutlookHub.Utils;
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;
using Bridezo.Windows;

namespace OutlookHub.Controls
{
    public class ContactTitleItem : ContainerItem
    {
        private Label label;
        private Label details;
        private PictureBox picture;
        /// <summary>
        /// Only set by CreateImage, so it stays null when the contact has no picture or the default
        /// image is shown.
        /// </summary>
        private Texture texture;

        public ContactTitleItem(Contact contact)
        {
            TextColor = Color.White;

            // The 138 right margin on both labels leaves room for the 128-wide picture plus its 5
            // margin on the right.
            label = new Label()
            {
                Font = FontPool.MediumRegularFont,
                AutoSize = true,
                LineMode = LineMode.Wrap,
                Margin = new Margin(5, 5, 138, 5)
            };

            details = new Label()
            {
                AutoSize = true,
                LineMode = LineMode.Wrap,
                Margin = new Margin(5, 5, 138, 15),
                Opacity = 220
            };

            picture = new PictureBox()
            {
                Width = 128,
                Height = 128,
                Margin = new Margin(null, 5, 5, null)
            };

            var textStack = new StackPanel() { Orientation = StackPanelOrientation.Vertical, Margin = new Margin(0), Alignment = StackPanelAlignment.Far };
            textStack.Controls.Add(label, details);

            var stack = new AutoSizePanel() { Margin = new Margin(10, 10, 10, null) };
            // The panel must be set as Control before children are added, so the item owns the
            // whole layout tree.
            Control = stack;
            stack.Controls.Add(textStack, picture);

            AutoHeight = true;
            Background = PhoneColors.FromArgb(64, 255, 255, 255);
            Margin = new Margin(0, 0, 0, 24);
            SetContact(contact);
        }

        protected override void Dispose(bool dispose)
        {
            DisposeObject(texture);
            base.Dispose(dispose);
        }

        private void SetContact(Contact contact)
        {
            if (contact != null)
            {
                label.Text = contact.FileAs;
                // Without a contact picture, the shared ImagePool.Contact texture is shown; it is
                // not stored in the texture field, so Dispose leaves it alone.
                picture.Image = contact.Picture != null ? CreateImage(contact) : ImagePool.Contact;

                var builder = new StringBuilder();

                builder.Append(contact.CompanyName);
                // A line break is added only when a company was written: company "A" and title "B"
                // give two lines, while an empty company gives just "B".
                if (builder.Length > 0)
                    builder.AppendLine();
                builder.Append(contact.JobTitle);

                details.Text = builder.ToString();
            }
        }

        private Texture CreateImage(Contact contact)
        {
            var img = contact.Picture;
            Texture texture = new Texture();
            int w = img.Width;
            int h = img.Height;
            // The canvas is cleared to Fuchsia, the same color passed to CreateCanvas, so any area
            // the photo does not cover shows that color.
            using (var canvas = texture.CreateCanvas(128, 128, TextureFormat.RGBA5551, Color.Fuchsia))
            {
                var g = canvas.Graphics;
                g.Clear(Color.Fuchsia);

                // Scales the photo to height 128 and right-aligns it. For example, 100×200 gives
                // nw 64 and rd 64, so it is drawn at x 64–128. A size of 200×100 gives nw 256 and
                // rd -128, so the left half falls off the canvas.
                int nw = 128 * w / h;
                int rd = 128 - nw;
                g.DrawImage(img, new Rectangle(rd, 0, nw, 128), new Rectangle(0, 0, w, h), GraphicsUnit.Pixel);
            }
            this.texture = texture;
            return texture;
        }
    }
}
