/*
 * Offers to download a new program release and checks the archive it gets. The caller fills
 * utility, config, data and browser before showing the form. Load reads config and data to decide
 * whether to show the update button. cmdUpdate_Click downloads into the temp folder through
 * browser, with ProgressChanged, Completed and Started as callbacks, waits for the download, then
 * runs the configured compression program on the file. Closing the form cancels any transfer still
 * running.
 */
using IxviVan.Extensions;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace IxviVan
{
	public class frmUpdate : Form
	{
		public Utility utility;

		public ApplicationConfig config;

		public ApplicationData data;

		public WebBrowser browser;

		private IContainer components;

		private Label lblInfo;

		private ProgressBar pbrPerc;

		private Label lblMessaggio;

		private Button cmdUpdate;

		private Button cmdChiudi;

		private ToolTip toolTip;

		public frmUpdate()
		{
			InitializeComponent();
		}

		private void cmdUpdate_Click(object sender, EventArgs e)
		{
			string localPath = Path.Combine(config.system.temp_path, "new_version.zip");
			try
			{
				cmdUpdate.Hide();
				pbrPerc.Value = 0;
				pbrPerc.Show();
				lblInfo.Text = config.term("Attendere...", "Loading...");
				lblInfo.Show();
				// A file left by an earlier attempt is removed, so the existence and size checks
				// below only see this download.
				Utility.DeleteFile(localPath, forceDelete: true);
				if (data.setup.url_download.Trim() == "")
				{
					throw new Exception("File non trovato sul server!");
				}
				browser.download_file_async(data.setup.url_download, localPath, ProgressChanged, Completed, Started, "", "");
				browser.WaitForDownload();
				// The UI thread keeps pumping messages every 250 ms while the browser reports
				// busy, so the progress callbacks can repaint the form.
				while (browser.IsBusy)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(250);
				}
				if (!File.Exists(localPath))
				{
					throw new Exception(config.term("File non trovato", "File not found"));
				}
				// Any file under 204800 as reported by Utility.GetFileSize is treated as a
				// download that was cut off.
				if (Utility.GetFileSize(localPath) < 204800)
				{
					throw new Exception(config.term("Download interrotto", "Download stopped"));
				}
				string arguments = "t \"" + localPath + "\" ";
				using Process process = new Process();
				process.StartInfo.WorkingDirectory = config.system.temp_path;
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.FileName = config.system.zip_compression_program;
				process.StartInfo.Arguments = arguments;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.CreateNoWindow = true;
				process.Start();
				// Standard output is drained asynchronously while standard error is read to the
				// end, so neither stream can fill up and stall the child process.
				process.BeginOutputReadLine();
				string errori = process.StandardError.ReadToEnd().Trim();
				process.WaitForExit();
				// Any text on standard error fails the check even with exit code 0; the exit code
				// is appended only when both are present.
				if (process.ExitCode != 0 || errori != "")
				{
					if (process.ExitCode != 0 && errori != "")
					{
						errori = errori + "\n\nEXIT CODE " + process.ExitCode;
					}
					throw new Exception(errori);
				}
				lblMessaggio.Text = config.term("I file sono stati scaricati correttamente.\nChiudere e riavviare il programma per rendere effettive le modifiche", "The files has been downloaded successfully.\nPlease close and restart the program to use the new release");
				lblMessaggio.Font = new System.Drawing.Font(lblMessaggio.Font.FontFamily, lblMessaggio.Font.Size, System.Drawing.FontStyle.Bold);
				pbrPerc.Hide();
				lblInfo.Hide();
				cmdChiudi.Show();
			}
			catch (Exception ex)
			{
				// On any failure the partial file is deleted and the update button is shown again,
				// so the user can retry.
				Utility.DeleteFile(localPath, forceDelete: true);
				lblMessaggio.Text = config.term("Errore durante il download della nuova versione.", "Error downloading the new release.") + "\n" + ex.Message;
				utility.ShowError(config.term("Errore durante il download della nuova versione", "Error downloading the new release"), ex, false);
				pbrPerc.Hide();
				lblInfo.Hide();
				cmdUpdate.Show();
			}
		}

		private void frmUpdate_Load(object sender, EventArgs e)
		{
			// A developer release always offers the update, whatever versione_vecchia says.
			if (config.system.developer_release)
			{
				lblMessaggio.Text = config.term("E' possibile aggiornare il programma all'ultima versione", "Click to update the program at the latest release");
				cmdChiudi.Hide();
				cmdUpdate.Show();
			}
			else if (data.setup.versione_vecchia)
			{
				lblMessaggio.Text = config.term("E' possibile aggiornare il programma alla versione " + data.setup.versione_attuale, "Click to update the program at release " + data.setup.versione_attuale);
				cmdChiudi.Hide();
				cmdUpdate.Show();
			}
			else
			{
				lblMessaggio.Text = config.term("Il programma è aggiornato all'ultima versione disponibile", "The program is up to date with the latest release");
				cmdUpdate.Hide();
				cmdChiudi.Show();
			}
		}

		private void cmdChiudi_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ProgressChanged(object sender, WebBrowser.DownloadProgressEventArgs e)
		{
			pbrPerc.Value = e.ProgressPercentage;
			lblInfo.Text = config.term("Download in corso...", "Downloading...");
			Application.DoEvents();
		}

		private void Completed(object sender, WebBrowser.DownloadCompletedEventArgs e)
		{
			pbrPerc.Value = 100;
			lblInfo.Text = config.term("Download completato", "Download completed");
			Application.DoEvents();
			// Holds for 1000 ms after the completed state is shown.
			System.Threading.Thread.Sleep(1000);
		}

		private void Started(object sender, WebBrowser.DownloadStartedEventArgs e)
		{
			Application.DoEvents();
		}

		private void frmUpdate_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// Exceptions from cancelling are ignored, so they cannot stop the form from
				// closing.
				if (browser != null)
				{
					browser.cancel_transfer();
				}
			}
			catch
			{
			}
			Application.DoEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			lblInfo = new Label();
			pbrPerc = new ProgressBar();
			lblMessaggio = new Label();
			cmdUpdate = new Button();
			cmdChiudi = new Button();
			toolTip = new ToolTip(components);
			SuspendLayout();
			lblInfo.BackColor = Color.Transparent;
			lblInfo.ImeMode = ImeMode.NoControl;
			lblInfo.Location = new Point(27, 109);
			lblInfo.Margin = new Padding(2, 0, 2, 0);
			lblInfo.Name = "lblInfo";
			lblInfo.Size = new Size(298, 19);
			lblInfo.TabIndex = 3;
			lblInfo.Text = "Attendere...";
			lblInfo.TextAlign = ContentAlignment.MiddleCenter;
			lblInfo.Visible = false;
			pbrPerc.ImeMode = ImeMode.NoControl;
			pbrPerc.Location = new Point(29, 97);
			pbrPerc.Margin = new Padding(2);
			pbrPerc.Name = "pbrPerc";
			pbrPerc.Size = new Size(296, 10);
			pbrPerc.TabIndex = 2;
			pbrPerc.Visible = false;
			lblMessaggio.BackColor = Color.Transparent;
			lblMessaggio.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0);
			lblMessaggio.ImeMode = ImeMode.NoControl;
			lblMessaggio.Location = new Point(26, 7);
			lblMessaggio.Margin = new Padding(2, 0, 2, 0);
			lblMessaggio.Name = "lblMessaggio";
			lblMessaggio.Size = new Size(298, 80);
			lblMessaggio.TabIndex = 4;
			lblMessaggio.Text = "E' disponibile una versione aggiornata dell'applicazione.";
			lblMessaggio.TextAlign = ContentAlignment.MiddleCenter;
			lblMessaggio.UseMnemonic = false;
			cmdUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, 0);
			cmdUpdate.Image = IxviVan.Properties.Resources.download1;
			cmdUpdate.Location = new Point(115, 87);
			cmdUpdate.Name = "cmdUpdate";
			cmdUpdate.Padding = new Padding(5, 0, 5, 0);
			cmdUpdate.Size = new Size(112, 29);
			cmdUpdate.TabIndex = 9;
			cmdUpdate.Text = "  Aggiorna";
			cmdUpdate.TextAlign = ContentAlignment.MiddleRight;
			cmdUpdate.TextImageRelation = TextImageRelation.ImageBeforeText;
			cmdUpdate.UseVisualStyleBackColor = true;
			cmdUpdate.Visible = false;
			cmdUpdate.Click += cmdUpdate_Click;
			cmdChiudi.DialogResult = DialogResult.Cancel;
			cmdChiudi.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, 0);
			cmdChiudi.Image = IxviVan.Properties.Resources.button_confirm;
			cmdChiudi.Location = new Point(140, 99);
			cmdChiudi.Name = "cmdChiudi";
			cmdChiudi.Padding = new Padding(5, 0, 5, 0);
			cmdChiudi.Size = new Size(68, 29);
			cmdChiudi.TabIndex = 10;
			cmdChiudi.Text = " OK";
			cmdChiudi.TextAlign = ContentAlignment.MiddleRight;
			cmdChiudi.TextImageRelation = TextImageRelation.ImageBeforeText;
			cmdChiudi.UseVisualStyleBackColor = true;
			cmdChiudi.Visible = false;
			cmdChiudi.Click += cmdChiudi_Click;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(246, 235, 231);
			BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
			CancelButton = cmdChiudi;
			ClientSize = new Size(348, 144);
			Controls.Add(cmdChiudi);
			Controls.Add(cmdUpdate);
			Controls.Add(lblMessaggio);
			Controls.Add(lblInfo);
			Controls.Add(pbrPerc);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Margin = new Padding(2);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmUpdate";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Aggiornamento del programma";
			FormClosing += frmUpdate_FormClosing;
			Load += frmUpdate_Load;
			ResumeLayout(false);
		}
	}
}
