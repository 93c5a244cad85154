/*
 * A name/value tile for date pickers that shows a PickerData entry and is recycled through a
 * static pool. GetItem reuses a released item or makes a new one, Release returns it, and
 * DisposeItems disposes and empties the pool.
 */
using System.Collections.Generic;
using System.Drawing;

using Bridezo.Controls;
using Bridezo.OpenGL;
using Bridezo.Shapes;
using Bridezo.Windows;
using Passwords.Biz;
using Passwords.Utils;
using Passwords.Models;

namespace Passwords.Controls
{
	public class DatePickerItem : NameValueItem
	{
		public DatePickerItem()
		{
			Alignment = Alignment.Center;
			Padding = ItemPadding;

			AutoHeight = false;

			ValueFont = FontCache.BigBoldFont;

			Background = PhoneColors.Transparent;
			Margin = new Margin(4);
			NameColor = PhoneColors.MediumLight;
			Chrome = new BorderShape()
			{
				BorderSize = 2,
				Color = PhoneColors.Medium
			};
		}

		/// <summary>
		/// Declared new, so it works on this class's stack of pooled items, not on the base
		/// class's.
		/// </summary>
		public static new void DisposeItems()
		{
			foreach (var item in items)
			{
				item.Dispose();
			}
			items.Clear();
		}

		public static DatePickerItem GetItem()
		{
			if (items.Count > 0)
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

		protected override void OnDataChanged()
		{
			base.OnDataChanged();

			// Anything that is not PickerData, including null, falls back to PickerData.Empty.
			var data = DataValue as PickerData;
			data = data ?? PickerData.Empty;
			Name = data.Name;
			Value = data.Value;
		}

		static readonly Margin ItemPadding = new Margin(10, 5, 10, 5);
		private static Stack<DatePickerItem> items = new Stack<DatePickerItem>();
	}
}
