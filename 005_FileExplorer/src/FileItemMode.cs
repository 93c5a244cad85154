/*
 * Holds the shared edit-mode state for file items and animates the switch between modes.
 * ExplorerWindow assigns the tree view, and a menu command then toggles EditMode. SetEditMode
 * collects the file items on the current page and slides each item's Offset between 0 and
 * FileItem.DelBtnSize. Turning the mode on sets the flag at once, but turning it off sets it only
 * when the animation completes, and Animating stays true until then; a page without a list view
 * has nothing to slide, and there it is set at once either way. TreeView must be set before
 * EditMode changes, because SetEditMode reads TreeView.Page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridezo.Controls;
using Bridezo.Animations;

namespace FileExplorer
    {
    public class FileItemMode
        {

        /// <summary>
        /// Returns the single instance made by the static initializer, so every caller sees the
        /// same state.
        /// </summary>
        public static FileItemMode Modes { get { return instance; } }

        private bool editMode = false;
        private Animation animation = null;

        private bool animating = false;

        public bool Animating
            {
            get { return animating; }
            private set { animating = value; }
            }

        public bool EditMode
            {
            get { return editMode; }
            set
                {
                if ( editMode != value )
                    {
                    SetEditMode( value );
                    }
                }
            }

        private TreeView treeView;

        public TreeView TreeView
            {
            get { return treeView; }
            set { treeView = value; }
            }

        /// <summary>
        /// Returns without any change on a page whose ParentPage is null, so the top page never
        /// enters or leaves edit mode.
        /// </summary>
        private void SetEditMode( bool value )
            {
            if ( TreeView.Page.ParentPage == null )
                return;

            if ( value )
                editMode = value;

            var lvb = TreeView.Page.Control as Bridezo.Controls.Base.ListViewBase;
            if ( lvb != null )
                {
                TreeView.Page.Button.IsDown = value;
                Animating = true;
                // The list is a field shared with the Progress handler, so it is rebuilt from the
                // items now available on each switch.
                items.Clear();
                foreach ( Control control in lvb.Items.GetAvailableItems() )
                    {
                    var item = control as FileItem;
                    if ( item != null )
                        {
                        items.Add( item );

                        control.Invalidate( InvalidationFlag.Controls | InvalidationFlag.Layout );
                        control.PreLoad();
                        }
                    }

                // Switching on animates from 0 to DelBtnSize; switching off animates from
                // DelBtnSize back to 0, because to is DelBtnSize minus from.
                int from = value ? 0 : FileItem.DelBtnSize;
                int to = FileItem.DelBtnSize - from;

                // Stops a previous animation that is still running, so two animations do not both
                // write Offset on the same items.
                if ( animation != null )
                    animation.Abort();

                animation = new Animation( 350, from, to, 0 );
                animation.Progress +=
                    ( s, e ) =>
                        {
                        foreach ( FileItem item in items )
                            {
                            item.Offset = e.Value;
                            }

                        if ( e.IsCompleted )
                            {
                            editMode = value;
                            Animating = false;
                            foreach ( FileItem item in items )
                                {
                                item.Invalidate( InvalidationFlag.Controls | InvalidationFlag.Layout );
                                }
                            }
                        };
                animation.InvokeAsync();
                }
            else
                editMode = value;
            }

        private List<FileItem> items = new List<FileItem>();

        static FileItemMode instance = new FileItemMode();
        }
    }
