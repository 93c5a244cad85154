/*
 * Runs the usage viewer in this process against a local server on the port of UsageUrl, feeding it
 * the sample page or an edited copy, and checks the rows, dialogs and navigation it shows. Each
 * test calls Start, which, given HTML, writes it to a temporary file, starts the server on that
 * file and then creates the program's host. Dispose undoes this in the opposite order. Texts
 * flattens the label text of every tree item for assertions. Tap waits before and after a tap so
 * that content which fades in is hit and the work the tap starts can finish.
 */
extern alias SuiviConso;

using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Bridezo.Controls;
using Bridezo.Core;
using SuiviConso::FileExplorer;
using UsagePage;
using Xunit;

namespace Bridezo.Tests
{
    /// <summary>
    /// The plan usage viewer (003) started as Program starts it, against the stand-in server on
    /// the loopback port of the setting UsageUrl (app.config), serving the sample page or a
    /// variant of it.
    /// </summary>
    public class UsageViewerTests : IDisposable
    {
        /// <summary>
        /// Read once per type. Its port picks where the server listens, and the whole URL is what
        /// the browser test expects to receive.
        /// </summary>
        private static readonly string Url = ConfigurationManager.AppSettings[ "UsageUrl" ];
        /// <summary>
        /// Loaded from the test output folder. Tests pass it as is or make variants with string
        /// replacements, so each replaced fragment must appear in it verbatim.
        /// </summary>
        private static readonly string Sample = File.ReadAllText( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "usage.html" ) );
        /// <summary>
        /// A fresh temporary file per test instance, which Dispose deletes whether or not a page
        /// was written to it.
        /// </summary>
        private readonly string page = Path.GetTempFileName();
        /// <summary>
        /// Stays null when Start gets null, which is why Dispose checks it.
        /// </summary>
        private UsageServer server;
        private Fenberel host;
        private TreeView tree;

        public void Dispose()
        {
            // The host is created by Start, so Dispose relies on Start having run.
            host.Dispose();
            if ( server != null )
                server.Dispose();
            File.Delete( page );
        }

        /// <summary>
        /// Serves the page, unless null, and starts the program.
        /// </summary>
        private void Start( string html )
        {
            // Null leaves nothing listening on the port, so the program's download fails and its
            // error path runs.
            if ( html != null )
            {
                File.WriteAllText( page, html );
                server = new UsageServer( new Uri( Url ).Port, page );
            }
            // The download waits on this thread, which runs no message loop for a form's context.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext( null );
            host = new Fenberel();
            // Single requires the view to hold exactly one TreeView, which all later lookups go
            // through.
            tree = TestScreen.Find<TreeView>( Screen.Current.View ).Single();
            Screen.Current.Update();
        }

        private string[] Texts()
        {
            // Each item's labels are taken in tree order and flattened into one array. An item
            // with several labels gives several entries, so indexes count labels, not rows.
            return tree.Items.OfType<Control>().SelectMany( i => TestScreen.Find<Label>( i ) ).Select( l => l.Text ).ToArray();
        }

        /// <summary>
        /// Taps once what shows there has faded in, and lets what it starts end.
        /// </summary>
        private static void Tap( int x, int y )
        {
            // The pauses of 600 ms before and after the tap, each followed by Update, give first
            // the fade-in and then the tapped action time to finish.
            Thread.Sleep( 600 );
            Screen.Current.Update();
            TestScreen.Tap( new System.Drawing.Point( x, y ) );
            Thread.Sleep( 600 );
            Screen.Current.Update();
        }

        [Fact]
        public void UsageRowsAreReadFromTheServedPage()
        {
            Start( Sample );
            // Expected texts are exact, including the doubled and leading spaces, so any change in
            // how the viewer handles whitespace shows up here.
            Assert.Equal( new[] { "Mon compte au 14/12/2026 à 18h32", "Prochaine facture : 05/01/2027",
                "Forfait  Neo 2H 2H00m", "2H00", " 1H33m", "Forfait  soir 1H00m", "1H00", "0H20m",
                " 12 SMS sur 100", " 500 Mo", " 12,5 Mo", "3,50 €", "0H45m" }, Texts() );
            ProgressBar voice = TestScreen.Find<ProgressBar>( tree ).First();
            // The bar counts minutes: 1H33m is 60 + 33 = 93, and the 2H00 plan is 2 × 60 = 120.
            Assert.Equal( 93, voice.Value );
            Assert.Equal( 120, voice.Maximum );
        }

