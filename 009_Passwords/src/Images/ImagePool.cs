/*
 * Loads ten textures from images embedded in the assembly and shares them as static read-only
 * fields, so every page uses the same instances. All ten are loaded together during static
 * initialization, no later than the first access to any of them.
 */
namespace Passwords.Images
{
	using Bridezo;
	using Bridezo.Drawing;
	using Bridezo.OpenGL;
	using Bridezo.Shapes;
	using Bridezo.Windows;

	using Passwords.Controllers;

	public static class ImagePool
	{
		/// <summary>
		/// Each string must match the embedded resource's manifest name: the default namespace,
		/// then the folder, then the file name.
		/// </summary>
		public static readonly Texture Plus		  	 = Texture.FromResource("Passwords.Images.plus.png");
		public static readonly Texture Lock		  	 = Texture.FromResource("Passwords.Images.Lock64.png");
		public static readonly Texture Save		  	 = Texture.FromResource("Passwords.Images.save.png");
		public static readonly Texture AddFave	  	 = Texture.FromResource("Passwords.Images.addFave.png");
		public static readonly Texture Fave		  	 = Texture.FromResource("Passwords.Images.fave.png");

		public static readonly Texture Features  	 = Texture.FromResource("Passwords.Images.features.png");
		public static readonly Texture FaveItem	  	 = Texture.FromResource("Passwords.Images.FaveItem.png");
		public static readonly Texture CategoryItem	 = Texture.FromResource("Passwords.Images.CategoryItem.png");
		public static readonly Texture CircleCheck	 = Texture.FromResource("Passwords.Images.CircleCheck.png");
		public static readonly Texture Item	  		 = Texture.FromResource("Passwords.Images.Item.png");
	}
}
