using System;
using System.Drawing;
using Bridezo.Animations;
using Bridezo.Controls.Panoramic;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.UI;

namespace Bridezo.Controls
{
	/// <summary>
	/// Adds a horizontal-moving panorama view.
	/// </summary>
	public class Hub : CompositeControlBase, INotifyHubSectionChanged
	{
		#region Constants
		private const int marginLeft = 24;
		private const int marginWidth = 24;
		private const int titleHeight = 120;
		private const float panoramaImageFactor = 0.2f;
		private const float titleFactor = 0.3f;
		#endregion
		#region Fields
		public static readonly PropertyAccessor<Hub, float> JumpOffsetProperty;
		public static readonly PropertyAccessor<Hub, int> OffsetProperty;
		public static readonly PropertyAccessor<Hub, int> PanoramaImageOpacityProperty;
		private int xOffset;
		private float jumpOffset;
		private StringShape titleShape;
		private ImageShape imageShape;
		private StringShape jumpTitleShape;
		private ImageShape jumpImageShape;
		private static FontSprite titleFont;
		private HubSectionCollection sections;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes static members of the <see cref="Hub"/> class.
		/// </summary>
		static Hub()
		{
			// Register property accessors:
			JumpOffsetProperty = PropertyAccessor.Register<Hub, float>(
				"JumpOffset",
				delegate(Hub c) { return c.jumpOffset; },
				delegate(Hub c, float v) { c.JumpOffset = v; }
				);

			OffsetProperty = PropertyAccessor.Register<Hub, int>(
				"Offset",
				delegate(Hub c) { return c.xOffset; },
				delegate(Hub c, int v) { c.Offset = v; }
				);

			PanoramaImageOpacityProperty = PropertyAccessor.Register<Hub, int>(
				"PanoramaImageOpacity",
				delegate(Hub c) { return c.PanoramaImageOpacity; },
				delegate(Hub c, int v) { c.PanoramaImageOpacity = v; }
				);

			// Load fonts:
			TitleFont = FontSprite.FromData(GlFontFamily.SegoeWp, 24, FontStyle.Regular, false);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Hub"/> class.
		/// </summary>
		public Hub()
		{
			// Allow horizontal panning for the hub.
			this.ControlFlags |= ControlFlags.CanPan;

			// Initialize the sections collection:
			this.Sections = new HubSectionCollection(this);

			// Create shapes:
			titleShape = new StringShape()
			{
				Font = TitleFont,
				Alignment = Alignment.Near,
				LineAlignment = Alignment.Center,
				ScaleFactor = 1.4f,
				AutoSize = true
			};
			titleShape.Transformations = new Transformation[]
			{
				new TranslateTransform(0, 0, 50)
			};

			jumpTitleShape = new StringShape()
			{
				Font = TitleFont,
				Alignment = Alignment.Near,
				LineAlignment = Alignment.Center,
				ScaleFactor = 1.4f,
				AutoSize = true
			};
			jumpTitleShape.Transformations = new Transformation[]
			{
				new TranslateTransform(0, 0, 50)
			};

			imageShape = new ImageShape()
			{
				Color = Color.White
			};
			imageShape.Transformations = new Transformation[]
			{
				new TranslateTransform(0, 0, 80)
			};

			jumpImageShape = new ImageShape()
			{
				Color = Color.White
			};
			jumpImageShape.Transformations = new Transformation[]
			{
				new TranslateTransform(0, 0, 80)
			};

			// Hide the shapes that are used for jumping (When the hub switches from the first or last section, to the other:
			jumpImageShape.Visible = false;
			jumpTitleShape.Visible = false;

			// Add shapes in reverse order so they are drawn in a proper order:
			this.Shapes.AddLast(jumpImageShape);
			this.Shapes.AddLast(imageShape);
			this.Shapes.AddLast(jumpTitleShape);
			this.Shapes.AddLast(titleShape);

			// We use custom layout rules and do not apply margins by default:
			this.Margin = Margin.Zero;
		}
		#endregion
		#region Methods
		protected override void Dispose(bool dispose)
		{
			ClearSections();
			base.Dispose(dispose);
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Gets or sets the opacity (0..255) of the panorama texture.
		/// </summary>
		public int PanoramaImageOpacity
		{
			get { return imageShape.Opacity; }
			set
			{
				if (imageShape.Opacity != value)
				{
					imageShape.Opacity = value;
					jumpImageShape.Opacity = value;
					this.Invalidate(InvalidationFlag.Appearance);
				}
			}
		}

		/// <summary>
		/// Gets the current section index or -1 if no section is at the current position.
		/// </summary>
		/// <value>The index of the current section.</value>
		public int CurrentSectionIndex
		{
			get
			{
				int halfWidth = Width / 2;
				int index = 0;
				foreach (HubSection section in Sections)
				{
					int left = section.Left;
					if (left - halfWidth <= 0 && left + halfWidth >= 0)
					{
						return index;
					}
					index++;
				}
				return -1;
			}
		}

		public int TotalWidth
		{
			get
			{
				int width = 0;
				foreach (HubSection section in Sections)
				{
					width += section.Width + marginWidth;
				}
				return width;
			}
		}

		public int MaxXOffset
		{
			get
			{
				int result = 0;
				for (int i = 0; i < this.Sections.Count - 1; i++)
				{
					result += this.Sections[i].Width + marginWidth;
				}
				return result;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal offset by which all sections are shifted.
		/// </summary>
		/// <value>The horizontal offset.</value>
		public int Offset
		{
			get { return this.xOffset; }
			set
			{
				if (this.xOffset != value)
				{
					int old = this.xOffset;
					this.xOffset = value;
					OnXOffsetChanged(old);
				}
			}
		}
		#endregion
		#region Internal properties

		/// <summary>
		/// Gets or sets the horizontal offset that is used when jumping from
		/// the last to the first section or the other way round.
		/// </summary>
		/// <value>The horizontal jump offset.</value>
		protected float JumpOffset
		{
			get { return this.jumpOffset; }
			set
			{
				if (this.jumpOffset != value)
				{
					float old = this.jumpOffset;
					this.jumpOffset = value;
					OnJumpOffsetChanged(old);
				}
			}
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Gets the collection of sections that the hub contains.
		/// </summary>
		/// <value>The sections contained in the hub.</value>
		public HubSectionCollection Sections
		{
			get { return this.sections; }
			private set { this.sections = value; }
		}

		/// <summary>
		/// Gets or sets the title of the hub.
		/// </summary>
		/// <value>The title of the hub.</value>
		public string Title
		{
			get { return this.titleShape.Text ?? string.Empty; }
			set
			{
				if (this.titleShape.Text != value)
				{
					this.titleShape.Text = value;
					this.jumpTitleShape.Text = value;
					OnTitleChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the panorama image that is displayed behind the sections.
		/// </summary>
		/// <value>The image.</value>
		public Texture PanoramaImage
		{
			get { return this.imageShape.Image; }
			set
			{
				if (this.imageShape.Image != value)
				{
					this.imageShape.Image = value;
					this.jumpImageShape.Image = value;
					OnPanoramaImageChanged();
				}
			}
		}
		#endregion

		public static FontSprite TitleFont
		{
			get { return titleFont; }
			private set { titleFont = value; }
		}

		#region Property & notification handling

		protected virtual void OnJumpOffsetChanged(float oldValue)
		{
			this.Invalidate(InvalidationFlag.Layout);
		}

		protected virtual void OnXOffsetChanged(int oldValue)
		{
			this.Invalidate(InvalidationFlag.Layout);
		}

		protected virtual void OnTitleChanged()
		{
			this.Invalidate(InvalidationFlag.Appearance);
		}

		protected virtual void OnSectionsChanged()
		{
			this.Invalidate(InvalidationFlag.Appearance | InvalidationFlag.Layout | InvalidationFlag.Internal);
		}

		protected virtual void OnPanoramaImageChanged()
		{
			this.Invalidate(InvalidationFlag.LayoutAppearance);
		}
		#endregion

		#region Layout

		protected override void OnLayout()
		{
			base.OnLayout();

			if (CheckFlag(
				InvalidationFlag.Size |
				InvalidationFlag.Layout |
				InvalidationFlag.Width |
				InvalidationFlag.Internal))
			{
				LayoutSections();
			}

			if (CheckFlag(
				InvalidationFlag.Size |
				InvalidationFlag.Appearance |
				InvalidationFlag.Layout |
				InvalidationFlag.Width))
			{
				LayoutPanorama();

				// Disable all sections that are not currently visible:
				DisableUnusedSections();
			}
		}

		private void DisableUnusedSections()
		{
			Rectangle clientBounds = this.ClientBounds;

			foreach (HubSection section in this.Sections)
			{
				section.Visible = clientBounds.IntersectsWith(section.Bounds);
			}
		}

		private void LayoutPanorama()
		{
			// Make panorama image visible only if available:
			Texture panorama = PanoramaImage;
			bool animating = (this.jumpOffset != 0.0f);
			this.jumpTitleShape.Visible = animating;

			this.imageShape.Visible = (panorama != null && panorama.Height > 0);
			if (this.imageShape.Visible)
			{
				// Get image dimensions:
				Size imageSize = panorama.Size;

				// Update horizontal scroll position by factor:
				int x = xOffset - Width - (int)(this.jumpOffset * TotalWidth);

				// Then translate the image by the jump offset:
				int jumpShift = (this.jumpOffset == 0.0f ? 0 : (int)(this.jumpOffset * this.imageShape.Width));

				int imageScrollX = (int)(panoramaImageFactor * (float)x) + jumpShift;

				// Make the image height fill the client rect
				int imageWidth = (imageSize.Width * Height) / imageSize.Height;
				this.imageShape.Bounds = Control.ScaledRect(
					imageScrollX, 0, imageWidth, Height);

				// Update horizontal jump position:
				if (this.imageShape.Bounds.Right < Width)
				{
					// Shift to the right (next section):
					imageScrollX += this.imageShape.Width;
					this.jumpImageShape.Bounds = Control.ScaledRect(
						imageScrollX, 0, imageWidth, Height);
					this.jumpImageShape.Visible = true;
				}
				else if (this.imageShape.X > 0)
				{
					// Shift to the left (previous section):
					imageScrollX -= this.imageShape.Width;
					this.jumpImageShape.Bounds = Control.ScaledRect(
						imageScrollX, 0, imageWidth, Height);
					this.jumpImageShape.Visible = true;
				}
				else
				{
					this.jumpImageShape.Visible = false;
				}
			}

			this.titleShape.Visible = !string.IsNullOrEmpty(this.Title);
			if (this.titleShape.Visible)
			{
				// Update horizontal scroll position by factor:
				int titleWidth = (animating ? Math.Max(this.titleShape.Width + (this.Width / 2), (int)(this.Width / titleFactor)) : 0);
				int x = xOffset - (int)(this.jumpOffset * TotalWidth);
				
				int jumpShift = (animating ? (int)(titleWidth * this.jumpOffset) : 0);
				int scrollX = (int)(titleFactor * (float)x) + marginLeft + jumpShift;

				this.titleShape.Location = Control.ScaledPoint(scrollX + 8, 8);

				// Update horizontal jump position:
				if (animating)
				{
					if (this.jumpOffset > 0.0f)
					{
						// Shift to the right (next section):
						scrollX -= titleWidth;
					}
					else
					{
						// Shift to the left (previous section):
						scrollX += titleWidth;
					}

					this.jumpTitleShape.Location = Control.ScaledPoint(
						scrollX + 8, 8);
				}
			}
		}

		private void LayoutSections()
		{
			int sectionHeight = System.Math.Max(0, Height - titleHeight);

			int top = titleHeight;
			int offsetX = xOffset + marginLeft;

			Size clientSize = Size;
			clientSize.Width -= marginWidth * 3;
			clientSize.Height -= titleHeight;

			foreach (HubSection section in this.Sections)
			{
				Rectangle bounds = section.Bounds;
				bounds.Location = Point.Empty;
				bounds.Height = sectionHeight;
				bounds = section.Margin.Layout(bounds, clientSize);
				bounds.Y += top;
				bounds.X += offsetX;
				section.Bounds = bounds;

				offsetX += bounds.Width + marginLeft;
			}

			if (this.Sections.Count > 1)
			{
				if (this.xOffset > 0)
				{
					HubSection section = this.Sections[this.Sections.Count - 1];
					Rectangle bounds = section.Bounds;
					bounds.Location = Point.Empty;
					bounds = section.Margin.Layout(bounds, clientSize);
					bounds.X = xOffset - bounds.Width - marginLeft;
					bounds.Y += top;
					section.Bounds = bounds;
				}
				else if (-this.xOffset > MaxXOffset)
				{
					HubSection section = this.Sections[0];
					Rectangle bounds = section.Bounds;
					bounds.Location = Point.Empty;
					bounds = section.Margin.Layout(bounds, clientSize);
					bounds.X += offsetX + marginLeft;
					bounds.Y += top;
					section.Bounds = bounds;
				}
			}
		}

		protected virtual void OnSectionSizeChanged(object sender, EventArgs e)
		{
			this.Invalidate(InvalidationFlag.Layout);
		}

		protected internal override void OnBeginPan(PanEventArgs e)
		{
			OffsetProperty.StopAnimation(this);

			if (e.Handled == false && e.HorizontalMotion && this.Sections.Count > 0)
			{
				e.Handled = true;
				e.Value = new Point(this.xOffset, 0);
			}

			base.OnBeginPan(e);
		}

		protected internal override void OnEndPan(EventArgs e)
		{
			if (!Hub.OffsetProperty.IsAnimated(this))
			{
				EnsureRestState(true);
			}

			base.OnEndPan(e);
		}

		protected internal override void OnPan(PanEventArgs e)
		{
			if (e.Handled == false)
			{
				this.Offset = e.Value.X;
				e.Handled = true;
			}

			base.OnPan(e);
		}

		public override void EnsureRestState(bool animated)
		{
			// Backup absolute value of the scrolling offset:
			int absoluteXOffset = -OffsetProperty.GetUnanimatedValue(this);

			if (absoluteXOffset < 0)
			{
				// Offset is negative: we're between the last and the first section.
				HubSection lastSection = this.Sections[this.Sections.Count - 1];

				if (-absoluteXOffset >= lastSection.Width / 2)
				{
					FlickToPreviousSection();
				}
				else
				{
					FlickToNextSection();
				}

				// Nothing more to do.
				return;
			}
			else if (absoluteXOffset > MaxXOffset)
			{
				int diff = absoluteXOffset - MaxXOffset;
				HubSection firstSection = this.Sections[0];

				if (diff <= firstSection.Width / 2)
				{
					FlickToPreviousSection();
				}
				else
				{
					FlickToNextSection();
				}

				// Nothing more to do.
				return;
			}

			int halfWidth = this.Width / 2;
			int left = absoluteXOffset - halfWidth;
			int right = absoluteXOffset + halfWidth;

			int position = 0;

			foreach (HubSection section in this.Sections)
			{
				int sectionWidth = section.Width;

				if (sectionWidth <= Width)
				{
					if (left > position || right < position)
					{
						position += sectionWidth + marginWidth;
						continue;
					}

					if (absoluteXOffset == position)
					{
						// No correction needed:
						break;
					}

					// Correct offset so it snaps into proper position:
					ScrollTo(-position, true);
					break;
				}
				else
				{
					// Check if backup offset is between
					if (absoluteXOffset < position && right > position)
					{
						if (absoluteXOffset == position)
						{
							// No correction needed:
							break;
						}

						// Correct offset so it snaps into proper position:
						ScrollTo(-position, true);
						break;
					}

					if (right >= position)
					{
						// Shift the section position and check if section end is visible:
						int sectionOffset = position + sectionWidth + marginWidth - Width;

						if (sectionOffset > absoluteXOffset - halfWidth && sectionOffset < absoluteXOffset)
						{
							// Correct offset so it snaps into proper position:
							if (absoluteXOffset == position)
							{
								// No correction needed:
								break;
							}

							ScrollTo(-sectionOffset, true);
							break;
						}
					}
				}

				position += sectionWidth + marginWidth;
			}
		}

		protected internal override void OnFlick(TouchEventArgs e)
		{
			if (e.HorizontalMotion)
			{
				e.Handled = true;

				if (e.Velocity >= TouchEventArgs.LongFlickVelocity)
				{
					if (e.Direction == PanDirection.Left)
					{
						FlickToNextSection();
					}
					else
					{
						FlickToPreviousSection();
					}
				}
			}
			base.OnFlick(e);
		}

		private void FlickToPreviousSection()
		{
			int absoluteXOffset = -xOffset;

			if (absoluteXOffset >= 0)
			{
				int position = TotalWidth;

				for (int i = Sections.Count - 1; i >= 0; i--)
				{
					HubSection section = Sections[i];

					if (position < absoluteXOffset)
					{
						break;
					}

					position -= section.Width + marginWidth;
				}

				ScrollTo(-position, true);
			}
			else
			{
				this.Offset -= this.TotalWidth;
				this.AnimateJump(-1.0f);
				ScrollTo(-MaxXOffset, true);
			}
		}

		private void FlickToNextSection()
		{
			int absoluteXOffset = -xOffset;

			int position = 0;

			foreach (HubSection section in Sections)
			{
				if (position >= absoluteXOffset)
				{
					break;
				}

				position += section.Width + marginWidth;
			}

			if (position > MaxXOffset)
			{
				this.Offset += this.TotalWidth;
				this.AnimateJump(1.0f);
				ScrollTo(0, true);
				return;
			}

			ScrollTo(-position, true);
		}

		private void AnimateJump(float startValue)
		{
			FloatTransition xAnimation = new FloatTransition()
			{
				Duration = 550,
				From = startValue,
				To = 0.0f,
				EasingFunction = PowerEase.Out,
				Tracking = TrackMode.Keep
			};

			JumpOffsetProperty.BeginAnimation(this, xAnimation);
		}

		private void ScrollTo(int offset, bool animated)
		{
			if (xOffset != offset)
			{
				IntTransition xAnimation = new IntTransition()
				{
					Property = Hub.OffsetProperty,
					Duration = 350,
					To = offset,
					EasingFunction = ExponentialEase.In,
					Tracking = TrackMode.Keep
				};

				OffsetProperty.BeginAnimation(this, xAnimation);
			}
			else
			{
				OffsetProperty.StopAnimation(this);
				this.Offset = offset;
			}
		}
		#endregion

		#region INotifyHubSectionChanged implementation
		void INotifyHubSectionChanged.SectionAdded(HubSection c)
		{
			OnSectionsChanged();
			c.SizeChanged += OnSectionSizeChanged;
			VisibleControls.Add(c);
		}

		void INotifyHubSectionChanged.CollectionCleared()
		{
			foreach (HubSection section in this.Sections)
			{
				VisibleControls.Remove(section);
			}

			OnSectionsChanged();
			ClearSections();
		}

		private void ClearSections()
		{
			foreach (HubSection section in this.Sections)
			{
				section.SizeChanged -= OnSectionSizeChanged;
			}
		}
		#endregion

		void INotifyHubSectionChanged.SectionRemoved(HubSection c)
		{
			OnSectionsChanged();
			c.SizeChanged -= OnSectionSizeChanged;
			VisibleControls.Remove(c);
		}
	}
}
