/*
 * Exercises each platform service that the Android project registers with DependencyService, using
 * fake Android classes and a fresh MainActivity for every test. Activity results are answered
 * synchronously from the activity's ActivityStarted event; this works because ActivityResultHelper
 * records the pending request before it starts the activity. Dialogs are found through the
 * fragment manager by tag and driven by pressing their buttons. The tests cover contact picking,
 * saving a shared file into a created document, hiding the keyboard, locale mapping, the dialog
 * types, permission and radio switching, GPS resolution and the barcode web view bridge.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Database;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using Le;
using Le.Droid;
using Le.Droid.Features.Dialogs;
using Le.Features.Contacts;
using Le.Features.Dialogs;
using Le.Features.Keyboard;
using Le.Features.Localization;
using Le.Features.Permissions;
using Le.Features.Share;
using Le.Helpers;
using Le.Pages.Views;
using ResourceProtection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Uri = Android.Net.Uri;

namespace LeDroid.Tests
{
    public class ServicesTests
    {
        private static readonly Uri ContactUri = Uri.Parse("content://com.android.contacts/contacts/lookup/7");
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own activity, context
        /// and data folder.
        /// </summary>
        private readonly MainActivity activity = AppStart.Start();

        /// <summary>
        /// Empty binder, used only as a distinct window token that is compared by reference.
        /// </summary>
        private class WindowToken : IBinder
        {
        }

        /// <summary>
        /// Column names and selections are read from ResourceLoader by offset instead of being
        /// written out here.
        /// </summary>
        private static string Column(int offset) => ResourceLoader.ReadStringAt(offset);

        /// <summary>
        /// With no rows it yields an empty result, which the provider returns for every query it
        /// does not recognize.
        /// </summary>
        private static ICursor Cursor(string[] columns, params string[][] rows)
        {
            MatrixCursor cursor = new MatrixCursor(columns);
            foreach (string[] row in rows) cursor.AddRow(row);
            return cursor;
        }

        /// <summary>The device's contacts provider: contact 7 with its data rows</summary>
        private void AddContactsProvider()
        {
            // Each branch matches one query the contact reader makes for contact 7, matched by
            // URI, by selection text or by selection arguments.
            activity.ApplicationContext.ContentResolver.AddProvider((uri, projection, selection, args) =>
            {
                if (uri.Equals(ContactUri))
                    return projection != null ? Cursor(new[] { Column(1106) }, new[] { "7" }) : Cursor(new[] { Column(1422), Column(1432) }, new[] { "7", "Hanako Sato" });
                if (uri.ToString().StartsWith(ContactsContract.CommonDataKinds.Phone.ContentUri + "?") && selection == Column(1518) && args[0] == "7")
                    return Cursor(new[] { Column(1266) }, new[] { "03-1234-5678" }, new string[] { null }, new[] { "090-1234-5678" });
                if (uri.ToString().StartsWith(ContactsContract.CommonDataKinds.Email.ContentUri + "?") && args[0] == "7")
                    return Cursor(new[] { Column(1266) });
                if (selection == Column(1546) && args.SequenceEqual(new[] { Column(1604), "7" }))
                    return Cursor(new[] { Column(1664), Column(1678), Column(1692), Column(1706), Column(1720) }, new[] { "Hanako", "M", "Sato", null, "Ms" });
                if (selection == Column(1122) && args.SequenceEqual(new[] { "7", Column(1180) }))
                    return Cursor(new[] { Column(1266) }, new[] { "1-2-3 Chiyoda" }, new[] { "4-5 Osaka" });
                if (selection == Column(1280) && args.SequenceEqual(new[] { "7", Column(1346) }))
                    return Cursor(new[] { Column(1266) }, new[] { "Example Co." });
                return Cursor(new[] { Column(1266) });
            });
        }

        /// <summary>
        /// Registers an answer that delivers the given result as soon as an activity is started
        /// with that request code; other codes are left unanswered.
        /// </summary>
        private void Answer(int requestCode, Result result, Func<Intent> data)
        {
            activity.ActivityStarted += (intent, code) =>
            {
                // The data is built only when the request arrives, and a null factory delivers no
                // intent.
                if (code == requestCode) activity.DeliverResult(code, result, data?.Invoke());
            };
        }

        /// <summary>The task's result, failing the test where the task never completes</summary>
        private static async Task<T> Within<T>(Task<T> task)
        {
            // Fails if the task has not completed within 5000 ms; awaiting it again then yields
            // its result or rethrows its exception.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(5000)));
            return await task;
        }

        /// <summary>
        /// Returns null when no fragment with the tag is shown; otherwise the fragment's dialog is
        /// cast to the fake AlertDialog.
        /// </summary>
        private AlertDialog Shown(string tag = "dialog") => (AlertDialog)((DialogFragment)activity.SupportFragmentManager.FindFragmentByTag(tag))?.Dialog;

        [Fact]
        public async Task Contacts_picks_and_reads_the_contact()
        {
            AddContactsProvider();
            Answer(11004, Result.Ok, () => new Intent("picked") { Data = ContactUri });
            // The picker returns ContactUri, and everything else in the Contact comes from the
            // provider queries above.
            Contact contact = await DependencyService.Get<IContacts>().PickContactAsync();
            // The picker is started with the contacts content URI as its data.
            Assert.Equal(ContactsContract.Contacts.ContentUri, activity.StartedForResult.Single().Intent.Data);
            Assert.Equal(("7", "Hanako Sato", "Hanako", "M", "Sato", "Ms"), (contact.Id, contact.DisplayName, contact.FirstName, contact.MiddleName, contact.LastName, contact.Prefix));
            Assert.Equal(new[] { "03-1234-5678", "090-1234-5678" }, contact.PhoneNumbers);
            Assert.Empty(contact.EmailAddresses);
            Assert.Equal(new[] { "1-2-3 Chiyoda", "4-5 Osaka" }, contact.Addresses);
            Assert.Equal("Example Co.", contact.Company);
        }

        [Fact]
        public async Task Contacts_returns_null_when_no_contact_is_picked()
        {
            AddContactsProvider();
            NavigationHelper.IsLocked = true;
            Intent picked = null;
            activity.ActivityStarted += (intent, code) => activity.DeliverResult(code, picked == null ? Result.Canceled : Result.Ok, picked);
            // A canceled pick gives null and releases the navigation lock.
            Assert.Null(await DependencyService.Get<IContacts>().PickContactAsync());
            Assert.False(NavigationHelper.IsLocked);
            // Contact 8 is unknown to the provider, so every query comes back empty and the pick
            // gives null.
            picked = new Intent("picked") { Data = Uri.Parse("content://com.android.contacts/contacts/lookup/8") };
            Assert.Null(await DependencyService.Get<IContacts>().PickContactAsync());
        }

        /// <summary>
        /// Writes a two-byte image into a temporary folder and wraps it in a request titled Label.
        /// </summary>
        private static ShareFileRequest ShareRequest()
        {
            string image = Path.Combine(Path.GetTempPath(), "LeDroid.Tests", "label.png");
            Directory.CreateDirectory(Path.GetDirectoryName(image));
            File.WriteAllBytes(image, new byte[] { 0x89, 0x50 });
            return new ShareFileRequest("Label", new ShareFile(image));
        }

        [Fact]
        public async Task Share_writes_the_file_to_the_created_document()
        {
            Uri document = Uri.Parse("content://documents/document/label.png");
            activity.ApplicationContext.ContentResolver.PutFile(document, new byte[0]);
            // The document picker is answered under request code 16 with the created document's
            // URI.
            Answer(16, Result.Ok, () => new Intent("created") { Data = document });
            Assert.True(await DependencyService.Get<IShare>().RequestAsync(ShareRequest()));
            Intent intent = activity.StartedForResult.Single().Intent;
            // The picker is asked to create a document named after the shared file.
            Assert.Equal((Intent.ActionCreateDocument, "label.png"), (intent.Action, intent.GetStringExtra(Intent.ExtraTitle)));
            // The file's bytes are copied into the document through the content resolver.
            Assert.Equal(new byte[] { 0x89, 0x50 }, activity.ApplicationContext.ContentResolver.GetFile(document));
        }

        [Fact]
        public async Task Share_cancelled_or_failed_returns_false()
        {
            Intent created = null;
            // The first request is canceled while created is null; the second is answered Ok with
            // a document the resolver has no file for.
            activity.ActivityStarted += (intent, code) => activity.DeliverResult(code, created == null ? Result.Canceled : Result.Ok, created);
            Assert.False(await DependencyService.Get<IShare>().RequestAsync(ShareRequest()));
            created = new Intent("created") { Data = Uri.Parse("content://documents/document/missing") };
            // A document that can't be written to also gives false.
            Assert.False(await DependencyService.Get<IShare>().RequestAsync(ShareRequest()));
        }

        [Fact]
        public void Keyboard_is_hidden_for_the_focused_window()
        {
            InputMethodManager inputMethod = new InputMethodManager();
            Android.App.Application.Context.AddSystemService(Context.InputMethodService, inputMethod);
            // The focused view carries the token that HideKeyboard has to pass to the input
            // manager.
            activity.CurrentFocus = new Android.Views.View { WindowToken = new WindowToken() };
            activity.Window.DecorView.HasFocus = true;
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            Assert.Same(activity.CurrentFocus.WindowToken, Assert.Single(inputMethod.Hidden));
            // Focus is also taken away from the window's decor view.
            Assert.False(activity.Window.DecorView.HasFocus);
        }

        [Theory]
        [InlineData("ja", "JP", "ja-JP")]
        [InlineData("in", "ID", "id-ID")]
        [InlineData("gsw", "CH", "de-CH")]
        [InlineData("sr", "RS_#Latn", "sr")]
        public void Localization_maps_the_device_locale(string language, string country, string culture)
        {
            Java.Util.Locale.Default = new Java.Util.Locale(language, country);
            ILocalization localization = DependencyService.Get<ILocalization>();
            Assert.Equal(culture, localization.GetCurrentCultureInfo().Name);
            // SetLocale applies the culture as the current UI culture.
            localization.SetLocale(new System.Globalization.CultureInfo(culture));
            Assert.Equal(culture, System.Globalization.CultureInfo.CurrentUICulture.Name);
        }

        [Theory]
        [InlineData(DialogType.Alert, "OK", true)]
        [InlineData(DialogType.Confirm, "OK", true)]
        [InlineData(DialogType.Confirm, "Cancel", false)]
        [InlineData(DialogType.Checkbox, "Cancel", false)]
        [InlineData(DialogType.Checkbox, "OK", true)]
        public async Task Dialog_button_gives_the_result(DialogType type, string button, bool positive)
        {
            // Every dialog is shown under the "dialog" tag with its title and message; a button
            // press completes the task and removes the dialog.
            Task<MyDialogResult> result = DependencyService.Get<IMyDialog>().Show(type, "Title", "Message", "OK", "Cancel");
            Assert.Equal(("Title", "Message"), (Shown().Title, Shown().Message));
            Shown().Press(button);
            Assert.Equal(positive, (await result).PositiveButtonSelected);
            Assert.Null(Shown());
        }

        [Theory]
        [InlineData("OK", true)]
        [InlineData("Cancel", false)]
        public async Task Input_dialog_returns_the_typed_text_even_when_cancelled(string button, bool positive)
        {
            // The first extra argument pre-fills the input box, which is the dialog's only child
            // view.
            Task<MyDialogResult> result = DependencyService.Get<IMyDialog>().Show(DialogType.Input, "Name", "Layout name", "OK", "Cancel", "Label 1");
            EditText input = (EditText)((LinearLayout)Shown().View).Children.Single();
            Assert.Equal("Label 1", input.Text);
            input.Text = "Price tag";
            Shown().Press(button);
            // The typed text is returned whichever button is pressed.
            Assert.Equal((positive, "Price tag"), ((await result).PositiveButtonSelected, (await result).InputText));
        }

        [Fact]
        public async Task Multi_choice_returns_the_ticked_states_on_both_buttons()
        {
            IMyDialog dialog = DependencyService.Get<IMyDialog>();
            // The extra arguments become the items; ticking 0 and 2 and then unticking 0 leaves
            // false, false, true.
            Task<MyDialogResult> result = dialog.Show(DialogType.MultiChoice, "Items", null, "OK", "Cancel", "A", "B", "C");
            Assert.Equal(new[] { "A", "B", "C" }, Shown().Items);
            Shown().Tick(0, true);
            Shown().Tick(2, true);
            Shown().Tick(0, false);
            Shown().Press("OK");
            Assert.Equal(new[] { false, false, true }, (await result).CheckedState);
            result = dialog.Show(DialogType.MultiChoice, "Items", null, "OK", "Cancel", "A", "B");
            Shown().Tick(1, true);
            Shown().Press("Cancel");
            Assert.False((await result).PositiveButtonSelected);
            // The ticked states are reported even when Cancel is pressed.
            Assert.Equal(new[] { false, true }, (await result).CheckedState);
        }

        [Fact]
        public async Task Second_dialog_is_refused_while_one_is_shown_and_force_dismiss_cancels_it()
        {
            IMyDialog dialog = DependencyService.Get<IMyDialog>();
            // With nothing shown, ForceDismiss returns null itself rather than a task.
            Assert.Null(dialog.ForceDismiss());
            Task<MyDialogResult> first = dialog.Show(DialogType.Confirm, "First", "Message", "OK", "Cancel");
            // While the first dialog is up, a second Show completes at once with a null result and
            // the first dialog stays shown.
            Assert.Null(await dialog.Show(DialogType.Alert, "Second", "Message", "OK"));
            Assert.Equal("First", Shown().Title);
            Task<int> dismissed = null;
            // Called from a worker thread, ForceDismiss closes the first dialog as a negative
            // answer, and its own task completes with 0.
            await Task.Run(() => { dismissed = dialog.ForceDismiss(); });
            Assert.False((await first).PositiveButtonSelected);
            Assert.Null(Shown());
            Assert.Equal(0, await Within(dismissed));
            MyDialogFragment fragment = MyDialogFragment.NewInstance(activity, DialogType.Confirm, "Third", "Message", "OK", "Cancel");
            fragment.Show(activity.SupportFragmentManager, "dialog");
            // SetCancel makes the result negative even though OK is pressed.
            fragment.SetCancel();
            Shown().Press("OK");
            Assert.False((await fragment.GetResult()).PositiveButtonSelected);
        }

        [Fact]
        public void Base_dialog_replaces_the_one_it_showed_before()
        {
            new MyBaseDialog().Show("Printing");
            // The base dialog uses its own tag, read from ResourceLoader; a second Show replaces
            // the dialog with a new one titled by the new text.
            AlertDialog first = Shown(Column(1068));
            new MyBaseDialog().Show("Printed");
            Assert.NotSame(first, Shown(Column(1068)));
            Assert.Equal("Printed", Shown(Column(1068)).Title);
        }

        [Fact]
        public async Task Location_permission_shows_the_rationale_and_requests_only_when_needed()
        {
            Permissions.Requested.Clear();
            // With a Denied status and a rationale, a rationale dialog titled with the app name is
            // shown and no request is made.
            Permissions.Statuses[typeof(Permissions.LocationWhenInUse)] = PermissionStatus.Denied;
            Permissions.Rationales.Add(typeof(Permissions.LocationWhenInUse));
            IMyPermission permission = DependencyService.Get<IMyPermission>();
            Task<bool> asked = permission.GetLocationWhenInUse("Layout Editor", "Finds printers", "Next", "Skip");
            Assert.Equal("Layout Editor", Shown().Title);
            // Dismissing the rationale still lets the call finish with true.
            DependencyService.Get<IMyDialog>().ForceDismiss();
            Assert.True(await asked);
            Assert.Empty(Permissions.Requested);
            // Without a rationale the permission is requested exactly once, and the call returns
            // true.
            Permissions.Rationales.Clear();
            Assert.True(await permission.GetLocationWhenInUse("Layout Editor", "Finds printers", "Next", "Skip"));
            Assert.Equal(typeof(Permissions.LocationWhenInUse), Assert.Single(Permissions.Requested));
        }

        [Fact]
        public async Task Wifi_is_reported_when_off_and_turned_on_through_the_panel_or_directly()
        {
            WifiManager wifi = new WifiManager();
            Android.App.Application.Context.AddSystemService(Context.WifiService, wifi);
            IMyPermission permission = DependencyService.Get<IMyPermission>();
            // The fake wifi manager starts with wifi off, so wifi is listed under its localized
            // name.
            Assert.Equal(new[] { message.Wifi }, permission.GetNeedsCommunicationFunction());
            // On Q the wifi settings panel is opened for a result under request code 238.
            Build.VERSION.SdkInt = BuildVersionCodes.Q;
            Answer(238, Result.Ok, null);
            Assert.True(await permission.TurnOnCommunicationFunction(message.Wifi));
            Assert.Equal(Android.Provider.Settings.Panel.ActionWifi, activity.StartedForResult.Single().Intent.Action);
            // On P no panel is started; afterwards the manager reports wifi on and nothing is
            // listed as needed.
            Build.VERSION.SdkInt = BuildVersionCodes.P;
            Assert.True(await permission.TurnOnCommunicationFunction(message.Wifi));
            Build.VERSION.SdkInt = BuildVersionCodes.Q;
            Assert.True(wifi.IsWifiEnabled);
            Assert.Empty(permission.GetNeedsCommunicationFunction());
            // With wifi already on the call returns true, and an unknown name such as NFC gives
            // false.
            Assert.True(await Within(permission.TurnOnCommunicationFunction(message.Wifi)));
            Assert.False(await Within(permission.TurnOnCommunicationFunction("NFC")));
            // Bluetooth is turned on through the default adapter.
            BluetoothAdapter.DefaultAdapter = new BluetoothAdapter();
            Assert.True(await permission.TurnOnCommunicationFunction(message.Bluetooth));
            Assert.True(BluetoothAdapter.DefaultAdapter.IsEnabled);
        }

        [Fact]
        public async Task Gps_off_asks_for_the_resolution_and_on_needs_none()
        {
            Android.Gms.Location.LocationServices.IsLocationEnabled = false;
            // With location off, a resolution is started under request code 255 and answered Ok.
            Answer(255, Result.Ok, null);
            Assert.True(await DependencyService.Get<IMyPermission>().TurnOnGPS());
            Assert.Equal(255, activity.StartedForResult.Single().RequestCode);
            Android.Gms.Location.LocationServices.IsLocationEnabled = true;
            Assert.True(await DependencyService.Get<IMyPermission>().TurnOnGPS());
            // With location on, no further activity is started.
            Assert.Single(activity.StartedForResult);
            Android.Gms.Location.LocationServices.IsLocationEnabled = false;
            Android.Gms.Location.LocationServices.IsLocationChangeable = false;
            // When location can't be changed, the call gives false and does not hang.
            Assert.False(await Within(DependencyService.Get<IMyPermission>().TurnOnGPS()));
            // Restored because the flag is static and would otherwise carry over into later tests.
            Android.Gms.Location.LocationServices.IsLocationChangeable = true;
        }

        [Fact]
        public void Barcode_bridge_reaches_the_view_until_the_renderer_is_disposed()
        {
            string read = null;
            BarcodeWebView view = new BarcodeWebView { Uri = "file:///android_asset/barcode.html" };
            view.RegisterAction(data => read = data);
            // Creating the renderer activates the view and adds a JavaScript interface named
            // JSBridge.
            WebViewRenderer renderer = RendererFactory.CreateRendererWithContext(view, activity);
            Assert.True(view.IsActivated);
            JSBridge bridge = (JSBridge)renderer.Control.JavascriptInterfaces["JSBridge"];
            // The bridge passes page data to the action registered on the view.
            bridge.InvokeAction("4901234567894");
            Assert.Equal("4901234567894", read);
            view.ExecuteJs("scan()");
            // ExecuteJs loads a javascript: URL; loaded scripts that define functions are filtered
            // out of the check.
            Assert.Equal(new[] { "file:///android_asset/barcode.html", "javascript:scan()" }, renderer.Control.Loaded.Where(url => !url.Contains("function")));
            renderer.Dispose();
            bridge.InvokeAction("4900000000000");
            // After Dispose the bridge no longer reaches the view, and the view is also
            // deactivated.
            Assert.Equal(("4901234567894", false), (read, view.IsActivated));
            renderer.SetElement(new WebView());
            // A renderer given a new element carries no JavaScript interfaces over.
            Assert.Empty(renderer.Control.JavascriptInterfaces);
        }
    }
}
