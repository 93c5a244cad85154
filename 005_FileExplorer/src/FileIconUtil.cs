/*
 * Gets small shell icons for paths through the device's SHGetFileInfo and formats byte counts for
 * display. Icons are cached by the shell's icon index, so all paths that map to the same index get
 * the same Icon instance. Access to the cache is locked so that concurrent callers can share it.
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
        /// Keyed by the icon index in SHFILEINFO.iIcon, not by path.
        /// </summary>
        private static Dictionary<uint, Icon> IconCache = new Dictionary<uint, Icon>();

        /// <summary>
        /// Gets the icon for the provided path
        /// </summary>
        /// <param name="path">Path to get icon for. Non-existant paths are OK</param>
        /// <returns>Icon for the provided path</returns>
        public static Icon GetIconFromPath( string path )
            {
            SHFILEINFO shfi = new SHFILEINFO();

            SHGetFileInfo( path,
                0,
                ref shfi,
                (uint)Marshal.SizeOf( shfi ),
                SHGFI_ICON | SHGFI_SMALLICON );

            // A zero icon handle means the shell gave no icon, and the caller gets null.
            if ( shfi.hIcon == IntPtr.Zero )
                {
                return null;
                }
            Icon icon;

            lock ( IconCache )
                {
                if ( IconCache.TryGetValue( shfi.iIcon, out icon ) )
                    {
                    return icon;
                    }

                icon = Icon.FromHandle( shfi.hIcon );
                DestroyIcon( shfi.hIcon );

                IconCache.Add( shfi.iIcon, icon );
                }
            return icon;
            }

        public static string ToFileSize( long size )
            {
            // Sizes up to 1000 bytes are shown as whole bytes, so 1000 gives "1000 B".
            if ( size <= 1000 )
                return string.Format( "{0} B", size );

            // Below 100000 bytes the size is shown in kB after adding 500 first: 1500 gives (1500
            // + 500) / 1000 = 2, printed with fixed-point decimals.
            if ( size < 100000 )
                return string.Format( "{0:F} kB", ( size + 500f ) / 1000f );

            // From 100000 bytes upward the size is shown in MB: 250000 gives (250000 + 500) /
            // 1000000 = 0.2505, formatted with the culture's default number of decimals.
            return string.Format( "{0:F} MB", ( size + 500f ) / 1000000f );
            }
        }
}
