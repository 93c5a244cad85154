/*
 * A text box of one line unless it accepts returns. On a desktop the physical keyboard is the
 * phone's: its Enter comes as the phone keyboard's '\n', and focusing the box shows the keyboard.
 */
using System;
using System.Windows.Forms;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class TextBox : MultilineTextbox
    {
        private Shape watermark;

        public event EventHandler TextChanged;
        public event KeyPressEventHandler KeyPress;

        /// <summary>
        /// The characters that may be typed; null allows all.
        /// </summary>
        public string AllowedCharacters { get; set; }

        /// <summary>
        /// A shape shown while the box is empty.
        /// </summary>
        public Shape Watermark
        {
            get { return watermark; }
            set
            {
                if ( watermark != null )
                    Shapes.Remove( watermark );
                watermark = value;
                if ( value != null )
                    Shapes.AddLast( value );
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public void SetFocus()
        {
            Focus();
        }

        public void SelectAll()
        {
            Select( 0, Text.Length );
        }

        /// <summary>
        /// Lays the box out now, before it is first shown.
        /// </summary>
        public void PreLoad()
        {
            Invalidate( InvalidationFlag.Layout );
        }

        public override void OnGotFocus()
        {
            if ( Window != null )
                Window.IsKeyboardVisible = true;
            base.OnGotFocus();
        }

        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            if ( watermark != null )
                watermark.Visible = Text.Length == 0;
            if ( TextChanged != null )
                TextChanged( this, EventArgs.Empty );
        }

        protected internal override void OnKeyPress( KeyPressEventArgs e )
        {
            KeyPressEventArgs args = new KeyPressEventArgs( e.KeyChar == '\r' ? '\n' : e.KeyChar );
            if ( KeyPress != null )
                KeyPress( this, args );
            if ( !args.Handled && AllowedCharacters != null && !char.IsControl( e.KeyChar ) && AllowedCharacters.IndexOf( e.KeyChar ) < 0 )
                args.Handled = true;
            if ( args.Handled )
                e.Handled = true;
            else
                base.OnKeyPress( e );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            if ( watermark != null )
                watermark.Bounds = new Margin( 8, 4, 8, 4 ).LayoutChild( ClientBounds );
        }
    }
}
