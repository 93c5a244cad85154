/*
 * The sections of a Hub. A section fills the hub's client area unless its margin says otherwise;
 * the collection tells the hub of every section added or removed, and of a clear before it
 * happens.
 */
using System.Collections.ObjectModel;

namespace Bridezo.Controls.Panoramic
{
    public interface INotifyHubSectionChanged
    {
        void SectionAdded( HubSection section );
        void SectionRemoved( HubSection section );
        void CollectionCleared();
    }

    public class HubSection : CompositeControlBase
    {
        public HubSection()
        {
            Margin = Margin.Zero;
        }
    }

    public class HubSectionCollection : Collection<HubSection>
    {
        private readonly INotifyHubSectionChanged owner;

        public HubSectionCollection( INotifyHubSectionChanged owner )
        {
            this.owner = owner;
        }

        protected override void InsertItem( int index, HubSection item )
        {
            base.InsertItem( index, item );
            owner.SectionAdded( item );
        }

        protected override void RemoveItem( int index )
        {
            HubSection section = this[ index ];
            base.RemoveItem( index );
            owner.SectionRemoved( section );
        }

        protected override void ClearItems()
        {
            owner.CollectionCleared();
            base.ClearItems();
        }
    }
}
