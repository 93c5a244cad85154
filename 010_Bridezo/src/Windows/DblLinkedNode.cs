/*
 * Doubly linked list node. Add splices a node in directly after this one, and Remove unlinks this
 * one by joining its neighbors. Both follow Next, and Remove also follows Previous, without null
 * checks, so those neighbors must exist.
 */
namespace Bridezo.Windows
{
	public class DblLinkedNode<T>
	{
		public readonly T Value;

		private DblLinkedNode<T> previous;
		public DblLinkedNode<T> Previous
		{
			get { return previous; }
			internal set { previous = value; }
		}

		private DblLinkedNode<T> next;
		public DblLinkedNode<T> Next
		{
			get { return next; }
			internal set { next = value; }
		}

		internal DblLinkedNode()
		{
		}

		internal DblLinkedNode( T value )
		{
			Value = value;
		}

		public void Add( DblLinkedNode<T> node )
		{
			node.Next = Next;
			node.Previous = this;
			Next.Previous = node;
			Next = node;
		}

		public void Remove()
		{
			DblLinkedNode<T> prev = Previous;
			Previous.Next = Next;
			Next.Previous = prev;
		}
	}

}
