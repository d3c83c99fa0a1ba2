// Stand-in for Growl.CoreLibrary (not served by any registry here): an icon or other resource handed to Growl.
using System.Drawing;

namespace Growl.CoreLibrary
{
    /// <summary>
    /// A resource (here: an image) attached to an application or a notification type. The project
    /// assigns System.Drawing images, which convert implicitly.
    /// </summary>
    public class Resource
    {
        public Resource(Image image)
        {
            Image = image;
        }

        public Image Image { get; }

        public static implicit operator Resource(Image image)
        {
            return image == null ? null : new Resource(image);
        }
    }
}
