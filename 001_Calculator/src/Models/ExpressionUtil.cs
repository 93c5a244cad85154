/*
 * Rewrites a tree built in entry order, where each operator took everything before it as its left
 * side, so that tighter-binding operators apply first. OrderOfOperations clones the tree, then
 * walks it and rotates nodes while a parent outranks its left child.
 */
namespace Calculator.Models
{
	public static class ExpressionUtil
	{
		public static Expression OrderOfOperations (Expression e)
		{
			e = Clone (e);
			MulDivOverAddSub (e);
			return e;
		}

		static Expression Clone (Expression e)
		{
			// Leaves are shared rather than copied, since only operator nodes get rewritten.
			if (e.IsConstant) {
				return e;
			}

			Expression result = e.IsUnary ? new Expression (e.Op, null) :
				new Expression (e.Op, null, null);
			if (e.Left != null)
				result.Left = Clone (e.Left);
			if (e.Right != null)
				result.Right = Clone (e.Right);
			return result;
		}

		public static void MulDivOverAddSub (Expression e)
		{
			if (e.IsConstant)
				return;
			
			if (e.Left != null)
				MulDivOverAddSub (e.Left);
			while (MustReorderExpression (e)) {
				Swap (e, e.Left);
			}

			if (e.Right != null)
				MulDivOverAddSub (e.Right);
		}

		static int GetOpWeight (ExpressionOp op)
		{
			switch (op) {
			case ExpressionOp.Pow:
				return 5;
			case ExpressionOp.Multiply:
			case ExpressionOp.Divide:
				return 4;
			case ExpressionOp.Add:
			case ExpressionOp.Substract:
				return 3;
			}
			// Unary ops and leaves get 255, so those nodes are never rotated.
			return 255;
		}

		static bool MustReorderExpression (Expression e)
		{
			if (e.Right == null)
				return false;

			var eLeft = e.Left;
			if (eLeft == null)
				return false;

			var eOpValue = GetOpWeight (e.Op);
			var eLeftOpValue = GetOpWeight (eLeft.Op);

			return eOpValue > eLeftOpValue;
		}

		/// <summary>
		/// Rotates in place by exchanging ops and operands: Multiply(Add(2, 3), 4) becomes Add(2,
		/// Multiply(3, 4)), giving 14 instead of 20.
		/// </summary>
		static void Swap (Expression a, Expression b)
		{
			var eOp = a.Op;
			a.Op = b.Op;
			b.Op = eOp;

			var eRight = a.Right;
			a.Right = b;
			a.Left = b.Left;
			b.Left = b.Right;
			b.Right = eRight;
		}
	}
}
