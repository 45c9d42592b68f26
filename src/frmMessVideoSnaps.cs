/*
 * A Windows Forms MDI child for recording software gameplays with MESS and sending them to the
 * site. It pages through software for the chosen system, list and filters, with booking status and
 * authors. Recording books the software when its entity needs it, copies ROMs and support files
 * into a per-gameplay folder, runs MESS with -record and checks the timecode tags. Queued folders
 * are later zipped, sent over FTP and reported to the site. The flags application_loading and
 * update_in_progress are shared by the handlers so that reloads and selection refreshes don't run
 * while controls are being filled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using IxviVan.Extensions;

namespace IxviVan
{
    public partial class frmMessVideoSnaps : Form
    {
        // variabili globali del form

        public Utility utility { get { return main.utility; } }
        /// <summary>
        /// Every one of these properties reads through main, which is MdiParent cast to frmMain, so
        /// the form only works as an MDI child of frmMain; shown any other way, main is null and
        /// each property throws on first use.
        /// </summary>
        public WebBrowser browser { get { return main.browser; } }
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        /// <summary>
        /// Stays true until the end of frmMessVideoSnaps_Load, so the events raised while controls
        /// are filled from config don't start a web reload, a debounce timer or a button refresh.
        /// </summary>
        private bool application_loading = true;
        /// <summary>
        /// Set for the whole of a MostraGiochi reload; a second MostraGiochi call and
        /// lvwGames_SelectedIndexChanged both return at once while it is true.
        /// </summary>
        private bool update_in_progress = false;
        /// <summary>
        /// Holds the trimmed filter text of the most recent reload.
        /// </summary>
        private string precGameFilter = "";
        /// <summary>
        /// Index of the lvwGames column used for server-side sorting, looked up in the sql_fields
        /// array that MostraGiochi builds; restored from and saved to config with lvwGames_sortAsc.
        /// </summary>
        private int lvwGames_sortColumn = 0;
        private bool lvwGames_sortAsc = true;
        /// <summary>
        /// Cleared at the start of cmdCaricaTutto_Click and checked before each queued item; once
        /// it is true the loop ends after the item already in progress.
        /// </summary>
        private bool upload_stop = false;

        public void MouseWait()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault()
        {
            this.Cursor = Cursors.Default;
        }

        public frmMessVideoSnaps()
        {
            InitializeComponent();
        }

        /// <summary>
        /// La riga scelta solo se è una sola e i suoi dati sono validi, altrimenti null.
        /// </summary>
        private ListViewItem selectedGame
        {
            get
            {
                // Zero or several selected rows give null, and so does a row whose Tag isn't a
                // valid lvwGamesData.
                if (lvwGames.SelectedItems.Count != 1) return null;
                ListViewItem item = lvwGames.SelectedItems[0];
                var game_data = item.Tag as lvwGamesData;
                if (game_data == null || !game_data.ok) return null;
                return item;
            }
        }

        private string selectedSoftwareList
        {
            get
            {
                // An empty string means no list is selected, and that empty value is what goes
                // into the machine query and into config.
                var list = cboSoftwareList.SelectedItem as MessSoftwarelistData;
                return list != null ? list.name : "";
            }
        }

        /// <summary>
        /// Copies the saved settings into the controls, then loads the version, system, software
        /// list and compatibility combos. It ends by clearing application_loading and calling
        /// CaricaCoda and MostraGiochi in that order; MostraGiochi returns at once while the flag
        /// is still true.
        /// </summary>
        private void frmMessVideoSnaps_Load(object sender, EventArgs e)
        {
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblUserName.Text = config.term("Utente: ", "User: ") + data.user.videosnaps_nickname;
            txtEseguibileMess.Text = config.mess_videosnaps.mess_exe;
            txtPathRoms1.Text = config.mess_videosnaps.mess_user_roms;
            txtPathRoms2.Text = config.mess_videosnaps.mess_user_roms2;
            txtPathRoms3.Text = config.mess_videosnaps.mess_user_roms3;
            txtPathList1.Text = config.mess_videosnaps.mess_user_list;
            txtPathList2.Text = config.mess_videosnaps.mess_user_list2;
            txtPathList3.Text = config.mess_videosnaps.mess_user_list3;
            txtOpzioniMess.Text = config.mess_videosnaps.mess_user_options;
            txtOpzioniMessConv.Text = config.mess_videosnaps.mess_user_conversion_options;
            chkEliminaTemp.Checked = config.mess_videosnaps.cancella_temporanei;
            chkInviaFreeplay.Checked = config.mess_videosnaps.send_freeplay;

            // l'autore è il proprio nickname; solo l'amministratore può sceglierne un altro e la data
            cboUserName.Items.Clear();
            // Only an administrator gets the list of known authors to choose from; for everyone
            // else the combo is disabled and stays on their own nickname, and that text is the
            // author sent to the site.
            if (data.user.is_administrator && data.videosnaps.videosnaps_authors != null)
                cboUserName.Items.AddRange(data.videosnaps.videosnaps_authors.ToArray());
            cboUserName.Text = data.user.videosnaps_nickname;
            cboUserName.Enabled = data.user.is_administrator;
            dtpToday.Value = DateTime.Now;
            dtpToday.Visible = data.user.is_administrator;

            // filtri salvati
            txtGameFilter.Text = config.mess_videosnaps.filter_software;
            // Each radio button is checked only when its Tag equals the saved string; if the saved
            // value matches no tag, every button in the group stays unchecked, and MostraGiochi
            // then sends tipo_gioco=all and no status filter.
            chkSearchRom.Checked = config.mess_videosnaps.filter_rom_only;
            foreach (RadioButton opt in new[] { optTipoTutti, optTipoParent, optTipoClone })
                opt.Checked = opt.Tag.ToString() == config.mess_videosnaps.filter_tipo;
            foreach (RadioButton opt in new[] { optStatoTutti, optStatoLiberi, optStatoPrenotati, optStatoErrore, optStatoDaConvertire, optStatoConNote, optStatoFatti })
                opt.Checked = opt.Tag.ToString() == config.mess_videosnaps.filter_stato;
            foreach (RadioButton opt in new[] { optGiocoShortplay, optGiocoFreeplay })
                opt.Checked = opt.Tag.ToString() == config.mess_videosnaps.filter_entity;
            lvwGames_sortColumn = config.mess_videosnaps.sort_column;
            lvwGames_sortAsc = config.mess_videosnaps.sort_asc;

            try
            {
                // The combos are filled with the saved selections; software list and compatibility
                // depend on the chosen system, so they are loaded only when selectedSystem is not
                // empty, using the matching entry of sistemi_mess.
                data.CaricaComboBoxEmulatori(cboVersioneMess, data.emulatori_mess, config.mess_videosnaps.filter_versione);
                data.CaricaComboBoxSistemi(cboSistema, data.sistemi_mess, config.mess_videosnaps.filter_machine, true);
                var system_data = data.sistemi_mess.Where(x => x.rom_name == selectedSystem).FirstOrDefault();
                if (selectedSystem != "")
                {
                    data.CaricaComboBoxSoftwarelist(cboSoftwareList, system_data, config.mess_videosnaps.filter_software_list);
                    data.CaricaComboBoxCompatibilityList(cboCompatibilita, system_data, config.mess_videosnaps.filter_compatibilita);
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante il caricamento dei sistemi MESS", "Error loading MESS systems"), ex);
            }

            // The Stop button is shown only while cmdCaricaTutto_Click is uploading.
            cmdCaricaTuttoStop.Hide();
            application_loading = false;
            CaricaCoda();
            MostraGiochi();
        }

        private void frmMessVideoSnaps_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Lets pending UI messages run before the control values are read back into config.
            Application.DoEvents();
            config.mess_videosnaps.mess_exe = txtEseguibileMess.Text;
            config.mess_videosnaps.mess_user_roms = txtPathRoms1.Text;
            config.mess_videosnaps.mess_user_roms2 = txtPathRoms2.Text;
            config.mess_videosnaps.mess_user_roms3 = txtPathRoms3.Text;
            config.mess_videosnaps.mess_user_list = txtPathList1.Text;
            config.mess_videosnaps.mess_user_list2 = txtPathList2.Text;
            config.mess_videosnaps.mess_user_list3 = txtPathList3.Text;
            config.mess_videosnaps.mess_user_options = txtOpzioniMess.Text;
            config.mess_videosnaps.mess_user_conversion_options = txtOpzioniMessConv.Text;
            config.mess_videosnaps.cancella_temporanei = chkEliminaTemp.Checked;
            config.mess_videosnaps.send_freeplay = chkInviaFreeplay.Checked;

            config.mess_videosnaps.filter_machine = selectedSystem;
            config.mess_videosnaps.filter_software_list = selectedSoftwareList;
            config.mess_videosnaps.filter_compatibilita = cboCompatibilita.Text;
            config.mess_videosnaps.filter_software = txtGameFilter.Text;
            var versione = cboVersioneMess.SelectedItem as EmulatorData;
            // A missing version selection is stored as 0, the same id that MostraGiochi reads as
            // "current version".
            config.mess_videosnaps.filter_versione = versione != null ? versione.id_emulatore : 0;
            config.mess_videosnaps.filter_rom_only = chkSearchRom.Checked;
            // Parent and clone map to their names and anything else to "all". The status group
            // skips optStatoTutti on purpose: when no other status button is checked,
            // FirstOrDefault gives null and ?? stores "all".
            config.mess_videosnaps.filter_tipo = optTipoParent.Checked ? "parent" : optTipoClone.Checked ? "clone" : "all";
            config.mess_videosnaps.filter_stato = new[] { optStatoLiberi, optStatoPrenotati, optStatoErrore, optStatoDaConvertire, optStatoConNote, optStatoFatti }
                .Where(x => x.Checked).Select(x => x.Tag.ToString()).FirstOrDefault() ?? "all";
            config.mess_videosnaps.filter_entity = selectedEntity;
            config.mess_videosnaps.sort_column = lvwGames_sortColumn;
            config.mess_videosnaps.sort_asc = lvwGames_sortAsc;
        }

        /// <summary>
        /// Ricarica dal sito la pagina dei software del sistema, lista e compatibilità scelti,
        /// con i filtri e l'ordinamento della pagina.
        /// </summary>
        private void MostraGiochi(bool mantieni_posizione = false, bool reset_page = true)
        {
            // DoEvents first lets pending clicks and keystrokes be handled; the guard then drops
            // any call made while a reload is running or the form is still loading.
            Application.DoEvents();
            if (update_in_progress || application_loading) return;

            // Stopping the debounce timer cancels a pending filter reload, since this one already
            // uses the current filter text.
            tmrRefresh.Stop();
            update_in_progress = true;
            // reset_page is true for a new search and false when a command wants to reload the
            // page being viewed.
            if (reset_page) txtPageNumber.Text = "1";
            lblGameName.Text = "-";
            lvwGames.BeginUpdate();
            var current_focused_control = this.ActiveControl;
            MouseWait();

            try
            {
                pnlFiltri.Enabled = false;
                precGameFilter = txtGameFilter.Text.Trim();
                cmdFirstPage.Enabled = false;
                cmdPrevPage.Enabled = false;
                cmdNextPage.Enabled = false;
                cmdLastPage.Enabled = false;
                lblTotals.Text = "";
                lblTotalPages.Text = "";

                // selezione e prima riga visibile, ritrovate per chiave dopo il ricaricamento
                List<string> elenco_giochi = new List<string>();
                // With mantieni_posizione the keys of the selected rows and of the top visible row
                // are saved before Clear, and rows are matched by key once the new page arrives,
                // so selection and scroll survive the reload.
                string first_game_key = "";
                ListViewItem top_item = null;
                if (mantieni_posizione && lvwGames.Items.Count > 0)
                {
                    foreach (ListViewItem item in lvwGames.SelectedItems)
                        elenco_giochi.Add(((lvwGamesData)item.Tag).key);
                    first_game_key = ((lvwGamesData)lvwGames.TopItem.Tag).key;
                }
                // ListView.Clear removes the columns as well as the items, so the columns are
                // built again on each reload, and the booking columns appear only for entities
                // that need a booking.
                lvwGames.Clear();
                lvwGames.FullRowSelect = true;
                lvwGames.HideSelection = false;
                lvwGames.MultiSelect = true;
                lvwGames.View = View.Details;
                string entity = selectedEntity;
                // The video download menu is rebuilt for the current entity on each reload.
                utility.adb.CaricaMenuVideoDownload(config, mnuVideoDownload, main.imlIcons, entity, mnuVideoDownload_Click);

                lvwGames.Columns.Add("rom", "Software", 100);
                lvwGames.Columns.Add("list", config.term("Lista", "List"), 80);
                lvwGames.Columns.Add("title", config.term("Titolo", "Title"), 180);
                lvwGames.Columns.Add("parent", "Parent", 70);
                if (lvwGamesData.RichiedePrenotazione(entity))
                {
                    lvwGames.Columns.Add("stato", config.term("Stato", "Status"), 100, HorizontalAlignment.Center, "");
                    lvwGames.Columns.Add("date", config.term("Data", "Date"), 100, HorizontalAlignment.Center, "");
                    lvwGames.Columns.Add("autore", config.term("Autore", "Author"), 100);
                    lvwGames.Columns.Add("note", config.term("Note", "Notes"), 300);
                }
                lvwGames.Columns.Add("release", config.term("Versione", "Release"), 90);

                // campo di ordinamento per colonna (posizioni con le colonne della prenotazione)
                string[] sql_fields = new string[] { "software_name", null, "software_description", "software_cloneof", null, null, null, null, "emulator_to" };

                // The version combo item id decides the version filter: 0 sends current_version=1,
                // -1 sends current_version=0, and a positive id sends emulator_to with that id.
                var versione = cboVersioneMess.SelectedItem as EmulatorData;
                long id_emulatore = versione != null ? versione.id_emulatore : 0;

                string ricerca = txtGameFilter.Text.Trim().ToLower();
                // In ROM-only search, spaces, "=" and "*" are stripped and "=" is put in front;
                // for example "Super Mario*" becomes "=supermario".
                if (chkSearchRom.Checked)
                    ricerca = "=" + ricerca.Replace(" ", "").Replace("=", "").Replace("*", "");

                // A page number of zero or below becomes 1, so "0" or "-3" both ask for the first
                // page.
                long page_number = txtPageNumber.Text.ToInt32();
                if (page_number <= 1) page_number = 1;
                txtPageNumber.Text = page_number.ToString("0");

                // One GET to service_mess.php carries every filter. Text values go through
                // EscapeUrlParameter, and each status radio adds its own parameter. "Prenotati"
                // also filters on the author in cboUserName, and "con note" asks only for rows
                // with notes. For sorting, sql_fields maps the column index to a server field:
                // index 2 sends sort_column=software_description; an index past the array or with
                // a null entry sends no sort parameters.
                string url = config.url("/service_mess.php?ajax=ixvivan_gamelist" +
                    "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                    "&ricerca=" + Utility.EscapeUrlParameter(ricerca) +
                    "&machine=" + Utility.EscapeUrlParameter(selectedSystem) +
                    "&software_list=" + Utility.EscapeUrlParameter(selectedSoftwareList) +
                    "&compatibilita=" + Utility.EscapeUrlParameter(cboCompatibilita.Text) +
                    (optTipoParent.Checked ? "&tipo_gioco=parent" : optTipoClone.Checked ? "&tipo_gioco=clone" : "&tipo_gioco=all") +
                    (id_emulatore == 0 ? "&current_version=1" : "") +
                    (id_emulatore == -1 ? "&current_version=0" : "") +
                    (id_emulatore > 0 ? "&emulator_to=" + id_emulatore.ToString() : "") +
                    "&page_number=" + page_number.ToString() +
                    "&videosnaps_entity=" + Utility.EscapeUrlParameter(entity) +
                    (optStatoLiberi.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_LIBERO : "") +
                    (optStatoPrenotati.Checked ? "&videosnaps_author=" + Utility.EscapeUrlParameter(cboUserName.Text) + "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_PRENOTATO : "") +
                    (optStatoErrore.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_ERRORE : "") +
                    (optStatoDaConvertire.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE : "") +
                    (optStatoConNote.Checked ? "&videosnaps_notes_only_sn=1" : "") +
                    (optStatoFatti.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_OK : "") +
                    ((lvwGames_sortColumn < sql_fields.Length && sql_fields[lvwGames_sortColumn] != null) ? "&sort_column=" + sql_fields[lvwGames_sortColumn] + "&sort_mode=" + (lvwGames_sortAsc ? "asc" : "desc") : ""));
                var risposta = utility.adb.request(url, browser);
                // A failed request becomes an exception, so the catch below shows one error and
                // the finally block still restores the list and controls.
                if (!risposta.ok) throw new Exception(config.term("Problemi con la ricerca dal sito web", "Search on the web site failed"));

                // Built the same way as the ROM-only search but without the "=" prefix, so a row
                // whose name equals it, ignoring case of the filter, can be highlighted; filter
                // "Pac Man" marks the row named "pacman".
                string ricerca_filtro = txtGameFilter.Text.Replace(" ", "").Replace("=", "").Replace("*", "").ToLower();
                foreach (XmlNode nodo in risposta.getNodeList("software"))
                {
                    string game_name = risposta.attrString(nodo, "name", "");
                    // Software nodes without a name are skipped.
                    if (game_name == "") continue;

                    var game_data = new lvwGamesData();
                    game_data.entity = entity;
                    game_data.game_name = game_name;
                    game_data.game_list = risposta.attrString(nodo, "list", "");
                    game_data.game_title = risposta.nodeString(nodo, "title", "");
                    game_data.cloneof = risposta.attrString(nodo, "cloneof", "");
                    game_data.video_youtube = risposta.attrString(nodo, "video_youtube", "");
                    game_data.emulator_to = risposta.attrInt32(nodo, "emulator_to", 0);
                    // Only the videosnaps child whose entity attribute equals the current entity
                    // fills the booking fields; when there is none, the lvwGamesData keeps its
                    // initial values for status, author and note.
                    XmlNode nodo_vs = nodo.SelectSingleNode("videosnaps[@entity='" + entity + "']");
                    if (nodo_vs != null)
                    {
                        game_data.videosnaps_id = risposta.attrInt32(nodo_vs, "id", 0);
                        game_data.author = risposta.nodeString(nodo_vs, "author", "");
                        game_data.status = risposta.nodeInt32(nodo_vs, "status", 0);
                        game_data.note = risposta.nodeString(nodo_vs, "note", "");
                        game_data.date_gameplay = risposta.nodeString(nodo_vs, "date_gameplay", "");
                        game_data.video_mp4 = risposta.nodeString(nodo_vs, "video_mp4", "");
                        game_data.multi_screen = risposta.nodeBoolean(nodo_vs, "multi_screen", false);
                    }

                    var lvwItem = new ListViewItem(game_name);
                    lvwItem.Tag = game_data;
                    lvwItem.UseItemStyleForSubItems = false;
                    // Own bookings get bold. An exact match with the filter gets green and bold,
                    // and otherwise done or to-convert rows are gray. The styles combine through
                    // the flags of font_style.
                    FontStyle font_style = FontStyle.Regular;
                    // in grassetto le proprie prenotazioni, in verde il software cercato, in grigio quelli fatti
                    if (game_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO && game_data.author == cboUserName.Text)
                        font_style |= FontStyle.Bold;
                    if (game_name == ricerca_filtro)
                    {
                        lvwItem.ForeColor = Color.Green;
                        font_style |= FontStyle.Bold;
                    }
                    else if (game_data.status == Costanti.VideoSnaps_Stato.STATO_OK || game_data.status == Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE)
                        lvwItem.ForeColor = Color.Gray;
                    lvwItem.Font = new Font(lvwItem.Font.FontFamily, lvwItem.Font.Size, font_style);

                    // Text columns are added in the same order as the column headers; the four
                    // booking texts are added only when the booking columns exist.
                    var testi = new List<string> { game_data.game_list, game_data.game_title, game_data.cloneof };
                    if (game_data.richiede_prenotazione)
                    {
                        testi.Add(config.term(Costanti.VideoSnaps_Stato.descrizione_ita(game_data.status), Costanti.VideoSnaps_Stato.descrizione_eng(game_data.status)));
                        testi.Add(Format.Date(game_data.date_gameplay));
                        testi.Add(game_data.author);
                        testi.Add(game_data.note);
                    }
                    // versione: con "ultima versione" l'ultima MESS, altrimenti quella del software
                    var emulatore = id_emulatore == 0 ? data.emulatori_mess.LastOrDefault() : data.emulatori_mess.FirstOrDefault(x => x.id == game_data.emulator_to);
                    // With "current version" (id 0) the last MESS emulator in emulatori_mess is
                    // shown; otherwise the emulator whose id equals the software's emulator_to.
                    testi.Add(emulatore.versione);
                    foreach (string testo in testi)
                    {
                        // Empty texts are shown as "-". Each sub item copies the row color itself,
                        // since UseItemStyleForSubItems is false.
                        var subItem = lvwItem.SubItems.Add(string.IsNullOrEmpty(testo) ? "-" : testo);
                        subItem.ForeColor = lvwItem.ForeColor;
                    }
                    if (game_data.richiede_prenotazione)
                    {
                        // Sub item 4 is the status column: 0 is the name, then list, title and
                        // parent. The index is only used when the booking columns exist.
                        var stato = lvwItem.SubItems[4];
                        if (game_data.status == Costanti.VideoSnaps_Stato.STATO_ERRORE)
                            stato.ForeColor = Color.Red;
                        else if (game_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO)
                        {
                            stato.ForeColor = Color.Black;
                            stato.Font = new Font(lvwItem.Font.FontFamily, lvwItem.Font.Size, FontStyle.Bold);
                        }
                        // The green of an exact match overrides the red or black given by the
                        // status.
                        if (game_name == ricerca_filtro) stato.ForeColor = Color.Green;
                    }

                    if (mantieni_posizione)
                    {
                        // Selected is set before the item is added; during the reload selection
                        // events are ignored by the update_in_progress guard.
                        lvwItem.Selected = elenco_giochi.Contains(game_data.key);
                        if (game_data.key == first_game_key) top_item = lvwItem;
                    }
                    lvwGames.Items.Add(lvwItem);
                }

                // The server's totals replace the requested page with the current one; for example
                // pages=5 with current_page=5 enables only first and previous, and pages=1 leaves
                // all four navigation buttons disabled.
                var totals = risposta.getNode("totals");
                if (totals != null)
                {
                    long pages = risposta.nodeInt64(totals, "pages", 0);
                    long games = risposta.nodeInt64(totals, "games", 0);
                    page_number = risposta.nodeInt64(totals, "current_page", 0);
                    if (page_number <= 1) page_number = 1;
                    txtPageNumber.Text = page_number.ToString();
                    cmdFirstPage.Enabled = cmdPrevPage.Enabled = pages > 1 && page_number > 1;
                    cmdNextPage.Enabled = cmdLastPage.Enabled = pages > 1 && page_number < pages;
                    lblTotals.Text = games.ToFormattedString() + " " + config.term("software", "software");
                    lblTotalPages.Text = "/ " + pages.ToFormattedString();
                }

                // The saved top row is restored only when the same key is still on the new page.
                if (top_item != null)
                {
                    lvwGames.TopItem = top_item;
                    lvwGames.Focus();
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante il caricamento dei giochi", "Error loading games"), ex);
            }
            finally
            {
                lvwGames.EndUpdate();
                pnlFiltri.Enabled = true;
                MouseDefault();
                if (current_focused_control != null && current_focused_control.CanFocus)
                    current_focused_control.Focus();
                else
                    txtGameFilter.Focus();
                // The flag is cleared before lvwGames_SelectedIndexChanged is called, since that
                // handler returns at once while it is set; the explicit call refreshes the buttons
                // for the selection restored above.
                update_in_progress = false;
                lvwGames_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Each keystroke restarts an 800 ms timer, so the list reloads only once typing pauses
        /// that long.
        /// </summary>
        private void txtGameFilter_TextChanged(object sender, EventArgs e)
        {
            if (application_loading) return;
            tmrRefresh.Stop();
            tmrRefresh.Interval = 800;
            tmrRefresh.Start();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so a reload that takes longer than the interval isn't
            // started again; the reload goes back to page one.
            tmrRefresh.Stop();
            MostraGiochi(false);
        }

        /// <summary>
        /// Mostra il dettaglio del software scelto e abilita i pulsanti secondo il suo stato.
        /// </summary>
        private void lvwGames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All buttons and links start disabled and are turned on according to the selection;
            // status and author set the single-row state.
            if (application_loading || update_in_progress) return;

            lblNotaGioco.Hide();
            cmdProvaGioco.Enabled = false;
            cmdRegistraPartita.Enabled = false;
            cmdStatoPrenota.Enabled = false;
            cmdStatoLibero.Enabled = false;
            cmdStatoNota.Enabled = false;
            cmdStatoErrore.Enabled = false;
            cmdStatoFinito.Enabled = false;
            cmdStatoFinito.Visible = data.user.is_administrator;
            lnkScheda.Enabled = false;
            lnkVideoPlay.Enabled = false;
            lnkVideoDownload.Enabled = false;
            lblGameName.Text = "-";

            // con più righe scelte si possono solo prenotare, liberare o (amministratore) finire
            if (lvwGames.SelectedItems.Count > 1)
            {
                // With several rows only booking, freeing and (for administrators) finishing stay
                // available, and no single-row detail is shown.
                cmdStatoPrenota.Enabled = true;
                cmdStatoLibero.Enabled = true;
                cmdStatoFinito.Enabled = data.user.is_administrator;
                return;
            }
            // selectedGameData is null when there is no valid single row, and then everything
            // stays disabled.
            lvwGamesData lvw_data = selectedGameData;
            if (lvw_data == null) return;

            cmdProvaGioco.Enabled = true;
            cmdStatoFinito.Enabled = data.user.is_administrator;
            // A row counts as the user's own when it has no author or its author equals the name
            // in cboUserName.
            bool is_my_game = lvw_data.author == "" || lvw_data.author == cboUserName.Text;
            bool is_admin = data.user.is_administrator;
            // && binds before ||, so this is (booking needed and own row) or administrator: an
            // administrator always passes.
            bool is_my_booking = lvw_data.richiede_prenotazione && is_my_game || is_admin;
            // Status 0 is handled as a free row. Booked and in-progress rows allow recording to
            // their author or an administrator. Rows to convert are mostly administrator-only.
            // Done and error rows can be recorded and booked again by anyone.
            switch (lvw_data.status)
            {
                case 0: //IN ARRIVO
                case Costanti.VideoSnaps_Stato.STATO_LIBERO: //APERTO
                    cmdRegistraPartita.Enabled = true;
                    cmdStatoPrenota.Enabled = lvw_data.richiede_prenotazione || is_admin;
                    cmdStatoErrore.Enabled = true;
                    break;
                case Costanti.VideoSnaps_Stato.STATO_PRENOTATO: //PRENOTATO
                case Costanti.VideoSnaps_Stato.STATO_IN_CORSO: //INCOMPLETO
                    cmdRegistraPartita.Enabled = is_my_game || is_admin;
                    cmdStatoLibero.Enabled = is_my_booking;
                    cmdStatoNota.Enabled = is_my_booking;
                    cmdStatoErrore.Enabled = is_my_booking;
                    break;
                case Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE: //CHIUSO
                    cmdRegistraPartita.Enabled = is_admin;
                    cmdStatoPrenota.Enabled = is_admin;
                    cmdStatoLibero.Enabled = is_admin;
                    cmdStatoNota.Enabled = is_my_booking;
                    cmdStatoErrore.Enabled = is_admin;
                    break;
                case Costanti.VideoSnaps_Stato.STATO_OK: //FINITO
                    cmdRegistraPartita.Enabled = true;
                    cmdStatoPrenota.Enabled = true;
                    cmdStatoNota.Enabled = is_my_booking;
                    cmdStatoErrore.Enabled = true;
                    break;
                case Costanti.VideoSnaps_Stato.STATO_ERRORE: //CORROTTO
                    cmdRegistraPartita.Enabled = true;
                    cmdStatoPrenota.Enabled = true;
                    cmdStatoLibero.Enabled = is_admin;
                    cmdStatoNota.Enabled = is_my_booking;
                    break;
            }

            lblGameName.Text = lvw_data.game_list + " / " + lvw_data.game_name;
            if (lvw_data.note != "")
            {
                lblNotaGioco.Text = config.term("NOTA GIOCO: ", "GAME NOTE: ") + lvw_data.note;
                lblNotaGioco.Show();
            }
            lnkScheda.Enabled = true;
            // The play and download links depend on the published video fields. Menu entries whose
            // Tag contains "_ms" follow multi_screen; the other entries are left as
            // CaricaMenuVideoDownload built them.
            lnkVideoPlay.Enabled = lvw_data.video_youtube != "";
            lnkVideoDownload.Enabled = lvw_data.video_mp4 != "";
            // le voci multi schermo ("_ms") solo per i software multi schermo
            foreach (ToolStripMenuItem m in mnuVideoDownload.Items.OfType<ToolStripMenuItem>())
                if (m.Tag.ToString().Contains("_ms")) m.Enabled = lvw_data.multi_screen;
        }

        /// <summary>
        /// Scarica il video pubblicato del software nel formato della voce di menu scelta.
        /// </summary>
        private void mnuVideoDownload_Click(object sender, EventArgs e)
        {
            // The Tag of the clicked menu item names the format passed to DownloadVideo; nothing
            // happens without a valid single selection.
            lvwGamesData d = selectedGameData;
            if (d != null)
                utility.adb.DownloadVideo(config, browser, this, d.video_mp4, d.game_name, ((ToolStripMenuItem)sender).Tag.ToString());
        }

        /// <summary>
        /// Riempie la coda con le partite registrate in config.mess_videosnaps.input_path, una
        /// cartella "sistema-software.entity.data" per partita.
        /// </summary>
        private void CaricaCoda()
        {
            // The columns are created only on the first call; later calls just replace the rows.
            lvwCoda.BeginUpdate();
            lvwCoda.Items.Clear();
            if (lvwCoda.Columns.Count == 0)
            {
                lvwCoda.FullRowSelect = true;
                lvwCoda.HideSelection = false;
                lvwCoda.Columns.Add("system", config.term("Sistema", "System"), 90);
                lvwCoda.Columns.Add("list", config.term("Lista", "List"), 90);
                lvwCoda.Columns.Add("software", "Software", 150);
                lvwCoda.Columns.Add("entity", config.term("Tipo", "Type"), 90);
                lvwCoda.Columns.Add("date", config.term("Data", "Date"), 90);
                lvwCoda.Columns.Add("length", config.term("Durata", "Length"), 90);
            }
            try
            {
                // Folders are read in name order, so the queue is ordered by system and software
                // name, then entity, then date.
                foreach (string folder in Directory.GetDirectories(config.mess_videosnaps.input_path).OrderBy(x => x))
                {
                    string folder_name = Path.GetFileName(folder);
                    // The name is split on dots: the last part is the date, the one before it the
                    // entity, and all the rest, joined again, is "system-software". For example
                    // "a2600-pitfall.freeplay.D" gives system a2600, software pitfall, entity
                    // freeplay and date D. Folders with fewer than three parts are skipped.
                    string[] parti = folder_name.Split('.');
                    if (parti.Length < 3) continue;
                    string nome = string.Join(".", parti, 0, parti.Length - 2);
                    int trattino = nome.IndexOf('-');
                    // The system and software are split at the first dash; a name with no dash, or
                    // one that starts with a dash, is skipped.
                    if (trattino < 1) continue;

                    var partita = new UtilityADB.SavedGameData() { is_mame = false, folder_name = folder_name, entity = parti[parti.Length - 2], date_gameplay = parti[parti.Length - 1] };
                    partita.system_name = nome.Substring(0, trattino);
                    partita.game_name = nome.Substring(trattino + 1);
                    // VideoConversion gives the paths of this gameplay's info and timecode files;
                    // the software list and videosnaps id are read back from the info file written
                    // at recording time.
                    var conversione = new UtilityADB.VideoConversion(config, partita);
                    partita.game_list = utility.adb.InfoFile_SoftwareList(conversione.file_gameinfo);
                    partita.videosnaps_id = utility.adb.InfoFile_VideosnapsId(conversione.file_gameinfo);
                    partita.filename_inp = Path.Combine(folder, nome + ".inp");
                    // The queue length is the intro stop time plus the gameplay stop time from the
                    // timecode file, read only when that file is valid; otherwise it stays at its
                    // initial value.
                    if (conversione.timecode_file.DataIsValid())
                        partita.durata_millisecondi = conversione.timecode_file.TagIntroStop().msec_elapsed + conversione.timecode_file.TagGameplayStop().msec_elapsed;

                    // The date in the folder name is yyyy-MM-dd; the dashes are removed before it
                    // is passed to Format.Date.
                    var item = new ListViewItem(new[] { partita.system_name, partita.game_list, partita.game_name, partita.entity, Format.Date(partita.date_gameplay.Replace("-", "")), new UtilityADB.TimeCodeFile.TimeValues(partita.durata_millisecondi).ToString() });
                    item.Tag = partita;
                    lvwCoda.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante il caricamento della coda", "Error loading the queue"), ex);
            }
            lvwCoda.EndUpdate();
            // The bulk buttons follow the row count, so the upload-all button that
            // cmdCaricaTutto_Click disabled is turned on again here.
            cmdCaricaTutto.Enabled = lvwCoda.Items.Count > 0;
            cmdEliminaTutto.Enabled = lvwCoda.Items.Count > 0;
            lvwCoda_SelectedIndexChanged(null, null);
        }

        private void lvwCoda_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every queue action needs a selected item, so all five buttons share the same
            // condition.
            bool scelta = selectedCodaData != null;
            cmdCarica.Enabled = scelta;
            cmdElimina.Enabled = scelta;
            cmdConvertiMP4.Enabled = scelta;
            cmdConvertiAVI.Enabled = scelta;
            cmdModificaTempi.Enabled = scelta;
        }

        private void cmdRegistraPartita_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a recording that ends well refreshes the queue and shows the confirmation;
                // errors thrown by makeVideoSnapshot are shown here. The game list is reloaded in
                // either case, keeping page and selection.
                if (makeVideoSnapshot(selectedEntity))
                {
                    CaricaCoda();
                    utility.ShowInfo(config.term("Partita registrata e messa in coda", "Gameplay recorded and queued"));
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
            MostraGiochi(true, false);
        }

        /// <summary>
        /// Invia al server tutte le partite in coda (le freeplay solo se richiesto), fermandosi
        /// dopo il file in corso quando si preme Stop.
        /// </summary>
        private void cmdCaricaTutto_Click(object sender, EventArgs e)
        {
            // Sent items are collected as "list-software"; the finally block uses the list to
            // notify the site and to report how many went out, even when an error stopped the
            // loop.
            var str_inviate = new List<string>();
            upload_stop = false;
            cmdCaricaTutto.Enabled = false;
            cmdCaricaTuttoStop.Enabled = true;
            cmdCaricaTuttoStop.Show();
            MouseWait();
            try
            {
                foreach (ListViewItem item in lvwCoda.Items)
                {
                    // DoEvents lets other UI events, including a click on Stop, run between files;
                    // a file already uploading always finishes.
                    Application.DoEvents();
                    if (upload_stop) break;
                    var x = item.Tag as UtilityADB.SavedGameData;
                    if (x == null || x.folder_name == "") continue;
                    // Freeplay gameplays are skipped unless chkInviaFreeplay is checked.
                    if (x.entity == "freeplay" && !chkInviaFreeplay.Checked) continue;

                    lblCaricaTutto.Text = config.term("Invio in corso: ", "Uploading: ");
                    string input_path = Path.Combine(config.mess_videosnaps.input_path, x.folder_name);
                    // il sito segna come da convertire le partite prenotate
                    if (x.videosnaps_id > 0)
                    {
                        // A gameplay tied to a booking is first marked as to convert on the site,
                        // with the MESS version read from its INP file; this request hides its
                        // errors and its result is not checked before the upload.
                        string version_played = utility.adb.InpFile_Version(Path.Combine(input_path, x.system_name + "-" + x.game_name + ".inp"));
                        utility.adb.request(config.url("/service_mess.php?ajax=videosnaps_manage" +
                            "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                            "&status=da_convertire" +
                            "&id=" + x.videosnaps_id.ToString() +
                            "&version=" + Utility.EscapeUrlParameter(version_played) +
                            "&author=" + Utility.EscapeUrlParameter(cboUserName.Text) +
                            "&date=" + Utility.EscapeUrlParameter(x.date_gameplay.Replace("-", "")) +
                            "&entity=" + Utility.EscapeUrlParameter(x.entity) +
                            "&software_name=" + Utility.EscapeUrlParameter(x.game_name) +
                            "&software_list=" + Utility.EscapeUrlParameter(x.game_list) +
                            "&nome_file=" + Utility.EscapeUrlParameter(x.folder_name)), browser, show_errors: false);
                    }
                    // UploadGameplay throws on its own errors, so false only comes from an empty
                    // list, name or folder; either way the loop stops and the remaining items are
                    // not sent.
                    if (UploadGameplay(x.game_list, x.game_name, x.folder_name) == false)
                        throw new Exception(config.term("Invio fallito per " + x.game_name, "Upload failed for " + x.game_name));
                    str_inviate.Add(x.game_list + "-" + x.game_name);
                }
            }
            catch (Exception ex)
            {
                MouseDefault();
                utility.ShowError(config.term(
                    "Errore durante l'invio dei file.\n" + ex.Message,
                    "Upload file failed.\n\n" + ex.Message));
            }
            finally
            {
                // The finally block runs after success, an error or Stop: it notifies the site of
                // what was sent, hides Stop, and reloads the queue and the game list. Zero sent
                // items are reported as an error.
                sendMailUpload(cboUserName.Text, str_inviate);
                cmdCaricaTuttoStop.Hide();
                lblCaricaTutto.Text = "";
                CaricaCoda();
                MostraGiochi(true, false);
                MouseDefault();
                if (str_inviate.Count == 0)
                    utility.ShowError(config.term("Nessuna partita inviata!", "No gameplay sent!"));
                else if (str_inviate.Count == 1)
                    utility.ShowInfo(config.term("1 partita inviata", "1 gameplay sent"));
                else
                    utility.ShowInfo(str_inviate.Count.ToString() + config.term(" partite inviate", " gameplays sent"));
            }
        }

        /// <summary>
        /// Comunica al sito i giochi inviati dall'autore (nomi ordinati, separati da ";"); un
        /// errore non interrompe il chiamante.
        /// </summary>
        private void sendMailUpload(string autore, List<string> elenco_giochi)
        {
            try
            {
                // An empty list sends nothing. The names are sorted and joined with ";", so
                // ["nes-smb", "a2600-pitfall"] becomes "a2600-pitfall;nes-smb". Any exception is
                // swallowed so the caller's finally block can go on.
                if (elenco_giochi.Count == 0) return;
                string game_names = string.Join(";", elenco_giochi.OrderBy(x => x));
                utility.adb.request(config.url("/service_arcade.php?ajax=videosnaps_uploaded" +
                    "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                    "&autore=" + Utility.EscapeUrlParameter(autore) +
                    "&elenco_giochi=" + Utility.EscapeUrlParameter(game_names)), browser);
            }
            catch { }
        }

        private void mnuGoogleDrive_Click(object sender, EventArgs e)
        {
            try
            {
                // The clicked item's Tag holds the address to open; items with an empty Tag do
                // nothing.
                var menu = sender as ToolStripMenuItem;
                if (menu == null || menu.Tag.ToString() == "") return;
                utility.OpenWebBrowser(menu.Tag.ToString(), true);
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errori durante l'apertura del browser", "Error starting web browser."), ex, false);
            }
        }

        private void lnkGoogleDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // These three links open site pages built with config.url in the external browser.
            utility.OpenWebBrowser(config.url("/videosnaps_programmi.php"), true);
        }

        private void lnkMameGuide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            utility.OpenWebBrowser(config.url("/videosnaps_guida.php"), true);
        }

        private void lnkCommandLine_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            utility.OpenWebBrowser(config.url("/videosnaps_guida.php?sezione=command_line"), true);
        }

        //-----------------------------------------------------------------------
        // AVVIO MESS PER REGISTRAZIONE GIOCO (makeVideoSnapshot)
        //-----------------------------------------------------------------------

        /// <summary>
        /// Avvia MESS e registra la partita.
        /// </summary>
        /// <param name="entity">Valore del campo PARENT/ENTITY sul sito</param>
        private bool makeVideoSnapshot(string entity)
        {
            // Holds the full MESS command line so the error message can show it if starting or
            // running MESS fails.
            string debugMameCommand = "";

            // The checks on selection, system and executable come before any booking or file work,
            // so a failing check changes nothing.
            var game_data = selectedGameData;
            if (game_data == null || game_data.ok == false)
            {
                utility.ShowInfo(config.term(
                    "Selezionare un gioco dalla lista",
                    "Select a game in the list"));
                txtGameFilter.Focus();
                return false;
            }

            MessSystemData system_data = selectedSystemData;
            if (system_data == null || system_data.name == "")
            {
                utility.ShowInfo(config.term(
                    "Seleziona un sistema da utilizzare",
                    "Please select a system to run"));
                return false;
            }

            if (txtEseguibileMess.Exists() == false)
            {
                utility.ShowInfo(config.term("Mess non trovato!", "Mess not found!"));
                return false;
            }

            // VALORI DEFAULT GAMEPLAY

            var mess_path = Path.GetDirectoryName(txtEseguibileMess.Text);
            // The gameplay date is today, or the date in dtpToday for an administrator; it is used
            // in the folder name and in the info file.
            var gameplay_date = DateTime.Now.ToString("yyyy-MM-dd");
            if (data.user.is_administrator == true)
            {
                gameplay_date = dtpToday.Value.ToString("yyyy-MM-dd");
            }
            var gameplay_author = cboUserName.Text;
            int id_videosnaps = 0;

            if (game_data.richiede_prenotazione == true)
            {
                // Booking happens before anything is copied. PrenotaGioco returns 0 on failure and
                // that ends the recording; the catch further down deletes only the local folder,
                // so a booking made here stays on the site.
                id_videosnaps = PrenotaGioco(game_data.game_list, game_data.game_name, entity);
                if (id_videosnaps == 0)
                {
                    utility.ShowError(config.term(
                        "Prenotazione gioco fallita.",
                        "Reservation failed"));
                    return false;
                }
            }

            // The folder is named "system-software.entity.yyyy-MM-dd", the exact layout that
            // CaricaCoda parses back.
            string game_folder_name = system_data.name + "-" + game_data.game_name + "." + entity + "." + gameplay_date;
            string input_folder = Path.Combine(config.mess_videosnaps.input_path, game_folder_name);
            string info_filename = Path.Combine(input_folder, system_data.name + "-" + game_data.game_name + ".info");

            // Any exception in this block deletes the gameplay folder and is rethrown, so a failed
            // or invalid recording leaves no queue entry.
            try
            {

                // config per dimensioni Window manager
                var cfg = utility.adb.GetGameSetup(config, browser,
                    UtilityADB.GameSetup.GameSetupType.MESS_PLAY, system_data.name,
                    game_data.entity, game_data.game_list, game_data.game_name);

                // CREA CARTELLA GIOCO DA REGISTRARE

                if (Directory.Exists(input_folder) == false) Utility.CreateDirectory(input_folder);
                // elimina eventuali vecchi file di output
                Utility.DeleteFiles(config.mess_videosnaps.output_path, game_folder_name + ".*", true);

                // COPIA GLI NVRAM
                var nvram_folder = Path.Combine(input_folder, "nvram");
                // The nvram folder is rebuilt empty before the software's .nv file is copied from
                // MESS's nvram\system folder.
                Utility.DeleteDirectory(nvram_folder, true);
                Utility.CreateDirectory(nvram_folder);
                var file_nvram = Path.Combine(input_folder, "nvram", game_data.game_name + ".nv");
                Utility.CopyFile(Path.Combine(mess_path, "nvram", system_data.name, game_data.game_name + ".nv"), file_nvram, true);

                // COPIA EVENTUALI CONFIG , DIFF E HISCORE
                var cfg_filename = Path.Combine(input_folder, system_data.name + ".cfg");
                var cfg_sorg_filename = Path.Combine(mess_path, "cfg", system_data.name + ".cfg");
                // Each of the .cfg, .dif and .hi copies first deletes the old copy in the gameplay
                // folder, so a file left by an earlier recording isn't kept when MESS has none
                // now.
                Utility.DeleteFile(cfg_filename, true);
                Utility.CopyFile(cfg_sorg_filename, cfg_filename, true);
                var diff_filename = Path.Combine(input_folder, system_data.name + ".dif");
                var diff_sorg_filename = Path.Combine(mess_path, "diff", system_data.name + ".dif");
                Utility.DeleteFile(diff_filename, true);
                Utility.CopyFile(diff_sorg_filename, diff_filename, true);
                var hi_filename = Path.Combine(input_folder, system_data.name + ".hi");
                var hi_sorg_filename = Path.Combine(mess_path, "hi", system_data.name + ".hi");
                Utility.DeleteFile(hi_filename, true);
                Utility.CopyFile(hi_sorg_filename, hi_filename, true);

                // COPIA LE ROM
                var roms_folder = Path.Combine(input_folder, "roms");
                Utility.DeleteDirectory(roms_folder, true);
                Utility.CreateDirectory(roms_folder);

                // 100 * 1024 * 1024 = 104,857,600 bytes, the size limit passed to each
                // CopyFirstFileOnly call.
                long max_file_size = 100 * 1024 * 1024; // 100MB
                List<string> possible_files = new List<string>();

                // The paths are tried in order: MESS's own roms folder, then the three user ROM
                // paths. Zip comes first and 7z only when no zip was copied. The result flags go
                // into the info file as USE_ROM and the related keys.
                possible_files.Add(Path.Combine(mess_path, "roms", system_data.name + ".zip"));
                possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.name + ".zip"));
                possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.name + ".zip"));
                possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.name + ".zip"));
                var system_rom_filename = Path.Combine(roms_folder, system_data.name + ".zip");
                bool copied_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                if (copied_rom == false)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", system_data.name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.name + ".7z"));
                    system_rom_filename = Path.Combine(roms_folder, system_data.name + ".7z");
                    copied_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                }

                // The parent system ROM is looked for only when the system is a clone of a
                // different system.
                bool copied_parent_rom = false;
                if (system_data.clone_of != "" && system_data.clone_of != system_data.name)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", system_data.clone_of + ".zip"));
                    possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.clone_of + ".zip"));
                    possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.clone_of + ".zip"));
                    possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.clone_of + ".zip"));
                    system_rom_filename = Path.Combine(roms_folder, system_data.clone_of + ".zip");
                    copied_parent_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    if (copied_parent_rom == false)
                    {
                        possible_files.Clear();
                        possible_files.Add(Path.Combine(mess_path, "roms", system_data.clone_of + ".7z"));
                        possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.clone_of + ".7z"));
                        possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.clone_of + ".7z"));
                        possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.clone_of + ".7z"));
                        system_rom_filename = Path.Combine(roms_folder, system_data.clone_of + ".7z");
                        copied_parent_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    }
                }

                // Software ROMs sit in a subfolder named after the software list, both in the
                // sources and in the copy; the parent software is looked for the same way when
                // cloneof names another title.
                possible_files.Clear();
                possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.game_name + ".zip"));
                possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.game_name + ".zip"));
                possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.game_name + ".zip"));
                possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.game_name + ".zip"));
                system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.game_name + ".zip");
                bool copied_list_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                if (copied_list_rom == false)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.game_name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.game_name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.game_name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.game_name + ".7z"));
                    system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.game_name + ".7z");
                    copied_list_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                }

                bool copied_list_parent_rom = false;
                if (game_data.cloneof != "" && game_data.game_name != game_data.cloneof)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.cloneof + ".zip"));
                    possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.cloneof + ".zip"));
                    possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.cloneof + ".zip"));
                    possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.cloneof + ".zip"));
                    system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.cloneof + ".zip");
                    copied_list_parent_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    if (copied_list_parent_rom == false)
                    {
                        possible_files.Clear();
                        possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.cloneof + ".7z"));
                        possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.cloneof + ".7z"));
                        possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.cloneof + ".7z"));
                        possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.cloneof + ".7z"));
                        system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.cloneof + ".7z");
                        copied_list_parent_rom = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    }
                }

                // INFO FILE
                using (StreamWriter file = new StreamWriter(info_filename, false, Encoding.UTF8))
                {
                    // Developer builds add "-dev" and the build date and time to the generator
                    // name written in the info file.
                    var generator_name = config.GetApplicationName() + " " + config.CurrentApplicationVersion;
                    if (config.system.developer_release == true)
                    {
                        var build_date = Utility.CurrentApplicationBuildDate;
                        generator_name += $"-dev [{build_date.ToString("dd-MMM-yyyy")} @ {build_date.ToString("HH:mm:ss")}]";
                    }

                    // The info file is one KEY=value per line; CaricaCoda later reads
                    // SOFTWARE_LIST and VIDEOSNAPS back through InfoFile_SoftwareList and
                    // InfoFile_VideosnapsId.
                    file.WriteLine("GENERATOR=" + generator_name);
                    file.WriteLine("AUTHOR=" + gameplay_author);
                    file.WriteLine("SOFTWARE_LIST=" + game_data.game_list);
                    file.WriteLine("MAME_OPTIONS=" + txtOpzioniMess.Text);
                    file.WriteLine("GAMEPLAY_DATE=" + gameplay_date);
                    file.WriteLine("VIDEOSNAPS=" + id_videosnaps.ToString());
                    file.WriteLine("PARENT=" + system_data.clone_of);
                    file.WriteLine("USE_ROM=" + (copied_rom == true ? "1" : "0"));
                    file.WriteLine("USE_PARENT_ROM=" + (copied_parent_rom == true ? "1" : "0"));
                    file.WriteLine("PARENT_LIST=" + game_data.cloneof);
                    file.WriteLine("USE_LIST_ROM=" + (copied_list_rom == true ? "1" : "0"));
                    file.WriteLine("USE_LIST_PARENT_ROM=" + (copied_list_parent_rom == true ? "1" : "0"));
                    file.WriteLine("PATCH=" + cfg.patch);
                    // The joystick patch is written as 1, and later passed as "-joy1 joy", only
                    // when both the game setup and chkPatchJoy1 ask for it.
                    file.WriteLine("PATCH_JOY1=" + ((cfg.patch_joy1 == true && chkPatchJoy1.Checked == true) ? "1" : "0"));
                }

                // AVVIA MESS
                var emulator = new MameEmulator(txtEseguibileMess.Text);

                // The command line is: the ROM search paths, the joystick patch if any, the user
                // options, the configured record options, the setup's extra options, -readconfig
                // or -noreadconfig, "-record system-software.inp", the timecode switch, and
                // finally system and software names.
                string opzioni = emulator.parameterRomPath(new string[] {
                    mess_path + "\\roms", // rom nella cartella root
                    mess_path + "\\roms\\" + game_data.game_list, // rom nella cartella roms della lista
					// altre possibili cartelle root con le roms
                    txtPathRoms1.Text,  txtPathList1.Text + "\\" + game_data.game_list,
                    txtPathRoms2.Text,  txtPathList2.Text + "\\" + game_data.game_list,
                    txtPathRoms3.Text,  txtPathList3.Text + "\\" + game_data.game_list
                })
                            + (cfg.patch_joy1 == true && chkPatchJoy1.Checked == true ? " -joy1 joy" : "")
                            + " " + txtOpzioniMess.Text + " " + config.mess_videosnaps.mess_record_options + " "
                            + cfg.mame_extra
                            + (cfg.read_config == true ? " -readconfig" : " -noreadconfig")
                            + " -record " + Utility.EscapeShellParameter(system_data.name + "-" + game_data.game_name + ".inp", true)
                            + emulator.parameterRecordTimecode() + " " + system_data.name + " " + game_data.game_name;

                // The command is written to the log before MESS starts.
                utility.log.Add("MESS RECORD: " + txtEseguibileMess.Text + " " + opzioni);
                try
                {
                    Process process = new Process();
                    process.StartInfo.WorkingDirectory = Path.GetDirectoryName(txtEseguibileMess.Text);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = txtEseguibileMess.Text;
                    process.StartInfo.Arguments = opzioni;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = false;

                    debugMameCommand = process.StartInfo.FileName + " " + opzioni;

                    process.Start();

                    System.Threading.Thread.Sleep(500);
                    // Standard error is read to the end before WaitForExit, so MESS can't block on
                    // a full error pipe while this thread waits for it to exit.
                    string errors = process.StandardError.ReadToEnd().Trim();
                    process.WaitForExit();
                    // A non-zero exit code fails the recording with MESS's error text, or with
                    // "EXIT CODE MESS" and the code when stderr is empty.
                    if (process.ExitCode != 0)
                    {
                        if (errors == "")
                        {
                            errors = "EXIT CODE MESS " + process.ExitCode.ToString();
                        }
                        throw new Exception(errors);
                    }
                }
                catch (Exception ex)
                {
                    // The wrapped message adds the full command line, and the outer catch then
                    // deletes the gameplay folder.
                    throw new Exception(config.term("Errore durante l'avvio del MESS." +
                                    "\nComando: " + debugMameCommand +
                                    "\nMESSAGGIO: " + ex.Message,

                                    "Error loading MESS." +
                                    "\nCommand: " + debugMameCommand +
                                    "\nMESSAGE: " + ex.Message), ex);
                }

                // RECUPERO INP
                var inp_filename = Path.Combine(input_folder, system_data.name + "-" + game_data.game_name + ".inp");
                var inp_sorg_filename = Path.Combine(mess_path, "inp", system_data.name + "-" + game_data.game_name + ".inp");
                // MESS writes the recording under its own inp folder; if no INP file is there,
                // nothing was saved and the gameplay is rejected.
                if (File.Exists(inp_sorg_filename) == false)
                {
                    throw new Exception(config.term(
                        "Partita non salvata, file INP non trovato",
                        "Gameplay not recorded, file INP not found"));
                }
                Utility.CopyFile(inp_sorg_filename, inp_filename, true);

                // RECUPERO INP.TIMECODE
                var timecode_filename = Path.Combine(input_folder, system_data.name + "-" + game_data.game_name + ".inp.timecode");
                var timecode_sorg_filename = Path.Combine(mess_path, "inp", system_data.name + "-" + game_data.game_name + ".inp.timecode");
                // The timecode file is required only for software that needs one.
                if (game_data.richiede_timecode == true && File.Exists(timecode_sorg_filename) == false)
                {
                    throw new Exception(config.term(
                        "Partita non salvata, file INP.TIMECODE non trovato",
                        "Gameplay not recorded, file INP.TIMECODE not found"));
                }
                Utility.CopyFile(timecode_sorg_filename, timecode_filename, true);

                // Timecode lines are read one by one: each INTRO/GAMEPLAY START or STOP line
                // counts as a tag, and STOP lines with at least five space-separated fields add
                // their fifth field, in milliseconds, to the intro or gameplay time.
                if (game_data.richiede_timecode == true)
                {
                    StreamReader sr = new StreamReader(timecode_filename, Encoding.UTF8);
                    int quanti_tag = 0;
                    long totale_durata = 0;
                    long durata_intro = 0;
                    long durata_gameplay = 0;
                    while (sr.EndOfStream == false)
                    {
                        var txt = sr.ReadLine().Trim();
                        if (txt.StartsWith("INTRO_STOP")) //INTRO_STOP 00001 INP 0
                        {
                            quanti_tag += 1;
                            var t = txt.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (t.Length >= 5)
                            {
                                totale_durata += t[4].ToInt64();
                                durata_intro += t[4].ToInt64();
                            }
                        }
                        else if (txt.StartsWith("GAMEPLAY_STOP")) //GAMEPLAY_STOP 00002 INP 0
                        {
                            quanti_tag += 1;
                            var t = txt.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (t.Length >= 5)
                            {
                                totale_durata += t[4].ToInt64();
                                durata_gameplay += t[4].ToInt64();
                            }
                        }
                        else if (txt.StartsWith("INTRO_START") || txt.StartsWith("GAMEPLAY_START"))
                        {
                            quanti_tag += 1;
                        }
                    }
                    sr.Close();

                    // VERIFICA TEMPISTICHE

                    if (quanti_tag < 4)
                    {
                        // Fewer than four tags rejects the gameplay; repeated tags count too, so
                        // the check is on the number of tag lines, not on each kind appearing.
                        throw new Exception(config.term(

                            "Partita non valida, mancano i 4 tag INTRO/GAMEPLAY START/STOP.\n\n\n" +
                            "NOTA: In genere si ottiene questo errore quando si è premuto meno di 4 volte il tasto F12",

                            "Invalid gameplay, not all tags INTRO/GAMEPLAY START/STOP found.\n\n\n" +
                            "NOTICE: Solve this error by press at least 4 times the F12 keys during game"));
                    }

                    // Example: intro stop 30000 and gameplay stop 25000 give 55000 ms in all,
                    // which passes the 8000 minimum and the 4000 minimum for each part, and
                    // triggers no warning.
                    if (totale_durata < 8 * 1000)
                    {
                        throw new Exception(config.term(
                            "Partita non valida, la durata totale fra INTRO e GAMEPLAY deve essere di almeno 8 secondi",
                            "Invalid gameplay, the total length of INTRO and GAMEPLAY must be at least 8 seconds"));
                    }

                    if (durata_intro < 4 * 1000)
                    {
                        throw new Exception(config.term(
                            "Partita non valida, la durata dell'INTRO deve essere di almeno 4 secondi",
                            "Invalid gameplay, the length of INTRO must be at least 4 seconds"));
                    }

                    if (durata_gameplay < 4 * 1000)
                    {
                        throw new Exception(config.term(
                            "Partita non valida, la durata del GAMEPLAY deve essere di almeno 8 secondi",
                            "Invalid gameplay, the length of GAMEPLAY must be at least 8 seconds"));
                    }

                    // Only the first matching warning is shown: intro over 90 s, else gameplay
                    // over 60 s, else total over 120 s. Warnings don't stop the recording.
                    if (durata_intro > 90 * 1000)
                    {
                        utility.ShowWarning(config.term(
                            "ATTENZIONE: La durata della parte di INTRO è superiore al minuto e mezzo.\n" +
                            "Normalmente meglio stare sui 30-60 secondi ma in casi particolari " +
                            "(per es. se in questo gioco è più lunga) si può anche andare oltre." +
                            "\n\nNOTA: Questo è un avviso che puoi ignorare, la partita è stata comunque registrata",

                            "WARNING: the length of INTRO is over 90 seconds."+
                            "\nBest range is about 30-60 seconds, but in some situation this is correct (for example if this game has a beautiful intro)" +
                            "\nNOTICE: This is a warning can be ignored, the game is correctly recorded"));
                    }
                    else if (durata_gameplay > 60 * 1000)
                    {
                        utility.ShowWarning(config.term(
                            "ATTENZIONE: La durata della parte di GAMEPLAY è superiore al minuto.\n" +
                            "Normalmente meglio stare sui 30 secondi ma in casi particolari si può anche andare oltre." +
                            "\n\nNOTA: Questo è un avviso che puoi ignorare, la partita è stata comunque registrata",

                            "WARNING: the length of GAMEPLAY is over 60 seconds." +
                            "\nBest range is about 30 seconds, but in some situation this is correct (for example if this game has a beautiful gameplay)" +
                            "\nNOTICE: This is a warning can be ignored, the game is correctly recorded"));
                    }
                    else if (totale_durata > 120 * 1000)
                    {
                        utility.ShowWarning(config.term(
                            "ATTENZIONE: La partita che hai appena giocato è più lunga di 2 minuti fra INTRO e GAMEPLAY.\n" +
                            "Normalmente meglio stare tra i 45 e i 90 secondi, ma in casi particolari si può anche andare oltre." +
                            "\n\nNOTA: Questo è un avviso che puoi ignorare, la partita è stata comunque registrata",

                            "WARNING: The total length of INTRO and GAMEPLAY is over 2 minutes." +
                            "\nBest range is about 45-90 seconds, but in some situation this is correct (for example if this game has a beautiful intro/gameplay)" +
                            "\nNOTICE: This is a warning can be ignored, the game is correctly recorded"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Deletes the whole gameplay folder; the INP left in MESS's own inp folder and any
                // booking made above stay.
                Utility.DeleteDirectory(input_folder, true); // elimina se qualcosa va storto
                throw ex;
            }
            return true;
        }

        private void cmdElimina_Click(object sender, EventArgs e)
        {
            // Each selected item asks for its own confirmation, and any answer but Yes ends the
            // whole loop; the finally block still reloads the game list.
            if (lvwCoda.SelectedItems.Count == 0) return;

            try
            {
                foreach (ListViewItem item in lvwCoda.SelectedItems)
                {
                    if (item.Tag != null)
                    {
                        var x = item.Tag as UtilityADB.SavedGameData;
                        if (x != null && x.folder_name != "")
                        {
                            string message = config.term(
                                "Confermi la cancellazione di " + x.game_name + "?",
                                "Confirm " + x.game_name + " deletion?");

                            if (utility.QuestionBox(message) != DialogResult.Yes) return;

                            // Both the gameplay folder and any output files whose names start with
                            // the folder name are removed.
                            Utility.DeleteDirectory(Path.Combine(config.mess_videosnaps.input_path, x.folder_name), true);
                            Utility.DeleteFiles(config.mess_videosnaps.output_path, x.folder_name + ".*", true);
                        }
                    }
                }
                CaricaCoda();
            }
            catch (Exception ex)
            {
                MessageBox.Show(config.term(
                    "Errore durante la cancellazione dei file.\n" + ex.Message,
                    "Erorr on deleting files.\n" + ex.Message));
            }
            finally
            {
                MostraGiochi(true, false);
            }
        }

        private void cmdEliminaTutto_Click(object sender, EventArgs e)
        {
            if (lvwCoda.Items.Count == 0) return;

            // One confirmation covers every row; this handler removes the input folders only and
            // leaves the output_path files.
            if (utility.QuestionBox(config.term(
                "Confermi la CANCELLAZIONE DI TUTTE le partite in coda?",
                "Confirm ALL GAMEPLAYS deletion?"))
                != DialogResult.Yes) return;

            try
            {
                foreach (ListViewItem item in lvwCoda.Items)
                {
                    if (item.Tag != null)
                    {
                        var x = item.Tag as UtilityADB.SavedGameData;
                        if (x != null && x.folder_name != "")
                        {
                            Utility.DeleteDirectory(Path.Combine(config.mess_videosnaps.input_path, x.folder_name), true);
                        }
                    }
                }
                CaricaCoda();
            }
            catch (Exception ex)
            {
                MessageBox.Show(config.term(
                    "Errore durante la cancellazione dei file.\n" + ex.Message,
                    "Erorr on deleting files.\n" + ex.Message));
            }
            finally
            {
                MostraGiochi(true, false);
            }
        }

        private bool UploadGameplay(string game_list, string game_name, string folder_name)
        {
            // Empty arguments return false without touching any file; every other failure is an
            // exception.
            if (game_list == "") return false;
            if (game_name == "") return false;
            if (folder_name == "") return false;

            try
            {
                // Compression needs the external program named in
                // config.system.zip_compression_program; if that file is missing the upload fails
                // before anything is written.
                if (System.IO.File.Exists(config.system.zip_compression_program) == false)
                {
                    throw new Exception(config.term(
                        "Programma di compressione non trovato!" +
                        "\n" + config.system.zip_compression_program +
                        "\n\nScaricare il file http://www.7-zip.org/a/7za920.zip " +
                        "\ne copiare il file exe nel percorso indicato",

                            "Compression program not found!" +
                        "\n" + config.system.zip_compression_program +
                        "\n\nDownload it on web site http://www.7-zip.org/a/7za920.zip " +
                        "\nand copy the command line exe version in the 'lib' folder"));
                }

                string input_path = Path.Combine(config.mess_videosnaps.input_path, folder_name);
                // The zip is built in the temp path under the folder name, and any file left there
                // is deleted first.
                string tmp_filename = Path.Combine(config.system.temp_path, folder_name + ".zip");

                // COMPRESSIONE
                Utility.DeleteFile(tmp_filename, true);
                try
                {

                    // Standard 7-Zip switches: a adds, -r recurses, -tzip writes a zip, -y answers
                    // yes to every prompt, -mx9 uses the highest compression; the source is every
                    // file in the gameplay folder.
                    string options = "a -r -tzip -y -mx9 " + Utility.EscapeShellParameter(tmp_filename, true) + " " + Utility.EscapeShellParameter(input_path + "\\*", true);

                    utility.log.Add("Compressione partita: " + config.system.zip_compression_program + " " + options);
                    System.Diagnostics.Process process = new System.Diagnostics.Process()
                    {
                        StartInfo =
                        {
                            WorkingDirectory = input_path,
                            UseShellExecute = false,
                            FileName = config.system.zip_compression_program,
                            Arguments = options,
                            RedirectStandardError = true,
                            CreateNoWindow = true
                        }
                    };
                    process.Start();

                    System.Threading.Thread.Sleep(500);
                    string errors = process.StandardError.ReadToEnd().Trim();
                    process.WaitForExit();
                    // Any text on standard error counts as a failure, even with exit code 0.
                    if (process.ExitCode != 0 || errors != "")
                    {
                        throw new Exception(errors);
                    }

                }
                catch (Exception ex)
                {
                    throw new Exception(config.term(
                        "Compressione file fallita!" +
                        "\n\nOUTPUT: " + ex.Message,

                        "File compression failed!" +
                        "\n\nOUTPUT: " + ex.Message));
                }

                // CARICAMENTO
                var remote_filename = "";
                // Without videosnaps rights the remote name starts with "anonymous" instead of the
                // user name; both forms are "[name yyyy-MM-dd HH.mm.ss] folder.zip".
                if (main.data.user.has_videosnaps == false)
                {
                    remote_filename = "[anonymous " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + "] " + folder_name + ".zip";
                }
                else
                {
                    var username = Utility.GetSafeFilename(cboUserName.Text);
                    // Dots and square brackets in the user name become underscores, so they can't
                    // be mixed up with the brackets and separators of the remote name.
                    username = username.Replace('.', '_').Replace('[', '_').Replace(']', '_');
                    remote_filename = "[" + username + " " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + "] " + folder_name + ".zip";
                }

                var file_size = Utility.GetFileSize(tmp_filename);

                // Adds the software name and the zip size in KB to the progress label that the
                // callers set; for example 2,560,000 bytes shows as 2,500KB.
                lblCaricaTutto.Text += game_name + "\n(" + (file_size / 1024).ToFormattedString() + "KB)";

                UploadFtpAltervista(tmp_filename, remote_filename);
                System.Windows.Forms.Application.DoEvents();

                // ELIMINA / MOVE
                if (chkEliminaTemp.Checked == true)
                {
                    // With chkEliminaTemp the folder and zip are deleted. Otherwise both are moved
                    // to upload_path, after an older copy of the same name there is removed.
                    Utility.DeleteDirectory(input_path, true);
                    Utility.DeleteFile(tmp_filename, true);
                }
                else
                {
                    Utility.DeleteDirectory(Path.Combine(config.mess_videosnaps.upload_path, folder_name), true);
                    Utility.DeleteFile(Path.Combine(config.mess_videosnaps.upload_path, folder_name + ".zip"), true);
                    Utility.MoveDirectory(input_path, Path.Combine(config.mess_videosnaps.upload_path, folder_name), true);
                    Utility.MoveFile(tmp_filename, Path.Combine(config.mess_videosnaps.upload_path, folder_name + ".zip"), true);
                }

                // Output files MAME (VIDEOSNAP NON USATO + file INPUT e lang generati da MAME)
                Utility.DeleteFiles(config.mess_videosnaps.output_path, folder_name + ".*", true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        private bool UploadFtpAltervista(string local_full_filename, string remote_filename)
        {
            System.IO.FileStream instream = null;
            System.IO.Stream outstream = null;
            int read_len = 0;
            long total_uploaded = 0;
            // The file size is read before upload; the byte counters track what was sent.
            long total_original = Utility.GetFileSize(local_full_filename);

            try
            {
                // The remote name is appended to config.system.upload_ftp, and the STOR request
                // writes it as a new file on the server.
                var request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(config.system.upload_ftp + remote_filename);
                request.Method = "STOR";
                request.Credentials = new System.Net.NetworkCredential("<FTP_USERNAME>", "<FTP_PASSWORD>");
                // 900000 ms is fifteen minutes, used for the request, for reads and writes on the
                // stream, and for the data stream itself.
                request.ReadWriteTimeout = 900000;
                request.Timeout = 900000;
                request.KeepAlive = false;

                outstream = request.GetRequestStream();
                outstream.ReadTimeout = 900000;
                outstream.WriteTimeout = 900000;

                instream = System.IO.File.OpenRead(local_full_filename);

                // The file is sent in 64 KB blocks. The last pass reads 0 bytes, writes nothing
                // and ends the loop, so a file of exactly 131072 bytes takes three reads.
                int packetLength = 64 * 1024; //65536
                byte[] buffer = new byte[packetLength];
                do
                {
                    read_len = instream.Read(buffer, 0, packetLength);
                    outstream.Write(buffer, 0, read_len);
                    total_uploaded += read_len;
                } while (read_len != 0);

                try { instream.Close(); } catch { }
                // Closing the request stream ends the data transfer.
                outstream.Close();
                // The server's reply to the transfer: one that rejects or aborts it throws here.
                request.GetResponse().Close();
                return true;
            }
            catch (Exception ex)
            {
                // Both streams are closed before the error is rethrown with the localized message.
                if (instream != null) instream.Close();
                if (outstream != null) outstream.Close();

                // Any error fails the upload, also one on close or in the server's reply after
                // every byte was sent.
                throw new Exception(config.term(
                    "Caricamento file non riuscito.\n\n" + ex.Message,
                    "Upload file failed.\n\n" + ex.Message));
            }
        }

        private void cmdCarica_Click(object sender, EventArgs e)
        {
            // Sends only the selected queue rows. Unlike the upload-all handler it reads the
            // videosnaps id fresh from each info file and has no freeplay filter.
            if (lvwCoda.SelectedItems.Count == 0) return;
            MouseWait();

            // accoda i nomi dei giochi al termine della memorizzazione
            var str_inviate = new List<string>();

            try
            {
                foreach (ListViewItem item in lvwCoda.SelectedItems)
                {
                    //-----------------------------------------------------------
                    // controlla se gioco prenotato e si nota come giocato
                    //-----------------------------------------------------------

                    if (item.Tag != null)
                    {
                        var x = item.Tag as UtilityADB.SavedGameData;
                        if (x != null && x.folder_name != "")
                        {
                            string input_path = System.IO.Path.Combine(config.mess_videosnaps.input_path, x.folder_name);
                            var videosnapsId = utility.adb.InfoFile_VideosnapsId(System.IO.Path.Combine(input_path, x.system_name + "-" + x.game_name + ".info"));

                            // nota il gioco come registrato
                            string version_played = utility.adb.InpFile_Version(System.IO.Path.Combine(input_path, x.system_name + "-" + x.game_name + ".inp"));
                            // Booked gameplays are marked as to convert on the site before the
                            // upload, with the version read from the INP; errors from this request
                            // are hidden and its result isn't checked.
                            if (videosnapsId > 0)
                            {
                                var url = config.url("/service_mess.php?ajax=videosnaps_manage" +
                                                        "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                                        "&status=da_convertire" +
                                                        "&id=" + videosnapsId.ToString() +
                                                        "&version=" + Utility.EscapeUrlParameter(version_played) +
                                                        "&author=" + Utility.EscapeUrlParameter(cboUserName.Text) +
                                                        "&date=" + Utility.EscapeUrlParameter(x.date_gameplay.Replace("-", "")) +
                                                        "&entity=" + Utility.EscapeUrlParameter(x.entity) +
                                                        "&software_name=" + Utility.EscapeUrlParameter(x.game_name) +
                                                        "&software_list=" + Utility.EscapeUrlParameter(x.game_list) +
                                                        "&nome_file=" + Utility.EscapeUrlParameter(x.folder_name));
                                utility.adb.request(url, browser, show_errors: false);
                            }

                            // invia a videosnaps a scopo di controllo
                            if (UploadGameplay(x.game_list, x.game_name, x.folder_name) == false)
                            {
                                throw new Exception(config.term("Invio fallito per " + x.game_name, "Upload failed for " + x.game_name));
                            }

                            // Only gameplays whose upload completed are added, so the final report
                            // and the site notice list just those.
                            str_inviate.Add(x.game_list + "-" + x.game_name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MouseDefault();
                utility.ShowError(config.term(
                    "Errore durante l'invio dei file.\n" + ex.Message,
                    "Upload file failed.\n\n" + ex.Message));
            }
            finally
            {
                // As in the upload-all handler, the site notice, the queue and game list reloads,
                // and the count message all run even when an upload failed partway.
                sendMailUpload(cboUserName.Text, str_inviate);
                CaricaCoda();
                MostraGiochi(true, false);
                MouseDefault();
                if (str_inviate.Count == 0)
                {
                    utility.ShowError(config.term("Nessuna partita inviata!", "No gameplay sent!"));
                }
                else if (str_inviate.Count == 1)
                {
                    utility.ShowInfo(config.term("1 partita inviata", "1 gameplay sent"));
                }
                else
                {
                    utility.ShowInfo(str_inviate.Count.ToString() + config.term(" partite inviate", " gameplays sent"));
                }

            }

        }

        private void cmdCaricaCoda_Click(object sender, EventArgs e)
        {
            // Reloads the queue from the folders on disk.
            CaricaCoda();
        }
    }
}
