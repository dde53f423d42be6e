// Working replacement for FairyGUI's Image: the picture a GLoader shows.
namespace FairyGUI
{
    public class Image : DisplayObject
    {
    }
}
