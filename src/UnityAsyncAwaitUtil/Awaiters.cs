using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityAsyncAwaitUtil;
using UnityEngine;

/// <summary>
/// Waits that async code can await; each runs as a coroutine on AsyncCoroutineRunner.
/// </summary>
public static class Awaiters
{
    public static YieldAwaiter NextFrame
    {
        get { return new YieldAwaiter(new WaitForUpdate()); }
    }

    public static YieldAwaiter Seconds(float seconds)
    {
        return new YieldAwaiter(new WaitForSeconds(seconds));
    }

    public static YieldAwaiter Until(Func<bool> predicate)
    {
        return new YieldAwaiter(new WaitUntil(predicate));
    }
}

/// <summary>
/// Resumes the awaiting code on the Unity thread once its yield instruction is done.
/// </summary>
public class YieldAwaiter : INotifyCompletion
{
    readonly object instruction;

    public YieldAwaiter(object instruction)
    {
        this.instruction = instruction;
    }

    public bool IsCompleted
    {
        get { return false; }
    }

    public YieldAwaiter GetAwaiter()
    {
        return this;
    }

    public void GetResult()
    {
    }

    public void OnCompleted(Action continuation)
    {
        // Coroutines start only on the Unity thread, so other threads post the start there.
        if (Thread.CurrentThread.ManagedThreadId == SyncContextUtil.UnityThreadId)
        {
            Run(continuation);
        }
        else
        {
            SyncContextUtil.UnitySynchronizationContext.Post(_ => Run(continuation), null);
        }
    }

    void Run(Action continuation)
    {
        AsyncCoroutineRunner.Instance.StartCoroutine(Wait(continuation));
    }

    IEnumerator Wait(Action continuation)
    {
        yield return instruction;
        continuation();
    }
}
