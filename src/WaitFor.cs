/*
 * Awaiting WaitForBackgroundThread continues off Unity's synchronization context, and yielding
 * WaitForUpdate from a coroutine resumes on the next frame.
 */
using UnityEngine;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

public class WaitForBackgroundThread
{
    public ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter()
    {
        return Task.Run(() => { }).ConfigureAwait(false).GetAwaiter();
    }
}

public class WaitForUpdate : CustomYieldInstruction
{
    public override bool keepWaiting { get { return false; } }
}
