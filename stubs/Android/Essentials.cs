// Stand-in for the Android members of Xamarin.Essentials (the served package is a reference
// assembly whose members throw): only the members that this code base calls. Permission
// states and the user's answers to permission requests are the device's, set by its host.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        private static Android.Content.Context appContext;

        public static Android.Content.Context AppContext
        {
            get => appContext ?? Android.App.Application.Context;
            set => appContext = value;
        }

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            AppContext = activity.ApplicationContext;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4,
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        /// <summary>Status of each permission on the device</summary>
        public static Dictionary<Type, PermissionStatus> Statuses { get; } = new Dictionary<Type, PermissionStatus>();

        /// <summary>Permissions whose rationale the device wants shown</summary>
        public static HashSet<Type> Rationales { get; } = new HashSet<Type>();

        /// <summary>What the user answers to a request of each permission</summary>
        public static Dictionary<Type, PermissionStatus> Answers { get; } = new Dictionary<Type, PermissionStatus>();

        /// <summary>Permissions requested from the user, in order</summary>
        public static List<Type> Requested { get; } = new List<Type>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(Statuses.TryGetValue(typeof(TPermission), out PermissionStatus status) ? status : PermissionStatus.Unknown);
        }

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new()
        {
            return Rationales.Contains(typeof(TPermission));
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            Requested.Add(typeof(TPermission));
            Statuses[typeof(TPermission)] = Answers.TryGetValue(typeof(TPermission), out PermissionStatus answer) ? answer : PermissionStatus.Denied;
            return CheckStatusAsync<TPermission>();
        }
    }

    public enum AppTheme
    {
        Unspecified = 0,
        Light = 1,
        Dark = 2,
    }

    public static class AppInfo
    {
        public static AppTheme RequestedTheme { get; set; } = AppTheme.Light;
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
            FileName = System.IO.Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; set; }
    }

    public class ShareFileRequest
    {
        public ShareFileRequest(string title, ShareFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }

        public ShareFile File { get; set; }
    }
}

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>The app's data folder on the device</summary>
        public static string AppDataDirectory { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "files");
    }
}
