/*
 * Holds one shared edit-mode switch for the file list, reached through the static Modes instance.
 * A real change to EditMode stores the value. Then, only if the tree view's page has a parent page
 * and a list-view control, it presses or releases that page's button, raises Animating and has
 * each FileItem update its layout. TreeView must be assigned before the mode first changes.
 */
using System.Collections.Generic;

namespace FileExplorer
{
    public class FileItemMode
    {
        private static FileItemMode instance = new FileItemMode();
        public static FileItemMode Modes
        {
            get
            {
                return instance;
            }
        }

        bool editMode;
        List<FileItem> items = new List<FileItem>();

        bool animating;
        public bool Animating
        {
            get
            {
                return animating;
            }
            private set
            {
                animating = value;
            }
        }
        Bridezo.Controls.TreeView treeView;
        public Bridezo.Controls.TreeView TreeView
        {
            get
            {
                return treeView;
            }
            set
            {
                treeView = value;
            }
        }
         public bool EditMode
        {
            get
            {
                return editMode;
            }
            set
            {
                // Setting the current value again skips the button and layout work.
                if (editMode != value)
                {
                    
                    SetEditMode(value);
                }
            }
        }
        
        void SetEditMode(bool value)
        {
            // Stored before the parent-page check, so a page without a parent still records the
            // mode but shows no change.
            editMode = value;
            if (TreeView.Page.ParentPage == null) return;
            if (value)
            {
                
                editMode = value;
            }
            Bridezo.Controls.Base.ListViewBase list = TreeView.Page.Control as Bridezo.Controls.Base.ListViewBase;
            if (list != null)
            {
                TreeView.Page.Button.IsDown = value;
                animating = true;
                foreach (var c in list.Items.GetAvailableItems())
                {
                    FileItem f = c as FileItem;
                    // Entries that are not FileItem are left untouched.
                    if (f != null)
                    {
                        f.Invalidate(Bridezo.Controls.InvalidationFlag.UpdateLayout | Bridezo.Controls.InvalidationFlag.UpdateLayoutData);
                    }
                }
            }
        }
    }
}
