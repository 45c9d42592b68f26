/*
 * Event handlers for the video snaps form. They turn clicks on buttons, option groups, links, list
 * columns and tabs into changes to selected games, filters, paging or the embedded video player.
 * Most handlers end by calling MostraGiochi to rebuild the games list. State changes pass (true,
 * false), filter and sort changes pass (false, true), and paging passes (false, false). State
 * buttons read the lvwGamesData stored in each selected ListViewItem's Tag, and queue buttons read
 * selectedCodaData. Form fields such as application_loading, upload_stop, the sort fields and
 * tmrRefresh carry state between these handlers and the rest of the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using IxviVan.Extensions;

namespace IxviVan
{
    public partial class frmMameVideoSnaps : Form
    {
        /// <summary>
        /// Marks every selected game as wrong, after asking for notes. Items with no data, or with
        /// ok set to false, are skipped. A game with no videosnaps id is reserved first through
        /// PrenotaGioco, and ErroreGioco then gets the id that call returned. An exception ends the
        /// loop for the remaining items, but MostraGiochi still runs after the catch.
        /// </summary>
        private void cmdStatoErrore_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem itm in lvwGames.SelectedItems)
                {
                    lvwGamesData d = itm.Tag as lvwGamesData;
                    if (d == null) continue;
                    if (d.ok == false) continue;
                    // The ownership test compares the stored author with the text currently in
                    // cboUserName. It applies only when an id already exists, so a game that has
                    // never been reserved is open to any user.
                    if (d.videosnaps_id != 0 && d.author != cboUserName.Text && data.user.is_administrator == false)
                        continue; // non è mio e io non sono admin!!! non posso modificarlo
                    // se non ho un videosnaps (video avi), ne devo creare uno nuovo
                    if (d.videosnaps_id == 0) d.videosnaps_id = PrenotaGioco(d.game_name, d.entity);
                    // elimino eventuali gameplay di questo gioco
                    List<string> directories = Directory.GetDirectories(config.mame_videosnaps.input_path, d.game_name + "." + d.entity + ".*", SearchOption.TopDirectoryOnly).Select(x => Path.GetFileName(x).ToLower()).OrderBy(x => x).ToList();
                    // Pending gameplay folders are matched by the pattern name.entity.* at the top
                    // level of the input path only. For example, game "pacman" with entity 3
                    // matches folders starting with "pacman.3.". Answering anything but Yes skips
                    // this game entirely, notes dialog included, but a reservation made just above
                    // is kept.
                    if (directories.Count > 0)
                    {
                        if (this.utility.QuestionBox(config.term("Il gioco " + d.game_title + " [" + d.game_name + "]\nha una o più partite non ancora spedite al server." +
                            "\nConfermi la cancellazione di queste partite?",
                            "The game " + d.game_title + " [" + d.game_name + "]\nhas one or more gameplay not yet sent to server." +
                            "\nConfirm deletion of these files?")) != DialogResult.Yes) continue;
                        foreach (string directory in directories)
                        {
                            // The folder names were lowercased when listed. Windows paths are
                            // case-insensitive, so the recombined path still finds each folder.
                            Utility.DeleteDirectory(Path.Combine(config.mame_videosnaps.input_path, directory), true);
                        }
                        // Reloads the queue once per game, after all of its folders are deleted,
                        // so the removed gameplays disappear from the queue list.
                        CaricaCoda();
                    }
                    // chiedo di inserire la nota sulla qualità del gioco
                    frmNoteGioco frm = new frmNoteGioco();

                    // The dialog is seeded with the game's current note, so the user edits the
                    // existing text rather than retyping it.
                    frm.Imposta(config.term("Inserisci o modifica le note per il gioco " + d.game_name + ":",
                                                "Add or change notes for game " + d.game_name + ":"), d.note);
                    // Cancel leaves the state unchanged, but any reservation or folder deletion
                    // done above stays.
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        // metto stato sbagliato
                        ErroreGioco(d.videosnaps_id, d.game_name, frm.Risultato);
                    }
                    // A form shown with ShowDialog is not disposed when it closes, so each pass
                    // frees its own dialog here.
                    frm.Dispose();
                }
            }
            catch (Exception err)
            {
                utility.ShowError(err);
            }
            // Runs after success or error, so the list reflects whatever states were changed
            // before any failure.
            MostraGiochi(true, false);
        }

        /// <summary>
        /// The seven state options are kept mutually exclusive by hand. Each handler checks its own
        /// option, clears the other six, and refreshes with (false, true). A new state option has
        /// to be added to all seven handlers.
        /// </summary>
        private void optStatoTutti_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = true;
            optStatoLiberi.Checked = false;
            optStatoPrenotati.Checked = false;
            optStatoErrore.Checked = false;
            optStatoDaConvertire.Checked = false;
            optStatoConNote.Checked = false;
            optStatoFatti.Checked = false;
            MostraGiochi(false, true);
        }

        /// <summary>
        /// Same pattern as optStatoTutti_Click, with optStatoPrenotati as the checked option.
        /// </summary>
        private void optStatoPrenotati_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = false;
            optStatoLiberi.Checked = false;
            optStatoPrenotati.Checked = true;
            optStatoErrore.Checked = false;
            optStatoDaConvertire.Checked = false;
            optStatoConNote.Checked = false;
            optStatoFatti.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStatoLiberi_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = false;
            optStatoLiberi.Checked = true;
            optStatoPrenotati.Checked = false;
            optStatoErrore.Checked = false;
            optStatoDaConvertire.Checked = false;
            optStatoConNote.Checked = false;
            optStatoFatti.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStatoErrore_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = false;
            optStatoLiberi.Checked = false;
            optStatoPrenotati.Checked = false;
            optStatoErrore.Checked = true;
            optStatoDaConvertire.Checked = false;
            optStatoConNote.Checked = false;
            optStatoFatti.Checked = false;
            MostraGiochi(false, true);
        }

        /// <summary>
        /// Same exclusive-group pattern, with optStatoFatti checked.
        /// </summary>
        private void optStatoFatti_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = false;
            optStatoLiberi.Checked = false;
            optStatoPrenotati.Checked = false;
            optStatoErrore.Checked = false;
            optStatoDaConvertire.Checked = false;
            optStatoConNote.Checked = false;
            optStatoFatti.Checked = true;
            MostraGiochi(false, true);
        }

        private void optStatoDaConvertire_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = false;
            optStatoLiberi.Checked = false;
            optStatoPrenotati.Checked = false;
            optStatoErrore.Checked = false;
            optStatoDaConvertire.Checked = true;
            optStatoConNote.Checked = false;
            optStatoFatti.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStatoConNote_Click(object sender, EventArgs e)
        {
            optStatoTutti.Checked = false;
            optStatoLiberi.Checked = false;
            optStatoPrenotati.Checked = false;
            optStatoErrore.Checked = false;
            optStatoDaConvertire.Checked = false;
            optStatoConNote.Checked = true;
            optStatoFatti.Checked = false;
            MostraGiochi(false, true);
        }

        /// <summary>
        /// Works like cmdStatoErrore_Click but calls CompletaGioco, which also receives d.author.
        /// There is no author check here and no cleanup of pending gameplay folders. A game with id
        /// 0 is reserved through PrenotaGioco before the notes dialog opens.
        /// </summary>
        private void cmdStatoFinito_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem itm in lvwGames.SelectedItems)
                {
                    lvwGamesData d = itm.Tag as lvwGamesData;
                    if (d == null) continue;
                    if (d.ok == false) continue;
                    // se non ho un videosnaps (video avi), ne devo creare uno nuovo
                    if (d.videosnaps_id == 0) d.videosnaps_id = PrenotaGioco(d.game_name, d.entity);

                    // chiedo le note
                    frmNoteGioco frm = new frmNoteGioco();

                    frm.Imposta(config.term("Inserisci o modifica le note per il gioco " + d.game_name + ":", 
                                                "Add or change notes for game " + d.game_name + ":"), d.note);
                    // If the dialog is cancelled, a reservation made just above remains, but the
                    // game is not completed.
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        // metto finito
                        CompletaGioco(d.videosnaps_id, d.game_name, d.author, frm.Risultato);
                    }
                    frm.Dispose();
                }
            }
            catch (Exception err)
            {
                utility.ShowError(err);
            }
            // Refreshes after the loop, whether it finished or was cut short by an exception.
            MostraGiochi(true, false);
        }
        /// <summary>
        /// Plays the selected game's YouTube video inside webVideo, docked to fill its parent, and
        /// shows cmdVideoQuit so it can be closed. It returns early when the game label is empty or
        /// "-", when nothing is selected, or when the game has no video id.
        /// </summary>
        private void lnkVideoPlay_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (lblGameName.Text == "" || lblGameName.Text == "-") return;
            ListViewItem itm = selectedGame;
            if (itm == null) return;
            lvwGamesData d = itm.Tag as lvwGamesData;
            if (d.video_youtube == "") return;
            try
            {
                cmdVideoQuit.Show();
                // The video id is placed in the URL path with autoplay=1 appended. If the id makes
                // the Uri invalid, the exception is reported by the catch below.
                webVideo.Url = new Uri("https://www.youtube.com/v/" + d.video_youtube + "&autoplay=1");
                webVideo.Dock = DockStyle.Fill;
                webVideo.Show();
            }
            catch (Exception err)
            {
                utility.ShowError(err);
            }
        }

        /// <summary>
        /// Undoes lnkVideoPlay_LinkClicked. Navigating to about:blank unloads the page, so playback
        /// and sound stop instead of continuing in a hidden control. If any step throws, the catch
        /// still hides both controls so the form is not left covered.
        /// </summary>
        private void cmdVideoQuit_Click(object sender, EventArgs e)
        {
            try
            {
                cmdVideoQuit.Hide();
                webVideo.Stop();
                webVideo.Hide();
                webVideo.Navigate("about:blank");
            }
            catch
            {
                cmdVideoQuit.Hide();
                webVideo.Hide();
            }
        }

        private void lnkVideoDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Puts the menu directly below the link with their right edges aligned. For example, a
            // link 120 wide and a menu 200 wide give the point (-80, link height).
            mnuVideoDownload.Show(lnkVideoDownload, new Point(lnkVideoDownload.Width - mnuVideoDownload.Width, lnkVideoDownload.Height));
            return;
        }

        /// <summary>
        /// Does not stop anything directly. It sets upload_stop after confirmation, and, as the
        /// prompt says, the running upload ends only after the current file. The button is disabled
        /// so the request cannot be repeated, and DoEvents lets pending window messages, such as
        /// the button repaint, run right away.
        /// </summary>
        private void cmdCaricaTuttoStop_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            string txt;
            txt = config.term("Fermare l'invio?\n\nNOTA: La procedura si fermerà appena concluso l'invio del file in corso",
                    "Are you sure?NOTICE: The upload will be terminated after current file, so please be patient");
            if (utility.QuestionBox(txt) != DialogResult.Yes) return;

            upload_stop = true;
            cmdCaricaTuttoStop.Enabled = false;
            Application.DoEvents();
        }

        private void cboUserName_TextChanged(object sender, EventArgs e)
        {
            if (application_loading) return;
            // Debounces typing. Each keystroke stops and restarts tmrRefresh at 800 ms, so the
            // refresh waits until 800 ms after the last change. For example, five letters typed
            // 200 ms apart trigger a single refresh.
            tmrRefresh.Stop(); tmrRefresh.Enabled = true;
            tmrRefresh.Interval = 800;
            tmrRefresh.Start();
        }

        private void cboUserName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing an entry from the list refreshes at once, unlike typing, which waits for
            // the timer. Both are ignored while application_loading is set.
            if (application_loading) return;
            MostraGiochi(true, false);
        }

        private void lvwGames_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the column already sorted flips its direction, and clicking a new column
            // starts ascending. MostraGiochi reads lvwGames_sortColumn and lvwGames_sortAsc when
            // it rebuilds the list.
            if (lvwGames_sortColumn == e.Column)
            {
                // Reverse the current sort direction for this column.
                lvwGames_sortAsc = !lvwGames_sortAsc;
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwGames_sortColumn = e.Column;
                lvwGames_sortAsc = true;
            }
            MostraGiochi(false, true);
        }

        /// <summary>
        /// The four game-type options form a second hand-kept exclusive group, completed by
        /// optGiocoBacheca_Click further down. Each handler checks one option and clears the other
        /// three.
        /// </summary>
        private void optGiocoShortplay_Click(object sender, EventArgs e)
        {
            optGiocoShortplay.Checked = true;
            optGiocoShortplayMS.Checked = false;
            optGiocoFreeplay.Checked = false;
            optGiocoBacheca.Checked = false;
            MostraGiochi(false, true);
        }

        private void optGiocoShortplayMS_Click(object sender, EventArgs e)
        {
            optGiocoShortplay.Checked = false;
            optGiocoShortplayMS.Checked = true;
            optGiocoFreeplay.Checked = false;
            optGiocoBacheca.Checked = false;
            MostraGiochi(false, true);
        }

        private void optGiocoFreeplay_Click(object sender, EventArgs e)
        {
            optGiocoShortplay.Checked = false;
            optGiocoShortplayMS.Checked = false;
            optGiocoFreeplay.Checked = true;
            optGiocoBacheca.Checked = false;
            MostraGiochi(false, true);
        }

        private void tabVideosnaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Chooses the focus target by tab position, 0 to 2. Any other index leaves focus
            // unchanged, and reordering the tabs would move focus to the wrong control.
            if (tabVideosnaps.SelectedIndex == 0)
            {
                txtEseguibileMame.Focus();
            }
            else if (tabVideosnaps.SelectedIndex == 1) // tabPageGame
            {
                txtGameFilter.Focus();
            }
            else if (tabVideosnaps.SelectedIndex == 2) // tabPageQueue
            {
                lvwCoda.Focus();
            }
        }

        private void chkSearchRom_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during loading so that setting the checkbox at startup does not trigger a
            // refresh.
            if (application_loading) return;
            MostraGiochi(false, true);
        }


        /// <summary>
        /// Copies only when the source exists and reports whether a copy happened. A missing source
        /// gives false rather than an error.
        /// </summary>
        private bool CopyFileIfExists(string source, string dest)
        {
            bool copied = false;
            if (File.Exists(source))
            {
                Utility.CopyFile(source, dest, true);
                copied = true;
            }
            return copied;
        }

        /// <summary>
        /// Exports the selected queue entry as an AVI file. Non-administrators see a warning but
        /// can still continue. A missing queue entry or an empty folder name ends the method
        /// silently.
        /// </summary>
        private void cmdConvertiAVI_Click(object sender, EventArgs e)
        {
            if (this.data.user.is_administrator == false)
            {
                utility.DeveloperReleaseWarning();
            }

            UtilityADB.SavedGameData coda_data = selectedCodaData;
            if (coda_data == null || coda_data.folder_name == "") return;
            string dest = "";
            try
            {
                using SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = coda_data.folder_name + ".avi";
                dlg.Filter = config.term("Video AVI|*.avi|Tutti i file|*.*", "AVI videos|*.avi|All files|*.*");
                dlg.FilterIndex = 0;
                dlg.OverwritePrompt = true;
                dlg.CheckFileExists = false;

                // show dialog
                if (dlg.ShowDialog() != DialogResult.OK) return;
                // dialog ok => get filename
                dest = dlg.FileName;
            }
            catch
            {
                return;
            }
            try
            {
                // The conversion is built from the config and the queue entry, set to AVI output,
                // and pointed at the chosen path. The success message appears only if
                // ConvertToVideo returns without throwing.
                UtilityADB.VideoConversion conversione = new UtilityADB.VideoConversion(config, coda_data);
                conversione.output_type = UtilityADB.VideoConversion.OutputType.avi;
                conversione.output_file_name = dest;
                ConvertToVideo(conversione, "mp4");
                utility.ShowInfo(config.term("Conversione terminata correttamente", "Video converted succesfully"));
            }
            catch (Exception err)
            {
                utility.ShowError(err);
            }
            return;
        }

        private void cmdAggiungiPartita_Click(object sender, EventArgs e)
        {
            utility.ShowInfo("Non ancora implementato!");
        }

        private void lnkXvid_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            utility.OpenWebBrowser("https://www.xvid.com", true);
        }

        /// <summary>
        /// Fetches the Win32 program list from the site service and builds mnuGoogleDrive from it.
        /// The login token is URL-escaped before it goes into the query. The menu is cleared first,
        /// so opening it again does not duplicate entries.
        /// </summary>
        private void lnkGoogleDriveWin32_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.MouseWait();
            try
            {
                mnuGoogleDrive.Items.Clear();
                string uri = config.url("/service_arcade.php?ajax=ixvivan_mame_programs" + "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&type=mame&system=win32");
                UtilityADB.Request request = utility.adb.request(uri, this.browser, true);
                if (request.ok == true)
                {
                    XmlNode programs = request.getNode("programs");
                    if (programs != null)
                    {
                        foreach (XmlNode program in programs.ChildNodes)
                        {
                            ToolStripMenuItem submenu = null;
                            string menu = request.nodeString(program, "menu", "");
                            if (menu != "")
                            {
                                // Items[menu] looks up an item by Name, and new submenus are given
                                // that same menu text as their Name. Later programs with the same
                                // menu value therefore join the existing submenu. For example,
                                // three programs with menu "X" produce one submenu "X" holding
                                // three items.
                                submenu = mnuGoogleDrive.Items[menu] as ToolStripMenuItem;
                                if (submenu == null)
                                {
                                    submenu = new ToolStripMenuItem();
                                    submenu.Text = menu;
                                    submenu.Name = request.nodeString(program, "menu", "");
                                    submenu.Tag = submenu.Name;
                                    mnuGoogleDrive.Items.Add(submenu);
                                }
                            }

                            // Each program item shows its version and keeps its url in Tag for
                            // mnuGoogleDrive_Click. Programs with no menu value go straight to the
                            // top level.
                            ToolStripMenuItem program_item = new ToolStripMenuItem();
                            program_item.Text = request.nodeString(program, "version", "");
                            program_item.Tag = request.nodeString(program, "url", "");
                            program_item.Click += mnuGoogleDrive_Click;

                            if (submenu != null)
                            {
                                submenu.DropDownItems.Add(program_item);
                            }
                            else
                            {
                                mnuGoogleDrive.Items.Add(program_item);
                            }
                        }
                    }
                }
                // The cursor is restored before the error box or the menu appears. The menu is
                // empty, and the error is shown, when the request failed, the programs node is
                // missing, or it has no children.
                this.MouseDefault();
                if (mnuGoogleDrive.Items.Count == 0)
                {
                    utility.ShowError(config.term("Nessun programma trovato!", "No files found!"));
                }
                else
                {
                    mnuGoogleDrive.Show(lnkGoogleDriveWin32, new Point(lnkGoogleDriveWin32.Width - mnuGoogleDrive.Width, lnkGoogleDriveWin32.Height));
                }
            }
            catch (Exception err)
            {
                this.MouseDefault();
                utility.ShowError(err);
            }
        }

        /// <summary>
        /// Identical to the Win32 handler except for system=win64 in the query and this link as the
        /// menu anchor.
        /// </summary>
        private void lnkGoogleDriveWin64_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.MouseWait();
            try
            {
                mnuGoogleDrive.Items.Clear();
                string uri = config.url("/service_arcade.php?ajax=ixvivan_mame_programs" + "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&type=mame&system=win64");
                UtilityADB.Request request = utility.adb.request(uri, this.browser, true);
                if (request.ok == true)
                {
                    XmlNode programs = request.getNode("programs");
                    if (programs != null)
                    {
                        foreach (XmlNode program in programs.ChildNodes)
                        {
                            ToolStripMenuItem submenu = null;
                            string menu = request.nodeString(program, "menu", "");
                            if (menu != "")
                            {
                                submenu = mnuGoogleDrive.Items[menu] as ToolStripMenuItem;
                                if (submenu == null)
                                {
                                    submenu = new ToolStripMenuItem();
                                    submenu.Text = menu;
                                    submenu.Name = request.nodeString(program, "menu", "");
                                    submenu.Tag = submenu.Name;
                                    mnuGoogleDrive.Items.Add(submenu);
                                }
                            }

                            ToolStripMenuItem program_item = new ToolStripMenuItem();
                            program_item.Text = request.nodeString(program, "version", "");
                            program_item.Tag = request.nodeString(program, "url", "");
                            program_item.Click += mnuGoogleDrive_Click;

                            if (submenu != null)
                            {
                                submenu.DropDownItems.Add(program_item);
                            }
                            else
                            {
                                mnuGoogleDrive.Items.Add(program_item);
                            }
                        }
                    }
                }
                this.MouseDefault();
                if (mnuGoogleDrive.Items.Count == 0)
                {
                    utility.ShowError(config.term("Nessun programma trovato!", "No files found!"));
                }
                else
                {
                    mnuGoogleDrive.Show(lnkGoogleDriveWin64, new Point(lnkGoogleDriveWin64.Width - mnuGoogleDrive.Width, lnkGoogleDriveWin64.Height));
                }
            }
            catch (Exception err)
            {
                this.MouseDefault();
                utility.ShowError(err);
            }
        }

        /// <summary>
        /// Opens the url kept in the clicked item's Tag. Submenu headers also carry a Tag, but this
        /// handler is attached only to program items. An empty url does nothing.
        /// </summary>
        private void mnuGoogleDrive_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem menu = sender as ToolStripMenuItem;
                if (menu == null) return;
                string url = menu.Tag.ToString();
                if (url == "") return;
                utility.OpenWebBrowser(url, true);
            }
            catch (Exception err)
            {
                string msg = config.term("Errori durante l'apertura del browser", "Error starting web browser.");
                if (err != null)
                {
                    utility.ShowError(msg, err, false);
                }
                else
                {
                    utility.ShowError(msg);
                }
            }
        }



        /// <summary>
        /// Opens the timecode editor for the selected queue entry, but only if its inp file name is
        /// set and the file exists. The form's shared main, utility, config, data and browser
        /// objects are handed to the editor before it is shown modally.
        /// </summary>
        private void cmdModificaTempi_Click(object sender, EventArgs e)
        {
            try
            {
                UtilityADB.SavedGameData coda_data = this.selectedCodaData;
                if (coda_data == null || coda_data.folder_name == "") return;
                if (coda_data.filename_inp == "" || File.Exists(coda_data.filename_inp) == false)
                {
                    utility.ShowError(config.term("Nessun file inp.timecode trovato", "Missing file inp.timecode"));
                    return;
                }
                frmTimecodeEdit frm = new frmTimecodeEdit();
                frm.main = this.main;
                frm.utility = this.utility;
                frm.config = this.config;
                frm.data = this.data;
                frm.browser = this.browser;
                frm.gameData = coda_data;
                frm.ShowDialog(this);
                frm.Dispose();
                return;
            }
            catch (Exception err)
            {
                utility.ShowError(config.term("Ci sono stati problemi durante la modifica del file inp.timecode", "Errors during changing inp.timecode file"), err, false);
            }
        }

        private void cmdFirstPage_Click(object sender, EventArgs e)
        {
            int npage = 1;
            txtPageNumber.Text = npage.ToString();
            this.MostraGiochi(false, false);
        }

        private void cmdPrevPage_Click(object sender, EventArgs e)
        {
            // ToInt32 comes from IxviVan.Extensions. The result is clamped to at least 1, so
            // Previous on page 1 stays on page 1, since 0 becomes 1. There is no upper bound here.
            int npage = txtPageNumber.Text.ToInt32() - 1; if (npage <= 1) npage = 1;
            txtPageNumber.Text = npage.ToString();
            this.MostraGiochi(false, false);
        }

        private void cmdNextPage_Click(object sender, EventArgs e)
        {
            // Only the lower bound is applied. Any upper limit is left to whatever MostraGiochi
            // does with the page number.
            int npage = txtPageNumber.Text.ToInt32() + 1; if (npage <= 1) npage = 1;
            txtPageNumber.Text = npage.ToString();
            this.MostraGiochi(false, false);
        }

        private void cmdLastPage_Click(object sender, EventArgs e)
        {
            // Reads the total from the label by removing "/", spaces and dots. For example, "/
            // 1.234" becomes "1234", which is page 1234. Values of 1 or less become page 1.
            int npage = lblTotalPages.Text.Replace("/", "").Replace(" ", "").Replace(".", "").ToInt32(); if (npage <= 1) npage = 1;
            txtPageNumber.Text = npage.ToString();
            this.MostraGiochi(false, false);
        }

        private void txtPageNumber_Leave(object sender, EventArgs e)
        {
            // Leaving the box reloads the list with whatever page number was typed.
            this.MostraGiochi(false, false);
        }

        private void optGiocoBacheca_Click(object sender, EventArgs e)
        {
            optGiocoShortplay.Checked = false;
            optGiocoShortplayMS.Checked = false;
            optGiocoFreeplay.Checked = false;
            optGiocoBacheca.Checked = true;
            MostraGiochi(false, true);
        }

        private void txtDriverFilter_TextChanged(object sender, EventArgs e)
        {
                // Same 800 ms debounce as cboUserName_TextChanged, but without the
                // application_loading check, so it also applies during loading.
                this.tmrRefresh.Stop(); this.tmrRefresh.Enabled = true;
                tmrRefresh.Interval = 800;
                this.tmrRefresh.Start();
        }

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that holds the form's components when managed resources are
            // being released, then lets the Form base class finish disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
