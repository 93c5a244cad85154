/*
 * Shows a list item with a title, an optional wrapped detail text and an optional picture on the
 * right. Setting Title, Details or Image invalidates the layout. OnLayout then places the labels
 * and the picture from the item's current size and from which optional parts are present.
 * ImageResourcePath is write-only: it loads an embedded resource into a new 72×72 texture and
 * assigns it to Image.
 */
using System;
using Bridezo.Controls;
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Visuals;
using System.Reflection;
using System.IO;

namespace FileExplorer
    {
    public class StartMenuDetailChunk : ListViewItem
        {
        #region Members

        private Label titleLabel;
        private Label detailLabel;
        private PictureBox image;

        #endregion

        #region C'tor

        public StartMenuDetailChunk()
            {
            // The title is aligned to the far line edge and the wrapped detail to the near edge,
            // so in the two-label layout they meet at the gap between them.
            titleLabel = new Label() { Font = StartMenuItem.Font, Shadowed = true, TextColor = Color.White, LineAlignment = Alignment.Far };
            detailLabel = new Label() { Shadowed = true, TextColor = Color.White, LineAlignment = Alignment.Near, LineMode = LineMode.Wrapped };
            image = new PictureBox()
            {
                Size = new Size( 84, 84 ),
                Margin = new Margin( null, null, 8, null ),
                Visible = false,
            };
            Controls.Add( image );
            Controls.Add( titleLabel );
            Controls.Add( detailLabel );

            ShowBorderLine = false;
            }

        #endregion

        #region Displaying

        public string Title
            {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; Invalidate( InvalidationFlag.Layout ); }
            }

        public string Details
            {
            get { return detailLabel.Text; }
            set { detailLabel.Text = value; Invalidate( InvalidationFlag.Layout ); }
            }

        public TextureElement Image
            {
            get { return image.Image; }
            set { image.Image = value; Invalidate( InvalidationFlag.Layout ); }
            }

        public string ImageResourcePath
            {
            set
                {
                TextureElement tex = new TextureElement();
                tex.Size = new Size( 72, 72 );
                // Looks the resource up in the assembly that calls this setter. A missing resource
                // throws ArgumentNullException and leaves the current image in place.
                Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream( value );
                if ( stream == null )
                    {
                    throw new ArgumentNullException( "ImageResourcePath" );
                    }
                using ( stream )
                    {
                    tex.LoadFromStream( stream );
                    }
                Image = tex;
                }
            }

        #endregion

        #region OnLayout

        protected override void OnLayout()
            {
            if ( CheckFlag( InvalidationFlag.Size | InvalidationFlag.Layout ) )
                {
                // Labels start 8 pixels from the left, and their width begins as the item width
                // minus that margin.
                int x = 8;
                int width = Width - 8;
                if ( Image != null )
                    {
                    image.Visible = true;
                    // Example: with Width 480, width is 472, then 472 - (84 + 4) = 384, so the
                    // labels end at 392 and the picture goes at x 396, centred vertically.
                    width -= image.Size.Width + 4;
                    image.Location = new Point( x + width + 4, ( Height - image.Size.Height ) / 2 );
                    }
                if ( !string.IsNullOrEmpty( Details ) )
                    {
                    detailLabel.Visible = true;
                    titleLabel.Bounds = new Rectangle( x, 4, width, titleLabel.Font.CharHeight + 2 );
                    // The detail label starts 4 pixels below the title and runs to 2 pixels above
                    // the item's bottom edge.
                    detailLabel.Bounds = new Rectangle( x, titleLabel.Bottom + 4, width, Height - 2 - titleLabel.Bottom - 4 );
                    }
                else
                    {
                    detailLabel.Visible = false;
                    // Without details, the title takes the full height minus a 4-pixel margin at
                    // the top and at the bottom.
                    titleLabel.Bounds = new Rectangle( x, 4, width, Height - 8 );
                    }
                }

            base.OnLayout();
            }

        #endregion
        }
    }
