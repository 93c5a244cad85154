/*
 * A start menu list entry that draws a shadowed, ellipsized title and supplies a separate item for
 * the lens view. That lens item normally holds a slider of detail chunks, and the Chunks list is
 * the slider's own list. The title-and-details constructor instead puts its single chunk straight
 * into the lens item. Every constructor chains to the parameterless one, so the title visual,
 * slider and lens item always exist before titles, chunks or images are set. Images come from
 * embedded resources and always go into the first chunk.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Bridezo.Controls;
using Bridezo.Controls.Interfaces;
using Bridezo.Core;
using Bridezo.Input;
using Bridezo.OpenGL;
using Bridezo.Controls.Animations;
using Bridezo.Controls.Classes;
using Bridezo.Visuals;
using Bridezo.Windows;
using System.Reflection;


namespace FileExplorer
{
    public class StartMenuItem : ListViewItem, ILensItem
    {
        public StartMenuItem()
        {
            titleVisual = new StringVisual()
                          {
                              Font = Font,
                              Shadowed = true,
                              Color = Color.White,
                              LineAlignment = Alignment.Center,
                              LineMode = LineMode.Ellipsis
                          };
			
            slider = new Slider<StartMenuDetailChunk>()
                         {
                             Margin = 0
                         };

            this.lensItem = new ListViewItem();
            lensItem.Controls.Add(slider);
            this.Height = ItemHeight;
            this.ShowBorderLine = false;
            lensItem.ShowBorderLine = false;

        }

        public StartMenuItem(string title, params StartMenuDetailChunk[] chunks) : this()
        {
            Title = title;
            foreach(var c in chunks)
                Chunks.Add(c);
          
        }

        public StartMenuItem(string title, string imageResourcePath, params StartMenuDetailChunk[] chunks) : this (title, chunks)
        {
            AddImage(imageResourcePath);
        }

        /// <summary>
        /// The chained constructor creates the one chunk, so AddImage has a first chunk to fill.
        /// </summary>
        public StartMenuItem(string title, string details, string imageResourcePath) : this(title, details)
        {
            AddImage(imageResourcePath);
        }

        /// <summary>
        /// Loads a 72 by 72 texture from an embedded resource into the first chunk. At least one
        /// chunk must already exist, or the index lookup fails.
        /// </summary>
        void AddImage(string imageResourcePath)
        {
            var element = new TextureElement()
                              {
                                  Size = new Size(72, 72)
                              };


            // The calling assembly is the one whose code invoked AddImage, which here is this
            // class's own assembly, so the resource must be embedded there.
            Stream s = Assembly.GetCallingAssembly().GetManifestResourceStream(imageResourcePath);
            // A resource path that is not found throws an ArgumentNullException that names the
            // parameter.
            if (s == null)
                throw new System.ArgumentNullException("imageResourcePath");

            using (s)
                element.LoadFromStream(s);
            Chunks[0].Image = element;
        }

        public StartMenuItem(string title, string details) : this()
        {
            Title = title;
            
            var chunk = new StartMenuDetailChunk()
            {
                Title = title,
                Details = details
            };
            Chunks.Add(chunk);
          
            // The slider is removed so the lens shows this one chunk directly, and a zero margin
            // lets it fill the item.
            lensItem.Controls.Clear();
            chunk.Margin = 0;
            lensItem.Controls.Add(chunk);

        }
      
        public const int ItemHeight = 84;
        /// <summary>
        /// Static, so one font sprite is built once and shared by every item's title visual.
        /// </summary>
        public static FontSprite Font = new FontSprite(new Font(FontFamily.GenericSansSerif, 18, FontStyle.Regular));

        Slider<StartMenuDetailChunk> slider;
        ListViewItem lensItem;


		StringVisual titleVisual;
        int selectedIndex;

        private string title = string.Empty;

        IEnumerable<Visual> GetBaseVisuals()
        {
            return base.Visuals;
        }

        /// <summary>
        /// Yields the base visuals first and then the title visual last. The base sequence is read
        /// through a helper because base members cannot be reached cleanly from inside an iterator.
        /// </summary>
        public override IEnumerable<Bridezo.Visuals.Visual> Visuals
        {
            get
            {
                foreach(var c in GetBaseVisuals())
                    yield return c;
                
                yield return titleVisual;



            }
            protected set
            {
                base.Visuals = value;
            }
        }



        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Relayout is requested only when the title really changes. OnLayout then copies
                // the new text into the title visual.
                if (title != value)
                {
                    title = value;
                    Invalidate(InvalidationFlag.LayoutMask);
                }
            }
        }



        public IList<StartMenuDetailChunk> Chunks
        {
            get
            {
                return slider.Chunks;
            }
        }

		protected override void OnLayout()
		{
			// The bounds and text are refreshed on every layout pass before the base class lays
			// out its children.
			titleVisual.Bounds = Scale(ClientBounds);
			titleVisual.Text = this.title;
    		base.OnLayout();
		}

        #region ILensItem Members

        ItemBase ILensItem.LensItem
        {
            get { return lensItem; }
        }

        void ILensItem.AddedToLens()
        {
            // The slider is rewound to its first chunk each time the item enters the lens.
            slider.Offset = 0;
        }

        void ILensItem.RemovedFromLens()
        {
        }

        /// <summary>
        /// The value is only stored here, and the slider's offset does not change with it.
        /// </summary>
        public int SelectedChunkIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                selectedIndex = value;
            }
        }

        #endregion
    }
}
