/*
 * A single shared tooltip offering Cut, Copy and Paste for the text box it is anchored to.
 * Whenever the anchor changes, the button list is rebuilt from that box's ReadOnly state. Each
 * button calls the matching method on the anchored box and then hides the tip, and hiding clears
 * the anchor.
 */
using System;
using Bridezo.Controls.Classes;
using Bridezo.Controls.Forms;
using Bridezo.Shapes;

namespace Bridezo.Controls.Textboxes
{
	public class CutCopyPasteToolTip : ToolTip
	{
		private static CutCopyPasteToolTip instance;

		private BubbleButton cut, copy, paste;

		public static CutCopyPasteToolTip Instance
		{
			get
			{
				// Created lazily on first access and reused afterwards.
				if ( instance == null )
				{
					instance = new CutCopyPasteToolTip();
				}
				return instance;
			}
		}

		private CutCopyPasteToolTip()
		{
			cut = new BubbleButton( "Cut" );
			copy = new BubbleButton( "Copy" );
			paste = new BubbleButton( "Paste" );
			Items.Add( cut );
			Items.Add( copy );
			Items.Add( paste );
			// Starting width for the full set of three buttons; OnAnchorControlChanging resets it
			// from the button count.
			Width = 320;
			cut.Tap += OnCut;
			copy.Tap += OnCopy;
			paste.Tap += OnPaste;
		}

		/// <summary>
		/// Null when no anchor is set or the anchor is not a TextboxBase, so each handler checks it
		/// before acting.
		/// </summary>
		public TextboxBase TextBox { get { return AnchorControl as TextboxBase; } }

		private void OnCopy( object sender, EventArgs e )
		{
			if (  TextBox != null )
			{
				TextBox.Copy();
			}
			Hide();
		}

		private void OnCut( object sender, EventArgs e )
		{
			if ( TextBox != null )
			{
				TextBox.Cut();
			}
			Hide();
		}

		private void OnPaste( object sender, EventArgs e )
		{
			if (  TextBox != null )
			{
				TextBox.Paste();
			}
			Hide();
		}

		protected override void OnHidden()
		{
			// Drops the reference to the text box once the tip is hidden, so a later tap cannot
			// act on a stale box.
			AnchorControl = null;
			base.OnHidden();
		}

		public void ShowTip()
		{
			Show();
		}


		protected override void OnAnchorControlChanging( Control newControl )
		{
			base.OnAnchorControlChanging( newControl );

			// Always clears first, so an anchor that is not a TextboxBase leaves no buttons and
			// keeps the previous Width.
			Items.Clear();
			TextboxBase textBox = newControl as TextboxBase;
			if ( textBox != null )
			{
				bool canEdit = !textBox.ReadOnly;
				if ( canEdit )
				{
					Items.Add( cut );
				}
				Items.Add( copy );
				if ( canEdit )
				{
					Items.Add( paste );
				}
				// A read-only box shows only Copy, giving width 100; an editable one shows all
				// three, giving 300.
				Width = Bubble.ButtonWidth * Items.Count;
			}
		}
	}
}
