/*
 * Converts MAME input recordings into mp4 videos. Load fills captions and restores paths, options,
 * filters and list sorting from config.mame_conversion, and FormClosing writes them back.
 * cmdCaricaCoda_Click lists recordings from the input folder, reading each .inp file's ROM name.
 * cmdConverti_Click then runs ConvertiRegistrazione on each selected row in turn. Each conversion
 * has MAME replay the recording into an uncompressed AVI, which avconv then encodes to mp4. Both
 * programs run through Esegui, which turns a non-zero exit code into an exception. Everything runs
 * on the UI thread, with Application.DoEvents keeping the status label updated.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxviVan
{
    public class frmMameConversion : Form
    {
        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        public void MouseWait()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault()
        {
            this.Cursor = Cursors.Default;
        }

        private Label lblTitolo;
        private Panel pnlOpzioni;
        private Label lblAutore, lblEseguibile, lblInput, lblOutput, lblRoms, lblOpzioniMame, lblOpzioniMameConv, lblRomFilter;
        private TextBox txtAutore, txtOpzioniMame, txtOpzioniMameConv, txtRomFilter;
        private ctlFileSelection txtEseguibileMame;
        private ctlFolderSelection txtCartellaInput, txtCartellaOutput, txtPathRoms1, txtPathRoms2, txtPathRoms3;
        private CheckBox chkInpOnly;
        private Button cmdCaricaCoda;
        private ListView lvwGames;
        private Panel pnlComandi;
        private Button cmdConverti;
        private Label lblLogConversione;
        /// <summary>
        /// Created with the form because InitializeComponent assigns it as the list's sorter. Its
        /// column and order come from config in Load and go back in FormClosing.
        /// </summary>
        private ListViewColumnSorter lvwGamesSorter = new ListViewColumnSorter();

        public frmMameConversion()
        {
            InitializeComponent();
        }

        private void frmMameConversion_Load(object sender, EventArgs e)
        {
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblTitolo.Text = config.term("MAME Conversione", "MAME Conversion");
            lblAutore.Text = config.term("Autore:", "Author:");
            lblEseguibile.Text = config.term("Eseguibile MAME:", "MAME executable:");
            lblInput.Text = config.term("Cartella registrazioni:", "Recordings folder:");
            lblOutput.Text = config.term("Cartella video:", "Videos folder:");
            lblRoms.Text = config.term("Cartelle ROM:", "ROM folders:");
            lblOpzioniMame.Text = config.term("Opzioni MAME:", "MAME options:");
            lblOpzioniMameConv.Text = config.term("Opzioni conversione:", "Conversion options:");
            lblRomFilter.Text = config.term("Filtro ROM:", "ROM filter:");
            chkInpOnly.Text = config.term("Solo file .inp", "Only .inp files");
            cmdCaricaCoda.Text = config.term("Carica elenco", "Load list");
            cmdConverti.Text = config.term("Converti in video", "Convert to video");
            lvwGames.Columns.Add("file", config.term("Registrazione", "Recording"), 300);
            lvwGames.Columns.Add("rom", "ROM", 120);
            lvwGames.Columns.Add("data", config.term("Data", "Date"), 130);

            txtAutore.Text = config.mame_conversion.author;
            txtEseguibileMame.Text = config.mame_conversion.mame_exe;
            txtCartellaInput.Text = config.mame_conversion.mame_user_input;
            txtCartellaOutput.Text = config.mame_conversion.mame_user_output;
            txtPathRoms1.Text = config.mame_conversion.mame_user_roms;
            txtPathRoms2.Text = config.mame_conversion.mame_user_roms2;
            txtPathRoms3.Text = config.mame_conversion.mame_user_roms3;
            txtOpzioniMame.Text = config.mame_conversion.mame_user_options;
            txtOpzioniMameConv.Text = config.mame_conversion.mame_user_conversion_options;
            txtRomFilter.Text = config.mame_conversion.filter_rom;
            chkInpOnly.Checked = config.mame_conversion.filter_inp_only;
            lvwGamesSorter.SortColumn = config.mame_conversion.sort_column;
            lvwGamesSorter.Order = config.mame_conversion.sort_asc ? SortOrder.Ascending : SortOrder.Descending;

            AbilitaControlli(true);
        }

        /// <summary>
        /// With false, disables the main toolbar and both buttons during a conversion and shows the
        /// wait cursor; the default argument restores everything.
        /// </summary>
        private void AbilitaControlli(bool enable = true)
        {
            main.AbilitaToolbar(enable);
            cmdCaricaCoda.Enabled = enable;
            cmdConverti.Enabled = enable;
            if (enable) { MouseDefault(); } else { MouseWait(); }
        }

        private void frmMameConversion_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.DoEvents();
            config.mame_conversion.author = txtAutore.Text;
            config.mame_conversion.mame_exe = txtEseguibileMame.Text;
            config.mame_conversion.mame_user_input = txtCartellaInput.Text;
            config.mame_conversion.mame_user_output = txtCartellaOutput.Text;
            config.mame_conversion.mame_user_roms = txtPathRoms1.Text;
            config.mame_conversion.mame_user_roms2 = txtPathRoms2.Text;
            config.mame_conversion.mame_user_roms3 = txtPathRoms3.Text;
            config.mame_conversion.mame_user_options = txtOpzioniMame.Text;
            config.mame_conversion.mame_user_conversion_options = txtOpzioniMameConv.Text;
            config.mame_conversion.filter_rom = txtRomFilter.Text;
            config.mame_conversion.filter_inp_only = chkInpOnly.Checked;
            config.mame_conversion.sort_column = lvwGamesSorter.SortColumn;
            // Any order other than Descending, including None, is stored as ascending.
            config.mame_conversion.sort_asc = lvwGamesSorter.Order != SortOrder.Descending;
        }

        /// <summary>
        /// elenca le registrazioni della cartella di input, filtrate per ROM (nome letto dall'intestazione del file .inp)
        /// </summary>
        private void cmdCaricaCoda_Click(object sender, EventArgs e)
        {
            lvwGames.Items.Clear();
            // A missing input folder gives an empty array and reaches the same warning as an empty
            // folder. With chkInpOnly cleared, every file is listed.
            string[] files = Directory.Exists(txtCartellaInput.Text) ? Directory.GetFiles(txtCartellaInput.Text, chkInpOnly.Checked ? "*.inp" : "*") : new string[0];
            if (files.Length == 0)
            {
                utility.ShowWarning(config.term("Nessuna registrazione trovata nella cartella:", "No recordings found in the folder:") + "\n" + txtCartellaInput.Text);
                return;
            }
            lvwGames.BeginUpdate();
            foreach (string file in files)
            {
                // Only .inp files get a ROM name; other files get an empty string. IndexOf with an
                // empty filter returns 0, so a blank filter keeps every file, while any filter
                // text drops all non-.inp files. For example, filter 'pac' keeps ROM 'pacman' and
                // skips a .avi file.
                string rom = Path.GetExtension(file).ToLower() == ".inp" ? utility.adb.InpFile_RomName(file) : "";
                if (rom.IndexOf(txtRomFilter.Text.Trim(), StringComparison.OrdinalIgnoreCase) < 0) { continue; }
                ListViewItem lvi = new ListViewItem(Path.GetFileName(file));
                lvi.SubItems.Add(rom);
                // The date format puts the year first, so sorting the text gives chronological
                // order.
                lvi.SubItems.Add(File.GetLastWriteTime(file).ToString("yyyy-MM-dd HH:mm"));
                // The full path is kept in Tag for the conversion; the first column shows only the
                // file name.
                lvi.Tag = file;
                lvwGames.Items.Add(lvi);
            }
            // Sorting once after all items are added applies the column and order restored in
            // Load.
            lvwGames.Sort();
            lvwGames.EndUpdate();
        }

        private void lvwGames_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            Utility.ListViewSort(lvwGames, e);
        }

        private void cmdConverti_Click(object sender, EventArgs e)
        {
            if (lvwGames.SelectedItems.Count == 0)
            {
                utility.ShowWarning(config.term("Selezionare almeno una registrazione", "Select at least one recording"));
                return;
            }
            try
            {
                // A false result here, or a missing output folder, throws before any control is
                // disabled and lands in the catch below.
                if (!utility.adb.CheckAndDownloadLibrary(config, data.libreria_avconv, browser)) { throw new Exception(config.term("Impossibile trovare il programma aggiuntivo:", "Additional library not found:") + "\n" + data.libreria_avconv.title); }
                if (!txtCartellaOutput.Exists()) { throw new Exception(config.term("Cartella video non trovata:", "Videos folder not found:") + "\n" + txtCartellaOutput.Text); }
                // Recordings are converted one after another. The first failure leaves the loop,
                // so later selected rows are not converted, and the catch re-enables the controls.
                AbilitaControlli(false);
                foreach (ListViewItem lvi in lvwGames.SelectedItems)
                {
                    // The second subitem is the ROM column, passed as the MAME game name; for a
                    // non-.inp file it is empty.
                    ConvertiRegistrazione((string)lvi.Tag, lvi.SubItems[1].Text);
                }
                AbilitaControlli(true);
                utility.ShowInfo(config.term("Conversione terminata correttamente", "Video converted succesfully"));
            }
            catch (Exception ex)
            {
                AbilitaControlli(true);
                utility.ShowError(config.term("Errore durante la conversione", "Error during the conversion"), ex, false);
            }
            // The status label is cleared after both success and failure.
            lblLogConversione.Text = "";
        }

        /// <summary>
        /// come frmMameVideoSnaps.ConvertToVideo: il MAME riproduce la registrazione (-playback) e scrive un avi non compresso
        /// (-aviwrite) nella sua cartella snap; avconv lo converte in mp4 nella cartella video
        /// </summary>
        private void ConvertiRegistrazione(string file_inp, string game_name)
        {
            // Paths derive from the executable's folder. With C:\mame\mame.exe and recording
            // game1.inp, the recording is copied to C:\mame\inp\game1.inp. MAME must write
            // C:\mame\snap\game1.raw.avi, which is moved into config.mame_conversion.output_path
            // and encoded to game1.mp4 in the videos folder.
            string mame_path = Path.GetDirectoryName(txtEseguibileMame.Text);
            string nome = Path.GetFileNameWithoutExtension(file_inp);
            utility.log.Add("BEGIN CONVERSION - " + file_inp);

            lblLogConversione.Text = config.term("Recupero opzioni di conversione...", "Loading conversions options...") + " " + nome;
            Application.DoEvents();
            // The game setup supplies the extra MAME arguments, the readconfig choice, the avconv
            // filters and aspect ratio, and whether the raw file is kept.
            UtilityADB.GameSetup setup = utility.adb.GetGameSetup(config, browser, UtilityADB.GameSetup.GameSetupType.MAME_CONVERSION, game_name);

            lblLogConversione.Text = config.term("Generazione file video non compresso...", "Generating raw video file...") + " " + nome;
            Application.DoEvents();
            Utility.CopyFile(file_inp, Path.Combine(mame_path, "inp", Path.GetFileName(file_inp)), true);
            string mame_file_name = Path.Combine(mame_path, "snap", nome + ".raw.avi");
            // A leftover AVI from an earlier run is deleted first, so the existence check after
            // MAME reflects only this run.
            Utility.DeleteFile(mame_file_name, true);
            MameEmulator emulator = new MameEmulator(txtEseguibileMame.Text);
            // The command joins, in order: the convert options from config.mame_videosnaps; the
            // ROM paths (MAME's own roms folder plus the three chosen folders); the user options
            // and game setup; bare file names for -playback and -aviwrite, matching the copies in
            // inp and snap; and finally the game name.
            Esegui(txtEseguibileMame.Text, config.mame_videosnaps.mame_convert_options +
                   emulator.parameterRomPath(Path.Combine(mame_path, "roms"), txtPathRoms1.Text, txtPathRoms2.Text, txtPathRoms3.Text) +
                   " " + txtOpzioniMame.Text + " " + setup.mame_extra +
                   (setup.read_config ? " -readconfig" : " -noreadconfig") +
                   " -playback " + Utility.EscapeShellParameter(Path.GetFileName(file_inp), false) +
                   " -aviwrite " + Utility.EscapeShellParameter(nome + ".raw.avi", false) +
                   emulator.parameterExitAfterPlayback() +
                   " " + txtOpzioniMameConv.Text +
                   " " + game_name);
            // Reaching this line means MAME exited with code 0; a missing AVI is still treated as
            // a failure.
            if (!File.Exists(mame_file_name)) { throw new Exception(config.term("File avi Mame non generato correttamente!", "AVI raw Mame not generated!")); }
            // The raw file goes to the output_path held in config, not to a folder edited on this
            // form, while the mp4 goes to the videos folder chosen on the form.
            string raw = Path.Combine(config.mame_conversion.output_path, nome + ".raw.avi");
            Utility.MoveFile(mame_file_name, raw, true);

            lblLogConversione.Text = config.term("Conversione video...", "Converting video...") + " " + nome;
            Application.DoEvents();
            // avconv runs from the library folder, and -y overwrites an existing mp4. The -vf, -af
            // and -aspect options are added only when the setup value is non-empty. Paths, title
            // and author are escaped with the true flag, unlike the MAME file names.
            Esegui(Path.Combine(config.system.library_path, "libav-11.3-win32", "bin", "avconv.exe"),
                   "-y -i " + Utility.EscapeShellParameter(raw, true) +
                   " -c:v libx264 -preset veryslow -q 1 -global_quality 1 -pix_fmt yuv444p " +
                   (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                   "-strict experimental -c:a libmp3lame -b:a 192k " +
                   (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                   (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                   "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(game_name, true) +
                   " -metadata artist=" + Utility.EscapeShellParameter(txtAutore.Text, true) +
                   " " + Utility.EscapeShellParameter(Path.Combine(txtCartellaOutput.Text, nome + ".mp4"), true));
            // The intermediate AVI is kept only when the game setup asks for it.
            if (!setup.save_raw) { Utility.DeleteFile(raw, true); }
            utility.log.Add("END CONVERSION - " + file_inp);
        }

        /// <summary>
        /// esegue un programma nella sua cartella; un codice di uscita diverso da 0 diventa un errore con il comando e l'ultima riga dei messaggi
        /// </summary>
        private void Esegui(string exe, string args)
        {
            // Logged before running, so the full command is recorded even when it fails.
            utility.log.Add("Conversion command: " + exe + " " + args);
            try
            {
                Process process = new Process();
                // Relative paths used by the started program resolve against the program's own
                // folder.
                process.StartInfo.WorkingDirectory = Path.GetDirectoryName(exe);
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = exe;
                process.StartInfo.Arguments = args;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Stderr is read to the end before WaitForExit, so a child that fills the pipe
                // cannot block while the parent waits.
                string output = process.StandardError.ReadToEnd().Trim();
                process.WaitForExit();
                // Only the last line of the trimmed stderr goes into the message: 'a\nb' gives
                // 'b'. Output without a newline is used whole, since LastIndexOf returns -1. Empty
                // output gives 'EXIT CODE' followed by the number.
                if (process.ExitCode != 0) { throw new Exception(output != "" ? output.Substring(output.LastIndexOf('\n') + 1) : "EXIT CODE " + process.ExitCode); }
            }
            catch (Exception ex)
            {
                // This also catches the exit-code exception above. Every failure, including a
                // failed start, is rethrown with the command line and the inner message, keeping
                // the original as InnerException.
                throw new Exception(config.term("Errore durante l'esecuzione del comando:", "Error running the command:") + "\n" + exe + " " + args + "\n" + ex.Message, ex);
            }
        }

        /// <summary>
        /// The list is added first and the title last. WinForms docks the last added control first,
        /// so the title and options panel stack at the top, the command bar takes the bottom, and
        /// the list fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitolo = new Label();
            pnlOpzioni = new Panel();
            lvwGames = new ListView();
            pnlComandi = new Panel();
            cmdConverti = new Button();
            lblLogConversione = new Label();
            SuspendLayout();

            lblTitolo.BackColor = Color.Transparent;
            lblTitolo.Dock = DockStyle.Top;
            lblTitolo.Font = new Font("Arial Rounded MT Bold", 18F);
            lblTitolo.ForeColor = Color.FromArgb(96, 0, 0);
            lblTitolo.Name = "lblTitolo";
            lblTitolo.Padding = new Padding(10, 0, 0, 0);
            lblTitolo.Size = new Size(800, 40);
            lblTitolo.TextAlign = ContentAlignment.MiddleLeft;

            pnlOpzioni.BackColor = Color.Transparent;
            pnlOpzioni.Dock = DockStyle.Top;
            pnlOpzioni.Name = "pnlOpzioni";
            pnlOpzioni.Size = new Size(800, 300);
            Riga(0, lblAutore = new Label(), txtAutore = new TextBox());
            Riga(1, lblEseguibile = new Label(), txtEseguibileMame = new ctlFileSelection());
            Riga(2, lblInput = new Label(), txtCartellaInput = new ctlFolderSelection());
            Riga(3, lblOutput = new Label(), txtCartellaOutput = new ctlFolderSelection());
            Riga(4, lblRoms = new Label(), txtPathRoms1 = new ctlFolderSelection());
            Riga(5, null, txtPathRoms2 = new ctlFolderSelection());
            Riga(6, null, txtPathRoms3 = new ctlFolderSelection());
            Riga(7, lblOpzioniMame = new Label(), txtOpzioniMame = new TextBox());
            Riga(8, lblOpzioniMameConv = new Label(), txtOpzioniMameConv = new TextBox());
            Riga(9, lblRomFilter = new Label(), txtRomFilter = new TextBox());
            txtEseguibileMame.Filter = "MAME|*.exe";
            txtRomFilter.Width = 150;
            chkInpOnly = new CheckBox();
            chkInpOnly.Location = new Point(320, 258);
            chkInpOnly.Size = new Size(140, 22);
            chkInpOnly.Name = "chkInpOnly";
            cmdCaricaCoda = new Button();
            cmdCaricaCoda.Image = IxviVan.Properties.Resources.button_refresh;
            cmdCaricaCoda.Location = new Point(470, 255);
            cmdCaricaCoda.Size = new Size(150, 26);
            cmdCaricaCoda.Name = "cmdCaricaCoda";
            cmdCaricaCoda.TextImageRelation = TextImageRelation.ImageBeforeText;
            cmdCaricaCoda.UseVisualStyleBackColor = true;
            cmdCaricaCoda.Click += cmdCaricaCoda_Click;
            pnlOpzioni.Controls.Add(chkInpOnly);
            pnlOpzioni.Controls.Add(cmdCaricaCoda);

            lvwGames.Dock = DockStyle.Fill;
            lvwGames.Name = "lvwGames";
            lvwGames.View = View.Details;
            lvwGames.FullRowSelect = true;
            lvwGames.HideSelection = false;
            lvwGames.MultiSelect = true;
            lvwGames.ListViewItemSorter = lvwGamesSorter;
            lvwGames.ColumnClick += lvwGames_ColumnClick;

            pnlComandi.BackColor = Color.Transparent;
            pnlComandi.Dock = DockStyle.Bottom;
            pnlComandi.Name = "pnlComandi";
            pnlComandi.Size = new Size(800, 40);
            cmdConverti.Image = IxviVan.Properties.Resources.file_avi;
            cmdConverti.Location = new Point(10, 7);
            cmdConverti.Name = "cmdConverti";
            cmdConverti.Size = new Size(170, 28);
            cmdConverti.TextImageRelation = TextImageRelation.ImageBeforeText;
            cmdConverti.UseVisualStyleBackColor = true;
            cmdConverti.Click += cmdConverti_Click;
            lblLogConversione.Location = new Point(190, 7);
            lblLogConversione.Name = "lblLogConversione";
            lblLogConversione.Size = new Size(600, 28);
            lblLogConversione.TextAlign = ContentAlignment.MiddleLeft;
            lblLogConversione.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlComandi.Controls.Add(cmdConverti);
            pnlComandi.Controls.Add(lblLogConversione);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            ClientSize = new Size(800, 600);
            Controls.Add(lvwGames);
            Controls.Add(pnlComandi);
            Controls.Add(pnlOpzioni);
            Controls.Add(lblTitolo);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmMameConversion";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "frmMameConversion";
            FormClosing += frmMameConversion_FormClosing;
            Load += frmMameConversion_Load;
            ResumeLayout(false);
        }

        /// <summary>
        /// mette un'etichetta e il suo controllo sulla riga indicata del pannello opzioni
        /// </summary>
        private void Riga(int riga, Label lbl, Control ctl)
        {
            // Rows are 28 pixels apart, with each label 2 pixels below its control; row 4 puts the
            // label at y 120 and the control at y 118. A null label, as for rows 5 and 6, leaves
            // the extra ROM folders under the single ROM label.
            if (lbl != null)
            {
                lbl.Location = new Point(10, 8 + riga * 28);
                lbl.Size = new Size(150, 20);
                lbl.TextAlign = ContentAlignment.MiddleRight;
                pnlOpzioni.Controls.Add(lbl);
            }
            if (ctl is TextBox) { ctl.BackColor = Color.LemonChiffon; }
            ctl.Location = new Point(165, 6 + riga * 28);
            // TextBoxes get height 20 and the selection controls 26, all 440 wide from x 165;
            // InitializeComponent afterwards narrows txtRomFilter to 150.
            ctl.Size = new Size(440, ctl is TextBox ? 20 : 26);
            pnlOpzioni.Controls.Add(ctl);
        }
    }
}
