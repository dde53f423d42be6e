// Working replacement for FairyGUI's GTextField: a text whose width is measured from its font size.
namespace FairyGUI
{
    public class GTextField : GObject
    {
        internal float fontSize = 30;

        // Wide (CJK) characters take a full font size, others half of it.
        public float textWidth
        {
            get
            {
                float w = 0;
                foreach (char c in text ?? string.Empty)
                    w += c < 0x2E80 ? fontSize * 0.5f : fontSize;
                return w;
            }
        }
    }
}
