/*
 * Shows one page of a tree at a time under a title bar: at first the page of its own items,
 * then that of each item the user opens. Opening an item raises Populate, whose handler may give
 * the number of the item's children; each child is then asked of AttachItem when it comes into
 * view. Setting Page raises PageLoading before the page changes and PageLoaded after.
 */
using System;
using System.Drawing;
using Bridezo.Controls.Base;
using Bridezo.Controls.Interfaces;
using Bridezo.OpenGL;
using Bridezo.Shapes;

namespace Bridezo.Controls
{
    public class TreeView : CompositeControlBase
    {
        public const int HeaderHeight = 64;

        private readonly TreeViewItem root;
        private readonly Label header;
        private IPage page;
        private Control pageControl;
        private ButtonBase pageButton;

        public event EventHandler<PageEventArgs> PageLoading;
        public event EventHandler<PageEventArgs> PageLoaded;
        public event EventHandler<TreeViewEventArgs> Populate;
        public event EventHandler<TreeViewItemEventArgs> AttachItem;

        public TreeView()
        {
            ItemHeight = 64;
            root = new TreeViewItem( this ) { HasItems = true };
            header = new Label() { Color = Color.Black, TextColor = Color.White, Font = FontSprite.Bold, LineAlignment = Alignment.Center };
            header.Background = new BackgroundShape();
            VisibleControls.Add( header );
            Page = root;
        }

        public int ItemHeight { get; set; }

        public string Title
        {
            get { return root.Title; }
            set
            {
                root.Title = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        /// <summary>
        /// The title bar.
        /// </summary>
        public Control Header
        {
            get { return header; }
        }

        /// <summary>
        /// The button in the title bar of the top page.
        /// </summary>
        public ButtonBase Button
        {
            get { return root.Button; }
            set
            {
                root.Button = value;
                Invalidate( InvalidationFlag.Layout );
            }
        }

        public ListViewItemCollection Items
        {
            get { return root.Items; }
        }

        public IPage Page
        {
            get { return page; }
            set
            {
                if ( PageLoading != null )
                    PageLoading( this, new PageEventArgs( value ) );
                page = value;
                Invalidate( InvalidationFlag.Layout );
                if ( PageLoaded != null )
                    PageLoaded( this, new PageEventArgs( value ) );
            }
        }

        /// <summary>
        /// Goes to the page the page shown came from.
        /// </summary>
        public void GoBack()
        {
            if ( page.ParentPage != null )
                Page = page.ParentPage;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            root.EndInit();
        }

        internal void Open( TreeViewItem item )
        {
            TreeViewEventArgs e = new TreeViewEventArgs( item );
            if ( Populate != null )
                Populate( this, e );
            if ( e.NodeCount >= 0 )
                item.Items.SetCount( e.NodeCount );
            Page = item;
        }

        internal ItemBase OnAttachItem( TreeViewItem parent, int index )
        {
            TreeViewItemEventArgs e = new TreeViewItemEventArgs( parent == root ? null : parent, index );
            if ( AttachItem != null )
                AttachItem( this, e );
            return e.Item;
        }

        protected override void OnLayout()
        {
            base.OnLayout();
            header.Bounds = new Rectangle( 0, 0, Width, HeaderHeight );
            header.Text = "  " + page.Title;
            Control control = page.Control;
            if ( control != pageControl )
            {
                if ( pageControl != null )
                    VisibleControls.Remove( pageControl );
                pageControl = control;
                if ( control != null )
                    VisibleControls.AddFirst( control );
            }
            if ( control != null )
                control.Bounds = new Rectangle( 0, HeaderHeight, Width, Height - HeaderHeight );
            if ( page.Button != pageButton )
            {
                if ( pageButton != null )
                    VisibleControls.Remove( pageButton );
                pageButton = page.Button;
                if ( pageButton != null )
                    VisibleControls.Add( pageButton );
            }
            if ( pageButton != null )
                pageButton.Location = new Point( Width - pageButton.Width - 8, ( HeaderHeight - pageButton.Height ) / 2 );
        }
    }

    public class PageEventArgs : EventArgs
    {
        public PageEventArgs( IPage newPage )
        {
            NewPage = newPage;
        }

        public IPage NewPage { get; private set; }
    }

    public class TreeViewEventArgs : EventArgs
    {
        public TreeViewEventArgs( TreeViewItem node )
        {
            Node = node;
            NodeCount = -1;
        }

        public TreeViewItem Node { get; private set; }

        /// <summary>
        /// How many children the node has; unset, the node keeps those it holds.
        /// </summary>
        public int NodeCount { get; set; }
    }

    public class TreeViewItemEventArgs : EventArgs
    {
        public TreeViewItemEventArgs( TreeViewItem parentItem, int index )
        {
            ParentItem = parentItem;
            Index = index;
        }

        public TreeViewItem ParentItem { get; private set; }
        public int Index { get; private set; }
        public ItemBase Item { get; set; }
    }
}
