/*
 * Handles the user actions of the video-snapshot form. Each status button walks the selected rows
 * of lvwGames and reads the lvwGamesData in each row's Tag. When a row has no videosnaps_id yet,
 * it books the game with PrenotaGioco, asks for a note through frmNoteGioco and sends the change
 * with a server call such as CompletaGioco, which builds a query string for utility.adb.request.
 * Filter, sort and paging controls only set control state and call MostraGiochi, while the
 * application_loading and update_in_progress flags stop handlers from refreshing during setup.
 * Other handlers play or stop a video, build a download menu from the server, convert a queued
 * recording to AVI, edit its timecodes and ask a running upload to stop.
 */
namespace IxviVan {
  using IxviVan.Extensions;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using System.Xml;

  public partial class frmMessVideoSnaps : Form {
    // ------------------------------------------------------------
    // FUNZIONI
    // ------------------------------------------------------------

    public bool CompletaGioco(int videosnaps_id, string game_list, string game_name, string autore, string note) {
      // Marks a booking as finished on the server and returns true only when the request's ok flag
      // is set; an exception from the request is not caught here and reaches the caller.
      bool ret = false;
      string machine_name = "";
      // The system is optional. With no selection, or with a selected item that is not
      // MessSystemData (the cast gives null and reading name throws), machine_name stays empty and
      // the parameter is left out of the URL.
      if (cboSistema.SelectedItem != null) {
        try {
          machine_name = (cboSistema.SelectedItem as MessSystemData).name;
        } catch {
          machine_name = "";
        }
      }
      string url = "";
      // Values from the user and the login token pass through Utility.EscapeUrlParameter before
      // they are appended, while fixed parts such as status=ok and the numeric id are added as
      // they are.
      url += "/service_mess.php?ajax=videosnaps_manage&login_token=";
      url += Utility.EscapeUrlParameter(config.website.login_token);
      url += "&status=ok";
      url += "&id=" + videosnaps_id.ToString();
      if (machine_name != "") {
        url += "&machine_name=" + Utility.EscapeUrlParameter(machine_name);
      }
      url += "&software_name=" + Utility.EscapeUrlParameter(game_name);
      url += "&software_list=" + Utility.EscapeUrlParameter(game_list);
      if (data.user.is_administrator) {
        // Only administrators send a date. It is taken from dtpToday, formatted as yyyy-MM-dd and
        // then stripped of its dashes, giving eight digits in the form yyyyMMdd.
        url += "&date=" + Utility.EscapeUrlParameter(dtpToday.Value.ToString("yyyy-MM-dd").Replace("-", ""));
      }
      url += "&note=" + Utility.EscapeUrlParameter(note);
      url += "&author=" + Utility.EscapeUrlParameter(autore);
      // The relative path goes through config.url. The request uses the form's browser object, and
      // only its ok flag is read.
      UtilityADB.Request request = utility.adb.request(config.url(url), browser, true);
      if (request.ok) {
        ret = true;
      }
      return ret;
    }

    // ---------------------
    // EVENTI
    // ---------------------

