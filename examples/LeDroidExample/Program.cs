/*
 * Prepares an app data folder and an application context, then starts MainActivity with a view
 * intent for a file: URI and prints the path and bytes the app ends up with. It then registers a
 * content provider that answers only one content: URI with a one-row cursor and sends that URI in
 * a new intent. Next it subscribes to ActivityResultMessage and delivers two activity results, the
 * second a cancel of 11002 while NavigationHelper.IsLocked is set. Last, it hands the activity to
 * Services.Run and blocks until that finishes.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Le;
using Le.Droid;
using Le.Droid.Features.Permissions;
using Le.Features;
using Le.Helpers;
using Xamarin.Forms;
using Uri = Android.Net.Uri;

namespace LeDroidExample
{
    /// <summary>
    /// Does Android's part: starts the app with a file handed in by another app, then delivers
    /// activity results. Everything else runs in the app's own code.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string folder = Path.Combine(Path.GetTempPath(), "LeDroidExample");
            Directory.CreateDirectory(folder);
            // Set before the activity exists, so code that reads AppDataDirectory during startup
            // sees the temp folder.
            Xamarin.Essentials.FileSystem.AppDataDirectory = Path.Combine(folder, "files");
            // The context must be assigned before any Android call below, since each of them reads
            // Application.Context.
            Android.App.Application.Context = new ApplicationEx(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);

            // Another app hands in a file: URI
            string sharedPath = Path.Combine(folder, "label.lel");
            File.WriteAllBytes(sharedPath, new byte[] { 1, 2, 3, 4 });
            MainActivity activity = new MainActivity { Intent = new Intent(Intent.ActionView, Uri.Parse("file://" + sharedPath)) };
            // Null means no saved state, and resume follows create as it does on a device.
            activity.PerformCreate(null);
            activity.PerformResume();
            Console.WriteLine($"Started: {Xamarin.Forms.Application.Current?.GetType().FullName}");
            PrintShared();

            // Another app hands in a content: URI, served by its provider
            Uri contentUri = Uri.Parse("content://downloads/public_downloads/7");
            ContentResolver resolver = Android.App.Application.Context.ContentResolver;
            resolver.PutFile(contentUri, new byte[] { 9, 8, 7 });
            // The provider returns null for any other URI, and its row holds one value, so it fits
            // only a projection of one column.
            resolver.AddProvider((uri, projection, selection, args) =>
            {
                if (!uri.Equals(contentUri)) return null;
                MatrixCursor cursor = new MatrixCursor(projection);
                cursor.AddRow("/storage/emulated/0/Download/price.lel");
                return cursor;
            });
            activity.PerformNewIntent(new Intent(Intent.ActionView, contentUri));
            PrintShared();

            // Activity results
            MessagingCenter.Subscribe<ActivityResultMessage>(activity, ActivityResultMessage.Key, message =>
                Console.WriteLine($"ActivityResultMessage: request {message.RequestCode}, result {message.ResultCode}, data {((Intent)message.Data)?.Action}"));
            activity.DeliverResult((int)ActivityPrivoder.ActivityRequestCode.RequestScanBarcode, Result.Ok, new Intent("scan"));
            // IsLocked is set just before the cancel, so the printed value shows whether
            // cancelling 11002 clears it.
            NavigationHelper.IsLocked = true;
            activity.DeliverResult(11002, Result.Canceled, null);
            Console.WriteLine($"Navigation locked after cancel of 11002: {NavigationHelper.IsLocked}");

            // Main is synchronous, so it blocks on the task, and GetAwaiter().GetResult() rethrows
            // a failure as itself rather than wrapped in an AggregateException.
            Services.Run(activity).GetAwaiter().GetResult();
        }

        private static void PrintShared()
        {
            Console.WriteLine($"App received: {App.SharedFilePath} [{BitConverter.ToString(File.ReadAllBytes(App.SharedFilePath))}]");
        }
    }
}
