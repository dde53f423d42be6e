// Working replacement for FairyGUI's FitScreen: how a UIPanel fits its UI to the screen (kept by the
// panel; world-space panels, the only ones that set it, are not fitted).
namespace FairyGUI
{
    public enum FitScreen
    {
        None,
        FitHeightAndSetCenter
    }
}
