/*
 * Acts as the single launcher activity that starts the Forms application and passes Android
 * callbacks on to shared code. OnCreate publishes itself through static CurrentActivity
 * properties, initializes popups, Essentials, Forms, image caching and the toolkit, then loads
 * App. Activity results go to ActivityResultHelper, and for three request codes they are also
 * broadcast through MessagingCenter as ActivityResultMessage. The static IsActive follows resume
 * and pause, and OnResume fires the Activated callback. Files opened from other apps arrive
 * through the intent filters and are handed to App.OpenSharedFile from both OnResume and
 * OnNewIntent.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

using FFImageLoading.Forms.Platform;

using Le.Droid.Features.Permissions;
using Le.Features;
using Le.Features.Log;
using Le.Helpers;

using Rg.Plugins.Popup;

using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

using File = Java.IO.File;
using Path = System.IO.Path;
using Log = Le.Features.Log.Log;

namespace Le.Droid
{
    /// <summary>
    /// SingleTask keeps one instance, so a later view intent reaches OnNewIntent instead of
    /// starting a new activity. Declaring the screen size and orientation changes keeps a rotation
    /// from recreating the activity.
    /// </summary>
    [Activity(Label = "ALVIRIO Layout Editor", Theme = "@style/MainTheme", MainLauncher = true, ResizeableActivity = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTask, Exported = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault }, DataSchemes = new[] { ContentResolver.SchemeContent, ContentResolver.SchemeFile }, DataMimeType = "application/octet-stream")]
    [IntentFilter(new[] { "android.intent.action.VIEW" }, Categories = new[] { "android.intent.category.DEFAULT" }, DataSchemes = new[] { "file", "content" }, DataMimeType = "*/*")]
    public class MainActivity : FormsAppCompatActivity
    {
        // Holds the live activity; it is set in OnCreate, and the private setter means only this
        // class can change it.
        private static MainActivity currentActivity;
        public static MainActivity CurrentActivity
        {
            get { return currentActivity; }
            private set { currentActivity = value; }
        }

        #region Variables

        // True after OnCreate and OnResume and false after OnPause; the public setter lets other
        // code change it as well.
        static bool isActive = false;
        public static bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        #region Screen Activation Event
        // A single callback run on each resume; assigning a new one replaces the earlier handler
        // instead of adding to it.
        static Action activated = null;
        public static Action Activated
        {
            get { return activated; }
            set { activated = value; }
        }

        #endregion

        #endregion

        #region Events
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Published first, so code run by LoadApplication can already reach this activity
            // through the static properties.
            MainActivity.CurrentActivity = this;
            Le.Droid.Features.Dialogs.MyBaseDialog.CurrentActivity = this;
            IsActive = true;

            Rg.Plugins.Popup.Popup.Init(this);
            Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);
            new Startup.ToolkitInitializer().Initialize();
            Window.SetStatusBarColor(Android.Graphics.Color.Black);

            // Comes last, after every library the Forms App may use has been initialized.
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Essentials gets the permission result first, so its pending permission requests can
            // complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Every result goes to the helper whatever its code; the switch below only adds
            // broadcasts.
            ActivityResultHelper.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                // Wait for Properties Modification Completion
                case (int)ActivityPrivoder.ActivityRequestCode.RequestWaitProperty:
                    // The same kind of message is sent for all three codes, so a receiver must
                    // read RequestCode to tell them apart.
                    Xamarin.Forms.MessagingCenter.Send(new Le.Droid.Features.Permissions.ActivityResultMessage() {
                        RequestCode = requestCode,
                        ResultCode = resultCode,
                        Data = data
                    },
                    Le.Droid.Features.Permissions.ActivityResultMessage.Key);
                    break;

                // Barcode Reader Result
                case (int)ActivityPrivoder.ActivityRequestCode.RequestScanBarcode:
                    Xamarin.Forms.MessagingCenter.Send(new Le.Droid.Features.Permissions.ActivityResultMessage() {
                        RequestCode = requestCode,
                        ResultCode = resultCode,
                        Data = data
                    },
                    Le.Droid.Features.Permissions.ActivityResultMessage.Key);
                    break;

                // Voice Capture Result
                case (int)ActivityPrivoder.ActivityRequestCode.RequestVoiceCapture:
                    Xamarin.Forms.MessagingCenter.Send(new Le.Droid.Features.Permissions.ActivityResultMessage() {
                        RequestCode = requestCode,
                        ResultCode = resultCode,
                        Data = data
                    },
                    Le.Droid.Features.Permissions.ActivityResultMessage.Key);
                    break;

                // Unlock Timeout when device pickup activity result is canceled
                case 11002:
                case 11004:
                    // Unlock timeout timer (Because, when device pick up activity finishes, app get focus then timeout timer works)
                    if (resultCode == Result.Canceled)
                    {
                        // Results other than Canceled go straight to break and leave the process
                        // locked.
                        NavigationHelper.UnlockProcess();   // Timeout
                    }
                    break;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            IsActive = true;

            // Runs on every resume, including the first one right after OnCreate.
            if (Activated != null)
                Activated();

            // This covers the launch intent; Intent is set to null after a successful hand-over,
            // so a later resume does not open the same file again.
            CheckIntent(this.Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // A view intent sent to the running activity arrives here and is checked directly,
            // without being stored in Intent.
            CheckIntent(intent);
        }

        private void CheckIntent(Intent intent)
        {
            if(intent != null)
            {
                // MAIN is accepted, so a plain launch also passes this test, but it usually
                // carries no Data and is skipped below.
                if (intent.Action == "android.intent.action.VIEW" ||
                    intent.Action == "android.intent.action.VIEW_DOWNLOADS" ||
                    intent.Action == "android.intent.action.MAIN" ||
                    intent.Action == "android.intent.action.OPEN_DOCUMENT")
                {
                    try
                    {
                        if (intent.Data != null)
                        {
                            string fileName = "";

                            // File URIs take the name from the path, while content URIs ask the
                            // provider for its data column. The name stays empty if the provider
                            // returns no row.
                            if(intent.Data.Scheme == "file")
                            {
                                fileName = Path.GetFileName(intent.Data.Path);
                            }
                            else if(intent.Data.Scheme == "content")
                            {
                                string[] proj = { Android.Provider.MediaStore.Files.FileColumns.Data };

                                using (var c = Xamarin.Essentials.Platform.AppContext.ContentResolver.Query(intent.Data, proj, null, null, null))
                                {
                                    if (c != null && c.MoveToFirst())
                                    {
                                        // Example: a column value of
                                        // /storage/emulated/0/Download/layout.bin gives
                                        // layout.bin.
                                        fileName = Path.GetFileName(c.GetString(0));
                                    }                                    
                                }
                            }

							// The stream is opened from the URI itself, not from the resolved
							// path, so it can still be read when fileName is empty.
							App.OpenSharedFile(Xamarin.Essentials.Platform.AppContext.ContentResolver.OpenInputStream(intent.Data), fileName);
						}

						// Cleared only after the file has been handed over; if an exception comes
						// first, Intent stays set and the next OnResume tries again.
						this.Intent = null;
					}
					catch (Exception ex)
					{
						// An error ocurred in while checking intent data
						Log.Error("MainActivity", ex.Message, "CheckIntent", 174);
					}
                }
            }
            
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Cleared so that code reading IsActive can tell the activity is paused.
            IsActive = false;
        }

        #endregion
    }
}
