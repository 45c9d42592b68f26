/*
 * Converts compact date strings and plain values into text for display or export. Date and
 * DateTimestamp first remove dashes, then read the year, month, day and time parts at fixed
 * positions, and return an empty string or DateTime.MinValue when anything throws. The nested
 * Export class turns one string, double or int into one field for comma-separated, Excel-style
 * semicolon-separated, tab-separated or fixed-width output. No method here writes a separator, so
 * callers join the fields themselves. Empty strings and zero numbers become caller-supplied
 * defaults.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using IxviVan.Extensions;
using System.Drawing.Drawing2D;


namespace IxviVan
{
    public class Format
    {
        /// <summary>
        /// Builds day without leading zero, a three-letter month name and a four-digit year, so a
        /// month part of 03 picks mesi[3] and a day part of 05 prints as 5.
        /// </summary>
        public static string Date(string data_yyyymmdd)
        {
            try
            {
                // Stays empty unless all three parts convert to values above zero.
                string data = "";
                data_yyyymmdd = data_yyyymmdd.Trim().Replace("-", "");
                int anno = data_yyyymmdd.SafeSubstring(0, 4).ToInt32();
                int mese = data_yyyymmdd.SafeSubstring(4, 2).ToInt32();
                int giorno = data_yyyymmdd.SafeSubstring(6, 2).ToInt32();
                // Index 0 is blank so the month number indexes directly; a month above 12 reads
                // past the end and throws, which the catch turns into an empty string.
                string[] mesi = new string[] { "", "gen", "feb", "mar", "apr", "mag", "giu", "lug", "ago", "set", "ott", "nov", "dic" };
                if (anno > 0 && mese > 0 && giorno > 0)
                {
                    data = giorno.ToString("0") + "-" + mesi[mese] + "-" + anno.ToString("0000");
                }
                return data;

            }
            catch
            {
                // Also reached on null input, because Trim on null throws.
                return "";
            }
        }

        /// <summary>
        /// Reads six fixed-width fields after removing dashes; the time parts start at position 8,
        /// so a date-only string supplies no time digits.
        /// </summary>
        public static DateTime DateTimestamp(string data_yyyymmddhhmmss)
        {
            try
            {
                data_yyyymmddhhmmss = data_yyyymmddhhmmss.Trim().Replace("-", "");
                int anno = data_yyyymmddhhmmss.SafeSubstring(0, 4).ToInt32();
                int mese = data_yyyymmddhhmmss.SafeSubstring(4, 2).ToInt32();
                int giorno = data_yyyymmddhhmmss.SafeSubstring(6, 2).ToInt32();
                int ora = data_yyyymmddhhmmss.SafeSubstring(8, 2).ToInt32();
                int minuti = data_yyyymmddhhmmss.SafeSubstring(10, 2).ToInt32();
                int secondi = data_yyyymmddhhmmss.SafeSubstring(12, 2).ToInt32();
                // The DateTime constructor throws on out-of-range parts such as month 13 or day 0,
                // which ends in the MinValue fallback.
                return new DateTime(anno, mese, giorno, ora, minuti, secondi);

            }
            catch
            {
                return DateTime.MinValue;
            }
        }


        public class Export
        {
            /// <summary>
            /// Esporta un testo CSV. Il valore restituito presuppone un valore '.' come separazione decimale e ',' come separazione campo
            /// </summary>
            public static string CSV(string value, string default_if_empty = "", string separator = ",")
            {
                // The null test comes first, so Length is never read on null.
                if (value == null || value == "" || value.Length == 0) { return default_if_empty; }
                string data = value;

                // Quoting is triggered by the separator, a line feed or any digit; quotes alone do
                // not trigger it, so say "hi" stays unquoted while A1 becomes "A1".
                if (data.IndexOf(separator) >= 0 || data.IndexOf("\n") >= 0 || data.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }) >= 0)
                {
                    // Quotes are doubled before wrapping: a"b1 becomes "a""b1".
                    data = data.Replace("\"", "\"\"");
                    data = "\"" + data + "\"";
                }
                return data;

            }


            /// <summary>
            /// The separator parameter is not used; invariant culture gives '.' as the decimal
            /// mark, e.g. 1234.5 becomes 1234.5, and -0.0 also counts as zero.
            /// </summary>
            public static string CSV(double value, string default_if_zero = "0", string separator = ",")
            {
                if (value == 0) { return default_if_zero; }
                return value.ToString(CultureInfo.InvariantCulture);
            }
            public static string CSV(int value, string default_if_zero = "0", string separator = ",")
            {
                if (value == 0) { return default_if_zero; }
                return value.ToString(CultureInfo.InvariantCulture);
            }
            /// <summary>
            /// Esporta un testo CSV adabile ad Excel. Il valore restituito presuppone un valore ',' come separazione decimale e ';' come separazione campo
            /// </summary>
            public static string CSVExcel(string value, string default_if_empty = "", string separator = ";")
            {
                if (value == null || value == "" || value.Length == 0) { return default_if_empty; }
                string data = value;

                // Same trigger as CSV, but with ';' as the default separator.
                if (data.IndexOf(separator) >= 0 || data.IndexOf("\n") >= 0 || data.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }) >= 0)
                {
                    data = data.Replace("\"", "\"\"");
                    // A field without the separator is wrapped in the ="..." form, so 007 becomes
                    // ="007"; a field containing the separator gets plain quotes instead.
                    if (!data.Contains(separator))
                    { data = "=\"" + data + "\""; }
                    else
                    { data = "\"" + data + "\""; }
                }
                return data;

            }


            public static string CSVExcel(double value, string default_if_zero = "0", string separator = ";")
            {
                if (value == 0) { return default_if_zero; }
                // Swaps the invariant '.' for a comma, e.g. 1234.5 becomes 1234,5; invariant
                // formatting adds no thousands grouping that the swap could clash with.
                return value.ToString(CultureInfo.InvariantCulture).Replace(".", ",");
            }
            public static string CSVExcel(int value, string default_if_zero = "0", string separator = ";")
            {
                if (value == 0) { return default_if_zero; }
                return value.ToString(CultureInfo.InvariantCulture);
            }
            /// <summary>
            /// Esporta un testo TSV. Il valore restituito presuppone un valore '.' come separazione decimale e la tabulazione come separazione campo
            /// </summary>
            public static string TSV(string value, string default_if_empty = "", string separator = "\t")
            {
                // Same rules as CSV, with a tab as the default trigger.
                if (value == null || value == "" || value.Length == 0) { return default_if_empty; }
                string data = value;

                if (data.IndexOf(separator) >= 0 || data.IndexOf("\n") >= 0 || data.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }) >= 0)
                {
                    data = data.Replace("\"", "\"\"");
                    data = "\"" + data + "\"";
                }
                return data;

            }
            public static string TSV(double value, string default_if_zero = "0", string separator = "\t")
            {
                if (value == 0) { return default_if_zero; }
                return value.ToString(CultureInfo.InvariantCulture);
            }
            public static string TSV(int value, string default_if_zero = "0", string separator = "\t")
            {
                if (value == 0) { return default_if_zero; }
                return value.ToString(CultureInfo.InvariantCulture);
            }

            /// <summary>
            ///  Esporta un testo di lunghezza fissa con posizioni decimali nel formato indicato
            /// </summary>
            public static string TXT(string value, int size = 0, string default_if_empty = "", string separator = "\t")
            {
                // Fixed width for text: size 5 turns abc into abc followed by two spaces and cuts
                // abcdefg to abcde; size 0 or less leaves the value as is.
                string data = value;
                if (value == null || value == "" || value.Length == 0) { data = default_if_empty; }

                if (size > 0)
                {
                    if (data.Length < size)
                    {
                        data = data.PadRight(size, ' ');
                    }
                    else if (data.Length > size)
                    {
                        data = data.Substring(0, size);
                    }
                }

                return data;

            }

            public static string TXT(double value, int decimals, int size = 0, string default_if_zero = "0", string separator = "\t")
            {
                string data = "";
                // The zero default is padded on the right with spaces, unlike nonzero values,
                // which get leading zeros: default 0 with size 4 gives 0 and three spaces.
                if (value == 0)
                {
                    data = default_if_zero;
                    if (size > 0)
                    {
                        if (data.Length < size)
                        {
                            data = data.PadRight(size, ' ');
                        }
                        else if (data.Length > size)
                        {
                            data = data.Substring(0, size);
                        }
                    }
                }
                else if (decimals == 0)
                {
                    // Truncates toward zero, so 12.9 with size 5 gives 00012; zeros go in front of
                    // any minus sign, so -3.7 with size 4 gives 00-3.
                    data = Math.Truncate(value).ToString(CultureInfo.InvariantCulture);

                    if (size > 0)
                    {
                        if (data.Length < size)
                        {
                            data = data.PadLeft(size, '0');
                        }
                        else if (data.Length > size)
                        {
                            data = data.Substring(0, size);
                        }
                    }

                }
                else
                {
                    // With decimals 2 the pattern is #.##, so 3.14159 gives 3.14, which becomes
                    // 003.14 at size 6; the # digits drop a leading zero and trailing zeros, so
                    // 0.5 gives .5.
                    data = value.ToString("#." + "#".PadRight(decimals, '#'), CultureInfo.InvariantCulture);
                    if (size > 0)
                    {
                        if (data.Length < size)
                        {
                            data = data.PadLeft(size, '0');
                        }
                        else if (data.Length > size)
                        {
                            // Substring keeps the leftmost characters, so an overlong number loses
                            // its low-order digits.
                            data = data.Substring(0, size);
                        }
                    }


                }
                return data;

            }



            /// <summary>
            /// For ints, the zero default is also zero-filled on the left: 0 with size 3 gives 000,
            /// 42 with size 5 gives 00042, and 123456 with size 4 is cut to 1234.
            /// </summary>
            public static string TXT(int value, int size, string default_if_zero = "0", string separator = "\t")
            {
                string data = "";
                if (value == 0)
                {
                    data = default_if_zero;
                    if (size > 0)
                    {
                        if (data.Length < size)
                        {
                            data = data.PadLeft(size, '0');
                        }
                        else if (data.Length > size)
                        {
                            data = data.Substring(0, size);
                        }
                    }
                }
                else
                {
                    data = value.ToString(CultureInfo.InvariantCulture);
                    if (size > 0)
                    {
                        if (data.Length < size)
                        {
                            data = data.PadLeft(size, '0');
                        }
                        else if (data.Length > size)
                        {
                            data = data.Substring(0, size);
                        }
                    }


                }
                return data;

            }

        }
    }
}
