/*
 * Supplies the program's named images as static properties that the forms read for buttons and
 * backgrounds. Every property returns the result of Blank, so all images share the same size and
 * look alike.
 */
using System.Drawing;

namespace IxviVan.Properties
{
    /// <summary>
    /// Immagini del programma: ognuna è un'immagine vuota di 16x16 pixel.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Allocates a new 16x16 Bitmap on each call; this constructor uses 32-bit ARGB with every
        /// pixel zero, which is fully transparent.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// Each getter builds a new Bitmap, so repeated reads return distinct objects that the
        /// receiver, such as a Button's Image, keeps; nothing is cached here.
        /// </summary>
        internal static Bitmap button_confirm { get { return Blank(); } }
        internal static Bitmap button_delete { get { return Blank(); } }
        internal static Bitmap button_edit { get { return Blank(); } }
        internal static Bitmap button_new { get { return Blank(); } }
        internal static Bitmap button_options { get { return Blank(); } }
        internal static Bitmap button_quit { get { return Blank(); } }
        internal static Bitmap button_refresh { get { return Blank(); } }
        internal static Bitmap button_reset { get { return Blank(); } }
        internal static Bitmap button_sendmail { get { return Blank(); } }
        internal static Bitmap denied { get { return Blank(); } }
        internal static Bitmap download1 { get { return Blank(); } }
        internal static Bitmap download3 { get { return Blank(); } }
        internal static Bitmap favicon { get { return Blank(); } }
        internal static Bitmap file_avi { get { return Blank(); } }
        internal static Bitmap folder { get { return Blank(); } }
        internal static Bitmap gradient_brown { get { return Blank(); } }
        internal static Bitmap input_firstpage { get { return Blank(); } }
        internal static Bitmap input_lastpage { get { return Blank(); } }
        internal static Bitmap input_nextpage { get { return Blank(); } }
        internal static Bitmap input_prevpage { get { return Blank(); } }
        internal static Bitmap language_en { get { return Blank(); } }
        internal static Bitmap language_it { get { return Blank(); } }
        internal static Bitmap link_external { get { return Blank(); } }
        internal static Bitmap link_sito_mame { get { return Blank(); } }
        internal static Bitmap link_sito_youtube { get { return Blank(); } }
        internal static Bitmap work_in_progress { get { return Blank(); } }
    }
}
