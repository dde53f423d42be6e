/*
 * Displays a text panel with a close button. Building it turns off touch on the shared tip mask,
 * and closing it turns touch back on before the base close runs.
 */
using FairyGUI;

public class BillBoardPanelController : PanelController
{
    GTextField textField;
    GButton closeBtn;
    public BillBoardPanelController(GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
    {
        textField = selfCom.GetChild("n2").asTextField;
        closeBtn = selfCom.GetChild("n3").asButton;
        closeBtn.onClick.Set(() => { CloseTipPanel(); });
        TipUIManager.Instance.maskGraph.touchable = false;
    }

    public override void CloseTipPanel(bool closeAll = false)
    {
        TipUIManager.Instance.maskGraph.touchable = true;
        base.CloseTipPanel(closeAll);
    }
}
