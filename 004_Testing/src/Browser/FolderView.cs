/*
 * Shows a folder's directory entries as a virtual list in one ItemGroup of 80-high rows, and
 * switches between a view mode and an edit mode. Edit mode swaps the item command and window
 * toolbar and plays the "View" or "Edit" visual state, which animates ItemOffset between 0 and 1.
 * A horizontal pan in edit mode drags ItemOffset directly, and when the pan ends an offset under
 * 0.5 leaves edit mode. File rows that scroll away are cleaned and kept in a pool for reuse by
 * GetVirtualItem. Removing a row also removes its entry from the shared entries list under a lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Bridezo;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.Extensions;
using Bridezo.IO;
using Bridezo.UI;
using Bridezo.Windows;

namespace Testing.Browser
{
    public class FolderView : ListBoxBase
    {
        private ItemGroup group;
        private bool editMode;
        /// <summary>
        /// Always held in 0..1 by the ItemOffset setter and changed by pans and state transitions.
        /// </summary>
        private float itemOffset;
        private System.Threading.Thread thread;
        private FolderNode node;
        private List<Bridezo.IO.DirectoryEntry> entries;
        private Toolbar editToolbar;
        private Bridezo.Windows.ICommand clickCommand;
        /// <summary>
        /// Reusable file rows: filled by OnCanDetachItem and taken from its end by GetVirtualItem;
        /// folder rows never enter it.
        /// </summary>
        private List<FileItem> lazyItemPool = new List<FileItem>(10);

        /// <summary>
        /// Lets the state transitions drive ItemOffset through its setter, so animated values are
        /// clamped and trigger layout like direct sets.
        /// </summary>
        public static PropertyAccessor<FolderView, float> ItemOffsetProperty =
           PropertyAccessor.Register<FolderView, float>("", c => c.ItemOffset, (c, v) => c.ItemOffset = v);

        static FolderView()
        {
            // Runs once per type, so every FolderView shares the merged View/Edit states.
            MergeStateManager();
        }

        public FolderView()
            : base()
        {
            group = new ItemGroup();
            // The same 80 is the pixel scale used when converting pan distance to ItemOffset.
            group.ItemHeight = 80;
            this.Items.Add(group);
            CreateEditToolbar();
        }

        protected override void Dispose(bool dispose)
        {
            // The field is read once into a local, then joined and cleared, so base disposal runs
            // only after that thread has ended.
            System.Threading.Thread thread = this.thread;
            if (thread != null)
            {
                thread.Join();
                this.thread = null;
            }

            // Rows in the pool are detached from the group, so they are disposed here with the
            // view.
            foreach (FileItem fileItem in lazyItemPool)
            {
                fileItem.Dispose();
            }

            lazyItemPool.Clear();

            base.Dispose(dispose);
        }

        /// <summary>
        /// Gets or sets the node associated with this view.
        /// </summary>
        public FolderNode Node
        {
            get
            {
                return node;
            }
            set
            {
                node = value;
            }
        }

        public List<Bridezo.IO.DirectoryEntry> Entries
        {
            get
            {
                return entries;
            }
            set
            {
                entries = value;
            }
        }

        /// <summary>
        /// Sets how many rows the group holds; GetVirtualItem throws for any index at or past
        /// entries.Count, so the two must agree.
        /// </summary>
        public int Count
        {
            get
            {
                return group.Count;
            }

            set
            {
                group.Count = value;
            }
        }

        public Bridezo.Windows.ICommand ItemCommand
        {
            get
            {
                return clickCommand;
            }

            set
            {
                this.clickCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the folder is in edit mode.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return editMode;
            }
            set
            {
                // Assigning the current value does nothing, so the toolbar, state and event change
                // only on a real toggle.
                if (editMode != value)
                {
                    editMode = value;
                    OnEditModeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the relative offset, from 0 to 1, between the file and other properties.
        /// </summary>
        public float ItemOffset
        {
            get
            {
                return itemOffset;
            }
            set
            {
                // Out-of-range values are clamped, e.g. 1.3 becomes 1 and -0.2 becomes 0.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 1)
                {
                    value = 1;
                }

                // Layout is invalidated only when the clamped value actually differs.
                if (itemOffset != value)
                {
                    itemOffset = value;
                    Invalidate(InvalidationFlag.Layout);
                }
            }
        }

        /// <summary>
        /// Records whether the current gesture started as an edit-mode horizontal pan, so OnEndPan
        /// settles only those gestures.
        /// </summary>
        private bool editModePan;
        /// <summary>
        /// Occurs when we start panning
        /// </summary>
        protected override void OnBeginPan(PanEventArgs e)
        {
            if (this.EditMode && e.Direction == PanDirection.Horizontal)
            {
                editModePan = true;
                // Seeds the pan with the current offset in pixels, e.g. offset 0.5 starts the pan
                // at X = 40.
                e.Value = new Point((int)(this.ItemOffset * 80f), 0);
                e.Handled = true;
            }
            else
            {
                editModePan = false;
            }

            base.OnBeginPan(e);
        }

        /// <summary>
        /// Occurs when we are panning
        /// </summary>
        protected override void OnPan(PanEventArgs e)
        {
            if (this.EditMode && e.Direction == PanDirection.Horizontal)
            {
                // Pixels back to offset: X = 60 gives 0.75, and X = 100 gives 1.25, which the
                // setter clamps to 1.
                this.ItemOffset = e.Value.X / 80f;
                e.Handled = true;
            }

            base.OnPan(e);
        }

        /// <summary>
        /// Occurs when we end panning
        /// </summary>
        protected override void OnEndPan(EventArgs e)
        {
            if (editModePan)
            {
                EnsureRestState(true);
            }

            base.OnEndPan(e);
        }

        public override void EnsureRestState(bool animated)
        {
            // Below the halfway point edit mode is turned off, e.g. 0.4 switches to the View
            // state, which animates the offset to 0.
            if (ItemOffset < 0.5f)
            {
                EditMode = false;
            }

            base.EnsureRestState(animated);
        }

        protected override void OnItemRemoved(ItemBase item, ItemGroupBase group)
        {
            // With no entries list set, the removal is ignored entirely, including the base
            // handling.
            if (entries != null)
            {
                base.OnItemRemoved(item, group);

                Bridezo.IO.DirectoryEntry entry = (item as FileItem).Entry;

                // Locks on the list object itself, so other code that locks the same list never
                // sees it mid-removal.
                lock (entries)
                {
                    entries.Remove(entry);
                }
            }
        }

        private static void MergeStateManager()
        {
            // Both states animate ItemOffset over 350 ms with a power ease-out: "View" toward 0,
            // "Edit" toward 1.
            VisualStateManager manager = new VisualStateManager(
                new VisualState(
                    "View",
                    new FloatTransition()
                    {
                        Property = ItemOffsetProperty,
                        Duration = 350,
                        To = 0.0f,
                        Tracking = TrackMode.From,
                        EasingFunction = Bridezo.Animations.PowerEase.Out
                    }),
                new VisualState(
                    "Edit",
                    new FloatTransition()
                    {
                        Property = ItemOffsetProperty,
                        Duration = 350,
                        To = 1.0f,
                        Tracking = TrackMode.From,
                        EasingFunction = Bridezo.Animations.PowerEase.Out
                    })
                );

            VisualStateManager.MergeClassManager(typeof(FolderView), manager);
        }

        /// <summary>
        /// Called when the edit mode changes.
        /// </summary>
        private void OnEditModeChanged()
        {
            // In edit mode a row tap toggles its checkbox; in view mode no item command is set.
            ItemCommand = editMode ? FileCommands.ToggleCheckboxCommand : null;
            // Starts the matching transition, so ItemOffset animates rather than jumping.
            SetState(editMode ? "Edit" : "View");

            if (editMode)
            {
                Window.SetToolbar(editToolbar);
            }
            else
            {
                Window.ClearToolbar(editToolbar);
            }

            // Raised last, after the command, state and toolbar already reflect the new mode.
            if (EditModeChanged != null)
            {
                EditModeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets up the edit mode toolbar.
        /// </summary>
        private void CreateEditToolbar()
        {
            editToolbar = new Toolbar();

            ToolbarButton copyButton = new ToolbarButton(Bridezo.Images.SysImages.Copy, FileCommands.CopyCommand);
            ToolbarButton deleteButton = new ToolbarButton(Bridezo.Images.SysImages.RecycleBin, FileCommands.DeleteCommand);
            ToolbarButton cutButton = new ToolbarButton(Bridezo.Images.SysImages.Cut, FileCommands.CutCommand);

            editToolbar.Buttons.AddRange(
                copyButton,
                cutButton,
                deleteButton
            );

            editToolbar.IsMenuButtonVisible = true;
            // This menu entry is the toolbar's route back out of edit mode.
            Bridezo.Controls.Item item = new Bridezo.Controls.Item("Exit edit mode", FileCommands.ResetEditModeCommand) { Height = 96 };
            editToolbar.MenuItems.Add(item);
        }

        protected override bool CanDetach
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Occurs when an item is needed.
        /// </summary>
        public override ItemBase GetVirtualItem(ItemGroupBase group, int index)
        {
            // Checked against entries, not the group count, so the entries list must be set before
            // rows are requested.
            if (index < 0 || index >= entries.Count)
            {
                throw new IndexOutOfRangeException();
            }

            Bridezo.IO.DirectoryEntry entry = entries[index];
            // Folder rows are always created new; file rows reuse the last pooled row,
            // re-initialised with InitFromEntry, or are created when the pool is empty.
            if (entry.IsDirectory)
            {
                return FileItemFromEntry(entry);
            }
            else
            {
                int lastIndex = lazyItemPool.Count - 1;
                FileItem fileItem;
                if (lastIndex >= 0)
                {
                    fileItem = lazyItemPool[lastIndex];
                    lazyItemPool.RemoveAt(lastIndex);
                    fileItem.InitFromEntry(entry);
                }
                else
                {
                    fileItem = FileItemFromEntry(entry);
                }

                return fileItem;
            }
        }

        public override bool OnCanDetachItem(ItemGroupBase group, ItemBase item)
        {
            // Folder rows are never detached, which keeps them out of the pool.
            if (item is FolderItem)
            {
                return false;
            }

            FileItem fileItem = item as FileItem;

            // Selected or cut rows stay attached so their marked state is kept; any other row is
            // cleaned, pooled and allowed to detach.
            if (fileItem.IsSelected || fileItem.IsCut)
            {
                return false;
            }

            fileItem.Cleanup();
            lazyItemPool.Add(fileItem);
            return true;
        }

        private FileItem FileItemFromEntry(Bridezo.IO.DirectoryEntry entry)
        {
            if (entry.IsDirectory)
            {
                // FolderItem is returned as a FileItem, so both kinds share the pool and command
                // handling through that type.
                return new FolderItem(node, entry);
            }
            else
            {
                return new FileItem(node, entry);
            }
        }

        /// <summary>
        /// Marks the given file for removal with application animations.
        /// </summary>
        public void RemoveFileItem(FileItem item)
        {
            // Removes the row through the group's removal animation rather than dropping it at
            // once.
            group.RemoveAnimated(item);
        }

        /// <summary>
        /// Adds an item to the folder view and applies the application entrance.
        /// This should be manually called when we add an item that didnt invoke a detach event.
        /// </summary>
        public void AddAnimated(Bridezo.IO.DirectoryEntry entry)
        {
            // Always builds a new row rather than taking one from the pool.
            FileItem item = FileItemFromEntry(entry);
            group.AddAnimated(item);
        }

        public event EventHandler EditModeChanged;
    }
}
