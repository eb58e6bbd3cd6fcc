/*
 * Shows a title-only MyDialogFragment on the activity held in the static CurrentActivity, which
 * must be set before Show is called. In the same transaction, Show first removes any fragment
 * already carrying the same tag, so the new dialog replaces it; every exception is swallowed.
 */
using Le.Features.Dialogs;

using ResourceProtection;

namespace Le.Droid.Features.Dialogs
{
    /// <summary>
    /// Base class that encapsulates common Android dialog functionality
    /// </summary>
    public class MyBaseDialog
    {
        private MyDialogFragment dialogFragment;

        public static MainActivity CurrentActivity { private get; set; }

        public void Show(string title)
        {
            try
            {
                var trans = CurrentActivity.SupportFragmentManager.BeginTransaction();
                var prev = CurrentActivity.SupportFragmentManager.FindFragmentByTag(ResourceLoader.ReadStringAt(1068));

                if (prev != null)
                {
                    trans.Remove(prev);
                }

                trans.DisallowAddToBackStack();

                dialogFragment = MyDialogFragment.Instance(CurrentActivity, title);
                dialogFragment.Show(trans, ResourceLoader.ReadStringAt(1068));
            }
            catch { }
        }
    }
}
