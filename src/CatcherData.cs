using System;

/// <summary>
/// 爪子的显示设置
/// </summary>
[Serializable]
public class CatcherData
{
    /// <summary>
    /// 为 false 时爪子高于 thresholdY 的部分被着色器裁掉
    /// </summary>
    public bool isVisible;
    public float thresholdY;
}
