/*
 * The base of text boxes: the text, the caret and the selection, typing, and cut, copy and paste
 * through the clipboard. A touch puts the caret under the finger; dragging over a focused box
 * selects; holding the touch, or ending a drag that selected, shows the cut, copy and paste tip.
 * How the text is laid out, and so where a character is, is the derived box's business.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bridezo.Controls.Textboxes;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public abstract class TextboxBase : Control
    {
        /// <summary>
        /// The accent color at alpha 128 for selections; static, so one value is shared by every
        /// box.
        /// </summary>
        public static Color HighlightColor = Color.FromArgb( 128, PhoneColors.Accent );

        protected Color textColor;
        private string text;
        private FontSprite font = FontSprite.Regular;
        private readonly RectangleShape cursorShape = new RectangleShape() { Color = PhoneColors.Accent };
        private int selectionStart;
        private int selectionLength;
        private int selectionAnchor;
        /// <summary>
        /// The index under the touch that began the gesture: the fixed end of a drag selection.
        /// </summary>
        private int pressIndex;
        /// <summary>
        /// The touch point in client coordinates; handed to the pan as its starting value.
        /// </summary>
        private Point pressPoint;
        /// <summary>
        /// True from a pan this box claimed until that pan ends; it makes a drag select instead of
        /// scroll.
        /// </summary>
        private bool selecting;

        protected TextboxBase()
        {
            // Goes through the setter so text is never null; this runs the virtual hooks before a
            // derived constructor's body has run.
            Text = string.Empty;
        }

        public string Text
        {
            get { return text; }
            set
            {
                // Null becomes empty; OnTextChanging sees the old and new text before they are
                // swapped, and the last step collapses the selection and clamps the caret: "hello"
                // with the caret at 5, set to "hi", leaves the caret at 2.
                value = value ?? string.Empty;
                OnTextChanging( text, value );
                text = value;
                OnTextAssigned();
                OnTextChanged();
                Select( Math.Min( selectionStart, text.Length ), 0 );
            }
        }

        public override Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                Invalidate( InvalidationFlag.Appearance );
            }
        }

        public FontSprite Font
        {
            get { return font; }
            set
            {
                font = value;
                OnTextChanged();
            }
        }

        public bool AcceptReturn { get; set; }
        public bool ReadOnly { get; set; }

        public int SelectionStart { get { return selectionStart; } }
        public int SelectionLength { get { return selectionLength; } }

        /// <summary>
        /// The caret: the end of the selection.
        /// </summary>
        public int SelectionAnchor { get { return selectionAnchor; } }

        public Shape CursorShape
        {
            get { return cursorShape; }
        }

        public bool IsCursorVisible
        {
            get { return Screen.FocusedControl == this && selectionLength == 0 && !ReadOnly; }
        }

        public void Select( int start, int length )
        {
            // Both ends are clamped to the text: with 5 characters, Select(3, 10) gives start 3,
            // length 2 and the caret at 5; Select(-2, 1) gives start 0, length 1.
            start = Math.Max( 0, Math.Min( start, text.Length ) );
            length = Math.Max( 0, Math.Min( length, text.Length - start ) );
            selectionAnchor = start + length;
            selectionStart = start;
            selectionLength = length;
            SelectCore( start, length );
            Invalidate( InvalidationFlag.Internal | InvalidationFlag.Appearance );
        }

        /// <summary>
        /// Puts the selection on the screen.
        /// </summary>
        protected virtual void SelectCore( int start, int length )
        {
        }

        /// <summary>
        /// The part of the text, in the text's own coordinates, that can be seen.
        /// </summary>
        public Rectangle GetClipRect()
        {
            return new Rectangle( Point.Empty, Size );
        }

        private void Replace( string insert )
        {
            if ( ReadOnly )
                return;
            int start = selectionStart;
            // Replaces the selection with insert and puts the caret after it: "abcdef" with 2
            // characters selected from 2 and insert "X" gives "abXef" with the caret at 3. start
            // is saved first because the Text setter moves the selection.
            Text = text.Substring( 0, start ) + insert + text.Substring( start + selectionLength );
            Select( start + insert.Length, 0 );
            EnsureCursorIsVisible( false );
        }

        public void Copy()
        {
            if ( selectionLength > 0 )
                Clipboard.SetText( text.Substring( selectionStart, selectionLength ) );
        }

        public void Cut()
        {
            // Copies first, so a read-only box still copies but keeps its text.
            Copy();
            Replace( string.Empty );
        }

        public void Paste()
        {
            if ( Clipboard.ContainsText() )
                Replace( Clipboard.GetText() );
        }

        protected virtual void OnTextChanging( string oldValue, string newValue )
        {
        }

        protected virtual void OnTextAssigned()
        {
        }

        protected virtual void OnTextChanged()
        {
            Invalidate( InvalidationFlag.Text );
        }

        protected virtual void EnsureCursorIsVisible( bool animated )
        {
        }

        protected virtual void UpKey()
        {
        }

        protected virtual void DownKey()
        {
        }

        protected virtual void ScrollText( PanEventArgs e )
        {
        }

        protected abstract Rectangle GetCursorRect();
        protected abstract Rectangle GetSelectionStartRect();
        protected abstract Rectangle GetSelectionEndRect();
        protected abstract int GetIndexFromPixel( Point pixel );

        protected internal override void OnKeyPress( KeyPressEventArgs e )
        {
            char c = e.KeyChar;
            if ( c == '\b' )
            {
                // With nothing selected, Backspace first selects the character before the caret
                // and then deletes it: the caret at 4 in "abcd" gives "abc" with the caret at 3.
                if ( selectionLength == 0 && selectionStart > 0 )
                    Select( selectionStart - 1, 1 );
                Replace( string.Empty );
            }
            else if ( c == '\r' )
            {
                // Return inserts a newline only when AcceptReturn is set; otherwise it is dropped.
                if ( AcceptReturn )
                    Replace( "\n" );
            }
            else if ( !char.IsControl( c ) )
            {
                Replace( c.ToString() );
            }
            // Every key is marked handled, including control characters this box ignores.
            e.Handled = true;
        }

        protected internal override void OnTouchDown( TouchEventArgs e )
        {
            Focus();
            pressPoint = PointToClient( e.Position );
            // The caret goes to the character under the finger, and any selection is dropped.
            pressIndex = GetIndexFromPixel( pressPoint );
            Select( pressIndex, 0 );
            base.OnTouchDown( e );
        }

        protected internal override void OnBeginPan( PanEventArgs e )
        {
            // Only a box that already has focus, and only if no earlier handler took the pan,
            // turns the drag into selecting; the pan's value starts at the touch point, which
            // OnPan passes to GetIndexFromPixel as a pixel.
            if ( Screen.FocusedControl == this && !e.Handled )
            {
                selecting = true;
                e.Handled = true;
                e.Value = pressPoint;
            }
            base.OnBeginPan( e );
        }

        protected internal override void OnPan( PanEventArgs e )
        {
            if ( selecting )
            {
                int index = GetIndexFromPixel( e.Value );
                // The selection spans the touch and the finger in either order: pressIndex 5 and
                // index 2 select from 2 to 5.
                Select( Math.Min( pressIndex, index ), Math.Abs( index - pressIndex ) );
            }
            else
            {
                ScrollText( e );
            }
            base.OnPan( e );
        }

        protected internal override void OnEndPan( EventArgs e )
        {
            // The tip shows only after a drag that actually selected something.
            if ( selecting && selectionLength > 0 )
                ShowClipboardTip();
            selecting = false;
            base.OnEndPan( e );
        }

        protected internal override void OnLongPress( TouchEventArgs e )
        {
            ShowClipboardTip();
            base.OnLongPress( e );
        }

        /// <summary>
        /// A box that goes takes its cut, copy and paste tip with it.
        /// </summary>
        protected override void Dispose( bool dispose )
        {
            // The tip is one shared instance, hidden only when it is anchored to this box.
            if ( CutCopyPasteToolTip.Instance.AnchorControl == this )
                CutCopyPasteToolTip.Instance.Hide( UI.TransitionMask.None );
            base.Dispose( dispose );
        }

        /// <summary>
        /// Shows the cut, copy and paste tip at the selection, or at the caret.
        /// </summary>
        private void ShowClipboardTip()
        {
            CutCopyPasteToolTip tip = CutCopyPasteToolTip.Instance;
            tip.AnchorControl = this;
            // Anchored at the start of the selection when there is one.
            tip.AnchorBounds = selectionLength > 0 ? GetSelectionStartRect() : GetCursorRect();
            tip.ShowTip();
        }
    }
}
