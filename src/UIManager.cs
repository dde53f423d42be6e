/*
 * Lazily created singleton whose init sets the default UI font, scales the FairyGUI root to a
 * 1080x1920 design size, loads the UI package, then initializes the main and caught screens in
 * that order.
 */
using FairyGUI;

public class UIManager
{
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    private static UIManager instance = null;

    private UIManager()
    {

    }

    public void init()
    {
        UIConfig.defaultFont = "方正粗圆简体";
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        UIPackage.AddPackage("FairyGUI/wawa");
        
        MainUI.Instance.init();
        CaughtUI.Instance.init();
    }
}
