using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Le.Droid
{
    /// <summary>
    /// Starts an activity for its result and completes when the result comes back
    /// </summary>
    public static class ActivityResultHelper
    {
        private static readonly Dictionary<int, (TaskCompletionSource<Intent> Task, Action<Intent> OnResult)> pending = new Dictionary<int, (TaskCompletionSource<Intent>, Action<Intent>)>();

        public static Task<Intent> StartAsync(Intent intent, int requestCode, Action<Intent> onCreate, Action<Intent> onResult)
        {
            TaskCompletionSource<Intent> tcs = new TaskCompletionSource<Intent>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (pending) pending[requestCode] = (tcs, onResult);
            onCreate?.Invoke(intent);
            MainActivity.CurrentActivity.StartActivityForResult(intent, requestCode);
            return tcs.Task;
        }

        /// <summary>
        /// Completes the request of the code: with the data when it is Ok, else as canceled
        /// </summary>
        public static void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            (TaskCompletionSource<Intent> Task, Action<Intent> OnResult) request;
            lock (pending)
            {
                if (!pending.Remove(requestCode, out request)) return;
            }
            if (resultCode != Result.Ok)
            {
                request.Task.TrySetCanceled();
                return;
            }
            request.OnResult?.Invoke(data);
            request.Task.TrySetResult(data);
        }
    }
}
