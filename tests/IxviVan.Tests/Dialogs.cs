using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace IxviVan.Tests
{
    /// <summary>
    /// Answers the message boxes that the program opens while a test runs: it closes each one
    /// with the given answer and keeps its text, so a test can read what the user would have seen.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        public DialogResult Answer = DialogResult.Yes;
        private readonly Timer timer = new Timer { Interval = 50 };

        public Dialogs()
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.GetType().FullName.Contains("MessageBox")) continue;
                    Texts.Add(string.Join(" ", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f) as string)));
                    f.DialogResult = Answer;
                    f.Close();
                }
            };
            timer.Start();
        }

        public string All => string.Join("\n", Texts);

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
