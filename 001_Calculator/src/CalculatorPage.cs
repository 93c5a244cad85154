/*
 * The calculator's screen: the formula and the result over a grid of keys. A tap on a key hands
 * its token to the state machine, and both labels then show what the machine holds; Hyp and Inv
 * are toggle keys that show whether the machine has them on.
 */
using System.Collections.Generic;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Windows;

namespace Calculator
{
	public class CalculatorPage : Page
	{
		// The keys row by row; "=" takes two rows and "0" two columns.
		static readonly string[][] keys = {
			new[] { "Hyp", "Inv", "sin", "cos", "tan" },
			new[] { "log", "ln", "eˣ", "√", "n!" },
			new[] { "x²", "x³", "xʸ", "1/x", "π" },
			new[] { "CE", "C", "⌫", "(", ")" },
			new[] { "7", "8", "9", "÷", "±" },
			new[] { "4", "5", "6", "×", "E" },
			new[] { "1", "2", "3", "−", "=" },
			new[] { "0", ".", "+" },
		};

		// Keys whose token is not their label; AddToken takes the others as they are written.
		static readonly Dictionary<string, string> tokens = new Dictionary<string, string> {
			{ "eˣ", "ex" }, { "n!", "!" }, { "xʸ", "^" }, { "⌫", "" }, { "×", "*" }, { "−", "-" },
		};

		static readonly Color DigitColor = Color.FromArgb (64, 64, 64);
		static readonly Color FunctionColor = Color.FromArgb (38, 38, 38);

		readonly CalcStateMachine machine = new CalcStateMachine ();
		readonly Label formula;
		readonly Label result;
		readonly ToggleButton hyp;
		readonly ToggleButton inv;

		public CalculatorPage ()
		{
			formula = new Label {
				Alignment = Alignment.Far,
				LineAlignment = Alignment.Center,
				Margin = new Margin (16, 16, 16, null),
				Height = 56,
			};
			result = new Label {
				Font = FontSprite.FromData (GlFontFamily.Droid, 16, FontStyle.Regular),
				Alignment = Alignment.Far,
				LineAlignment = Alignment.Center,
				Margin = new Margin (16, 72, 16, null),
				Height = 88,
			};
			hyp = new ToggleButton ();
			inv = new ToggleButton ();

			var definition = new GridDefinition ();
			definition.Columns.AddRange (new GridUnit[] { 1, 1, 1, 1, 1 });
			definition.Rows.AddRange (new GridUnit[] { 1, 1, 1, 1, 1, 1, 1, 1 });
			var grid = new Grid { Definition = definition, Margin = new Margin (4, 164, 4, 4) };
			for (int row = 0; row < keys.Length; row++) {
				for (int col = 0; col < keys [row].Length; col++) {
					string label = keys [row] [col];
					var cell = new GridCell (row, col, label == "=" ? 2 : 1, label == "0" ? 2 : 1);
					if (row == keys.Length - 1 && col > 0)
						cell.Col++;
					definition.Cells.Add (cell);
					grid.AddControl (definition.Cells.Count - 1, CreateKey (label));
				}
			}
			Controls.AddRange (formula, result, grid);
			ShowMachineState ();
		}

		Button CreateKey (string label)
		{
			Button key = label == "Hyp" ? hyp : label == "Inv" ? inv : new Button {
				Color = label.Length == 1 && char.IsDigit (label [0]) ? DigitColor : label == "=" ? PhoneColors.Accent : FunctionColor,
			};
			string token;
			if (!tokens.TryGetValue (label, out token))
				token = label;
			key.Content = label;
			key.Font = FontPool.MediumRegularFont;
			key.StateManager = StateManagers.ButtonManager;
			key.Margin = new Margin (3);
			key.Tap += delegate {
				machine.AddToken (token);
				ShowMachineState ();
			};
			return key;
		}

		void ShowMachineState ()
		{
			formula.Text = machine.Formula;
			result.Text = machine.Result;
			hyp.Checked = machine.Hyp;
			inv.Checked = machine.Inv;
		}
	}
}
