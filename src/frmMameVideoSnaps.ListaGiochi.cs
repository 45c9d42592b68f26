/*
 * Loads one page of games from the web service into the games list view, and reports uploaded
 * video snaps to the service. Typing in the filter box restarts an 800 ms timer, and its tick
 * calls MostraGiochi, so a reload runs only once typing pauses. MostraGiochi reads the filter
 * controls and, if asked, the local ROM file names. It builds a query URL, turns each returned
 * game node into a styled list row, and sets the paging buttons from the totals node. The
 * update_in_progress flag blocks overlapping reloads; once past that check, the finally block ends
 * the list update, re-enables the filters, restores focus and refreshes the details through
 * MostraDettaglio.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using IxviVan.Extensions;

namespace IxviVan
{
    public partial class frmMameVideoSnaps : Form
    {

        /// <summary>
        /// Sends the sorted game names to the service, joined with ";": for example
        /// ["pacman","asteroid"] becomes "asteroid;pacman". OrderBy builds a new sequence, so the
        /// caller's list keeps its order. Every exception is swallowed, so a failed report is
        /// silent.
        /// </summary>
        void sendMailUpload(string autore, List<string> elenco_giochi)
        {
            try
            {
                // An empty list sends no request at all.
                if (elenco_giochi.Count == 0) return;
                string game_names = string.Join(";", elenco_giochi.OrderBy(x => x).ToList());
                // Each value is escaped on its own, so the ";" separators inside the joined list
                // are escaped as part of that one parameter.
                string url = config.url("/service_arcade.php?ajax=videosnaps_uploaded" + "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&autore=" + Utility.EscapeUrlParameter(autore) + "&elenco_giochi=" + Utility.EscapeUrlParameter(game_names));
                // The response is not read; only the request itself matters here.
                utility.adb.request(url, browser);
            }
            catch { }
        }

        private void txtGameFilter_TextChanged(object sender, EventArgs e)
        {
            // Stopping and starting again resets the countdown, so each keystroke pushes the
            // reload a further 800 ms away.
            tmrRefresh.Stop();
            tmrRefresh.Enabled = true;
            tmrRefresh.Interval = 800;
            tmrRefresh.Start();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so one pause in typing causes only one reload.
            tmrRefresh.Stop();
            MostraGiochi(false);
        }

        private void MostraGiochi(bool mantieni_posizione = false, bool reset_page = true)
        {
            // Pending window messages are processed before the busy check and before
            // update_in_progress is set.
            System.Windows.Forms.Application.DoEvents();

            // A call made while a load is running returns at once and does not schedule another
            // reload.
            if (update_in_progress || application_loading) return;

            // Cancels any pending debounce tick, which would otherwise trigger a second load right
            // after this one.
            tmrRefresh.Stop();
            update_in_progress = true;
            // With the default reset_page, any new search starts again from page 1.
            if (reset_page) txtPageNumber.Text = "1";
            lblGameName.Text = "-";
            lnkScheda.Enabled = false;
            // Paired with EndUpdate in the finally block, so the list repaints only once, after
            // all rows are added.
            lvwGames.BeginUpdate();

            // Saved here so that focus can be returned to it in the finally block, since disabling
            // the filter panel can move focus.
            var current_focused_control = this.ActiveControl;

            MouseWait();

            try
            {
                // The filters stay disabled during the request so they cannot change mid-load; the
                // finally block enables them again.
                pnlFiltri.Enabled = false;

                precGameFilter = txtGameFilter.Text.Trim();
                cmdProvaGioco.Enabled = false;
                cmdRegistraPartita.Enabled = false;
                lnkScheda.Enabled = false;
                picIngame.Image = null;
                picIngame.Cursor = Cursors.Default;

                cmdFirstPage.Enabled = false;
                cmdPrevPage.Enabled = false;
                cmdNextPage.Enabled = false;
                cmdLastPage.Enabled = false;
                lblTotals.Text = "";
                lblTotalPages.Text = "";

                List<string> elenco_giochi = new List<string>();
                string first_game_name = "";
                ListViewItem top_item = null;
                // When the position is kept, the selected game names and the name of the top
                // visible row are remembered, so they can be matched against the new rows later.
                if (mantieni_posizione && lvwGames.Items.Count > 0)
                {
                    foreach (ListViewItem item in lvwGames.SelectedItems)
                        elenco_giochi.Add(((lvwGamesData)item.Tag).game_name);
                    first_game_name = ((lvwGamesData)lvwGames.TopItem.Tag).game_name;
                }
                // Clear removes the columns as well as the items, which is why the columns are
                // rebuilt below.
                lvwGames.Clear();
                lvwGames.Items.Clear();
                lvwGames.FullRowSelect = true;
                lvwGames.HideSelection = false;
                lvwGames.CheckBoxes = false;
                lvwGames.GridLines = false;
                lvwGames.MultiSelect = true;
                lvwGames.View = View.Details;
                ListViewItem lvwItem = null;
                ListViewItem.ListViewSubItem subItem = null;
                string entity = selectedEntity;

                // The video download menu is rebuilt for the entity that is currently selected.
                utility.adb.CaricaMenuVideoDownload(config, mnuVideoDownload, main.imlIcons, entity, mnuVideoDownload_Click);

                // The "roms" folder next to the emulator executable is searched first. Each
                // folder is added only if it exists, and Distinct drops a path listed twice.
                string mame_path = Path.GetDirectoryName(txtEseguibileMame.Text);
                List<string> directories = new List<string>();
                if (Directory.Exists(Path.Combine(mame_path, "roms")))
                    directories.Add(Path.Combine(mame_path, "roms"));
                if (txtPathRoms1.Exists())
                    directories.Add(txtPathRoms1.Text);
                if (txtPathRoms2.Exists())
                    directories.Add(txtPathRoms2.Text);
                if (txtPathRoms3.Exists())
                    directories.Add(txtPathRoms3.Text);
                // Distinct compares strings exactly, so the same folder written with a different
                // case or a trailing slash is still kept twice.
                directories = directories.Distinct().ToList();

                // The column order must match the order in which sub-items are added below: rom,
                // title, parent, then the four reservation columns when they are present, then
                // release.
                lvwGames.Columns.Clear();
                lvwGames.Columns.Add("rom", "Rom", 100);
                lvwGames.Columns.Add("title", config.term("Titolo", "Title"), 300);
                lvwGames.Columns.Add("parent", "Parent", 90);
                if (lvwGamesData.RichiedePrenotazione(entity))
                {
                    lvwGames.Columns.Add("stato", config.term("Stato", "Status"), 100, HorizontalAlignment.Center, "");
                    lvwGames.Columns.Add("date", config.term("Data", "Date"), 100, HorizontalAlignment.Center, "");
                    lvwGames.Columns.Add("autore", config.term("Autore", "Author"), 100);
                    lvwGames.Columns.Add("note", config.term("Note", "Notes"), 500);
                }
                lvwGames.Columns.Add("release", "Versione", 90);

                // Maps the sort column index to a server field. Indexes 3 to 6, the reservation
                // columns, map to null and cannot be sorted. For example, sorting on the date
                // column (4) sends no sort parameter. When the reservation columns are absent,
                // "release" sits at index 3, which is null, so it cannot be sorted either.
                string[] sql_fields = new string[] { "game_name", "game_description", "game_cloneof", null, null, null, null, "emulator_to" };

                // Emulator choice: 0 asks for the current version, -1 for any version
                // (current_version=0), and a positive id filters by emulator_to.
                long id_emulatore = 0;
                if (cboVersioneMame.SelectedItem != null)
                {
                    // If the selected item is not an EmulatorData, the cast throws and the id
                    // falls back to 0, the current version.
                    try
                    {
                        id_emulatore = ((EmulatorData)cboVersioneMame.SelectedItem).id_emulatore;
                    }
                    catch
                    {
                        id_emulatore = 0;
                    }
                }

                // With ROM search checked, spaces, "=" and "*" are removed and "=" is put in
                // front: for example "Pac Man*" becomes "=pacman".
                string ricerca = txtGameFilter.Text.Trim().ToLower();
                if (chkSearchRom.Checked)
                {
                    ricerca = ricerca.Replace(" ", "").Replace("=", "").Replace("*", "");
                    ricerca = "=" + ricerca;
                }

                // A non-positive or unreadable page is forced to 1, and the normalized number is
                // written back to the box.
                long page_number = txtPageNumber.Text.ToInt32();
                if (page_number <= 1) page_number = 1;
                txtPageNumber.Text = page_number.ToString("0");

                List<string> local_games = new List<string>();
                // Local mode sends the server the names of the archives found in the ROM folders,
                // so only games the user holds are listed.
                if (chkLocalGamesOnly.Checked)
                {
                    List<string> files_nomi = new List<string>();
                    foreach (string directory in directories)
                    {
                        // Keeps only the lower-cased file name, e.g. "C:\roms\PacMan.zip" becomes
                        // "pacman.zip".
                        files_nomi.AddRange(Directory.GetFiles(directory, "*.zip", SearchOption.TopDirectoryOnly)
                            .Select(x => Path.GetFileName(x).ToLower())
                            .ToList());
                        // .7z archives are collected the same way as .zip, with only the
                        // lower-cased file name kept.
                        files_nomi.AddRange(Directory.GetFiles(directory, "*.7z", SearchOption.TopDirectoryOnly)
                                .Select(x => Path.GetFileName(x).ToLower())
                                .ToList());
                    }
                    foreach (string file_name in files_nomi)
                    {
                        string game_name = file_name;
                        // Cuts the name at the last dot, so "pacman.zip" becomes "pacman". With
                        // posdot > 0, a name like ".zip" stays unchanged instead of becoming
                        // empty.
                        int posdot = game_name.LastIndexOf(".");
                        if (posdot > 0)
                            game_name = game_name.Substring(0, posdot);
                        local_games.Add(game_name);
                    }
                    // A game held as both .zip and .7z is sent only once.
                    local_games = local_games.Distinct().ToList();
                }
                // Each option group adds its parameter only when its control is checked. The local
                // names are sent joined with ";". Without hack games enabled, tipo_emulatore=1 is
                // added. The sort parameters come from sql_fields. The "bacheca" entity also sends
                // tag_bacheca_sn=1.
                string url =
                    config.url("/service_mame.php?ajax=ixvivan_gamelist" +
                    "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                    "&ricerca=" + Utility.EscapeUrlParameter(ricerca) +
                    "&game_sourcefile=" + Utility.EscapeUrlParameter(txtDriverFilter.Text) +
                    (chkLocalGamesOnly.Checked ? "&game_name=" + Utility.EscapeUrlParameter(string.Join(";", local_games)) : "") +
                    (this.data.user.enable_hack_games ? "" : "&tipo_emulatore=1") +
                    (optTipoTutti.Checked ? "&tipo_gioco=all" : "") +
                    (optTipoParent.Checked ? "&tipo_gioco=parent" : "") +
                    (optTipoClone.Checked ? "&tipo_gioco=clone" : "") +
                    "&arcade_only=0" +
                    ((id_emulatore == 0) ? "&current_version=1" : "") +
                    ((id_emulatore == -1) ? "&current_version=0" : "") +
                    ((id_emulatore > 0) ? "&emulator_to=" + id_emulatore.ToString() : "") +
                    "&page_number=" + page_number.ToString() +
                    (chkArcadeOnly.Checked ? "&arcade_only=1" : "&arcade_only=0") +
                    (optStep1.Checked ? "&videosnaps_step=1" : "") +
                    (optStep2.Checked ? "&videosnaps_step=2" : "") +
                    (optStep3.Checked ? "&videosnaps_step=3" : "") +
                    (optStep4.Checked ? "&videosnaps_step=4" : "") +
                    (optStep5.Checked ? "&videosnaps_step=5" : "") +
                    "&videosnaps_entity=" + Utility.EscapeUrlParameter(entity) +
                    (optStatoLiberi.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_LIBERO.ToString() : "") +
                    (optStatoPrenotati.Checked ? "&videosnaps_author=" + Utility.EscapeUrlParameter(cboUserName.Text) + "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_PRENOTATO.ToString() : "") +
                    (optStatoErrore.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_ERRORE.ToString() : "") +
                    (optStatoDaConvertire.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE.ToString() : "") +
                    (optStatoConNote.Checked ? "&videosnaps_notes_only_sn=1" : "") +
                    (optStatoFatti.Checked ? "&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_OK.ToString() : "") +
                    ((lvwGames_sortColumn < sql_fields.Length && sql_fields[lvwGames_sortColumn] != null) ? "&sort_column=" + sql_fields[lvwGames_sortColumn] + "&sort_mode=" + (lvwGames_sortAsc ? "asc" : "desc") : "") +
                    (entity == "bacheca" ? "&tag_bacheca_sn=1" : "" )
                    );
                var risposta = utility.adb.request(url, browser);
                // A failed request throws, and the catch below shows it as a loading error; the
                // finally block then still runs.
                if (!risposta.ok) throw new Exception("Problemi con la ricerca dal sito web");

                // The raw filter text with spaces, "=" and "*" stripped and lower-cased, for
                // example "=PacMan" becomes "pacman". It marks a row whose ROM name matches
                // exactly.
                string ricerca_filtro = txtGameFilter.Text.Replace(" ", "").Replace("=", "").Replace("*", "").ToLower();
                foreach (XmlNode nodo in risposta.getNodeList("game"))
                {
                    lvwGamesData game_data;
                    string game_name = risposta.attrString(nodo, "name", "");
                    // Game nodes without a name attribute are skipped.
                    if (game_name == "") continue;

                    game_data = new lvwGamesData();
                    game_data.entity = entity;
                    game_data.game_name = game_name;
                    game_data.game_title = risposta.nodeString(nodo, "title", "");
                    game_data.cloneof = risposta.attrString(nodo, "cloneof", "");
                    game_data.video_youtube = risposta.attrString(nodo, "video_youtube", "");
                    game_data.emulator_to = risposta.attrInt32(nodo, "emulator_to", 0);
                    // Picks the videosnaps child for the current entity. When there is none, the
                    // reservation fields keep their default values.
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
                    // The ROM counts as present if the first folder holding it has either .zip or
                    // .7z; the search stops at the first match.
                    bool romfile_exist = false;
                    foreach (string directory in directories)
                    {
                        if (File.Exists(Path.Combine(directory, game_name + ".zip")))
                        {
                            romfile_exist = true;
                            break;
                        }
                        else if (File.Exists(Path.Combine(directory, game_name + ".7z")))
                        {
                            romfile_exist = true;
                            break;
                        }
                    }

                    // Lists files in the input folder whose name is the game name plus any
                    // extension, and keeps the lower-cased part after the last backslash. If that
                    // folder is missing, GetFiles throws and the whole load ends in the error
                    // path.
                    var files = Directory.GetFiles(config.mame_videosnaps.input_path, game_name + ".*", SearchOption.TopDirectoryOnly)
                        .Select(x => x.ToLower().Substring(x.LastIndexOf(@"\") + 1))
                        .OrderBy(x => x)
                        .ToList()
                        ;

                    {
                        lvwItem = new ListViewItem();
                        lvwItem.Tag = game_data;
                        lvwItem.Text = game_name;
                        // Turned off so each sub-item keeps its own colour and font, for example
                        // the red or bold status cell.
                        lvwItem.UseItemStyleForSubItems = false;
                        // Icon priority: a recorded file wins over a missing ROM; a ROM that is
                        // present with nothing recorded gets no icon.
                        if (files.Count > 0)
                            lvwItem.ImageKey = "game_recorded";
                        else if (!romfile_exist)
                            lvwItem.ImageKey = "access_denied";
                        else
                            lvwItem.ImageKey = "";
                        {
                            FontStyle new_font_style = FontStyle.Regular;
                            // Games reserved under the user name typed in the combo box are shown
                            // in bold.
                            if (game_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO && game_data.author == cboUserName.Text)
                                new_font_style = new_font_style | FontStyle.Bold;
                            // An exact ROM-name match turns green and bold; otherwise finished or
                            // to-convert games are greyed.
                            if (game_data.game_name == ricerca_filtro)
                            {
                                lvwItem.ForeColor = System.Drawing.Color.Green;
                                new_font_style = new_font_style | FontStyle.Bold;
                            }
                            else if (game_data.status == Costanti.VideoSnaps_Stato.STATO_OK || game_data.status == Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE)
                                lvwItem.ForeColor = System.Drawing.Color.Gray;
                            // A new font is built from the item's current family and size, with
                            // the combined style.
                            lvwItem.Font = new System.Drawing.Font(lvwItem.Font.FontFamily, lvwItem.Font.Size, new_font_style);
                            {
                                subItem = new ListViewItem.ListViewSubItem();
                                subItem.Text = game_data.game_title;
                                subItem.ForeColor = lvwItem.ForeColor;
                                lvwItem.SubItems.Add(subItem);

                                subItem = new ListViewItem.ListViewSubItem();
                                subItem.Text = game_data.cloneof;
                                // An empty clone-of value, meaning a parent game, is shown as "-".
                                if (subItem.Text == "") subItem.Text = "-";
                                subItem.ForeColor = lvwItem.ForeColor;
                                lvwItem.SubItems.Add(subItem);

                                // These four cells are added only for games that need a
                                // reservation, matching the extra columns added earlier.
                                if (game_data.richiede_prenotazione)
                                {
                                    subItem = new ListViewItem.ListViewSubItem();
                                    // The localized status description; an empty description is
                                    // replaced by "-".
                                    subItem.Text = config.term(Costanti.VideoSnaps_Stato.descrizione_ita(game_data.status), Costanti.VideoSnaps_Stato.descrizione_eng(game_data.status));
                                    subItem.ForeColor = lvwItem.ForeColor;
                                    if (subItem.Text == "") subItem.Text = "-";
                                    // Errors turn red and reservations black and bold. The green
                                    // exact-match check runs last, so it overrides both.
                                    if (game_data.status == Costanti.VideoSnaps_Stato.STATO_ERRORE)
                                        subItem.ForeColor = System.Drawing.Color.Red;
                                    else if (game_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO)
                                    {
                                        subItem.ForeColor = System.Drawing.Color.Black;
                                        subItem.Font = new System.Drawing.Font(lvwItem.Font.FontFamily, lvwItem.Font.Size, FontStyle.Bold);
                                    }
                                    if (game_data.game_name == ricerca_filtro)
                                        subItem.ForeColor = System.Drawing.Color.Green;
                                    lvwItem.SubItems.Add(subItem);

                                    subItem = new ListViewItem.ListViewSubItem();
                                    // The gameplay date is formatted for display, and an empty
                                    // result shows "-".
                                    subItem.Text = Format.Date(game_data.date_gameplay);
                                    subItem.ForeColor = lvwItem.ForeColor;
                                    if (subItem.Text == "") subItem.Text = "-";
                                    lvwItem.SubItems.Add(subItem);

                                    subItem = new ListViewItem.ListViewSubItem();
                                    subItem.Text = game_data.author;
                                    subItem.ForeColor = lvwItem.ForeColor;
                                    if (subItem.Text == "") subItem.Text = "-";
                                    lvwItem.SubItems.Add(subItem);

                                    subItem = new ListViewItem.ListViewSubItem();
                                    subItem.Text = game_data.note;
                                    subItem.ForeColor = lvwItem.ForeColor;
                                    if (subItem.Text == "") subItem.Text = "-";
                                    lvwItem.SubItems.Add(subItem);
                                }

                                subItem = new ListViewItem.ListViewSubItem();
                                {
                                    // Release column: with -1 it looks up emulator_to in the MAME
                                    // list and falls back to the MESS list only if that version
                                    // text is empty; with 0 it shows the last MAME version;
                                    // otherwise it looks up emulator_to. A failed lookup or no
                                    // selection throws, and the text becomes "-".
                                    var currentVer = cboVersioneMame.SelectedItem as EmulatorData;
                                    try
                                    {
                                        if (currentVer.id_emulatore == -1)
                                        {
                                            subItem.Text = this.data.emulatori_mame.Where(x => x.id == game_data.emulator_to).FirstOrDefault().versione;
                                            if (subItem.Text == "")
                                                subItem.Text = this.data.emulatori_mess.Where(x => x.id == game_data.emulator_to).FirstOrDefault().versione;
                                        }
                                        else if (currentVer.id_emulatore == 0)
                                        {
                                            subItem.Text = this.data.emulatori_mame.Last().versione;
                                        }
                                        else
                                        {
                                            subItem.Text = this.data.emulatori_mame.Where(x => x.id == game_data.emulator_to).FirstOrDefault().versione;
                                        }
                                    }
                                    catch
                                    {
                                        subItem.Text = "";
                                    }
                                    if (subItem.Text == "") subItem.Text = "-";
                                    subItem.ForeColor = lvwItem.ForeColor;
                                    lvwItem.SubItems.Add(subItem);

                                    // Rows whose names were selected before are selected again,
                                    // and the row with the old top name is remembered for
                                    // scrolling.
                                    if (mantieni_posizione)
                                    {
                                        lvwItem.Selected = elenco_giochi.Exists(x => x == game_data.game_name);
                                        if (game_data.game_name == first_game_name)
                                            top_item = lvwItem;
                                    }
                                    lvwGames.Items.Add(lvwItem);
                                }
                            }
                        }
                    }
                }

                // Sets the paging from the totals node. For example, with 5 pages, page 1 enables
                // only next and last, and page 5 only first and previous; with a single page all
                // four buttons stay disabled.
                var totals = risposta.getNode("totals");
                if (totals != null)
                {
                    long pages = risposta.nodeInt64(totals, "pages", 0);
                    long games = risposta.nodeInt64(totals, "games", 0);
                    // The current page comes from the server, not from the request, and is written
                    // back to the box after being forced to at least 1.
                    page_number = risposta.nodeInt64(totals, "current_page", 0);
                    if (page_number <= 1) page_number = 1;
                    txtPageNumber.Text = page_number.ToString();
                    if (pages > 1)
                    {
                        if (page_number > 1)
                        {
                            cmdFirstPage.Enabled = true;
                            cmdPrevPage.Enabled = true;
                        }
                        if (page_number < pages)
                        {
                            cmdNextPage.Enabled = true;
                            cmdLastPage.Enabled = true;
                        }
                    }
                    lblTotals.Text = games.ToFormattedString() + " " + config.term("giochi", "games");
                    lblTotalPages.Text = "/ " + pages.ToFormattedString();
                }

                // Scrolls back to the row that was on top before the reload, when that game is
                // still in the results.
                if (mantieni_posizione && lvwGames.Items.Count > 0 && top_item != null)
                {
                    lvwGames.TopItem = top_item;
                    lvwGames.Focus();
                }

                // The preview images are cleared; MostraDettaglio in the finally block fills the
                // details for the new selection.
                picTitle.Image = null;
                picTitle.Cursor = Cursors.Default;
                picIngame.Image = null;
                picIngame.Cursor = Cursors.Default;

                MouseDefault();
            }
            catch (Exception ex)
            {
                // The error path resets the same visual state as the success path before it shows
                // the message.
                picTitle.Image = null;
                picTitle.Cursor = Cursors.Default;
                picIngame.Image = null;
                picIngame.Cursor = Cursors.Default;
                lvwGames.EndUpdate();
                MouseDefault();
                utility.ShowError(config.term("Errore durante il caricamento dei giochi", "Error loading games"), ex);
                // Returning here still runs the finally block below.
                return;
            }
            finally
            {
                // Re-enabling the filters and refreshing the details happen on both the success
                // path and the error path.
                lvwGames.EndUpdate();
                pnlFiltri.Enabled = true;
                try
                {
                    // If the saved control is null, the call throws and focus goes to the filter
                    // box instead.
                    current_focused_control.Focus();
                }
                catch
                {
                    txtGameFilter.Focus();
                }

                MostraDettaglio();
                // Cleared last, so MostraDettaglio still runs while further reloads are blocked.
                update_in_progress = false;
            }
        }

        private void lvwGames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every selection change refreshes the detail area for the selected rows.
            MostraDettaglio();
        }
    }

}