    private void cmdStatoLibero_Click(object sender, EventArgs e) {
      // Releases each selected booking. Rows without lvwGamesData, or whose ok flag is false, are
      // skipped, and a user who is not an administrator can release only rows whose status is
      // STATO_PRENOTATO.
      try {
        foreach (ListViewItem item in this.lvwGames.SelectedItems) {
          lvwGamesData game_data = item.Tag as lvwGamesData;
          if (game_data != null && game_data.ok) {
            if (game_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO || data.user.is_administrator) {
              // Top-level folders named "<any system>-<game_name>.<entity>.*" in the input path hold recordings
              // not yet uploaded. Names are reduced to the last path segment, lowercased and
              // sorted before they are shown or deleted.
              List<string> directory_list = Directory.GetDirectories(config.mess_videosnaps.input_path, "*-" + game_data.game_name + "." + game_data.entity + ".*", SearchOption.TopDirectoryOnly).Select(x => Path.GetFileName(x).ToLower()).OrderBy(x => x).ToList();
              // When recordings for the game are still waiting locally, the user must confirm
              // their deletion. Refusing skips the release for that game only, and the loop moves
              // on to the next selected row.
              if (directory_list.Count > 0) {
                if (utility.QuestionBox(config.term("Il gioco " + game_data.game_title + " [" + game_data.game_name + "]\nha una o più partite non ancora spedite al server.\nConfermi la cancellazione di queste partite?", "The game " + game_data.game_title + " [" + game_data.game_name + "]\nhas one or more gameplay not yet sent to server.\nConfirm deletion of these files?")) == DialogResult.Yes) {
                  foreach (string dir_name in directory_list) {
                    Utility.DeleteDirectory(Path.Combine(config.mess_videosnaps.input_path, dir_name), true);
                  }
                  // CaricaCoda runs once per game, after all of its matching folders have been
                  // deleted.
                  CaricaCoda();
                } else {
                  continue;
                }
              }
              // The release is sent only when no local folders were found or the user confirmed
              // their deletion.
              this.LiberaGioco(game_data.videosnaps_id, game_data.game_list, game_data.game_name);
            }
          }
        }
      } catch (Exception ex) {
        // Any exception ends the loop at the failing row and is shown. Rows handled before the
        // failure keep their new server state.
        utility.ShowError(ex);
      }
      // MostraGiochi runs after the try block even when an error occurred. Status actions pass
      // (true, false), filter changes pass (false, true) and paging passes (false, false).
      this.MostraGiochi(true, false);
    }

    /// <summary>
    /// Adds or edits the note of each selected game, booking the game first when it has no booking
    /// yet.
    /// </summary>
    private void cmdStatoNota_Click(object sender, EventArgs e) {
      try {
        foreach (ListViewItem item in this.lvwGames.SelectedItems) {
          lvwGamesData game_data = item.Tag as lvwGamesData;
          if (game_data != null && game_data.ok) {
            // The author test compares text exactly, so a name typed with different letter case
            // does not count as the same author.
            if (game_data.videosnaps_id == 0 || game_data.author == cboUserName.Text || data.user.is_administrator) { // può cambiare solo le proprie prenotazioni
              if (game_data.videosnaps_id == 0) {
                // The new id is written back into the row's data, so later actions on the same row
                // reuse it instead of booking again.
                game_data.videosnaps_id = this.PrenotaGioco(game_data.game_list, game_data.game_name, game_data.entity);
                // Without a booking there is no record to take the note.
                if (game_data.videosnaps_id == 0) continue;
                game_data.author = cboUserName.Text; /* su prenotazione imposta l'autore */
              }
              // The dialog opens with the current note. Only an OK result sends AggiungiNotaGioco
              // with the dialog's Risultato, and Cancel leaves the server unchanged.
              frmNoteGioco frm = new frmNoteGioco();
              frm.Imposta(config.term("Inserisci o modifica le note per il gioco " + game_data.game_name + ":", "Add or change notes for game " + game_data.game_name + ":"), game_data.note);
              if (frm.ShowDialog(this) == DialogResult.OK) {
                this.AggiungiNotaGioco(game_data.videosnaps_id, game_data.game_list, game_data.game_name, frm.Risultato);
              }
              frm.Dispose();
            }
          }
        }
      } catch (Exception ex) {
        utility.ShowError(ex);
      }
      this.MostraGiochi(true, false);
    }

