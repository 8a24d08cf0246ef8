using System.Drawing;
using System.Resources;

namespace MaskEditor.Properties {
    internal class Resources {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceManager == null) {
                    resourceManager = new ResourceManager("MaskEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static Bitmap brush64 {
            get { return (Bitmap)ResourceManager.GetObject("brush64"); }
        }

        internal static Bitmap cbrush64 {
            get { return (Bitmap)ResourceManager.GetObject("cbrush64"); }
        }
    }
}
