/*
 * Gets small icons for paths, a folder's or a file's, and formats byte counts for display. Icons
 * are cached by their index, so all paths that map to the same index get the same Icon instance.
 * Access to the cache is locked so that concurrent callers can share it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using Bridezo.OpenGL;

using System.Runtime.InteropServices;

namespace FileExplorer
{
    public static class FileIconUtil
    {
        #region External Calls

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct SHFILEINFO
        {
            public IntPtr	hIcon;
            public uint		iIcon;
            public uint		dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        [DllImport( "coredll.dll", EntryPoint = "SHGetFileInfo" )]
        static extern IntPtr SHGetFileInfo( string pszPath,
                                            uint dwFileAttributes,
                                            ref SHFILEINFO psfi,
                                            uint cbFileInfo,
                                            uint uFlags );

        [DllImport( "coredll.dll", EntryPoint = "DestroyIcon" )]
        static extern bool DestroyIcon( IntPtr hicon );
        #endregion

        private const uint SHGFI_ICON = 0x000000100;     // get icon
        private const uint SHGFI_LARGEICON = 0x000000000;    // get large icon
        private const uint SHGFI_SMALLICON = 0x000000001;

        /// <summary>
        /// Keyed by the icon index, not by path.
        /// </summary>
        private static Dictionary<uint, Icon> IconCache = new Dictionary<uint, Icon>();

        /// <summary>
        /// Gets the icon for the provided path
        /// </summary>
        /// <param name="path">Path to get icon for. Non-existant paths are OK</param>
        /// <returns>Icon for the provided path</returns>
        public static Icon GetIconFromPath( string path )
            {
            // This machine has no shell to ask, so a folder gets the folder icon and anything else
            // the file icon, both embedded in this assembly and keyed 1 and 0.
            uint index = Directory.Exists( path ) ? 1u : 0u;
            Icon icon;

            lock ( IconCache )
                {
                if ( IconCache.TryGetValue( index, out icon ) )
                    {
                    return icon;
                    }

                icon = new Icon( typeof( FileIconUtil ).Assembly.GetManifestResourceStream( index == 1 ? "FileExplorer.Images.Folder.ico" : "FileExplorer.Images.File.ico" ) );

                IconCache.Add( index, icon );
                }
            return icon;
            }

        public static string ToFileSize( this long size )
            {
            // Sizes up to 1000 bytes are shown as whole bytes, so 1000 gives "1000 B".
            if ( size <= 1000 )
                return string.Format( "{0} B", size );

            // Below 100000 bytes the size is shown in kB with two decimals: 1500 gives 1.50 kB.
            if ( size < 100000 )
                return string.Format( "{0:F} kB", size / 1000f );

            // From 100000 bytes upward the size is shown in MB: 250000 gives 0.25 MB.
            return string.Format( "{0:F} MB", size / 1000000f );
            }
        }
}
