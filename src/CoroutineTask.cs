/*
 * Chains Unity coroutines into tasks that share one InitialCoroutineTask counter, so a callback
 * can run when a whole group has finished. DoTask raises the counter and starts a wrapper
 * coroutine on Owner. The wrapper waits on the actual coroutine, then CompleteTask starts the next
 * task before lowering the counter, so the count does not reach zero between linked tasks.
 * StopTask ends a task early and still lowers the counter. Callbacks run each time the counter
 * returns to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实现一个任务协同操作的类
/// </summary>
public class CoroutineTask 
{
    public CoroutineTask() { }
    // 协程ID
    protected Coroutine selfCoroutine;
    // The task's own coroutine, which selfCoroutine waits on
    protected Coroutine innerCoroutine;
    private bool isEnded;
    private IEnumerator coroutine;
    private InitialCoroutineTask initialCoroutineTask;
    public InitialCoroutineTask InitialTask
    {
        get { return initialCoroutineTask; }
        protected set { initialCoroutineTask = value; }
    }
    private CoroutineTask nextCoroutineTask;
    public CoroutineTask NextTask
    {
        get { return nextCoroutineTask; }
        // The next task joins this task's group, so its count and end callbacks go to the same
        // counter.
        set {nextCoroutineTask = value;
            nextCoroutineTask.InitialTask = InitialTask;
        }
    }
    private MonoBehaviour owner;
    /// <summary>
    /// 协程的拥有者
    /// </summary>
    public virtual MonoBehaviour Owner
    {
        get { return owner; }
        private set { owner = value; }
    }
    /// <summary>
    /// 需要执行的协程
    /// </summary>
    public virtual IEnumerator EnumCoroutine
    {
        get { return coroutine; }
        set { coroutine = value; }
    }

    public CoroutineTask(MonoBehaviour owner, IEnumerator coroutine,InitialCoroutineTask initialTask)
    {
        EnumCoroutine = coroutine;
        Owner = owner;
        InitialTask = initialTask;

    }
    public static CoroutineTask GetInitialCoroutineTask(MonoBehaviour owner, IEnumerator coroutine)
    {
        // The group object is created after the task and points back to it, so the first task
        // starts its own group.
        CoroutineTask t= new CoroutineTask(owner, coroutine, null);
        t.InitialTask = new InitialCoroutineTask(t);
        return t;
    }

    /// <summary>
    /// 在上一个任务的基础上设置下一个任务
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public CoroutineTask SetNextTask(CoroutineTask task)
    {
        NextTask = task;
        return NextTask;
    }
    /// <summary>
    /// 始终初始协程任务都是等待，等所有任务结束后再执行回调
    /// </summary>
    /// <param name="action"></param>
    public void AddOnAllTaskEnd(Action action)
    {
        InitialTask.AddCallback(action);
    }
    /// <summary>
    /// 执行任务，其关键是每个任务要能继承这个类的该方法
    /// </summary>
    /// <returns></returns>
    public CoroutineTask DoTask()
    {
        AddCount();
        DoConcreteTask();
        return this;
    }

    /// <summary>
    /// 停止任务
    /// </summary>
    public void StopTask()
    {
        // Without this check a stopped or finished task would lower the counter a second time.
        if (isEnded)
        {
            return;
        }
        // The inner coroutine runs apart from the wrapper, so it is stopped too, and the stopped
        // task counts as ended so the end callbacks still fire.
        Owner.StopCoroutine(selfCoroutine);
        if (innerCoroutine != null)
        {
            Owner.StopCoroutine(innerCoroutine);
        }
        isEnded = true;
        SubCount();
    }
    protected virtual void DoConcreteTask()
    {
        // selfCoroutine is the wrapper, which StopTask halts.
        selfCoroutine=Owner.StartCoroutine(NormalTask());
    }
    /// <summary>
    /// 完成该任务时应调用
    /// </summary>
    protected void CompleteTask()
    {
        isEnded = true;
        if (nextCoroutineTask != null) {
            // The next task is started before this one is subtracted, so the counter goes from 1
            // to 2 to 1 instead of reaching 0.
            nextCoroutineTask.DoTask();
        }
        SubCount();
    }
    private IEnumerator NormalTask()
    {
        // The assignment runs before the yield, so innerCoroutine is already stored while the
        // wrapper waits and StopTask can stop it.
        yield return innerCoroutine = Owner.StartCoroutine(EnumCoroutine);
        CompleteTask();
    }
    private void AddCount()
    {
        InitialTask.ProcessingNums++;
    }
    private void SubCount()
    {
        InitialTask.ProcessingNums--;
    }

    //避免初始协程任务相互环环相扣
    public class InitialCoroutineTask
    {
        private CoroutineTask intialTask;
        private Action allTaskEnd;
        private int processingNums;

        public InitialCoroutineTask(CoroutineTask initial)
        {
            this.intialTask = initial;
        }

        public int ProcessingNums
        {
            get { return processingNums;}
            set {
                processingNums = value;
                // Callbacks stay attached, so they run again whenever the count comes back to
                // zero.
                if (processingNums == 0 && allTaskEnd != null)
                {
                    allTaskEnd();

                }
            }
        }
        public void AddCallback(Action action)
        {
            allTaskEnd += action;
        }
    }
}
