/*
 * Shows a list of password lengths and, when a row is tapped, replaces the assigned item's value
 * with a newly generated password of that length and the page's type, then navigates back. Setting
 * Item selects the row that matches the length of the current value. Once the page starts showing,
 * the selected row is scrolled into view on a later frame.
 */
using System;
using System.Collections.Generic;
using Bridezo;
using Bridezo.Controls;
using Passwords.Utils;

namespace Passwords.Pages
{
	public class LengthPicker : Page
	{
		List<int> values;
		ListView listView;
		ListViewController<TextItem, int> controller;
		Biz.PasswordItem item;
		PasswordType type;

		public LengthPicker( PasswordType type )
		{
			this.type = type;
			BackTransition = Bridezo.Navigation.PageTransitionMode.Pull;
			SetTransition( 250,
				Bridezo.UI.TransitionMask.SlideInLeft | Bridezo.UI.TransitionMask.SlideOutLeft,
				Bridezo.UI.TransitionMask.SlideInLeft | Bridezo.UI.TransitionMask.SlideOutLeft );

			Title = "CHOOSE PASSWORD LENGTH";

			listView = new ListView{ Margin = Bridezo.Controls.Margin.Zero };

			Controls.Add( listView );

			controller = new ListViewController<TextItem, int>( listView ) { ItemHeight = 80 };
			controller.UpdateItem += controller_UpdateItem;
			controller.InitializeItem += controller_InitializeItem;
			controller.ItemStyle = Passwords.StylePool.PickerItemStyle;

			// Lengths 3 through 24 inclusive give 22 rows, so a length's row index is the length
			// minus 3.
			values = new List<int>(38 );
			for( int i = 3; i <= 24; i++ )
				values.Add( i );

			controller.DataSource = values;
		}

		public Biz.PasswordItem Item
		{
			get { return item; }
			set{
				item = value;
				OnItemChanged( item );
			}
		}

		void OnItemChanged( Biz.PasswordItem item )
		{
			listView.SelectedItemIndex = values.IndexOf( item.Value.Length );
		}

		protected override void OnShowing()
		{
			base.OnShowing();
			// Move to next frame, whe we have accurate size of list view
			Schedule( BringSelectedItemIntoView );
		}

		void BringSelectedItemIntoView()
		{
			// Aims three rows past the selection so it sits clear of the edge, capped at the last
			// row. For example, selection 5 gives min(21, 8) = 8. With no selection (-1) it still
			// scrolls to row 2.
			int pos = Math.Min(listView.Count-1, listView.SelectedItemIndex + 3 );
			if( pos >= 0 )
				listView.BringItemIntoView( pos, true );
		}

		void controller_InitializeItem( object sender, Bridezo.Controls.ItemControlGeneratorEventArgs<Bridezo.Controls.TextItem> e )
		{
			e.Item.Alignment = Bridezo.OpenGL.Alignment.Center;
			e.Item.Tap += Item_Tap;
		}

		void Item_Tap( object sender, Bridezo.Controls.TapEventArgs e )
		{
			TextItem textItem = sender as TextItem;
			int value = ( int )textItem.DataValue;

			if( Item != null )
			{
				Item.Value = PasswordUtility.GeneratePassword( type, value );
				GoBack();
			}
		}

		void controller_UpdateItem( object sender, Bridezo.Controls.ItemControlGeneratorEventArgs<Bridezo.Controls.TextItem> e )
		{
			e.Item.Text = ( ( int )e.Value ).ToString();
		}
	}
}
