/*
 * Calls the app's platform services one after another through DependencyService and answers what
 * each call waits on: activity results, dialog buttons and provider queries. Run first registers
 * WiFi and input-method managers and a contacts provider on the application context, and hooks
 * ActivityStarted so that four request codes get a result at once. Every call is followed by
 * console output of what it returned or changed. Shown finds the dialog the activity is showing,
 * while ContactsProvider and Cursor build the query answers for a single contact with id 7. The
 * managers, handler and provider are all in place before the first service call that needs them.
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
using Android.Provider;
using Android.Views;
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
using Le.Pages.Views;
using ResourceProtection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Uri = Android.Net.Uri;

namespace LeDroidExample
{
    /// <summary>
    /// Calls each platform service once the way the shared app does, through DependencyService,
    /// and plays the user's and the device's part through the stand-ins.
    /// </summary>
    public static class Services
    {
        /// <summary>
        /// It has no members, so two tokens are equal only when they are the same object, which the
        /// Hidden.Contains check below relies on.
        /// </summary>
        private class WindowToken : Android.OS.IBinder
        {
        }

        public static async Task Run(MainActivity activity)
        {
            Context context = Android.App.Application.Context;
            Uri contactUri = Uri.Parse("content://com.android.contacts/contacts/lookup/7");
            Uri documentUri = Uri.Parse("content://com.android.externalstorage.documents/document/primary%3Alabel.png");
            WifiManager wifi = new WifiManager();
            context.AddSystemService(Context.WifiService, wifi);
            InputMethodManager inputMethod = new InputMethodManager();
            context.AddSystemService(Context.InputMethodService, inputMethod);
            // Contact queries made by PickContactAsync are answered by this provider.
            context.ContentResolver.AddProvider(ContactsProvider(contactUri));

            // The device and the user answer the activities that the app starts
            activity.ActivityStarted += (intent, requestCode) =>
            {
                // Any request code other than these four gets no result from this handler.
                switch (requestCode)
                {
                    case 11004:
                        activity.DeliverResult(requestCode, Result.Ok, new Intent(intent.Action) { Data = contactUri });
                        break;
                    case 16:
                        // An empty file is stored at documentUri before the result is delivered,
                        // so the share has a document to write into, and its bytes are printed
                        // after the share.
                        context.ContentResolver.PutFile(documentUri, new byte[0]);
                        activity.DeliverResult(requestCode, Result.Ok, new Intent(intent.Action) { Data = documentUri });
                        break;
                    case 238:
                        // The state is switched before the result is delivered, so code that
                        // checks it after the result already sees it on.
                        wifi.IsWifiEnabled = true;
                        activity.DeliverResult(requestCode, Result.Ok, null);
                        break;
                    case 255:
                        Android.Gms.Location.LocationServices.IsLocationEnabled = true;
                        activity.DeliverResult(requestCode, Result.Ok, null);
                        break;
                }
            };

            // The 11004 case of the handler answers the pick with contactUri, which the provider
            // then serves.
            Contact contact = await DependencyService.Get<IContacts>().PickContactAsync();
            Console.WriteLine($"Contact: {contact.DisplayName} ({contact.FirstName} {contact.LastName}), phones {string.Join("/", contact.PhoneNumbers)}, e-mails {string.Join("/", contact.EmailAddresses)}, addresses {string.Join("/", contact.Addresses)}, company {contact.Company}");

            string image = Path.Combine(Path.GetTempPath(), "LeDroidExample", "label.png");
            File.WriteAllBytes(image, new byte[] { 0x89, 0x50, 0x4e, 0x47 });
            bool shared = await DependencyService.Get<IShare>().RequestAsync(new ShareFileRequest("Label", new ShareFile(image)));
            Console.WriteLine($"Share: {shared}, document holds [{BitConverter.ToString(context.ContentResolver.GetFile(documentUri))}]");

            // A focused view with its own window token gives HideKeyboard a window to hide the
            // keyboard for.
            activity.CurrentFocus = new Android.Views.View { WindowToken = new WindowToken(), HasFocus = true };
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            Console.WriteLine($"Keyboard hidden for the focused window: {inputMethod.Hidden.Contains(activity.CurrentFocus.WindowToken)}");

            ILocalization localization = DependencyService.Get<ILocalization>();
            // The last locale carries a script tag in its country part; each locale becomes the
            // default before GetCurrentCultureInfo, so the output shows the culture name each one
            // maps to.
            foreach (Java.Util.Locale locale in new[] { new Java.Util.Locale("ja", "JP"), new Java.Util.Locale("en", "US"), new Java.Util.Locale("sr", "RS_#Latn") })
            {
                Java.Util.Locale.Default = locale;
                Console.WriteLine($"Culture of {locale}: {localization.GetCurrentCultureInfo().Name}");
            }
            localization.SetLocale(new System.Globalization.CultureInfo("ja-JP"));
            Console.WriteLine($"Locale set: {System.Globalization.CultureInfo.CurrentUICulture.Name}");

            IMyDialog dialog = DependencyService.Get<IMyDialog>();
            // The task is kept and awaited only after Press, since pressing the button on the
            // shown dialog is what this code uses to answer it.
            Task<MyDialogResult> alert = dialog.Show(DialogType.Alert, "Saved", "The layout was saved.", "OK");
            Shown(activity).Press("OK");
            Console.WriteLine($"Alert: {(await alert).PositiveButtonSelected}");
            Task<MyDialogResult> confirm = dialog.Show(DialogType.Confirm, "Delete", "Delete the layout?", "Delete", "Cancel");
            Shown(activity).Press("Cancel");
            Console.WriteLine($"Confirm: {(await confirm).PositiveButtonSelected}");
            Task<MyDialogResult> input = dialog.Show(DialogType.Input, "Name", "Name of the layout", "OK", "Cancel", "Label 1");
            AlertDialog inputDialog = Shown(activity);
            ((EditText)((LinearLayout)inputDialog.View).Children[0]).Text = "Price tag";
            // The text was set on the first child of the dialog's layout before OK, so the printed
            // InputText shows whether the edit replaced the given "Label 1".
            inputDialog.Press("OK");
            Console.WriteLine($"Input: {(await input).InputText}");
            Task<MyDialogResult> checkbox = dialog.Show(DialogType.Checkbox, "Print", "Print the layout?", "Print", "Later");
            Shown(activity).Press("Print");
            Console.WriteLine($"Checkbox: {(await checkbox).PositiveButtonSelected}");
            Task<MyDialogResult> multiChoice = dialog.Show(DialogType.MultiChoice, "Items", null, "OK", "Cancel", "Name", "Price", "Barcode");
            // The item at index 2 is ticked before OK is pressed, so CheckedState shows the
            // changed entry.
            Shown(activity).Tick(2, true);
            Shown(activity).Press("OK");
            Console.WriteLine($"MultiChoice: {string.Join(", ", (await multiChoice).CheckedState)}");
            new MyBaseDialog().Show("Printing");
            Console.WriteLine($"Base dialog: {Shown(activity).Title}");
            // Dismissing takes the fragment out of the manager, so Shown no longer finds this
            // dialog when the permission code shows its own.
            Shown(activity).Dismiss();

            IMyPermission permission = DependencyService.Get<IMyPermission>();
            // A Denied status with a rationale flag makes the permission call show a rationale
            // dialog first.
            Permissions.Statuses[typeof(Permissions.LocationWhenInUse)] = PermissionStatus.Denied;
            Permissions.Rationales.Add(typeof(Permissions.LocationWhenInUse));
            Task<bool> location = permission.GetLocationWhenInUse("Layout Editor", "Location finds printers nearby.", "Next", "Skip");
            // The rationale is force dismissed instead of answered; Shown runs before ForceDismiss
            // because interpolation holes run left to right.
            Console.WriteLine($"Rationale shown: {Shown(activity).Title}, force dismissed: {await dialog.ForceDismiss()}");
            // Requested.Count shows whether a permission request still went out after the
            // dismissal.
            Console.WriteLine($"Location: {await location}, requested: {Permissions.Requested.Count}");
            string[] needs = permission.GetNeedsCommunicationFunction();
            Console.WriteLine($"Needs: {string.Join(", ", needs)}");
            // needs must hold at least one entry, or needs[0] throws; the 238 case of the handler
            // is what turns WiFi on here.
            Console.WriteLine($"Turn on {needs[0]}: {await permission.TurnOnCommunicationFunction(needs[0])}, wifi on: {wifi.IsWifiEnabled}");
            // A default adapter must exist before the Bluetooth call, and its IsEnabled is read
            // after the call.
            BluetoothAdapter.DefaultAdapter = new BluetoothAdapter();
            Console.WriteLine($"Turn on {message.Bluetooth}: {await permission.TurnOnCommunicationFunction(message.Bluetooth)}, bluetooth on: {BluetoothAdapter.DefaultAdapter.IsEnabled}");
            // The 255 case of the handler switches location on.
            Console.WriteLine($"Turn on GPS: {await permission.TurnOnGPS()}, location on: {Android.Gms.Location.LocationServices.IsLocationEnabled}");

            BarcodeWebView barcodeView = new BarcodeWebView { Uri = "file:///android_asset/barcode.html" };
            barcodeView.RegisterAction(data => Console.WriteLine($"Barcode read: {data}"));
            WebViewRenderer renderer = RendererFactory.CreateRendererWithContext(barcodeView, activity);
            // After the script call, the JSBridge the renderer registered is fetched by that name
            // and invoked with a barcode, which should reach the RegisterAction callback.
            barcodeView.ExecuteJs("startScan()");
            ((JSBridge)renderer.Control.JavascriptInterfaces["JSBridge"]).InvokeAction("4901234567894");
            Console.WriteLine($"Web view loaded: {string.Join(" | ", renderer.Control.Loaded)}");
        }

        /// <summary>
        /// The tag "dialog" is tried first, then a tag read from ResourceLoader; if neither is
        /// found, reading Dialog throws NullReferenceException, and a non-AlertDialog throws
        /// InvalidCastException.
        /// </summary>
        private static AlertDialog Shown(MainActivity activity)
        {
            return (AlertDialog)((DialogFragment)activity.SupportFragmentManager.FindFragmentByTag("dialog")
                ?? (DialogFragment)activity.SupportFragmentManager.FindFragmentByTag(ResourceLoader.ReadStringAt(1068))).Dialog;
        }

        /// <summary>
        /// The device's contacts provider with one contact
        /// </summary>
        private static Func<Uri, string[], string, string[], ICursor> ContactsProvider(Uri contactUri)
        {
            // Column names and selections are read from ResourceLoader by index, not written out.
            Func<int, string> column = ResourceLoader.ReadStringAt;
            // Queries are matched in order: the contact URI gives its id alone when a projection
            // is passed and its id with its display name when none is; phone and e-mail queries
            // match by URI prefix and args[0] being "7"; name, address and company match only on
            // Data.ContentUri with an exact selection and args; anything else gets null.
            return (uri, projection, selection, args) =>
            {
                string query = uri.ToString();
                if (uri.Equals(contactUri))
                    return projection != null ? Cursor(new[] { column(1106) }, "7") : Cursor(new[] { column(1422), column(1432) }, "7", "Hanako Sato");
                if (query.StartsWith(ContactsContract.CommonDataKinds.Phone.ContentUri + "?") && args[0] == "7")
                    return Cursor(new[] { column(1266) }, "03-1234-5678", "090-1234-5678");
                if (query.StartsWith(ContactsContract.CommonDataKinds.Email.ContentUri + "?") && args[0] == "7")
                    return Cursor(new[] { column(1266) }, "hanako@example.com");
                if (!uri.Equals(ContactsContract.Data.ContentUri)) return null;
                // SequenceEqual throws ArgumentNullException if args is null.
                if (selection == column(1546) && args.SequenceEqual(new[] { column(1604), "7" }))
                    return Cursor(new[] { column(1664), column(1678), column(1692), column(1706), column(1720) }, "Hanako", null, "Sato", null, "Ms");
                if (selection == column(1122) && args.SequenceEqual(new[] { "7", column(1180) }))
                    return Cursor(new[] { column(1266) }, "1-2-3 Chiyoda, Tokyo");
                if (selection == column(1280) && args.SequenceEqual(new[] { "7", column(1346) }))
                    return Cursor(new[] { column(1266) }, "Example Co.");
                return null;
            };
        }

        /// <summary>
        /// With one column each value becomes its own row, with more the values form one row:
        /// Cursor(["c"], "a", "b") has two rows, while the two-column contact query gets one row of
        /// "7" and "Hanako Sato".
        /// </summary>
        private static ICursor Cursor(string[] columns, params string[] rows)
        {
            MatrixCursor cursor = new MatrixCursor(columns);
            if (columns.Length == 1) foreach (string row in rows) cursor.AddRow(row);
            else cursor.AddRow(rows);
            return cursor;
        }
    }
}
