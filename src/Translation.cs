using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace IxviVan
{
    /// <summary>
    /// Lingua dell'interfaccia: italiano o inglese
    /// </summary>
    internal static class Translation
    {
        /// <summary>
        /// imposta la lingua dell'interfaccia, così le risorse localizzate dei form la seguono;
        /// i testi dei form già aperti presi dalle risorse vengono riletti nella nuova lingua
        /// </summary>
        public static void ChangeLanguage(string language, bool developer_release)
        {
            CultureInfo old_culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language == "it" ? "it" : "en");
            foreach (Form form in Application.OpenForms)
            {
                try
                {
                    ApplyTexts(new ComponentResourceManager(form.GetType()), form, old_culture);
                }
                catch (System.Resources.MissingManifestResourceException)
                {
                    // form senza risorse: i suoi testi vengono da config.term
                }
            }
        }

        /// <summary>
        /// un testo impostato dal codice (diverso da quello delle risorse) resta com'è
        /// </summary>
        private static void ApplyTexts(ComponentResourceManager resources, Control control, CultureInfo old_culture)
        {
            foreach (Control child in control.Controls)
            {
                string text = resources.GetString(child.Name + ".Text");
                if (text != null && child.Text == resources.GetString(child.Name + ".Text", old_culture)) { child.Text = text; }
                ApplyTexts(resources, child, old_culture);
            }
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
