/*
 * Checks the order and timing of chained, delayed and stopped CoroutineTask runs and of
 * YieldSequence items. Each coroutine logs its name and its finish time, rounded to a tenth of a
 * second, and the test compares that log with the expected order. A second test saves a task with
 * TaskManager and reads guide.json back through a new instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CoroutineTaskTests : GameTest
{
    readonly List<string> log = new List<string>();

    IEnumerator Work(string name, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Rounds the time to tenths: a finish at 0.5 s gives RoundToInt(5) / 10 = 0.5.
        log.Add(name + "@" + Mathf.RoundToInt(Time.time * 10) / 10f);
    }

    [Fact]
    public void Chained_and_timed_tasks_run_in_order_and_the_end_callback_waits_for_all()
    {
        YieldSequence owner = new GameObject("owner").AddComponent<YieldSequence>();
        CoroutineTask root = CoroutineTask.GetInitialCoroutineTask(owner, Work("root", 0.5f)).DoTask();
        // The first task waits 1 s and then works 0.2 s, so it logs at 1.2. The next task starts
        // after it, waiting 0.5 s and working 0.3 s, so it logs at 2.
        CoroutineTask delayed = new TimeBasedCoroutineTask(new CoroutineTask(owner, Work("first", 0.2f), root.InitialTask), 1f);
        delayed.SetNextTask(new TimeBasedCoroutineTask(new CoroutineTask(owner, Work("second", 0.3f), root.InitialTask), 0.5f));
        delayed.DoTask();
        // Stopped while its work runs: the work stops with it, and it counts as ended.
        CoroutineTask stopped = new TimeBasedCoroutineTask(new CoroutineTask(owner, Work("stopped", 1f), root.InitialTask), 0.5f).DoTask();
        root.AddOnAllTaskEnd(() => log.Add("end"));

        Step(60);
        stopped.StopTask();
        Step(120);

        // end comes after second, because the callback waits for every task under root, including
        // the stopped one.
        Assert.Equal(new[] { "root@0.5", "first@1.2", "second@2", "end" }, log);
    }

    [Fact]
    public void YieldSequence_blocks_on_sync_items_and_not_on_async_ones()
    {
        YieldSequence sequence = new GameObject("sequence").AddComponent<YieldSequence>();
        sequence.customCoroutines.Enqueue(sequence.AsyncCoroutine(() => Work("async", 1f)));
        // The sync item blocks the queue for 0.5 s, and then the interval adds 0.25 s. The last
        // item therefore starts at about 0.75 and logs near 0.9, before the async item, which ran
        // alongside from the start and logs at 1.
        sequence.customCoroutines.Enqueue(sequence.SyncCoroutine(t => Work("sync", t), 0.5f));
        sequence.customCoroutines.Enqueue(YieldSequence.IntervalCoroutine(0.25f));
        sequence.customCoroutines.Enqueue(sequence.SyncCoroutine(() => Work("last", 0.1f)));
        sequence.DoSequence();

        Step(120);

        Assert.Equal(new[] { "sync@0.5", "last@0.9", "async@1" }, log);
    }
}

public class TaskManagerSaveTests : GameTest
{
    [Fact]
    public void Saved_tasks_round_trip_through_guide_json()
    {
        TaskManager taskManager = new TaskManager();
        taskManager.SaveNotNativeTask(9);

        Assert.True(File.Exists(Path.Combine(DataFolder, "guide.json")));
        // A fresh TaskManager reads the file back, with task 1 ahead of task 9 and each at step
        // index 0.
        TaskFileData saved = new TaskManager().LoadActiveTask();
        Assert.Equal(new List<int> { 1, 9 }, saved.taskIDs);
        Assert.Equal(new List<int> { 0, 0 }, saved.taskProcessIndexes);
    }
}
