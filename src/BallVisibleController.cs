/*
 * When enabled, finds the MachineManager on the parent object and reports this bubble's doll
 * through its visible callback. When disabled, it reports the same cached doll as invisible. With
 * no manager or no callback, nothing is reported.
 */
using UnityEngine;

/// <summary>
/// 把泡泡的可见状态告诉所在的机器（没有渲染剔除，启用中即视为可见；测试机器没有 MachineManager）
/// </summary>
public class BallVisibleController : MonoBehaviour
{
    private MachineManager machine;
    private DollManager doll;

    private void OnEnable()
    {
        machine = transform.parent.GetComponent<MachineManager>();
        doll = GetComponent<BallAppearance>().SelfDoll;
        if (machine != null && machine.OnDollIsVisible != null)
        {
            machine.OnDollIsVisible(doll);
        }
    }

    private void OnDisable()
    {
        if (machine != null && machine.OnDollIsInvisible != null)
        {
            machine.OnDollIsInvisible(doll);
        }
    }
}
