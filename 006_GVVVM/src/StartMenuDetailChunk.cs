/*
 * Shows one list row with a title, an optional multi-line detail text and an optional 84x84
 * picture on its right edge. Setting Title, Details or Image raises the text invalidation flag,
 * and OnLayout then repositions the child controls. The title fills the row when there are no
 * details and takes a single text line when there are.
 */
using System.Reflection;

using Bridezo.OpenGL;
using Bridezo.Controls;
using System.Drawing;
using GoogleVoice;
using FileExplorer;
using System;


namespace GVVVM
{
    public class StartMenuDetailChunk : ListViewItem
    {
        /// <summary>
        /// Child controls created once in the constructor and positioned only by OnLayout.
        /// </summary>
        private Label titleLabel;
        private Label detailLabel;
        private PictureBox image;

        /// <summary>
        /// Kept for callers to attach to the row; layout and drawing do not read it.
        /// </summary>
        private VoiceMail voiceMail;

        public StartMenuDetailChunk()
            : base()
        {
            titleLabel = new Label();
            titleLabel.Font = StartMenuItem.Font;
            titleLabel.Shadowed = true;
            titleLabel.TextColor = Color.White;
            titleLabel.LineAlignment = Alignment.Center;

            detailLabel = new Label();
            detailLabel.Shadowed = true;
            detailLabel.TextColor = Color.White;
            detailLabel.LineAlignment = Alignment.TopLeft;
            // Detail text wraps over several lines and is cut off where it exceeds the bounds
            // OnLayout gives it.
            detailLabel.LineMode = LineMode.Multiline | LineMode.Truncate;

            image = new PictureBox();
            // OnLayout uses this fixed size to reserve space on the right and centre the picture
            // vertically.
            image.Size = new Size(84, 84);
            image.Margin = new Margin(null, null, 8, null);
            image.Visible = false;


            this.Controls.Add(image);
            this.Controls.Add(titleLabel);
            this.Controls.Add(detailLabel);

            ShowBorderLine = false;
        }

        public string Title
        {
            get { return titleLabel.Text; }
            set
            {
                titleLabel.Text = value;
                // The text flag makes the next OnLayout pass recompute all child bounds.
                Invalidate(InvalidationFlag.InvalidText);
            }
        }

        public string Details
        {
            get { return detailLabel.Text; }
            set
            {
                detailLabel.Text = value;
                Invalidate(InvalidationFlag.InvalidText);
            }
        }

        public Texture Image
        {
            get { return image.Image; }
            set
            {
                image.Image = value;
                // Uses the text flag too, so OnLayout narrows the labels to make room for the
                // picture.
                Invalidate(InvalidationFlag.InvalidText);
            }
        }

        public string ImageResourcePath
        {
            set
            {
                Texture texture = new Texture();
                // Looks the name up among the embedded resources of the assembly whose code set
                // this property.
                System.IO.Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(value);

                if (stream == null)
                {
                    // A name that matches no embedded resource leaves the image unchanged and
                    // throws.
                    throw new ArgumentNullException("ImageResourcePath");
                }
                
                using (stream)
                {
                    texture.LoadFromStream(stream);
                }

                Image = texture;
            }
        }


        public VoiceMail VoiceMail
        {
            get { return voiceMail; }
            set { voiceMail = value; }
        }

        protected override void OnLayout()
        {
            // Bounds are recomputed only after a resize or a Title, Details or Image change.
            if (CheckFlag(InvalidationFlag.InvalidBounds | InvalidationFlag.InvalidText))
            {
                int x = 8;
                int width = Width - 8;

                if (Image != null)
                {
                    image.Visible = true;
                    // Example: Width 300 gives width 292 and then 212, so the picture sits at x
                    // 216 and ends at 300.
                    width = width - (image.Size.Width - 4);
                    image.Location = new Point(width + 4, (Height - image.Size.Height) / 2);
                }

                if (!String.IsNullOrEmpty(Details))
                {

                    detailLabel.Visible = true;

                    titleLabel.Bounds = new Rectangle(x, 4, width, titleLabel.Font.CharHeight + 2);
                    // Example: with CharHeight 20 the title ends at y 26, so details start at y 30
                    // and take Height minus 32.
                    detailLabel.Bounds = new Rectangle(x, titleLabel.Bottom + 4, width, Height - 2-titleLabel.Bottom-4);
                }
                else
                {
                    detailLabel.Visible = false;
                    // With no details the single title line is centred vertically over the whole
                    // row.
                    titleLabel.Bounds = new Rectangle(x, 4, width, Height - 8);
                }

            }

            base.OnLayout();
        }
    }
}
