/*
 * Sets the bubble's texture and the rim colour of its material, and highlight outranks selection.
 * While the bubble is highlighted, selecting or deselecting it only records the flag. When the
 * highlight is cancelled, the rim returns to the selection colour or to the bubble's own rim
 * colour.
 */
using UnityEngine;

/// <summary>
/// 娃娃外面的泡泡：边缘色表示高亮（爪子瞄准）与选中（玩家点选）
/// </summary>
public class BallAppearance : MonoBehaviour
{
    private static readonly Color HIGHLIGHT_COLOR = Color.yellow;
    private static readonly Color SELECT_COLOR = Color.cyan;

    /// <summary>
    /// 泡泡的特效子物体
    /// </summary>
    public GameObject BallEffect;
    public Color selfRimColor;

    public DollManager SelfDoll { get; set; }
    public bool IsHighlighted { get; private set; }
    private bool isSelected;

    /// <summary>
    /// Reading material gives this renderer its own material instance, so texture and colour
    /// changes stay on this bubble.
    /// </summary>
    private Material Mat
    {
        get { return GetComponent<MeshRenderer>().material; }
    }

    private void Awake()
    {
        // Requires a direct child named BallEffect; without one, Find returns null and this line
        // throws.
        BallEffect = transform.Find("BallEffect").gameObject;
    }

    public void SetBasicAppearanceGo(Texture texture)
    {
        Mat.mainTexture = texture;
    }

    public void HighlightBall()
    {
        IsHighlighted = true;
        Mat.SetColor("_RimColor", HIGHLIGHT_COLOR);
    }

    public void CancelHighlight()
    {
        IsHighlighted = false;
        Mat.SetColor("_RimColor", isSelected ? SELECT_COLOR : selfRimColor);
    }

    public void ShowSelect()
    {
        isSelected = true;
        if (!IsHighlighted)
        {
            Mat.SetColor("_RimColor", SELECT_COLOR);
        }
    }

    public void HideSelect()
    {
        isSelected = false;
        if (!IsHighlighted)
        {
            Mat.SetColor("_RimColor", selfRimColor);
        }
    }
}
