/*
 * A borderless 320 by 450 list entry that shows one label, centered and drawn at twice normal
 * scale. Text reads and writes that label directly.
 */
using System;
using Bridezo;
using Bridezo.Controls;
using Bridezo.OpenGL;
using Debug = Bridezo.Debug;

namespace FileExplorer
{
	public class WaitItem : ListViewItem
	{
		public const int ItemHeight = 450;
		Label label;

		public WaitItem()
		{
			label = new Label { Alignment = Alignment.CenterCenter, LineAlignment = Alignment.CenterCenter };
			Controls.Add(label);
			Size = ScaledSize(320, ItemHeight);
			ShowBorderLine = false;
			label.ScaleFactor = 2f;
		}

		public string Text
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		protected override void OnLayout()
		{
			System.Drawing.Size s = label.TextSize;

			int width = Math.Min(Width - 10, s.Width);

			// The label fills the whole client area, so its centered alignment alone positions the
			// text.
			label.Bounds = ClientBounds;

			base.OnLayout();
		}
	}
}
