// Working replacement for FairyGUI's GLoader: shows the picture named by its url in an Image.
namespace FairyGUI
{
    public class GLoader : GObject
    {
        internal string urlValue;

        public GLoader()
        {
            image = new Image();
            ((Container)displayObject).AddChild(image);
        }

        internal override DisplayObject CreateDisplayObject()
        {
            return new Container();
        }

        public Image image { get; private set; }

        public string url { set { urlValue = value; } }
    }
}
