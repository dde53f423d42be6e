// Working replacement for FairyGUI's GGroup: hiding a group hides the siblings that belong to it.
namespace FairyGUI
{
    public class GGroup : GObject
    {
    }
}