    /// <summary>
    /// Marks each selected game as faulty, using the same permission test as the note button. Local
    /// recordings are deleted first after confirmation, as in the release handler, and the text
    /// from the dialog is passed to ErroreGioco.
    /// </summary>
    private void cmdStatoErrore_Click(object sender, EventArgs e) {
      try {
        foreach (ListViewItem item in this.lvwGames.SelectedItems) {
          lvwGamesData game_data = item.Tag as lvwGamesData;
          if (game_data != null && game_data.ok) {
            if (game_data.videosnaps_id == 0 || game_data.author == cboUserName.Text || data.user.is_administrator) { // può cambiare solo le proprie prenotazioni
              if (game_data.videosnaps_id == 0) {
                game_data.videosnaps_id = this.PrenotaGioco(game_data.game_list, game_data.game_name, game_data.entity);
              }
              // Uses the same folder pattern as the release handler. With game_name abc and entity
              // x, a top-level folder named like sys-abc.x.part1 matches, but abc.x.part1 does
              // not, because it lacks the dash.
              List<string> directory_list = Directory.GetDirectories(config.mess_videosnaps.input_path, "*-" + game_data.game_name + "." + game_data.entity + ".*", SearchOption.TopDirectoryOnly).Select(x => Path.GetFileName(x).ToLower()).OrderBy(x => x).ToList();
              if (directory_list.Count > 0) {
                if (utility.QuestionBox(config.term("Il gioco " + game_data.game_title + " [" + game_data.game_name + "]\nha una o più partite non ancora spedite al server.\nConfermi la cancellazione di queste partite?", "The game " + game_data.game_title + " [" + game_data.game_name + "]\nhas one or more gameplay not yet sent to server.\nConfirm deletion of these files?")) == DialogResult.Yes) {
                  foreach (string dir_name in directory_list) {
                    Utility.DeleteDirectory(Path.Combine(config.mess_videosnaps.input_path, dir_name), true);
                  }
                  CaricaCoda();
                } else {
                  // Declining the deletion leaves this game without an error report, although a
                  // booking made just above stays in place. The loop moves on to the next row.
                  continue;
                }
              }
              frmNoteGioco frm = new frmNoteGioco();
              frm.Imposta(config.term("Inserisci o modifica le note per il gioco " + game_data.game_name + ":", "Add or change notes for game " + game_data.game_name + ":"), game_data.note);
              if (frm.ShowDialog(this) == DialogResult.OK) {
                this.ErroreGioco(game_data.videosnaps_id, game_data.game_list, game_data.game_name, frm.Risultato);
              }
              frm.Dispose();
            }
          }
        }
      } catch (Exception ex) {
        utility.ShowError(ex);
      }
      this.MostraGiochi(true, false);
    }

    /// <summary>
    /// The seven status options act as one radio group kept by hand. Each click handler checks its
    /// own option, clears the other six and then refreshes the list.
    /// </summary>
    private void optStatoTutti_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = true;
      optStatoLiberi.Checked = false;
      optStatoPrenotati.Checked = false;
      optStatoErrore.Checked = false;
      optStatoDaConvertire.Checked = false;
      optStatoConNote.Checked = false;
      optStatoFatti.Checked = false;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Same pattern as optStatoTutti_Click; only optStatoPrenotati stays checked.
    /// </summary>
    private void optStatoPrenotati_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = false;
      optStatoLiberi.Checked = false;
      optStatoPrenotati.Checked = true;
      optStatoErrore.Checked = false;
      optStatoDaConvertire.Checked = false;
      optStatoConNote.Checked = false;
      optStatoFatti.Checked = false;
      this.MostraGiochi(false, true);
    }

