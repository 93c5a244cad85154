/*
 * A name/value cell for date pickers that is pooled rather than created each time. GetItem takes
 * an instance from a shared static stack, or constructs one when the stack is empty. Release
 * pushes the instance back onto the stack after the base release runs, and DisposeItems disposes
 * everything in the stack and empties it. When its data changes, the cell copies Name and Value
 * from the bound PickerData.
 */
using System.Collections.Generic;

using Bridezo;
using Bridezo.Controls;
  using Bridezo.OpenGL;
  using Bridezo.Shapes;
  using Bridezo.Windows;

using SysColor = System.Drawing.Color;

using Passwords.Models;

namespace Testing.Controls
{
    public class DatePickerItem : NameValueItem
    {
    	static readonly Margin ItemPadding = new Margin(10, 5, 10, 5);

        public DatePickerItem()
        {
            Alignment = Bridezo.OpenGL.Alignment.Center;
            Padding = ItemPadding;
            AutoHeight = false;
            ValueFont = FontPool.ItemFont;
            Background = PhoneColors.Transparent;
            Margin = new Margin(4);
            NameColor = PhoneColors.MediumLight;
            Chrome = new BorderShape { BorderSize = 2, Color = PhoneColors.Medium };
        }
        
        #region Const/Dest
        /// <summary>
        /// Static, so pooled items outlive any single picker or page until DisposeItems is called.
        /// </summary>
        static Stack<DatePickerItem> items = new Stack<DatePickerItem>();
        public static void DisposeItems()
        {
            foreach (DatePickerItem item in items)
            {
                item.Dispose();
            }
            items.Clear();
        }
        public static DatePickerItem GetItem()
        {
            if(items.Count>0)
            {
                return items.Pop();
            }
            return new DatePickerItem();
        }
        protected static void ReleaseItem(DatePickerItem item)
        {
            items.Push(item);
        }
        protected override void Release()
        {
            base.Release();
            ReleaseItem(this);
        }
        #endregion
        protected override void OnDataChanged()
        {
            base.OnDataChanged();
            PickerData data = DataValue as PickerData;
            // A null value, or one that is not PickerData, falls back to Empty, so Name and Value
            // are always assigned.
            data = data ?? PickerData.Empty;
            Name  = data.Name;
            Value = data.Value;
        }
    }
}
