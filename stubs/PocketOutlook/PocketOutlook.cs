/*
 * Stand-in for Windows Mobile's Pocket Outlook (Microsoft.WindowsMobile.PocketOutlook), which
 * exists only on the phone. Contacts are files in one folder: NAME.txt holds a contact's fields,
 * one "Field=value" line each, and NAME.png, when there, its picture. The folder is the
 * environment variable POCKETOUTLOOK_CONTACTS, else stubs/PocketOutlook/Contacts of the checkout
 * that holds the running program. A session reads every contact at once, so their fields stay
 * readable after it is disposed; Contact.Delete removes the contact's files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession : IDisposable
    {
        private ContactFolder contacts;

        /// <summary>
        /// Gets the contacts, read from the contact folder on first use.
        /// </summary>
        public ContactFolder Contacts
        {
            get
            {
                if ( contacts == null )
                    contacts = new ContactFolder( FindFolder() );
                return contacts;
            }
        }

        private static string FindFolder()
        {
            string folder = Environment.GetEnvironmentVariable( "POCKETOUTLOOK_CONTACTS" );
            if ( !string.IsNullOrEmpty( folder ) )
                return folder;
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while ( dir != null && !Directory.Exists( Path.Combine( dir, "stubs" ) ) )
                dir = Path.GetDirectoryName( dir.TrimEnd( Path.DirectorySeparatorChar ) );
            return Path.Combine( Path.Combine( Path.Combine( dir ?? ".", "stubs" ), "PocketOutlook" ), "Contacts" );
        }

        public void Dispose()
        {
        }
    }

    public class ContactFolder
    {
        private readonly List<Contact> items = new List<Contact>();

        internal ContactFolder( string folder )
        {
            string[] files = Directory.GetFiles( folder, "*.txt" );
            Array.Sort( files, StringComparer.Ordinal );
            foreach ( string file in files )
                items.Add( new Contact( file ) );
        }

        public IEnumerable<Contact> Items
        {
            get { return items; }
        }
    }

    public class Contact
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        private readonly string file;
        private readonly Image picture;

        internal Contact( string file )
        {
            this.file = file;
            foreach ( string line in File.ReadAllLines( file ) )
            {
                int i = line.IndexOf( '=' );
                if ( i > 0 )
                    fields[ line.Substring( 0, i ) ] = line.Substring( i + 1 );
            }
            string png = Path.ChangeExtension( file, ".png" );
            if ( File.Exists( png ) )
                picture = new Bitmap( new MemoryStream( File.ReadAllBytes( png ) ) );
        }

        private string this[ string name ]
        {
            get
            {
                string value;
                return fields.TryGetValue( name, out value ) ? value : string.Empty;
            }
        }

        public string FileAs { get { return this[ "FileAs" ]; } }
        public string CompanyName { get { return this[ "CompanyName" ]; } }
        public string JobTitle { get { return this[ "JobTitle" ]; } }
        public string Email1Address { get { return this[ "Email1Address" ]; } }
        public string HomeAddressStreet { get { return this[ "HomeAddressStreet" ]; } }
        public string HomeAddressCity { get { return this[ "HomeAddressCity" ]; } }
        public string HomeAddressPostalCode { get { return this[ "HomeAddressPostalCode" ]; } }
        public string HomeTelephoneNumber { get { return this[ "HomeTelephoneNumber" ]; } }
        public string MobileTelephoneNumber { get { return this[ "MobileTelephoneNumber" ]; } }
        public string BusinessTelephoneNumber { get { return this[ "BusinessTelephoneNumber" ]; } }
        public string WebPage { get { return this[ "WebPage" ]; } }

        /// <summary>
        /// Gets the contact's picture, or null when it has none.
        /// </summary>
        public Image Picture { get { return picture; } }

        /// <summary>
        /// Deletes the contact from the store.
        /// </summary>
        public void Delete()
        {
            File.Delete( file );
            File.Delete( Path.ChangeExtension( file, ".png" ) );
        }
    }
}
