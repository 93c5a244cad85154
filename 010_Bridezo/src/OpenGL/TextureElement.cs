using System.Drawing;
using System.IO;

namespace Bridezo.OpenGL
{
    /// <summary>
    /// A texture with the size it is drawn at; a Texture converts to one of its own size, and
    /// back.
    /// </summary>
    public class TextureElement
    {
        public Texture Texture { get; set; }
        public Size Size { get; set; }

        public void LoadFromStream( Stream stream )
        {
            Texture = Texture.FromStream( stream );
            if ( Size.IsEmpty )
                Size = Texture.Size;
        }

        public static implicit operator TextureElement( Texture texture )
        {
            return texture == null ? null : new TextureElement() { Texture = texture, Size = texture.Size };
        }

        public static implicit operator Texture( TextureElement element )
        {
            return element == null ? null : element.Texture;
        }
    }
}
