/*
 * Shows a doll skill's title and text: ShowPanel casts datas[0] to DollSkillData and copies its
 * title and skillInfo into two text fields, making the panel visible itself instead of calling the
 * base ShowPanel.
 */
using FairyGUI;
using UnityEngine;

public class DollSkillInfoPanelController : PanelController
{
    private GTextField skillTitle, skillInfo;

    public DollSkillInfoPanelController(FairyGUI.GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
    {
        skillInfo = selfCom.GetChild("n10").asTextField;
        skillTitle = selfCom.GetChild("n9").asTextField;
    }

    public override void ShowPanel(params object[] datas)
    {
        selfCom.visible = true;
        DollSkillData dollSkillData = (DollSkillData)datas[0];
        skillTitle.text = dollSkillData.title;
        skillInfo.text = dollSkillData.skillInfo;
    }
}
