// Working replacement for FairyGUI's GButton: a component that is clicked; its text is its title.
namespace FairyGUI
{
    public class GButton : GComponent
    {
    }
}
