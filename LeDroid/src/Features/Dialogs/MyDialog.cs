/*
 * Shows one Android dialog fragment under the tag "dialog" and lets callers await which button was
 * pressed. Show creates the fragment and shows it on the main thread. If the activity is inactive,
 * it puts Reshow in MainActivity.Activated so the same fragment can be shown later, then awaits
 * the fragment's result. The fields _fragment and _tcs are shared across calls: ForceDismiss
 * dismisses the current fragment and returns _tcs's task, which Show's finally block completes
 * with 0 after disposing the fragment.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Le.Features.Dialogs;
using Xamarin.Forms;

namespace Le.Droid.Features.Dialogs
{
    public class MyDialog : IMyDialog
    {
        private MyDialogFragment _fragment;
        private TaskCompletionSource<int> _tcs;

        /// <summary>
        /// Returns null instead of a result when a dialog is already showing, when showing fails,
        /// or on any exception.
        /// </summary>
        public async Task<MyDialogResult> Show(DialogType type, string title, string message, string accept, string cancel = null, params string[] args)
        {
            // Stays true except on the early return below, so the finally block leaves alone the
            // _fragment that belongs to the dialog already on screen.
            bool shouldDispose = true;
            try
            {
                FragmentManager fragmentManager = MainActivity.CurrentActivity.SupportFragmentManager;
                FragmentTransaction fragmentTransaction = fragmentManager.BeginTransaction();
                try
                {
                    // A failure in this lookup is swallowed and treated as no dialog being
                    // present.
                    Fragment previous = fragmentManager.FindFragmentByTag("dialog");
                    if (previous != null)
                    {
                        shouldDispose = false;
                        return null;
                    }
                }
                catch { }

                _fragment = MyDialogFragment.NewInstance(MainActivity.CurrentActivity, type, title, message, accept, cancel, args);
                
                if(MainActivity.IsActive)
                {
                    bool isSucceed = await Xamarin.Forms.Device.InvokeOnMainThreadAsync<bool>(() =>
                    {
                        try
                        {
                            _fragment.Show(fragmentManager, "dialog");
                            return true;
                        }
                        catch(Exception e)
                        {
                            System.Diagnostics.Debug.WriteLine(e.Message);
                            return false;
                        }
                    });
                    if (!isSucceed) return null;
                }
                else
                {
                    // The fragment is created but not shown here; Reshow clears this slot and
                    // shows the same _fragment, while this call keeps waiting on its result below.
                    MainActivity.Activated = Reshow;
                }
                
                return await _fragment.GetResult();
            }
            catch(Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return null;
            }
            finally
            {
                // Completing _tcs here finishes the task that ForceDismiss returned, so that task
                // resolves only after the fragment is disposed.
                if (_fragment != null && shouldDispose)
                {
                    _fragment.Dispose();
                    _fragment = null;
                    _tcs?.TrySetResult(0);
                }
            }
        }

        public void Reshow()
        {
            try
            {
                MainActivity.Activated = null;
                FragmentManager fragmentManager = MainActivity.CurrentActivity.SupportFragmentManager;
                Xamarin.Forms.Device.InvokeOnMainThreadAsync<bool>(() =>
                {
                    try
                    {
                        _fragment.Show(fragmentManager, "dialog");
                        return true;
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine(e.Message);
                        return false;
                    }
                });
            }
            catch(Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        public Task<int> ForceDismiss()
        {
            try
            {
                if (_fragment != null)
                {
                    _tcs = new TaskCompletionSource<int>();
                    _fragment.Dismiss();
                    _fragment.SetCancel();
                    return _tcs.Task;
                }
                else return null;
            }
            finally
            {
                // _tcs is cleared here only if Show already completed it; otherwise Show's finally
                // block completes it later.
                if (_tcs != null && _tcs.Task.IsCompleted)
                {
                    _tcs = null;
                }
            }
        }
    }
}
