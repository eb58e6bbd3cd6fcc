/*
 * Builds and shows one Android alert-style dialog for each fragment instance and turns the user's
 * button press into an awaitable MyDialogResult. A factory packs the dialog type, title, message,
 * button captions and a string array into the fragment's argument Bundle. OnCreateDialog later
 * reads them back under the same ResourceLoader keys and builds the matching AlertDialog. Each
 * instance owns one TaskCompletionSource: callers await GetResult, and the first button handler or
 * SetCancel call that runs completes it. The dialog is made non-cancelable, so only those paths
 * finish the task.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;

using AndroidX.Fragment.App;

using Xamarin.Essentials;

using Le.Features.Dialogs;

using ResourceProtection;

namespace Le.Droid.Features.Dialogs
{
    public class MyDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        private readonly Context context;
        /// <summary>
        /// Set only when OnCreateDialog succeeds; the multi-choice button handlers dismiss it
        /// explicitly.
        /// </summary>
        private AlertDialog alertDialog;

        /// <summary>
        /// False until OnCreateDialog has built the dialog, then mirrors whether Android is
        /// currently showing it.
        /// </summary>
        public bool IsActive
        {
            get
            {
                if (alertDialog == null)
                {
                    return false;
                }

                return alertDialog.IsShowing;
            }
        }

        /// <summary>
        /// Stores only the title in the arguments; any exception while building returns null
        /// instead of throwing.
        /// </summary>
        public static MyDialogFragment Instance(Context context, string title)
        {
            try
            {
                Bundle args = new Bundle();
                args.PutString(ResourceLoader.ReadStringAt(980), title);

                MyDialogFragment myDialogFragment = new MyDialogFragment(context);
                myDialogFragment.Arguments = args;
                return myDialogFragment;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The args array has two uses: its first entry is the starting text for Input dialogs, and
        /// the whole array is the item list for MultiChoice dialogs. cancel may be null, since
        /// Alert dialogs never read it. Returns null if building the Bundle throws.
        /// </summary>
        public static MyDialogFragment NewInstance(Context context, DialogType type, string title, string message, string accept, string cancel = null, params string[] args)
        {
            try
            {
                Bundle fragArgs = new Bundle();
                fragArgs.PutInt(ResourceLoader.ReadStringAt(994), (int)type);
                fragArgs.PutString(ResourceLoader.ReadStringAt(980), title);
                fragArgs.PutString(ResourceLoader.ReadStringAt(1006), message);
                fragArgs.PutString(ResourceLoader.ReadStringAt(1024), accept);
                fragArgs.PutString(ResourceLoader.ReadStringAt(1040), cancel);
                fragArgs.PutString(ResourceLoader.ReadStringAt(980), title);
                fragArgs.PutStringArray(ResourceLoader.ReadStringAt(1056), args);
                return new MyDialogFragment(context)
                {
                    Arguments = fragArgs
                };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Created once per fragment, so a fragment delivers at most one result; a later button press
        /// or SetCancel leaves it as it is. The fragment is retained when Android recreates the
        /// activity, so the caller still gets the result.
        /// </summary>
        private readonly TaskCompletionSource<MyDialogResult> taskCompletionSource = new TaskCompletionSource<MyDialogResult>();

        public MyDialogFragment(Context context)
        {
            this.context = context;
            RetainInstance = true;
        }

        public MyDialogFragment() : this(null)
        {
        }

        /// <summary>
        /// Picks a device-default dialog theme from the app's requested theme, then sets the
        /// message, buttons and extra views by DialogType before creating and storing the
        /// AlertDialog. Returns null if any step throws.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            try
            {
                // The activity that hosts the fragment now, which is a new one after a recreation
                Context context = Activity ?? this.context;
                LinearLayout layout = new LinearLayout(context);
                layout.Orientation = Orientation.Vertical;
                DialogType type = (DialogType)Arguments.GetInt(ResourceLoader.ReadStringAt(994));
                AlertDialog.Builder builder;
                bool IsDarkMode = false;

                // A dark app theme selects the dark alert style and sets the flag that makes the
                // input text white; a failure while reading the theme falls back to the light
                // style.
                try
                {
                    if (AppInfo.RequestedTheme == AppTheme.Dark)
                    {
                        builder = new AlertDialog.Builder(context, Android.Resource.Style.ThemeDeviceDefaultDialogAlert);
                        IsDarkMode = true;
                    }
                    else
                    {
                        builder = new AlertDialog.Builder(context, Android.Resource.Style.ThemeDeviceDefaultLightDialogAlert);
                    }
                }
                catch
                {
                    builder = new AlertDialog.Builder(context, Android.Resource.Style.ThemeDeviceDefaultLightDialogAlert);
                }

                builder.SetTitle(Arguments.GetString(ResourceLoader.ReadStringAt(980)));

                // Alert has only a positive button, while Confirm and Checkbox also add a negative
                // one; the results of all three carry empty InputText and null CheckedState.
                switch (type)
                {
                    case DialogType.Alert:
                        builder.SetMessage(Arguments.GetString(ResourceLoader.ReadStringAt(1006)));
                        builder.SetPositiveButton(Arguments.GetString(ResourceLoader.ReadStringAt(1024)), PositiveButton);
                        break;

                    case DialogType.Confirm:
                        builder.SetMessage(Arguments.GetString(ResourceLoader.ReadStringAt(1006)));
                        builder.SetNegativeButton(Arguments.GetString(ResourceLoader.ReadStringAt(1040)), NegativeButton);
                        builder.SetPositiveButton(Arguments.GetString(ResourceLoader.ReadStringAt(1024)), PositiveButtonConfirm);
                        break;

                    case DialogType.Input:
                        builder.SetMessage(Arguments.GetString(ResourceLoader.ReadStringAt(1006)));
                        string[] values = Arguments.GetStringArray(ResourceLoader.ReadStringAt(1056));
                        EditText input = new EditText(context);
                        // The EditText is seeded from the first args entry and is the only child
                        // of the vertical layout.
                        input.Text = values[0];
                        if (IsDarkMode)
                        {
                            input.SetTextColor(Color.White);
                        }
                        layout.AddView(input);
                        builder.SetView(layout);
                        // Both handlers read input.Text at click time, so the result carries
                        // whatever the user typed, even when cancelling.
                        builder.SetNegativeButton(Arguments.GetString(ResourceLoader.ReadStringAt(1040)), (o, e) =>
                        {
                            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = false, InputText = input.Text, CheckedState = null });
                        });
                        builder.SetPositiveButton(Arguments.GetString(ResourceLoader.ReadStringAt(1024)), (o, e) =>
                        {
                            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = true, InputText = input.Text, CheckedState = null });
                        });
                        break;

                    case DialogType.Checkbox:
                        builder.SetMessage(Arguments.GetString(ResourceLoader.ReadStringAt(1006)));
                        builder.SetNegativeButton(Arguments.GetString(ResourceLoader.ReadStringAt(1040)), NegativeButtonCheckbox);
                        builder.SetPositiveButton(Arguments.GetString(ResourceLoader.ReadStringAt(1024)), PositiveButtonCheckbox);
                        break;

                    case DialogType.MultiChoice:
                        string[] items = Arguments.GetStringArray(ResourceLoader.ReadStringAt(1056));
                        // A new bool array starts all false, so every item begins unticked, and
                        // the listener sets the entry at the clicked index. Example: items
                        // {"A","B","C"} with only B ticked gives {false, true, false}.
                        bool[] checkedStates = new bool[items.Length];
                        builder.SetMultiChoiceItems(items, checkedStates, (o, e) =>
                        {
                            checkedStates[e.Which] = e.IsChecked;
                        });
                        builder.SetNegativeButton(Arguments.GetString(ResourceLoader.ReadStringAt(1040)), (o, e) =>
                        {
                            alertDialog.Dismiss();
                            // Cancelling still returns the tick states, so callers must check
                            // PositiveButtonSelected before using them.
                            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = false, InputText = "", CheckedState = checkedStates });
                        });
                        builder.SetPositiveButton(Arguments.GetString(ResourceLoader.ReadStringAt(1024)), (o, e) =>
                        {
                            alertDialog.Dismiss();
                            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = true, InputText = "", CheckedState = checkedStates });
                        });
                        break;
                }

                // Blocks dismissal by the back button or an outside touch, leaving the buttons and
                // SetCancel as the only ways to complete the task.
                Cancelable = false;
                alertDialog = builder.Create();
                return alertDialog;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Every call returns the same Task, which completes when a button is pressed or SetCancel
        /// runs.
        /// </summary>
        public Task<MyDialogResult> GetResult()
        {
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Completes the task as a negative answer with no text or states, but does not dismiss the
        /// dialog. If a button has already set the result, the exception from SetResult is
        /// swallowed.
        /// </summary>
        public void SetCancel()
        {
            try
            {
                if (taskCompletionSource != null)
                {
                    taskCompletionSource.SetResult(new MyDialogResult() { PositiveButtonSelected = false, InputText = "", CheckedState = null });
                }
            }
            catch { }
        }

        /// <summary>
        /// These named handlers serve Alert, Confirm and Checkbox dialogs and differ only in the
        /// PositiveButtonSelected flag they report.
        /// </summary>
        private void PositiveButton(object o, DialogClickEventArgs e)
        {
            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = true, InputText = "", CheckedState = null });
        }

        private void NegativeButton(object o, DialogClickEventArgs e)
        {
            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = false, InputText = "", CheckedState = null });
        }

        private void PositiveButtonConfirm(object o, DialogClickEventArgs e)
        {
            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = true, InputText = "", CheckedState = null });
        }

        private void NegativeButtonCheckbox(object o, DialogClickEventArgs e)
        {
            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = false, InputText = "", CheckedState = null });
        }

        private void PositiveButtonCheckbox(object o, DialogClickEventArgs e)
        {
            taskCompletionSource.TrySetResult(new MyDialogResult() { PositiveButtonSelected = true, InputText = "", CheckedState = null });
        }
    }
}
