/*
 * Wraps a text box holding a folder path with two buttons: browse fills the box from a folder
 * picker, and open shows the folder in the Windows shell. Messages are Italian or English through
 * term, keyed on the hidden language label set from resources. Edits to the box, typed or set
 * through Text, toggle the open button and are re-raised as this control's TextChanged.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace IxviVan
{
    public partial class ctlFolderSelection : UserControl
        {

        /// <summary>
        /// Both values lead to the same folder picker with its new-folder button shown; the value
        /// only selects which branch of cmdBrowse_Click runs.
        /// </summary>
        public enum DialogType { OpenFolderDialog = 1, SaveFolderDialog = 2 }

        public DialogType Dialog = DialogType.OpenFolderDialog;

        public event EventHandler TextChanged;

        /// <summary>
        /// Initialize 
        /// </summary>
        public ctlFolderSelection()
            {
            InitializeComponent();
            }


 
        /// <summary>
        /// Starts the picker at the current path and copies the chosen folder into the box. Cancel
        /// leaves the box unchanged, and the using declaration disposes the dialog when its branch
        /// ends.
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e)
            {
            try
                {
                if (Dialog == DialogType.OpenFolderDialog)
                    {
                    using FolderBrowserDialog fl = new FolderBrowserDialog();
                    fl.SelectedPath = txtFolder.Text;
                    fl.ShowNewFolderButton = true;
                    if (fl.ShowDialog() != DialogResult.OK)
                        {
                        return;
                        }
                    txtFolder.Text = fl.SelectedPath;
                    }
                else if (Dialog == DialogType.SaveFolderDialog)
                    {
                    using FolderBrowserDialog fl = new FolderBrowserDialog();
                    fl.SelectedPath = txtFolder.Text;
                    fl.ShowNewFolderButton = true;
                    if (fl.ShowDialog() != DialogResult.OK)
                        {
                        return;
                        }
                    txtFolder.Text = fl.SelectedPath;
                    }

                 }
            catch (Exception ex)
                {
                PopupError("Errore durante la selezione del percorso:\n\n" + ex.Message, "Error selecting path:\n\n" + ex.Message);
                }
            finally
                {
                // Runs after OK, cancel or error, so focus returns to the box with its text
                // selected.
                txtFolder.Focus();
                txtFolder.SelectAll();
                }
            }

        ///******************************************************************************
        /// cmdOpen_Click
        /// <summary>
        /// Open the selected folder
        /// </summary>
        ///******************************************************************************
        private void cmdOpen_Click(object sender, EventArgs e)
            {
            try
                {
                if (txtFolder.Text == "")
                    {
                    return;
                    }
                using Process pr = new Process();
                pr.StartInfo.WorkingDirectory = txtFolder.Text;
                pr.StartInfo.UseShellExecute = true;
                pr.StartInfo.FileName = txtFolder.Text;
                pr.StartInfo.Verb = "open";
                pr.Start();
                }
            catch (Exception ex)
                {
                PopupError("Errore durante la lettura del percorso:\n\n" + ex.Message, "Error loading path:\n\n" + ex.Message);
                }
            }



        /// <summary>
        /// A null or empty text becomes a generic error line. A non-empty exception message is
        /// appended after a blank line under a DETAIL heading.
        /// </summary>
        private void ShowError(string message, Exception ex = null)
            {
            if (message == null || message == "")
                {
                message = term("Il programma ha generato un errore", "Errors occured");
                }
            if (ex != null && ex.Message != "")
                {
                if (message != "")
                    {
                    message += "\n\n";
                    }
                message += term("DETTAGLIO", "DETAIL") + ":\n" + ex.Message;
                }
            MessageBox.Show(message, term("ERRORE", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        private void PopupError(string italian, string english)
            {
            MessageBox.Show(term(italian, english), term("ERRORE", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        private void txtFolder_TextChanged(object sender, EventArgs e)
            {
            // The open button stays enabled only while the box has text; the change is then
            // re-raised with this control as sender.
            cmdOpen.Enabled = (txtFolder.Text != "");
            if (TextChanged != null)
                {
                TextChanged(this, e);
                }
            }

        /// <summary>
        /// Set/get folder in the box
        /// </summary>
        public new string Text
            {
            // Reading or writing Text goes to the inner box, so a write also runs
            // txtFolder_TextChanged.
            set
                {
                txtFolder.Text = value;
                }
            get
                {
                return txtFolder.Text;
                }
            }

        /// <summary>
        /// Check if box is empty
        /// </summary>
        public bool IsEmpty()
            {
            return (txtFolder.Text == "");
            }

        /// <summary>
        /// Check if box has an existing folder
        /// </summary>
        public bool Exists()
            {
            // Checks for an empty box before asking Directory.Exists, so an empty box counts as
            // missing.
            return (txtFolder.Text != "" && Directory.Exists(txtFolder.Text));
            }

        private string term(string italian, string english)
            {
            // "it" or an empty label picks Italian; any other label text picks English.
            if (lblLanguage.Text == "it" || lblLanguage.Text == "")
                {
                return italian;
                }
            return english;
            }
        }
}
