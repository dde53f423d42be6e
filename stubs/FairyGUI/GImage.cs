// Working replacement for FairyGUI's GImage: a picture with a fill amount.
namespace FairyGUI
{
    public class GImage : GObject
    {
        internal float fill = 1;

        public float fillAmount { set { fill = value; } }
    }
}
