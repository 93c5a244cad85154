/*
 * A font as a sprite sheet: each character is drawn once with System.Drawing into a sheet that
 * becomes a texture, and text is measured and drawn glyph by glyph from it. Every GlFontFamily
 * is drawn with the installed Liberation Sans, whose widths are Arial's, as on the phone; a size
 * is in points on the phone's screen, two pixels a point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;

namespace Bridezo.OpenGL
{
    public enum GlFontFamily
    {
        Default,
        Arial,
        Droid,
        SegoeWp
    }

    public enum Alignment
    {
        Near,
        Center,
        Far,
        Top = Near,
        Left = Near,
        Right = Far,
        Bottom = Far,
        CenterCenter = Center,
        TopLeft = Near,
        MiddleLeft = Near
    }

    [Flags]
    public enum LineMode
    {
        SingleLine = 0,
        None = SingleLine,
        NoBreaks = SingleLine,
        Wrap = 1,
        WrapText = Wrap,
        BreakByCharacters = Wrap,
        Word = 2,
        Wrapped = Wrap,
        WordWrap = Wrap | Word,
        Ellipsis = SingleLine,
        /// <summary>Lines that do not fit the height are left out.</summary>
        Truncate = 4,
        Clip = Truncate,
        Multiline = WordWrap,
        /// <summary>Lines as long as the width, as many as the text needs.</summary>
        Auto = WordWrap,
        TrimWidth = WordWrap
    }

    public class FontSprite
    {
        private const string InstalledFamily = "Liberation Sans";
        private const int SheetWidth = 512;
        /// <summary>
        /// Blank pixels between the cells, so that no glyph shows a part of its neighbour.
        /// </summary>
        private const int Gap = 2;

        private static readonly Dictionary<string, FontSprite> fonts = new Dictionary<string, FontSprite>();

        public static readonly FontSprite Regular = FromData( GlFontFamily.Default, 12, FontStyle.Regular );
        public static readonly FontSprite Bold = FromData( GlFontFamily.Default, 12, FontStyle.Bold );

        private readonly Font font;
        private readonly Dictionary<char, Rectangle> glyphs = new Dictionary<char, Rectangle>();
        private readonly StringFormat format;
        private readonly int charHeight;
        private readonly Graphics measure = Graphics.FromImage( new Bitmap( 1, 1 ) );
        private Bitmap sheet;
        private Texture texture;
        private Point next;

        private FontSprite( int size, FontStyle style )
        {
            font = new Font( InstalledFamily, size * 2, style, GraphicsUnit.Pixel );
            format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            charHeight = (int)Math.Ceiling( font.GetHeight() );
            sheet = new Bitmap( SheetWidth, SheetWidth );
        }

        /// <summary>
        /// A font of the size and style of a System.Drawing font.
        /// </summary>
        public FontSprite( Font font )
            : this( (int)font.Size, font.Style )
        {
        }

        public static FontSprite FromData( GlFontFamily family, int size, FontStyle style )
        {
            return FromData( family, size, style, false );
        }

        /// <summary>
        /// Gets the font of that family, size and style; its sheet draws each character on its first use.
        /// </summary>
        public static FontSprite FromData( GlFontFamily family, int size, FontStyle style, bool preload )
        {
            string key = size + "/" + style;
            FontSprite sprite;
            if ( !fonts.TryGetValue( key, out sprite ) )
            {
                sprite = new FontSprite( size, style );
                fonts.Add( key, sprite );
            }
            return sprite;
        }

        /// <summary>
        /// The height of one line.
        /// </summary>
        public int CharHeight
        {
            get { return charHeight; }
        }

        /// <summary>
        /// Counts up when the sheet grows, which moves the glyphs' texture coordinates.
        /// </summary>
        internal int Version { get; private set; }

        internal Texture Texture
        {
            [MethodImpl( MethodImplOptions.Synchronized )]
            get
            {
                if ( texture == null )
                    texture = new Texture( sheet );
                return texture;
            }
        }

        /// <summary>
        /// The glyph's cell in the sheet; the cell is one pixel wider on each side than the
        /// character's advance, which is Width - 2. Any thread may measure a text: one at a time
        /// draws into the sheet.
        /// </summary>
        [MethodImpl( MethodImplOptions.Synchronized )]
        internal Rectangle GetGlyph( char c )
        {
            Rectangle cell;
            if ( glyphs.TryGetValue( c, out cell ) )
                return cell;
            int advance = 0;
            if ( !char.IsControl( c ) || c == '\t' )
                advance = (int)Math.Ceiling( measure.MeasureString( c == '\t' ? " " : c.ToString(), font, PointF.Empty, format ).Width );
            if ( next.X + advance + 2 > sheet.Width )
                next = new Point( 0, next.Y + charHeight + Gap );
            if ( next.Y + charHeight > sheet.Height )
                GrowSheet();
            cell = new Rectangle( next.X, next.Y, advance + 2, charHeight );
            if ( advance > 0 && c != '\t' )
            {
                using ( Graphics g = Graphics.FromImage( sheet ) )
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    g.DrawString( c.ToString(), font, Brushes.White, next.X + 1, next.Y, format );
                }
            }
            next.X += cell.Width + Gap;
            glyphs.Add( c, cell );
            if ( texture != null )
                texture.Load( sheet );
            return cell;
        }

        private void GrowSheet()
        {
            Bitmap larger = new Bitmap( sheet.Width, sheet.Height * 2 );
            using ( Graphics g = Graphics.FromImage( larger ) )
                g.DrawImageUnscaled( sheet, 0, 0 );
            sheet.Dispose();
            sheet = larger;
            Version++;
        }

        internal int GetAdvance( char c )
        {
            return GetGlyph( c ).Width - 2;
        }

        public Size MeasureString( string text )
        {
            return MeasureString( text, 0, text == null ? 0 : text.Length );
        }

        /// <summary>
        /// Measures length characters from start; a length past the end of the text stops there.
        /// </summary>
        public Size MeasureString( string text, int start, int length )
        {
            int width = 0;
            if ( text != null )
            {
                int end = Math.Min( text.Length, start + Math.Max( 0, length ) );
                for ( int i = start; i < end; i++ )
                    width += GetAdvance( text[ i ] );
            }
            return new Size( width, charHeight );
        }

        /// <summary>
        /// The index of the character under pixel x when the text from start is drawn from 0; with
        /// nearest, the index of the character edge nearest to x. Past the end, the text's length.
        /// </summary>
        public int GetIndex( string text, int x, int start, bool nearest )
        {
            int position = 0;
            for ( int i = start; i < text.Length; i++ )
            {
                int advance = GetAdvance( text[ i ] );
                if ( x < position + ( nearest ? advance / 2 : advance ) )
                    return i;
                position += advance;
            }
            return text.Length;
        }

        /// <summary>
        /// Breaks the text into lines no wider than bounds, after spaces where it can and inside a
        /// word where one word is wider. Every character stays in some line, spaces and line
        /// breaks included, so the lines joined give the text back. maxLines 0 sets no limit.
        /// </summary>
        public IList<string> WordWrapLines( string text, Size bounds, int maxLines )
        {
            List<string> lines = new List<string>();
            if ( string.IsNullOrEmpty( text ) )
                return lines;
            int start = 0;
            int width = 0;
            int lastBreak = -1;
            for ( int i = 0; i < text.Length; i++ )
            {
                char c = text[ i ];
                if ( c == '\n' )
                {
                    lines.Add( text.Substring( start, i + 1 - start ) );
                    start = i + 1;
                    width = 0;
                    lastBreak = -1;
                    continue;
                }
                int advance = GetAdvance( c );
                if ( c != ' ' && i > start && width + advance > bounds.Width )
                {
                    int end = lastBreak > start ? lastBreak : i;
                    lines.Add( text.Substring( start, end - start ) );
                    start = end;
                    width = MeasureString( text, start, i - start ).Width;
                    lastBreak = -1;
                }
                width += advance;
                if ( c == ' ' )
                    lastBreak = i + 1;
            }
            if ( start < text.Length || text[ text.Length - 1 ] == '\n' )
                lines.Add( text.Substring( start ) );
            if ( maxLines > 0 && lines.Count > maxLines )
                lines.RemoveRange( maxLines, lines.Count - maxLines );
            return lines;
        }
    }
}
