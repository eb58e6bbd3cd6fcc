// Stand-in for the Android members of Xamarin.Essentials (the served package is a reference
// assembly whose members throw): only the members that this code base calls.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Android.Content.Context AppContext { get; set; } = Android.App.Application.Context;
    }
}
