/*
 * Runs the panorama app titled "Outlook" on an MTA thread, then releases the shared e-mail context
 * once the app exits.
 */
using System;
using System.Windows.Forms;
using Bridezo;
using OutlookHub.Pages;
using Bridezo.WinControls;
using Bridezo.Extensions;
using Bridezo.Controls;
using Microsoft.WindowsMobile.PocketOutlook;
using OutlookHub.Models;
using MAPIdotnet;

namespace OutlookHub
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            SMApplication.Run<OutlookPanorama>("Outlook");

            // This runs only after Run returns, so the context outlives every page.
            EMailContext.DisposeInstance();
        }
    }
}
