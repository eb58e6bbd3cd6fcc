using System.IO;
using Xamarin.Forms;

namespace Le
{
    /// <summary>
    /// The shared app
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Path of the file that was last shared with the app
        /// </summary>
        public static string SharedFilePath { get; private set; }

        /// <summary>
        /// Keeps a file handed in by another app in the app's data folder
        /// </summary>
        public static void OpenSharedFile(Stream stream, string fileName)
        {
            Directory.CreateDirectory(Xamarin.Essentials.FileSystem.AppDataDirectory);
            string path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, fileName);
            using (stream)
            using (FileStream file = File.Create(path))
            {
                stream.CopyTo(file);
            }
            SharedFilePath = path;
        }
    }
}
