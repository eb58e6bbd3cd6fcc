using System.Resources;

namespace Le
{
    /// <summary>
    /// Strings of message.resx
    /// </summary>
    public static class message
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Le.Resources.message", typeof(message).Assembly);

        public static string Bluetooth => resourceManager.GetString(nameof(Bluetooth));

        public static string Wifi => resourceManager.GetString(nameof(Wifi));
    }
}
