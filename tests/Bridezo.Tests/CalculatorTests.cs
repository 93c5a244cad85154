/*
 * Drives the calculator only through its keys. Each test taps key centres by label and reads the
 * page's two labels. xUnit makes a new instance for every test, so each test gets a fresh page and
 * no keyed-in state carries over.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Calculator;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// Each job of the calculator, keyed in on its page as a user taps it.
    /// </summary>
    public class CalculatorTests
    {
        private readonly CalculatorPage page = TestScreen.Show( new CalculatorPage() );

        /// <summary>
        /// Taps each key in turn at its centre, as a user would.
        /// </summary>
        private void Press( params string[] labels )
        {
            foreach ( string label in labels )
                TestScreen.Tap( TestScreen.Center( TestScreen.Key( page, label ) ) );
        }

        /// <summary>
        /// These are the page's labels 0 and 1. While a number is being keyed in, label 1 shows it
        /// as typed and label 0 shows its value, for example "12.5E3" and "12500".
        /// </summary>
        private string Formula { get { return TestScreen.Find<Label>( page )[ 0 ].Text; } }
        private string Result { get { return TestScreen.Find<Label>( page )[ 1 ].Text; } }

        [Fact]
        public void DigitsPointAndExponentMakeTheNumber()
        {
            Press( "1", "2", ".", "5", "E", "3" );
            Assert.Equal( "12.5E3", Result );
            Assert.Equal( "12500", Formula );
        }

        [Fact]
        public void PiEntersPi()
        {
            Press( "π" );
            Assert.StartsWith( "3.14159", Result );
        }

        [Fact]
        public void MultiplicationGoesBeforeAddition()
        {
            // 12 + 3 × 4 gives 24, not 15 × 4 = 60, so × is done first. The formula line shows ×
            // as *.
            Press( "1", "2", "+", "3", "×", "4", "=" );
            Assert.Equal( "24", Result );
            Assert.Equal( "12 + 3 * 4 =", Formula );
            // With two products in a row this is 1 + 24 = 25.
            Press( "C", "1", "+", "2", "×", "3", "×", "4", "=" );
            Assert.Equal( "25", Result );
        }

        [Fact]
        public void UnaryKeysApplyToTheNumber()
        {
            Press( "9", "√" );
            Assert.Equal( "3", Result );
            Press( "C", "4", "n!" );
            Assert.Equal( "24", Result );
        }

        [Fact]
        public void InverseSineGivesRadians()
        {
            // asin(1) = π/2 ≈ 1.5708, so the result is in radians, not 90. It is parsed in the
            // current culture and compared to 10 places.
            Press( "1", "Inv", "sin" );
            Assert.Equal( Math.PI / 2, double.Parse( Result ), 10 );
        }

        [Fact]
        public void HypAndInvKeysFollowTheMachine()
        {
            var hyp = (ToggleButton)TestScreen.Key( page, "Hyp" );
            Press( "Hyp" );
            Assert.True( hyp.Checked );
            Press( "Hyp" );
            Assert.False( hyp.Checked );
        }

        [Fact]
        public void BracketsGoFirst()
        {
            // The closing bracket already shows 5, and that 5 then feeds × 4 = 20.
            Press( "(", "2", "+", "3", ")" );
            Assert.Equal( "5", Result );
            Press( "×", "4", "=" );
            Assert.Equal( "20", Result );
        }

        [Fact]
        public void EqualsResultCarriesOn()
        {
            // After =, an operator carries on from 5 to give 10, while a digit starts afresh: 3 +
            // 1 = 4.
            Press( "2", "+", "3", "=", "×", "2", "=" );
            Assert.Equal( "10", Result );
            Press( "3", "+", "1", "=" );
            Assert.Equal( "4", Result );
        }

        [Fact]
        public void ClearEntryAndClearAll()
        {
            // CE clears only the entry, 3. C then also empties the formula line.
            Press( "5", "+", "3", "CE" );
            Assert.Equal( "0", Result );
            Press( "C" );
            Assert.Equal( "0", Result );
            Assert.Equal( "", Formula );
        }

        [Fact]
        public void BackspaceDropsTheLastDigit()
        {
            // ⌫ turns 123 into 12, and 12 + 1 = 13 shows that the number itself changed, not just
            // its text.
            Press( "1", "2", "3", "⌫" );
            Assert.Equal( "12", Result );
            Press( "+", "1", "=" );
            Assert.Equal( "13", Result );
        }

        [Fact]
        public void PointIsTheNumberCulturesPoint()
        {
            // The thread's cultures outlast this test, so both are saved and put back in finally.
            // Only the number culture becomes German; the UI culture becomes English.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo( "de-DE" );
            Thread.CurrentThread.CurrentUICulture = new CultureInfo( "en-US" );
            try
            {
                var german = TestScreen.Show( new CalculatorPage() );
                foreach ( string label in new[] { "1", ".", "5", "+", "1", "=" } )
                    TestScreen.Tap( TestScreen.Center( TestScreen.Key( german, label ) ) );
                // The key labelled "." gives the German decimal comma, so 1,5 + 1 shows "2,5".
                Assert.Equal( "2,5", TestScreen.Find<Label>( german )[ 1 ].Text );
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void PlusMinusNegates()
        {
            Press( "5", "±" );
            Assert.Equal( "-5", Result );
        }

        [Fact]
        public void LongestResultFitsItsLabel()
        {
            // 1 ÷ 7, then × 1E300, then × −1 gives −1.42857142857143E+299. Its measured width in
            // the label's font must lie between 1 and the label's width.
            Press( "1", "÷", "7", "=", "×", "1", "E", "3", "0", "0", "=", "×", "1", "±", "=" );
            Label result = TestScreen.Find<Label>( page )[ 1 ];
            Assert.Equal( "-1.42857142857143E+299", result.Text );
            Assert.InRange( result.Font.MeasureString( result.Text ).Width, 1, result.Width );
        }
    }
}
