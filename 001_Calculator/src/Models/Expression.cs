/*
 * Represents calculator formulas as trees of operator nodes over numeric leaves, evaluates them
 * and prints them as formula text. Unary nodes keep their single operand in Right, and binary
 * nodes use Left and Right. Calculate can first pass the tree to ExpressionUtil.OrderOfOperations,
 * which returns a reordered copy, so the tree that ToString prints keeps its entry order.
 * Exceptions during evaluation become double.MaxValue, and MathUtil computes the inverse
 * hyperbolic functions from logarithms.
 */
using System;
using System.Text;

namespace Calculator.Models
{
	public static class MathUtil
	{
		/// <summary>
		/// Defined for every real x; ASinH(0) = ln(0 + 1) = 0.
		/// </summary>
		public static double ASinH (double x)
		{
			return Math.Log (x + Math.Sqrt (1 + x * x));
		}

		/// <summary>
		/// Needs x &gt;= 1, since below that a square root of a negative number gives NaN; ACosH(1)
		/// = 2 ln(1 + 0) = 0.
		/// </summary>
		public static double ACosH (double x)
		{
			return 2 * Math.Log (Math.Sqrt ((x + 1) / 2) + Math.Sqrt ((x - 1) / 2));
		}

		/// <summary>
		/// Needs -1 &lt; x &lt; 1: at ±1 one logarithm is infinite, and beyond that the result is
		/// NaN.
		/// </summary>
		public static double ATanH (double x)
		{
			return (Math.Log (1 + x) - Math.Log (1 - x)) / 2;
		}
	}

	public enum ExpressionOp
	{
		None = 0,
		Constant,
		Add,
		Substract,
		Multiply,
		Divide,
		Pow,
		Neg,
		Sqrt,
		Square,
		Cube,
		Reciproc,
		Faculty,
		Sin,
		Cos,
		Tan,
		ATan,
		ASin,
		ACos,
		SinH,
		TanH,
		CosH,
		ASinH,
		ACosH,
		ATanH,
		Log,
		Ln,
		Exp,
		OpenBracket,
		Bracket,
		Pi,
        E,
	}

	public class Expression
	{
		public static Expression Empty = new Expression ();

		/// <summary>
		/// Pass-through node that evaluates to its Right; CalcStateMachine uses it as the formula
		/// root.
		/// </summary>
		public Expression ()
		{
			Op = ExpressionOp.None;
			IsUnary = true;
		}

		public Expression (ExpressionOp op, Expression left, Expression right)
		{
			Op = op;
			Left = left;
			Right = right;
			IsUnary = false;
		}

		/// <summary>
		/// The single operand goes in Right, and Left stays null.
		/// </summary>
		public Expression (ExpressionOp op, Expression expression)
			: this (op, null, expression)
		{
			IsUnary = true;			
		}

		/// <summary>
		/// Leaf holding a number; IsUnary stays false, which does not matter here because Constant
		/// is returned before that check.
		/// </summary>
		public Expression (double value)
		{
			Value = value;
			Op = ExpressionOp.Constant;
		}

		public bool IsUnary {
			get;
			private set;
		}

		/// <summary>
		/// These are the leaves that ExpressionUtil neither clones nor reorders.
		/// </summary>
		public bool IsConstant {
			get {
				return Op == ExpressionOp.Constant || Op == ExpressionOp.Pi || Op == ExpressionOp.E;
			}
		}

		public ExpressionOp Op {
			get;
			set;
		}

		public Expression Left {
			get;
			set;
		}

		public Expression Right {
			get;
			set;
		}

		public double Value {
			get;
			private set;
		}

		public bool IsEmpty {
			get { return Op == ExpressionOp.None;  }
		}

		/// <summary>
		/// With ordering on, the reordered clone is evaluated, so this tree keeps its entry order
		/// for display.
		/// </summary>
		public double Calculate (bool useOrderOfOperations)
		{
			try {
				if (useOrderOfOperations) {
					var e = ExpressionUtil.OrderOfOperations (this);
					return e.CalculateRecursive ();
				}
				return CalculateRecursive ();
			} catch {
				return double.MaxValue;
			}
		}

		double CalculateRecursive ()
		{
			double leftValue, rightValue;
			switch (Op) {
			case ExpressionOp.Constant:
				return Value;
			case ExpressionOp.Pi:
				return Math.PI;
			}

			try {
				// Unary nodes read only Right, and a missing Right counts as 0, so an empty open
				// bracket is worth 0.
				if (IsUnary) {
					leftValue = Right != null ? Right.CalculateRecursive () : 0d;
					return CalculateUnary (leftValue);
				}
				// Binary nodes need Left; a missing Right counts as 0, so Add(2, _) gives 2 and
				// Multiply(2, _) gives 0.
				leftValue = Left.CalculateRecursive ();
				rightValue = Right != null ? Right.CalculateRecursive () : 0d;
				return CalculateBinary (leftValue, rightValue);
			} catch {
				return double.MaxValue;
			}
		}

		double CalculateBinary (double v1, double v2)
		{
			switch (Op) {
			case ExpressionOp.Add:
				return v1 + v2;
			case ExpressionOp.Substract:
				return v1 - v2;
			case ExpressionOp.Multiply:
				return v1 * v2;
			case ExpressionOp.Divide:
				return v1 / v2;
			case ExpressionOp.Pow:
				return Math.Pow (v1, v2);
			}
			// Ops not handled here return the left value unchanged.
			return v1;
		}

