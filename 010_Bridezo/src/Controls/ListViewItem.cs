/*
 * An item of a list view. Besides its controls it draws its Visuals, and a light line along its
 * bottom unless ShowBorderLine is off. A tap selects it in its list and calls OnClick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Visuals;

namespace Bridezo.Controls
{
    public class ListViewItem : ItemBase
    {
        private readonly BackgroundShape borderLine = new BackgroundShape() { Color = Color.LightGray };
        private readonly List<Shape> visualShapes = new List<Shape>();
        private IEnumerable<Visual> visuals = new Visual[ 0 ];
        private bool isSelected;
        private int lastTap;

        public event EventHandler Click;

        public ListViewItem()
        {
            ShowBorderLine = true;
            TextColor = Color.Black;
        }

        public bool ShowBorderLine { get; set; }

        /// <summary>
        /// The list the item is in.
        /// </summary>
        public ListViewBase ListView { get; internal set; }

        public bool IsSelected
        {
            get { return isSelected; }
            internal set
            {
                isSelected = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public virtual IEnumerable<Visual> Visuals
        {
            get { return visuals; }
            protected set { visuals = value; }
        }

        public virtual void OnClick()
        {
            if ( Click != null )
                Click( this, EventArgs.Empty );
        }

        /// <summary>
        /// Called when the item leaves its list from that index.
        /// </summary>
        public virtual void OnDetach( int index )
        {
        }

        public virtual void OnMouseUp( MouseUpEventArgs e )
        {
        }

        public virtual void OnMouseClick( MouseClickEventArgs e )
        {
        }

        /// <summary>
        /// Selects the item and clicks it; a second tap soon after, where the item allows it,
        /// makes a double click instead. An item that is in no list leaves the tap to the item
        /// around it.
        /// </summary>
        protected internal override void OnTap( TapEventArgs e )
        {
            base.OnTap( e );
            if ( ListView == null )
                return;
            e.Handled = true;
            MouseUpEventArgs up = new MouseUpEventArgs();
            OnMouseUp( up );
            bool doubleClick = up.AllowDoubleClick && Environment.TickCount - lastTap < 500;
            lastTap = doubleClick ? 0 : Environment.TickCount;
            OnMouseClick( new MouseClickEventArgs( doubleClick ? MouseClickType.DoubleClick : MouseClickType.Click ) );
            if ( doubleClick )
                return;
            if ( ListView != null )
                ListView.Select( this );
            OnClick();
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            Visual.Collect( Shapes, visualShapes, Visuals );
            if ( ShowBorderLine )
            {
                borderLine.Bounds = new Rectangle( 0, Height - 1, Width, 1 );
                visualShapes.Add( borderLine );
            }
            foreach ( Shape shape in visualShapes )
                Shapes.AddLast( shape );
        }
    }

    /// <summary>
    /// A heading between the items of a list.
    /// </summary>
    public class ItemHeader : ListViewItem
    {
        private readonly Label label = new Label() { Margin = new Margin( 8, 0, 8, 0 ), LineAlignment = Alignment.Center };

        public ItemHeader()
        {
            Height = 40;
            Color = Color.DimGray;
            TextColor = Color.White;
            Background = new BackgroundShape();
            Controls.Add( label );
        }

        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }
    }
}
