/*
 * Exercises the callback-based Async and Async<T> types: chaining with Then, first-complete-wins
 * results, a Wait racing a Complete on another thread, grouping with Group and WaitMultiple,
 * bridging to and from UniTask, and the AsyncQueue that runs enqueued work one item at a time.
 * Each test makes fresh Async objects, registers waits or continuations, then completes sources in
 * a chosen order and asserts what has run after each step. Failures that surface as console error
 * text are read through ConsoleCapture.Run, whose second returned item the tests search for
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Fennelia.Utilities;
using Xunit;

public class AsyncTests
{
    [Fact]
    public void J14_AValueChainedThroughThenReachesTheLastWaiter()
    {
        var source = new Async<int>();
        var seen = new List<int>();
        // Traced with 20: the action Then records 20 and passes it on unchanged, the next doubles
        // it to 40, the precompleted Async of 41 is unwrapped rather than nested, and the last
        // formats it as "#41".
        Async<string> last = source
            .Then(value => seen.Add(value))
            .Then(value => value * 2)
            .Then(value => Async.MakePrecompleted(value + 1))
            .Then(value => $"#{value}");
        string result = null;
        last.Wait(value => result = value);

        // Nothing in the chain runs until the source completes.
        Assert.Null(result);
        // Completing the source drives the whole chain at once, so the asserts straight after it
        // already see the final value.
        source.Complete(20);

        Assert.Equal(new[] { 20 }, seen);
        Assert.Equal("#41", result);
        Assert.Equal("#41", last.Result);
    }

    [Fact]
    public void J14_ThensWaitForTheAsyncThatTheirContinuationReturns()
    {
        var start = new Async();
        var inner = new Async();
        var innerTyped = new Async<int>();
        var log = new List<string>();

        // Because the second continuation returns an Async, done completes only when inner does,
        // not when the logging action has run.
        Async done = start.Then(() => log.Add("action")).Then(() => inner);
        Async<int> typed = done.Then(() => innerTyped);
        Async<string> mapped = start.Then(() => "mapped");
        // By the time innerTyped completes, inner is already complete, so fromTyped finishes in
        // the same step as typed.
        Async fromTyped = innerTyped.Then(value => inner);

        start.Complete();
        Assert.Equal("mapped", mapped.Result);
        Assert.Equal(new[] { "action" }, log);
        Assert.False(done.IsCompleted);

        inner.Complete();
        Assert.True(done.IsCompleted);
        // The continuation for typed has run and returned innerTyped, which is still pending, so
        // typed waits on it.
        Assert.False(typed.IsCompleted);
        Assert.False(fromTyped.IsCompleted);

        innerTyped.Complete(4);
        Assert.Equal(4, typed.Result);
        Assert.True(fromTyped.IsCompleted);
    }

    [Fact]
    public void J14_TheFirstCompleteWinsAndLateWaitsRunAtOnce()
    {
        var typed = new Async<int>();
        var calls = 0;
        typed.Wait(_ => calls++);

        // Reading Result before any Complete throws rather than returning a default.
        Assert.Throws<InvalidOperationException>(() => typed.Result);
        typed.Complete(1);
        // A second Complete is ignored: the stored value stays 1 and registered waiters do not run
        // again.
        typed.Complete(2);
        Assert.Equal(1, typed.Result);
        var late = 0;
        // A Wait added after completion runs at once with the stored value.
        typed.Wait(value => late = value);
        Assert.Equal(1, late);

        var plain = new Async();
        plain.Wait(() => calls++);
        plain.Complete();
        plain.Complete();
        var lateRan = false;
        plain.Wait(() => lateRan = true);

        // One call from the typed wait and one from the plain wait; the repeated Complete calls
        // added none.
        Assert.Equal(2, calls);
        Assert.True(lateRan);
        Assert.True(Async.MakePrecompleted().IsCompleted);
        Assert.Equal(7, Async.MakePrecompleted(7).Result);
    }

    [Fact]
    public void J14_AWaitRacingACompleteOnAnotherThreadStillRuns()
    {
        // Repeated many times so that Wait and Complete often land in either order on the two
        // threads.
        for (var i = 0; i < 20000; i++)
        {
            var typed = new Async<int>();
            var plain = new Async();
            var calls = 0;
            // The barrier releases this thread and the completing task together, so the Wait calls
            // and the Complete calls overlap.
            using var start = new Barrier(2);
            var completing = Task.Run(() =>
            {
                start.SignalAndWait();
                typed.Complete(1);
                plain.Complete();
            });
            start.SignalAndWait();
            // The callbacks may run on either thread, so the counter uses Interlocked.
            typed.Wait(_ => Interlocked.Increment(ref calls));
            plain.Wait(() => Interlocked.Increment(ref calls));
            // The assert runs only after the completing task has finished: each waiter must have
            // run exactly once, whichever side won, giving 2.
            completing.Wait();

            Assert.Equal(2, calls);
        }
    }

    [Fact]
    public void J15_GroupsCompleteAfterTheirLastMember()
    {
        var a = new Async();
        var b = new Async();
        var group = Async.Group(new[] { a, b });
        var waited = false;
        Async.WaitMultiple(new[] { a, b }, () => waited = true);

        // Completing one member of two leaves both the group and the WaitMultiple callback
        // pending.
        b.Complete();
        Assert.False(group.IsCompleted);
        Assert.False(waited);

        a.Complete();
        Assert.True(group.IsCompleted);
        Assert.True(waited);
        // An empty group has nothing to wait for and is complete immediately.
        Assert.True(Async.Group(Array.Empty<Async>()).IsCompleted);
    }

    [Fact]
    public void J15_WaitMultipleHandsBackResultsInInputOrder()
    {
        var a = new Async<string>();
        var c = new Async<string>();
        List<string> results = null;
        // Results are ordered by input position, not completion order: c completes before a, yet
        // the list is a, b, c, and the precompleted "b" counts as done from the start.
        Async.WaitMultiple(new[] { a, Async.MakePrecompleted("b"), c }, list => results = list);

        c.Complete("c");
        Assert.Null(results);
        a.Complete("a");
        Assert.Equal(new[] { "a", "b", "c" }, results);

        List<int> none = null;
        // With no inputs the callback still runs, with an empty list rather than null.
        Async.WaitMultiple(Array.Empty<Async<int>>(), list => none = list);
        Assert.Empty(none);
    }

    /// <summary>
    /// The UniTask stays pending until the test sets the gate, so the Async built from it can be
    /// checked before and after.
    /// </summary>
    private static async UniTask AfterGate(Task gate) => await gate;

    private static async UniTask<int> AfterGate(Task gate, int value)
    {
        await gate;
        return value;
    }

    private static async UniTask Fail(string message)
    {
        await Task.CompletedTask;
        throw new InvalidOperationException(message);
    }

    /// <summary>
    /// Wraps Fail so the Async&lt;int&gt; overload of FromUniTask receives a failing
    /// UniTask&lt;int&gt;; the return is never reached.
    /// </summary>
    private static async UniTask<int> FailTyped(string message)
    {
        await Fail(message);
        return 0;
    }

    [Fact]
    public async Task J16_EachFromUniTaskCompletesAfterItsTask()
    {
        var gate = new TaskCompletionSource();
        // One Async per overload: a task or a factory, plain or typed; all four depend on the same
        // gate.
        var plain = Async.FromUniTask(AfterGate(gate.Task));
        var typed = Async.FromUniTask(AfterGate(gate.Task, 5));
        var fromFactory = Async.FromUniTask(() => AfterGate(gate.Task));
        var typedFromFactory = Async.FromUniTask(() => AfterGate(gate.Task, 6));

        Assert.False(plain.IsCompleted || typed.IsCompleted || fromFactory.IsCompleted || typedFromFactory.IsCompleted);
        gate.SetResult();

        await plain.ToUniTask();
        await fromFactory.ToUniTask();
        Assert.Equal(5, await typed.ToUniTask());
        Assert.Equal(6, await typedFromFactory.ToUniTask());
    }

    [Fact]
    public void J16_AFailedTaskLeavesTheAsyncIncompleteAndASquelchStopsTheRethrow()
    {
        Exception handled = null;
        // The failed UniTasks never complete their Async; the handler's squelch output decides
        // whether the exception reaches the captured error text.
        var (_, error) = ConsoleCapture.Run(() =>
        {
            var squelched = Async.FromUniTask(Fail("squelched failure"),
                (Async _, Exception e, out bool squelch) => { handled = e; squelch = true; });
            var rethrown = Async.FromUniTask(Fail("rethrown failure"), (Async _, Exception _, out bool squelch) => squelch = false);
            var typed = Async.FromUniTask(FailTyped("typed failure"), (Async<int> _, Exception _, out bool squelch) => squelch = false);
            // With no handler at all, the factory failure also reaches the error output.
            var unhandled = Async.FromUniTask(() => Fail("factory failure"));

            Assert.False(squelched.IsCompleted || rethrown.IsCompleted || typed.IsCompleted || unhandled.IsCompleted);
        });

        Assert.Equal("squelched failure", handled.Message);
        Assert.DoesNotContain("squelched failure", error);
        Assert.Contains("rethrown failure", error);
        Assert.Contains("typed failure", error);
        Assert.Contains("factory failure", error);
    }

    [Fact]
    public async Task J16_ToUniTaskReturnsOnceTheAsyncCompletesAndEndsWhenCancelled()
    {
        var plain = new Async();
        var typed = new Async<int>();
        var waitPlain = ((Func<Task>)(async () => await plain.ToUniTask()))();
        var waitTyped = ((Func<Task<int>>)(async () => await typed.ToUniTask()))();

        // The short delay gives the wrappers time to show they do not finish before the Async
        // completes.
        await Task.Delay(20);
        Assert.False(waitPlain.IsCompleted || waitTyped.IsCompleted);
        plain.Complete();
        typed.Complete(3);
        await waitPlain;
        Assert.Equal(3, await waitTyped);

        using var cancel = new CancellationTokenSource();
        // The token is cancelled after the wait starts, so the pending wait must end with a
        // cancellation exception.
        var cancelled = ((Func<Task>)(async () => await new Async().ToUniTask(cancellationToken: cancel.Token)))();
        cancel.Cancel();
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => cancelled);
        // This wait starts with a token that is already cancelled; ThrowsAnyAsync also accepts
        // types derived from OperationCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(async () => await new Async<int>().ToUniTask(cancellationToken: cancel.Token));
    }

    [Fact]
    public void J17_QueuedWorkRunsInOrderEachAfterThePreviousCompletes()
    {
        var queue = new AsyncQueue();
        var log = new List<string>();
        var first = new Async();
        var second = new Async<int>();

        // An idle queue starts the first item at once; its result completes only when the returned
        // Async does.
        var firstDone = queue.Enqueue(() => { log.Add("first"); return first; });
        var secondDone = queue.Enqueue(() => { log.Add("second"); return second; });
        // A plain action has no Async to wait for, so once its turn comes it runs and its result
        // completes in the same step.
        var thirdDone = queue.Enqueue(() => log.Add("third"));
        Assert.Equal(new[] { "first" }, log);

        first.Complete();
        Assert.True(firstDone.IsCompleted);
        Assert.Equal(new[] { "first", "second" }, log);

        second.Complete(2);
        // secondDone carries the value of the Async its work returned, here 2.
        Assert.Equal(2, secondDone.Result);
        Assert.True(thirdDone.IsCompleted);
        Assert.Equal(new[] { "first", "second", "third" }, log);
    }

    [Fact]
    public void J17_DisposeDropsWhatIsStillWaiting()
    {
        var queue = new AsyncQueue();
        var ran = new List<string>();
        var running = new Async();
        var runningDone = queue.Enqueue(() => running);
        var dropped = queue.Enqueue(() => ran.Add("dropped"));

        // Dispose drops the item not yet started, but the running one still completes through its
        // own Async.
        queue.Dispose();
        running.Complete();
        Assert.True(runningDone.IsCompleted);
        // After Dispose the queue is idle again, so new work runs immediately while the dropped
        // item never runs and its Async stays incomplete.
        var next = queue.Enqueue(() => ran.Add("next"));

        Assert.True(next.IsCompleted);
        Assert.False(dropped.IsCompleted);
        Assert.Equal(new[] { "next" }, ran);
    }
}
