// Stand-in for the AndroidX packages (Android-only, not served here): only the members that
// this code base calls. A shown DialogFragment builds its dialog through OnCreateDialog and
// stays in its FragmentManager under its tag until it is dismissed.
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        public bool RetainInstance { get; set; }

        public FragmentActivity Activity => Manager?.Activity;

        internal FragmentManager Manager { get; set; }
    }

    public class FragmentManager
    {
        private readonly Dictionary<string, Fragment> fragments = new Dictionary<string, Fragment>();
        internal FragmentManager(FragmentActivity activity)
        {
            Activity = activity;
        }

        internal FragmentActivity Activity { get; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => tag != null && fragments.TryGetValue(tag, out Fragment fragment) ? fragment : null;

        internal void Add(Fragment fragment, string tag)
        {
            fragment.Tag = tag;
            fragment.Manager = this;
            fragments[tag] = fragment;
        }

        internal void Remove(Fragment fragment)
        {
            if (fragment.Tag != null && FindFragmentByTag(fragment.Tag) == fragment) fragments.Remove(fragment.Tag);
        }
    }

    public class FragmentTransaction
    {
        private readonly FragmentManager manager;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Removal happens at once in this stub, whereas in AndroidX a transaction's operations
        /// take effect only when it is committed and executed.
        /// </summary>
        public FragmentTransaction Remove(Fragment fragment)
        {
            manager.Remove(fragment);
            return this;
        }

        public FragmentTransaction DisallowAddToBackStack() => this;

        internal FragmentManager Manager => manager;
    }

    public class DialogFragment : Fragment
    {
        public bool Cancelable { get; set; } = true;

        /// <summary>The dialog that is on screen</summary>
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog();

        public void Show(FragmentManager manager, string tag) => Show(manager.BeginTransaction(), tag);

        public int Show(FragmentTransaction transaction, string tag)
        {
            // Here the fragment can be found by its tag and its dialog is built before Show
            // returns, and 0 is returned; AndroidX commits the add for later execution and returns
            // the commit's identifier.
            transaction.Manager.Add(this, tag);
            Dialog = OnCreateDialog(null);
            if (Dialog == null) return 0;
            Dialog.Dismissed = () => Manager?.Remove(this);
            Dialog.Show();
            return 0;
        }

        public void Dismiss()
        {
            Dialog?.Dismiss();
            Manager?.Remove(this);
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }
    }
}
