// Stand-in for Firebase.Extensions.TaskExtension: the continuation runs on the main thread, in the frame loop.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            return task.ContinueWith(continuation, StubRuntime.MainThread);
        }
    }
}
