/*
 * A list row that shows a number in a circular label beside a name. A static stack pools the
 * instances. GetItem pops a pooled item or creates one marked as pooled, and Release pushes marked
 * items back before the base release runs. DisposeItems disposes every pooled item and empties the
 * stack. Items built with the public constructor are unmarked and are not pushed back on Release.
 */
namespace Passwords.Controls
{
    using System;
    using System.Collections.Generic;
    using Passwords.Biz;
using Bridezo.Controls;
using Bridezo.Images;
using Bridezo;
using Bridezo.OpenGL;
using System.Drawing;
using Passwords.Utils;
using Bridezo.Windows;
    

    public class IndexItem : ContainerItem
    {
       /// <summary>
       /// True only for items that GetItem creates; it decides whether Release returns the item to
       /// the pool.
       /// </summary>
       bool fromStack;

        public static void DisposeItems()
        {
            foreach (var i in items)
            {
                i.Dispose();    
            }

            items.Clear();
        }

        public static IndexItem GetItem()
        {
            if (items.Count > 0)
            {
                return items.Pop();
            }

            return new IndexItem { fromStack = true };
        }

        protected static void ReleaseItem(IndexItem item)
        {
            items.Push(item);
        }

        private static Stack<IndexItem> items = new Stack<IndexItem>();

        private Label indexLabel;
        private Label nameLabel;
        private int index;

        public IndexItem()
        {
            this.AutoHeight = false;
            // Height is fixed at 80 so the 72x72 index circle fits inside the row.
            this.Height = 80;

            Panel p = new Panel()
            {
                Margin = Margin.Zero
            };

            indexLabel = new Label()
            {
                Size = new Size(72, 72),
                Margin = new Margin() { VerticalCentered = true, Left = 4 },
                Alignment = Alignment.Center,
                LineAlignment = Alignment.Center,
                Chrome = SysImages.Circle,
                Font = FontCache.IndexFont,
                Opacity=240
            };

            nameLabel = new Label()
            {
                Margin = new Margin(84, 4, 20, 4),
                Alignment = Alignment.Left,
                LineAlignment = Alignment.Center,
                Font = FontCache.BigRegularFont,
            };

            p.Controls.Add(indexLabel,nameLabel);

            this.Control = p;

            TextColor = PhoneColors.Light;
        }

        public Bridezo.OpenGL.FontSprite Font
        {
            get { return nameLabel.Font; }
            set { nameLabel.Font = value; }
        }

        public int Index
        {
            get { return index; }
            // Setting Index also rewrites the circle's text; for example, 7 shows "7".
            set { index = value; indexLabel.Text = index.ToString(); }
        }

        public string Name
        {
            get { return nameLabel.Text; }
            set { nameLabel.Text = value; }
        }

        protected override void Release()
        {
            if (fromStack)
            {
                items.Push(this);
            }

            base.Release();
        }
    }
}
