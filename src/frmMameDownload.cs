/*
 * Downloads media files of the kinds in TIPI for the user's games, taking the games from the
 * archive names in a ROM folder or from a local list file. It asks the site which files exist for
 * the chosen release and saves the needed ones into one folder per kind. Settings live in
 * config.mame_download: Load reads them, and Salva writes them back before every download and on
 * closing. The download button runs Salva, ElencoGiochi, Controlla and then Scarica, which gathers
 * the file list in blocks of 100 games and filters each file through DaScaricare against the
 * folder's __filelist_crc.txt. Scarica then hands the queue to main.browser and records each
 * finished file back in that list. The static annullato flag carries a cancel request from the
 * cancel button into Scarica and Fine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FileChecksumData = IxviVan.UtilityADB.FileChecksum.FileChecksumData;

namespace IxviVan
{
    public class frmMameDownload : Form
    {
        // variabili globali del form

        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        /// <summary>
        /// All the accessors resolve through this one, so they throw until the form is an MDI child
        /// of frmMain.
        /// </summary>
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

        // tipi di file offerti dal sito
        static readonly string[] TIPI = { "snap", "titles", "flyers", "marquees", "cabinets", "videosnaps" };

        // richiesta di annullamento del download in corso (una sola pagina di download è aperta alla volta)
        internal static bool annullato;

        private Label lblTitolo, lblVersione, lblRoms, lblFileLocale, lblDestinazione, lblSovrascrivi, lblTipi, lblInfo;
        private Panel pnlFinestra;
        private ComboBox cboVersione, cboFormato, cboSovrascrivi;
        private ctlFolderSelection txtRoms, txtDestinazione;
        private ctlFileSelection txtFileLocale;
        /// <summary>
        /// chkTipi and txtCartelle run parallel to TIPI: index i of each array belongs to the same
        /// kind of file.
        /// </summary>
        private CheckBox[] chkTipi;
        private ctlFolderSelection[] txtCartelle;
        private Button cmdScarica, cmdAnnulla;
        private ProgressBar pbrPerc;

        public frmMameDownload()
        {
            InitializeComponent();
        }

        private void frmMameDownload_Load(object sender, EventArgs e)
        {
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblVersione.Text = config.term("Versione:", "Release:");
            lblRoms.Text = config.term("Cartella delle ROM:", "ROMs folder:");
            lblFileLocale.Text = config.term("Oppure lista giochi:", "Or games list file:");
            lblDestinazione.Text = config.term("Cartella di destinazione:", "Output folder:");
            lblSovrascrivi.Text = config.term("File già presenti:", "Existing files:");
            lblTipi.Text = config.term("Tipi di file (cartella personalizzata):", "Kinds of files (custom folder):");
            cmdScarica.Text = config.term("Scarica", "Download");
            cmdAnnulla.Text = config.term("Annulla", "Cancel");
            // These three items must follow the order of the Overwrite values, because Load
            // selects value - 1 and Salva stores index + 1; for example, index 1 is saved as 2.
            cboSovrascrivi.Items.AddRange(new object[] { config.term("scarica se più recenti", "download if newer"), config.term("scarica sempre", "always download"), config.term("non scaricare", "skip") });

            // carica le impostazioni
            ApplicationConfig.MAME_DOWNLOAD impostazioni = config.mame_download;
            data.CaricaComboBoxEmulatori(cboVersione, data.emulatori_mame, impostazioni.all_versione_mame, true, false);
            txtRoms.Text = impostazioni.roms_path;
            txtFileLocale.Text = impostazioni.local_file;
            // The format combo holds ini, dat, txt and xml in that order, so FileFormat values 1
            // to 4 must map onto those positions.
            cboFormato.SelectedIndex = (int)impostazioni.local_file_format - 1;
            txtDestinazione.Text = impostazioni.output_path;
            cboSovrascrivi.SelectedIndex = (int)impostazioni.overwrite - 1;
            // Each kind's box is checked when its text is in the saved list, and its custom folder
            // is filled from the saved pairs.
            CaricaTipi(chkTipi, txtCartelle, impostazioni.entity, impostazioni.custom_folders);
        }

        private void frmMameDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any running transfer is cancelled before the settings are saved.
            browser.cancel_transfer();
            Salva();
            Application.DoEvents();
        }

        // riporta i controlli nella configurazione
        private void Salva()
        {
            // This relies on the release combo holding a selected EmulatorData.
            config.mame_download.all_versione_mame = ((EmulatorData)cboVersione.SelectedItem).id_emulatore;
            config.mame_download.roms_path = txtRoms.Text;
            config.mame_download.local_file = txtFileLocale.Text;
            config.mame_download.local_file_format = (ApplicationConfig.FileFormat)(cboFormato.SelectedIndex + 1);
            config.mame_download.output_path = txtDestinazione.Text;
            config.mame_download.overwrite = (ApplicationConfig.MAME_DOWNLOAD.Overwrite)(cboSovrascrivi.SelectedIndex + 1);
            // The checkbox texts, which are the TIPI names, are stored as entities; the same names
            // are sent to the site and used as default subfolder names.
            config.mame_download.entity = chkTipi.Where(x => x.Checked).Select(x => x.Text).ToList();
            config.mame_download.custom_folders = CartellePersonalizzate(chkTipi, txtCartelle);
        }

        private void cmdScarica_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving first means the run uses exactly what is on screen, and the settings are
                // kept even if the run fails.
                Salva();
                ApplicationConfig.MAME_DOWNLOAD impostazioni = config.mame_download;
                List<string> giochi = ElencoGiochi(impostazioni.roms_path, impostazioni.local_file, impostazioni.local_file_format);
                // When the check fails, the method returns before disabling anything, which also
                // skips the re-enable at the end.
                if (!Controlla(main, impostazioni.entity, impostazioni.output_path, giochi.Count)) return;

                AbilitaControlli(false);
                // Each chosen kind is mapped to its target folder: its custom folder if it has
                // one, otherwise a subfolder of the output path.
                Dictionary<string, string> cartelle = impostazioni.entity.ToDictionary(x => x, x => Cartella(impostazioni.output_path, impostazioni.custom_folders, x));
                int scaricati = Scarica(main, "service_mame.php", impostazioni.all_versione_mame, cartelle, giochi, "", (int)impostazioni.overwrite, pbrPerc, lblInfo);
                Fine(main, lblInfo, scaricati);
            }
            catch (Exception ex)
            {
                // Errors from list reading, the site request or the download all end up here, and
                // the controls are re-enabled below.
                utility.ShowError(ex);
            }
            AbilitaControlli(true);
        }

        private void cmdAnnulla_Click(object sender, EventArgs e)
        {
            // The flag is read by Scarica and Fine and is cleared again by AbilitaControlli.
            annullato = true;
            browser.cancel_transfer();
        }

        /// <summary>
        /// The cancel button is enabled only while a run is busy. annullato is cleared both at the
        /// start and at the end of a run, so a cancel affects only the run in progress.
        /// </summary>
        private void AbilitaControlli(bool enable)
        {
            main.AbilitaToolbar(enable);
            cmdScarica.Enabled = enable;
            cmdAnnulla.Enabled = !enable;
            annullato = false;
            if (enable) MouseDefault(); else MouseWait();
        }

        // ########################################
        // ###########  PARTI COMUNI CON frmMessDownload

        internal static void CaricaTipi(CheckBox[] tipi, ctlFolderSelection[] cartelle, List<string> scelti, List<KeyValuePair<string, string>> personalizzate)
        {
            // The two arrays must have the same length. A kind without a saved custom folder gets
            // an empty box.
            for (int i = 0; i < tipi.Length; i++)
            {
                tipi[i].Checked = scelti.Contains(tipi[i].Text);
                cartelle[i].Text = personalizzate.Where(x => x.Key == tipi[i].Text).Select(x => x.Value).FirstOrDefault() ?? "";
            }
        }

        internal static List<KeyValuePair<string, string>> CartellePersonalizzate(CheckBox[] tipi, ctlFolderSelection[] cartelle)
        {
            // A row is kept whenever its folder box is filled, whether or not its kind is checked,
            // so a custom folder survives unchecking its box.
            return Enumerable.Range(0, tipi.Length).Where(i => cartelle[i].Text != "").Select(i => new KeyValuePair<string, string>(tipi[i].Text, cartelle[i].Text)).ToList();
        }

        // cartella di un tipo di file: quella personalizzata o <destinazione>\<tipo>
        internal static string Cartella(string destinazione, List<KeyValuePair<string, string>> personalizzate, string tipo)
        {
            // The first pair for the kind wins. For example, with output path out and no custom
            // folder for snap, the result is out\snap.
            string cartella = personalizzate.Where(x => x.Key == tipo).Select(x => x.Value).FirstOrDefault();
            return string.IsNullOrEmpty(cartella) ? Path.Combine(destinazione, tipo) : cartella;
        }

        // rifiuta la richiesta senza tipi scelti, senza cartella di destinazione o senza giochi
        internal static bool Controlla(frmMain main, List<string> tipi, string destinazione, int giochi)
        {
            // Only the first failing check is reported, in this order: kinds, destination, games.
            // The result is true only when no message was set.
            string messaggio = "";
            if (tipi.Count == 0)
                messaggio = main.config.term("Scegliere almeno un tipo di file", "Choose at least one kind of file");
            else if (destinazione.Trim() == "")
                messaggio = main.config.term("Indicare la cartella di destinazione", "Choose the output folder");
            else if (giochi == 0)
                messaggio = main.config.term("Nessun gioco trovato nella cartella delle ROM o nella lista", "No games found in the ROMs folder or in the list");
            if (messaggio != "") main.utility.ShowWarning(messaggio);
            return messaggio == "";
        }

        /// <summary>
        /// Giochi dell'utente: i nomi dei file zip/7z della cartella delle ROM oppure, se indicato, i giochi
        /// del file locale (ini: una riga per gioco o gioco=valore; dat/xml: attributo name di game,
        /// machine o software; txt: nomi separati da a capo, virgola, punto e virgola, spazio o tab).
        /// </summary>
        internal static List<string> ElencoGiochi(string cartella, string file_locale, ApplicationConfig.FileFormat formato)
        {
            IEnumerable<string> nomi;
            // A filled list-file path takes priority over the ROM folder. A missing folder or file
            // yields an empty list, which Controlla then reports as no games found.
            if (file_locale == "")
            {
                if (!Directory.Exists(cartella)) return new List<string>();
                // Only the top level of the folder is read; the extension test ignores case, and
                // the name is kept without its extension.
                nomi = Directory.GetFiles(cartella).Where(x => x.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) || x.EndsWith(".7z", StringComparison.OrdinalIgnoreCase)).Select(Path.GetFileNameWithoutExtension);
            }
            else if (!File.Exists(file_locale))
            {
                return new List<string>();
            }
            else if (formato == ApplicationConfig.FileFormat.dat || formato == ApplicationConfig.FileFormat.xml)
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver, loading does not fetch external resources referenced by the
                // file.
                xml.XmlResolver = null;
                xml.Load(file_locale);
                // The XPath union collects the name attribute of game, machine and software
                // elements at any depth.
                nomi = xml.SelectNodes("//game/@name|//machine/@name|//software/@name").Cast<XmlNode>().Select(x => x.Value);
            }
            else if (formato == ApplicationConfig.FileFormat.txt)
            {
                // After splitting, each piece loses any directory part and its extension. For
                // example, "a.zip, b" gives a and b.
                nomi = File.ReadAllText(file_locale).Split(new[] { '\r', '\n', ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(Path.GetFileNameWithoutExtension);
            }
            else
            {
                // ini di MAME: salta commenti, sezioni e la sezione FOLDER_SETTINGS
                List<string> righe = new List<string>();
                // The current section is tracked in upper case, so the FOLDER_SETTINGS test
                // ignores case; lines before any section header are kept. For example, a line
                // gamea=1 yields gamea.
                string sezione = "";
                foreach (string riga in File.ReadAllLines(file_locale).Select(x => x.Trim()))
                {
                    if (riga.StartsWith("[")) sezione = riga.ToUpper();
                    else if (riga != "" && !riga.StartsWith(";") && sezione != "[FOLDER_SETTINGS]") righe.Add(riga.Split('=')[0].Trim());
                }
                nomi = righe;
            }
            // Empty names are dropped, and duplicates are removed using an exact, case-sensitive
            // comparison.
            return nomi.Where(x => x != "").Distinct().ToList();
        }

        /// <summary>
        /// Regola di sovrascrittura (valori di MAME_DOWNLOAD.Overwrite): un file assente si scarica sempre;
        /// recente lo scarica se __filelist_crc.txt non lo riporta o il sito ne ha uno diverso o più recente;
        /// sempre lo scarica comunque; ignora lo lascia com'è.
        /// </summary>
        internal static bool DaScaricare(string file, FileChecksumData registrato, int sovrascrivi, FileChecksumData sito)
        {
            // A file missing on disk is downloaded whatever the overwrite setting.
            if (!File.Exists(file)) return true;
            switch ((ApplicationConfig.MAME_DOWNLOAD.Overwrite)sovrascrivi)
            {
                case ApplicationConfig.MAME_DOWNLOAD.Overwrite.recente:
                    // The check compares the registered sha1 and date, not the file on disk, so a
                    // file changed locally since it was registered still counts as current.
                    return registrato == null || registrato.sha1 != sito.sha1 || registrato.filedate < sito.filedate;
                case ApplicationConfig.MAME_DOWNLOAD.Overwrite.sempre:
                    return true;
                // Any value other than recente and sempre leaves an existing file alone.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Chiede al sito quali file dei tipi scelti esistono per i giochi, scarica nella cartella di ogni
        /// tipo quelli che servono tramite la coda del browser e aggiorna __filelist_crc.txt di ogni cartella.
        /// Restituisce il numero di file scaricati.
        /// </summary>
        internal static int Scarica(frmMain main, string servizio, long versione, Dictionary<string, string> cartelle, List<string> giochi, string parametri, int sovrascrivi, ProgressBar pbr, Label info)
        {
            ApplicationConfig config = main.config;
            // coda holds the transfers, elenchi holds one checksum list per folder, and file_coda
            // maps each queued local path to its list and site data. The map is used both to avoid
            // queueing a file twice and to update its list entry when the file finishes.
            Queue<WebBrowser.TransferFile> coda = new Queue<WebBrowser.TransferFile>();
            Dictionary<string, UtilityADB.FileChecksum> elenchi = new Dictionary<string, UtilityADB.FileChecksum>();
            Dictionary<string, (UtilityADB.FileChecksum elenco, FileChecksumData sito)> file_coda = new Dictionary<string, (UtilityADB.FileChecksum, FileChecksumData)>();

            info.Text = config.term("Richiesta dell'elenco dei file...", "Asking for the file list...");
            // The label is repainted before the blocking request starts.
            Application.DoEvents();
            // a blocchi, per non superare la lunghezza massima dell'indirizzo
            for (int i = 0; i < giochi.Count; i += 100)
            {
                // Games are sent in blocks of 100. For example, 250 games make three requests with
                // 100, 100 and 50 names, each carrying every chosen entity.
                string url = config.url("/" + servizio + "?ajax=ixvivan_download_list&version=" + versione + "&entity=" + Utility.EscapeUrlParameter(string.Join(";", cartelle.Keys)) + "&game_name=" + Utility.EscapeUrlParameter(string.Join(";", giochi.Skip(i).Take(100))) + parametri);
                UtilityADB.Request request = main.utility.adb.request(url, main.browser, false);
                // A failed block aborts the whole run: nothing queued so far is downloaded, and no
                // checksum list is written.
                if (!request.ok)
                    throw new Exception(config.term("Il sito non ha restituito l'elenco dei file", "The site did not return the file list") + "\n" + request.messaggio);

                foreach (XmlNode nodo in request.getNode("files"))
                {
                    string cartella;
                    // Files of kinds that were not requested are skipped.
                    if (!cartelle.TryGetValue(request.attrString(nodo, "entity"), out cartella)) continue;
                    FileChecksumData sito = new FileChecksumData(request.attrString(nodo, "filename"), request.attrString(nodo, "sha1"), request.attrDateTime(nodo, "date"), request.attrInt64(nodo, "size"));
                    string file = Path.Combine(cartella, sito.basename);
                    // Each folder's checksum list is loaded from that folder once, the first time
                    // one of its files appears.
                    if (!elenchi.ContainsKey(cartella))
                        elenchi[cartella] = new UtilityADB.FileChecksum(Path.Combine(cartella, UtilityADB.FileChecksum.DEFAULT_NAME));
                    // A path already queued is skipped, for example when two kinds share one
                    // folder.
                    if (!DaScaricare(file, elenchi[cartella].Get(sito.basename), sovrascrivi, sito) || file_coda.ContainsKey(file)) continue;

                    // The folder is created only when at least one file is going into it.
                    Utility.CreateDirectory(cartella);
                    coda.Enqueue(new WebBrowser.TransferFile { direction = WebBrowser.TransferFile.DIRECTION.FILE_DOWNLOAD, remote_url = config.url(request.attrString(nodo, "url")), local_filename = file, current = sito.basename, creation_date = request.attrString(nodo, "date"), in_progress = true });
                    file_coda[file] = (elenchi[cartella], sito);
                }
            }

            int scaricati = 0;
            int totale = coda.Count;
            // The maximum is kept at 1 or more, so an empty queue still leaves a valid bar.
            pbr.Maximum = Math.Max(totale, 1);
            pbr.Value = 0;
            if (totale > 0)
            {
                WebBrowser.TransferFile primo = coda.Dequeue();
                // The progress text reads as position/total, name and percent, for example "3/40
                // name 57%".
                main.browser.download_file_async(primo.remote_url, primo.local_filename,
                    (s, e) => { info.Text = (pbr.Value + 1) + "/" + totale + " " + e.Current + " " + e.ProgressPercentage + "%"; },
                    (s, e) =>
                    {
                        // The bar advances even for a cancelled file and never goes past its
                        // maximum.
                        pbr.Value = Math.Min(pbr.Value + 1, pbr.Maximum);
                        if (e.Cancelled) return;
                        // registra il file scaricato in __filelist_crc.txt
                        var dati = file_coda[e.FileName];
                        FileChecksumData riga = dati.elenco.Get(dati.sito.basename);
                        if (riga == null) dati.elenco.Add(riga = new FileChecksumData(dati.sito.basename));
                        // The sha1 and size come from the downloaded file, while the date comes
                        // from the site. A later run in newer-only mode therefore skips this file
                        // while the site keeps the same sha1 and date.
                        riga.sha1 = Utility.GetFileSHA1(e.FileName);
                        riga.filesize = Utility.GetFileSize(e.FileName);
                        riga.filedate = dati.sito.filedate;
                        scaricati++;
                    },
                    (s, e) => { info.Text = (pbr.Value + 1) + "/" + totale + " " + e.Current; Application.DoEvents(); },
                    primo.current);
                main.browser.Enqueue(coda);
                // un annullamento durante l'accodamento ha svuotato la coda solo in parte
                if (annullato) main.browser.cancel_transfer();
                main.browser.WaitForDownload();
            }
            // Every list that was loaded is written back, even when nothing was downloaded or the
            // run was cancelled.
            foreach (UtilityADB.FileChecksum elenco in elenchi.Values)
                elenco.WriteFile();
            return scaricati;
        }

        // mostra il numero dei file scaricati
        internal static void Fine(frmMain main, Label info, int scaricati)
        {
            // This must run before AbilitaControlli(true), which clears annullato, so a cancelled
            // run is still reported as cancelled.
            info.Text = (annullato ? main.config.term("Download annullato. ", "Download cancelled. ") : "") + main.config.term("File scaricati: ", "Files downloaded: ") + scaricati;
            main.utility.ShowInfo(info.Text);
        }

        /// <summary>
        /// One checkbox and folder row is built per TIPI entry, 30 pixels apart, and the buttons
        /// and progress bar are placed below the last row.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitolo = new Label { Dock = DockStyle.Top, Size = new Size(714, 40), Padding = new Padding(10, 0, 0, 0), BackColor = Color.Transparent, Font = new Font("Arial Rounded MT Bold", 18F), ForeColor = Color.FromArgb(96, 0, 0), Text = "MAME Download", TextAlign = ContentAlignment.MiddleLeft };
            pnlFinestra = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Transparent };
            lblVersione = new Label { Location = new Point(10, 15), Size = new Size(190, 21), TextAlign = ContentAlignment.MiddleRight };
            cboVersione = new ComboBox { Location = new Point(205, 15), Size = new Size(250, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblRoms = new Label { Location = new Point(10, 47), Size = new Size(190, 21), TextAlign = ContentAlignment.MiddleRight };
            txtRoms = new ctlFolderSelection { Location = new Point(205, 45), Size = new Size(450, 26) };
            lblFileLocale = new Label { Location = new Point(10, 79), Size = new Size(190, 21), TextAlign = ContentAlignment.MiddleRight };
            txtFileLocale = new ctlFileSelection { Location = new Point(205, 77), Size = new Size(370, 26) };
            cboFormato = new ComboBox { Location = new Point(580, 79), Size = new Size(75, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cboFormato.Items.AddRange(new object[] { "ini", "dat", "txt", "xml" });
            lblDestinazione = new Label { Location = new Point(10, 111), Size = new Size(190, 21), TextAlign = ContentAlignment.MiddleRight };
            txtDestinazione = new ctlFolderSelection { Location = new Point(205, 109), Size = new Size(450, 26) };
            lblSovrascrivi = new Label { Location = new Point(10, 143), Size = new Size(190, 21), TextAlign = ContentAlignment.MiddleRight };
            cboSovrascrivi = new ComboBox { Location = new Point(205, 143), Size = new Size(250, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblTipi = new Label { Location = new Point(10, 175), Size = new Size(190, 40), TextAlign = ContentAlignment.TopRight };
            pnlFinestra.Controls.AddRange(new Control[] { lblVersione, cboVersione, lblRoms, txtRoms, lblFileLocale, txtFileLocale, cboFormato, lblDestinazione, txtDestinazione, lblSovrascrivi, cboSovrascrivi, lblTipi });

            // una riga per tipo: casella di scelta e cartella personalizzata
            chkTipi = new CheckBox[TIPI.Length];
            txtCartelle = new ctlFolderSelection[TIPI.Length];
            for (int i = 0; i < TIPI.Length; i++)
            {
                chkTipi[i] = new CheckBox { Location = new Point(205, 175 + 30 * i), Size = new Size(100, 21), Text = TIPI[i] };
                txtCartelle[i] = new ctlFolderSelection { Location = new Point(305, 173 + 30 * i), Size = new Size(350, 26) };
                pnlFinestra.Controls.Add(chkTipi[i]);
                pnlFinestra.Controls.Add(txtCartelle[i]);
            }

            int y = 185 + 30 * TIPI.Length;
            cmdScarica = new Button { Location = new Point(205, y), Size = new Size(120, 30), Image = IxviVan.Properties.Resources.download1, TextImageRelation = TextImageRelation.ImageBeforeText, UseVisualStyleBackColor = true };
            cmdScarica.Click += cmdScarica_Click;
            cmdAnnulla = new Button { Location = new Point(335, y), Size = new Size(120, 30), Image = IxviVan.Properties.Resources.button_delete, TextImageRelation = TextImageRelation.ImageBeforeText, UseVisualStyleBackColor = true, Enabled = false };
            cmdAnnulla.Click += cmdAnnulla_Click;
            pbrPerc = new ProgressBar { Location = new Point(205, y + 40), Size = new Size(450, 12) };
            lblInfo = new Label { Location = new Point(205, y + 55), Size = new Size(450, 21), BackColor = Color.Transparent };
            pnlFinestra.Controls.AddRange(new Control[] { cmdScarica, cmdAnnulla, pbrPerc, lblInfo });

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            ClientSize = new Size(714, 487);
            Controls.Add(pnlFinestra);
            Controls.Add(lblTitolo);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmMameDownload";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "frmMameDownload";
            FormClosing += frmMameDownload_FormClosing;
            Load += frmMameDownload_Load;
        }
    }
}
