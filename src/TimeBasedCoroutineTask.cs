/*
 * Wraps another CoroutineTask so that it runs after a fixed delay. The wrapper borrows the wrapped
 * task's owner and initial task. It starts a coroutine on that owner that waits timeFromStart
 * seconds, runs the wrapped EnumCoroutine to its end and then completes itself.
 */
using System.Collections;
using UnityEngine;

public class TimeBasedCoroutineTask : CoroutineTask
{
    CoroutineTask originTask;
    float timeFromStart;

    public TimeBasedCoroutineTask(CoroutineTask originTask, float timeFromStart)
    {
        this.originTask = originTask;
        this.timeFromStart = timeFromStart;
        this.InitialTask = originTask.InitialTask;
    }

    public override MonoBehaviour Owner
    {
        get { return originTask.Owner; }
    }

    protected override void DoConcreteTask()
    {
        selfCoroutine = originTask.Owner.StartCoroutine(TimeBasedTask());
    }

    IEnumerator TimeBasedTask()
    {
        yield return new WaitForSeconds(timeFromStart);
        // The inner coroutine's handle is stored before yielding, so it is set while the wrapped
        // work runs.
        yield return innerCoroutine = originTask.Owner.StartCoroutine(originTask.EnumCoroutine);
        CompleteTask();
    }
}
