/*
 * Starts the application by running an Fenberel form as the main window until it closes.
 */
namespace FileExplorer {
    using System;
    using System.Windows.Forms;

    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main() {
            Application.Run(new Fenberel());
        }
    }
}
