/*
 * Builds a mailbox in a fresh temporary folder with two small WAV files named by timestamp and
 * caller, shows the voicemail list over it and drives the list and detail windows through taps.
 * Open taps an item and requires the current view to become a VoiceMailDetail. Detail windows are
 * inspected through their buttons and their second label, which holds the download status. One
 * test instead starts the viewer executable as a separate process and drives it with a helper from
 * another test class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Core;
using GoogleVoice;
using GVVVM;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// Each job of the voicemail viewer, from its list window over a mailbox made here.
    /// </summary>
    public class VoicemailTests
    {
        /// <summary>
        /// A subfolder of the mailbox folder where the downloaded copy is expected to appear. It
        /// also serves as XDG_DATA_HOME for the separate process.
        /// </summary>
        private readonly string store;
        private readonly VoiceMailList list;

        public VoicemailTests()
        {
            string folder = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
            store = Path.Combine( folder, "store" );
            Directory.CreateDirectory( folder );
            // File names start with a yyyyMMddHHmm stamp followed by the caller. The list's titles
            // and times come from these, so 200912031015 gives 3 December 2009 at 10:15.
            WriteWav( Path.Combine( folder, "200912011430 Mom.wav" ) );
            WriteWav( Path.Combine( folder, "200912031015 Alice Smith.wav" ) );
            // Show returns the list it put on screen, so tests can compare Screen.Current.View
            // with it.
            list = TestScreen.Show( new VoiceMailList( new Connection( "token", folder, store ) ) );
        }

        /// <summary>
        /// A tenth of a second of silence.
        /// </summary>
        private static void WriteWav( string path )
        {
            using ( BinaryWriter writer = new BinaryWriter( File.Create( path ) ) )
            {
                writer.Write( "RIFF".ToCharArray() );
                // The RIFF size counts everything after this field: 36 header bytes plus the 800
                // data bytes.
                writer.Write( 36 + 800 );
                writer.Write( "WAVEfmt ".ToCharArray() );
                // Five ints make 20 bytes: the fmt chunk size 16 followed by 16 bytes of format
                // fields.
                writer.Write( new int[] { 16, 0x10001, 8000, 8000, 0x80001 }.SelectMany( BitConverter.GetBytes ).ToArray() );
                writer.Write( "data".ToCharArray() );
                writer.Write( 800 );
                // 800 bytes, matching the data size written just above.
                writer.Write( Enumerable.Repeat( (byte)128, 800 ).ToArray() );
            }
        }

        private StartMenuDetailChunk[] Chunks
        {
            // Looked up again on each read, so it follows the list's current items.
            get { return TestScreen.Find<StartMenuDetailChunk>( list ); }
        }

        private VoiceMailDetail Open( int index )
        {
            TestScreen.Tap( TestScreen.Center( Chunks[ index ] ) );
            // IsType fails the test unless the tap switched the view to a detail window.
            return Assert.IsType<VoiceMailDetail>( Screen.Current.View );
        }

        private static Button Key( Window window, string text )
        {
            return TestScreen.Find<Button>( window ).Single( b => b.Text == text );
        }

        private static string Status( Window window )
        {
            // The status is the window's second label. The first label holds the caller and date.
            return TestScreen.Find<Label>( window )[ 1 ].Text;
        }

        private static void WaitForDownload( Window window )
        {
            // Polls up to 100 × 50 ms = 5 s for the Downloaded status, then updates the screen so
            // the changed buttons are drawn.
            for ( int i = 0; i < 100 && Status( window ) != "Downloaded"; i++ )
                Thread.Sleep( 50 );
            Screen.Current.Update();
        }

        [Fact]
        public void ListShowsEachVoicemailsCallerAndTime()
        {
            Assert.Equal( new[] { "Mom", "Alice Smith" }, Chunks.Select( c => c.Title ) );
            Assert.Equal( new DateTime( 2009, 12, 3, 10, 15, 0 ).ToString( "g" ), Chunks[ 1 ].Details );
        }

        [Fact]
        public void OpeningDownloadsOnceThenPlayAndStopAreEnabled()
        {
            VoiceMailDetail detail = Open( 1 );
            Assert.Equal( "Alice Smith on " + new DateTime( 2009, 12, 3 ).ToShortDateString() + " at " +
                new DateTime( 2009, 12, 3, 10, 15, 0 ).ToShortTimeString(), TestScreen.Find<Label>( detail )[ 0 ].Text );
            // Just after opening, the download is still running, so Play stays disabled until it
            // ends.
            Assert.Equal( "Downloading...", Status( detail ) );
            Assert.False( Key( detail, "Play" ).Enabled );
            WaitForDownload( detail );
            Assert.Equal( "Downloaded", Status( detail ) );
            Assert.True( Key( detail, "Play" ).Enabled && Key( detail, "Stop" ).Enabled );
            Assert.True( File.Exists( Path.Combine( store, "200912031015 Alice Smith.wav" ) ) );

            // A second detail for the same voicemail, built directly with null as its second
            // argument, shows an empty status and starts with both buttons enabled, because the
            // file is already in the store.
            VoiceMailDetail again = new VoiceMailDetail( Chunks[ 1 ].VoiceMail, null );
            Assert.Equal( "", Status( again ) );
            Assert.True( Key( again, "Play" ).Enabled && Key( again, "Stop" ).Enabled );
        }

        [Fact]
        public void OpeningAgainDuringTheDownloadGoesOnInTheProgramsOwnWindow()
        {
            ProcessStartInfo start = new ProcessStartInfo( "mono", "\"" + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "GVVVM.exe" ) + "\"" ) { UseShellExecute = false };
            start.EnvironmentVariables[ "XDG_DATA_HOME" ] = store;
            using ( Process viewer = Process.Start( start ) )
            {
                // The helper is given the viewer's process id before any clicks are sent, and the
                // pause that follows leaves the window time to appear.
                CalculatorWindowTests.Run( "search --sync --pid " + viewer.Id );
                Thread.Sleep( 2000 );
                // Alice Smith's voicemail, Back and the voicemail again, all in its 0.4 s download.
                CalculatorWindowTests.Run( "mousemove 100 120 click 1 sleep 0.1 mousemove 80 760 click 1 sleep 0.1 mousemove 100 120 click 1" );
                Thread.Sleep( 2000 );
                // The viewer still running after the clicks is the pass condition, and killing it
                // ends the process the test started.
                Assert.False( viewer.HasExited );
                viewer.Kill();
            }
        }

        [Fact]
        public void PlayAndStopGoOnWithoutSoundOutput()
        {
            VoiceMailDetail detail = Open( 0 );
            WaitForDownload( detail );
            // Play and then Stop must leave this detail window as the current view, even without
            // sound output.
            TestScreen.Tap( TestScreen.Center( Key( detail, "Play" ) ) );
            TestScreen.Tap( TestScreen.Center( Key( detail, "Stop" ) ) );
            Assert.Same( detail, Screen.Current.View );
        }

        [Fact]
        public void BackShowsTheListAgain()
        {
            VoiceMailDetail detail = Open( 0 );
            // The toolbar's left button is Back.
            TestScreen.Tap( TestScreen.Center( ( (Toolbar)detail.Toolbar ).LeftButton ) );
            Assert.Same( list, Screen.Current.View );
        }
    }
}
