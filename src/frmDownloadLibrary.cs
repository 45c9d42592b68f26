/*
 * Modal dialog offering to fetch a missing library; the caller fills config, libreria, utility and
 * browser before showing it. Download asks browser for the zip into the library folder, waits for
 * it, extracts it there with the configured archive program, and returns DialogResult.OK only once
 * UtilityADB confirms the library is installed. Any failure shows an error and leaves the dialog
 * open to retry or cancel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxviVan
{
    /// <summary>
    /// Chiede se scaricare una libreria mancante (es. avconv), la scarica in lib/ e la estrae con
    /// 7-Zip; risponde OK quando il file di controllo della libreria è presente.
    /// </summary>
    internal class frmDownloadLibrary : Form
    {
        public ApplicationConfig config;
        public ApplicationData.LIBRERIA libreria;
        public Utility utility;
        public WebBrowser browser;

        private IContainer components;
        private Label lblMessaggio;
        private ProgressBar pbrPerc;
        private Label lblInfo;
        private Button cmdScarica;
        private Button cmdAnnulla;

        public frmDownloadLibrary()
        {
            InitializeComponent();
        }

        private void frmDownloadLibrary_Load(object sender, EventArgs e)
        {
            // The fields must already be set here, since title and message come from libreria and
            // config.
            Text = libreria.title;
            lblMessaggio.Text = config.term("Per proseguire serve il programma aggiuntivo\n" + libreria.title + "\n\nScaricarlo adesso?",
                                            "The additional program\n" + libreria.title + "\nis required.\n\nDownload it now?");
            cmdScarica.Text = config.term("Scarica", "Download");
            cmdAnnulla.Text = config.term("Annulla", "Cancel");
        }

        private void cmdScarica_Click(object sender, EventArgs e)
        {
            string file_zip = Path.Combine(config.system.library_path, libreria.name + ".zip");
            try
            {
                cmdScarica.Enabled = false;
                pbrPerc.Value = 0;
                pbrPerc.Show();
                lblInfo.Text = config.term("Download in corso...", "Downloading...");
                // A zip left from an earlier attempt is removed so the File.Exists check below
                // reflects only this download.
                Utility.DeleteFile(file_zip, true);

                Exception errore = null;
                // The progress callback clamps to 0..100 to fit the ProgressBar range; the
                // completion callback only records the error, which is thrown after
                // WaitForDownload returns so the catch below handles it on this thread.
                browser.download_file_async(libreria.url_download, file_zip, (s, a) => pbrPerc.Value = Math.Max(0, Math.Min(100, a.ProgressPercentage)), (s, a) => errore = a.Error);
                browser.WaitForDownload();
                if (errore != null)
                    throw errore;
                if (!File.Exists(file_zip))
                    throw new Exception(config.term("File non trovato", "File not found"));

                // ESTRAZIONE in lib/
                lblInfo.Text = config.term("Estrazione in corso...", "Extracting...");
                // Lets the label repaint before the blocking extraction starts.
                Application.DoEvents();
                Process process = new Process();
                process.StartInfo.WorkingDirectory = config.system.library_path;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = config.system.zip_compression_program;
                // x extracts keeping folder paths, -y answers yes to every prompt such as
                // overwriting, and -o is followed directly by the quoted output folder.
                process.StartInfo.Arguments = "x -y -o" + Utility.EscapeShellParameter(config.system.library_path, true) + " " + Utility.EscapeShellParameter(file_zip, true);
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Standard error is read to the end before WaitForExit so a full redirected pipe
                // cannot stall the child process.
                string errori = process.StandardError.ReadToEnd().Trim();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new Exception(errori != "" ? errori : "EXIT CODE " + process.ExitCode);

                // Success is judged by the library's check file, not only by the exit code.
                if (!utility.adb.LibraryIsInstalled(config, libreria))
                    throw new Exception(config.term("File non trovato: ", "File not found: ") + libreria.check_file);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante il download di ", "Error downloading ") + libreria.title, ex);
                pbrPerc.Hide();
                lblInfo.Text = "";
                cmdScarica.Enabled = true;
            }
            finally
            {
                // The zip is deleted on success and failure alike.
                Utility.DeleteFile(file_zip, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cmdAnnulla is both CancelButton and DialogResult.Cancel, so clicking it or pressing Esc
        /// closes the dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lblMessaggio = new Label() { Location = new Point(20, 10), Size = new Size(320, 80), TextAlign = ContentAlignment.MiddleCenter, UseMnemonic = false, BackColor = Color.Transparent };
            pbrPerc = new ProgressBar() { Location = new Point(20, 95), Size = new Size(320, 12), Visible = false };
            lblInfo = new Label() { Location = new Point(20, 110), Size = new Size(320, 18), TextAlign = ContentAlignment.MiddleCenter, BackColor = Color.Transparent };
            cmdScarica = new Button() { Location = new Point(80, 135), Size = new Size(100, 30), Image = IxviVan.Properties.Resources.download1, TextImageRelation = TextImageRelation.ImageBeforeText };
            cmdScarica.Click += cmdScarica_Click;
            cmdAnnulla = new Button() { Location = new Point(190, 135), Size = new Size(100, 30), Image = IxviVan.Properties.Resources.button_delete, TextImageRelation = TextImageRelation.ImageBeforeText, DialogResult = DialogResult.Cancel };
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            CancelButton = cmdAnnulla;
            ClientSize = new Size(360, 180);
            Controls.AddRange(new Control[] { lblMessaggio, pbrPerc, lblInfo, cmdScarica, cmdAnnulla });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmDownloadLibrary";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += frmDownloadLibrary_Load;
            ResumeLayout(false);
        }
    }
}
