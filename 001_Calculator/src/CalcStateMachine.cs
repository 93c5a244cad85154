/*
 * Turns calculator key tokens into an Expression tree and keeps the display text (Result) and
 * formula text (Formula) in step with it. AddToken routes each token to a handler, and every
 * handler edits the tree through two cursor nodes, unaryParent and binaryParent. Their Right slots
 * hold the operand being typed and the whole content of the current bracket level. Operators wrap
 * what is already there, so the tree grows in entry order and Calculate reorders it for
 * precedence. An opening bracket pushes the outer level onto bracketStack, and Equals closes any
 * bracket still open, evaluates, and starts a fresh tree seeded with the result.
 */
using System;
using System.Collections.Generic;
using Calculator.Models;
using System.Linq;
using System.Globalization;

namespace Calculator
{
	public class CalcStateMachine
	{
		/// <summary>
		/// Root node with Op None whose Right holds the whole formula; Equals and ClearAll replace
		/// it.
		/// </summary>
		Expression expression;
		/// <summary>
		/// Node whose Right is the operand slot being filled; after a binary operator it is that
		/// operator node.
		/// </summary>
		Expression unaryParent;
		/// <summary>
		/// Node whose Right holds the whole current bracket level: the root, or the innermost open
		/// bracket.
		/// </summary>
		Expression binaryParent;
		/// <summary>
		/// Passed to every Calculate call; when true, evaluation runs on a copy reordered for
		/// precedence.
		/// </summary>
		bool useOrderOfOperations = true;
		/// <summary>
		/// Each entry is the binaryParent of an enclosing level, restored when its bracket closes.
		/// </summary>
		Stack<Expression> bracketStack = new Stack<Expression>();
		/// <summary>
		/// Read once at construction; ResultValue parses with the current culture, so both must
		/// agree on the separator.
		/// </summary>
		readonly string LocalizedPoint = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

		public CalcStateMachine ()
		{
			// Result and Formula must be set before any token arrives, since UpdateDigit reads
			// Result.
			ClearAll ();
		}

		/// <summary>
		/// Toggled by the hyp and inv tokens and read by the trig handlers; nothing in this class
		/// clears either flag after use.
		/// </summary>
		public bool Hyp {
			get;set;
		}

		public bool Inv {
			get;set;
		}

		public string Result {
			get;
			private set;
		}

		/// <summary>
		/// Text that does not parse, such as a half-typed "12E", yields double.MaxValue, and that
		/// value then becomes the operand.
		/// </summary>
		public double ResultValue {
			get {
				try {
					return double.Parse (Result);
				} catch {
					return double.MaxValue;
				}
			}
		}

		public string Formula {
			get;
			private set;
		}

		protected Expression Unary {
			get { return unaryParent.Right; }
			set { unaryParent.Right = value; }
		}

		protected Expression Binary {
			get { return binaryParent.Right; }
			set { binaryParent.Right = value; }
		}

		public void AddToken (string token)
		{
			// Digits are checked first, and E counts as one so that exponents can be typed; tokens
			// matching no case below are ignored.
			if (IsDigit (token)) {
				UpdateDigit (token);
				return;
			}

			switch (token.ToLower ()) {
			case "hyp":
				Hyp = !Hyp;
				break;
			case "inv":
				Inv = !Inv;
				break;
			case "pi":
			case "π":
				SetPi ();
				break;
			case "(":
				PushStack ();
				break;
			case ")":
				PopStack ();
				break;
			case "ce":
				ClearCurrent ();
				break;
			case "c":
				ClearAll ();
				break;
			// An empty token acts as backspace.
			case "":
				Undo (1);
				break;
			case "±":
			case "+/-":
				Negate ();
				break;

			// ================== operators
			case "+":
				BinaryOp (ExpressionOp.Add);
				break;
			case "-":
				BinaryOp (ExpressionOp.Substract);
				break;
			case "*":
				BinaryOp (ExpressionOp.Multiply);
				break;
			case "/":
			case "÷":
				BinaryOp (ExpressionOp.Divide);
				break;

			// ================= unary ops
			case "1/x":
				UnaryOp (ExpressionOp.Reciproc);
				break;
			case "=":
				Equals ();
				break;
			case "!":
				UnaryOp (ExpressionOp.Faculty);
				break;
			case "log":
				UnaryOp (ExpressionOp.Log);
				break;
			case "ln":
				UnaryOp (ExpressionOp.Ln);
				break;
			case "ex":
				UnaryOp (ExpressionOp.Exp);
				break;
			case "sqrt":
			case "√":
				UnaryOp (ExpressionOp.Sqrt);
				break;
			case "^":
			case "xy":
				BinaryOp (ExpressionOp.Pow);
				break;
			case "x³":
			case "³":
				UnaryOp (ExpressionOp.Cube);
				break;
			case "sqr":
			case "x²":
			case "²":
				UnaryOp (ExpressionOp.Square);
				break;

			// ===================== trigonometry ops
			case "sin":
				SinOp ();
				break;
			case "cos":
				CosOp ();
				break;
			case "tan":
				TanOp ();
				break;
			}
		}

