/*
 * Opens each demo of the Testing program from its main page, as a user would, and checks what the
 * demo does, mostly by tapping, dragging and typing through Screen.Current. Each test gets a fresh
 * MainPage shown by the constructor, and Wait runs real time while updating the screen so that
 * transitions and long presses can finish. Leaving a demo brings up a new main page, so
 * AssertLeftForMain replaces the main field with it and then checks that the old page is disposed
 * only after its transition.
 */
extern alias testing;

using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Controls.Textboxes;
using Bridezo.Controls.Toolbars;
using Bridezo.Shapes;
using Bridezo.Windows;
using Passwords.Models;
using testing::Testing;
using testing::Testing.Pages;
using Xunit;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using Screen = Bridezo.Core.Screen;

namespace Bridezo.Tests
{
    /// <summary>
    /// Each demo of the Testing program, opened from its main page as a user opens it.
    /// </summary>
    public class TestingDemoTests
    {
        private MainPage main = new MainPage();

        public TestingDemoTests()
        {
            main.Show();
            Screen.Current.Update();
        }

        private static void Wait( int milliseconds )
        {
            // Runs for real time measured by Environment.TickCount and updates the screen every 20
            // ms, so animations advance as they would on the device.
            for ( int end = Environment.TickCount + milliseconds; Environment.TickCount < end; )
            {
                Thread.Sleep( 20 );
                Screen.Current.Update();
            }
        }

        private static void Tap( Control control )
        {
            TestScreen.Tap( TestScreen.Center( control ) );
        }

        private static void LongPress( Point point )
        {
            Screen.Current.TouchDown( point );
            // Holding for 900 ms while updating is long enough for a long press.
            Wait( 900 );
            Screen.Current.TouchUp( point );
            Screen.Current.Update();
        }

        private static void Drag( Point from, Point to )
        {
            Screen.Current.TouchDown( from );
            // Four moves, one at each quarter of the way, with integer maths: from y 600 to 100
            // the moves land at 475, 350, 225 and 100.
            for ( int i = 1; i <= 4; i++ )
                Screen.Current.TouchMove( new Point( from.X + ( to.X - from.X ) * i / 4, from.Y + ( to.Y - from.Y ) * i / 4 ) );
            Screen.Current.TouchUp( to );
            Screen.Current.Update();
        }

        /// <summary>
        /// The button with the text; toolbar buttons show images.
        /// </summary>
        private static ContentButton Key( Control root, string text )
        {
            // Buttons whose content is not a StringShape, such as the toolbar's image buttons, are
            // passed over; Single still throws on no match or on two.
            return TestScreen.Find<ContentButton>( root ).Single( b => b.Content is StringShape && ( (StringShape)b.Content ).Text == text );
        }

        private Page Open( string entry )
        {
            Tap( Key( main, entry ) );
            // Assumes the tap has already navigated, so the current view is the new demo page.
            return (Page)Screen.Current.View;
        }

        /// <summary>
        /// Opens the toolbar's menu and taps its item.
        /// </summary>
        private static void Menu( Page page, string text )
        {
            // The first toolbar menu button opens the menu, and the 300 ms wait lets it show
            // before its item is looked up.
            Tap( TestScreen.Find<ToolbarMenuButton>( page )[ 0 ] );
            Wait( 300 );
            Tap( TestScreen.Find<MenuItem>( page ).Single( i => i.Text == text ) );
        }

        /// <summary>
        /// A main page is back on the screen, and the page left takes its transition away
        /// over it before it is disposed.
        /// </summary>
        private void AssertLeftForMain( Page page )
        {
            main = Assert.IsType<MainPage>( Screen.Current.View );
            Assert.False( page.IsDisposed );
            Wait( 600 );
            Assert.True( page.IsDisposed );
        }

        private static void TapTip( string text )
        {
            // The bubble buttons belong to the shared CutCopyPasteToolTip instance, not to the
            // page.
            Tap( TestScreen.Find<BubbleButton>( CutCopyPasteToolTip.Instance ).Single( b => ( (StringShape)b.Content ).Text == text ) );
        }

