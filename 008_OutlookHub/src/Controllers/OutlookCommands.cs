using Bridezo.Windows;

namespace OutlookHub.Controllers
{
    /// <summary>
    /// The commands that the program's pages and items raise.
    /// </summary>
    public static class OutlookCommands
    {
        public static readonly Command DeleteContact = new Command();
        public static readonly Command DisableEMailItemSelectMode = new Command();
    }
}
