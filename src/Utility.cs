/*
 * Shared helper instance for message boxes, opening links and loading web images, plus static
 * helpers for files, folders, hashes, dates and ListView sorting. Dialog titles come from
 * Translation.term with the current language, and errors shown together with an exception are also
 * written to log when one is set. The instance creates its UtilityADB at construction, passing
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;
using System.Windows.Forms;

namespace IxviVan
{
    /// <summary>
    /// Funzioni di utilità generali: messaggi, file, cartelle, browser
    /// </summary>
    public class Utility : ILog
    {
        /// <summary>
        /// Optional; every use checks for null, so messages still show when no log is attached.
        /// </summary>
        public Log log { get; set; }

        /// <summary>
        /// utility correlate al sito web
        /// </summary>
        public UtilityADB adb;

        /// <summary>
        /// lingua corrente ("it" o "en"), aggiunta ad ogni chiamata al sito
        /// </summary>
        public string language = "it";

        public Utility()
        {
            adb = new UtilityADB(this);
        }

        #region messaggi

        public void ShowError(string message)
        {
            MessageBox.Show(message, Translation.term("ERRORE", "ERROR", language), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowError(Exception ex)
        {
            // The exception is logged with an empty message, then only its Message text is shown.
            if (log != null) { log.Add("", ex); }
            ShowError(ex.Message);
        }

        public void ShowError(string message, Exception ex)
        {
            ShowError(message, ex, false);
        }

        /// <summary>
        /// mostra l'errore, aggiunto al log; con show_details anche il dettaglio dell'eccezione
        /// </summary>
        public void ShowError(string message, Exception ex, bool show_details)
        {
            if (log != null) { log.Add(message, ex); }
            // Example: message "Save failed" with ex.Message "Access denied" shows "Save failed",
            // a blank line, then "Access denied"; show_details puts the full ex.ToString() with
            // stack trace in the last part, and a null ex shows the message alone.
            ShowError(message + (ex != null ? "\n\n" + (show_details ? ex.ToString() : ex.Message) : ""));
        }

        public void ShowInfo(string message)
        {
            MessageBox.Show(message, Translation.term("INFORMAZIONE", "INFORMATION", language), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowWarning(string message)
        {
            MessageBox.Show(message, Translation.term("ATTENZIONE", "WARNING", language), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public DialogResult QuestionBox(string message)
        {
            // Returns DialogResult.Yes or DialogResult.No.
            return MessageBox.Show(message, Translation.term("DOMANDA", "QUESTION", language), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// avviso per le funzioni ancora in fase di sviluppo
        /// </summary>
        public void DeveloperReleaseWarning()
        {
            ShowWarning(Translation.term("Questa funzione è in fase di sviluppo e potrebbe non funzionare correttamente", "This function is under development and may not work properly", language));
        }

        #endregion

        #region web

        /// <summary>
        /// apre un indirizzo nel browser predefinito
        /// </summary>
        public void OpenWebBrowser(string url, bool show_errors)
        {
            try
            {
                // Hands the address to the shell, which opens it with the default handler; any
                // failure is caught and reported, with the url as message, only when show_errors
                // is true.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                if (show_errors) { ShowError(url, ex); }
            }
        }

        /// <summary>
        /// carica un'immagine dal web mostrando l'immagine di attesa finché non arriva
        /// </summary>
        public void LoadWebImage(PictureBox picture, string url, Cursor cursor, Image loading_image)
        {
            // ErrorImage gets the loading image too, so a failed download keeps showing it;
            // LoadAsync returns at once and the picture updates when the data arrives.
            picture.Cursor = cursor;
            picture.InitialImage = loading_image;
            picture.ErrorImage = loading_image;
            picture.LoadAsync(url);
        }

        public static string EscapeUrlParameter(string value)
        {
            // Null becomes empty; HttpUtility.UrlEncode turns spaces into '+'.
            return HttpUtility.UrlEncode(value ?? "");
        }

        /// <summary>
        /// racchiude tra virgolette un parametro della riga di comando; con oneParameter anche se non contiene spazi
        /// </summary>
        public static string EscapeShellParameter(string value, bool oneParameter)
        {
            // Example: say "hi" becomes say \"hi\", which contains a space and so comes back
            // wrapped in quotes; plain abc stays unquoted unless oneParameter is true.
            value = (value ?? "").Replace("\"", "\\\"");
            if (oneParameter || value.IndexOf(' ') != -1) { return "\"" + value + "\""; }
            return value;
        }

        #endregion

        #region file e cartelle

        public static void CreateDirectory(string path)
        {
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
        }

        /// <summary>
        /// elimina un file; con forceDelete toglie prima l'attributo di sola lettura
        /// </summary>
        public static void DeleteFile(string filename, bool forceDelete)
        {
            if (!File.Exists(filename)) { return; }
            // Normal clears read-only and every other attribute so File.Delete does not refuse the
            // file.
            if (forceDelete) { File.SetAttributes(filename, FileAttributes.Normal); }
            File.Delete(filename);
        }

        public static void DeleteFiles(string folder, string pattern, bool forceDelete)
        {
            if (!Directory.Exists(folder)) { return; }
            // Only files directly in folder are matched; subfolders are not searched.
            foreach (string file in Directory.GetFiles(folder, pattern))
            {
                DeleteFile(file, forceDelete);
            }
        }

        public static void CopyFile(string source, string destination, bool overwrite)
        {
            // A missing source is skipped silently; the destination's parent folder is created
            // first, relative paths resolving against the current directory.
            if (!File.Exists(source)) { return; }
            CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination)));
            File.Copy(source, destination, overwrite);
        }

        public static void MoveFile(string source, string destination, bool overwrite)
        {
            if (!File.Exists(source)) { return; }
            // File.Move throws when the destination exists, so with overwrite the old file is
            // removed first; without it an existing destination makes the move throw.
            if (overwrite) { DeleteFile(destination, true); }
            CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination)));
            File.Move(source, destination);
        }

        public static void DeleteDirectory(string path, bool recursive)
        {
            if (Directory.Exists(path)) { Directory.Delete(path, recursive); }
        }

        public static void CopyDirectory(string source, string destination, bool overwrite)
        {
            // Recurses per subfolder, rebuilding the tree under destination; a missing source
            // makes Directory.GetFiles throw, and with overwrite false any existing file makes
            // File.Copy throw.
            CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                CopyDirectory(dir, Path.Combine(destination, Path.GetFileName(dir)), overwrite);
            }
        }

        public static void MoveDirectory(string source, string destination, bool overwrite)
        {
            // Directory.Move needs a destination that does not exist, so with overwrite an
            // existing tree is deleted first; the parent of destination is created.
            if (overwrite) { DeleteDirectory(destination, true); }
            CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination)));
            Directory.Move(source, destination);
        }

        /// <summary>
        /// copia il primo file esistente tra i candidati, se non supera max_file_size byte
        /// </summary>
        public static bool CopyFirstFileOnly(List<string> possible_files, string destination, long max_file_size)
        {
            // Candidates are tried in order and only the first existing one counts: if it exceeds
            // max_file_size the result is false without trying later ones. Example: [missing, 2000
            // bytes, 500 bytes] with limit 1000 returns false.
            foreach (string file in possible_files)
            {
                if (!File.Exists(file)) { continue; }
                if (GetFileSize(file) > max_file_size) { return false; }
                CopyFile(file, destination, true);
                return true;
            }
            return false;
        }

        public static long GetFileSize(string filename)
        {
            // Length in bytes; FileInfo.Length throws FileNotFoundException for a missing file.
            return new FileInfo(filename).Length;
        }

        public static string GetFileSHA1(string filename)
        {
            using (FileStream stream = File.OpenRead(filename))
            using (SHA1 sha1 = SHA1.Create())
            {
                // The 20-byte hash becomes 40 lowercase hex characters once BitConverter's dashes
                // are removed.
                return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// sostituisce i caratteri non validi in un nome di file
        /// </summary>
        public static string GetSafeFilename(string filename)
        {
            // Each invalid character becomes an underscore, so "a:b?c" gives "a_b_c" and "a<>b"
            // gives "a__b".
            return string.Join("_", filename.Split(Path.GetInvalidFileNameChars()));
        }

        #endregion

        #region date

        public static DateTime ConvertFromUnixTimestamp(ulong timestamp)
        {
            // Seconds counted from the Unix epoch in UTC, then converted to local time.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime();
        }

        /// <summary>
        /// data dal formato yyyymmddhhmmss usato dal sito
        /// </summary>
        public static DateTime FromTimestamp(string timestamp)
        {
            // Expects exactly 14 digits, year down to second; any other text throws
            // FormatException.
            return DateTime.ParseExact(timestamp, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// data di compilazione dell'eseguibile
        /// </summary>
        public static DateTime CurrentApplicationBuildDate
        {
            // Read from the executable file's last-write time, in local time, so copying or
            // touching the file changes it.
            get { return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location); }
        }

        #endregion

        /// <summary>
        /// ordina una listview sulla colonna scelta; sulla stessa colonna inverte l'ordine
        /// </summary>
        public static void ListViewSort(ListView lvw, ColumnClickEventArgs e)
        {
            ListViewColumnSorter sorter = lvw.ListViewItemSorter as ListViewColumnSorter;
            // Does nothing unless the ListView's sorter is a ListViewColumnSorter.
            if (sorter == null) { return; }
            // Same column: Ascending becomes Descending, and Descending or None becomes Ascending;
            // a new column always starts Ascending, so the first click on column 0 with a fresh
            // sorter gives Ascending.
            if (e.Column == sorter.SortColumn)
            {
                sorter.Order = sorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                sorter.SortColumn = e.Column;
                sorter.Order = SortOrder.Ascending;
            }
            lvw.Sort();
        }
    }
}
