/*
 * Keeps one MAPI session, created lazily, and caches the store list, the selected store and
 * folder, and the folder list, each filled on first read. Setting CurrentStore clears the folder,
 * and setting CurrentFolder clears the folder list, so later reads load again from the new
 * selection. MailMessages wraps the current folder and passes it to GetFolderMessages; both catch
 * read failures, show a dialog and return null. DisposeInstance ends the session, and the next
 * Instance read builds a new one.
 */
using System;
using System.Linq;
using MAPIdotnet;
using Bridezo.Controls.Forms;

namespace OutlookHub.Models
{
	public class EMailContext : IDisposable
	{
		private IMAPIMsgStoreID storeId;
		private IMAPIFolderID folderId;
		System.Collections.Generic.List<Folder> folders;
		private MAPIdotnet.MAPI mapi;
		private System.Collections.Generic.IEnumerable<Store> stores;

		static EMailContext instance;
        /// <summary>
        ///		Gets the current instance of the mail dependency.
        /// </summary>
		public static EMailContext Instance
        {
            get 
			{
                if (instance == null)
                {
					// The private constructor opens the MAPI session here, on the first read after
					// start or after DisposeInstance.
					instance = new EMailContext();
                }
                return instance;
            }
        }
        /// <summary>
        ///		Disposes / sets to null the current instance of the mail dependency.
        /// </summary>
        public static void DisposeInstance()
        {
			if (instance != null) { instance.Dispose(); }
			instance = null;
        }

        /// <summary>
        ///		Creates an instance of EMailContext
        /// </summary>
		private EMailContext()
		{
            mapi = new MAPI();
		}
		/// <summary>
		///		Disposes of this instance.
		/// </summary>
		public void Dispose()
		{
			if (mapi != null) { mapi.Dispose(); }
			mapi = null;
			// These setters only clear cached fields and never touch mapi, so they still run after
			// it is null.
			CurrentFolder = null;
			CurrentStore = null;
			stores = null;
			folders = null;
		}
		/// <summary>
		///		Gets the total number of message stores.
		/// </summary>
		public int StoreCount
		{
			// Reads the session's array on each call and does not use the cached Stores array.
			get { return mapi.MessageStores.Length; }
		}
		/// <summary>
		///		Gets an enumeration of message stores
		/// </summary>
		public System.Collections.Generic.IEnumerable<Store> Stores
		{
			get {
				if (stores == null) {
					// ToArray takes the stores once, so later reads return this same array until
					// Dispose.
					stores = mapi.MessageStores.Select(s => new Store(s)).ToArray();
				}
				return stores; 
			}
		}
		/// <summary>
		///		Gets the id of the currently selected store.
        ///		If no store has been set, the store at index 1 will be chosen and returned.
		/// </summary>
		public IMAPIMsgStoreID CurrentStore
		{
			get {
				if (storeId == null) {
					// Index 1 is the second store, so this throws when the session has fewer than
					// two stores.
					storeId = mapi.MessageStores[1].StoreID;
				}
				return storeId; 
			}
			set { 
				storeId = value;
				// Clearing the folder makes the next CurrentFolder read use the new store's
				// receive folder, and it also empties the folder list.
				CurrentFolder = null;
			}
		}
		/// <summary>
		///		Gets the id of the currently selected folder.
		///		If no folder has been set, the default folder will be chosen for the given message store and returned.
		/// </summary>
		public IMAPIFolderID CurrentFolder
		{
			get
			{
				if (folderId == null)
				{
					// The store stays open only long enough to read its receive folder id.
					using (var msgStore = CurrentStore.OpenMsgStore())
					{
						folderId = msgStore.ReceiveFolder;
					}
				}
				return folderId;
			}
			set { 
				folders = null;
				folderId = value; 
			}
		}
		/// <summary>
		///		Gets an enumeration of folders contained by the currently opened message store.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Folder> Folders
		{
			get { 
				if (folders == null)
				{
					using (var store = CurrentStore.OpenMsgStore()) 
					using (var rootFolder = store.RootFolder.OpenFolder())
					{
						// Asks for exactly NumSubFolders ids, so only the root's direct children
						// are listed.
						var ids = rootFolder.GetSubFolders(rootFolder.NumSubFolders);
						folders = ids.Select(x => new Folder(x)).ToList();
					}
				}
				return folders; 
			}
		}
		/// <summary>
		///		Gets the mail messages in the currently selected message store, and the currently selected folder.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Message> MailMessages
		{
			get {
				try 
				{
					// Reading CurrentFolder may open the store, so a failure there is also caught
					// below.
					return GetFolderMessages(new Folder(CurrentFolder));
				}
				catch (Exception ex) {
                    MessageDialog.Show("ERROR", "Could not get mail messages.\n"+ex.ToString());
					return null;
				}
			}
		}
		/// <summary>
		///		Gets an enumeration of the messages contained by the given folder.
		/// </summary>
		/// <param name="folder">Folder.</param>
		public System.Collections.Generic.IEnumerable<Message> GetFolderMessages(Folder folder)
		{
			try
            {
				// Select builds each Message only when the caller enumerates the result; only the
				// GetNextMessages call runs inside this try.
				return folder.GetNextMessages().Select(x => new Message(x));
			}
			catch (Exception ex) {
				MessageDialog.Show("ERROR", "Could not get folder messags.\n"+ex.ToString());
				return null;
			}
		}
	}
}
