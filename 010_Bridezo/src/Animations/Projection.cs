/*
 * Attaches a scale, a rotation and a translation to a control's Transformation as soon as a
 * Projection is created for that control. The fields are readonly, so these same three instances
 * stay hooked into the control, and callers change their properties rather than replacing them.
 */
using Bridezo.Controls;

namespace Bridezo.Animations
{
    /// <summary>
    /// Represents the three dimensional projection of a three dimensional visual element into two dimensions.
    /// </summary>
    public class Projection
    {
        /// <summary>
        /// Gets the scaling transform.
        /// </summary>
        /// <value>The scaling transform.</value>
        public readonly ScaleTransform Scale = new ScaleTransform();
        /// <summary>
        /// Gets the rotation transform.
        /// </summary>
        /// <value>The rotation transform.</value>
        public readonly RotateTransform Rotate = new RotateTransform();
        /// <summary>
        /// Gets the translating transform.
        /// </summary>
        /// <value>The translating transform.</value>
        public readonly TranslateTransform Translate = new TranslateTransform();
        /// <summary>
        /// Initializes a new instance of the <see cref="Projection"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        internal Projection(Control control)
        {
            // Combined into the control's existing Transformation with its | operator, in scale,
            // rotate, translate order.
            control.Transformation |= Scale;
            control.Transformation |= Rotate;
            control.Transformation |= Translate;
        }
    }
}
