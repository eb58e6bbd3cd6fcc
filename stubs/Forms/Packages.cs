// Stand-ins for the Android-only packages Rg.Plugins.Popup, Xamarin.FFImageLoading.Forms,
// Xamarin.CommunityToolkit and Xamarin.GooglePlayServices.Location (not served here): only the
// members that this code base calls. The location settings are the device's, set by its host.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Android.Content.Context context) => IsInitialized = true;
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer) => IsInitialized = true;
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int ResolutionRequired = 6;
    }

    public class ApiException : System.Exception
    {
        public ApiException(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class ResolvableApiException : ApiException
    {
        public ResolvableApiException() : base(CommonStatusCodes.ResolutionRequired)
        {
        }

        public void StartResolutionForResult(Android.App.Activity activity, int requestCode)
        {
            activity.StartActivityForResult(new Android.Content.Intent("com.google.android.gms.location.settings.CHECK_SETTINGS"), requestCode);
        }
    }
}

namespace Android.Gms.Location
{
    public class LocationRequest
    {
        public int Priority { get; private set; }

        public static LocationRequest Create() => new LocationRequest();

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }
    }

    public class LocationSettingsRequest
    {
        public List<LocationRequest> Requests { get; } = new List<LocationRequest>();

        public class Builder
        {
            private readonly LocationSettingsRequest request = new LocationSettingsRequest();

            public Builder AddLocationRequest(LocationRequest locationRequest)
            {
                request.Requests.Add(locationRequest);
                return this;
            }

            public LocationSettingsRequest Build() => request;
        }
    }

    public class LocationSettingsResponse
    {
    }

    public class SettingsClient
    {
        public Task<LocationSettingsResponse> CheckLocationSettingsAsync(LocationSettingsRequest request)
        {
            // The request is ignored in this stub: the outcome comes only from the two
            // LocationServices flags. The exception is thrown at the call, whereas Play services
            // returns a task that faults.
            if (!LocationServices.IsLocationEnabled) throw LocationServices.IsLocationChangeable ? new Android.Gms.Common.Apis.ResolvableApiException() : new Android.Gms.Common.Apis.ApiException(8502);
            return Task.FromResult(new LocationSettingsResponse());
        }
    }

    public static class LocationServices
    {
        /// <summary>Whether the device's location is on</summary>
        public static bool IsLocationEnabled { get; set; }

        /// <summary>Whether the user can turn the location on; else the check fails with no resolution</summary>
        public static bool IsLocationChangeable { get; set; } = true;

        public static SettingsClient GetSettingsClient(Android.App.Activity activity) => new SettingsClient();
    }
}
