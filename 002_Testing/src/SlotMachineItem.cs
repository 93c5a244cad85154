/*
 * Recycles text items through one static stack shared by every instance. GetItem pops a pooled
 * item or creates a new one, Release pushes the item back once base cleanup is done, and
 * DisposeItems disposes every pooled item and then empties the pool.
 */
using System.Collections.Generic;
using Bridezo;
using Bridezo.Controls;
using Bridezo.UI;

namespace Testing
{
    public class SlotMachineItem : TextItem
    {
        static Stack<SlotMachineItem> items=new Stack<SlotMachineItem>();

        public static void DisposeItems()
        {
            foreach (var item in items)
                item.Dispose();
            items.Clear();
        }
        
        public static SlotMachineItem GetItem()
        {
            // An empty pool falls through to a fresh instance.
            if (items.Count>0)
                return items.Pop();

            return new SlotMachineItem();
        }

        protected static void ReleaseItem(SlotMachineItem item)
        {
            items.Push(item);
        }

        public SlotMachineItem()
        {
        }

        protected override void Release()
        {
            base.Release();
            // Runs after the base release, so the item only enters the pool once its own cleanup
            // has run.
            ReleaseItem(this);
        }
    }
}
