using System;
using System.IO;
using Android.Content;
using Android.Runtime;
using Le.Droid;

namespace LeDroid.Tests
{
    /// <summary>
    /// Plays Android's part: a fresh app context and data folder, and the main activity started with an intent
    /// </summary>
    public static class AppStart
    {
        public static MainActivity Start(Intent intent = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "LeDroid.Tests", Guid.NewGuid().ToString("N"));
            Xamarin.Essentials.FileSystem.AppDataDirectory = Path.Combine(folder, "files");
            Android.App.Application.Context = new ApplicationEx(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Xamarin.Essentials.Platform.AppContext = null;
            MainActivity activity = new MainActivity { Intent = intent };
            activity.PerformCreate(null);
            activity.PerformResume();
            return activity;
        }
    }
}
