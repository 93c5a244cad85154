/*
 * Draws a button as one centred image shape, switching to the pressed image or pressed tint while
 * it is held down.
 */
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.OpenGL;
using Bridezo.Shapes;
namespace Bridezo.Controls {
    /// <summary>
    /// A button drawn as its image, centred; while pressed, as its pressed image, or tinted in
    /// its pressed color.
    /// </summary>
    public class ImageButton : ButtonBase {
        private readonly ImageShape image = new ImageShape();

        public ImageButton() {
            Shapes.AddLast(image);
        }

        public Texture Image { get; set; }
        public Texture PressedImage { get; set; }
        public Color PressedColor { get; set; }

        /// <summary>
        /// Returning null leaves the button with no default background behind the image.
        /// </summary>
        protected override Bridezo.Shapes.Shape CreateDefaultBackground() {
            return null;
        }
        
        public override bool CanFocus {
            get { return false; }
        }

        protected override void OnLayout() {
            base.OnLayout();
            // Either press flag selects the pressed look. An unset PressedImage falls back to
            // Image, and an empty PressedColor falls back to Color.
            bool pressed = IsPressed || IsDown;
            Texture texture = pressed && PressedImage != null ? PressedImage : Image;
            image.Image = texture;
            image.Color = pressed && !PressedColor.IsEmpty ? PressedColor : Color;
            // Centres by halving the leftover space, e.g. Width 100 and a 40-wide texture give X
            // 30. Without a texture the old bounds stay.
            if (texture != null)
                image.Bounds = new Rectangle((Width - texture.Width) / 2, (Height - texture.Height) / 2, texture.Width, texture.Height);
        }

        protected internal override void OnTouchDown(TouchEventArgs e) {
            base.OnTouchDown(e);
            // Invalidated after the base handler so OnLayout's pressed choice follows the touch.
            Invalidate(InvalidationFlag.Appearance);
        }

        protected internal override void OnTouchUp(TouchEventArgs e) {
            base.OnTouchUp(e);
            Invalidate(InvalidationFlag.Appearance);
        }
    }
}
