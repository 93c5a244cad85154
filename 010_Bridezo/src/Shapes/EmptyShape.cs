/*
 * Hands out one lazily created shared shape that is hidden and draws nothing, for places that need
 * a shape.
 */
using Bridezo.Core;

namespace Bridezo.Shapes
{
    public class EmptyShape: Shape
    {
        private static Shape instance;

        public static Shape Instance
        {
            get {
                // Created on first access and reused afterwards, since the private constructor
                // blocks other instances.
                if(instance == null)
                {
                    instance = new EmptyShape();
                }
                return instance;
            }
        }

        private EmptyShape()
        {
            Visible = false;
        }

        public override void Render(Renderer renderer)
        {

        }
    }
}
