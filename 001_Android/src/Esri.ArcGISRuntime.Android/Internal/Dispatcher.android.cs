/*
 * Runs actions on the Android main thread through one static Handler bound to the main looper.
 * InvokeAsync wraps a posted action in a task that completes after the action runs on that thread.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Esri.ArcGISRuntime.Internal;

namespace Esri.ArcGISRuntime.Internal
{
    internal class Dispatcher
    {
        private static Handler _handler = new Handler(Looper.MainLooper);

        internal static void RunAsyncAction(Action action, bool highPriority = true)
        {
            _handler.Post(action);
        }

        internal static Task InvokeAsync(Action action)
        {
            var tcs = new TaskCompletionSource<bool>();
            RunAsyncAction(() =>
            {
                try
                {
                    action();
                    tcs.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    // An exception thrown by the action ends up on the returned task, so the main
                    // thread's loop never sees it.
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }
    }
}
