/*
 * Wraps a MAPI message store as its display name and ID, and reopens the underlying store from
 * that ID on demand.
 */
using MAPIdotnet;
using Bridezo.Windows;

namespace OutlookHub.Models
{
    public class Store
    {
        public string Name { get; private set; }
        public IMAPIMsgStoreID Id { get; private set; }

        public Store(IMAPIMsgStore store)
        {
            Id = store.StoreID;
            Name = store.DisplayName;
        }

        public IMAPIMsgStore MsgStore
        {
            // Each read opens the store again through its ID rather than returning a cached
            // object.
            get { return Id.OpenMsgStore(); }
        }
    }
}