        [Fact]
        public void WithTheServerStoppedTheErrorShowsAndOkClosesIt()
        {
            // No earlier download is left, so the cleaning fails too and a second dialog follows.
            File.Delete( Path.Combine( Path.GetTempPath(), "outbt.html" ) );
            Start( null );
            Assert.Empty( Texts() );
            // While the error dialog is up, a tap at this position leaves the page title
            // unchanged.
            Tap( 432, 33 );
            Assert.Equal( "Suivi conso BT", tree.Page.Title );
            // Two OK taps close the download error and then the cleaning error. Only after that
            // does the same top tap open About.
            Tap( 384, 292 );
            Tap( 384, 292 );
            Tap( 432, 33 );
            Assert.Equal( "About", tree.Page.Title );
        }

        [Fact]
        public void QuestionMarkOpensAboutAndOkReturnsToTheRows()
        {
            Start( Sample );
            Tap( 432, 33 );
            Assert.Equal( "About", tree.Page.Title );
            Assert.Contains( TestScreen.Find<Label>( tree ), l => l.Text.StartsWith( "Suivi conso pour forfait" ) );
            Tap( 432, 33 );
            Assert.Equal( "Suivi conso BT", tree.Page.Title );
            Assert.Contains( "3,50 €", Texts() );
        }

        [Fact]
        public void HeaderIconOpensThePageInTheDefaultBrowser()
        {
            // A shell script that writes its first argument to a file next to the page acts as the
            // browser through the BROWSER variable.
            string browser = page + ".sh";
            File.WriteAllText( browser, "#!/bin/sh\necho \"$1\" > " + page + ".url\n" );
            Environment.SetEnvironmentVariable( "BROWSER", "sh " + browser );
            try
            {
                Start( Sample );
                TestScreen.Tap( TestScreen.Center( TestScreen.Find<ImageButton>( tree ).Single() ) );
                // Polls up to 100 × 50 ms = 5 s for the script's output, then waits a little
                // longer so the write is complete before it is read.
                for ( int i = 0; i < 100 && !File.Exists( page + ".url" ); i++ )
                    Thread.Sleep( 50 );
                Thread.Sleep( 100 );
                // Trim drops the newline that echo adds.
                Assert.Equal( Url, File.ReadAllText( page + ".url" ).Trim() );
            }
            finally
            {
                // Cleared in finally so that a failed assertion does not leave the BROWSER setting
                // or the files behind for later tests in the same process.
                Environment.SetEnvironmentVariable( "BROWSER", null );
                File.Delete( browser );
                File.Delete( page + ".url" );
            }
        }

        [Fact]
        public void CleaningCollapsesWhitespaceAndDropsBlankAndOneCharacterLines()
        {
            // Inserts a whitespace-only line, empty lines and a one-character line before the date
            // block, and mixes tabs into the date text. The first row must still come out as in
            // the plain sample.
            Start( Sample.Replace( "\t<div class=\"date\">", "\t \t\n\nx\n\t<div class=\"date\">" ).Replace( "Le   14/12/2026  a", "\tLe \t 14/12/2026\t \ta" ) );
            Assert.Equal( "Mon compte au 14/12/2026 à 18h32", Texts()[ 0 ] );
        }

        [Fact]
        public void ADateLineTooShortShowsTheErrorAndLeavesNoFileOpen()
        {
            // Removing the date from the line leaves it short enough to take the error path.
            Start( Sample.Replace( "Le   14/12/2026  a 18h32*", "Le 18h32*" ) );
            // The process's open files, read before the collector can close what was left open.
            string open;
            // Lists /proc/<pid>/fd, which on Linux shows the target of each open descriptor of
            // this process.
            using ( Process ls = Process.Start( new ProcessStartInfo( "ls", "-l /proc/" + Process.GetCurrentProcess().Id + "/fd/" ) { UseShellExecute = false, RedirectStandardOutput = true } ) )
                open = ls.StandardOutput.ReadToEnd();
            // Closes the error dialog so that the About toggle can be checked next.
            Tap( 384, 292 );
            Tap( 432, 33 );
            Assert.Equal( "About", tree.Page.Title );
            // The listing taken earlier must not name the downloaded file among the open files.
            Assert.DoesNotContain( "f_outbt.html", open );
        }

        [Fact]
        public void PlanLineGivesARowPerOptionAndNoRolloverAsAucunReport()
        {
            // Replaces the rollover cell with a weekend option cell followed by a no-rollover
            // cell.
            Start( Sample.Replace( "<td>Minutes en report : 0H45m</td>", "<td>Option week-end : 1H05m Forfait WE de 2H00m</td><td>pas de report</td>" ) );
            string[] texts = Texts();
            Assert.Contains( "Forfait  soir 1H00m", texts );
            Assert.Contains( "Forfait  WE 2H00m", texts );
            Assert.Contains( "1H05m", texts );
            // The no-rollover cell becomes the last row, shown as Aucun report.
            Assert.Equal( "Aucun report", texts.Last() );
        }
    }
}
