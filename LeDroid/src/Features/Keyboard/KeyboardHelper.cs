/*
 * Hides the soft keyboard for the current activity and clears its input focus, logging the error
 * instead of throwing if anything fails.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Le.Features.Keyboard;
using System;
using Xamarin.Essentials;
using Application = Android.App.Application;

namespace Le.Droid.Features.Keyboard
{
    public class KeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            try
            {
                Context context = Application.Context;

                var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                if (inputMethodManager != null)
                {
                    // Null when no view has focus; the hide call is still made with that token.
                    IBinder windowToken = Le.Droid.MainActivity.CurrentActivity.CurrentFocus?.WindowToken;

                    inputMethodManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);

                    // Runs only when the input method service was found, after the hide request.
                    Le.Droid.MainActivity.CurrentActivity.Window.DecorView.ClearFocus();
                }
            }
            catch (Exception ex)
            {
                Le.Features.Log.Log.Error(nameof(KeyboardHelper), ex.Message);
            }
        }
    }
}
