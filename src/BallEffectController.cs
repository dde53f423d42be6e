using UnityEngine;

/// <summary>
/// 泡泡特效的标记组件，娃娃被抓到后随泡泡外观一起移除
/// </summary>
public class BallEffectController : MonoBehaviour
{
}
