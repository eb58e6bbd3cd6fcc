using System.Globalization;

namespace Le.Features.Localization
{
    public interface ILocalization
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }

    /// <summary>
    /// A platform's culture name split into its language and locale codes
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            PlatformString = platformCultureString.Replace("_", "-");
            int dash = PlatformString.IndexOf('-');
            LanguageCode = dash < 0 ? PlatformString : PlatformString.Substring(0, dash);
            LocaleCode = dash < 0 ? "" : PlatformString.Substring(dash + 1);
        }

        public string PlatformString { get; }
        public string LanguageCode { get; }
        public string LocaleCode { get; }
    }
}