		double CalculateUnary (double value)
		{
			// Trigonometric functions work in radians; None and both bracket kinds pass their
			// operand through, and unlisted ops give 0.
			switch (Op) {
			case ExpressionOp.None:
				return value;
			case ExpressionOp.Faculty:
				return Factorial (value);
			case ExpressionOp.Sin:
				return Math.Sin (value);
			case ExpressionOp.Cos:
				return Math.Cos (value);
			case ExpressionOp.Tan:
				return Math.Tan (value);
			case ExpressionOp.ASin:
				return Math.Asin (value);
			case ExpressionOp.ACos:
				return Math.Acos (value);
			case ExpressionOp.ATan:
				return Math.Atan (value);
			case ExpressionOp.SinH:
				return Math.Sinh (value);
			case ExpressionOp.CosH:
				return Math.Cosh (value);
			case ExpressionOp.TanH:
				return Math.Tanh (value);
			case ExpressionOp.ASinH:
				return MathUtil.ASinH (value);
			case ExpressionOp.ACosH:
				return MathUtil.ACosH (value);
			case ExpressionOp.ATanH:
				return MathUtil.ATanH (value);
			case ExpressionOp.Sqrt:
				return Math.Sqrt (value);
			case ExpressionOp.Square:
				return Math.Pow (value, 2);
			case ExpressionOp.Cube:
				return Math.Pow (value, 3);
			case ExpressionOp.Ln:
				return Math.Log (value);
			case ExpressionOp.Log:
				return Math.Log10 (value);
			case ExpressionOp.Reciproc:
				return 1 / value;
			case ExpressionOp.OpenBracket:
			case ExpressionOp.Bracket:
				return value;
			case ExpressionOp.Exp:
				return Math.Exp (value);
			}
			return 0;
		}

		double Factorial (double value)
		{
			// The value is truncated toward zero and then 2..n are multiplied: 4.7 gives 4! = 24,
			// and anything below 2 gives 1.
			double result = 1;
			int intVal = (int)value;
			for (int i = 2; i <= intVal; i++) {
				result *= i;
			}
			return result;
		}

		/// <summary>
		/// Builds text recursively; an exception, such as a missing operand under Reciproc, prints
		/// "ERROR", and an op with no case prints "not defined".
		/// </summary>
		public override string ToString ()
		{
			try {
				switch (Op) {
				case ExpressionOp.None:
					return Right != null ? Right.ToString () : "0";
				case ExpressionOp.Pi:
					return "π";
				case ExpressionOp.Constant:
					return Value.ToString ();
				case ExpressionOp.Add:
					return BinString ("+");
				case ExpressionOp.Substract:
					return BinString ("-");
				case ExpressionOp.Multiply:
					return BinString ("*");
				case ExpressionOp.Divide:
					return BinString ("/");
				case ExpressionOp.Pow:
					return BinString ("^");
				case ExpressionOp.Reciproc:
					return "1/" + Right.ToString ();
				case ExpressionOp.Square:
					return "(" + Right.ToString () + ")²";
				case ExpressionOp.Cube:
					return "(" + Right.ToString () + ")³";
				case ExpressionOp.Sqrt:
					return UnaryString ("√");
				case ExpressionOp.Sin:
					return UnaryString ("sin");
				case ExpressionOp.Cos:
					return UnaryString ("cos");
				case ExpressionOp.Tan:
					return UnaryString ("tan");
				case ExpressionOp.SinH:
					return UnaryString ("sinh");
				case ExpressionOp.CosH:
					return UnaryString ("cosh");
				case ExpressionOp.TanH:
					return UnaryString ("tanh");
				case ExpressionOp.ASin:
					return UnaryString ("asin");
				case ExpressionOp.ACos:
					return UnaryString ("acos");
				case ExpressionOp.ATan:
					return UnaryString ("atan");
				case ExpressionOp.ASinH:
					return UnaryString ("asinh");
				case ExpressionOp.ACosH:
					return UnaryString ("acosh");
				case ExpressionOp.ATanH:
					return UnaryString ("atanh");
				case ExpressionOp.Ln:
					return UnaryString ("ln");
				case ExpressionOp.Log:
					return UnaryString ("log");
				case ExpressionOp.Exp:
					return UnaryString ("exp");
				case ExpressionOp.Faculty:
					return "(" + Right.ToString () + ")!";
				case ExpressionOp.OpenBracket:
					return BracketString ();
				case ExpressionOp.Bracket:
					return UnaryString ("");
				}
			} catch (Exception) {
				return "ERROR";
			}
			return "not defined";
		}

		string BracketString ()
		{
			// An open bracket prints without its closing parenthesis until it is marked Bracket.
			var right = Right != null ? Right.ToString () : "";
			return "(" + right;
		}

		string UnaryString (string op)
		{
			// With no operand, the whole function name is dropped, not just the argument.
			if (Right != null)
				return op + "(" + Right.ToString () + ")";
			return "";
		}

		string BinString (string op)
		{
			var sb = new StringBuilder ();
			// A pending operator prints as "2 +", and the right side with its leading space
			// appears once it exists.
			if (Left != null)
				sb.Append (Left.ToString ());
			sb.Append (" ");
			sb.Append (op);
			if (Right != null) {
				sb.Append (" ");
				sb.Append (Right.ToString ());
			}
			return sb.ToString ();
		}
	}
}
