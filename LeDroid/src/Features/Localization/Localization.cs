using Le.Features.Localization;
using System.Globalization;
using System.Threading;

namespace Le.Droid.Features.Localization
{
    public class Localization : ILocalization
    {
        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            string netLanguage = "ko";
            var androidLocale = Java.Util.Locale.Default; // this gets the current device Locale
            netLanguage = AndroidToDotnetLanguage(androidLocale.ToString().Replace("_", "-")); // turns it into something that .NET will recognize

            CultureInfo ci = null;

            try
            {
                ci = new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    // If a full culture can't be found, try with just the language code
                    var platformCulture = new PlatformCulture(netLanguage);
                    var fallback = ToDotnetFallbackLanguage(platformCulture);
                    ci = new CultureInfo(fallback); // find the closest match
                }
                catch (CultureNotFoundException)
                {
                    // literally couldn't find any match, set to Korean
                    ci = new CultureInfo("ko");
                }
            }

            return ci;
        }

        string AndroidToDotnetLanguage(string androidLanguage)
        {
            var netLanguage = androidLanguage;
            //certain languages need to be converted to CultureInfo equivalent
            switch (androidLanguage)
            {
                case "ms-BN":// "Malaysian (Brunei)" not supported .NET culture
                case "ms-MY":// "Malaysian (Malaysia)" not supported .NET culture
                case "ms-SG":// "Malaysian (Singapore)" not supported .NET culture
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in  .NET
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
                case "gsw-CH":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                    netLanguage = "de-CH"; // closest supported
                    break;
            }

            return netLanguage;
        }

        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);

            switch (platCulture.LanguageCode)
            {
                case "gsw":
                    netLanguage = "de-CH"; // german (switzerland)
                    break;
            }
            return netLanguage;
        }
    }
}
