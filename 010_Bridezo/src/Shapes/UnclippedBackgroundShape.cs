/*
 * Renders a background shape with the OpenGL scissor test switched off, so the shape draws outside
 * the current clip box, and switches the test on again afterwards.
 */
using System.Drawing.Drawing2D;

using Bridezo.Utils;
using Bridezo.OpenGL.Native;
using Bridezo.Core;
using Bridezo.OpenGL;

namespace Bridezo.Shapes
{
	public class UnclippedBackgroundShape : BackgroundShape
	{
		//Render System Specific
		public override void Render( Bridezo.Core.Renderer renderer )
		{
			gl.Disable( Capability.ScissorTest );
			base.Render( renderer );
			gl.Enable( Capability.ScissorTest );
		}
	}
}
