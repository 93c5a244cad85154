using System.Collections.Generic;
using Bridezo.Animations;

namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// Interface to support the transition effects.
    /// </summary>
    public interface IControlAnimation
    {
        /// <summary>
        /// Gets a value indicating whether this instance should be animated.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is animated; otherwise, <c>false</c>.
        /// </value>
        bool IsAnimated { get;  }

        /// <summary>
        /// Gets a list of transformations applied while animation.
        /// </summary>
        /// <value>The animation transformations.</value>
        IList<Transformation> AnimationTransformations { get;  }
    }
}
