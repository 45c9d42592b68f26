using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace IxviVan.Tests
{
    /// <summary>
    /// The folder of IxviVan.exe, where the program keeps IxviVan.ini, tmp/ and lib/.
    /// </summary>
    public static class App
    {
        public static string Folder => Path.GetDirectoryName(new Uri(typeof(frmMain).Assembly.CodeBase).LocalPath);

        public static string Ini => Path.Combine(Folder, "IxviVan.ini");

        /// <summary>The repository's stubs/ folder, with the stand-ins the tests run.</summary>
        public static string Stubs
        {
            get
            {
                string dir = Folder;
                while (!Directory.Exists(Path.Combine(dir, "stubs")) && Path.GetDirectoryName(dir) != null) dir = Path.GetDirectoryName(dir);
                return Path.Combine(dir, "stubs");
            }
        }

        /// <summary>Writes IxviVan.ini beside the exe with the given lines.</summary>
        public static void WriteIni(string text)
        {
            File.WriteAllText(Ini, text);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>A new empty folder under the system's temp folder.</summary>
        public static string TempFolder(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Calls a handler of a video snaps page as its control does.</summary>
        public static void Click(Form page, string handler) => Call(page, handler, page, EventArgs.Empty);

        /// <summary>Text of a column of the lvwGames row whose first column is text.</summary>
        public static string Column(Form page, string text, int column) =>
            Field<ListView>(page, "lvwGames").Items.Cast<ListViewItem>().Single(x => x.Text == text).SubItems[column].Text;

        /// <summary>Selects the row on its tab of a video snaps page, as the user does (Mono selects only in a shown list).</summary>
        public static void Select(Form page, string list, string text, int column = 0)
        {
            Field<TabControl>(page, "tabVideosnaps").SelectedTab = (TabPage)Field<ListView>(page, list).Parent;
            foreach (ListViewItem item in Field<ListView>(page, list).Items)
                if (item.SubItems[column].Text == text) item.Selected = true; else if (item.Selected) item.Selected = false;
            Application.DoEvents();
        }

        /// <summary>Runs act on the dialog of type T once the page shows it; the caller disposes the timer.</summary>
        public static Timer When<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (form == null) return;
                timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }
    }
}