        [Fact]
        public void EachEntryOpensItsDemoAndHomeTakesItAwayWithItsTransition()
        {
            // The demo types must be in the same order as the main page's buttons are found, one
            // type per button.
            var demos = new[] { typeof( PopupMenuDemo ), typeof( TextboxDemo ), typeof( TextBoxDemo2 ), typeof( DatePickerPage ), typeof( StackPanelPage ), typeof( BubbleDemo ) };
            var entries = TestScreen.Find<Button>( main ).Select( b => ( (StringShape)b.Content ).Text ).ToArray();
            Assert.Equal( demos.Length, entries.Length );
            for ( int i = 0; i < demos.Length; i++ )
            {
                Page page = Open( entries[ i ] );
                Assert.IsType( demos[ i ], page );
                var home = TestScreen.Find<ToolbarButton>( page );
                // Demos with toolbar buttons go home through the first one; the others have a
                // "Done" text button.
                Tap( home.Length > 0 ? home[ 0 ] : Key( page, "Done" ) );
                AssertLeftForMain( page );
            }
        }

        [Fact]
        public void LongPressOpensThePopupMenuFittedToTheButton()
        {
            Page page = Open( "Popup Menu" );
            var button = Key( page, "Show Menu 2" );
            LongPress( TestScreen.Center( button ) );
            var menu = (PopupMenu)button.ContextMenu;
            Assert.True( menu.IsShown );
            Assert.Same( button, menu.AnchorControl );
            Assert.Equal( Color.Black, menu.Color );
            // The menu's first item repeats the button's text, the second is disabled, and tapping
            // the fourth closes the menu.
            Assert.Equal( "Show Menu 2", ( (TextItem)menu.Items[ 0 ] ).Text );
            Assert.False( menu.Items[ 1 ].Enabled );
            Tap( menu.Items[ 3 ] );
            Assert.False( menu.IsShown );
            // The 400 ms wait lets the closing menu finish before the page is left.
            Wait( 400 );
            page.GoBack();
            AssertLeftForMain( page );
        }

        [Fact]
        public void TextboxDemoCutsAndPastesThroughTheBubbleAndFillsFromItsMenu()
        {
            Page page = Open( "Textbox" );
            var boxes = TestScreen.Find<TextBox>( page );
            TextBox text = boxes[ 1 ], bottom = boxes[ 2 ];
            Menu( page, "Line Numbers 1..10" );
            Wait( 50 );
            Assert.Equal( "1\n2\n3\n4\n5\n6\n7\n8\n9\n10\n", text.Text );
            // After the fill, the bottom box sits 16 below the text box's new bottom edge, so the
            // layout follows the text box's height.
            Assert.Equal( text.Bottom + 16, bottom.Y );

            Menu( page, "Single Line" );
            // A point 8 from the left and on the first line, in the text box's own coordinates,
            // turned into screen coordinates.
            Point line = text.PointToScreen( new Point( 8, 4 + text.Font.CharHeight / 2 ) );
            Tap( text );
            // Dragging across the width of "Single" less 8 selects its 6 characters, and Cut
            // leaves " Line".
            Drag( line, new Point( line.X + text.Font.MeasureString( "Single" ).Width - 8, line.Y ) );
            Assert.Equal( 6, text.SelectionLength );
            TapTip( "Cut" );
            Assert.Equal( " Line", text.Text );
            Wait( 600 );
            // A long press 6 pixels left of the line's start puts the caret before the first
            // character, so Paste restores "Single Line". The '!' typed next lands after the
            // pasted text, giving "Single! Line".
            LongPress( new Point( line.X - 6, line.Y ) );
            TapTip( "Paste" );
            Assert.Equal( "Single Line", text.Text );
            Screen.Current.KeyPress( new KeyPressEventArgs( '!' ) );
            Assert.Equal( "Single! Line", text.Text );

            Menu( page, "Exit" );
            AssertLeftForMain( page );
        }

        [Fact]
        public void TextBoxDemo2IsPrefilledAndItsPlusAndMenuSetTheText()
        {
            Page page = Open( "Textbox 2" );
            var box = TestScreen.Find<TextBox>( page )[ 0 ];
            Assert.StartsWith( "1\n2\n3\n", box.Text );
            Assert.EndsWith( "\n99\n", box.Text );
            // The second toolbar button replaces the prefilled numbers with "Textbox".
            Tap( TestScreen.Find<ToolbarButton>( page )[ 1 ] );
            Assert.Equal( "Textbox", box.Text );
            Menu( page, "Lorem Ipsum" );
            Assert.StartsWith( "Lorem ipsum dolor sit amet", box.Text );
            Menu( page, "Exit" );
            AssertLeftForMain( page );
        }

