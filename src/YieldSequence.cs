/*
 * Runs a queue of coroutines in order on this component. DoSequence drains the queue: a
 * synchronous entry must finish before the next one is taken, while an asynchronous entry is
 * started and left running. The helpers wrap a method's enumerator in a CustomCoroutine, which
 * callers enqueue before calling DoSequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YieldSequence : MonoBehaviour
{
    public Queue<CustomCoroutine> customCoroutines = new Queue<CustomCoroutine>();

    public void DoSequence()
    {
        StartCoroutine(DoSequenceE());
    }

    IEnumerator DoSequenceE()
    {
        // The count is checked on every pass, so entries enqueued while an earlier one runs are
        // still picked up.
        while (customCoroutines.Count > 0)
        {
            CustomCoroutine customCoroutine = customCoroutines.Dequeue();
            if (customCoroutine.isAysnc)
            {
                StartCoroutine(customCoroutine.coroutine);
            }
            else
            {
                yield return StartCoroutine(customCoroutine.coroutine);
            }
        }
    }

    //自定义同异步的协程，方便顺序队列中添加任务协程
    public CustomCoroutine SyncCoroutine(CoroutineMethod method)
    {
        // Calling method() here only creates the enumerator; an iterator body does not run until
        // DoSequenceE starts it.
        return new CustomCoroutine
        {
            coroutine = method(),
            isAysnc = false
        };
    }

    public CustomCoroutine SyncCoroutine(TimedCoroutineMethod method, float time)
    {
        return new CustomCoroutine
        {
            coroutine = method(time),
            isAysnc = false
        };
    }


    public CustomCoroutine AsyncCoroutine(CoroutineMethod method)
    {
        return new CustomCoroutine
        {
            coroutine = method(),
            isAysnc = true
        };
    }

    /// <summary>
    /// This yields a synchronous pause: IntervalCoroutine(1f) delays the next queued entry by one
    /// second.
    /// </summary>
    public static CustomCoroutine IntervalCoroutine(float time)
    {
        return new CustomCoroutine
        {
            coroutine = DoInterval(time),
            isAysnc = false
        };
    }

    static IEnumerator DoInterval(float time)
    {
        yield return new WaitForSeconds(time);
    }
}

public class CustomCoroutine
{
    public IEnumerator coroutine;
    public bool isAysnc;
}
