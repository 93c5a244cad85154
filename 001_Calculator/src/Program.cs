/*
 * Starts the program by running the calculator page through SMApplication.Run.
 */
using System;
using Bridezo.WinControls;

namespace Calculator
{
	static class Program
	{
		[STAThread]
		static void Main ()
		{
			SMApplication.Run<CalculatorPage> ("Calculator");
		}
	}
}
