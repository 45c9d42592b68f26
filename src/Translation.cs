using System.Globalization;
using System.Threading;

namespace IxviVan
{
    /// <summary>
    /// Lingua dell'interfaccia: italiano o inglese
    /// </summary>
    internal static class Translation
    {
        /// <summary>
        /// imposta la lingua dell'interfaccia, così le risorse localizzate dei form la seguono
        /// </summary>
        public static void ChangeLanguage(string language, bool developer_release)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language == "it" ? "it" : "en");
        }

        /// <summary>
        /// testo italiano per la lingua "it", altrimenti quello inglese
        /// </summary>
        public static string term(string italian, string english, string language)
        {
            return language == "it" ? italian : english;
        }
    }
}
