/*
 * Keeps an INI file in memory as an ordered list of sections, each an ordered list of key/value
 * pairs, loaded once by the constructor. Section and key lookups ignore case and stop at the first
 * match. Every write updates the list and then rewrites the whole file from it, so blank, comment
 * and malformed lines seen at load are not written back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IxviVan
{
    /// <summary>
    /// Lettura e scrittura di un file INI ([sezione] chiave=valore); ogni scrittura aggiorna il file
    /// </summary>
    internal class IniFile
    {
        /// <summary>
        /// Joins and splits list values; empty items are dropped on read, so "a||b" reads as two
        /// items.
        /// </summary>
        private const char LIST_SEPARATOR = '|';

        private string path;
        /// <summary>
        /// Lists keep sections and keys in file order, which Save reproduces.
        /// </summary>
        private List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        public IniFile(string path)
        {
            this.path = path;
            // A missing file leaves the content empty; the first write creates it at this path.
            if (!File.Exists(path)) { return; }

            List<KeyValuePair<string, string>> current = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                // Trimming the whole line keeps spaces after '=' in the value but drops trailing
                // ones, e.g. "key = v " gives key "key" and value " v".
                string line = raw.Trim();
                if (line == "" || line.StartsWith(";")) { continue; }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A repeated header, in any case, reopens the existing section instead of
                    // adding a second one.
                    current = Section(line.Substring(1, line.Length - 2), true);
                    continue;
                }
                int pos = line.IndexOf('=');
                // Pairs before the first header and lines without '=' are dropped.
                if (current == null || pos < 0) { continue; }
                current.Add(new KeyValuePair<string, string>(line.Substring(0, pos).Trim(), line.Substring(pos + 1)));
            }
        }

        private List<KeyValuePair<string, string>> Section(string section, bool create)
        {
            foreach (var s in sections)
            {
                if (string.Equals(s.Key, section, StringComparison.OrdinalIgnoreCase)) { return s.Value; }
            }
            if (!create) { return null; }
            var values = new List<KeyValuePair<string, string>>();
            sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(section, values));
            return values;
        }

        /// <summary>
        /// def comes back when the section or the key is missing; a key present more than once
        /// yields its first value.
        /// </summary>
        public string readString(string section, string key, string def = "")
        {
            var values = Section(section, false);
            if (values == null) { return def; }
            foreach (var v in values)
            {
                if (string.Equals(v.Key, key, StringComparison.OrdinalIgnoreCase)) { return v.Value; }
            }
            return def;
        }

        public int readInt(string section, string key, int def = 0)
        {
            int result;
            // Missing keys and non-numeric text both fall back to def.
            return int.TryParse(readString(section, key), out result) ? result : def;
        }

        public bool readBool(string section, string key, bool def = false)
        {
            string value = readString(section, key).Trim().ToLower();
            if (value == "") { return def; }
            // Only "1" and "true" in any case are true; other non-empty text such as "yes" is
            // false, not def.
            return value == "1" || value == "true";
        }

        public List<string> readStringList(string section, string key)
        {
            return readString(section, key).Split(new[] { LIST_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public void writeString(string section, string key, string value)
        {
            var values = Section(section, true);
            int index = values.FindIndex(v => string.Equals(v.Key, key, StringComparison.OrdinalIgnoreCase));
            // Carriage returns are removed and line feeds become spaces so the value stays on one
            // line and reloads intact.
            var item = new KeyValuePair<string, string>(key, (value ?? "").Replace("\r", "").Replace("\n", " "));
            if (index < 0) { values.Add(item); } else { values[index] = item; }
            Save();
        }

        public void writeInt(string section, string key, int value)
        {
            writeString(section, key, value.ToString());
        }

        public void writeInt64(string section, string key, long value)
        {
            writeString(section, key, value.ToString());
        }

        public void writeBool(string section, string key, bool value)
        {
            writeString(section, key, value ? "1" : "0");
        }

        public void writeStringList(string section, string key, List<string> value)
        {
            writeString(section, key, string.Join(LIST_SEPARATOR.ToString(), value ?? new List<string>()));
        }

        private void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (var s in sections)
            {
                text.AppendLine("[" + s.Key + "]");
                foreach (var v in s.Value) { text.AppendLine(v.Key + "=" + v.Value); }
                text.AppendLine();
            }
            // Encoding.UTF8 writes a byte-order mark, which the constructor's UTF-8 read skips.
            File.WriteAllText(path, text.ToString(), Encoding.UTF8);
        }
    }
}
