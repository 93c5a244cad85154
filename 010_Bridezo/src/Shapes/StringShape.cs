/*
 * Text drawn glyph by glyph from its font's sprite sheet. The text is one line, or, with
 * LineMode.Wrap, broken into lines at the shape's width; the lines are placed in the shape by
 * Alignment across and LineAlignment down, ScaleFactor times the font's size. With AutoSize the
 * shape takes the size of its text.
 */
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Core;
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;

namespace Bridezo.Shapes
{
    public class StringShape : Shape
    {
        private string text;
        private FontSprite font = FontSprite.Regular;
        private LineMode lineMode;
        private Alignment alignment;
        private Alignment lineAlignment;
        private float scaleFactor = 1f;
        private bool autoSize;
        private float[] vertices;
        private float[] texCoords;
        private int fontVersion;

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnTextChanged();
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

        public LineMode LineMode
        {
            get { return lineMode; }
            set
            {
                lineMode = value;
                Invalidate();
            }
        }

        public Alignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                Invalidate();
            }
        }

        public Alignment LineAlignment
        {
            get { return lineAlignment; }
            set
            {
                lineAlignment = value;
                Invalidate();
            }
        }

        public float ScaleFactor
        {
            get { return scaleFactor; }
            set
            {
                scaleFactor = value;
                OnTextChanged();
            }
        }

        public bool AutoSize
        {
            get { return autoSize; }
            set
            {
                autoSize = value;
                OnTextChanged();
            }
        }

        private void OnTextChanged()
        {
            if ( autoSize )
            {
                Size size = font.MeasureString( text );
                Size = new Size( (int)( size.Width * scaleFactor ), (int)( size.Height * scaleFactor ) );
            }
            Invalidate();
        }

        private IList<string> GetLines()
        {
            if ( ( lineMode & LineMode.Wrap ) != 0 )
                return font.WordWrapLines( text, new Size( (int)( Width / scaleFactor ), Height ),
                    ( lineMode & LineMode.Truncate ) != 0 ? System.Math.Max( 1, (int)( Height / ( font.CharHeight * scaleFactor ) ) ) : 0 );
            return string.IsNullOrEmpty( text ) ? new string[ 0 ] : new string[] { text };
        }

        private static float Place( Alignment alignment, float space, float length )
        {
            switch ( alignment )
            {
                case Alignment.Center:
                    return ( space - length ) / 2;
                case Alignment.Far:
                    return space - length;
                default:
                    return 0;
            }
        }

        protected override void CreateElements()
        {
            base.CreateElements();
            IList<string> lines = GetLines();
            List<float> v = new List<float>();
            List<float> t = new List<float>();
            float lineHeight = font.CharHeight * scaleFactor;
            float y = Place( lineAlignment, Height, lines.Count * lineHeight );
            foreach ( string line in lines )
            {
                float x = Place( alignment, Width, font.MeasureString( line ).Width * scaleFactor );
                foreach ( char c in line )
                {
                    Rectangle cell = font.GetGlyph( c );
                    float advance = ( cell.Width - 2 ) * scaleFactor;
                    if ( advance > 0 && !char.IsWhiteSpace( c ) )
                        AddGlyph( v, t, cell, x - scaleFactor, y, cell.Width * scaleFactor, lineHeight );
                    x += advance;
                }
                y += lineHeight;
            }
            Texture texture = font.Texture;
            for ( int i = 0; i < t.Count; i += 2 )
            {
                t[ i ] /= texture.StorageSize.Width;
                t[ i + 1 ] /= texture.StorageSize.Height;
            }
            vertices = v.ToArray();
            texCoords = t.ToArray();
            fontVersion = font.Version;
        }

        /// <summary>
        /// Two triangles that draw the glyph's cell at x, y; the texture coordinates are in sheet
        /// pixels until CreateElements divides them.
        /// </summary>
        private static void AddGlyph( List<float> v, List<float> t, Rectangle cell, float x, float y, float w, float h )
        {
            float[] xs = { x, x + w, x, x + w, x + w, x };
            float[] ys = { y, y, y + h, y, y + h, y + h };
            float[] us = { cell.Left, cell.Right, cell.Left, cell.Right, cell.Right, cell.Left };
            float[] vs = { cell.Top, cell.Top, cell.Bottom, cell.Top, cell.Bottom, cell.Bottom };
            for ( int i = 0; i < 6; i++ )
            {
                v.Add( xs[ i ] );
                v.Add( ys[ i ] );
                t.Add( us[ i ] );
                t.Add( vs[ i ] );
            }
        }

        public override void Render( Renderer renderer )
        {
            if ( fontVersion != font.Version )
            {
                Invalidate();
                PreLoad();
            }
            Color color = Color.IsEmpty ? Color.White : Color;
            int alpha = renderer.Alpha * Opacity / 255 * color.A / 255;
            if ( alpha == 0 || vertices == null )
                return;
            renderer.Draw( PrimitiveType.Triangles, 0, vertices, texCoords, font.Texture, null, Color.FromArgb( alpha, color ), null );
        }
    }
}
