/*
 * Represents one folder or file row in a Bridezo tree view and switches its layout between
 * normal, edit, edit-selected and confirm-delete grid states. The constructor builds a seven-cell
 * grid and queues LoadFileData on the thread pool. The property setters that LoadFileData calls
 * invalidate layout, so OnLayout then turns the icon into a texture and moves to the state
 * GetState picks. Folders fill a Files list of paths and '?' header markers, and OnDetach keeps
 * that list in step with removals. Files open a detail panel on click and their default
 * application on double-click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Bridezo;
using Bridezo.Animations;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.Controls.Classes;
using Bridezo.Controls.Interfaces;
using Bridezo.Images;
using Bridezo.OpenGL;
using Bridezo.Visuals;

using Button = Bridezo.Controls.Button;
using TextBox = Bridezo.Controls.TextBox;

namespace FileExplorer
{
	public class FileItem : TreeViewItem,
		IToolTip, IMouseEventBehavior, IComparer<string>
	{
		public static readonly int DelBtnSize = 64;
		/// <summary>
		/// Row height: the grid's two rows are 44 each, and 48-pixel controls are centred with a
		/// (88 - 48) / 2 = 20 top margin.
		/// </summary>
		public static readonly int ItemHeight = 88;

		#region Delete button

		/// <summary>
		/// Shared by every item and loaded on first request, so each embedded image is read once.
		/// </summary>
		static Texture normalDelImage;
		static Texture pressedDelImage;

		public static Texture GetNormalDelImage()
		{
			if (normalDelImage == null)
			{
				normalDelImage = new Texture();

				var stream = System.Reflection.
					Assembly.GetCallingAssembly().GetManifestResourceStream(
					"Demo.Images.Remove.png");

				normalDelImage.LoadFromStream(stream);
			}
			return normalDelImage;
		}
		public static Texture GetPressedDelImage()
		{
			if (pressedDelImage == null)
			{
				pressedDelImage = new Texture();

				var stream = System.Reflection.
					Assembly.GetCallingAssembly().GetManifestResourceStream(
					"Demo.Images.RemovePressed.png");

				pressedDelImage.LoadFromStream(stream);
			}
			return pressedDelImage;
		}
		#endregion

		bool delState;
		/// <summary>
		/// Toggled by the delete button; the change triggers layout, where GetState shows the
		/// confirm-delete state only for a selected row in edit mode.
		/// </summary>
		public bool DelState
		{
			get { return delState; }
			set
			{
				if (delState != value)
				{
					delState = value;
					Invalidate(InvalidationFlag.Layout | InvalidationFlag.Redraw);
				}
			}
		}

		int offset = DelBtnSize;
		/// <summary>
		/// How far, from 0 to DelBtnSize, the row in edit mode is slid right to show its delete
		/// button; edit mode slides it in and out.
		/// </summary>
		public int Offset
		{
			get { return offset; }
			set
			{
				offset = value;
				Invalidate(InvalidationFlag.Layout);
			}
		}

		/// <summary>
		/// Built once by the static constructor; gridDefinition is the layout the grid starts from,
		/// and the other four are the states OnLayout moves between.
		/// </summary>
		static GridDefinition gridDefinition;
		static GridDefinition normalState;
		static GridDefinition editState;
		static GridDefinition editSelectedState;
		static GridDefinition confirmDeleteState;

		Grid grid;

		Label dateModifiedLabel;
		Label sizeLabel;
		Texture texture;
		PictureBox image;
		Label label;
		Icon icon;
		TextBox textBox;
		ImageButton delBtn;
		Button btn;
		ScrollPanel detailPanel;
		Button confirmDelBtn;

		/// <summary>
		/// Index in Files where entries after the folders begin: the folder count plus one for the
		/// Folders header, so 3 folders give 4.
		/// </summary>
		public int FileOffset;

		FileItemMode modes;
		public FileItemMode Modes
		{
			get { return modes; }
			private set
			{
				modes = value;
			}
		}

		/// <summary>
		/// Reads the static FileItemMode.Modes, not the field modes; GetState and OnClick take edit
		/// mode from here.
		/// </summary>
		public FileItemMode Mode { get { return FileItemMode.Modes; } }

		List<string> files;
		public List<string> Files
		{
			get { return files; }
			set { files = value; }
		}

		bool populated;
		public bool Populated
		{
			get { return populated; }
			set { populated = value; }
		}

		string path;
		public string Path
		{
			get { return path; }
			private set { path = value; }
		}

		bool isFile;
		public bool IsFile
		{
			get { return isFile; }
			private set { isFile = value; }
		}

		public bool IsFolder
		{
			get { return !IsFile; }
		}

		public string FileSize
		{
			get { return sizeLabel.Text; }
			set
			{
				sizeLabel.Text = value;
				Invalidate(InvalidationFlag.Layout | InvalidationFlag.Redraw);
			}
		}
		public string DateModified
		{
			get { return dateModifiedLabel.Text; }
			set
			{
				dateModifiedLabel.Text = value;
				Invalidate(InvalidationFlag.Layout | InvalidationFlag.Redraw);
			}
		}

		public Icon Icon
		{
			get { return icon; }
			set
			{
				if (icon != value)
				{
					icon = value;
					Invalidate(InvalidationFlag.Layout | InvalidationFlag.Redraw);
				}
			}
		}

		ToolTipBase toolTip;
		public ToolTipBase ToolTip
		{
			get
			{
				return toolTip;
			}
			private set
			{
				toolTip = value;
			}
		}

		/// <summary>
		/// Runs before the first instance constructor, so the grid definitions exist before any
		/// item's grid uses them.
		/// </summary>
		static FileItem()
		{
			CreateStates();
		}
		public FileItem(string path, bool isDir)
		{
			// The grid starts from gridDefinition with normalState applied; later state changes go
			// through OnLayout.
			grid = new Grid();
			grid.Margin = new Margin(0);
			grid.Definition = gridDefinition;
			grid.State = normalState;
			Controls.Add(grid);

			Modes = FileItemMode.Modes;
			Path = path;

			image = new PictureBox
			{
				Size = new Size(48, 48),
				Margin = new Margin(0, (ItemHeight - 48) / 2, 0),
			};

			label = new Label()
			{
				LineMode = LineMode.WordWrap,
				LineAlignment = Alignment.Center,
				Margin = new Margin(4, 2, 4, 2),
			};

			dateModifiedLabel = new Label()
			{
				ScaleFactor = 0.85f,
				Alpha = 150,
				Alignment = Alignment.Right,
				LineAlignment = Alignment.Top,
				Margin = new Margin(0, 2, 4, 2),
			};

			sizeLabel = new Label()
			{
				ScaleFactor = 0.85f,
				Alpha = 150,
				Alignment = Alignment.Right,
				LineAlignment = Alignment.Bottom,
				Margin = new Margin(0, 2, 4, 2),
			};

			// Centred with a (88 - 56) / 2 = 16 top margin; typing is copied into label, so the
			// name shown outside the edit-selected state follows the edit.
			textBox = new TextBox()
			{
				Height = 56,
				Margin = new Margin(4, (ItemHeight - 56)/2 , 16),
			};
			textBox.TextChanged += (s, e) =>
			{ 
				label.Text = textBox.Text; 
			};

			delBtn = new ImageButton()
			{
				Color = Color.White,
				Image = GetNormalDelImage(),
				PressedImage = GetPressedDelImage(),
				Size = new Size(48, 48),
				Margin = new Margin(0, (ItemHeight - 48) / 2, 0),
			};

			delBtn.Click += (sender, e) => {
				DelState = !DelState;
			};

			confirmDelBtn = new Button()
			{
				Text = "Delete?",
				Color = Color.Red,
				Style = RenderStyle.Quad,
				TextColor = Color.White,
				Margin = new Margin(-4, 16, null, 16),
				Size = new Size(96, 48),
			};
			// Deletes the file and removes the row at once, without the dialog that the detail
			// view's Delete button shows; a folder's row is only removed.
			confirmDelBtn.Click += (sender, e) => {
				if (IsFile)
					System.IO.File.Delete(Path);
				ListView.Items.Remove(this);
			};

			// Indices 0 to 6 match the order of cells in CreateStates: delete button, icon, label,
			// text box, date, size, confirm button.
			grid.Controls.Add(0, delBtn);
			grid.Controls.Add(1, image);
			grid.Controls.Add(2, label);
			grid.Controls.Add(3, textBox);
			grid.Controls.Add(4, dateModifiedLabel);
			grid.Controls.Add(5, sizeLabel);
			grid.Controls.Add(6, confirmDelBtn);
			
			textBox.Text = label.Text = System.IO.Path.GetFileName(path);
			label.Font = isDir ? FontSprite.Bold : FontSprite.Regular;
			Size = new Size(Width, ItemHeight);

			IsFile = !isDir;
			Title = label.Text;

			image.Image = SysImages.CheckBox;
			image.Visible = true;

			HasItems = isDir;
			// Size, date and icon are read on a pool thread at lowest priority so building many
			// rows does not wait on the file system.
			ThreadPool.QueueUserWorkItem(o => {

				Thread.CurrentThread.Priority = ThreadPriority.Lowest;
				LoadFileData();

			});

			if (isDir)
			{
				btn = new Button()
				{
					Text = "Edit",
					Toggle = true,
					ShadowedText = true,
					Style = RenderStyle.Quad,
					Color = Color.FromArgb(48, 48, 48),
				};
				// The toggle drives edit mode, which GetState reads to choose the edit layouts.
				btn.DownChanged += (s, e) => {
					this.Modes.EditMode = (s as ButtonBase).IsDown;
				};
				btn.Size = new Size(80, 54);
				Button = btn;
			}

			Bridezo.Controls.Forms.ToolTip tp;
			ToolTip = tp = new Bridezo.Controls.Forms.ToolTip()
			{
				ButtonSize = new Size(64, 64),
				Enabled = false,
			};
			tp.Buttons.Add(new ImageButton()
			{
				Image = SysImages.Keyboard,
				PressedColor = Color.Red,
			});
			tp.Buttons.Add(new ImageButton()
			{
				Image = SysImages.MenuBackground,
				PressedColor = Color.Red,
			});
		}
		/// <summary>
		/// Only the icon texture belongs to the item; the shared delete images are not disposed
		/// here.
		/// </summary>
		public override void Dispose()
		{
			if (this.texture != null)
				this.texture.Dispose();

			base.Dispose();
		}
		static void CreateStates()
		{
			GridDefinition state;

			// Columns: delete button, icon, label filling the rest (1f), two 100-wide columns,
			// confirm button; each state hides a column by giving it width 0.
			state = new GridDefinition();
			state.Rows.AddRange(ItemHeight / 2, ItemHeight / 2);
			state.Columns.AddRange(48, 48, 1f, 100, 100);
			// Cells follow control-index order with column, row, column span and row span, so the
			// text box spans columns 2 to 4 and date and size share columns 3 and 4, one row each.
			state.CreateCell(0, 0, 1, 2);
			state.CreateCell(1, 0, 1, 2);
			state.CreateCell(2, 0, 1, 2);
			state.CreateCell(2, 0, 3, 2).Alpha = 0;
			state.CreateCell(3, 0, 2, 1);
			state.CreateCell(3, 1, 2, 1);
			state.CreateCell(4, 0, 1, 2).Alpha = 0;
			state.Cells[0].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].ResizeMode = CellResizeMode.Stretch;

			FileItem.gridDefinition = state;

			//-- Normal state

			state = new GridDefinition();
			state.Rows.AddRange(ItemHeight / 2, ItemHeight / 2);
			// Normal: the delete and confirm columns are 0, leaving icon, name, date and size.
			state.Columns.AddRange(0, 48, 1f, 100, 0);
			state.CreateCell(0, 0, 1, 2);
			state.CreateCell(1, 0, 1, 2);
			state.CreateCell(2, 0, 1, 2);
			state.CreateCell(2, 0, 3, 2).Alpha = 0;
			state.CreateCell(3, 0, 2, 1);
			state.CreateCell(3, 1, 2, 1);
			state.CreateCell(4, 0, 1, 2).Alpha = 0;
			state.Cells[0].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].ResizeMode = CellResizeMode.Stretch;

			normalState = state;

			//-- Edit state

			state = new GridDefinition();
			state.Rows.AddRange(ItemHeight / 2, ItemHeight / 2);
			// Edit: the delete column opens to 48 while the icon column and cell close.
			state.Columns.AddRange(48, 0, 1f, 100, 0);
			state.CreateCell(0, 0, 1, 2);
			state.CreateCell(1, 0, 1, 2);
			state.CreateCell(2, 0, 1, 2).Alpha = 255;
			state.CreateCell(2, 0, 3, 2).Alpha = 0;
			state.CreateCell(3, 0, 2, 1);
			state.CreateCell(3, 1, 2, 1);
			state.CreateCell(4, 0, 1, 2).Alpha = 0;
			state.Cells[0].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].Alpha = 0;
			editState = state;

			// -- Edit selected state

			state = new GridDefinition();
			state.Rows.AddRange(ItemHeight / 2, ItemHeight / 2);
			// Edit selected: label, date and size fade out and the text box appears for renaming.
			state.Columns.AddRange(48, 0, 1f, 100, 0);
			state.CreateCell(0, 0, 1, 2);
			state.CreateCell(1, 0, 1, 2);
			state.CreateCell(2, 0, 1, 2).Alpha = 0;
			state.CreateCell(2, 0, 3, 2).Alpha = 255;
			state.CreateCell(3, 0, 2, 1).Alpha = 0;
			state.CreateCell(3, 1, 2, 1).Alpha = 0;
			state.CreateCell(4, 0, 1, 2).Alpha = 0;
			state.Cells[0].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].Alpha = 0;
			editSelectedState = state;

			//-- Confirm delete state

			state = new GridDefinition();
			state.Rows.AddRange(ItemHeight / 2, ItemHeight / 2);
			// Confirm delete: column 3 closes and column 4 opens to 100, the text box spans only
			// columns 2 and 3, and the confirm button fades in.
			state.Columns.AddRange(48, 0, 1f, 0, 100);
			state.CreateCell(0, 0, 1, 2);
			state.CreateCell(1, 0, 1, 2);
			state.CreateCell(2, 0, 1, 2).Alpha = 0;
			state.CreateCell(2, 0, 2, 2).Alpha = 255;
			state.CreateCell(3, 0, 2, 1).Alpha = 0;
			state.CreateCell(3, 1, 2, 1).Alpha = 0;
			state.CreateCell(4, 0, 1, 2).Alpha = 255;
			state.Cells[0].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].ResizeMode = CellResizeMode.Stretch;
			state.Cells[1].Alpha = 0;
			confirmDeleteState = state;
		}

		void LoadFileData()
		{
			if (IsFile)
			{
				var info = new System.IO.FileInfo(path);
				FileSize = info.Length.ToFileSize();
				DateModified = info.LastWriteTime.ToShortDateString();
			}
			// Fetched once; setting Icon invalidates layout, which lets OnLayout build the
			// texture.
			if (Icon == null)
				Icon = FileIconUtil.GetIconFromPath(path);
		}

		public override void OnClick()
		{
			// Taps are ignored in edit mode, so they neither open details nor expand folders.
			if (Mode.EditMode)
				return;

			if (IsFile)
				CreateDetailView();

			if (IsFolder)
			{
				// A folder that is empty, or whose first item is a WaitItem, gets a 'Loading...'
				// item before the base class handles the click.
				if (Items.Count == 0 || Items[0] is WaitItem)
					AddWaitItem();
			}

			base.OnClick();
		}
		void CreateDetailView()
		{
			// Built once and kept as the item's Control, so later clicks reuse the same panel.
			if (detailPanel == null)
			{
				detailPanel = new ScrollPanel();
				this.Control = detailPanel;

				int margin = 16;
				// Controls span the row width less 16 on each side, so a width of 480 gives 448.
				int buttonWidth = this.Width - 2 * margin;

				// btn is reused: the OK button becomes the item's Button, then each panel button
				// overwrites the field.
				btn = new ChromeButton()
				{
					Text = "OK",
				};
				btn.Size = new Size(54, 48);
				Button = btn;

				var textBox = new TextBox() { Text = System.IO.Path.GetFileName(Path) };
				textBox.Bounds = new Rectangle(margin, 24, buttonWidth, 54);
				detailPanel.Controls.Add(textBox);

				btn = new ChromeButton()
				{
					Text = "Open",
				};
				btn.Bounds = new Rectangle(margin, 88, buttonWidth, 64);
				btn.Color = Color.Green;
				btn.Click += (s, e) => { Execute(); };
				detailPanel.Controls.Add(btn);

				btn = new ChromeButton()
				{
					Text = "Delete",
				};
				btn.Color = Color.DarkRed;
				btn.Bounds = new Rectangle(margin, 164, buttonWidth, 64);
				btn.Click += (s, e) => { ConfirmDelete(); };
				detailPanel.Controls.Add(btn);

				// Starts at 45 with ' %' appended to its display text; the button below moves it
				// to 50.
				ProgressBar bar = new ProgressBar
				{
					Bounds = new Rectangle(margin, 240, buttonWidth, 48),
					Value = 45,
					ReadOnly = false,
					DisplayValue = true,
					Color = Color.Orange,
				};
				bar.GetDisplayText += (s, e) => { e.Text += " %"; };
				detailPanel.Controls.Add(bar);

				btn = new ChromeButton { Text = "50 %", Color = Color.Black };
				btn.Bounds = new Rectangle(margin, 300, buttonWidth, 64);
				btn.Click += (s, e) => { bar.ChangeTo(50); };

				detailPanel.Controls.Add(btn);
			}
		}
		void ConfirmDelete()
		{
			var confirmDialog = new ConfirmDialog(
				"Delete file", "Do you really want to delete " + this.Path + "?");

			confirmDialog.ShowModal(Bridezo.UI.TransitionMask.ScaleFillLeft | Bridezo.UI.TransitionMask.ScaleFillRight,
			(s, e) =>
			{
				if (e.Result == DialogResult.OK)
				{
					// Only after OK: deletes the file, goes back from the detail view, then
					// removes this row from the list.
					System.IO.File.Delete(Path);
					TreeView.GoBack();
					ListView.Items.Remove(this);
				}
			});
		}

		void OnBtnDownChanged(object sender, EventArgs e)
		{
			var _btn = (Button)sender;
			_btn.Color = _btn.IsPressed ?
				Color.Blue : SysColors.ButtonColor;
		}

		void AddWaitItem()
		{
			BeginInit();
			WaitItem item = new WaitItem() { Text = "Loading..." };
			Items.Add(item);
			EndInit();
		}

		/// <summary>
		/// Picks the layout from edit mode, selection and delState; for example, a selected row in
		/// edit mode with delState set gets confirmDeleteState.
		/// </summary>
		GridDefinition GetState()
		{
			if (Mode.EditMode)
			{
				if (this.IsSelected)
				{
					if (delState)
						return confirmDeleteState;

					return editSelectedState;
				}
				else
				{
					// Writing the field instead of DelState clears a pending confirm without
					// another Invalidate during layout.
					delState = false;
					return editState;
				}
			}
			else
			{
				delState = false;
				return normalState;
			}
		}
		protected override void OnLayout()
		{
			// Layout invalidation is what LoadFileData's setters raise, so the texture is built
			// here once the icon has arrived.
			if (CheckFlag(InvalidationFlag.Layout))
				LoadIcon();

			// Swap states	
			var newState = GetState();
			// A switch between edit and edit-selected applies at once; every other change animates
			// through ChangeState with 375.
			if ((newState == editSelectedState && grid.State == editState) ||
				(newState == editState && grid.State == editSelectedState))
			{
				grid.State = newState;
			}
			else
			{
				grid.ChangeState(newState, 375);
			}

			base.OnLayout();
			if (Mode.EditMode)
				grid.Bounds = new Rectangle(offset - DelBtnSize, 0, Width + DelBtnSize - offset, Height);
		}

		void LoadIcon()
		{
			// Runs once, when there is an icon and no texture; the texture is sized to the icon
			// and cleared to Fuchsia before the icon is drawn.
			if (icon != null && texture == null)
			{
				texture = new Texture();

				using (var g = this.texture.CreateGraphics(
					icon.Width, icon.Height))
				{
					g.Clear(Color.Fuchsia);
					g.DrawIcon(icon, 0, 0);
				}
				texture.ReleaseGraphics();

				image.Image = texture;
				image.Visible = true;
			}
		}

		public override IEnumerable<Visual> Visuals
		{
			get
			{
				// Goes through GetParentVisuals because C# flags base access inside an iterator as
				// unverifiable.
				foreach (Visual visual in GetParentVisuals())
					yield return visual;
			}
		}

		IEnumerable<Visual> GetParentVisuals()
		{
			return base.Visuals;
		}

		public override void OnMouseUp(MouseUpEventArgs e)
		{
			base.OnMouseUp(e);

			// Double-click is allowed only on files, so only they reach OnDblClick and Execute.
			e.AllowDoubleClick = this.IsFile;
		}

		public override void OnMouseClick(MouseClickEventArgs e)
		{
			if (!e.Handled && e.MouseClickType == MouseClickType.DoubleClick)
			{
				OnDblClick();
			}

			base.OnMouseClick(e);
		}

		private void OnDblClick()
		{
			Execute();
		}
		void Execute()
		{
			try
			{
				if (IsFile)
				{
					// Opens the file with its shell association; any exception is shown in a
					// message box instead of being thrown. Mono hands no file that is not a
					// program to the desktop's opener, so there the opener gets it.
					if (Environment.OSVersion.Platform == PlatformID.Unix)
						System.Diagnostics.Process.Start("xdg-open", "\"" + Path + "\"");
					else
						System.Diagnostics.Process.Start(Path, "");
				}
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
			}
		}

		public override void OnDetach(int index)
		{
			// Keeps the parent's Files in step with its items: the entry at index is removed, and
			// FileOffset drops by one when index is before it, among the folders.
			FileItem parentItem = this.ParentItem as FileItem;

			if (parentItem != null)
			{
				if (index < parentItem.FileOffset)
					parentItem.FileOffset--;

				parentItem.Files.RemoveAt(index);
			}
			base.OnDetach(index);
		}

		public override void Reset()
		{
			// Drops the Files list and marks the folder as not populated.
			base.Reset();
			this.Files = null;
			this.Populated = false;
		}

		public void Populate()
		{
			this.BeginInit();
			this.Items.Clear();

			PopulateFolder();

			this.EndInit();
		}
		void PopulateFolder()
		{
			string path = Path;

			// A folder the user may not read opens empty.
			string[] directories = new string[0];
			string[] files = directories;
			try
			{
				directories = System.IO.Directory.GetDirectories(path);
				files = System.IO.Directory.GetFiles(path);
			}
			catch (UnauthorizedAccessException)
			{
			}
			// Files are sorted first so letter headers follow their order; folders are sorted at
			// the end with the case-insensitive comparer.
			Array.Sort(files);

			this.FileOffset = directories.Length;
			this.Files = new List<string>(directories.Length +
				files.Length + 2 + 24);

			if (directories.Length > 0)
			{
				FileOffset++;
				// A leading '?' marks a header entry, so Files indices stay the same as the item
				// list's.
				this.Files.Add("?Folders");
				this.Items.Add(new ItemHeader() { Text = "Folders", Color = Color.Black });
			}

			foreach (string file in directories)
			{
				this.Files.Add(file);
			}

			char current = '0', newChr;
			// cnt starts at 100 so the first file always gets a letter header; after that, a new
			// header needs a changed initial and at least 5 files since the last one. With a1, a2,
			// b1 only header A appears, because cnt is 1 when b1 arrives.
			int cnt = 100;

			foreach (var file in files)
			{
				newChr = char.ToUpper(System.IO.Path.GetFileName(file)[0]);

				if (current != newChr && cnt >= 5)
				{
					string txt = newChr.ToString();

					this.Items[Files.Count] = new ItemHeader()
					{
						Text = txt,
						Color = Color.Silver,
						TextColor = Color.DimGray,
					};

					Files.Add("?" + txt);

					current = newChr;
					cnt = 0;
				}
				else
				{
					cnt++;
				}

				Files.Add(file);
			}

			// The range starts at 1 to skip the '?Folders' entry, which exists whenever there are
			// folders.
			if (directories.Length > 0)
				Files.Sort(1, directories.Length, this);
		}

		/// <summary>
		/// Lowercases both names, so folders sort without regard to case.
		/// </summary>
		int IComparer<string>.Compare(string x, string y)
		{
			return x.ToLower().CompareTo(y.ToLower());
		}
	}
}