        [Fact]
        public void TextBoxDemo2PlusScrolledDownShowsTheShorterTextFromTheTop()
        {
            Page page = Open( "Textbox 2" );
            var panel = TestScreen.Find<ScrollPanel>( page ).Single();
            Wait( 400 );
            // beside the text box, at the panel's right edge
            Drag( panel.PointToScreen( new Point( panel.Width - 5, 600 ) ), panel.PointToScreen( new Point( panel.Width - 5, 100 ) ) );
            // Dragging up by 500 must scroll the panel down.
            Assert.True( panel.YOffset > 0 );
            Tap( TestScreen.Find<ToolbarButton>( page )[ 1 ] );
            Screen.Current.Update();
            // After the shorter text is set, the panel is back at the top.
            Assert.Equal( 0, panel.YOffset );
        }

        [Fact]
        public void DatePickerToolbarButtonsTakeTheWidthTheyAreGiven()
        {
            Page page = Open( "Date Picker" );
            ContentButton done = Key( page, "Done" ), cancel = Key( page, "Cancel" );
            // Done is 200 wide and Cancel starts right where Done ends.
            Assert.Equal( 200, done.Width );
            Assert.Equal( done.X + 200, cancel.X );
        }

        [Fact]
        public void DatePickerStartsOnTodayAndRefillsTheDaysForTheMonthAndYear()
        {
            Page page = Open( "Date Picker" );
            var pickers = TestScreen.Find<Picker>( page );
            Picker day = pickers[ 0 ], month = pickers[ 1 ], year = pickers[ 2 ];
            var model = new DatePickerModel();
            var byColumn = pickers.OrderBy( p => p.X ).ToArray();
            // The model's index methods give each column's place from left to right; Find returns
            // the pickers in the order day, month, year.
            Assert.Same( day, byColumn[ model.GetDayIndex() ] );
            Assert.Same( month, byColumn[ model.GetMonthIndex() ] );
            Assert.Same( year, byColumn[ model.GetYearIndex() ] );
            DateTime today = DateTime.Today;
            // Selected indices are zero based, and the year list starts at 1900, so 2024 is index
            // 124.
            Assert.Equal( today.Day - 1, day.SelectedItemIndex );
            Assert.Equal( today.Month - 1, month.SelectedItemIndex );
            Assert.Equal( today.Year - 1900, year.SelectedItemIndex );

            // A tap on the value under or over the middle one selects it.
            for ( int i = 0; i < 12 && month.SelectedItemIndex != 1; i++ )
                TestScreen.Tap( month.PointToScreen( new Point( month.Width / 2, month.Height / 2 + month.ItemHeight ) ) );
            // Each tap moves one year toward 2024, above or below the middle by the sign of the
            // distance, for at most 200 taps.
            for ( int i = 0; i < 200 && year.SelectedItemIndex != 2024 - 1900; i++ )
                TestScreen.Tap( year.PointToScreen( new Point( year.Width / 2, year.Height / 2 + Math.Sign( 2024 - 1900 - year.SelectedItemIndex ) * year.ItemHeight ) ) );
            // February 2024 is a leap month, so the day column is refilled with 29 days.
            Assert.Equal( 29, day.ItemsSource.Count );

            // Dragging the days down by one turns the day before into the middle.
            int before = day.SelectedItemIndex;
            Point middle = TestScreen.Center( day );
            Drag( middle, new Point( middle.X, middle.Y + day.ItemHeight ) );
            // The days wrap, so from day index 0 the drag selects (0 + 28) % 29 = 28, the 29th.
            Assert.Equal( ( before + 28 ) % 29, day.SelectedItemIndex );
            page.GoBack();
            AssertLeftForMain( page );
        }

