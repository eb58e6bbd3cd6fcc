/*
 * Starts MainActivity through AppStart and checks its Android-side wiring: app and plugin
 * start-up, shared files arriving by file or content URI, activity results forwarded as
 * ActivityResultMessage, and the navigation lock released when a pick is canceled. The tests run
 * one at a time because they share static state such as App.SharedFilePath, MessagingCenter and
 * NavigationHelper.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Database;
using Le;
using Le.Droid;
using Le.Droid.Features.Permissions;
using Le.Features;
using Le.Features.Dialogs;
using Le.Helpers;
using Xamarin.Forms;
using Xunit;
using Uri = Android.Net.Uri;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LeDroid.Tests
{
    public class MainActivityTests
    {
        [Fact]
        public void Start_loads_the_app_and_registers_the_platform_services()
        {
            MainActivity activity = AppStart.Start();
            // Start makes the activity current, installs App and initializes the toolkit and popup
            // plugins, and the assembly registrations make MyDialog the IMyDialog service.
            Assert.Same(activity, MainActivity.CurrentActivity);
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            Assert.True(Xamarin.CommunityToolkit.Helpers.XCT.IsInitialized);
            Assert.True(Rg.Plugins.Popup.Popup.IsInitialized);
            Assert.IsType<Le.Droid.Features.Dialogs.MyDialog>(DependencyService.Get<IMyDialog>());
        }

        [Fact]
        public void File_uri_hands_the_file_to_the_app()
        {
            string shared = Path.Combine(Path.GetTempPath(), "LeDroid.Tests", "label.lel");
            Directory.CreateDirectory(Path.GetDirectoryName(shared));
            File.WriteAllBytes(shared, new byte[] { 1, 2, 3 });
            // A view intent with a file URI is handled during create: the file is copied into the
            // app data folder under its own name, and the intent is then cleared.
            MainActivity activity = AppStart.Start(new Intent(Intent.ActionView, Uri.Parse("file://" + shared)));
            Assert.Equal("label.lel", Path.GetFileName(App.SharedFilePath));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(App.SharedFilePath));
            Assert.Null(activity.Intent);
        }

        [Fact]
        public void Content_uri_hands_the_provider_file_to_the_app()
        {
            MainActivity activity = AppStart.Start();
            Uri uri = Uri.Parse("content://downloads/public_downloads/7");
            // The bytes come from the content resolver, while the file name comes from the path
            // column that the provider returns.
            activity.ApplicationContext.ContentResolver.PutFile(uri, new byte[] { 9, 8 });
            activity.ApplicationContext.ContentResolver.AddProvider((queried, projection, selection, args) =>
            {
                MatrixCursor cursor = new MatrixCursor(projection);
                if (queried.Equals(uri)) cursor.AddRow("/storage/emulated/0/Download/price.lel");
                return cursor;
            });
            // An activity that is already running gets the content URI through a new intent rather
            // than at create.
            activity.PerformNewIntent(new Intent(Intent.ActionView, uri));
            Assert.Equal("price.lel", Path.GetFileName(App.SharedFilePath));
            Assert.Equal(new byte[] { 9, 8 }, File.ReadAllBytes(App.SharedFilePath));
        }

        [Theory]
        [InlineData(ActivityPrivoder.ActivityRequestCode.RequestWaitProperty)]
        [InlineData(ActivityPrivoder.ActivityRequestCode.RequestScanBarcode)]
        [InlineData(ActivityPrivoder.ActivityRequestCode.RequestVoiceCapture)]
        public void Activity_result_of_each_request_arrives_as_message(ActivityPrivoder.ActivityRequestCode requestCode)
        {
            MainActivity activity = AppStart.Start();
            List<ActivityResultMessage> messages = new List<ActivityResultMessage>();
            // The subscription is made before the results are delivered and removed after them, so
            // only these results are collected.
            MessagingCenter.Subscribe<ActivityResultMessage>(this, ActivityResultMessage.Key, messages.Add);
            Intent data = new Intent("result");
            activity.DeliverResult((int)requestCode, Result.Ok, data);
            // A code outside ActivityRequestCode is not forwarded, so only one message arrives.
            activity.DeliverResult(11003, Result.Ok, data);
            MessagingCenter.Unsubscribe<ActivityResultMessage>(this, ActivityResultMessage.Key);
            ActivityResultMessage message = Assert.Single(messages);
            Assert.Equal((int)requestCode, message.RequestCode);
            Assert.Equal(Result.Ok, message.ResultCode);
            Assert.Same(data, message.Data);
        }

        [Theory]
        [InlineData(11002)]
        [InlineData(11004)]
        public void Cancelled_pick_unlocks_navigation_and_a_pick_does_not(int requestCode)
        {
            MainActivity activity = AppStart.Start();
            // An Ok result for these codes keeps navigation locked, and only a canceled result
            // unlocks it.
            NavigationHelper.IsLocked = true;
            activity.DeliverResult(requestCode, Result.Ok, new Intent("picked"));
            Assert.True(NavigationHelper.IsLocked);
            activity.DeliverResult(requestCode, Result.Canceled, null);
            Assert.False(NavigationHelper.IsLocked);
        }
    }
}
