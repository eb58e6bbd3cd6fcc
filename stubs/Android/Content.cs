// Stand-in for Android.App / Android.Content / Android.Content.Res (Android can't be had here):
// only the members that this code base calls. System services are served by name and
// broadcasts reach the receivers registered for their action.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public class Context
    {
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
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Key == receiver) == 0) throw new ArgumentException("Receiver not registered");
            }
        }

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

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }

        public Intent PutExtra(string name, bool value)
        {
            extras[name] = value;
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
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
