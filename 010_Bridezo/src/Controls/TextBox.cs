using System;

namespace Bridezo.Controls
{
    /// <summary>
    /// A text box of one line; TextChanged tells of each change of its text.
    /// </summary>
    public class TextBox : MultilineTextbox
    {
        public event EventHandler TextChanged;

        public TextBox()
        {
            AcceptReturn = false;
            MaxLines = 1;
        }

        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            if ( TextChanged != null )
                TextChanged( this, EventArgs.Empty );
        }
    }
}
