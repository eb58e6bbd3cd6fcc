// Stand-in for Android.App / Android.OS / Android.Runtime / Android.Views / Android.Widget /
// Android.Graphics (Android can't be had here): only the members that this code base calls.
// Activity keeps the requests it starts; the example or a test plays the host and drives the
// lifecycle (PerformCreate, PerformResume, DeliverResult) as Android does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value) => values[key] = value;

        public void PutInt(string key, int value) => values[key] = value;

        public void PutStringArray(string key, string[] value) => values[key] = value;

        public string GetString(string key) => values.TryGetValue(key, out object value) ? value as string : null;

        /// <summary>
        /// A value of another type under the key throws InvalidCastException here, while Android's
        /// Bundle logs the mismatch and returns 0.
        /// </summary>
        public int GetInt(string key) => values.TryGetValue(key, out object value) ? (int)value : 0;

        public string[] GetStringArray(string key) => values.TryGetValue(key, out object value) ? value as string[] : null;
    }

    public interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        P = 28,
        Q = 29,
    }

    public static class Build
    {
        /// <summary>
        /// SdkInt can be set and starts at Q here. On Android it is read-only and gives the
        /// device's API level.
        /// </summary>
        public static class VERSION
        {
            /// <summary>The device's API level</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
    }
}

namespace Android.Views
{
    public class View
    {
        public Android.OS.IBinder WindowToken { get; set; }

        public bool HasFocus { get; set; }

        public void ClearFocus() => HasFocus = false;
    }

    public class Window
    {
        public View DecorView { get; } = new View();

        public Android.Graphics.Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public class InputMethodManager
    {
        /// <summary>Window tokens whose soft input was hidden</summary>
        public List<Android.OS.IBinder> Hidden { get; } = new List<Android.OS.IBinder>();

        /// <summary>
        /// Every call records the token and returns true, while Android returns false when the
        /// request is not handled.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            Hidden.Add(windowToken);
            return true;
        }
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : Android.Views.View
    {
        public LinearLayout(Context context)
        {
        }

        public Orientation Orientation { get; set; }

        public List<Android.Views.View> Children { get; } = new List<Android.Views.View>();

        public void AddView(Android.Views.View child) => Children.Add(child);
    }

    public class EditText : Android.Views.View
    {
        public EditText(Context context)
        {
        }

        public string Text { get; set; }

        public Android.Graphics.Color TextColor { get; private set; }

        public void SetTextColor(Android.Graphics.Color color) => TextColor = color;
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Style
        {
            public const int ThemeDeviceDefaultDialogAlert = 16974545;
            public const int ThemeDeviceDefaultLightDialogAlert = 16974546;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.App
{
    using Android.Content.PM;

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool ResizeableActivity { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataMimeType { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public class Activity : Context
    {
        /// <summary>Requests that the activity started for a result (intent, request code)</summary>
        public List<(Intent Intent, int RequestCode)> StartedForResult { get; } = new List<(Intent, int)>();

        /// <summary>Raised when the activity starts another one for a result, as the host sees it</summary>
        public event Action<Intent, int> ActivityStarted;

        public Intent Intent { get; set; }

        public override Context ApplicationContext => Android.App.Application.Context;

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public Android.Views.View CurrentFocus { get; set; }

        /// <summary>
        /// Nothing is launched here. The request is recorded and ActivityStarted is raised, and
        /// OnActivityResult runs only when the host calls DeliverResult. Android starts the target
        /// activity and calls back by itself.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            StartedForResult.Add((intent, requestCode));
            ActivityStarted?.Invoke(intent, requestCode);
        }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformResume() => OnResume();

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        public void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public class Dialog : IDisposable
    {
        internal System.Action Dismissed;

        public bool IsShowing { get; protected set; }

        public void Show() => IsShowing = true;

        public void Dismiss()
        {
            IsShowing = false;
            Dismissed?.Invoke();
        }

        public void Dispose()
        {
        }
    }

    public class AlertDialog : Dialog
    {
        private readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();
        private EventHandler<DialogMultiChoiceClickEventArgs> itemHandler;

        public string Title { get; private set; }

        public string Message { get; private set; }

        public string[] Items { get; private set; }

        public Android.Views.View View { get; private set; }

        public int Theme { get; private set; }

        /// <summary>Button captions: negative first, then positive</summary>
        public List<string> Buttons => buttons.ConvertAll(b => b.Text);

        /// <summary>Presses the button with the caption, as the user does; the dialog then closes</summary>
        public void Press(string text)
        {
            // The handler always gets which = 0 here, whereas Android passes BUTTON_POSITIVE (-1)
            // or BUTTON_NEGATIVE (-2).
            buttons.Find(b => b.Text == text).Handler?.Invoke(this, new DialogClickEventArgs(0));
            Dismiss();
        }

        /// <summary>Ticks or unticks an item, as the user does</summary>
        public void Tick(int which, bool isChecked)
        {
            itemHandler?.Invoke(this, new DialogMultiChoiceClickEventArgs(which, isChecked));
        }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context, int theme)
            {
                dialog.Theme = theme;
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetView(Android.Views.View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add((text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add((text, handler));
                return this;
            }

            /// <summary>
            /// checkedItems is ignored, so no item starts out ticked as it would on Android.
            /// </summary>
            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.itemHandler = handler;
                return this;
            }

            /// <summary>
            /// Every call returns the same dialog instance, while Android's Create builds a new
            /// dialog each time.
            /// </summary>
            public AlertDialog Create() => dialog;
        }
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter : IDisposable
    {
        /// <summary>The device's adapter, or null when it has none</summary>
        public static BluetoothAdapter DefaultAdapter { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Turns the adapter on at once and returns true. Android enables it asynchronously and can
        /// return false.
        /// </summary>
        public bool Enable() => IsEnabled = true;

        public void Dispose()
        {
        }
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : IDisposable
    {
        public bool IsWifiEnabled { get; set; }

        /// <summary>
        /// Always applies the change and returns true, whatever Build.VERSION.SdkInt says. On
        /// Android, apps targeting Q or later get false and the radio is left as it is.
        /// </summary>
        public bool SetWifiEnabled(bool enabled)
        {
            IsWifiEnabled = enabled;
            return true;
        }

        public void Dispose()
        {
        }
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback
    {
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class WebView : Android.Views.View
    {
        public WebView(Context context)
        {
        }

        /// <summary>Objects that page scripts reach by name</summary>
        public Dictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new Dictionary<string, Java.Lang.Object>();

        /// <summary>URLs and scripts loaded, in order</summary>
        public List<string> Loaded { get; } = new List<string>();

        public WebViewClient WebViewClient { get; private set; }

        public WebChromeClient WebChromeClient { get; private set; }

        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => JavascriptInterfaces[name] = obj;

        public void RemoveJavascriptInterface(string name) => JavascriptInterfaces.Remove(name);

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        /// <summary>
        /// Pages finish synchronously inside this call, whereas Android loads asynchronously and
        /// calls OnPageFinished later.
        /// </summary>
        public void LoadUrl(string url)
        {
            Loaded.Add(url);
            if (!url.StartsWith("javascript:")) WebViewClient?.OnPageFinished(this, url);
        }

        /// <summary>
        /// The script is only recorded: it never runs, and resultCallback is never called.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => Loaded.Add(script);
    }
}
