/*
 * An item of a tree view, and the page that shows its children. The children are a list view of
 * their own, made when first asked for; an index it holds no child for yet is filled by the tree
 * view's AttachItem. A tap on an item that has children, or a control of its own, opens its page.
 */
using Bridezo.Controls.Base;
using Bridezo.Controls.Interfaces;

namespace Bridezo.Controls
{
    public class TreeViewItem : ListViewItem, IPage
    {
        private ListViewBase list;
        private Control control;
        private TreeView treeView;

        internal TreeViewItem( TreeView treeView )
        {
            this.treeView = treeView;
        }

        public TreeViewItem()
        {
        }

        public string Title { get; set; }

        /// <summary>
        /// Whether the item has children to show, before they are made.
        /// </summary>
        public bool HasItems { get; set; }

        /// <summary>
        /// The button in the title bar while the item's page is shown.
        /// </summary>
        public ButtonBase Button { get; set; }

        /// <summary>
        /// What the item's page shows: the list of its children unless set.
        /// </summary>
        public Control Control
        {
            get { return control ?? ( HasItems ? List : null ); }
            set { control = value; }
        }

        public ListViewItemCollection Items
        {
            get { return List.Items; }
        }

        private ListViewBase List
        {
            get
            {
                if ( list == null )
                    list = new ListViewBase() { Node = this, ItemHeight = TreeView != null ? TreeView.ItemHeight : 64, Margin = Margin.Zero };
                return list;
            }
        }

        /// <summary>
        /// The item whose child this item is.
        /// </summary>
        public TreeViewItem ParentItem
        {
            get { return ListView != null ? ListView.Node : null; }
        }

        IPage IPage.ParentPage
        {
            get { return ParentItem; }
        }

        public TreeView TreeView
        {
            get
            {
                if ( treeView == null && ParentItem != null )
                    treeView = ParentItem.TreeView;
                return treeView;
            }
        }

        internal ItemBase LoadItem( int index )
        {
            return TreeView != null ? TreeView.OnAttachItem( this, index ) : null;
        }

        public override void OnClick()
        {
            if ( ( HasItems || control != null ) && TreeView != null )
                TreeView.Open( this );
            base.OnClick();
        }

        /// <summary>
        /// Forgets the children, so that the page is filled again when next opened.
        /// </summary>
        public virtual void Reset()
        {
            if ( list != null )
                list.Items.Clear();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            List.Invalidate( InvalidationFlag.Layout );
        }
    }
}
