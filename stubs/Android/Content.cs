// Stand-in for Android.App / Android.Content / Android.Content.Res (Android can't be had here):
// only the members that this code base calls. System services are served by name and
// broadcasts reach the receivers registered for their action.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 1073741824,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class DialogMultiChoiceClickEventArgs : DialogClickEventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked) : base(which)
        {
            IsChecked = isChecked;
        }

        public bool IsChecked { get; }
    }

    public class Context
    {
        public const string InputMethodService = "input_method";
        public const string WifiService = "wifi";

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Context ApplicationContext => this;

        private readonly Dictionary<string, object> services = new Dictionary<string, object>();
        private readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        public void AddSystemService(string name, object service)
        {
            services[name] = service;
        }

        public object GetSystemService(string name)
        {
            return services.TryGetValue(name, out object service) ? service : null;
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            // Always returns null, while Android returns the current sticky broadcast that matches
            // the filter, if there is one.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Key == receiver) == 0) throw new ArgumentException("Receiver not registered");
            }
        }

        /// <summary>
        /// Receivers run synchronously on the calling thread and are matched by action alone.
        /// Android delivers asynchronously on the main thread and also matches categories and data.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            List<KeyValuePair<BroadcastReceiver, IntentFilter>> targets;
            lock (receivers) targets = receivers.FindAll(r => r.Value.Actions.Contains(intent.Action));
            foreach (KeyValuePair<BroadcastReceiver, IntentFilter> target in targets) target.Key.OnReceive(this, intent);
        }
    }

    public class Intent
    {
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri data) : this(action)
        {
            Data = data;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; private set; }

        public List<string> Categories { get; } = new List<string>();

        public ActivityFlags Flags { get; private set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out object value) ? value as string : null;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras[name] = value;
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            // A value of another type under the name throws InvalidCastException here, while
            // Android returns defaultValue.
            return extras.TryGetValue(name, out object value) ? (bool)value : defaultValue;
        }
    }

    public class IntentFilter
    {
        internal readonly List<string> Actions = new List<string>();

        public void AddAction(string action)
        {
            Actions.Add(action);
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public class Configuration
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class Resources
    {
        public static Resources System { get; } = new Resources();

        public Configuration Configuration { get; } = new Configuration();
    }
}

namespace Android.App
{
    using Android.Content;

    public class Application : Context
    {
        public Application()
        {
        }

        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public static Context Context { get; set; } = new Context();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 33554432,
    }

    public class PendingIntent
    {
        private readonly Context context;
        private readonly Intent intent;

        private PendingIntent(Context context, Intent intent)
        {
            this.context = context;
            this.intent = intent;
        }

        public Intent Intent => intent;

        /// <summary>
        /// requestCode and flags are ignored. Send broadcasts the intent at once through the given
        /// context.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent);
        }

        public void Send()
        {
            context.SendBroadcast(intent);
        }
    }
}
