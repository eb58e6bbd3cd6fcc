/*
 * Lets the user pick a contact through an activity launched with an intent on the contacts content
 * URI, then reads that contact through the content resolver. PickContactAsync queries the returned
 * URI and builds the Contact from its first row via ToContact, which runs separate queries by
 * contact id for phone numbers, e-mail addresses and name parts. QueryAndroidStuff then adds
 * postal addresses and the company. Column names, selections and selection arguments all come from
 * ResourceLoader. Cancellation, an empty result or any exception yields null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Provider;

using AndroidX.Core.App;
using AndroidX.Core.Content;

using Xamarin.Essentials;

using ResourceProtection;

namespace Le.Droid.Features.Contacts
{
    public class Contacts : Le.Features.Contacts.IContacts
    {
        public async Task<Le.Features.Contacts.Contact> PickContactAsync()
        {
            try
            {
                Intent intent = new Intent(ResourceLoader.ReadStringAt(2236), ContactsContract.Contacts.ContentUri);

                // Waits for the launched activity's result intent; ConfigureAwait(false) means the
                // queries below may run off the calling context.
                Intent data = await ActivityResultHelper.StartAsync(intent, 11004, null, null).ConfigureAwait(false);

                if (data?.Data == null)
                {
                    return null;
                }

                // Only the first row of the picked URI is used, and the using block closes this
                // cursor when the method leaves it.
                using (var cursor = Platform.AppContext.ContentResolver.Query(data?.Data, null, null, null, null))
                {
                    if (cursor == null || !cursor.MoveToFirst())
                    {
                        return null;
                    }

                    var contact = ToContact(cursor);
                    QueryAndroidStuff(data?.Data, ref contact);
                    return contact;
                }
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// contact is passed by ref so the Company assignment reaches the caller. The method first
        /// reads an id column from the picked URI, then queries the Data table twice: each matching
        /// row of the first query adds one entry to Addresses, and the first row of the second
        /// query sets Company.
        /// </summary>
        private static void QueryAndroidStuff(global::Android.Net.Uri uri, ref Le.Features.Contacts.Contact contact)
        {
            using ICursor cursor = Platform.AppContext.ContentResolver.Query(uri, new string[] { ResourceLoader.ReadStringAt(1106) }, null, null, null);
            if (cursor.MoveToFirst())
            {
                string contactId = cursor.GetString(cursor.GetColumnIndex(ResourceLoader.ReadStringAt(1106)));

                if (contactId != null)
                {
                    string query = ResourceLoader.ReadStringAt(1122);
                    string[] args = { contactId, ResourceLoader.ReadStringAt(1180) };

                    using var addressCursor = Platform.AppContext.ContentResolver.Query(ContactsContract.Data.ContentUri, null, query, args, null);

                    // A row that throws is logged to the console and skipped, so one bad row does
                    // not lose the other addresses.
                    while (addressCursor.MoveToNext())
                    {
                        try
                        {
                            string address = QueryAndroidValue(addressCursor, ResourceLoader.ReadStringAt(1266));
                            contact.Addresses.Add(address);
                        }
                        catch (System.Exception e)
                        {
                            System.Console.WriteLine(e.Message);
                        }
                    }
                }

                string queryComp = ResourceLoader.ReadStringAt(1280);
                // The company query filters by contact.Id from ToContact, not by contactId read
                // above.
                string[] argsComp = { contact.Id, ResourceLoader.ReadStringAt(1346) };

                using var orgCursor = Platform.AppContext.ContentResolver.Query(ContactsContract.Data.ContentUri, null, queryComp, argsComp, null);

                if (orgCursor.MoveToFirst())
                {
                    contact.Company = QueryAndroidValue(orgCursor, ResourceLoader.ReadStringAt(1266));
                }
            }
        }

        private static Le.Features.Contacts.Contact ToContact(ICursor cursor)
        {
            string id = QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1422));
            string displayName = QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1432));

            // ToList enumerates the iterator at once, which also runs its Close at the end, so
            // each cursor is closed before the Contact is built.
            var phoneNumbers = QueryPhoneNumbers(id)?.ToList();
            var emailAddresses = QueryEmailAddresses(id)?.ToList();

            var (firstName, middleName, lastName, altMiddleName, prefix) = QueryNameInfo(id);

            return new Le.Features.Contacts.Contact(id, firstName, middleName, lastName, altMiddleName, prefix, phoneNumbers, emailAddresses, displayName);
        }

        private static IEnumerable<string> QueryPhoneNumbers(string id)
        {
            // Phone and e-mail lookups share the same query parameter, selection and value column
            // and differ only in content URI; id is the only selection argument.
            var uri = ContactsContract.CommonDataKinds.Phone.ContentUri.BuildUpon().AppendQueryParameter(ResourceLoader.ReadStringAt(1460), ResourceLoader.ReadStringAt(1512)).Build();

            var cursor = Platform.AppContext.ContentResolver.Query(uri, null, ResourceLoader.ReadStringAt(1518), new string[] { id }, null);

            return FetchValues(cursor, ResourceLoader.ReadStringAt(1266));
        }


        private static IEnumerable<string> QueryEmailAddresses(string id)
        {
            var uri = ContactsContract.CommonDataKinds.Email.ContentUri.BuildUpon().AppendQueryParameter(ResourceLoader.ReadStringAt(1460), ResourceLoader.ReadStringAt(1512)).Build();

            var cursor = Platform.AppContext.ContentResolver.Query(uri, null, ResourceLoader.ReadStringAt(1518), new string[] { id }, null);

            return FetchValues(cursor, ResourceLoader.ReadStringAt(1266));
        }

        /// <summary>
        /// A lazy iterator: nothing is read until enumeration starts. A null cursor or one with no
        /// rows yields an empty sequence, and rows whose value is null are skipped, so three rows
        /// with one null value give two strings. The cursor is closed only once enumeration runs to
        /// the end.
        /// </summary>
        private static IEnumerable<string> FetchValues(ICursor cursor, string dataKey)
        {
            if (cursor?.MoveToFirst() ?? false)
            {
                do
                {
                    string value = QueryAndroidValue(cursor, dataKey);
                    if (value != null)
                    {
                        yield return value;
                    }
                }
                while (cursor.MoveToNext());
            }

            cursor?.Close();
        }

        private static (string firstName, string middleName, string lastName, string altMiddleName, string prefix) QueryNameInfo(string id)
        {
            string query = ResourceLoader.ReadStringAt(1546);
            // Selection arguments fill the placeholders in order, so the order of this pair must
            // match the selection string; it is the reverse of the address query's order.
            string[] args = { ResourceLoader.ReadStringAt(1604), id };
            using var cursor = Platform.AppContext.ContentResolver.Query(ContactsContract.Data.ContentUri, null, query, args, null);
            // When no row matches, five nulls are returned rather than failing, so a contact
            // without name data still builds.
            if (cursor?.MoveToFirst() != true)
            {
                return (null, null, null, null, null);
            }

            return (
                QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1664)),
                QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1678)),
                QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1692)),
                QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1706)),
                QueryAndroidValue(cursor, ResourceLoader.ReadStringAt(1720)));
        }


        /// <summary>
        /// Reads the named column of the cursor's current row as a string.
        /// </summary>
        private static string QueryAndroidValue(ICursor cursor, string dataKey)
        {
            return cursor.GetString(cursor.GetColumnIndex(dataKey));
        }
    }
}
