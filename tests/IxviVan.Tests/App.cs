using System;
using System.IO;
using System.Reflection;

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
    }
}
