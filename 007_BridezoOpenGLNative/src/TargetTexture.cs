/*
 * Lists OpenGL texture targets as uint values matching the native constants.
 */
using System.Windows.Forms;

namespace Bridezo.OpenGL.Native
{
	public enum TargetTexture : uint
	{
		/// <summary>
		/// Same value as OpenGL's GL_TEXTURE_2D.
		/// </summary>
		Texture2D = 0x0DE1
	}
}
