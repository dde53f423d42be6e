using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MachineTests : GameTest
{
    // The started game: a bubble holding its doll per reserved doll, the rope top lowered to its place and the claw
    // hanging the rope's length below it, the controls shown. Returns the dolls' names in the machine.
    static List<string> AssertGameStarted()
    {
        MachineManager machine = GameManager.instance.normalMachine;
        BallAppearance[] balls = machine.GetComponentsInChildren<BallAppearance>();
        Assert.Equal(PersistentMode.instance.reservedDollsManager.Count, balls.Length);
        Assert.All(balls, b => Assert.True(b.SelfDoll.transform.IsChildOf(b.transform)));
        MachineData data = machine.MachineD;
        Assert.True(Vector3.Distance(machine.transform.position + data.startEndPos, machine.ZhuQingTingTrans.position) < 1e-3f);
        Assert.True(Vector3.Distance(machine.ZhuQingTingTrans.position + Vector3.down * data.ropeInitialLength, machine.SelfCatcher.transform.position) < 1e-3f);
        Assert.True(GameManager.instance.IsGameStart);
        Assert.True(MainUI.Instance.arrowUp.visible && MainUI.Instance.pickBtn.visible);
        return balls.Select(b => b.SelfDoll.PlayerDoll.dollData.name).ToList();
    }

    [Fact]
    public void The_machine_drops_with_the_reserved_dolls_in_bubbles_and_the_claw_then_the_game_starts()
    {
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0);
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        // A new player's machine list is empty: a random pick of spawnedNum dolls, which the server keeps.
        List<string> dolls = AssertGameStarted();
        Assert.Equal(PersistentMode.instance.spawnedNum, dolls.Count);
        // The start animation's end is told once, a second after the controls show: a handler added later is not called.
        Step(61);
        bool told = false;
        MainUI.Instance.OnStartAnimEnd += () => told = true;
        Step(2 * 60);
        Assert.False(told);

        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        Assert.Equal(dolls, AssertGameStarted());
    }

    [Fact]
    public void The_skip_button_reaches_the_started_game_sooner()
    {
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0);
        Step();
        Tap("主界面/n24");
        float start = Time.unscaledTime;
        RunUntil(() => GameManager.instance.IsGameStart && !MainUI.Instance.IsSkiping, 15f);
        Assert.True(Time.unscaledTime - start < 5f);
        Assert.Equal(1f, Time.timeScale);
        AssertGameStarted();

        // Skipped in the intro's last moment (it ends nine seconds after the machine is placed, when its wind stops),
        // the game still goes on at normal speed.
        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GameManager.instance.normalMachine != null);
        Step(9 * 60 - 10);
        Tap("主界面/n24");
        RunUntil(() => GameManager.instance.IsGameStart && !MainUI.Instance.IsSkiping, 15f);
        Assert.Equal(1f, Time.timeScale);
    }
}
