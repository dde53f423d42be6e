using UnityEngine;

public class IdleAnimBehaviour : StateMachineBehaviour
{
	private float actTime;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Waits 2 to 4 loops of the idle clip, since normalizedTime counts loops.
		actTime = Random.Range(2.0f, 4.0f);
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.normalizedTime >= actTime)
		{
			// With shows enabled, an idle act and a show alternate, tracked by HasPlayIdleAct.
			if (animator.GetBool("CanPlayShow") == true)
			{
				if (animator.IsInTransition(0) == false)
				{
					if (animator.GetBool("HasPlayIdleAct") == false)
					{
						animator.SetTrigger("IdleAct");
					}
					else
					{
						animator.SetTrigger("IdleBiaoYan");
					}
				}
			}
			else
			{
				if (animator.IsInTransition(0) == false)
				{
					animator.SetTrigger("IdleAct");
				}
			}

		}
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.GetBool("CanPlayShow") == true)
		{
			// At exit the current state is the one being entered, so this records which one
			// follows.
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(AnimationInfo.IDLE_ACT))
			{
				animator.SetBool("HasPlayIdleAct", true);
			}
			else if (animator.GetCurrentAnimatorStateInfo(0).IsName(AnimationInfo.SHOW))
			{
				animator.SetBool("HasPlayIdleAct", false);
			}
		}
		else
		{
			animator.SetBool("HasPlayIdleAct", false);
		}
	}
}
