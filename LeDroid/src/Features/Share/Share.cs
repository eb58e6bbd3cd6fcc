/*
 * Saves a local file to a location the user picks. It starts the system create-document screen
 * with request code 16 and copies the file when the result arrives. The MessagingCenter
 * subscription is the only path back from that screen: its handler completes the
 * TaskCompletionSource that RequestAsync awaits, and the finally block removes the subscription
 * whatever the outcome.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Le.Droid.Features.Permissions;
using Le.Features.Log;
using Le.Features.Share;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Le.Droid.Features.Share
{
    public class Share : IShare
    {
        private static readonly string Tag = nameof(Share);

        public async Task<bool> RequestAsync(ShareFileRequest request)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            try
            {
                Intent intent = new Intent(Intent.ActionCreateDocument);
                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType("image/*");
                intent.PutExtra(Intent.ExtraTitle, request.File.FileName);

                MessagingCenter.Subscribe<ActivityResultMessage>(this, ActivityResultMessage.Key, sender =>
                {
                    try
                    {
                        // A message with no data resolves false, as does one whose Intent carries
                        // no Uri below.
                        if (sender == null || sender.Data == null)
                        {
                            tcs.SetResult(false);
                            return;
                        }

                        var uri = ((Intent)sender.Data).Data;

                        if(uri == null)
                        {
                            tcs.SetResult(false);
                            return;
                        }

                        using (var outputStream = Platform.AppContext.ContentResolver.OpenOutputStream(uri))
                        using (var binaryWriter = new BinaryWriter(outputStream))
                        using (var fileStream = new FileStream(request.File.FullPath, FileMode.Open, FileAccess.Read))
                        {
                            // The whole file is read into one buffer sized to its length and
                            // written to the chosen document in a single call.
                            byte[] data = new byte[fileStream.Length];
                            fileStream.Read(data, 0, data.Length);
                            binaryWriter.Write(data);
                        }

                        tcs.SetResult(true);
                    }
                    catch (Exception e)
                    {
                        // Any failure while opening or copying is logged and resolves false, so
                        // the await never stays pending on an error.
                        Le.Features.Log.Log.Error(Tag, e.Message);
                        tcs.SetResult(false);
                    }
                });

                Le.Droid.MainActivity.CurrentActivity.StartActivityForResult(intent, 16);

                return await tcs.Task;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                MessagingCenter.Unsubscribe<ActivityResultMessage>(this, ActivityResultMessage.Key);
            }
        }
    }
}
