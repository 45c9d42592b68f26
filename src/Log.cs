using System;
using System.IO;

namespace IxviVan
{
    /// <summary>
    /// Scrive gli eventi nel file di log, se abilitato
    /// </summary>
    public class Log
    {
        private string filename;
        private string prefix;
        private string suffix;

        public bool Enabled;

        public Log(string filename, string prefix, string suffix)
        {
            this.filename = filename;
            this.prefix = prefix;
            this.suffix = suffix;
        }

        public void Add(string message)
        {
            if (!Enabled) { return; }
            try
            {
                File.AppendAllText(filename, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + prefix + message + suffix + Environment.NewLine);
            }
            catch
            {
                // il log non deve mai bloccare il programma
            }
        }

        public void Add(string message, Exception ex)
        {
            Add(message + (ex != null ? " " + ex.ToString() : ""));
        }
    }
}
