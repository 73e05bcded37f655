// Stand-in for Firebase's Firebase.Extensions.TaskExtension: the continuation runs on the frame loop.
using System;
using System.Threading.Tasks;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(continuation, Engine.Runtime.Scheduler);
        }
    }
}
