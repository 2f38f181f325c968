/// <summary>
/// Lets a Task be yielded from a Unity coroutine. Each enumerator yields null per frame until
/// completion, then rethrows the first inner exception with its original stack trace, and the
/// generic one also yields the result.
/// </summary>
public static class TaskExtensions
{
    public static System.Collections.IEnumerator AsIEnumerator(this System.Threading.Tasks.Task task)
    {
        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted)
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
    }

    public static System.Collections.Generic.IEnumerator<T> AsIEnumerator<T>(this System.Threading.Tasks.Task<T> task) where T : class
    {
        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted)
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();

        yield return task.Result;
    }
}
