/*
 * A control with children. Controls holds the children the control owns and lays out by their
 * margins; VisibleControls holds those it draws and passes touches to, in drawing order:
 * everything in Controls, and what a control adds to it alone and places itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bridezo.Windows;

namespace Bridezo.Controls
{
    public class CompositeControlBase : Control
    {
        private readonly ControlCollection controls;
        private readonly VisibleControlCollection visibleControls;

        public CompositeControlBase()
        {
            controls = new ControlCollection( this );
            visibleControls = new VisibleControlCollection( this );
        }

        public ControlCollection Controls
        {
            get { return controls; }
        }

        public VisibleControlCollection VisibleControls
        {
            get { return visibleControls; }
        }

        internal override IEnumerable<Control> LayoutChildren
        {
            get { return visibleControls.ToArray(); }
        }

        /// <summary>
        /// Lays each child out by its margin in its layout area.
        /// </summary>
        protected override void OnLayout()
        {
            base.OnLayout();
            foreach ( Control child in controls.ToArray() )
            {
                System.Drawing.Rectangle bounds = child.Bounds;
                System.Drawing.Rectangle area = GetLayoutArea( child, ref bounds );
                bounds.Offset( -area.X, -area.Y );
                bounds = child.Margin.Layout( bounds, area.Size );
                bounds.Offset( area.Location );
                child.Bounds = bounds;
            }
        }

        /// <summary>
        /// The area the child is laid out in, the client bounds unless a panel gives it its own;
        /// the panel may also set the bounds the child starts from.
        /// </summary>
        protected virtual System.Drawing.Rectangle GetLayoutArea( Control child, ref System.Drawing.Rectangle bounds )
        {
            return ClientBounds;
        }

        protected override void Dispose( bool dispose )
        {
            foreach ( Control child in controls.ToArray() )
                child.Dispose();
            base.Dispose( dispose );
        }
    }

    public class ControlCollection : Collection<Control>
    {
        private readonly CompositeControlBase owner;

        internal ControlCollection( CompositeControlBase owner )
        {
            this.owner = owner;
        }

        public void Add( params Control[] controls )
        {
            AddRange( controls );
        }

        public void AddRange( params Control[] controls )
        {
            foreach ( Control control in controls )
                base.Add( control );
        }

        internal Control[] ToArray()
        {
            Control[] array = new Control[ Count ];
            CopyTo( array, 0 );
            return array;
        }

        protected override void InsertItem( int index, Control item )
        {
            base.InsertItem( index, item );
            owner.VisibleControls.Add( item );
        }

        protected override void RemoveItem( int index )
        {
            owner.VisibleControls.Remove( this[ index ] );
            base.RemoveItem( index );
        }

        protected override void SetItem( int index, Control item )
        {
            owner.VisibleControls.Remove( this[ index ] );
            base.SetItem( index, item );
            owner.VisibleControls.Add( item );
        }

        protected override void ClearItems()
        {
            foreach ( Control control in this )
                owner.VisibleControls.Remove( control );
            base.ClearItems();
        }
    }

    /// <summary>
    /// The children a control draws, in drawing order, as a ring of nodes around a sentinel.
    /// </summary>
    public class VisibleControlCollection : IEnumerable<Control>
    {
        private readonly Control owner;
        private readonly DblLinkedNode<Control> sentinel = new DblLinkedNode<Control>();

        internal VisibleControlCollection( Control owner )
        {
            this.owner = owner;
            sentinel.Next = sentinel;
            sentinel.Previous = sentinel;
        }

        /// <summary>
        /// Adds the control over the others.
        /// </summary>
        public void Add( Control control )
        {
            Insert( sentinel.Previous, control );
        }

        /// <summary>
        /// Adds the control under the others.
        /// </summary>
        public void AddFirst( Control control )
        {
            Insert( sentinel, control );
        }

        public void AddLast( Control control )
        {
            Add( control );
        }

        private void Insert( DblLinkedNode<Control> after, Control control )
        {
            if ( control.VisibleNode != null )
                control.VisibleNode.Remove();
            control.VisibleNode = new DblLinkedNode<Control>( control );
            after.Add( control.VisibleNode );
            control.Parent = owner;
            owner.Invalidate( InvalidationFlag.Layout );
        }

        public void Remove( Control control )
        {
            if ( control.VisibleNode == null || control.Parent != owner )
                return;
            control.VisibleNode.Remove();
            control.VisibleNode = null;
            control.Parent = null;
            owner.Invalidate( InvalidationFlag.Layout );
        }

        internal Control[] ToArray()
        {
            List<Control> list = new List<Control>();
            for ( DblLinkedNode<Control> node = sentinel.Next; node != sentinel; node = node.Next )
                list.Add( node.Value );
            return list.ToArray();
        }

        public IEnumerator<Control> GetEnumerator()
        {
            return ( (IEnumerable<Control>)ToArray() ).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
