/*
 * Registers the application class for Android, keeps one public flag and passes the native handle
 * to the base class.
 */
using Android.App;
using Android.Runtime;

using System;

namespace Le.Droid
{
	[Application]
    public class ApplicationEx : Android.App.Application
    {
        #region Variables

        public bool IsActivate;

        #endregion

        #region Constructors
        public ApplicationEx(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        #endregion
    }
}
