/*
 * Starts the application by running the Explorer form in the Windows Forms message loop on an MTA
 * thread.
 */
using System;
using System.Windows.Forms;

using Bridezo.Controls;

namespace FileExplorer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            System.Windows.Forms.Application.Run( new Explorer() );
        }
    }
}
