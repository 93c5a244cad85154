/*
 * Stand-in for the operator's usage page server, which answers only on the operator's own network.
 * It serves one page, a file on this machine (usage.html beside it unless another is named), to
 * every GET on the loopback address, as the plan usage viewer (003) downloads it. The file is read
 * again for each request.
 * Start: mono UsagePage.exe [port [page]] (port 8003 unless another is named).
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UsagePage
{
    /// <summary>
    /// Serves the page at http://127.0.0.1:port/ and every path below it until disposed.
    /// </summary>
    public class UsageServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string page;

        public UsageServer( int port, string page )
        {
            this.page = page;
            listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
            listener.Start();
            new Thread( Serve ) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while ( true )
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = File.ReadAllBytes( page );
                    context.Response.ContentType = "text/html; charset=UTF-8";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.KeepAlive = false;
                    context.Response.OutputStream.Write( body, 0, body.Length );
                    context.Response.Close();
                }
            }
            catch ( Exception )
            {
                // Dispose closed the listener.
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        static void Main( string[] args )
        {
            int port = args.Length > 0 ? int.Parse( args[ 0 ] ) : 8003;
            string page = args.Length > 1 ? args[ 1 ] : Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "usage.html" );
            new UsageServer( port, page );
            Console.WriteLine( "Serving " + page + " at http://127.0.0.1:" + port + "/" );
            Thread.Sleep( Timeout.Infinite );
        }
    }
}
