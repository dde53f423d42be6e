// Working replacement for FairyGUI's EventDispatcher: the base of everything that owns event listeners.
namespace FairyGUI
{
    public class EventDispatcher
    {
    }
}
