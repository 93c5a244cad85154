using System.Collections.Generic;
using MAPIdotnet;

namespace OutlookHub.Models
{
    /// <summary>
    /// A mail folder, by its MAPI id.
    /// </summary>
    public class Folder
    {
        private readonly IMAPIFolderID id;

        public Folder(IMAPIFolderID id)
        {
            this.id = id;
        }

        /// <summary>
        /// Opens the folder and returns all of its messages.
        /// </summary>
        public IEnumerable<IMAPIMessage> GetNextMessages()
        {
            using (IMAPIFolder folder = id.OpenFolder())
            {
                return folder.GetNextMessages(folder.NumSubItems);
            }
        }
    }
}
