/*
 * Downloads files for MESS software lists through frmMameDownload's static helpers, sending one
 * service_mess.php request per list. Load copies config.mess_download into the controls and Salva
 * copies them back, mapping every combo to its enum by subtracting or adding one. The system combo
 * filters which lists are shown, while liste_selezionate keeps the ticks for lists the filter
 * hides. Scarica saves first, then collects each list's game names from a per-list ROM subfolder
 * or the local file. It downloads them list by list into per-type folders and stops when Annulla
 * sets the static frmMameDownload.annullato flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace IxviVan
{
    public class frmMessDownload : Form
    {
        // variabili globali del form

        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        /// <summary>
        /// The other properties go through main, which is null when the form is not an MDI child of
        /// a frmMain.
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

        // tipi di file offerti dal sito per MESS
        static readonly string[] TIPI = { "snap", "titles", "videosnaps" };

        // software list scelte, anche quelle nascoste dal filtro per sistema
        private HashSet<string> liste_selezionate = new HashSet<string>();

        private Label lblTitolo, lblVersione, lblRoms, lblFileLocale, lblDestinazione, lblSovrascrivi, lblListe, lblTipi, lblInfo;
        private Panel pnlFinestra;
        private ComboBox cboVersione, cboFormato, cboSovrascrivi, cboTipoListe, cboSistema;
        private CheckedListBox clbListe;
        private ctlFolderSelection txtRoms, txtDestinazione;
        private ctlFileSelection txtFileLocale;
        private CheckBox[] chkTipi;
        private ctlFolderSelection[] txtCartelle;
        private Button cmdScarica, cmdAnnulla;
        private ProgressBar pbrPerc;

        public frmMessDownload()
        {
            InitializeComponent();
        }

        private void frmMessDownload_Load(object sender, EventArgs e)
        {
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblVersione.Text = config.term("Versione:", "Release:");
            lblRoms.Text = config.term("Cartella delle ROM:", "ROMs folder:");
            lblFileLocale.Text = config.term("Oppure lista giochi:", "Or games list file:");
            lblDestinazione.Text = config.term("Cartella di destinazione:", "Output folder:");
            lblSovrascrivi.Text = config.term("File già presenti:", "Existing files:");
            lblListe.Text = config.term("Software list (filtro per sistema):", "Software lists (filter by system):");
            lblTipi.Text = config.term("Tipi di file (cartella personalizzata):", "Kinds of files (custom folder):");
            cmdScarica.Text = config.term("Scarica", "Download");
            cmdAnnulla.Text = config.term("Annulla", "Cancel");
            cboSovrascrivi.Items.AddRange(new object[] { config.term("scarica se più recenti", "download if newer"), config.term("scarica sempre", "always download"), config.term("non scaricare", "skip") });
            cboTipoListe.Items.AddRange(new object[] { config.term("tutte le software list", "all software lists"), config.term("solo quelle selezionate", "only the selected ones") });

            // carica le impostazioni
            ApplicationConfig.MESS_DOWNLOAD impostazioni = config.mess_download;
            data.CaricaComboBoxEmulatori(cboVersione, data.emulatori_mess, impostazioni.all_versione_mess, true, false);
            txtRoms.Text = impostazioni.roms_path;
            txtFileLocale.Text = impostazioni.local_file;
            cboFormato.SelectedIndex = (int)impostazioni.local_file_format - 1;
            txtDestinazione.Text = impostazioni.output_path;
            cboSovrascrivi.SelectedIndex = (int)impostazioni.overwrite - 1;
            cboTipoListe.SelectedIndex = (int)impostazioni.software_list_type - 1;
            // The set is filled before the system combo is loaded, so if selecting the saved
            // system refills clbListe, its items are ticked from the saved lists.
            liste_selezionate = new HashSet<string>(impostazioni.software_list_selected);
            frmMameDownload.CaricaTipi(chkTipi, txtCartelle, impostazioni.entity, impostazioni.custom_folders);
            try
            {
                // A failure while loading the systems is reported, and the settings already loaded
                // stay in place.
                data.CaricaComboBoxSistemi(cboSistema, data.sistemi_mess, impostazioni.software_list_filter, true);
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        // mostra le software list del sistema scelto (tutte con "(tutti)")
        private void cboSistema_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty system name shows every list; otherwise only the lists that system
            // references are shown. Lists are sorted by name and ticked from liste_selezionate,
            // not from what was ticked before the refill.
            string sistema = ((MessSystemData)cboSistema.SelectedItem).name;
            clbListe.Items.Clear();
            foreach (ApplicationData.SOFTWARE_LIST_MESS lista in data.softwarelist_mess.OrderBy(x => x.list_name))
            {
                if (sistema == "" || data.sistemi_mess.Any(x => x.rom_name == sistema && x.software_lists.Any(y => y.list.list_name == lista.list_name)))
                    clbListe.Items.Add(new MessSoftwarelistData { name = lista.list_name, description = lista.description, status = "" }, liste_selezionate.Contains(lista.list_name));
            }
        }

        private void clbListe_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the box changes, so NewValue is the state being set. Only
            // visible items raise it, so lists hidden by the filter keep their place in the set.
            string lista = ((MessSoftwarelistData)clbListe.Items[e.Index]).name;
            if (e.NewValue == CheckState.Checked) liste_selezionate.Add(lista); else liste_selezionate.Remove(lista);
        }

        private void frmMessDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks the browser to cancel any transfer before the settings are saved.
            browser.cancel_transfer();
            Salva();
            Application.DoEvents();
        }

        // riporta i controlli nella configurazione
        private void Salva()
        {
            // Every combo is stored as SelectedIndex + 1, the inverse of the - 1 in the load
            // handler; for example, index 0 of cboSovrascrivi becomes Overwrite value 1.
            config.mess_download.all_versione_mess = ((EmulatorData)cboVersione.SelectedItem).id_emulatore;
            config.mess_download.roms_path = txtRoms.Text;
            config.mess_download.local_file = txtFileLocale.Text;
            config.mess_download.local_file_format = (ApplicationConfig.FileFormat)(cboFormato.SelectedIndex + 1);
            config.mess_download.output_path = txtDestinazione.Text;
            config.mess_download.overwrite = (ApplicationConfig.MESS_DOWNLOAD.Overwrite)(cboSovrascrivi.SelectedIndex + 1);
            config.mess_download.software_list_type = (ApplicationConfig.MESS_DOWNLOAD.SoftwareListType)(cboTipoListe.SelectedIndex + 1);
            config.mess_download.software_list_selected = liste_selezionate.ToList();
            config.mess_download.software_list_filter = cboSistema.SelectedItem == null ? "" : ((MessSystemData)cboSistema.SelectedItem).name;
            // Types are stored by checkbox text, which is their TIPI name.
            config.mess_download.entity = chkTipi.Where(x => x.Checked).Select(x => x.Text).ToList();
            config.mess_download.custom_folders = frmMameDownload.CartellePersonalizzate(chkTipi, txtCartelle);
        }

        private void cmdScarica_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving first means the rest of the method reads every choice from
                // config.mess_download.
                Salva();
                ApplicationConfig.MESS_DOWNLOAD impostazioni = config.mess_download;

                // giochi dell'utente per ogni software list: <cartella ROM>\<lista> o il file locale
                IEnumerable<string> liste = impostazioni.software_list_type == ApplicationConfig.MESS_DOWNLOAD.SoftwareListType.tutte ? data.softwarelist_mess.Select(x => x.list_name) : impostazioni.software_list_selected;
                // Each list maps to the games found under roms_path plus the list name; for
                // example, D:\roms and nes give D:\roms\nes. The same local file and format are
                // passed for every list.
                Dictionary<string, List<string>> giochi = liste.ToDictionary(x => x, x => frmMameDownload.ElencoGiochi(Path.Combine(impostazioni.roms_path, x), impostazioni.local_file, impostazioni.local_file_format));
                // Controlla gets the total game count over all lists; when it returns false, the
                // method returns before the controls are locked.
                if (!frmMameDownload.Controlla(main, impostazioni.entity, impostazioni.output_path, giochi.Sum(x => x.Value.Count))) return;

                AbilitaControlli(false);
                int scaricati = 0;
                // Lists with no games are skipped, and each remaining list is downloaded
                // separately with its name sent as the software_list parameter.
                foreach (KeyValuePair<string, List<string>> lista in giochi.Where(x => x.Value.Count > 0))
                {
                    // For each chosen type, the target is the folder Cartella returns for that
                    // type, with the list name appended as a subfolder.
                    Dictionary<string, string> cartelle = impostazioni.entity.ToDictionary(x => x, x => Path.Combine(frmMameDownload.Cartella(impostazioni.output_path, impostazioni.custom_folders, x), lista.Key));
                    scaricati += frmMameDownload.Scarica(main, "service_mess.php", impostazioni.all_versione_mess, cartelle, lista.Value, "&software_list=" + Utility.EscapeUrlParameter(lista.Key), (int)impostazioni.overwrite, pbrPerc, lblInfo);
                    // The cancel flag is checked between lists; AbilitaControlli(false) above has
                    // already cleared it, so a cancel from an earlier run does not stop this one.
                    if (frmMameDownload.annullato) break;
                }
                frmMameDownload.Fine(main, lblInfo, scaricati);
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
            // Sits outside the try, so the controls come back after both success and error.
            AbilitaControlli(true);
        }

        private void cmdAnnulla_Click(object sender, EventArgs e)
        {
            // Sets the flag shared with frmMameDownload, which the loop checks after each list,
            // and cancels the current transfer.
            frmMameDownload.annullato = true;
            browser.cancel_transfer();
        }

        /// <summary>
        /// Swaps which of Scarica and Annulla is enabled and toggles the toolbar; it also resets
        /// the shared cancel flag on every call.
        /// </summary>
        private void AbilitaControlli(bool enable)
        {
            main.AbilitaToolbar(enable);
            cmdScarica.Enabled = enable;
            cmdAnnulla.Enabled = !enable;
            frmMameDownload.annullato = false;
            if (enable) MouseDefault(); else MouseWait();
        }

        /// <summary>
        /// The type rows are built from TIPI, 30 pixels apart starting at y 305, and the buttons go
        /// below them: with three types, y is 315 + 90 = 405. cmdAnnulla starts disabled until a
        /// download locks the form.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitolo = new Label { Dock = DockStyle.Top, Size = new Size(714, 40), Padding = new Padding(10, 0, 0, 0), BackColor = Color.Transparent, Font = new Font("Arial Rounded MT Bold", 18F), ForeColor = Color.FromArgb(96, 0, 0), Text = "MESS Download", TextAlign = ContentAlignment.MiddleLeft };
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
            lblListe = new Label { Location = new Point(10, 175), Size = new Size(190, 40), TextAlign = ContentAlignment.TopRight };
            cboTipoListe = new ComboBox { Location = new Point(205, 175), Size = new Size(200, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cboSistema = new ComboBox { Location = new Point(410, 175), Size = new Size(245, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cboSistema.SelectedIndexChanged += cboSistema_SelectedIndexChanged;
            clbListe = new CheckedListBox { Location = new Point(205, 202), Size = new Size(450, 94), CheckOnClick = true };
            clbListe.ItemCheck += clbListe_ItemCheck;
            lblTipi = new Label { Location = new Point(10, 305), Size = new Size(190, 40), TextAlign = ContentAlignment.TopRight };
            pnlFinestra.Controls.AddRange(new Control[] { lblVersione, cboVersione, lblRoms, txtRoms, lblFileLocale, txtFileLocale, cboFormato, lblDestinazione, txtDestinazione, lblSovrascrivi, cboSovrascrivi, lblListe, cboTipoListe, cboSistema, clbListe, lblTipi });

            // una riga per tipo: casella di scelta e cartella personalizzata
            chkTipi = new CheckBox[TIPI.Length];
            txtCartelle = new ctlFolderSelection[TIPI.Length];
            for (int i = 0; i < TIPI.Length; i++)
            {
                chkTipi[i] = new CheckBox { Location = new Point(205, 305 + 30 * i), Size = new Size(100, 21), Text = TIPI[i] };
                txtCartelle[i] = new ctlFolderSelection { Location = new Point(305, 303 + 30 * i), Size = new Size(350, 26) };
                pnlFinestra.Controls.Add(chkTipi[i]);
                pnlFinestra.Controls.Add(txtCartelle[i]);
            }

            int y = 315 + 30 * TIPI.Length;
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
            Name = "frmMessDownload";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "frmMessDownload";
            FormClosing += frmMessDownload_FormClosing;
            Load += frmMessDownload_Load;
        }
    }
}
