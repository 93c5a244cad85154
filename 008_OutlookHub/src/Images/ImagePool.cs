/*
 * Loads every app image once from embedded resources as shared static textures that controls
 * reference directly. Resource names must match the embedded manifest names exactly, or loading
 * fails when the class is initialized.
 */
using Bridezo.OpenGL;
using Bridezo.OpenGL.Native;

namespace OutlookHub.Images
{
    public static class ImagePool
    {
        /// <summary>
        /// This is the fallback picture for contacts without a photo. Unlike every other texture
        /// here, it is loaded with the last argument false.
        /// </summary>
        public static readonly Texture Contact = Texture.FromResource("OutlookHub.Images.Contact.png", TextureFormat.Color888Alpha, false);
        public static readonly Texture Folder = Texture.FromResource("OutlookHub.Images.folder.png", TextureFormat.Color888Alpha, true);
        public static readonly Texture Sync = Texture.FromResource("OutlookHub.Images.sync.png", TextureFormat.Color888Alpha, true);

        public static readonly Texture Phone = Texture.FromResource("OutlookHub.Images.HomePhone.png", TextureFormat.Color888Alpha, true);
        public static readonly Texture Address = Texture.FromResource("OutlookHub.Images.Home.png", TextureFormat.Color888Alpha, true);
        public static readonly Texture Mobile = Texture.FromResource("OutlookHub.Images.MobilePhone.png", TextureFormat.Color888Alpha, true);
        public static readonly Texture EMail = Texture.FromResource("OutlookHub.Images.Mail.png", TextureFormat.Color888Alpha, true);
        public static readonly Texture Web = Texture.FromResource("OutlookHub.Images.Web.png", TextureFormat.Color888Alpha, true);

        /// <summary>
        /// These are shared instances used across controls, so no consumer should dispose them the
        /// way ContactTitleItem disposes its own texture.
        /// </summary>
        public static readonly Texture SortOrder = Texture.FromResource("OutlookHub.Images.SortOrder.png", TextureFormat.Color888Alpha, true);

        public static readonly Texture Office = Texture.FromResource("OutlookHub.Images.Office.png", TextureFormat.Color888Alpha, true);
        public static readonly Texture Clip = Texture.FromResource("OutlookHub.Images.Clip.png", TextureFormat.Color888Alpha, true);
    }
}
