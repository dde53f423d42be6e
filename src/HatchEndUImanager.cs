/*
 * Shows a FairyGUI panel after a doll hatches. ShowPanel builds the component, spawns the doll
 * model into a holder graph, and plays the egg, star and back-light effects. A hook on the
 * back-light transition starts a coroutine that counts up the charm number. The confirm button
 * stays untouchable until the back-light transition finishes; clicking it tweens the holder toward
 * the centre of the warehouse object, then asks HatchHouseUIManager to animate the warehouse and
 * disposes the panel through ClosePanel. All state lives in one lazily created singleton, so a
 * second ShowPanel closes the panel it is tracking first.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections;
using UnityEngine;

public class HatchEndUImanager
{
    private static HatchEndUImanager instance;
    private GComponent hatchEndCom;
    private GMovieClip eggDisappearMovie;
    private GMovieClip hatchSuccessMovie;
    private Transition oneStarTransition;
    private Transition twoStarTransition;
    private Transition threeStarTransition;
    private Transition backLightTransition;
    private Controller starController;
    private GTextField charmNumTextField;
    private GComponent confirmButton;

    private GGraph holder;
    private GGraph maskGraph;

    private PlayerDollData currentPlayerDoll;
    private GObject warehouseObj;

    /// <summary>
    /// Size handed to DollUtility when fitting the doll model into the holder graph.
    /// </summary>
    private static readonly float HATCH_END_DIAMETER = 378;

    public HatchEndUImanager() { }

    public static HatchEndUImanager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new HatchEndUImanager();
            }
            return instance;
        }
    }
    /// <summary>
    /// 刷新孵化完成的面板
    /// </summary>
    /// <param name="playerDollData"></param>
    /// <param name="warehouseObj"></param>
    public void ShowPanel(PlayerDollData playerDollData,GObject warehouseObj)
    {
        // 如果current不是null，那么是有物品正在现实中，需要通过close函数
        if(currentPlayerDoll != null)
        {
            ClosePanel();
        }
        // 创建孵化成功界面
        hatchEndCom = UIPackage.CreateObject("娃娃机", "孵化成功").asCom;
        GRoot.inst.AddChild(hatchEndCom);
        // relativeX is n0's x as a fraction of the component width, and the component is shifted
        // by that fraction of the root's width beyond 1080; for example, with a root 1440 wide and
        // n0 at x 270 in a 1080-wide component, relativeX is 0.25 and the panel moves right by 90.
        float relativeX = hatchEndCom.GetChild("n0").position.x / hatchEndCom.width;
        hatchEndCom.position = new Vector2((GRoot.inst.width-1080) * relativeX, 0);
        Debug.LogFormat("stage pos: {0}, groot pos: {1}, hatcheryCom width: {2}, comp pos: {3}", Stage.inst.position, GRoot.inst.position, GRoot.inst.GetChildAt(0).position, hatchEndCom.position);
        Debug.LogFormat("stage width: {0}, groot width: {1}, hatcheryCom width: {2}, comp width: {3}", Stage.inst.width, GRoot.inst.width, GRoot.inst.GetChildAt(0).width, hatchEndCom.width);
        eggDisappearMovie = hatchEndCom.GetChild("n1").asMovieClip;
        hatchSuccessMovie = hatchEndCom.GetChild("n19").asMovieClip;
        oneStarTransition = hatchEndCom.GetTransition("t0");
        twoStarTransition = hatchEndCom.GetTransition("t1");
        threeStarTransition = hatchEndCom.GetTransition("t2");
        backLightTransition = hatchEndCom.GetTransition("t3");
        starController = hatchEndCom.GetController("c1");
        charmNumTextField = hatchEndCom.GetChild("n11").asTextField;
        confirmButton = hatchEndCom.GetChild("n18").asCom;
        maskGraph = hatchEndCom.GetChild("n2").asGraph;
        holder = hatchEndCom.GetChild("n0").asGraph;

        currentPlayerDoll = playerDollData;
        this.warehouseObj = warehouseObj;

        GameObject dollObj = GameObject.Instantiate(PersistentMode.instance.PreloadDollsPrefab.Find(x => x.name == playerDollData.dollData.assetName));

        dollObj.AddComponent<DollManager>().InitPlayerDoll(playerDollData);

        DollUtility.ShowDollInUIFromCenterToBottom(dollObj, HATCH_END_DIAMETER, holder, playerDollData.dollData, 900);

        // The star page is reset to 0 here and set to rarity+1 further down, so rarity 2 shows
        // page 3 and plays the three-star transition, while a rarity outside 0 to 2 plays no star
        // transition.
        starController.selectedIndex = 0;
        hatchSuccessMovie.playing = false;
        // 播放画面上的动效
        // 蛋消失
        eggDisappearMovie.SetPlaySettings(0, -1, 1, -1);
        eggDisappearMovie.playing = true;

        // 底部标志
        starController.selectedIndex = playerDollData.dollData.rarity+1;
        hatchSuccessMovie.SetPlaySettings(0, -1, 1, -1);
        hatchSuccessMovie.playing = true;

        SoundManager.Instance.PlaySfxEvent(SoundInfo.STAR);
        switch (playerDollData.dollData.rarity)
        {
            case 0:
                oneStarTransition.Play();
                break;
            case 1:
                twoStarTransition.Play();
                break;
            case 2:
                threeStarTransition.Play();
                break;
        }
        // The button is blocked until the back-light transition completes, so the fly-away tween
        // cannot start while the effects are still running.
        confirmButton.touchable = false;
        backLightTransition.Stop();
        backLightTransition.Play(()=>
        {
            confirmButton.touchable = true;
        });
        // The hook fires when the transition reaches its showCharmValue label; the coroutine runs
        // on PersistentMode's instance because this class is not a MonoBehaviour.
        backLightTransition.SetHook("showCharmValue", () =>
        {
            PersistentMode.instance.StartCoroutine(ShowCharmE(playerDollData.dollData.charmValue));
        });
        confirmButton.onClick.Set(ClickConfirmButton);
    }

    /// <summary>
    /// Counts the shown charm from 0 up to charmValue over one second, truncating each step; for a
    /// charm of 200, about 100 shows at 0.5 s. The loop ends before the fraction reaches 1, so the
    /// exact value is written after it.
    /// </summary>
    IEnumerator ShowCharmE(int charmValue)
    {
        float totalTime = 1;
        float elapsedTime = 0;
        while (elapsedTime < totalTime)
        {
            charmNumTextField.text = ((int)Mathf.Clamp((elapsedTime / totalTime) * charmValue, 0, charmValue)).ToString();
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        charmNumTextField.text = charmValue.ToString();
    }
    public void ClosePanel()
    {
        // A null holder means no panel is open, so calling this twice does nothing the second
        // time.
        if(holder == null)
        {
            return;
        }
        holder.Dispose();
        hatchEndCom.Dispose();
        // Clearing the doll lets the next ShowPanel skip its close call.
        currentPlayerDoll = null;
        holder = null;
        hatchEndCom = null;
    }
    private void ClickConfirmButton()
    {
        confirmButton.touchable = false;
        // The centre of warehouseObj is converted into hatchEndCom's coordinate space, which is
        // the space holder moves in as its child.
        Vector2 targetPos = warehouseObj.TransformPoint(new Vector2(warehouseObj.width * 0.5f, warehouseObj.height * 0.5f), hatchEndCom);

        maskGraph.visible = false;
        starController.selectedIndex = 0;
        hatchSuccessMovie.visible = false;
        Sequence seq = DOTween.Sequence();
        // The move and the shrink to half size run in parallel for one second, because the scale
        // tween is inserted at time 0.
        seq.Append(holder.TweenMove(targetPos, 1)).Insert(0,holder.TweenScale(Vector2.one*0.5f, 1)).OnComplete(() =>
        {
            HatchHouseUIManager.Instance.ShowWarehouseScaleAnim();
            ClosePanel();
        });
    }
}
