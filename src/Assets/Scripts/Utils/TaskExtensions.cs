/*
 * Lets Unity coroutines wait on .NET tasks. Each overload starts a task only if it is still in the
 * Created state, then yields until IsCompleted is true, which also happens when the task faults or
 * is cancelled.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class TaskExtensions
    {
        public static IEnumerator RunTask<T>(this Task<T> task, Action<T> callback)
        {
            if (task.Status == TaskStatus.Created)
                task.Start();

            yield return new WaitUntil(() => task.IsCompleted);
            // Result throws an AggregateException for a faulted or cancelled task, so the callback
            // is not reached in those cases.
            callback?.Invoke(task.Result);
        }

        public static IEnumerator RunTask<T>(this Task<T> task)
        {
            if (task.Status == TaskStatus.Created)
                task.Start();

            yield return new WaitUntil(() => task.IsCompleted);
        }

        public static IEnumerator RunTask(this Task task)
        {
            if (task.Status == TaskStatus.Created)
                task.Start();

            yield return new WaitUntil(() => task.IsCompleted);
        }
    }
}
