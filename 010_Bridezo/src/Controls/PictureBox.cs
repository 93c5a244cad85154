/*
 * Setting Image hands its Texture to the shape and asks for a new layout, and the layout places
 * the shape.
 */
using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// Shows an image at its size, in the middle of the control.
    /// </summary>
    public class PictureBox : Control
    {
        private readonly ImageShape shape = new ImageShape();
        private TextureElement image;

        public PictureBox()
        {
            Shapes.AddLast( shape );
        }

        public TextureElement Image
        {
            get { return image; }
            set
            {
                image = value;
                shape.Image = value != null ? value.Texture : null;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            Size size = image != null ? image.Size : Size.Empty;
            // Width 100 and an image 60 wide give x 20. A wider image gets a negative x and hangs
            // over both sides equally.
            shape.Bounds = new Rectangle( ( Width - size.Width ) / 2, ( Height - size.Height ) / 2, size.Width, size.Height );
        }
    }
}
