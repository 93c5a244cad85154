/*
 * Pages under a row of headers: a tap on a header shows its page, and the others' headers fade.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo.OpenGL;

namespace Bridezo.Controls
{
    public class TabControl : CompositeControlBase
    {
        public const int HeaderHeight = 80;
        /// <summary>
        /// The pages in header order; Page, layout and SetPages all walk this list.
        /// </summary>
        private readonly List<TabPage> pages = new List<TabPage>();
        private TabPage page;

        public event EventHandler PageChanging;
        public event EventHandler PageChanged;

        public TabControl()
        {
            TabSpace = 12;
        }

        /// <summary>
        /// The space left and right of each header.
        /// </summary>
        public int TabSpace { get; set; }

        public IList<TabPage> Pages
        {
            get { return pages.AsReadOnly(); }
        }

        public void SetPages( params TabPage[] tabPages )
        {
            foreach ( TabPage p in pages )
                Controls.Remove( p.Header );
            pages.Clear();
            pages.AddRange( tabPages );
            foreach ( TabPage p in tabPages )
            {
                // A copy on each pass, so each header's tap delegate captures its own page and not
                // the loop variable.
                TabPage tab = p;
                p.Container.Visible = false;
                p.Header.Tap += delegate { Page = tab; };
                Controls.Add( p.Header );
                Controls.Add( p.Container );
            }
            // Cleared so that the Page setter below never returns early and applies visibility and
            // opacity to the new set; with no pages, Page stays null.
            page = null;
            Page = tabPages.Length > 0 ? tabPages[ 0 ] : null;
        }

        /// <summary>
        /// The page shown.
        /// </summary>
        public TabPage Page
        {
            get { return page; }
            set
            {
                if ( page == value )
                    return;
                // Raised before the change, while Page still returns the old page.
                if ( PageChanging != null )
                    PageChanging( this, EventArgs.Empty );
                page = value;
                foreach ( TabPage p in pages )
                {
                    p.Container.Visible = p == value;
                    // The page shown is fully opaque; the others drop to 128 of 255.
                    p.Header.Opacity = p == value ? 255 : 128;
                }
                Invalidate( InvalidationFlag.Layout );
                if ( PageChanged != null )
                    PageChanged( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Gives the headers their styles first, so that they are measured in their own fonts.
        /// </summary>
        protected override void OnLayout()
        {
            foreach ( TabPage p in pages )
                p.Header.PerformLayout();
            base.OnLayout();
        }

        protected override Rectangle GetLayoutArea( Control child, ref Rectangle bounds )
        {
            int x = 0;
            // Headers sit left to right with TabSpace on both sides: TabSpace 12 and widths 100
            // and 80 put them at x 12 and x 136. Any other child, that is a page's container, gets
            // the area below the header row.
            foreach ( TabPage p in pages )
            {
                int width = HeaderWidth( p.Header );
                if ( p.Header == child )
                {
                    bounds = new Rectangle( x + TabSpace, 0, width, HeaderHeight );
                    return bounds;
                }
                x += width + 2 * TabSpace;
            }
            bounds = new Rectangle( 0, HeaderHeight, Width, Math.Max( 0, Height - HeaderHeight ) );
            return bounds;
        }

        private static int HeaderWidth( Control header )
        {
            Label label = header as Label;
            if ( label == null || label.Font == null || label.Text == null )
                return Math.Max( header.Width, 1 );
            // The text's width in its font times FontScale, truncated, plus one; any other header
            // keeps its own Width, at least 1.
            return (int)( label.Font.MeasureString( label.Text ).Width * label.FontScale ) + 1;
        }
    }
}
