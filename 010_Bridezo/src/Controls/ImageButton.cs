using Bridezo.Controls.Base;
using Bridezo.Shapes;
namespace Bridezo.Controls {
    public class ImageButton : ButtonBase {
        protected override Bridezo.Shapes.Shape CreateDefaultBackground() {
            return null;
        }
        
        public override bool CanFocus {
            get { return false; }
        }
    }
}
