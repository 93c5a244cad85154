/*
 * Buttons that show content over a button-shaped background. Content given as a string becomes
 * a StringShape in the button's font and text color, centred; a shape is drawn as it is. Content
 * gives back the shape.
 */
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows.Styles;

namespace Bridezo.Controls
{
    public class ContentButton : ButtonBase
    {
        private Shape content;
        private FontSprite font = FontSprite.Regular;

        public object Content
        {
            get { return content; }
            set
            {
                if ( content != null )
                    Shapes.Remove( content );
                string text = value as string;
                Texture image = value as Texture;
                content = text != null
                    ? new StringShape() { Text = text, Font = font, Color = TextColor, Alignment = Alignment.Center, LineAlignment = Alignment.Center }
                    : image != null ? new ImageShape() { Image = image, Size = image.Size } : (Shape)value;
                if ( content != null )
                    Shapes.AddLast( content );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public FontSprite Font
        {
            get { return font; }
            set
            {
                font = value;
                StringShape text = content as StringShape;
                if ( text != null )
                    text.Font = value;
            }
        }

        public override Color TextColor
        {
            get { return base.TextColor; }
            set
            {
                base.TextColor = value;
                StringShape text = content as StringShape;
                if ( text != null )
                    text.Color = value;
            }
        }

        protected override Shape CreateDefaultBackground()
        {
            return new ButtonShape();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            if ( content is ImageShape )
                content.Location = new Point( ( Width - content.Width ) / 2, ( Height - content.Height ) / 2 );
            else if ( content != null )
                content.Bounds = ClientBounds;
        }
    }

    public class Button : ContentButton
    {
        /// <summary>
        /// The button's content as text.
        /// </summary>
        public string Text
        {
            get
            {
                StringShape text = Content as StringShape;
                return text != null ? text.Text : null;
            }
            set { Content = value; }
        }

        /// <summary>
        /// Whether the text is drawn over a dark shadow.
        /// </summary>
        public bool ShadowedText { get; set; }
    }

    /// <summary>
    /// A button that a tap checks and a second tap unchecks; it shows its Checked or Unchecked
    /// state, and looks as MetroToggleButtonStyle says unless given a style of its own.
    /// </summary>
    public class ToggleButton : Button
    {
        private bool isChecked;

        public ToggleButton()
        {
            Style = MetroToggleButtonStyle.Instance;
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                SetState( value ? UI.VState.Checked : UI.VState.Unchecked );
            }
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            Checked = !isChecked;
            base.OnTap( e );
        }
    }
}