    private void optStatoLiberi_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = false;
      optStatoLiberi.Checked = true;
      optStatoPrenotati.Checked = false;
      optStatoErrore.Checked = false;
      optStatoDaConvertire.Checked = false;
      optStatoConNote.Checked = false;
      optStatoFatti.Checked = false;
      this.MostraGiochi(false, true);
    }

    private void optStatoErrore_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = false;
      optStatoLiberi.Checked = false;
      optStatoPrenotati.Checked = false;
      optStatoErrore.Checked = true;
      optStatoDaConvertire.Checked = false;
      optStatoConNote.Checked = false;
      optStatoFatti.Checked = false;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Same pattern; only optStatoFatti stays checked.
    /// </summary>
    private void optStatoFatti_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = false;
      optStatoLiberi.Checked = false;
      optStatoPrenotati.Checked = false;
      optStatoErrore.Checked = false;
      optStatoDaConvertire.Checked = false;
      optStatoConNote.Checked = false;
      optStatoFatti.Checked = true;
      this.MostraGiochi(false, true);
    }

    private void optStatoDaConvertire_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = false;
      optStatoLiberi.Checked = false;
      optStatoPrenotati.Checked = false;
      optStatoErrore.Checked = false;
      optStatoDaConvertire.Checked = true;
      optStatoConNote.Checked = false;
      optStatoFatti.Checked = false;
      this.MostraGiochi(false, true);
    }

    private void optStatoConNote_Click(object sender, EventArgs e) {
      optStatoTutti.Checked = false;
      optStatoLiberi.Checked = false;
      optStatoPrenotati.Checked = false;
      optStatoErrore.Checked = false;
      optStatoDaConvertire.Checked = false;
      optStatoConNote.Checked = true;
      optStatoFatti.Checked = false;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Completes each selected game that is ok. Unlike the note and error buttons, there is no
    /// author or administrator test here, and the author sent to CompletaGioco is the one stored in
    /// the row, not cboUserName.Text.
    /// </summary>
    private void cmdStatoFinito_Click(object sender, EventArgs e) {
      try {
        foreach (ListViewItem item in this.lvwGames.SelectedItems) {
          lvwGamesData game_data = item.Tag as lvwGamesData;
          if (game_data != null && game_data.ok) {
            if (game_data.videosnaps_id == 0) {
              game_data.videosnaps_id = this.PrenotaGioco(game_data.game_list, game_data.game_name, game_data.entity);
            }
            frmNoteGioco frm = new frmNoteGioco();
            frm.Imposta(config.term("Inserisci o modifica le note per il gioco " + game_data.game_name + ":", "Add or change notes for game " + game_data.game_name + ":"), game_data.note);
            if (frm.ShowDialog(this) == DialogResult.OK) {
              this.CompletaGioco(game_data.videosnaps_id, game_data.game_list, game_data.game_name, game_data.author, frm.Risultato);
            }
            frm.Dispose();
          }
        }
      } catch (Exception ex) {
        utility.ShowError(ex);
      }
      this.MostraGiochi(true, false);
    }

    /// <summary>
    /// Does nothing when lblGameName is empty or "-", when no game is selected, or when the row has
    /// no video id. Otherwise it shows the stop button and docks the web control to fill the form
    /// while the video plays.
    /// </summary>
    private void lnkVideoPlay_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      if (lblGameName.Text == "" || lblGameName.Text == "-") return;
      ListViewItem item = this.selectedGame;
      if (item == null) return;
      lvwGamesData lvwdata = item.Tag as lvwGamesData;
      if (lvwdata.video_youtube == "") return;
      try {
        this.cmdVideoQuit.Show();
        // The video id is placed into a fixed YouTube path, with autoplay=1 appended.
        this.webVideo.Url = new System.Uri("https://www.youtube.com/v/" + lvwdata.video_youtube + "&autoplay=1");
        this.webVideo.Dock = DockStyle.Fill;
        this.webVideo.Show();
      } catch (Exception ex) {
        utility.ShowError(ex);
      }
    }

    /// <summary>
    /// Stops the web control, hides it and navigates it to about:blank so the video page is
    /// unloaded. If any of these calls throws, the two controls are still hidden.
    /// </summary>
    private void cmdVideoQuit_Click(object sender, EventArgs e) {
      try {
        this.cmdVideoQuit.Hide();
        this.webVideo.Stop();
        this.webVideo.Hide();
        this.webVideo.Navigate("about:blank");
      } catch {
        this.cmdVideoQuit.Hide();
        this.webVideo.Hide();
      }
    }

    private void lnkVideoDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      // Opens the menu just below the link, with its right edge aligned to the link's right edge.
      // For a link 120 wide and 20 high and a menu 200 wide, the point is (-80, 20) relative to
      // the link.
      this.mnuVideoDownload.Show(this.lnkVideoDownload, new Point(this.lnkVideoDownload.Width - this.mnuVideoDownload.Width, this.lnkVideoDownload.Height));
    }

    /// <summary>
    /// Only sets upload_stop and disables the button after a Yes, so nothing is cancelled at this
    /// point. The DoEvents calls let pending window messages run before the question and after the
    /// change.
    /// </summary>
    private void cmdCaricaTuttoStop_Click(object sender, EventArgs e) {
      Application.DoEvents();
      string message = config.term("Fermare l'invio?\n\n" + "NOTA: La procedura si fermerà appena concluso l'invio del file in corso", "Are you sure?" + "NOTICE: The upload will be terminated after current file, so please be patient");
      if (utility.QuestionBox(message) != DialogResult.Yes) {
        return;
      }
      this.upload_stop = true;
      this.cmdCaricaTuttoStop.Enabled = false;
      Application.DoEvents();
    }

    /// <summary>
    /// Restarting tmrRefresh on every change pushes its tick back to 800 ms after the last
    /// keystroke, so fast typing does not trigger a refresh for each character.
    /// </summary>
    private void cboUserName_TextChanged(object sender, EventArgs e) {
      if (this.application_loading) return;
      this.tmrRefresh.Stop();
      this.tmrRefresh.Enabled = true;
      this.tmrRefresh.Interval = 800;
      this.tmrRefresh.Start();
    }

    /// <summary>
    /// Picking a name from the list refreshes at once, with no timer delay.
    /// </summary>
    private void cboUserName_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.application_loading) return;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Clicking the sorted column again flips the direction, and a new column always starts
    /// ascending. For example, clicking column 2 three times gives ascending, then descending, then
    /// ascending.
    /// </summary>
    private void lvwGames_ColumnClick(object sender, ColumnClickEventArgs e) {
      if (lvwGames_sortColumn == e.Column) {
        this.lvwGames_sortAsc = !this.lvwGames_sortAsc;
      } else {
        this.lvwGames_sortColumn = e.Column;
        this.lvwGames_sortAsc = true;
      }
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// The shortplay and freeplay options are kept exclusive by hand, like the status options.
    /// </summary>
    private void optGiocoShortplay_Click(object sender, EventArgs e) {
      this.optGiocoShortplay.Checked = true;
      this.optGiocoFreeplay.Checked = false;
      this.MostraGiochi(false, true);
    }

    private void optGiocoFreeplay_Click(object sender, EventArgs e) {
      this.optGiocoShortplay.Checked = false;
      this.optGiocoFreeplay.Checked = true;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Moves keyboard focus to the main control of each of the first three tabs; any other tab
    /// index leaves focus where it is.
    /// </summary>
    private void tabVideosnaps_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.tabVideosnaps.SelectedIndex == 0) {
        this.txtEseguibileMess.Focus();
      } else if (this.tabVideosnaps.SelectedIndex == 1) {
        this.txtGameFilter.Focus();
      } else if (this.tabVideosnaps.SelectedIndex == 2) {
        this.lvwCoda.Focus();
      }
    }

    private void chkSearchRom_CheckedChanged(object sender, EventArgs e) {
      if (this.application_loading) return;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Returns true only after Utility.CopyFile has been called for an existing source. A missing
    /// source gives false without copying, and an exception from the copy reaches the caller.
    /// </summary>
    private bool CopyFileIfExists(string source, string dest) {
      bool ret = false;
      if (File.Exists(source)) {
        Utility.CopyFile(source, dest, true);
        ret = true;
      }
      return ret;
    }

    /// <summary>
    /// Non-administrators see DeveloperReleaseWarning, but the handler then carries on for them as
    /// well.
    /// </summary>
    private void cmdConvertiAVI_Click(object sender, EventArgs e) {
      if (!data.user.is_administrator) {
        utility.DeveloperReleaseWarning();
      }
      UtilityADB.SavedGameData gameData = this.selectedCodaData;
      // A missing queue entry, or one with an empty folder name, ends the handler with no message.
      if (gameData == null || gameData.folder_name == "") return;
      string fileName = "";
      // The proposed file name is the folder name plus .avi. Cancelling the dialog, or any error
      // while showing it, returns without converting.
      try {
        using SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.FileName = gameData.folder_name + ".avi";
        saveFileDialog.Filter = config.term("Video AVI|*.avi|Tutti i file|*.*", "AVI videos|*.avi|All files|*.*");
        saveFileDialog.FilterIndex = 0;
        saveFileDialog.OverwritePrompt = true;
        saveFileDialog.CheckFileExists = false;
        if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
          return;
        }
        fileName = saveFileDialog.FileName;
      } catch {
        return;
      }
      try {
        // The conversion object carries config and the queue entry. Success is reported only if
        // ConvertToVideo returns without throwing; otherwise the exception is shown instead.
        UtilityADB.VideoConversion conv = new UtilityADB.VideoConversion(config, gameData);
        conv.output_type = UtilityADB.VideoConversion.OutputType.avi;
        conv.output_file_name = fileName;
        this.ConvertToVideo(conv, "mp4");
        utility.ShowInfo(config.term("Conversione terminata correttamente", "Video converted succesfully"));
      } catch (Exception ex) {
        utility.ShowError(ex);
      }
    }

    private void cmdAggiungiPartita_Click(object sender, EventArgs e) {
      utility.ShowInfo("Non ancora implementato!");
    }

    private void lnkXvid_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      utility.OpenWebBrowser("https://www.xvid.com", true);
    }

    private void cboSoftwareList_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.application_loading) return;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// update_in_progress stops this handler from running again while it refills the software-list
    /// and compatibility combos. MostraGiochi then runs once at the end.
    /// </summary>
    private void cboSistema_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.application_loading || this.update_in_progress) return;
      this.update_in_progress = true;
      string sistema = this.selectedSystem;
      // With no system chosen, both combos are emptied. Otherwise the system is looked up by
      // rom_name, and the lookup gives null when the name is not in data.sistemi_mess; that null
      // is passed on as it is.
      if (sistema == "") {
        cboSoftwareList.Items.Clear();
        cboCompatibilita.Items.Clear();
      } else {
        ApplicationData.SISTEMA_MESS system_data = data.sistemi_mess.Where(x => x.rom_name == sistema).FirstOrDefault();
        data.CaricaComboBoxSoftwarelist(cboSoftwareList, system_data, "");
        data.CaricaComboBoxCompatibilityList(cboCompatibilita, system_data, "");
      }
      this.update_in_progress = false;
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Unlike the other combo handlers, this one does not check application_loading, so it also
    /// refreshes while the form is loading.
    /// </summary>
    private void cboCompatibilita_SelectedIndexChanged(object sender, EventArgs e) {
      this.MostraGiochi(false, true);
    }

    /// <summary>
    /// Builds a download menu from the server's list of win32 programs. A program node with a menu
    /// value goes under a submenu of that name, and one without it goes at the top level. Each
    /// entry shows the version, keeps the url in Tag and opens through mnuGoogleDrive_Click.
    /// </summary>
    private void lnkGoogleDriveWin32_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      this.MouseWait();
      try {
        this.mnuGoogleDrive.Items.Clear();
        string url = config.url("/service_arcade.php?ajax=ixvivan_mame_programs&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                          "&type=mess" +
                                          "&system=win32");
        UtilityADB.Request request = utility.adb.request(url, browser, true);
        if (request.ok) {
          XmlNode programs = request.getNode("programs");
          if (programs != null) {
            foreach (XmlNode program in programs.ChildNodes) {
              ToolStripMenuItem menu = null;
              string menu_name = request.nodeString(program, "menu", "");
              if (menu_name != "") {
                // Items[menu_name] looks items up by Name, so two programs with menu A share one
                // submenu that was created for the first of them.
                menu = this.mnuGoogleDrive.Items[menu_name] as ToolStripMenuItem;
                if (menu == null) {
                  menu = new ToolStripMenuItem();
                  menu.Text = menu_name;
                  menu.Name = request.nodeString(program, "menu", "");
                  menu.Tag = menu.Name;
                  this.mnuGoogleDrive.Items.Add(menu);
                }
              }
              ToolStripMenuItem menu_item = new ToolStripMenuItem();
              menu_item.Text = request.nodeString(program, "version", "");
              menu_item.Tag = request.nodeString(program, "url", "");
              menu_item.Click += mnuGoogleDrive_Click;
              if (menu != null) {
                menu.DropDownItems.Add(menu_item);
              } else {
                this.mnuGoogleDrive.Items.Add(menu_item);
              }
            }
          }
        }
        this.MouseDefault();
        // An empty menu, whether it comes from a failed request or from a reply with no programs,
        // is reported as an error instead of being shown.
        if (this.mnuGoogleDrive.Items.Count == 0) {
          utility.ShowError(config.term("Nessun programma trovato!", "No files found!"));
        } else {
          this.mnuGoogleDrive.Show(this.lnkGoogleDriveWin32, new Point(this.lnkGoogleDriveWin32.Width - this.mnuGoogleDrive.Width, this.lnkGoogleDriveWin32.Height));
        }
      } catch (Exception ex) {
        // The wait cursor is restored on the error path too, before the error is shown.
        this.MouseDefault();
        utility.ShowError(ex);
      }
    }

    /// <summary>
    /// Same as the win32 handler, except that it sends system=win64 and anchors the menu to the
    /// win64 link.
    /// </summary>
    private void lnkGoogleDriveWin64_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      this.MouseWait();
      try {
        this.mnuGoogleDrive.Items.Clear();
        string url = config.url("/service_arcade.php?ajax=ixvivan_mame_programs&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                          "&type=mess" +
                                          "&system=win64");
        UtilityADB.Request request = utility.adb.request(url, browser, true);
        if (request.ok) {
          XmlNode programs = request.getNode("programs");
          if (programs != null) {
            foreach (XmlNode program in programs.ChildNodes) {
              ToolStripMenuItem menu = null;
              string menu_name = request.nodeString(program, "menu", "");
              if (menu_name != "") {
                menu = this.mnuGoogleDrive.Items[menu_name] as ToolStripMenuItem;
                if (menu == null) {
                  menu = new ToolStripMenuItem();
                  menu.Text = menu_name;
                  menu.Name = request.nodeString(program, "menu", "");
                  menu.Tag = menu.Name;
                  this.mnuGoogleDrive.Items.Add(menu);
                }
              }
              ToolStripMenuItem menu_item = new ToolStripMenuItem();
              menu_item.Text = request.nodeString(program, "version", "");
              menu_item.Tag = request.nodeString(program, "url", "");
              menu_item.Click += mnuGoogleDrive_Click;
              if (menu != null) {
                menu.DropDownItems.Add(menu_item);
              } else {
                this.mnuGoogleDrive.Items.Add(menu_item);
              }
            }
          }
        }
        this.MouseDefault();
        if (this.mnuGoogleDrive.Items.Count == 0) {
          utility.ShowError(config.term("Nessun programma trovato!", "No files found!"));
        } else {
          this.mnuGoogleDrive.Show(this.lnkGoogleDriveWin64, new Point(this.lnkGoogleDriveWin64.Width - this.mnuGoogleDrive.Width, this.lnkGoogleDriveWin64.Height));
        }
      } catch (Exception ex) {
        this.MouseDefault();
        utility.ShowError(ex);
      }
    }

    /// <summary>
    /// The all, parent and clone type options form a third group of options kept exclusive by hand.
    /// </summary>
    private void optTipoTutti_Click(object sender, EventArgs e) {
      optTipoTutti.Checked = true;
      optTipoParent.Checked = false;
      optTipoClone.Checked = false;
      this.MostraGiochi(false, true);
    }

    private void optTipoParent_Click(object sender, EventArgs e) {
      optTipoTutti.Checked = false;
      optTipoParent.Checked = true;
      optTipoClone.Checked = false;
      this.MostraGiochi(false, true);
    }

    private void optTipoClone_Click(object sender, EventArgs e) {
      optTipoTutti.Checked = false;
      optTipoParent.Checked = false;
      optTipoClone.Checked = true;
      this.MostraGiochi(false, true);
    }

    private void cmdNextPage_Click(object sender, EventArgs e) {
      // Adds one to the parsed page number and keeps the result at 1 or more. The text 4 gives 5.
      int pageNum = this.txtPageNumber.Text.ToInt32() + 1;
      if (pageNum <= 1) pageNum = 1;
      this.txtPageNumber.Text = pageNum.ToString();
      MostraGiochi(false, false);
    }

    private void cmdPrevPage_Click(object sender, EventArgs e) {
      // Subtracts one and clamps the result, so the text 1 gives 0, which is raised back to 1.
      int pageNum = this.txtPageNumber.Text.ToInt32() - 1;
      if (pageNum <= 1) pageNum = 1;
      this.txtPageNumber.Text = pageNum.ToString();
      MostraGiochi(false, false);
    }

    private void cmdFirstPage_Click(object sender, EventArgs e) {
      int pageNum = 1;
      this.txtPageNumber.Text = pageNum.ToString();
      MostraGiochi(false, false);
    }

    private void cmdLastPage_Click(object sender, EventArgs e) {
      // Slashes, spaces and dots are stripped from lblTotalPages before parsing, so a label such
      // as "/ 1.234" yields 1234. A result below 1 becomes 1.
      int pageNum = this.lblTotalPages.Text.Replace("/", "").Replace(" ", "").Replace(".", "").ToInt32();
      if (pageNum <= 1) pageNum = 1;
      this.txtPageNumber.Text = pageNum.ToString();
      MostraGiochi(false, false);
    }

    private void txtPageNumber_Leave(object sender, EventArgs e) {
      // Leaving the page box refreshes the list with whatever page number was typed.
      MostraGiochi(false, false);
    }

    /// <summary>
    /// Needs a queue entry with a folder name and an existing inp file; otherwise it returns, or
    /// reports the missing file. The editor gets the form's main, utility, config, data and browser
    /// objects plus the entry, and is disposed once its dialog closes.
    /// </summary>
    private void cmdModificaTempi_Click(object sender, EventArgs e) {
      try {
        UtilityADB.SavedGameData gameData = this.selectedCodaData;
        if (gameData == null || gameData.folder_name == "") return;
        if (gameData.filename_inp == "" || !File.Exists(gameData.filename_inp)) {
          utility.ShowError(config.term("Nessun file inp.timecode trovato", "Missing file inp.timecode"));
          return;
        }
        using (frmTimecodeEdit frm = new frmTimecodeEdit {
          main = this.main,
          utility = this.utility,
          config = this.config,
          data = this.data,
          browser = this.browser,
          gameData = gameData
        }) {
          frm.ShowDialog(this);
        }
      } catch (Exception ex) {
        utility.ShowError(config.term("Ci sono stati problemi durante la modifica del file inp.timecode", "Errors during changing inp.timecode file"), ex, false);
      }
    }

    /// <summary>
    /// Releases the designer components container, only when disposing is true, before the base
    /// Form disposal runs.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