		void TanOp ()
		{
			ExpressionOp op = ExpressionOp.Tan;
			// Inv and Hyp together select the inverse hyperbolic form; SinOp and CosOp choose the
			// same way.
			if (Inv && Hyp)
				op = ExpressionOp.ATanH;
			else if (Inv)
				op = ExpressionOp.ATan;
			else if (Hyp)
				op = ExpressionOp.TanH;

			UnaryOp (op);
		}

		void CosOp ()
		{
			ExpressionOp op = ExpressionOp.Cos;
			if (Inv && Hyp)
				op = ExpressionOp.ACosH;
			else if (Inv)
				op = ExpressionOp.ACos;
			else if (Hyp)
				op = ExpressionOp.CosH;

			UnaryOp (op);
		}

		void SinOp ()
		{
			ExpressionOp op = ExpressionOp.Sin;
			if (Inv && Hyp)
				op = ExpressionOp.ASinH;
			else if (Inv)
				op = ExpressionOp.ASin;
			else if (Hyp)
				op = ExpressionOp.SinH;

			UnaryOp (op);
		}

		static bool IsDigit (string token)
		{
			return token.Length == 1 && "E0123456789.".Contains (token [0]);
		}


		void UpdateDigit (string token)
		{
			// Only one exponent marker is allowed, and no decimal point may follow it.
			if (token == "E" || token == ".") {
				if (Result.Contains ('E'))
					return;
			}

			if (token == ".")
				token = LocalizedPoint;

			// After Equals the root already holds a constant, so the " =" check makes the next
			// digit start a new number. Example: "12" then "3" gives "123", but after "=" it gives
			// "3".
			var appending = IsAppending () && !Formula.EndsWith (" =");
			if (appending) {
				if (token == LocalizedPoint && Result.Contains (token))
					return;
				Result += token;
			} else {
				Result = token;
			}
			// The operand is rebuilt from the text on every keystroke: "12E" gives double.MaxValue
			// until "12E3" parses as 12000.
			Unary = new Expression (ResultValue);
			UpdateFormula ();
		}

		bool IsAppending ()
		{
			return Unary != null && Unary.Op == ExpressionOp.Constant;
		}


		void SetPi ()
		{
			Unary = new Expression (ExpressionOp.Pi, null);
			Result = Unary.Calculate (useOrderOfOperations).ToString ();
			UpdateFormula ();
		}


		void UpdateFormula ()
		{
			Formula = expression.ToString ();
		}

		void ClearCurrent ()
		{
			// Only the operand slot is emptied; the formula text is not refreshed.
			Result = "0";
			Unary = null;
		}

		void Equals ()
		{
			// With no operand typed, the displayed value is used, so "5 + =" computes 5 + 5 = 10.
			if (Unary == null)
				Unary = new Expression (ResultValue);
			ResolveBracketStack ();
			Result = expression.Calculate (useOrderOfOperations).ToString ();
			Formula = expression.ToString () + " =";
			// A fresh root seeded with the result lets the next operator continue from it.
			expression = new Expression ();
			unaryParent = binaryParent = expression;
			expression.Right = new Expression (ResultValue);
		}

		void ResolveBracketStack ()
		{
			// Each open level is marked closed and its outer level restored, innermost first.
			while (bracketStack.Count > 0) {
				binaryParent.Op = ExpressionOp.Bracket;
				binaryParent = bracketStack.Pop ();
			}
			unaryParent = binaryParent = expression;
			UpdateFormula ();
			Result = expression.Value.ToString ();
		}

