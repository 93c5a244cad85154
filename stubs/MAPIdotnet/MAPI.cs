/*
 * Stand-in for MAPIdotnet, the Windows Mobile MAPI wrapper, which exists only on the phone.
 * Message stores, folders and messages are folders and files under one folder: each store is a
 * folder (stores in name order, named by their folder), each mail folder a folder inside it, the
 * receive folder is "Inbox", and each message is a file of "Name: value" header lines (From,
 * Subject, Date, and "Status: R" once read), a blank line, then the body. The folder is
 * stubs/MAPIdotnet/Stores of the checkout that holds the running program.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MAPIdotnet
{
    [Flags]
    public enum EMessageFlags
    {
        MSGFLAG_READ = 1
    }

    public interface IMAPIProp : IDisposable
    {
        string DisplayName { get; }
    }

    public interface IMAPIMsgStoreID
    {
        IMAPIMsgStore OpenMsgStore();
    }

    public interface IMAPIMsgStore : IMAPIProp
    {
        IMAPIMsgStoreID StoreID { get; }
        IMAPIFolderID RootFolder { get; }
        IMAPIFolderID ReceiveFolder { get; }
    }

    public interface IMAPIFolderID
    {
        IMAPIFolder OpenFolder();
    }

    public interface IMAPIFolder : IMAPIProp
    {
        int NumSubFolders { get; }
        int NumSubItems { get; }
        IMAPIFolderID[] GetSubFolders( int maxNum );

        /// <summary>
        /// Returns up to maxNum messages that follow the ones returned before.
        /// </summary>
        IMAPIMessage[] GetNextMessages( int maxNum );
    }

    public interface IMAPIMessage
    {
        string Sender { get; }
        string Subject { get; }
        string Body { get; }
        DateTime LocalDeliveryTime { get; }
        EMessageFlags Flags { get; }
        int Size { get; }
    }

    public class MAPI : IDisposable
    {
        private readonly IMAPIMsgStore[] stores;

        /// <summary>
        /// Opens a session on the store folder.
        /// </summary>
        public MAPI()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while ( dir != null && !Directory.Exists( Path.Combine( dir, "stubs" ) ) )
                dir = Path.GetDirectoryName( dir.TrimEnd( Path.DirectorySeparatorChar ) );
            string folder = Path.Combine( Path.Combine( Path.Combine( dir ?? ".", "stubs" ), "MAPIdotnet" ), "Stores" );
            string[] dirs = Sorted( Directory.GetDirectories( folder ) );
            stores = new IMAPIMsgStore[ dirs.Length ];
            for ( int i = 0; i < dirs.Length; i++ )
                stores[ i ] = new FileStore( dirs[ i ] );
        }

        public IMAPIMsgStore[] MessageStores
        {
            get { return stores; }
        }

        internal static string[] Sorted( string[] paths )
        {
            Array.Sort( paths, StringComparer.Ordinal );
            return paths;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A store folder; it is its own id, which opens it again.
    /// </summary>
    internal class FileStore : IMAPIMsgStore, IMAPIMsgStoreID
    {
        private readonly string path;

        public FileStore( string path )
        {
            this.path = path;
        }

        public string DisplayName { get { return Path.GetFileName( path ); } }
        public IMAPIMsgStoreID StoreID { get { return this; } }
        public IMAPIFolderID RootFolder { get { return new FileFolder( path ); } }
        public IMAPIFolderID ReceiveFolder { get { return new FileFolder( Path.Combine( path, "Inbox" ) ); } }

        public IMAPIMsgStore OpenMsgStore()
        {
            return new FileStore( path );
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A mail folder; it is its own id, which opens it again with its message cursor at the start.
    /// </summary>
    internal class FileFolder : IMAPIFolder, IMAPIFolderID
    {
        private readonly string path;
        private int next;

        public FileFolder( string path )
        {
            this.path = path;
        }

        public string DisplayName { get { return Path.GetFileName( path ); } }
        public int NumSubFolders { get { return Directory.GetDirectories( path ).Length; } }
        public int NumSubItems { get { return Directory.GetFiles( path ).Length; } }

        public IMAPIFolder OpenFolder()
        {
            return new FileFolder( path );
        }

        public IMAPIFolderID[] GetSubFolders( int maxNum )
        {
            string[] dirs = MAPI.Sorted( Directory.GetDirectories( path ) );
            IMAPIFolderID[] result = new IMAPIFolderID[ Math.Min( maxNum, dirs.Length ) ];
            for ( int i = 0; i < result.Length; i++ )
                result[ i ] = new FileFolder( dirs[ i ] );
            return result;
        }

        public IMAPIMessage[] GetNextMessages( int maxNum )
        {
            string[] files = MAPI.Sorted( Directory.GetFiles( path ) );
            List<IMAPIMessage> result = new List<IMAPIMessage>();
            for ( ; next < files.Length && result.Count < maxNum; next++ )
                result.Add( new FileMessage( files[ next ] ) );
            return result.ToArray();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A message file: its headers are read at once, its body when asked for; a file without a
    /// body can't be read.
    /// </summary>
    internal class FileMessage : IMAPIMessage
    {
        private readonly string file;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public FileMessage( string file )
        {
            this.file = file;
            foreach ( string line in File.ReadAllLines( file ) )
            {
                int i = line.IndexOf( ':' );
                if ( line.Length == 0 )
                    break;
                if ( i > 0 )
                    headers[ line.Substring( 0, i ) ] = line.Substring( i + 1 ).Trim();
            }
        }

        private string Header( string name )
        {
            string value;
            return headers.TryGetValue( name, out value ) ? value : null;
        }

        public string Sender { get { return Header( "From" ); } }
        public string Subject { get { return Header( "Subject" ) ?? string.Empty; } }
        public int Size { get { return (int)new FileInfo( file ).Length; } }

        public DateTime LocalDeliveryTime
        {
            get { return DateTime.Parse( Header( "Date" ), CultureInfo.InvariantCulture ); }
        }

        public EMessageFlags Flags
        {
            get { return Header( "Status" ) == "R" ? EMessageFlags.MSGFLAG_READ : 0; }
        }

        public string Body
        {
            get
            {
                string text = File.ReadAllText( file ).Replace( "\r\n", "\n" );
                int i = text.IndexOf( "\n\n" );
                if ( i < 0 )
                    throw new IOException( "The message has no body." );
                return text.Substring( i + 2 );
            }
        }
    }
}
