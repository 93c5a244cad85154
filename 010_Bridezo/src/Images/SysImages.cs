/*
 * The framework's own textures. Their art is missing, so each is drawn here in its plainest
 * form: a white blank where only the tint shows, a plain outline where the shape matters
 * (rounded corners, the bubble's arrow, borders, the round grabber).
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Bridezo.OpenGL;

namespace Bridezo.Images
{
    public static class SysImages
    {
        private delegate void DrawHandler( Graphics g, Brush white );

        public static readonly Texture Accent = Blank();
        public static readonly Texture AccentLuminance = Blank();
        public static readonly Texture AlphaAccent = Blank();
        public static readonly Texture Button = Blank();
        public static readonly Texture ProgressBorder = Blank();
        public static readonly Texture TrackbarButton = Blank();
        public static readonly Texture TrackbarRange = Blank();
        public static readonly Texture TrackbarFill = Blank();
        public static readonly Texture TextBox = Blank();
        public static readonly Texture ItemBackground = Blank();
        public static readonly Texture NotRounded = Blank();
        public static readonly Texture Cut = Blank();
        public static readonly Texture Copy = Blank();
        public static readonly Texture Paste = Blank();
        public static readonly Texture Rounded = Round( true, true );
        public static readonly Texture LeftRounded = Round( true, false );
        public static readonly Texture RightRounded = Round( false, true );
        public static readonly Texture Gripper = Round( true, true );
        public static readonly Texture RectBorder = Border();
        public static readonly Texture TextBoxChrome = Border();
        public static readonly Texture BubbleArrow = Draw( 24, 16, delegate( Graphics g, Brush white )
        {
            g.FillPolygon( white, new Point[] { new Point( 0, 0 ), new Point( 24, 0 ), new Point( 12, 16 ) } );
        } );
        public static readonly Texture Grabber = Draw( 18, 18, delegate( Graphics g, Brush white )
        {
            g.FillEllipse( white, 0, 0, 17, 17 );
        } );

        public static readonly Texture Add = Lines( 24, 8, 24, 40, 8, 24, 40, 24 );
        public static readonly Texture Cancel = Lines( 12, 12, 36, 36, 36, 12, 12, 36 );
        public static readonly Texture Ok = Lines( 8, 26, 18, 36, 18, 36, 40, 12 );
        public static readonly Texture Check = Ok;
        public static readonly Texture Back = Lines( 8, 24, 40, 24, 8, 24, 20, 12, 8, 24, 20, 36 );
        public static readonly Texture Edit = Lines( 10, 38, 36, 12, 10, 38, 10, 30, 10, 38, 18, 38 );
        public static readonly Texture Find = Lines( 28, 28, 40, 40, 12, 12, 28, 12, 28, 12, 28, 28, 28, 28, 12, 28, 12, 28, 12, 12 );
        public static readonly Texture RecycleBin = Lines( 8, 12, 40, 12, 12, 12, 16, 40, 16, 40, 32, 40, 32, 40, 36, 12, 20, 6, 28, 6 );
        public static readonly Texture Circle = Draw( 48, 48, delegate( Graphics g, Brush white )
        {
            g.DrawEllipse( new Pen( Color.White, 3 ), 2, 2, 43, 43 );
        } );

        private static Texture Draw( int width, int height, DrawHandler draw )
        {
            using ( Bitmap bitmap = new Bitmap( width, height ) )
            {
                using ( Graphics g = Graphics.FromImage( bitmap ) )
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    draw( g, Brushes.White );
                }
                return new Texture( bitmap );
            }
        }

        /// <summary>
        /// A plain icon of white strokes, given as the ends of each line, 48 px square.
        /// </summary>
        private static Texture Lines( params int[] ends )
        {
            return Draw( 48, 48, delegate( Graphics g, Brush white )
            {
                Pen pen = new Pen( Color.White, 4 );
                for ( int i = 0; i + 3 < ends.Length; i += 4 )
                    g.DrawLine( pen, ends[ i ], ends[ i + 1 ], ends[ i + 2 ], ends[ i + 3 ] );
            } );
        }

        private static Texture Blank()
        {
            return Draw( 16, 16, delegate( Graphics g, Brush white ) { g.Clear( Color.White ); } );
        }

        private static Texture Border()
        {
            return Draw( 16, 16, delegate( Graphics g, Brush white )
            {
                g.SmoothingMode = SmoothingMode.None;
                g.DrawRectangle( new Pen( Color.White, 2 ), 1, 1, 14, 14 );
            } );
        }

        /// <summary>
        /// A white square with the chosen sides' corners rounded.
        /// </summary>
        private static Texture Round( bool left, bool right )
        {
            return Draw( 32, 32, delegate( Graphics g, Brush white )
            {
                const int d = 16;
                GraphicsPath path = new GraphicsPath();
                if ( left )
                    path.AddArc( 0, 0, d, d, 180, 90 );
                else
                    path.AddLine( 0, 0, 0, 0 );
                if ( right )
                {
                    path.AddArc( 31 - d, 0, d, d, 270, 90 );
                    path.AddArc( 31 - d, 31 - d, d, d, 0, 90 );
                }
                else
                {
                    path.AddLine( 32, 0, 32, 32 );
                }
                if ( left )
                    path.AddArc( 0, 31 - d, d, d, 90, 90 );
                else
                    path.AddLine( 0, 32, 0, 32 );
                path.CloseFigure();
                g.FillPath( white, path );
            } );
        }
    }
}
