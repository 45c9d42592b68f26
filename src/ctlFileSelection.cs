/*
 * Wraps a text box holding a file path with two buttons: browse fills the box from an open or save
 * dialog, and open shows the path in the Windows shell. Filter, FilterIndex and Dialog are read
 * only when browse is clicked, so they can be set any time before that. Every message picks
 * Italian or English text through term, keyed on the hidden language label whose text comes from
 * the control's resources. Edits to the box, whether typed or set through Text, toggle the open
 * button and are passed on through this control's TextChanged event.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace IxviVan
{
    public partial class ctlFileSelection : UserControl
        {

        //
        // Public data
        //
        public string Filter = "";
        /// <summary>
        /// One-based index into the combined filter list. With Filter empty, the default 1 selects
        /// the appended all-files entry. With Filter "Text|*.txt", it selects the text entry.
        /// </summary>
        public int FilterIndex = 1;

        /// <summary>
        /// Open requires the picked file to exist, while save asks before overwriting one.
        /// </summary>
        public enum DialogType { OpenFileDialog = 1, SaveFileDialog = 2 }

        public DialogType Dialog = DialogType.OpenFileDialog;

        public event EventHandler TextChanged;

        /// <summary>
        /// Initialize 
        /// </summary>
        public ctlFileSelection()
            {
            InitializeComponent();
            }



        /// <summary>
        /// Shows the dialog chosen by Dialog, starting from the current path, and copies the picked
        /// file into the box; cancelling leaves the box unchanged.
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e)
            {
            try
                {
                if (Dialog == DialogType.OpenFileDialog)
                    {
                    OpenFileDialog fl = new OpenFileDialog();
                    fl.FileName = txtFile.Text;
                    // With Filter "Text|*.txt" this yields "Text|*.txt|All files|*.*" (or the
                    // Italian label), so extra entries always come before the all-files one.
                    fl.Filter = (Filter != "" ? Filter + "|" : "") + term("Tutti i file|*.*", "All files|*.*");
                    fl.FilterIndex = FilterIndex;
                    if (txtFile.Text != "")
                        {
                        fl.InitialDirectory = Path.GetDirectoryName(txtFile.Text);
                        }
                    fl.Multiselect = false;
                    fl.CheckFileExists = true;
                    if (fl.ShowDialog() != DialogResult.OK)
                        {
                        return;
                        }
                    txtFile.Text = fl.FileName;
                    }
                else if (Dialog == DialogType.SaveFileDialog)
                    {
                    SaveFileDialog fl = new SaveFileDialog();
                    fl.FileName = txtFile.Text;
                    fl.Filter = (Filter != "" ? Filter + "|" : "") + term("Tutti i file|*.*", "All files|*.*");
                    fl.FilterIndex = FilterIndex;
                    if (txtFile.Text != "")
                        {
                        fl.InitialDirectory = Path.GetDirectoryName(txtFile.Text);
                        }
                    fl.OverwritePrompt = true;
                    if (fl.ShowDialog() != DialogResult.OK)
                        {
                        return;
                        }
                    txtFile.Text = fl.FileName;
                    }

                }
            catch (Exception ex)
                {
                PopupError("Errore durante la selezione del file:\n\n" + ex.Message, "Error selecting file:\n\n" + ex.Message);
                }
            finally
                {
                // Runs after OK, cancel or error, returning focus to the box with its text
                // selected.
                txtFile.Focus();
                txtFile.SelectAll();
                }
            }

        ///******************************************************************************
        /// cmdOpen_Click
        /// <summary>
        /// Open the selected file
        /// </summary>
        ///******************************************************************************
        private void cmdOpen_Click(object sender, EventArgs e)
            {
            try
                {
                if (txtFile.Text == "")
                    {
                    return;
                    }
                Process pr = new Process();
                // An existing file is highlighted in an Explorer window through the /select
                // switch. A path such as C:\data\new.txt that does not exist instead opens its
                // parent folder C:\data through the shell's open verb.
                if (File.Exists(txtFile.Text))
                    {
                    string cmd = "/select, \"" + txtFile.Text + "\"";
                    Process.Start("explorer.exe", cmd);
                    }
                else
                    {
                    pr.StartInfo.WorkingDirectory = Path.GetDirectoryName(txtFile.Text);
                    pr.StartInfo.UseShellExecute = true;
                    pr.StartInfo.FileName = pr.StartInfo.WorkingDirectory;
                    pr.StartInfo.Verb = "open";
                    pr.Start();
                    }
                }
            catch (Exception ex)
                {
                PopupError("Errore durante la lettura del file:\n\n" + ex.Message, "Error loading file:\n\n" + ex.Message);
                }
            }


        /// <summary>
        /// A null or empty text is replaced by a generic error line. A non-empty exception message
        /// is then appended after a blank line under a DETAIL heading.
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

        /// <summary>
        /// Keeps the open button enabled only while the box has text, then re-raises the change
        /// with this control as sender.
        /// </summary>
        private void txtFile_TextChanged(object sender, EventArgs e)
            {
            cmdOpen.Enabled = (txtFile.Text != "");
            if (TextChanged != null)
                {
                TextChanged(this, e);
                }
            }

        /// <summary>
        /// Set/get file in the box
        /// </summary>
        public new string Text
            {
            // Hides the base Text and reads or writes the inner box, so a write also runs
            // txtFile_TextChanged.
            set
                {
                txtFile.Text = value;
                }
            get
                {
                return txtFile.Text;
                }
            }

        /// <summary>
        /// Check if box is empty
        /// </summary>
        public bool IsEmpty()
            {
            return (txtFile.Text == "");
            }

        /// <summary>
        /// Check if box has an existing file
        /// </summary>
        public bool Exists()
            {
            // Empty text is ruled out before File.Exists is asked, so an empty box counts as not
            // existing.
            return (txtFile.Text != "" && File.Exists(txtFile.Text));
            }

        /// <summary>
        /// Italian is returned when the label reads "it" or is empty; any other label text selects
        /// English.
        /// </summary>
        private string term(string italian, string english)
            {
            if (lblLanguage.Text == "it" || lblLanguage.Text == "")
                {
                return italian;
                }
            return english;
            }
        }
}
