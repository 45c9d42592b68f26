using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IxviVan.Extensions
{
    public static class Extension
    {
        /// <summary>
        /// Determina se il testo è numerico
        /// </summary>
        public static bool IsNumeric(this string s)
        {
            float f;
            // Parses with the current culture, so "1,5" counts as numeric under Italian settings.
            // Null or empty text gives false.
            return float.TryParse(s, out f);
        }

        /// <summary>
        /// Converte un testo in un valore numerico INT
        /// </summary>
        public static int ToInt32(this string s)
        {
            int i;
            // A failed parse or null text gives 0, the same result as a real "0".
            if (int.TryParse(s, out i))
                return i;
            else
                return 0;
        }

        public static int ToInt32(this long s)
        {
            try
            {
                // Values outside the int range throw OverflowException and yield 0, so 0 can mean
                // overflow as well as a real zero.
                return Convert.ToInt32(s);
            }
            catch { return 0; }
        }

        /// <summary>
        /// Converte un testo in un valore numerico Long
        /// </summary>
        public static long ToInt64(this string s)
        {
            long l;
            if (long.TryParse(s, out l))
                return l;
            else
                return 0;
        }

        /// <summary>
        /// Converte un testo in un valore booleano.
        /// Ad esempio "1", "Yes", "y", "s", "True", "Vero" e "Si" vengono considerati TRUE.
        /// Tutti gli altri valori vengono considerati falsi.
        /// </summary>
        public static bool ToBool(this string s)
        {
            // Lower-casing makes the match case-insensitive. A null s throws here.
            s = s.ToLower();
            if (s == "1" || s == "y" || s == "s" || s == "true" || s == "vero" || s == "si" || s == "yes")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Converte un testo in un valore numerico Float
        /// </summary>
        public static float ToFloat(this string s)
        {
            float f;
            if (float.TryParse(s, out f))
                return f;
            else
                return 0;
        }

        /// <summary>
        /// Converte un testo in un valore numerico Double
        /// </summary>
        public static double ToDouble(this string s)
        {
            double d;
            if (double.TryParse(s, out d))
                return d;
            else
                return 0;
        }

        /// <summary>
        /// Converte un testo in un valore numerico Decimal
        /// </summary>
        public static decimal ToDecimal(this string s)
        {
            decimal d;
            if (decimal.TryParse(s, out d))
                return d;
            else
                return 0;
        }

        /// <summary>
        /// Converte un valore double in un intero
        /// </summary>
        public static int ToInt32(this double d)
        {
            try
            {
                // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. NaN or a
                // value outside the int range throws and yields 0.
                return Convert.ToInt32(d);
            }
            catch { return 0; }
        }

        /// <summary>
        /// Converte un valore double in un intero a 64 bit
        /// </summary>
        public static long ToInt64(this double d)
        {
            try
            {
                // Rounds half to even like the int overload. NaN, infinity or out-of-range values
                // yield 0.
                return Convert.ToInt64(d);
            }
            catch { return 0; }
        }

        /// <summary>
        /// Converte un valore decimal in un intero
        /// </summary>
        public static int ToInt32(this decimal d)
        {
            try
            {
                // Rounds half to even, so 2.5m gives 2. Values outside the int range yield 0.
                return Convert.ToInt32(d);
            }
            catch { return 0; }
        }

        /// <summary>
        /// Converte un valore decima in un intero a 64 bit
        /// </summary>
        public static long ToInt64(this decimal d)
        {
            long l;
            // Goes through the decimal's text, so only a whole value converts: 12.5 gives 0 rather
            // than 12 or 13.
            if (long.TryParse(d.ToString(), out l))
                return l;
            else
                return 0;
        }

        /// <summary>
        /// Formatta un valore numerico intero nella forma #,##0
        /// Esempio: 1000 -> 1.000
        /// </summary>
        public static string ToFormattedString(this short value)
        {
            return value.ToString("#,##0");
        }

        /// <summary>
        /// Formatta un valore numerico intero nella forma #,##0
        /// Esempio: 1000 -> 1.000
        /// </summary>
        public static string ToFormattedString(this int value)
        {
            // "#,##0" uses the current culture's group separator: 1000 prints as "1.000" under
            // Italian settings and "1,000" under invariant ones. A negative value keeps its sign.
            return value.ToString("#,##0");
        }

        /// <summary>
        /// Formatta un valore numerico intero lungo nella forma #,##0
        /// Esempio: 1000 -> 1.000
        /// </summary>
        public static string ToFormattedString(this long value)
        {
            return value.ToString("#,##0");
        }

        /// <summary>
        /// Formatta un valore numerico double nella forma #,##0.00
        /// Esempio: 1000.25 -> 1.000,25
        /// </summary>
        public static string ToFormattedString(this double value)
        {
            // Rounds to two decimals with the current culture's separators, so 0.5 gives "0,50"
            // under Italian settings.
            return value.ToString("#,##0.00");
        }

        /// <summary>
        /// Formatta un valore DateTime nella forma dd/MM/yyyy.
        /// Se la data == DateTime.MinValue ritorna un valore nullo.
        /// Esempio: 09/01/2013 15:54 -> 09/01/2013
        /// </summary>
        public static string GetString(this DateTime value)
        {
            string ret = "";
            if (value != DateTime.MinValue)
                ret = value.ToString("dd/MM/yyyy");

            return ret;
        }



        public static System.DateTime GetDate(this string value)
        {
            var ret = DateTime.MinValue;

            try
            {
                // Invariant culture makes "/" literal, and the text must be exactly day/month/year
                // with no time, so "09/01/2013" is 9 January. Null, empty or any other shape
                // returns DateTime.MinValue, which GetString turns into an empty string.
                ret = DateTime.ParseExact(value, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { ret = DateTime.MinValue; }

            return ret;
        }

        /// <summary>
        /// Esegue una Substring su un testo. Nel caso in cui il testo non sia più lungo
        /// della lunghezza richiesta, viene tornato il testo così com'è.
        /// Es:
        /// "123".SafeSubstring(0, 5) -> torna "123".
        /// </summary>
        public static string SafeSubstring(this string s, int start, int length)
        {
            // When s is no longer than length, start is not applied and s comes back whole.
            // Otherwise start + length must not exceed s.Length or Substring throws.
            if (s.Length <= length)
                return s;
            else
                return s.Substring(start, length);
        }

        public static string SafeSubstring(this string s, int start)
        {
            // -1 is what IndexOf returns for no match, so the whole text is kept. A start past the
            // end gives an empty string, and any other negative start throws.
            if (start == -1)
                return s;
            else if (start > s.Length)
                return "";
            else
                return s.Substring(start);
        }

        /// <summary>
        /// Rimuove il contenuto del testo a partire dal PRIMO carattere/testo passato,
        /// torna la parte rimanente.
        /// </summary>
        public static string TrimFromFirst(this string s, string substring)
        {
            int p = s.IndexOf(substring);
            if (p == -1)
                return s;
            else
                return s.SafeSubstring(0, p);
        }

        /// <summary>
        /// Rimuove il contenuto del testo a partire dall'ULTIMO carattere/testo passato,
        /// torna la parte rimanente.
        /// </summary>
        public static string TrimFromLast(this string s, string substring)
        {
            int p = s.LastIndexOf(substring);

            if (p == -1)
                return s;
            else
                return s.SafeSubstring(0, p);
        }

        /// <summary>
        /// Rimuove il contenuto del testo prima del PRIMO carattere/testo passato,
        /// torna la parte rimanente.
        /// </summary>
        public static string TrimToFirst(this string s, string substring)
        {
            int p = s.IndexOf(substring);
            if (p == -1)
                return s;
            else
                return s.SafeSubstring(p + substring.Length);
        }

        /// <summary>
        /// Rimuove il contenuto del testo prima dell'ULTIMO carattere/testo passato,
        /// torna la parte rimanente.
        /// </summary>
        public static string TrimToLast(this string s, string substring)
        {
            int p = s.LastIndexOf(substring);
            if (p == -1)
                return s;
            else
                return s.SafeSubstring(p + substring.Length);
        }

        /// <summary>
        /// Esegue una vera fase di TRIM eliminando tutti i caratteri di controllo
        /// e spazi dal testo.
        /// </summary>
        public static string RealTrim(this string s)
        {
            // Newline sequences and tabs are removed anywhere in the text, not only at the ends,
            // so "a\tb" becomes "ab". Trim then strips the remaining edge whitespace.
            return s.Replace(Environment.NewLine, "").Replace("\t", "").Trim();
        }

        /// <summary>
        /// Rimuove tutte le ricorrenze di NewLine da inizio e fine del testo
        /// </summary>
        public static string TrimNewLine(this string s)
        {
            // Only whole Environment.NewLine sequences are removed, as many times as they repeat.
            // Each pass shortens s, so both loops end, and an empty string passes through
            // unchanged.
            while (s.StartsWith(Environment.NewLine))
                s = s.Substring(Environment.NewLine.Length);

            while (s.EndsWith(Environment.NewLine))
                s = s.Substring(0, s.Length - Environment.NewLine.Length);

            return s;
        }

        /// <summary>
        /// Esegue uno split di una stringa dove i delimitatori sono le virgole
        /// </summary>
        public static string[] SplitComma(this string s, bool removeEmptyEntries = false)
        {
            // Without removal, empty fields keep their place: "a,,b" gives three items, one of
            // them empty, and "" gives one empty item.
            if (removeEmptyEntries)
                return s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            else
                return s.Split(new char[] { ',' }, StringSplitOptions.None);
        }

        /// <summary>
        /// Esegue uno split di una stringa dove i delimitatori sono i punti
        /// </summary>
        public static string[] SplitDot(this string s, bool removeEmptyEntries = false)
        {
            if (removeEmptyEntries)
                return s.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            else
                return s.Split(new char[] { '.' }, StringSplitOptions.None);
        }

        /// <summary>
        /// Esegue uno split di una stringa dove i delimitatori sono newline
        /// </summary>
        public static string[] SplitNewLine(this string s, bool removeEmptyEntries = false)
        {
            // Splits only on Environment.NewLine, so text with bare "\n" line ends comes back as a
            // single item.
            if (removeEmptyEntries)
                return s.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            else
                return s.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
        }

        /// <summary>
        /// Esegue una fase reverse di split, torna una stringa da un array di stringhe
        /// </summary>
        public static string Join(this string[] s, string separator = ";")
        {
            // The default ";" separator differs from SplitComma, so Join followed by SplitComma
            // does not give back the original items.
            return string.Join(separator, s);
        }

        public static string Join(this List<string> s, string separator = ";")
        {
            return string.Join(separator, s);
        }
    }
}
