/*
 * Fills a tree view with the sorted folders and files of one directory, with the folders first and
 * each group under its own header.
 */
using System;
using System.IO;
using Bridezo.Controls;
using System.Drawing.Text;
using Bridezo.OpenGL;
using Bridezo.Visuals;
using Bridezo.Controls.Classes;
using Bridezo.Controls.Base;

namespace FileExplorer
{
    public static class FileUtil
        {
        public static void Populate(TreeView treeView, string path)
            {
            string[] directories = Directory.GetDirectories( path );
            string[] files = Directory.GetFiles( path );
            Array.Sort( directories );
            Array.Sort( files );
            Populate( treeView, directories, files );
            }

        /// <summary>
        /// Fills the tree view with the folders and files in the order given.
        /// </summary>
        public static void Populate(TreeView treeView, string[] directories, string[] files)
            {
            // BeginInit and EndInit enclose the clear and all the additions. A header is added
            // only for a non-empty group, so an empty directory leaves the view with no items.
            treeView.BeginInit();
            treeView.Items.Clear();

            if ( directories.Length > 0 )
                {
                treeView.Items.Add( new ItemHeader() { Text = "Folders" } );
                }
            foreach ( string directory in directories )
                treeView.Items.Add( new FileItem( directory, true ) );

            if ( files.Length > 0 )
                {
                treeView.Items.Add( new ItemHeader() { Text = "Files" } );
                }
            foreach ( string file in files )
                treeView.Items.Add( new FileItem( file, false ) );

            treeView.EndInit();
            }
        }
}
