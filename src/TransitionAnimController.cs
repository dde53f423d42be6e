/*
 * A lazily built singleton that plays one movie clip in two halves. ShowTransition builds the
 * component on its first call and plays frames 0 to TRANSITION_FRAME-1, and PlayNextTransition
 * plays the rest up to twice that count. IsInTransition is true while either half plays, and
 * isPrevTransitionPlaying reports only the first half. ShowTransition must run before
 * PlayNextTransition or SetLoadingCompVisible, because both use the objects it creates.
 */
using FairyGUI;

/// <summary>
/// 界面之间的转场动画：前半段遮住屏幕，后半段打开。遮住期间可显示加载图标
/// </summary>
public class TransitionAnimController
{
    private static TransitionAnimController instance;
    private GComponent transitionComp;
    private GMovieClip clip;
    private bool isPrevPlaying;

    public static TransitionAnimController Instance
    {
        get
        {
            if (instance == null)
                instance = new TransitionAnimController();
            return instance;
        }
    }

    public bool IsInTransition { get; private set; }

    /// <summary>
    /// 前后两段的总帧数
    /// </summary>
    public int GetFrameCount()
    {
        // If TRANSITION_FRAME were 10, this would give 20: frames 0 to 9 for the first half and 10
        // to 19 for the second.
        return TransitionAnimInfo.TRANSITION_FRAME * 2;
    }

    public bool isPrevTransitionPlaying()
    {
        return isPrevPlaying;
    }

    /// <summary>
    /// 播放前半段，停在遮住屏幕的帧
    /// </summary>
    public void ShowTransition()
    {
        if (transitionComp == null)
        {
            transitionComp = UIPackage.CreateObject("娃娃机", "转场").asCom;
            UIUtility.AdjustScreenSize(transitionComp, true);
            clip = transitionComp.GetChild("n0").asMovieClip;
        }
        SetLoadingCompVisible(false);
        // Moves the component to the top only if it is already a child of GRoot.
        SetAsLastChild();
        isPrevPlaying = true;
        Play(0, TransitionAnimInfo.TRANSITION_FRAME - 1, () => isPrevPlaying = false);
    }

    /// <summary>
    /// 播放后半段，结束后回调
    /// </summary>
    public void PlayNextTransition(PlayCompleteCallback onComplete)
    {
        Play(TransitionAnimInfo.TRANSITION_FRAME, GetFrameCount() - 1, onComplete);
    }

    private void Play(int start, int end, PlayCompleteCallback onEnd)
    {
        IsInTransition = true;
        // Set replaces any earlier end handler, so only the callback of the latest Play runs.
        clip.onPlayEnd.Set(() =>
        {
            IsInTransition = false;
            onEnd();
        });
        // Plays the range once and rests on its last frame.
        clip.SetPlaySettings(start, end, 1, end);
        clip.playing = true;
    }

    public void SetLoadingCompVisible(bool visible)
    {
        transitionComp.GetChild("n1").visible = visible;
    }

    public void SetAsLastChild()
    {
        // Does nothing when the component was never built or has a parent other than GRoot.
        if (transitionComp != null && transitionComp.parent == GRoot.inst)
            GRoot.inst.SetChildIndex(transitionComp, GRoot.inst.numChildren - 1);
    }

    public void Dispose()
    {
        if (transitionComp == null)
            return;
        transitionComp.Dispose();
        // With transitionComp null, the next ShowTransition rebuilds both the component and the
        // clip.
        transitionComp = null;
        IsInTransition = false;
    }
}
