/*
 * A list item that acts as a toggle: each tap flips IsSelected and marks the tap handled. The next
 * layout pass then swaps the image between an empty and a checked circle and positions the image
 * and title shapes.
 */
using System;

using Bridezo.Controls;
using Bridezo.Shapes;
using Bridezo.Images;
using Passwords.Images;


namespace Passwords.Controls {
    public class PickerItem : TitleDetailsImageItem {
        public PickerItem() {
            Image = SysImages.Circle;
        }

        protected override void OnLayout() {
            this.Image = this.IsSelected ? ImagePool.CircleCheck : SysImages.Circle;

            base.OnLayout();
        }

        protected override void LayoutShapes() {
            System.Drawing.Rectangle textRect = padding.LayoutChild(this.ClientBounds);

            this.detailsShape.Visible = false;

            // Centres the image vertically; for example, item height 40 and image height 20 give y
            // 10.
            int imageY = (this.Height - this.imageShape.Height) / 2;
            this.imageShape.Location = ScaledPoint(textRect.X, imageY);

            int imgWidth = this.Image != null ? this.imageShape.Width + padding.LeftZero : 0;
            int width = Math.Max(0, textRect.Width - imgWidth);

            // An empty title gets zero height, so its y is simply half the item height.
            int height = this.Title.Length > 0 ? this.titleShape.Font.CharHeight : 0;
            int y = (this.Height - height) / 2;
            this.titleShape.Bounds = ScaledRect(textRect.X + imgWidth, y, width, height);
        }

        protected override void OnTap(TapEventArgs e) {
            this.IsSelected = !this.IsSelected;
            e.Handled = true;
            base.OnTap(e);
        }
    }
}
