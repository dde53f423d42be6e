/*
 * Singleton room-selection dialog. Load adds the menu to the FairyGUI root and enables or disables
 * the two AR buttons. The confirm handler reads moshiController's selected index and raises
 * OnConfirmBtnClick with a mode, a game type and a multiplayer flag.
 */
using UnityEngine;
using FairyGUI;

public class RoomDialog {
    private RoomDialog() { }
    private static RoomDialog instance = null;
    public static RoomDialog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RoomDialog();
            }
            return instance;
        }
    }

    private GButton confirmBtn;
    private GComponent menu;
    private GComponent dialog;
    private Controller moshiController;
    private Controller wanfaController;
    public event System.Action<GameMode, GameType, bool> OnConfirmBtnClick;
    public void Load(bool enableARBtn)
    {
        GRoot.inst.AddChild(menu);
        GButton tableButton = dialog.GetChild("arBtnTable").asButton;
        GButton landButton = dialog.GetChild("arBtnLand").asButton;
        tableButton.enabled = enableARBtn;
        landButton.enabled = enableARBtn;
        confirmBtn.visible = true;
        if(!enableARBtn)
        {
            // Without AR, index 0 is forced so that a later confirm reports GameMode.Normal rather
            // than an AR mode.
            moshiController.selectedIndex = 0;
        }
    }

    public void Unload()
    {
        GRoot.inst.RemoveChild(menu);
    }
    private void ConfirmBtnClickHandler()
    {
        GameMode mode = GameMode.AR;
        // Index 0 gives Normal and any other index gives AR. Index 1 gives AR with multiplay true,
        // and index 2 gives AR alone. The game type is Standard in every case.
        if(moshiController.selectedIndex == 0)
        {
            mode = GameMode.Normal;
        }
        GameType gameType = GameType.Standard;
        bool multiplay = false;
        if(moshiController.selectedIndex == 1)
        {
            multiplay = true;
        }
        if (OnConfirmBtnClick != null)
        {
            OnConfirmBtnClick(mode, gameType, multiplay);
        }
    }

    private void CloseBtnClickHandler()
    {
    }
}
