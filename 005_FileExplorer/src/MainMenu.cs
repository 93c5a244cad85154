/*
 * The start menu: the entries of the programs on a dark list. A tap on an entry opens its lens
 * under it, and a tap on the lens starts the program; "My Device" is the file explorer, opened
 * once and shown again each time.
 */
using System;
using System.Drawing;
using Bridezo.Controls;
using Bridezo.Controls.Base;
using Bridezo.Controls.Interfaces;

namespace FileExplorer
{
    public class MainMenu : Window
    {
        private ExplorerWindow explorer;

        public MainMenu()
        {
            Color = Color.Black;
            ListViewBase list = new ListViewBase() { Margin = new Margin( 0 ) };
            StartMenuItem device = new StartMenuItem( "My Device", "Browse the folders and files of this device" );
            ( (ListViewItem)( (ILensItem)device ).LensItem ).Click += OnDeviceClick;
            list.Items.Add( device );
            Controls.Add( list );
        }

        private void OnDeviceClick( object sender, EventArgs e )
        {
            if ( explorer == null )
                explorer = new ExplorerWindow();
            explorer.Show();
        }
    }
}
