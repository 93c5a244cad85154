/*
 * Animates adding and removing list box items. Each one runs an IntAnimation from 0 to 255 with
 * sine in-out easing, and every progress value becomes a vertical offset and an animation state on
 * the item, followed by a list box refresh. The collection's ListChanged keeps each running
 * animation's Index in step with inserts and deletes, and a reset to an empty list stops them all.
 * A remove animation deletes its item only on completion, and every animation drops itself from
 * the tracked list when it finishes.
 */
using System;
using System.Collections.Generic;
using Bridezo.Animations;

using System.Drawing;
using Bridezo.ComponentModel;

namespace Bridezo.Controls
{
	public class ListBoxAnimator
	{
		private ListBoxBase listBox;
		private ItemCollection items;
		private List<ItemAnimation> itemAnimations = new List<ItemAnimation>();

		public ListBoxAnimator( ListBoxBase listBox )
		{
			this.listBox = listBox;
			this.items = listBox.Items;
			items.ListChanged += new EventHandler<ItemListChangedEventArgs>( OnListChanged );
		}

		private void OnListChanged( object sender, ItemListChangedEventArgs e )
		{
			switch( e.ListChangedType )
			{
				case ItemListChangedType.ItemAdded:
					UpdateForInsert( e.NewIndex );
					break;

				case ItemListChangedType.ItemDeleted:
					UpdateForRemove( e.OldIndex );
					break;

				case ItemListChangedType.Reset:
					// Only a reset that leaves the list empty clears the animations; other resets
					// keep them and their indexes unchanged.
					if( items.Count == 0 )
						Clear();
					break;
			}
		}

		private void Clear()
		{
			if( itemAnimations.Count > 0 )
			{
				foreach( ItemAnimation animation in itemAnimations )
				{
					animation.Stop();
				}
				itemAnimations.Clear();
			}
		}

		private void UpdateForRemove( int index )
		{
			foreach( ItemAnimation animation in itemAnimations )
			{
				if( animation.Index > index )
					animation.Index--;
			}
		}

		private void UpdateForInsert( int index )
		{
			foreach( ItemAnimation animation in itemAnimations )
			{
				// Uses >= so an animation at the insertion point moves down with its item:
				// inserting at 2 shifts an animation at 2 to 3.
				if( animation.Index >= index )
					animation.Index++;
			}
		}

		public bool RemoveAnimated( ItemBase item )
		{
			int index = items.IndexOf( item );

			return ( index >= 0 && RemoveAnimated( index, item ) );
		}

		#region NestedType: ItemAnimation

		private abstract class ItemAnimation
		{
			public ItemBase Item;
			public int Index;
			protected IntAnimation Animation;

			protected ItemCollection Items
			{
				get { return Animator.items; }
			}

			public ListBoxAnimator Animator
			{
				get;
				private set;
			}

			protected abstract void OnComplete();
			protected abstract void OnProgress( int value );

			public ItemAnimation( ListBoxAnimator animator, int index )
			{
				this.Animator = animator;
				this.Index = index;
				this.Animation = new IntAnimation( 600, 0, 255, 0 );
				this.Animation.EasingFunction = SineEase.InOut;
				this.Animation.Progress += new EventHandler<AnimEventArgs<int>>( OnAnimationProgress );
				this.Animation.Completed += new EventHandler<AnimEventArgs<int>>( OnAnimationComplete );
				this.Item = this.Items[ index ];
			}

			protected void SetItemAnimationState( ItemAnimationType type, int value )
			{
				Rectangle bounds = Item.Bounds;
				Item.SetAnimationState( ItemAnimationType.Insert, value, 255, ref bounds );
				Item.Bounds = bounds;
			}

			private void OnAnimationComplete( object sender, AnimEventArgs<int> e )
			{
				OnComplete();
				Item.AnimatedOffset = 0;
				// OnComplete runs before the animation leaves the list, so a remove animation
				// deletes the item at its current Index, which may have been shifted by earlier
				// inserts or deletes.
				Animator.itemAnimations.Remove( this );
			}

			private void OnAnimationProgress( object sender, AnimEventArgs<int> e )
			{
				OnProgress( e.Value );
				Items.ItemHeightChanged( Item );
				Items.UpdateListBox();
			}

			public void Stop()
			{
				Animation.Abort();
			}

			public void Invoke()
			{
				// Applies the starting state synchronously before the asynchronous run, so the
				// item already sits at its initial offset before the first tick arrives.
				OnProgress( 0 );
				Animation.InvokeAsync();
			}
		}

		#endregion

		#region NestedType: RemoveItemAnimation

		private class RemoveItemAnimation : ItemAnimation
		{
			public RemoveItemAnimation( ListBoxAnimator animator, int index )
				: base( animator, index )
			{
			}

			protected override void OnComplete()
			{
				Items.RemoveAt( Index );
			}

			protected override void OnProgress( int value )
			{
				// Slides the item up by its full height over the run: with height 40, value 128
				// gives -40 * 128 / 255 = -20 after integer division.
				Item.AnimatedOffset = -Item.Height * value / 255;

				SetItemAnimationState( ItemAnimationType.Insert, 255 - value );
			}
		}

		#endregion

		#region NestedType: InsertItemAnimation

		private class InsertItemAnimation : ItemAnimation
		{
			public InsertItemAnimation( ListBoxAnimator animator, int index )
				: base( animator, index )
			{
			}

			protected override void OnComplete()
			{
			}

			protected override void OnProgress( int value )
			{
				// Inverts the progress so an inserted item starts at offset -Height and ends at
				// offset 0.
				value = 255 - value;
				Item.AnimatedOffset = -Item.Height * value / 255;
				SetItemAnimationState( ItemAnimationType.Insert, 255 - value );
			}
		}

		#endregion

		public bool RemoveAnimated( int index )
		{
			return RemoveAnimated( index, items[ index ] );
		}

		public void AddAnimated( ItemBase item )
		{
			InsertAnimated( items.Count, item );
		}

		public bool InsertAnimated( int index, ItemBase item )
		{
			// The item is inserted first, so ListChanged shifts the existing animations before the
			// new one is added with an Index that already points at the item.
			items.Insert( index, item );
			ItemAnimation animation = new InsertItemAnimation( this, index );
			itemAnimations.Add( animation );
			animation.Invoke();
			return true;
		}

		private ItemAnimation GetAnimation( int index )
		{
			foreach( ItemAnimation animation in itemAnimations )
			{
				if( animation.Index == index )
					return animation;
			}
			return null;
		}

		private bool RemoveAnimated( int index, ItemBase item )
		{
			// Allows one animation per index: if one already exists the call returns false,
			// aborting a running insert but leaving a running remove alone.
			ItemAnimation animation = GetAnimation( index );
			if( null != animation )
			{
				if( animation is InsertItemAnimation )
				{
					animation.Stop();
				}
				return false;
			}
			animation = new RemoveItemAnimation( this, index );
			itemAnimations.Add( animation );
			animation.Invoke();

			return true;
		}
	}
}
