// Working replacement for FairyGUI's IFilter: what a GObject's filter is.
namespace FairyGUI
{
    public interface IFilter
    {
    }
}
