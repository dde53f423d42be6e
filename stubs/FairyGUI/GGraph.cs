// Working replacement for FairyGUI's GGraph: a plain shape, or a holder for a native display object.
namespace FairyGUI
{
    public class GGraph : GObject
    {
        // The graph's place in the display list is taken by obj (e.g. a GoWrapper with a 3-D doll).
        public void SetNativeObject(DisplayObject obj)
        {
            ReplaceDisplayObject(obj);
        }
    }
}