		void PushStack ()
		{
			// The new OpenBracket node takes the current operand slot and becomes both cursors, so
			// the following entries go inside it.
			bracketStack.Push (binaryParent);
			var parent = new Expression (ExpressionOp.OpenBracket, null);
			Unary = parent;
			binaryParent = unaryParent = parent;
			UpdateFormula ();
			Result = "0";
		}

		void PopStack ()
		{
			// A ")" with no open bracket is ignored.
			if (bracketStack.Count > 0) {
				var bracket = binaryParent;
				// Marking the node Bracket makes ToString add the closing parenthesis; Result then
				// shows the bracket's own value.
				binaryParent.Op = ExpressionOp.Bracket;
				var parent = bracketStack.Pop ();
				unaryParent = binaryParent = parent;
				UpdateFormula ();
				Result = bracket.Calculate (useOrderOfOperations).ToString ();
			}
		}

		void Negate ()
		{
			// Toggles the exponent sign while an exponent is being typed, otherwise the leading
			// minus; the operand is then replaced by a constant of the new text.
			if (Result.Contains ("E")) {
				NegateExponent ();
			} else {
				NegateMantissa ();
			}
			Unary = new Expression (ResultValue);
			UpdateFormula ();
		}

		void NegateExponent ()
		{
			var indexOfE = Result.IndexOf ('E');
			var exponent = Result.Substring (indexOfE + 1);
			var mantissa = Result.Substring (0, indexOfE + 1);
			// 1E5 becomes 1E-5, 1E-5 becomes 1E+5, and 1E+5 becomes 1E-5; an exponent that is
			// still empty gets a trailing minus, as in 1E-.
			if (exponent.Length > 0) {
				switch (exponent [0]) {
				case '-':
					exponent = "+" + exponent.Substring (1);
					break;
				case '+':
					exponent = "-" + exponent.Substring (1);
					break;
				default:
					exponent = "-" + exponent;
					break;
				}
				Result = mantissa + exponent;
				return;
			}
			Result += "-";
		}

		void NegateMantissa ()
		{
			// Empty text becomes "-0"; otherwise the leading minus is removed or added.
			if (Result.Length == 0) {
				Result = "-0";
				return;
			}

			Result = Result [0] == '-' ? Result.Substring (1) : "-" + Result;
		}


		void UnaryOp (ExpressionOp op)
		{
			if (Unary == null)
				Unary = new Expression (ResultValue);
			// Wraps the current operand in place, so 9 followed by √ becomes √(9).
			Unary = new Expression (op, Unary);
			UpdateValues ();
		}

		void BinaryOp (ExpressionOp op)
		{
			if (Unary == null)
				Unary = new Expression (ResultValue);
			// The whole current level becomes the left side of the new node, and its empty Right
			// is the next operand slot. "2 + 3 *" therefore gives (2 + 3) * _, which Calculate
			// reorders.
			unaryParent = Binary = new Expression (op, Binary, null);
			UpdateValues ();
		}

		void UpdateValues ()
		{
			UpdateFormula ();
			// Shows the value left of the pending operator when there is one, such as 5 for "2 + 3
			// *", otherwise the value of the whole level.
			Expression exp = Binary;
			if (exp != null && exp.Left != null)
				exp = exp.Left;
			Result = exp != null ? exp.Calculate (useOrderOfOperations).ToString () : "0";
		}

		void Undo (int numberOfChars)
		{
			// Drops the last character; only a typed constant operand is rebuilt, and empty text
			// counts as 0.
			if (Result.Length > 0)
				Result = Result.Substring (0, Result.Length - 1);
			if (IsAppending ()) {
				Unary = new Expression (Result.Length > 0 ? ResultValue : 0);
				UpdateFormula ();
			}
		}

		void ClearAll ()
		{
			// Resets the tree and both cursors to one empty root; Hyp and Inv keep their values.
			bracketStack.Clear ();
			expression = new Expression ();
			unaryParent = expression;
			binaryParent = expression;
			Result = "0";
			Formula = string.Empty;
		}
	}
}
