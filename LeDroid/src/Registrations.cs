using Xamarin.Forms;

[assembly: Dependency(typeof(Le.Droid.Features.Contacts.Contacts))]
[assembly: Dependency(typeof(Le.Droid.Features.Share.Share))]
[assembly: Dependency(typeof(Le.Droid.Features.Keyboard.KeyboardHelper))]
[assembly: Dependency(typeof(Le.Droid.Features.Localization.Localization))]
[assembly: Dependency(typeof(Le.Droid.Features.Dialogs.MyDialog))]
[assembly: Dependency(typeof(Le.Droid.Features.Permissions.MyPermission))]
[assembly: ExportRenderer(typeof(Le.Pages.Views.BarcodeWebView), typeof(Le.Droid.BarcodeWebViewRenderer))]
