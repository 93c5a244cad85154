/*
 * Visuals are what a list item draws besides its controls: each stands for a shape the item
 * adds to its own.
 */
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Core;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Visuals
{
    public abstract class Visual
    {
        protected internal abstract Shape Shape { get; }

        public Rectangle Bounds
        {
            get { return Shape.Bounds; }
            set { Shape.Bounds = value; }
        }

        public Color Color
        {
            get { return Shape.Color; }
            set { Shape.Color = value; }
        }

        /// <summary>
        /// Takes the shapes of the visuals laid out before out of a control's shapes, and lists
        /// those of the visuals now.
        /// </summary>
        internal static void Collect( LinkedList<Shape> shapes, List<Shape> current, IEnumerable<Visual> visuals )
        {
            foreach ( Shape shape in current )
                shapes.Remove( shape );
            current.Clear();
            foreach ( Visual visual in visuals )
                current.Add( visual.Shape );
        }
    }

    /// <summary>
    /// A text, with a dark shadow under it when Shadowed.
    /// </summary>
    public class StringVisual : Visual
    {
        private readonly ShadowedStringShape shape = new ShadowedStringShape();

        protected internal override Shape Shape
        {
            get { return shape; }
        }

        public string Text
        {
            get { return shape.Text; }
            set { shape.Text = value; }
        }

        public FontSprite Font
        {
            get { return shape.Font; }
            set { shape.Font = value; }
        }

        public bool Shadowed
        {
            get { return shape.Shadowed; }
            set { shape.Shadowed = value; }
        }

        public Alignment LineAlignment
        {
            get { return shape.LineAlignment; }
            set { shape.LineAlignment = value; }
        }

        public LineMode LineMode
        {
            get { return shape.LineMode; }
            set { shape.LineMode = value; }
        }
    }
}

namespace Bridezo.Shapes
{
    /// <summary>
    /// A string drawn, when Shadowed, first in black a pixel down and right, then in its color.
    /// </summary>
    public class ShadowedStringShape : StringShape
    {
        public bool Shadowed { get; set; }

        public override void Render( Renderer renderer )
        {
            if ( Shadowed && !renderer.Shadowed )
            {
                Color color = Color;
                Color = Color.Black;
                OpenGL.Native.gl.Translatef( 1, 1, 0 );
                base.Render( renderer );
                OpenGL.Native.gl.Translatef( -1, -1, 0 );
                Color = color;
            }
            base.Render( renderer );
        }
    }
}
