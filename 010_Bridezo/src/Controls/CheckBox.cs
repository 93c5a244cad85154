using System.Drawing;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    /// <summary>
    /// A box, checked or not, with its text beside it; a tap checks or unchecks it.
    /// </summary>
    public class CheckBox : Control
    {
        private readonly BackgroundShape box = new BackgroundShape() { Texture = Images.SysImages.RectBorder, Style = RenderStyle.Edged, Color = Color.Gray };
        private readonly StringShape mark = new StringShape() { Text = "\u2713", Alignment = Alignment.Center, LineAlignment = Alignment.Center };
        private readonly StringShape text = new StringShape() { LineAlignment = Alignment.Center };
        private bool isChecked;

        public event System.EventHandler CheckedChanged;

        public CheckBox()
        {
            Shapes.AddLast( box );
            Shapes.AddLast( mark );
            Shapes.AddLast( text );
        }

        public string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                Invalidate( InvalidationFlag.Layout );
                if ( CheckedChanged != null )
                    CheckedChanged( this, System.EventArgs.Empty );
            }
        }

        protected internal override void OnTap( TapEventArgs e )
        {
            Checked = !isChecked;
            e.Handled = true;
            base.OnTap( e );
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            int side = System.Math.Min( Height, 40 );
            box.Bounds = mark.Bounds = new Rectangle( 0, ( Height - side ) / 2, side, side );
            text.Bounds = new Rectangle( side + 8, 0, Width - side - 8, Height );
            mark.Visible = isChecked;
            mark.Color = text.Color = InheritedTextColor;
        }
    }
}