        [Fact]
        public void StackPanelDropDownBoxDropsDownAndSelectsTheValueTapped()
        {
            Page page = Open( "Stack Panel" );
            var color = TestScreen.Find<DropDownBox>( page )[ 0 ];
            var type = TestScreen.Find<DropDownBox>( page )[ 1 ];
            int typeTop = type.Y;
            Tap( color );
            Screen.Current.Update();
            // Opening shows all five colours, and the box below moves down by four item heights:
            // five rows where there was one.
            Assert.Equal( 5, TestScreen.Find<TextItem>( color ).Length );
            Assert.Equal( typeTop + 4 * color.ItemHeight, type.Y );
            Tap( TestScreen.Find<TextItem>( color ).Single( t => t.Text == "blue" ) );
            Assert.Equal( 2, color.SelectedItemIndex );
            // Once "blue" (index 2) is picked, the box closes back to that single row.
            Assert.Equal( "blue", TestScreen.Find<TextItem>( color ).Single().Text );

            var info = TestScreen.Find<TextBox>( page )[ 0 ];
            Tap( info );
            foreach ( char c in "hi" )
                Screen.Current.KeyPress( new KeyPressEventArgs( c ) );
            Assert.Equal( "hi", info.Text );
            page.GoBack();
            AssertLeftForMain( page );
        }

        [Fact]
        public void StackPanelTextBoxWithTallPaddingDrawsItsLastLine()
        {
            Page page = Open( "Stack Panel" );
            var info = TestScreen.Find<TextBox>( page )[ 0 ];
            Wait( 400 );
            Tap( info );
            // The '\r' characters act as Enter, giving the three lines "a", "b" and "c".
            foreach ( char c in "a\rb\rc" )
                Screen.Current.KeyPress( new KeyPressEventArgs( c ) );
            Screen.Current.Update();
            // The shapes the text box drew are read through the non-public Shapes property of
            // Control, to check that the last line was drawn.
            var drawn = (System.Collections.Generic.IEnumerable<Shape>)typeof( Control ).GetProperty( "Shapes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue( info, null );
            Assert.Contains( "c", drawn.OfType<StringShape>().Select( s => s.Text ) );
        }

        [Fact]
        public void BubbleDemoDropsInAndItsButtonsSliderAndSwitchWork()
        {
            Page page = Open( "Bubbles" );
            Wait( 100 );
            // The page drops in from above: after 100 ms it is still more than half its height
            // above its place, and after 2.8 more seconds it is within 2 pixels of it.
            Assert.True( page.Projection.Translate.Y < -page.Height / 2 );
            Wait( 2800 );
            Assert.InRange( page.Projection.Translate.Y, -2f, 2f );

            Tap( Key( page, "Orange" ) );
            Wait( 600 );
            // 600 ms after the tap, the page and its toolbar have taken the orange colour, with
            // white toolbar text.
            Assert.Equal( PhoneColors.Orange.ToArgb(), page.Color.ToArgb() );
            Assert.Equal( PhoneColors.Orange.ToArgb(), page.Toolbar.Color.ToArgb() );
            Assert.Equal( Color.White, page.Toolbar.TextColor );

            var bubble = TestScreen.Find<Bubble>( page )[ 2 ];
            var slider = TestScreen.Find<Slider>( page )[ 0 ];
            // Dragging from the slider's centre to its right edge gives a value of 128, and the
            // third bubble's arrow offset follows it.
            Drag( TestScreen.Center( slider ), new Point( slider.PointToScreen( Point.Empty ).X + slider.Width, TestScreen.Center( slider ).Y ) );
            Assert.Equal( 128, slider.Value );
            Assert.Equal( 128, bubble.ArrowOffset );
            Tap( TestScreen.Find<ToggleSwitch>( page )[ 0 ] );
            Assert.Equal( Placement.Bottom, bubble.ArrowPlacement );

            Tap( TestScreen.Find<ToolbarButton>( page )[ 0 ] );
            Wait( 250 );
            // After 250 ms the page is moving up and away, and it is disposed only once the
            // transition is over.
            Assert.True( page.Projection.Translate.Y < 0 );
            AssertLeftForMain( page );
        }

        [Fact]
        public void DatePickerModelGivesTheDaysOfTheMonthAndYear()
        {
            var model = new DatePickerModel();
            var february = model.GetDays( 2, 2024 );
            Assert.Equal( 29, february.Count );
            // Index 28 is 29 February 2024, a Thursday; its name comes from the current UI
            // culture.
            Assert.Equal( CultureInfo.CurrentUICulture.DateTimeFormat.DayNames[ (int)DayOfWeek.Thursday ], february[ 28 ].Name );
            Assert.Equal( 28, model.GetDays( 2, 2023 ).Count );
        }
    }
}
