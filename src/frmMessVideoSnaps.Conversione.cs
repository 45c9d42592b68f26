/*
 * Handles the game and queue selections of the form, test launches of a game in the emulator,
 * conversion of a recorded session into a video, and reservation requests to the site. The
 * conversion copies the session's input and state files into the emulator folders, replays them to
 * get a raw AVI, cuts that AVI with avconv into a gameplay part and an intro part, then joins and
 * encodes them. The reservation methods each build one query on the site's service endpoint,
 * carrying the login token and the user name from cboUserName. The selection properties give the
 * other members null or empty values instead of throwing, and the event handlers check those
 * values first.
 */
using IxviVan;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml;
using static IxviVan.Utility;

namespace IxviVan
{
    using static UtilityADB;

    public partial class frmMessVideoSnaps : Form
    {

        // gioco selezionato
        private lvwGamesData selectedGameData { get { ListViewItem item = selectedGame; return (item != null ? item.Tag as lvwGamesData : null); } }

        // sistema selezionato
        private string selectedSystem
        {
            get
            {
                try
                {
                    // Any failure, including no selection, yields an empty string, which callers
                    // treat as "no system".
                    return (cboSistema.SelectedItem as MessSystemData).name;
                }
                catch
                {
                    return "";
                }

            }
        }
        /// <summary>
        /// Gives the selected system only when the combo item is a MessSystemData with a non-empty
        /// name, and null otherwise. Unlike selectedSystem, which gives an empty string, this
        /// property gives null for every failure. An item of another type makes the direct cast
        /// throw, and the catch turns that into null too.
        /// </summary>
        private MessSystemData selectedSystemData
        {
            get
            {
                try
                {
                    if (cboSistema.SelectedItem != null)
                    {
                        MessSystemData s = (MessSystemData)cboSistema.SelectedItem;
                        // A system with an empty name counts as no selection.
                        if (s != null && s.name != "") return s;
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Read by cmdStatoPrenota_Click once for each selected row, so all rows reserved in one
        /// click share the same entity.
        /// </summary>
        public string selectedEntity
        {
            get
            {
                string entity = "shortplay";
                // The radio button's Tag holds the entity string; if neither option is checked,
                // the default "shortplay" is used.
                if (optGiocoShortplay.Checked)       entity = optGiocoShortplay.Tag.ToString();
                else if (optGiocoFreeplay.Checked)   entity = optGiocoFreeplay.Tag.ToString();
                return entity;
            }
        }

        // coda selezionata
        private ListViewItem selectedCoda
        {
            get
            {
                // Exactly one row must be selected. With none or with several the property gives
                // null, so queue actions always work on a single recorded session.
                if (lvwCoda.SelectedItems == null || lvwCoda.SelectedItems.Count != 1) return null;
                ListViewItem item = lvwCoda.SelectedItems[0];
                // This assumes the Tag is a SavedGameData; any other Tag type makes the cast null
                // and the property access throws.
                if (item.Tag == null || (item.Tag as SavedGameData).game_name == "") return null;
                return item;
            }
        }
        /// <summary>
        /// Uses the same checks as selectedCoda, so a non-null result always has a non-empty
        /// game_name.
        /// </summary>
        private SavedGameData selectedCodaData { get { ListViewItem item = selectedCoda; return (item != null ? item.Tag as SavedGameData : null); } }




        #region "Eventi Generali"
        /// <summary>
        /// Runs the selected game in the emulator for a test. It uses the same rom paths and setup
        /// switches as the replay in ConvertToVideo, but without -playback or -aviwrite. The checks
        /// run in order (game, executable, system), and the first one that fails shows a message
        /// and stops. Errors from the setup lookup or from the launch reach the outer catch and are
        /// shown to the user.
        /// </summary>
        private void cmdProvaGioco_Click(object sender, EventArgs e)
        {
            try
            {
                // scelta gioco
                lvwGamesData lvw_data = selectedGameData;
                if (lvw_data == null || lvw_data.game_list == "" || lvw_data.game_name == "")
                {
                    utility.ShowInfo(config.term("Selezionare un gioco dalla lista", "Select a game from list"));
                    txtGameFilter.Focus();
                    return;
                }

                // controlli
                if (!txtEseguibileMess.Exists())
                {
                    utility.ShowError(config.term("MESS non trovato!", "MESS not found"));
                    return;
                }
                string system=selectedSystem;
                if (system == "")
                {
                    utility.ShowInfo(config.term("Seleziona un sistema da utilizzare", "Please select a system to run"));
                    return;
                }


                // opzioni avanzate
                UtilityADB.GameSetup g_setup = utility.adb.GetGameSetup(config, browser, UtilityADB.GameSetup.GameSetupType.MESS_PLAY, system, lvw_data.entity, lvw_data.game_list, lvw_data.game_name);

                // lancio
                MameEmulator mame = new MameEmulator(txtEseguibileMess.Text);
                // It is filled just before Start, so a failure earlier in the inner try reports an
                // empty command in the wrapped message.
                string command_line = "";
                // Rom search paths are the emulator's own roms folder and its per-list subfolder,
                // then three user-configured rom/list pairs. Each list path gets the software list
                // name appended.
                string command = mame.parameterRomPath(new string[] { mame.folder + @"\roms", mame.folder + @"\roms\"+ lvw_data.game_list, txtPathRoms1.Text, txtPathList1.Text + "\\" + lvw_data.game_list, txtPathRoms2.Text, txtPathList2.Text + "\\" + lvw_data.game_list, txtPathRoms3.Text, txtPathList3.Text + "\\" + lvw_data.game_list })
                    + (g_setup.patch_joy1 && chkPatchJoy1.Checked ? " -joy1 joy" : "") 
                    + " " + txtOpzioniMess.Text
                    + " " + config.mess_videosnaps.mess_play_options + " " + g_setup.mame_extra
                    + (g_setup.read_config ? " -readconfig" : " -noreadconfig")
                    + " " + system + " " + lvw_data.game_name;
                // For example, take system sys1, game game1 from list list1, with patch_joy1 off
                // and read_config false. The command starts with the rom path switch built from
                // the eight folders, including roms\list1 under the emulator folder. It ends with
                // "-noreadconfig sys1 game1".
                utility.log.Add("MESS PLAY: " + txtEseguibileMess.Text + " " + command);
                try
                {
                    using System.Diagnostics.Process process = new System.Diagnostics.Process();
                    // The working directory is the executable's own folder, so the emulator's
                    // relative paths resolve there.
                    process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(txtEseguibileMess.Text);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = txtEseguibileMess.Text;
                    process.StartInfo.Arguments = command;
                    process.StartInfo.RedirectStandardError = true;
                    // The console window stays visible here. The replay in ConvertToVideo hides
                    // it.
                    process.StartInfo.CreateNoWindow = false;
                    command_line = process.StartInfo.FileName + " " + command;
                    process.Start();
                    // torna il messaggio di errore
                    System.Threading.Thread.Sleep(500);
                    // Only stderr is redirected. It is read to the end before WaitForExit, so the
                    // child cannot stall on a full pipe. ReadToEnd returns only when the emulator
                    // closes stderr, so the UI thread stays blocked for the whole session.
                    string log_error = process.StandardError.ReadToEnd().Trim();
                    process.WaitForExit();
                    // Exit code 0 counts as success even if stderr had text. Any other code raises
                    // an exception that carries the stderr text, or the exit code when stderr was
                    // empty.
                    if (process.ExitCode != 0)
                    {
                        if (log_error == "") log_error = "EXIT CODE MESS " + process.ExitCode.ToString();
                        throw new Exception(log_error);
                    }
                }
                catch (Exception tex)
                {
                    // Any start or exit failure is wrapped with the full command line so the user
                    // can reproduce it by hand.
                    throw new Exception(config.term("Errore durante l'avvio del MESS.\nComando: " + command_line + "\nMESSAGGIO: " + tex.Message, "Error loading MESS.\nCommand: " + command_line + "\nMESSAGE: " + tex.Message), tex);
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }
        /// <summary>
        /// Skipped while application_loading is set, so changing the control during startup does
        /// not call MostraGiochi.
        /// </summary>
        private void chkIncludiMess_CheckedChanged(object sender, EventArgs e)
        {
            if (application_loading) return;
            MostraGiochi(false, true);
        }
        private void lnkScheda_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lvwGamesData data = selectedGameData;
            // Needs a row whose data reports ok. The page address is the site's home page plus the
            // software name and list as query values.
            if (data == null || !data.ok) return;
            utility.OpenWebBrowser(config.system.home_page + "/dettaglio_mess.php?software_name=" + data.game_name + "&software_list=" + data.game_list, true);
        }
        private void cboVersioneMess_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard as chkIncludiMess_CheckedChanged, with the same MostraGiochi call.
            if (application_loading) return;
            MostraGiochi(false, true);
        }

        #endregion

        #region "Conversione"
        /// <summary>
        /// Toggles the large preview. A click while the preview is shown hides it; otherwise the
        /// preview fills the form and shows the ingame image.
        /// </summary>
        private void picIngame_Click(object sender, EventArgs e)
        {
            // An empty or "-" game name means no game is loaded, so there is no preview to
            // enlarge.
            if (lblGameName.Text == "" || lblGameName.Text == "-") return;
            if (picAnteprimaLarge.Visible)
            {
                picAnteprimaLarge.Hide();
                return;
            }
            picAnteprimaLarge.Dock = DockStyle.Fill;
            picAnteprimaLarge.Image = picIngame.Image;
            picAnteprimaLarge.Show();

        }
        /// <summary>
        /// Same toggle as picIngame_Click, but it shows the title image.
        /// </summary>
        private void picTitle_Click(object sender, EventArgs e)
        {
            if (lblGameName.Text == "" || lblGameName.Text == "-") return;
            if (picAnteprimaLarge.Visible)
            {
                picAnteprimaLarge.Hide();
                return;
            }
            picAnteprimaLarge.Dock = DockStyle.Fill;
            picAnteprimaLarge.Image = picTitle.Image;
            picAnteprimaLarge.Show();
        }
        private void picAnteprimaLarge_Click(object sender, EventArgs e)
        {
            picAnteprimaLarge.Hide();
        }
        /// <summary>
        /// Converts the selected queue session to MP4 at a location the user picks. The dialog
        /// comes first, so a cancelled or failing dialog returns before any conversion work starts.
        /// ConvertToVideo then builds the video in the working folder and copies it to the chosen
        /// file. A failure is shown as an error and success as an info message.
        /// </summary>
        private void cmdConvertiMP4_Click(object sender, EventArgs e)
        {
            // dati richiesta all'utente
            SavedGameData data = selectedCodaData;
            // A queue item with no folder name has no recorded session to convert.
            if (data == null || data.folder_name == "") return;

            // chiedo il file ove salvare l'mp4
            string output_file_name = "";
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // The default name is the session folder name with .mp4 appended. OverwritePrompt
                // asks before replacing a file, and CheckFileExists off lets the user name a new
                // file.
                saveFileDialog.FileName = data.folder_name + ".mp4";
                saveFileDialog.Filter = config.term("Video MP4|*.mp4|Tutti i file|*.*", "MP4 videos|*.mp4|All files|*.*");
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.CheckFileExists = false;
                if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
                output_file_name = saveFileDialog.FileName;
            }
            catch
            {
                return;
            }

            // conversione del video
            try
            {
                // dati conversione
                VideoConversion conv_data = new VideoConversion(config, data);
                // The output type selects which encode branch ConvertToVideo runs. A non-empty
                // output_file_name makes it copy the result there at the end.
                conv_data.output_type = VideoConversion.OutputType.mp4;
                conv_data.output_file_name = output_file_name;

                ConvertToVideo(conv_data, "mp4");
                utility.ShowInfo(config.term("Conversione terminata correttamente", "Video converted succesfully"));
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        /// <summary>
        /// Turns a recorded session into a video in four stages. It fetches metadata from the site,
        /// and replays the recorded input in the emulator with AVI writing to get a raw AVI, or
        /// reuses one already in the working folder. It then cuts that AVI into a gameplay part and
        /// an intro part with fades, and joins and encodes them into the requested format. It
        /// returns false only for missing game or folder names, returns true on success, and throws
        /// on any failure.
        /// </summary>
        private bool ConvertToVideo(VideoConversion data, string format = "mp4")
        {
            try
            {
                // preparo i dati
                if (data == null || data.game_data.game_name == "" || data.game_data.folder_name == "")
                    return false;

                // The avconv library must be present or downloaded before anything runs; without
                // it the encode commands could not start.
                if (!utility.adb.CheckAndDownloadLibrary(config, this.data.libreria_avconv, browser))
                    throw new Exception(config.term("Impossibile trovare il programma aggiuntivo:", "Additional library not found:") + "\n" + this.data.libreria_avconv.title);

                // From here on the wait cursor and progress label are active, and the success path
                // resets both at the end. Each Application.DoEvents lets the label repaint during
                // the long synchronous work.
                MouseWait();
                lblLogConversione.Text = "";
                lblLogConversione.Show();
                Application.DoEvents();

                // logga
                utility.log.Add("BEGIN CONVERSION - " + data.game_data.folder_name);

                // The parameter named data shadows the form's data field, which is why the library
                // check above goes through this.data. mess_path is the emulator executable's
                // folder; its roms, nvram, cfg, diff, hi, inp and snap subfolders are used below.
                string mess_path = System.IO.Path.GetDirectoryName(txtEseguibileMess.Text);
                string game_name = data.game_data.game_name;
                // The recorded session lives in input_path plus the queue item's folder name. It
                // holds an nvram subfolder, files named after the game, and files named
                // system-game.
                string source_folder = System.IO.Path.Combine(config.mess_videosnaps.input_path, data.game_data.folder_name);


                // carico metadati
                lblLogConversione.Text = config.term("Recupero metadati...", "Loading metadata...");
                Application.DoEvents();

                // All four start empty, so a failed site request still leaves valid strings, and
                // the title falls back further down.
                string metadata_title = "";
                string metadata_artist = "";
                string metadata_genre = "";
                string metadata_comment = "";

                // The recorded version is read from the inp header and sent to the site so the
                // returned metadata can depend on it.
                string version = utility.adb.InpFile_Version(System.IO.Path.Combine(source_folder, data.game_data.system_name + "-" + data.game_data.game_name + ".inp"));

                // Every value is URL-escaped. The gameplay date drops its dashes, so a yyyy-MM-dd
                // value is sent as eight digits in yyyyMMdd form.
                string url = config.url("/service_mess.php?ajax=ixvivan_metadata"
                    + "&login_token=" + EscapeUrlParameter(config.website.login_token)
                    + "&machine=" + EscapeUrlParameter(data.game_data.system_name)
                    + "&software_name=" + EscapeUrlParameter(data.game_data.game_name)
                    + "&software_list=" + EscapeUrlParameter(data.game_data.game_list)
                    + "&author=" + EscapeUrlParameter(cboUserName.Text)
                    + "&version=" + EscapeUrlParameter(version)
                    + "&entity=" + EscapeUrlParameter(data.game_data.entity)
                    + "&date=" + EscapeUrlParameter(data.game_data.date_gameplay.Replace("-", "")));
                // A failed request is not an error here: response.ok being false just leaves the
                // metadata empty and the conversion goes on.
                Request response = utility.adb.request(url, browser, true);
                if (response.ok)
                {
                    metadata_title = response.getString("metadata/title", "");
                    metadata_artist = response.getString("metadata/artist", "");
                    metadata_genre = response.getString("metadata/genre", "");
                    // A newline is added after the fetched comments.
                    metadata_comment = response.getString("metadata/comments", "") + "\n";
                }

                // For example, game1 with no title from the site ends up titled "game1 - No
                // description [TEST]".
                if (metadata_title == "") metadata_title = data.game_data.game_name + " - No description";
                // Every title gets the " [TEST]" suffix, including the fallback title built when
                // the site returns no title.
                metadata_title += " [TEST]";

                // This clears the comments fetched from the site, so the MP4 comment holds only
                // the preview notice.
                metadata_comment = "";
                // The notice takes the application name and its current version from config.
                metadata_comment += "NOTICE: This is a preview video created by " + config.GetApplicationName() + " version " + config.CurrentApplicationVersion;

                // carico parametri .info
                bool patch_joy1_setting = utility.adb.InfoFile_PatchJoy1(System.IO.Path.Combine(source_folder, data.game_data.system_name + "-" + data.game_data.game_name + ".info"));


                // carico opzioni avanzate
                lblLogConversione.Text = config.term("Recupero opzioni di conversione...", "Loading conversions options...");
                // Fetched with the MESS_PLAY type, so the replay uses the same patch_joy1,
                // mame_extra and read_config as a test play. The encode commands also use its
                // video_filter, audio_filter and aspect_ratio. Here patch_joy1 is combined with
                // the session's .info flag read above, not with the chkPatchJoy1 checkbox.
                GameSetup g_setup = utility.adb.GetGameSetup(config, browser, UtilityADB.GameSetup.GameSetupType.MESS_PLAY, data.game_data.system_name, data.game_data.entity, data.game_data.game_list, data.game_data.game_name);


                lblLogConversione.Text = config.term("Generazione file video non compresso...", "Generating raw video file...");
                Application.DoEvents();

                // conversione su file avi raw
                string avi_file_tmp = System.IO.Path.Combine(config.mess_videosnaps.output_path, data.game_data.folder_name + ".raw.avi");
                // The emulator writes the AVI under its snap folder. avi_file_tmp has the same
                // name in the working folder: the fresh AVI is moved there after the replay, and
                // the cuts read it from there.
                string avi_file = System.IO.Path.Combine(mess_path, "snap", data.game_data.folder_name + ".raw.avi");

                // preferole ad una conversone gia fatta
                if (System.IO.File.Exists(avi_file_tmp))
                {
                    string question = config.term("Un file AVI RAW è già presente nella cartella di lavoro.\nPosso riutilizzarlo?", "An AVI RAW file exists in the working folder.\nCan I use this file?");
                    // Any answer but Yes deletes the working copy, so the check below finds no
                    // file and the replay runs again.
                    if (utility.QuestionBox(question) != DialogResult.Yes) DeleteFile(avi_file_tmp, true);
                }

                // cmdline is reused: first for the emulator replay, then for each avconv argument
                // string.
                string cmdline = "";
                // The replay runs only when no raw AVI is present, whether none existed before or
                // the user declined to reuse it.
                if (!System.IO.File.Exists(avi_file_tmp))
                {
                    // inieziamo nvram, cfg, dif, hi, inp, inp.timecode
                    string raw_nvram_file = System.IO.Path.Combine(source_folder, "nvram", data.game_data.game_name + ".nv");
                    // The nvram target goes into a per-system subfolder, while the cfg, dif and hi
                    // targets sit directly in their folders.
                    string conv_nvram_file = System.IO.Path.Combine(mess_path, "nvram", data.game_data.system_name, game_name + ".nv");
                    // Each replay input is deleted from the emulator folder before copying, so a
                    // leftover file from another game is never reused. The six copies are the
                    // nvram, cfg, dif, hi, inp and inp.timecode files.
                    DeleteFile(conv_nvram_file, true); CopyFile(raw_nvram_file, conv_nvram_file, true);

                    string raw_cfg_file = System.IO.Path.Combine(source_folder, game_name + ".cfg");
                    string conv_cfg_file = System.IO.Path.Combine(mess_path, "cfg", game_name + ".cfg");
                    DeleteFile(conv_cfg_file, true); CopyFile(raw_cfg_file, conv_cfg_file, true);

                    // The .dif file is copied into the emulator's diff folder.
                    string raw_diff_file = System.IO.Path.Combine(source_folder, game_name + ".dif");
                    string conv_diff_file = System.IO.Path.Combine(mess_path, "diff", game_name + ".dif");
                    DeleteFile(conv_diff_file, true); CopyFile(raw_diff_file, conv_diff_file, true);

                    string raw_hi_file = System.IO.Path.Combine(source_folder, game_name + ".hi");
                    string conv_hi_file = System.IO.Path.Combine(mess_path, "hi", game_name + ".hi");
                    DeleteFile(conv_hi_file, true); CopyFile(raw_hi_file, conv_hi_file, true);

                    // The inp file and its timecode keep the system-game prefix at both source and
                    // target, matching the name passed to -playback below.
                    string raw_inp_file = System.IO.Path.Combine(source_folder, data.game_data.system_name + "-" + game_name + ".inp");
                    string conv_inp_file = System.IO.Path.Combine(mess_path, "inp", data.game_data.system_name + "-" + game_name + ".inp");
                    DeleteFile(conv_inp_file, true); CopyFile(raw_inp_file, conv_inp_file, true);

                    string raw_timecode_file = System.IO.Path.Combine(source_folder, data.game_data.system_name + "-" + game_name + ".inp.timecode");
                    string conv_timecode_file = System.IO.Path.Combine(mess_path, "inp", data.game_data.system_name + "-" + game_name + ".inp.timecode");
                    DeleteFile(conv_timecode_file, true); CopyFile(raw_timecode_file, conv_timecode_file, true);

                    // da mame console lancio la riproduzione dell'inputfile
                    MameEmulator mame = new MameEmulator(txtEseguibileMess.Text);
                    // Compared with a test play, the options come from mess_convert_options and
                    // txtOpzioniMessConv. The -playback switch names the copied inp file with
                    // parameterExitAfterPlayback appended, and -aviwrite names the raw AVI. For
                    // folder f1, system sys1 and game game1 the tail reads "-playback
                    // sys1-game1.inp ... -aviwrite f1.raw.avi ... sys1 game1".
                    cmdline = mame.parameterRomPath(new string[] { mess_path + @"\roms", mess_path + @"\roms\" + data.game_data.game_list, txtPathRoms1.Text, txtPathList1.Text + "\\" + data.game_data.game_list, txtPathRoms2.Text, txtPathList2.Text + "\\" + data.game_data.game_list, txtPathRoms3.Text, txtPathList3.Text + "\\" + data.game_data.game_list })
                        + (g_setup.patch_joy1 && patch_joy1_setting ? " -joy1 joy" : "") 
                        + " " + txtOpzioniMess.Text
                        + " " + config.mess_videosnaps.mess_convert_options + " " + g_setup.mame_extra
                        + (g_setup.read_config ? " -readconfig" : " -noreadconfig")
                        + " -playback " + data.game_data.system_name + "-" + data.game_data.game_name + ".inp" + mame.parameterExitAfterPlayback()
                        + " -aviwrite " + data.game_data.folder_name + ".raw.avi"
                        + " " + txtOpzioniMessConv.Text 
                        + " " + data.game_data.system_name + " " + data.game_data.game_name;
                    utility.log.Add("MESS RECORD: " + txtEseguibileMess.Text + " " + cmdline);

                    // avvio l'emulatore
                    try
                    {
                        utility.log.Add("AVI-RAW creation command: " + txtEseguibileMess.Text + " " + cmdline);
                        using System.Diagnostics.Process process = new System.Diagnostics.Process();
                        process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(txtEseguibileMess.Text);
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.FileName = txtEseguibileMess.Text;
                        process.StartInfo.Arguments = cmdline;
                        process.StartInfo.RedirectStandardError = true;
                        // The console window is hidden during the replay.
                        process.StartInfo.CreateNoWindow = true;
                        process.Start();
                        // torna il messaggio di errore
                        System.Threading.Thread.Sleep(500);
                        // As in cmdProvaGioco_Click, stderr is drained before WaitForExit. This
                        // blocks the UI thread until the replay ends, and the label keeps showing
                        // the earlier status text.
                        string log_error = process.StandardError.ReadToEnd().Trim();
                        process.WaitForExit();
                        if (process.ExitCode != 0)
                        {
                            if (log_error == "") log_error = "EXIT CODE MESS " + process.ExitCode.ToString();
                            throw new Exception(log_error);
                        }
                    }
                    catch (Exception tex)
                    {
                        throw new Exception(config.term("Errore durante l'avvio del MESS.\nComando: " + txtEseguibileMess.Text + " " + cmdline + "\nMESSAGGIO: " + tex.Message, "Error loading MESS.\nCommand: " + txtEseguibileMess.Text + " " + cmdline + "\nMESSAGE: " + tex.Message), tex);
                    }

                    // verifico che sia stato creato
                    if (!System.IO.File.Exists(avi_file)) throw new Exception("File avi Mess non generato correttamente!");

                    // e lo sposto nella cartella di lavoro
                    DeleteFile(avi_file_tmp, true);
                    // Any older working copy is deleted first. The fresh AVI is then moved, not
                    // copied, so the snap folder does not keep it.
                    MoveFile(avi_file, avi_file_tmp, true);
                }
                // This check covers both paths: a reused working copy or one just moved from the
                // snap folder.
                if (!System.IO.File.Exists(avi_file_tmp)) throw new Exception(config.term("File avi Mess non generato correttamente!", "AVI raw Mess not generated!"));


                // esegue la conversione sul file avi raw
                string ffmpeg_exe = System.IO.Path.Combine(config.system.library_path, @"libav-11.3-win32\bin\avconv.exe");
                // ffmpeg_ini is a base path, not a file: the working folder plus folder_name. Each
                // stage appends its suffix to it: .raw.avi, .raw.part1.avi, .raw.part2.avi, .mp4,
                // .hd.mp4, .avi or .xvid.log.
                string ffmpeg_ini = System.IO.Path.Combine(config.mess_videosnaps.output_path, data.game_data.folder_name);

                // calcolo parametri conversione
                TimeCodeFile.TimeCodeData tag_intro_start = data.timecode_file.TagIntroStart();
                // The four tags come from the session's timecode file. Start tags give the -ss
                // position and the fade-in frame. Stop tags give the -t duration through elapsed,
                // and the frame at which the fade-out ends.
                TimeCodeFile.TimeCodeData tag_intro_stop = data.timecode_file.TagIntroStop();
                TimeCodeFile.TimeCodeData tag_gameplay_start = data.timecode_file.TagGameplayStart();
                TimeCodeFile.TimeCodeData tag_gameplay_stop = data.timecode_file.TagGameplayStop();

                // The commands run in list order, each in its own avconv process, and later
                // commands read files that earlier ones wrote.
                List<string> commands = new List<string>();

                // gameplay   
                cmdline = "-y -i " + EscapeShellParameter(ffmpeg_ini + ".raw.avi", true)
                    + " -ss " + tag_gameplay_start.start + " -t " + tag_gameplay_stop.elapsed
                    + " -c:a copy -c:v rawvideo"
                    + " -vf fade=in:" + tag_gameplay_start.frame_start.ToString("0") + ":30" + ",fade=out:" + (tag_gameplay_stop.frame_start - 20).ToString("0") + ":20"
                    + " " + EscapeShellParameter(ffmpeg_ini + ".raw.part1.avi", true);
                // Fades are counted in frames. With a gameplay start frame_start of 100 and a stop
                // frame_start of 5000, the filter gets fade=in:100:30 and fade=out:4980:20. Audio
                // is copied and video stays rawvideo, so this cut adds no compression before the
                // final encode.
                commands.Add(cmdline);

                // intro
                cmdline = "-y -i " + EscapeShellParameter(ffmpeg_ini + ".raw.avi", true)
                    + " -ss " + tag_intro_start.start + " -t " + tag_intro_stop.elapsed
                    + " -c:a copy -c:v rawvideo"
                    + " -vf fade=in:" + tag_intro_start.frame_start.ToString("0") + ":30" + ",fade=out:" + (tag_intro_stop.frame_start - 5).ToString("0") + ":5"
                    + " " + EscapeShellParameter(ffmpeg_ini + ".raw.part2.avi", true);
                // The intro fades out over only 5 frames: with a stop frame_start of 800 the
                // filter gets fade=out:795:5. It is written to part2, so in the joined video it
                // plays after the gameplay part.
                commands.Add(cmdline);



                // video finale
                string output_file = "";

                // .mp4
                if (data.output_type == VideoConversion.OutputType.mp4)
                {
                    // intro+gameplay
                    output_file = ffmpeg_ini + ".mp4";
                    // The concat protocol reads both raw parts as one input, with the paths joined
                    // by "|" and escaped as one argument; both part files must exist from the two
                    // cutting commands queued earlier in this list.
                    cmdline = "-y -i concat:" + EscapeShellParameter(ffmpeg_ini + ".raw.part1.avi|" + ffmpeg_ini + ".raw.part2.avi", true)
                        + " -c:v libx264"
                        + " -preset veryslow"
                        + " -q 1 -global_quality 1"
                        + " -pix_fmt yuv444p"
                        + (g_setup.video_filter != "" ? " -vf " + g_setup.video_filter : "")
                        + " -strict experimental"
                        + " -c:a libmp3lame"
                        + " -b:a 192k"
                        + (g_setup.audio_filter != "" ? " -af " + g_setup.audio_filter : "")
                        + (g_setup.aspect_ratio != "" ? " -aspect " + g_setup.aspect_ratio : "")
                        + " -r 29.97"
                        + " -metadata title=" + EscapeShellParameter(metadata_title, true)
                        + " -metadata artist=" + EscapeShellParameter(metadata_artist, true)
                        + " -metadata genre=" + EscapeShellParameter(metadata_genre, true)
                        + " -metadata comment=" + EscapeShellParameter(metadata_comment.Replace("\n", "\\n"), true)
                        + " " + EscapeShellParameter(output_file, true);
                    // The video is encoded with x264 at the slowest preset in yuv444p, the audio
                    // as mp3 at 192k, and the output runs at 29.97 fps. The setup's video filter,
                    // audio filter and aspect ratio are added only when non-empty. Newlines in the
                    // comment metadata become the two characters backslash and n.
                    commands.Add(cmdline);
                }

                // .mp4 hd
                if (data.output_type == VideoConversion.OutputType.mp4_hd)
                {
                    // intro+gameplay
                    output_file = ffmpeg_ini + ".hd.mp4";
                    // The HD variant adds a scale filter after any setup filter. The height is
                    // fixed at 1080, and the width is the height times the aspect, rounded down to
                    // a multiple of 4. At aspect 4/3 that is 1080*4/3 = 1440, and 1440/4 = 360
                    // gives a width of 1440. At 16/9 it gives 1920.
                    cmdline = "-y -i concat:" + EscapeShellParameter(ffmpeg_ini + ".raw.part1.avi|" + ffmpeg_ini + ".raw.part2.avi", true)
                        + " -c:v libx264"
                        + " -preset veryslow"
                        + " -q 1 -global_quality 1"
                        + " -pix_fmt yuv444p"
                        + (g_setup.video_filter != "" ? " -vf " + g_setup.video_filter + ",scale=trunc(oh*a/4)*4:1080" : " -vf scale=trunc(oh*a/4)*4:1080")
                        + " -strict experimental"
                        + " -c:a libmp3lame"
                        + " -b:a 192k"
                        + (g_setup.audio_filter != "" ? " -af " + g_setup.audio_filter : "")
                        + (g_setup.aspect_ratio != "" ? " -aspect " + g_setup.aspect_ratio : "")
                        + " -r 29.97"
                        + " -metadata title=" + EscapeShellParameter(metadata_title, true)
                        + " -metadata artist=" + EscapeShellParameter(metadata_artist, true)
                        + " -metadata genre=" + EscapeShellParameter(metadata_genre, true)
                        + " -metadata comment=" + EscapeShellParameter(metadata_comment.Replace("\n", "\\n"), true)
                        + " " + EscapeShellParameter(output_file, true);
                    commands.Add(cmdline);
                }

                // .avi
                if (data.output_type == VideoConversion.OutputType.avi)
                {
                    // intro+gameplay
                    output_file = ffmpeg_ini + ".avi";
                    // AVI is encoded in two xvid passes that share one passlog file; pass 1 must
                    // run before pass 2, which the order of the commands list guarantees.
                    cmdline = "-y -i concat:" + EscapeShellParameter(ffmpeg_ini + ".raw.part1.avi|" + ffmpeg_ini + ".raw.part2.avi", true)
                        + " -c:v libxvid"
                        + " -b:v 1400k -pass 1 -passlogfile " + EscapeShellParameter(ffmpeg_ini + ".xvid.log", true)
                        + (g_setup.video_filter != "" ? " -vf " + g_setup.video_filter : "")
                        + " -strict experimental"
                        + " -c:a libmp3lame"
                        + " -b:a 192k"
                        + (g_setup.audio_filter != "" ? " -af " + g_setup.audio_filter : "")
                        + (g_setup.aspect_ratio != "" ? " -aspect " + g_setup.aspect_ratio : "")
                        + " -r 29.97"
                        + " -metadata title=" + EscapeShellParameter(metadata_title, true)
                        + " -metadata artist=" + EscapeShellParameter(metadata_artist, true)
                        + " -metadata genre=" + EscapeShellParameter(metadata_genre, true)
                        + " -metadata comment=" + EscapeShellParameter(metadata_comment.Replace("\n", "\\n"), true)
                        + " " + EscapeShellParameter(output_file, true);
                    // Pass 1 writes the statistics to the .xvid.log file. Pass 2 writes the same
                    // output file again, which -y allows without a prompt.
                    commands.Add(cmdline);

                    cmdline = "-y -i concat:" + EscapeShellParameter(ffmpeg_ini + ".raw.part1.avi|" + ffmpeg_ini + ".raw.part2.avi", true)
                        + " -c:v libxvid"
                        + " -b:v 1400k -pass 2 -passlogfile " + EscapeShellParameter(ffmpeg_ini + ".xvid.log", true)
                        + (g_setup.video_filter != "" ? " -vf " + g_setup.video_filter : "")
                        + " -strict experimental"
                        + " -c:a libmp3lame"
                        + " -b:a 192k"
                        + (g_setup.audio_filter != "" ? " -af " + g_setup.audio_filter : "")
                        + (g_setup.aspect_ratio != "" ? " -aspect " + g_setup.aspect_ratio : "")
                        + " -r 29.97"
                        + " -metadata title=" + EscapeShellParameter(metadata_title, true)
                        + " -metadata artist=" + EscapeShellParameter(metadata_artist, true)
                        + " -metadata genre=" + EscapeShellParameter(metadata_genre, true)
                        + " -metadata comment=" + EscapeShellParameter(metadata_comment.Replace("\n", "\\n"), true)
                        + " " + EscapeShellParameter(output_file, true);
                    commands.Add(cmdline);
                }

                // lancio la conversione
                foreach (string ffmpeg_cmd in commands)
                {
                    utility.log.Add("Conversion command: " + ffmpeg_exe + " " + ffmpeg_cmd);
                    using System.Diagnostics.Process process = new System.Diagnostics.Process();
                    // The working directory is the avconv bin folder under library_path.
                    process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(ffmpeg_exe);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = ffmpeg_exe;
                    process.StartInfo.Arguments = ffmpeg_cmd;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = true;
                    try
                    {
                        process.Start();
                        System.Threading.Thread.Sleep(500);

                        string log_line = "";
                        // Stderr is read line by line while the UI is pumped, so the progress
                        // label follows the encoder and its output pipe is drained while it runs.
                        do
                        {
                            System.Windows.Forms.Application.DoEvents();
                            // ReadLine blocks until a line arrives or the stream ends, so DoEvents
                            // runs only between lines. The loop stops when HasExited is true after
                            // a read.
                            log_line = process.StandardError.ReadLine();

                            if (log_line != null && log_line != "")
                            {
                                // The label shows only the latest non-empty line, prefixed with
                                // the local time as HH:mm:ss.
                                lblLogConversione.Text = "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + log_line;
                                Application.DoEvents();
                            }
                        } while (!process.HasExited);
                        process.WaitForExit();
                        // A non-zero exit stops the whole sequence. The remaining commands do not
                        // run, and the part files already written stay in the working folder.
                        if (process.ExitCode != 0)
                            throw new Exception("EXIT CODE " + process.ExitCode.ToString());
                    }
                    catch (Exception tex)
                    {
                        throw new Exception(config.term("Errore durante la conversione.\nMESSAGGIO: " + tex.Message, "Error during GAMEPLAY part conversion.\nMESSAGE: " + tex.Message));
                    }
                }

                // copia l'mp4 nella destinazione (se richiesto dopo la conversione)
                if (data.output_file_name != "")
                {
                    // The encoded file stays in the working folder. Any existing file at the
                    // user's target is deleted, then replaced by a copy.
                    DeleteFile(data.output_file_name, true);
                    CopyFile(output_file, data.output_file_name, true);
                }

                MouseDefault();
                lblLogConversione.Text = "";
                lblLogConversione.Hide();
                Application.DoEvents();

                // logga
                utility.log.Add("END CONVERSION - " + data.game_data.folder_name);

                return true;
            }
            catch (Exception ex)
            {
                MouseDefault();
                utility.log.Add("CONVERSION ERROR - " + data.game_data.folder_name, ex);
                // The error is logged and rethrown, so the caller shows it. On this path the
                // progress label is not hidden.
                throw ex;
            }
        }

        #endregion

        #region "Gestione gioco"

        /// <summary>
        /// Reserves every selected row whose data is ok, with one PrenotaGioco site call per row;
        /// rows without ok data are skipped. An exception stops the remaining rows.
        /// </summary>
        private void cmdStatoPrenota_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in lvwGames.SelectedItems)
                {
                    lvwGamesData data = item.Tag as lvwGamesData;
                    if (data == null || !data.ok) continue;
                    PrenotaGioco(data.game_list, data.game_name, selectedEntity);
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
            // The list is reloaded even after an error, so rows reserved before the failure still
            // show their new state.
            MostraGiochi(true, false);
        }
        /// <summary>
        /// Reserves a game on the site for the current user and returns the id the site assigns, or
        /// 0 when nothing was reserved. It first asks ControllaSeVideoPresente for the current
        /// record. A game held elsewhere shows a warning and stops, and a game with a finished
        /// video asks the user before reserving again. The reservation request carries status
        /// prenotato and id 0.
        /// </summary>
        public int PrenotaGioco(string game_list, string game_name, string entity)
        {
            bool gioco_gia_realizzato = false;
            bool frozen = false;
            // An empty entity or one that needs no reservation returns 0, the same value as a
            // failure.
            if (entity == "")
                return 0;

            // controllo se può prenotarlo
            if (!lvwGamesData.RichiedePrenotazione(entity))
                return 0;

            // controllo se non è già stato prenotato
            frmMessVideoSnaps.lvwGamesData single_data = ControllaSeVideoPresente(game_list, game_name, entity);
            // Status values decide the outcome. 9 (suspended) asks to reserve anew, and 4 (queued
            // for publishing) blocks. 2 or 3 block when another author holds them; 1, 8, or 2 or 3
            // held by the current user proceed with no prompt.
            if (single_data != null)
            {
                if (single_data.status == Costanti.VideoSnaps_Stato.STATO_OK)
                {
                    gioco_gia_realizzato = true; // gioco sospeso, fa una prenotazione per poterlo pubblicare
                }
                else
                {
                    if (single_data.status == Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE)
                    {
                        frozen = true; // è in coda per la pubblicazione (identico a video pubblicato)
                    }
                    else
                    {
                        if (single_data.author != cboUserName.Text && (single_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO || single_data.status == Costanti.VideoSnaps_Stato.STATO_IN_CORSO))// prenotazione da parte di un utente diverso
                        {
                            frozen = true;
                        }
                        else if (single_data.status == Costanti.VideoSnaps_Stato.STATO_LIBERO || single_data.status == Costanti.VideoSnaps_Stato.STATO_ERRORE ||
                            (single_data.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO && single_data.author == cboUserName.Text) || // gioco intro pubblicato a nome mio
                            (single_data.status == Costanti.VideoSnaps_Stato.STATO_IN_CORSO && single_data.author == cboUserName.Text))   // gioco UR pubblicato a nome mio
                        {
                            // A status that matches none of the branches also leaves both flags
                            // false, so that reservation proceeds with no prompt as well.
                            gioco_gia_realizzato = false;
                            frozen = false;
                        }
                    }
                }
            }

            // giochi mia prenotazione, un'altra prenotazione, un video congelato o sospeso
            if(frozen)
            {
                // single_data is never null here, because frozen is only set inside the null check
                // above. The date is formatted only when one is recorded.
                string data_partita = "";
                if(single_data.date_gameplay != "") data_partita = Format.Date(single_data.date_gameplay);
                string error = config.term("Il gioco " + game_list + " / " + game_name + " è stato prenotato da " + single_data.author + (data_partita != "" ? " in data " + data_partita : ""),
                    "The game " + game_list + " / " + game_name + " is already reserved by " + single_data.author + (data_partita != "" ? " on date " + data_partita : ""));
                utility.ShowWarning(error);
                return 0; // operazione fallita
            }

            // giochi con la prenotazione sospesa
            if (gioco_gia_realizzato)
            {
                string data_partita = "";
                if (single_data.date_gameplay != "") data_partita = Format.Date(single_data.date_gameplay);
                // The author is named only when it differs from the current user, and the date
                // only when one is recorded.
                string question = config.term("Il gioco " + game_list + " / " + game_name + " ha già un video pubblicato" + (single_data.author != cboUserName.Text ? " da " + single_data.author : "") + (data_partita != "" ? " il " + data_partita : "") + "\nVuoi prenotarlo per fare un altro video?",
                    "The game " + game_list + " / " + game_name + " has been already done" + (single_data.author != cboUserName.Text ? " by " + single_data.author : "") + (data_partita != "" ? " on date " + data_partita : "") + "\nWould you make a better gameplay?");
                // Declining returns 0 without any site request.
                if(utility.QuestionBox(question)!= DialogResult.Yes) return 0;
            }

            // preabilita il gioco
            int videosnaps_id = 0;
            // Administrators reserve under the date picked in dtpToday and everyone else under
            // today's date; both are sent as yyyyMMdd. Here data is the form's field, since this
            // method has no parameter of that name.
            string ajax = config.url("/service_mess.php?ajax=videosnaps_manage"
                + "&login_token=" + EscapeUrlParameter(config.website.login_token)
                + "&status=prenotato"
                + "&id=0"
                + "&software_list=" + EscapeUrlParameter(game_list)
                + "&software_name=" + EscapeUrlParameter(game_name)
                + "&author=" + EscapeUrlParameter(cboUserName.Text)
                + (data.user.is_administrator ? "&date=" + EscapeUrlParameter(dtpToday.Value.ToString("yyyy-MM-dd").Replace("-", "")) : "&date=" + EscapeUrlParameter(System.DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "")))
                + "&entity=" + EscapeUrlParameter(entity));
            Request response = utility.adb.request(ajax, browser, true);
            if (response.ok)
            {
                // Stays 0 when the request fails or the response has no videosnaps_id.
                videosnaps_id = response.getInt32("videosnaps_id", 0);
            }

            // finita operazione
            return videosnaps_id;
        }
        /// <summary>
        /// Queries the site with status verifica and id 0. The id is read from an attribute of the
        /// videosnaps node, and author, date, status and note from its child nodes, each with a
        /// default of empty text or 0 when missing.
        /// </summary>
        public lvwGamesData ControllaSeVideoPresente(string game_list, string game_name, string entity)
        {
            lvwGamesData info=null;

            string url = config.url("/service_mess.php?ajax=videosnaps_manage"
                + "&login_token=" + EscapeUrlParameter(config.website.login_token)
                + "&status=verifica"
                + "&id=0"
                + "&software_name=" + EscapeUrlParameter(game_name)
                + "&software_list=" + EscapeUrlParameter(game_list)
                + "&author=" + EscapeUrlParameter(cboUserName.Text)
                + "&entity=" + EscapeUrlParameter(entity));
            Request response = utility.adb.request(url, browser, true);
            if (response.ok)
            {
                // Returns null when the request fails or the site reports no videosnaps node for
                // this game, which callers treat as not yet reserved.
                XmlNode node = response.getNode("videosnaps");
                if (node != null)
                {
                    info = new lvwGamesData();
                    info.videosnaps_id = response.attrInt32(node, "id", 0);
                    info.author = response.nodeString(node, "author","");
                    info.date_gameplay = response.nodeString(node, "date_gameplay", "");
                    info.status = response.nodeInt32(node, "status", 0);
                    info.note = response.nodeString(node, "note", "");

                }
            }
            return info;
        }
        public bool LiberaGioco(int videosnaps_id, string game_list, string game_name)
        {
            bool ok = false;
            // Frees a reservation by sending status libero with the given id and the game's list
            // and name.
            string ajax = config.url("/service_mess.php?ajax=videosnaps_manage"
                + "&login_token=" + EscapeUrlParameter(config.website.login_token)
                + "&status=libero"
                + "&id=" + videosnaps_id.ToString()
                + "&software_list=" + EscapeUrlParameter(game_list)
                + "&software_name=" + EscapeUrlParameter(game_name)
                + "&author=" + EscapeUrlParameter(cboUserName.Text));
            // Success means only that the request succeeded; the response body is not checked.
            if (utility.adb.request(ajax, browser, true).ok)
            {
                ok = true;
            }            
            return ok;
        }
        public bool AggiungiNotaGioco(int videosnaps_id, string game_list, string game_name, string note)
        {
            bool ok = false;
            // Same request shape as LiberaGioco, but with status note and the note text. Success
            // again means only that the request went through.
            string ajax = config.url("/service_mess.php?ajax=videosnaps_manage"
                + "&login_token=" + EscapeUrlParameter(config.website.login_token)
                + "&status=note"
                + "&id=" + videosnaps_id.ToString()
                + "&software_name=" + EscapeUrlParameter(game_name)
                + "&software_list=" + EscapeUrlParameter(game_list)
                + "&note=" + EscapeUrlParameter(note)
                + "&author=" + EscapeUrlParameter(cboUserName.Text));
            if (utility.adb.request(ajax, browser, true).ok)
            {
                ok = true;
            }
            return ok;
        }
        public bool ErroreGioco(int videosnaps_id, string game_list, string game_name, string note)
        {
            bool ok = false;
            // Identical to AggiungiNotaGioco except for status errore, so the note text is sent
            // along with the error state.
            string ajax = config.url("/service_mess.php?ajax=videosnaps_manage"
                + "&login_token=" + EscapeUrlParameter(config.website.login_token)
                + "&status=errore"
                + "&id=" + videosnaps_id.ToString()
                + "&software_name=" + EscapeUrlParameter(game_name)
                + "&software_list=" + EscapeUrlParameter(game_list)
                + "&note=" + EscapeUrlParameter(note)
                + "&author=" + EscapeUrlParameter(cboUserName.Text));
            if (utility.adb.request(ajax, browser, true).ok)
            {
                ok = true;
            }
            return ok;
        }
        #endregion


    }
}
