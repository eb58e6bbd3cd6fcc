/*
 * Android helpers for the location permission, Wi-Fi, Bluetooth and the device location setting.
 * When a system screen must be opened, a method subscribes to ActivityResultMessage through
 * MessagingCenter, starts the screen for a result and awaits a TaskCompletionSource that the
 * subscriber completes, then unsubscribes after the await. Subscribers ignore the message
 * contents, so any ActivityResultMessage reaching this object's subscription ends the wait with
 * true. ActivityResultMessage carries an activity result, and its Key names the MessagingCenter
 * message.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Le.Features.Dialogs;
using Le.Features.Permissions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Android.Gms.Location;
using Android.Gms.Common.Apis;
using Android.Net;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Le.Droid.Features.Permissions
{
    public class MyPermission : IMyPermission
    {
        /// <summary>
        /// Acts only when the status is Denied. If Android says a rationale should be shown, the
        /// app's own rationale dialog comes first and the system request is made only when its
        /// positive button is chosen; otherwise it requests directly. It returns true whatever the
        /// resulting status.
        /// </summary>
        public async Task<bool> GetLocationWhenInUse(string appName, string msg, string next, string skip)
        {
            var status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            if (status == PermissionStatus.Denied)
            {
                var okClick = true;

                if (Xamarin.Essentials.Permissions.ShouldShowRationale<Xamarin.Essentials.Permissions.LocationWhenInUse>())
                {
                    var permissionResult = await DependencyService.Get<IMyDialog>().Show(DialogType.RationaleForLocation_Others, appName, msg, next, skip);
                    okClick = permissionResult.PositiveButtonSelected;
                }

                if (okClick)
                    status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            }
            return true;
        }

        /// <summary>
        /// Lists the names of communication functions that are switched off. Wi-Fi is the only one
        /// checked, so the array is empty when Wi-Fi is on or no WifiManager is available.
        /// </summary>
        public string[] GetNeedsCommunicationFunction()
        {
            List<string> result = new List<string>();
            var manager = Le.Droid.MainActivity.CurrentActivity.ApplicationContext.GetSystemService(Android.Content.Context.WifiService) as WifiManager;
            if(manager != null)
                if(!manager.IsWifiEnabled) result.Add(message.Wifi);
            return result.ToArray();
        }

        /// <summary>
        /// Matches target against message.Bluetooth and message.Wifi; any other value resolves
        /// false.
        /// </summary>
        public async Task<bool> TurnOnCommunicationFunction(string target)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            bool result;

            if(target == message.Bluetooth)
            {
                using (BluetoothAdapter bluetoothAdapter = BluetoothAdapter.DefaultAdapter)
                {
                    if (bluetoothAdapter != null)
                    {
                        if (!bluetoothAdapter.IsEnabled)
                        {
                            // Enable only requests the change, so this polls every 10 ms for up to
                            // 3000 ms. The result is true whether or not the adapter came on, and
                            // also when there is no adapter.
                            bluetoothAdapter.Enable();
                            DateTime start = DateTime.Now;
                            while (!bluetoothAdapter.IsEnabled && (DateTime.Now - start).TotalMilliseconds <= 3000)
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }
                }
                tcs.SetResult(true);
            }
            else if(target == message.Wifi)
            {
                using (WifiManager wifiManager = Le.Droid.MainActivity.CurrentActivity.ApplicationContext.GetSystemService(Android.Content.Context.WifiService) as WifiManager)
                {
                    if (wifiManager != null)
                    {
                        if (!wifiManager.IsWifiEnabled)
                        {
                            // From Android 10 on, the Wi-Fi settings panel is opened with request
                            // code 238 and the task completes when the activity result message
                            // arrives; older versions switch Wi-Fi on directly.
                            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                            {
                                MessagingCenter.Subscribe<ActivityResultMessage>(this, ActivityResultMessage.Key, sender =>
                                {
                                    tcs.SetResult(true);
                                });
                                Intent panelIntent = new Intent(Android.Provider.Settings.Panel.ActionWifi);
                                panelIntent.AddFlags(ActivityFlags.NoHistory);
                                Le.Droid.MainActivity.CurrentActivity.StartActivityForResult(panelIntent, 238);
                            }
                            else
                            {
                                wifiManager.SetWifiEnabled(true);
                                tcs.SetResult(true);
                            }
                        }
                        else
                        {
                            tcs.SetResult(true);
                        }
                    }
                    else
                    {
                        tcs.SetResult(false);
                    }
                }
            }
            else
            {
                tcs.SetResult(false);
            }

            result = await tcs.Task;
            // Unsubscribing does no harm on paths that never subscribed.
            MessagingCenter.Unsubscribe<ActivityResultMessage>(this, ActivityResultMessage.Key);
            return result;
        }


        /// <summary>
        /// Below Android 10 it returns true without checking. Otherwise it checks the location
        /// settings for a location request, and a failed check surfaces as an ApiException.
        /// </summary>
        public async Task<bool> TurnOnGPS()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Q) return true;

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            try
            {
                var locationRequest = LocationRequest.Create();
                locationRequest.SetPriority(100);
                LocationSettingsRequest.Builder builder = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);
                var client = LocationServices.GetSettingsClient(Le.Droid.MainActivity.CurrentActivity);
                await client.CheckLocationSettingsAsync(builder.Build());

                tcs.SetResult(true);
            }
            catch (ApiException exception)
            {
                switch (exception.StatusCode)
                {
                    // Starts the system resolution screen with request code 255 and waits for the
                    // activity result message, resolving true without reading the user's answer.
                    case CommonStatusCodes.ResolutionRequired: // Location Not Enabled
                        MessagingCenter.Subscribe<ActivityResultMessage>(this, ActivityResultMessage.Key, sender =>
                        {
                            tcs.SetResult(true);
                        });
                        ResolvableApiException resolvable = (ResolvableApiException)exception;
                        resolvable.StartResolutionForResult(Le.Droid.MainActivity.CurrentActivity, 255);
                        break;

                    // Any other status code resolves false; exceptions of other types are not
                    // caught here.
                    default:
                        tcs.SetResult(false);
                        break;
                }
            }

            bool result = await tcs.Task;
            MessagingCenter.Unsubscribe<ActivityResultMessage>(this, ActivityResultMessage.Key);
            return result;
        }
    }

    public class ActivityResultMessage
    {
        public static string Key = nameof(ActivityResultMessage);

        public int RequestCode { get; set; }
        public object ResultCode { get; set; }
        public object Data { get; set; }
    }
}
