/*
 * A Windows Forms MDI child for recording MAME gameplays as input files, keeping them in a local
 * queue, and sending them as zip archives over FTP to a video-snapshot service. Load restores
 * options and filters from config.mame_videosnaps, then builds the game list and the queue.
 * FormClosing writes the same fields back. Recording creates a folder named
 * "game.entity.yyyy-MM-dd" under input_path holding the .inp, timecode, info and MAME state files.
 * CaricaCoda rebuilds the queue by parsing those folder names. InviaPartite notifies the site for
 * reserved games and calls UploadGameplay, which compresses each folder and hands it to UploadFtp.
 * MostraDettaglio enables the reservation-status buttons from the selected game's status, its
 * author and the user's role.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using IxviVan.Extensions;

namespace IxviVan
{
    public partial class frmMameVideoSnaps : Form
    {
        // variabili globali del form

        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        /// <summary>
        /// The shortcut properties around this one all go through this cast of the MDI parent. The
        /// form must therefore be shown as an MDI child of frmMain before any of them is read.
        /// Otherwise main is null and every access throws NullReferenceException.
        /// </summary>
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        /// <summary>
        /// Stays true until Load has restored every filter control. MostraDettaglio and
        /// chkArcadeOnly_CheckedChanged return at once while it is set, so restoring the saved
        /// filters does not trigger detail refreshes or list reloads one by one.
        /// </summary>
        private bool application_loading = true;
        private bool update_in_progress = false;
        private string precGameFilter = "";
        /// <summary>
        /// Column and direction used for sorting the games list. Load restores them from the config
        /// and FormClosing saves them back.
        /// </summary>
        private int lvwGames_sortColumn = 0;
        private bool lvwGames_sortAsc = true;
        /// <summary>
        /// Read by InviaPartite before each gameplay: when true the loop breaks before the next
        /// one, so a gameplay already being sent is finished. cmdCaricaTutto_Click resets it to
        /// false before a bulk send.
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

        public frmMameVideoSnaps()
        {
            InitializeComponent();
        }

        private void frmMameVideoSnaps_Load(object sender, EventArgs e)
        {
            // When the main form holds a private font collection, the title label takes its first
            // family and keeps its own size and style.
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);
            // sotto Mono LoadAsync solleva un'eccezione se l'immagine precedente è ancora in caricamento
            picTitle.WaitOnLoad = true;
            picIngame.WaitOnLoad = true;
            // nascosti qui e non nel designer: Mono non sposta con l'Anchor i controlli nascosti quando la pagina si allarga
            cmdCaricaTuttoStop.Hide();
            lblLogConversione.Hide();

            // OPZIONI
            txtEseguibileMame.Text = config.mame_videosnaps.mame_exe;
            txtPathRoms1.Text = config.mame_videosnaps.mame_user_roms;
            txtPathRoms2.Text = config.mame_videosnaps.mame_user_roms2;
            txtPathRoms3.Text = config.mame_videosnaps.mame_user_roms3;
            txtOpzioniMame.Text = config.mame_videosnaps.mame_user_options;
            txtOpzioniMameConv.Text = config.mame_videosnaps.mame_user_conversion_options;
            chkEliminaTemp.Checked = config.mame_videosnaps.cancella_temporanei;
            chkInviaFreeplay.Checked = config.mame_videosnaps.send_freeplay;

            // UTENTE: solo l'amministratore registra per conto di altri autori e con un'altra data
            lblUserName.Text = config.term("Utente: ", "User: ") + data.user.videosnaps_nickname;
            // Every user starts with their own nickname as author. Only an administrator gets the
            // combo enabled and filled with the known authors, so the AUTHOR line in the info file
            // and the upload name can be someone else only for them.
            cboUserName.Text = data.user.videosnaps_nickname;
            cboUserName.Enabled = data.user.is_administrator;
            if (data.user.is_administrator)
                cboUserName.Items.AddRange(data.videosnaps.videosnaps_authors.ToArray());
            // The date picker is shown only to administrators. cmdRegistraPartita reads its value
            // only for them and uses the current day for everyone else.
            dtpToday.Value = DateTime.Now;
            dtpToday.Visible = data.user.is_administrator;

            // FILTRI
            data.CaricaComboBoxEmulatori(cboVersioneMame, data.emulatori_mame, config.mame_videosnaps.filter_versione);
            txtGameFilter.Text = config.mame_videosnaps.filter_game_filter;
            txtDriverFilter.Text = config.mame_videosnaps.filter_driver;
            chkArcadeOnly.Checked = config.mame_videosnaps.filter_arcade_only;
            chkLocalGamesOnly.Checked = config.mame_videosnaps.filter_local_games_only;
            chkSearchRom.Checked = config.mame_videosnaps.filter_rom_only;
            // Each panel holds a group of radio buttons identified by their Tag. ImpostaOpzione
            // checks the one whose Tag equals the saved string and ignores strings that match no
            // Tag.
            ImpostaOpzione(panel1, config.mame_videosnaps.filter_tipo);
            ImpostaOpzione(panel2, config.mame_videosnaps.filter_step);
            ImpostaOpzione(panel3, config.mame_videosnaps.filter_stato);
            ImpostaOpzione(panel4, config.mame_videosnaps.filter_entity);
            lvwGames_sortColumn = config.mame_videosnaps.sort_column;
            lvwGames_sortAsc = config.mame_videosnaps.sort_asc;

            // The flag is cleared only after all filters are in place, so the game list is built
            // once with the final filters, and the queue is read from disk afterwards.
            application_loading = false;
            MostraGiochi();
            CaricaCoda();
        }

        private void frmMameVideoSnaps_FormClosing(object sender, FormClosingEventArgs e)
        {
            config.mame_videosnaps.mame_exe = txtEseguibileMame.Text;
            config.mame_videosnaps.mame_user_roms = txtPathRoms1.Text;
            config.mame_videosnaps.mame_user_roms2 = txtPathRoms2.Text;
            config.mame_videosnaps.mame_user_roms3 = txtPathRoms3.Text;
            config.mame_videosnaps.mame_user_options = txtOpzioniMame.Text;
            config.mame_videosnaps.mame_user_conversion_options = txtOpzioniMameConv.Text;
            config.mame_videosnaps.cancella_temporanei = chkEliminaTemp.Checked;
            config.mame_videosnaps.send_freeplay = chkInviaFreeplay.Checked;

            var versione = cboVersioneMame.SelectedItem as EmulatorData;
            // A missing or non-emulator selection is stored as id 0.
            config.mame_videosnaps.filter_versione = versione != null ? versione.id_emulatore : 0;
            config.mame_videosnaps.filter_game_filter = txtGameFilter.Text;
            config.mame_videosnaps.filter_driver = txtDriverFilter.Text;
            config.mame_videosnaps.filter_arcade_only = chkArcadeOnly.Checked;
            config.mame_videosnaps.filter_local_games_only = chkLocalGamesOnly.Checked;
            config.mame_videosnaps.filter_rom_only = chkSearchRom.Checked;
            // OpzioneScelta returns the Tag of the checked radio. If none is checked it keeps the
            // value already in the config, so the saved filter does not become empty.
            config.mame_videosnaps.filter_tipo = OpzioneScelta(panel1, config.mame_videosnaps.filter_tipo);
            config.mame_videosnaps.filter_step = OpzioneScelta(panel2, config.mame_videosnaps.filter_step);
            config.mame_videosnaps.filter_stato = OpzioneScelta(panel3, config.mame_videosnaps.filter_stato);
            // The entity comes from selectedEntity rather than from panel4 directly, so it falls
            // back to "shortplay" when no entity radio is checked.
            config.mame_videosnaps.filter_entity = selectedEntity;
            config.mame_videosnaps.sort_column = lvwGames_sortColumn;
            config.mame_videosnaps.sort_asc = lvwGames_sortAsc;
        }

        /// <summary>
        /// Seleziona l'opzione del pannello il cui Tag vale "valore"; un valore sconosciuto lascia
        /// la scelta del designer.
        /// </summary>
        private static void ImpostaOpzione(Panel pannello, string valore)
        {
            // Every RadioButton directly inside the panel must have a non-null Tag, because both
            // the test and the loop call Tag.ToString() on each one.
            var opzioni = pannello.Controls.OfType<RadioButton>().ToList();
            // The existence check runs first so an unknown value leaves the designer's choice
            // intact instead of unchecking every option. With Tags "a", "b" and "c", the value "b"
            // checks only b, while "x" changes nothing.
            if (!opzioni.Exists(x => x.Tag.ToString() == valore))
                return;
            foreach (RadioButton opzione in opzioni)
                opzione.Checked = opzione.Tag.ToString() == valore;
        }

        private static string OpzioneScelta(Panel pannello, string predefinito)
        {
            // Only direct children of the panel are inspected, and the first checked radio in
            // control order wins.
            var scelta = pannello.Controls.OfType<RadioButton>().FirstOrDefault(x => x.Checked);
            return scelta != null ? scelta.Tag.ToString() : predefinito;
        }

        /// <summary>
        /// Carica la coda delle partite registrate: una cartella "gioco.entity.data" per partita
        /// nella cartella input dei videosnaps; le cartelle con altri nomi sono ignorate.
        /// </summary>
        private void CaricaCoda()
        {
            // BeginUpdate/EndUpdate suspend repainting while the whole list is rebuilt from disk.
            lvwCoda.BeginUpdate();
            lvwCoda.Items.Clear();
            // Items.Clear keeps the columns, so the columns are created only on the first call and
            // later calls just refill the rows.
            if (lvwCoda.Columns.Count == 0)
            {
                lvwCoda.FullRowSelect = true;
                lvwCoda.Columns.Add("game", config.term("Gioco", "Game"), 150);
                lvwCoda.Columns.Add("entity", config.term("Tipo", "Type"), 110);
                lvwCoda.Columns.Add("date", config.term("Data", "Date"), 110);
                lvwCoda.Columns.Add("length", config.term("Durata", "Length"), 110);
            }
            // Lists the direct subfolders of input_path, sorted by name. The folder must exist,
            // because Directory.GetDirectories throws otherwise and nothing here catches it.
            foreach (string folder_name in Directory.GetDirectories(config.mame_videosnaps.input_path).Select(x => Path.GetFileName(x)).OrderBy(x => x))
            {
                string[] parti = folder_name.Split('.');
                // Only names with exactly three non-empty dot-separated parts are accepted.
                // "abc.shortplay.X" is kept, "abc.shortplay" (two parts) and "abc..X" (an empty
                // part) are skipped, and a game name containing a dot gives four parts and is
                // skipped too.
                if (parti.Length != 3 || parti.Contains(""))
                    continue;

                // The three parts become game name, entity and gameplay date. This is the reverse
                // of the name cmdRegistraPartita builds.
                var partita = new UtilityADB.SavedGameData() { folder_name = folder_name, game_name = parti[0], entity = parti[1], date_gameplay = parti[2] };
                // The conversion object is used here only to locate the gameplay folder, its info
                // file and its timecode data.
                var conversione = new UtilityADB.VideoConversion(config, partita);
                partita.filename_inp = Path.Combine(conversione.full_folder_name, partita.game_name + ".inp");
                // The reservation id stored in the info file at recording time. InviaPartite
                // notifies the site only when it is greater than 0.
                partita.videosnaps_id = utility.adb.InfoFile_VideosnapsId(conversione.file_gameinfo);
                // The length is computed only from a valid timecode file: the elapsed time on the
                // INTRO stop tag plus the one on the GAMEPLAY stop tag. For example, 20000 ms plus
                // 30000 ms shows as 50 seconds. Without valid data the field keeps its initial
                // value.
                if (conversione.timecode_file.DataIsValid())
                    partita.durata_millisecondi = conversione.timecode_file.TagIntroStop().msec_elapsed + conversione.timecode_file.TagGameplayStop().msec_elapsed;

                // The Tag carries the SavedGameData back to selectedCoda and to the bulk delete
                // and send handlers.
                var item = new ListViewItem(partita.game_name) { Tag = partita };
                item.SubItems.Add(partita.entity);
                item.SubItems.Add(partita.date_gameplay);
                item.SubItems.Add(new UtilityADB.TimeCodeFile.TimeValues(partita.durata_millisecondi).ToString());
                lvwCoda.Items.Add(item);
            }
            lvwCoda.EndUpdate();

            // The bulk buttons follow the row count, so an empty queue disables both.
            cmdEliminaTutto.Enabled = lvwCoda.Items.Count > 0;
            cmdCaricaTutto.Enabled = lvwCoda.Items.Count > 0;
            // Clearing the rows drops the selection without raising the event reliably, so the
            // handler is called directly to disable the single-item buttons.
            lvwCoda_SelectedIndexChanged(null, null);
        }

        private void lvwCoda_SelectedIndexChanged(object sender, EventArgs e)
        {
            // selectedCoda is null unless exactly one row with a non-empty game name is selected.
            // The delete, send, convert and timing buttons share this one condition.
            bool scelto = selectedCoda != null;
            cmdElimina.Enabled = scelto;
            cmdCarica.Enabled = scelto;
            cmdConvertiMP4.Enabled = scelto;
            cmdConvertiAVI.Enabled = scelto;
            cmdModificaTempi.Enabled = scelto;
        }

        //-----------------------------------------------------------------------
        // AVVIO MAME PER REGISTRAZIONE GIOCO (gemello di frmMessVideoSnaps.makeVideoSnapshot)
        //-----------------------------------------------------------------------

        private void cmdRegistraPartita_Click(object sender, EventArgs e)
        {
            // selectedGameData returns data only when exactly one game row is selected and its
            // data is marked ok.
            lvwGamesData game_data = selectedGameData;
            if (game_data == null)
            {
                utility.ShowInfo(config.term("Selezionare un gioco dalla lista", "Select a game from list"));
                txtGameFilter.Focus();
                return;
            }
            if (!txtEseguibileMame.Exists())
            {
                utility.ShowError(config.term("Mame non trovato!", "Mame not found"));
                return;
            }

            // MAME's own directory is the working directory for the process and the base for the
            // nvram, cfg, diff, hi, inp and roms folders used below.
            string mame_path = Path.GetDirectoryName(txtEseguibileMame.Text);
            string game_name = game_data.game_name;
            // solo l'amministratore può registrare con una data diversa da oggi
            string gameplay_date = (data.user.is_administrator ? dtpToday.Value : DateTime.Now).ToString("yyyy-MM-dd");
            int id_videosnaps = 0;
            // Games that require a reservation are booked on the site before recording. A returned
            // id of 0 is treated as failure, and nothing is created on disk in that case.
            if (game_data.richiede_prenotazione)
            {
                id_videosnaps = PrenotaGioco(game_name, game_data.entity);
                if (id_videosnaps == 0)
                {
                    utility.ShowError(config.term("Prenotazione gioco fallita.", "Reservation failed"));
                    return;
                }
            }

            // One folder per game, entity and day. Recording the same game and entity again on the
            // same day reuses this name.
            string folder_name = game_name + "." + game_data.entity + "." + gameplay_date;
            string input_folder = Path.Combine(config.mame_videosnaps.input_path, folder_name);
            string cmd = "";
            try
            {
                // The per-game setup supplies the joystick patch flag, extra MAME arguments,
                // whether MAME reads its config, and the patch value written to the info file.
                UtilityADB.GameSetup cfg = utility.adb.GetGameSetup(config, browser, UtilityADB.GameSetup.GameSetupType.MAME_PLAY, game_name, game_data.entity);
                // The joystick patch is applied only when the game setup allows it and the user
                // has also ticked the checkbox. The same flag goes into the info file.
                bool patch_joy1 = cfg.patch_joy1 && chkPatchJoy1.Checked;

                // CARTELLA DELLA PARTITA con NVRAM, CONFIG, DIFF e HISCORE attuali del MAME
                Utility.DeleteDirectory(input_folder, true);
                Utility.CreateDirectory(input_folder);
                Utility.DeleteFiles(config.mame_videosnaps.output_path, folder_name + ".*", true);
                // Copies the nvram folder and the cfg, dif and hi files MAME holds for this game
                // at recording time into the gameplay folder, so they are stored alongside the
                // .inp they belong to.
                if (Directory.Exists(Path.Combine(mame_path, "nvram", game_name)))
                    Utility.CopyDirectory(Path.Combine(mame_path, "nvram", game_name), Path.Combine(input_folder, "nvram"), true);
                CopyFileIfExists(Path.Combine(mame_path, "cfg", game_name + ".cfg"), Path.Combine(input_folder, game_name + ".cfg"));
                CopyFileIfExists(Path.Combine(mame_path, "diff", game_name + ".dif"), Path.Combine(input_folder, game_name + ".dif"));
                CopyFileIfExists(Path.Combine(mame_path, "hi", game_name + ".hi"), Path.Combine(input_folder, game_name + ".hi"));

                // AVVIA MAME
                var emulator = new MameEmulator(txtEseguibileMame.Text);
                // Argument order: rom paths, optional joystick patch, user options, record options
                // from config, game extras, read/noread config, the quoted .inp name for -record,
                // the timecode switch, and the game name last.
                string opzioni = emulator.parameterRomPath(Path.Combine(mame_path, "roms"), txtPathRoms1.Text, txtPathRoms2.Text, txtPathRoms3.Text)
                    + (patch_joy1 ? " -joy1 joy" : "")
                    + " " + txtOpzioniMame.Text + " " + config.mame_videosnaps.mame_record_options + " " + cfg.mame_extra
                    + (cfg.read_config ? " -readconfig" : " -noreadconfig")
                    + " -record " + Utility.EscapeShellParameter(game_name + ".inp", true)
                    + emulator.parameterRecordTimecode() + " " + game_name;
                // The full command is kept for the log and for the error message if MAME fails.
                cmd = txtEseguibileMame.Text + " " + opzioni;
                utility.log.Add("MAME RECORD: " + cmd);

                Process process = new Process();
                process.StartInfo.WorkingDirectory = mame_path;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = txtEseguibileMame.Text;
                process.StartInfo.Arguments = opzioni;
                process.StartInfo.RedirectStandardError = true;
                process.Start();
                // Standard error is read to the end before WaitForExit, so a full stderr pipe
                // cannot block MAME. The form stays blocked until MAME exits.
                string errors = process.StandardError.ReadToEnd().Trim();
                process.WaitForExit();
                // A non-zero exit code aborts with MAME's stderr text, or with the exit code when
                // stderr is empty. The catch below then removes the gameplay folder.
                if (process.ExitCode != 0)
                {
                    throw new Exception(config.term("Errore durante l'avvio del MAME.\nComando: " + cmd + "\nMESSAGGIO: ", "Error loading MAME.\nCommand: " + cmd + "\nMESSAGE: ")
                        + (errors != "" ? errors : "EXIT CODE MAME " + process.ExitCode));
                }

                // RECUPERO INP e INP.TIMECODE scritti dal MAME nella sua cartella inp
                string inp_sorg_filename = Path.Combine(mame_path, "inp", game_name + ".inp");
                if (!File.Exists(inp_sorg_filename))
                    throw new Exception(config.term("Partita non salvata, file INP non trovato", "Gameplay not recorded, file INP not found"));
                Utility.CopyFile(inp_sorg_filename, Path.Combine(input_folder, game_name + ".inp"), true);

                string timecode_filename = Path.Combine(input_folder, game_name + ".inp.timecode");
                // The timecode file is mandatory only for games that require it, and only those
                // games have their durations validated by ControllaTimecode.
                if (game_data.richiede_timecode && !File.Exists(inp_sorg_filename + ".timecode"))
                    throw new Exception(config.term("Partita non salvata, file INP.TIMECODE non trovato", "Gameplay not recorded, file INP.TIMECODE not found"));
                Utility.CopyFile(inp_sorg_filename + ".timecode", timecode_filename, true);
                // ControllaTimecode throws on invalid or too-short timings, which sends control to
                // the catch that deletes the folder. Its warnings do not throw, so the gameplay is
                // kept.
                if (game_data.richiede_timecode)
                    ControllaTimecode(timecode_filename);

                // INFO FILE
                using (StreamWriter file = new StreamWriter(Path.Combine(input_folder, game_name + ".info"), false, Encoding.UTF8))
                {
                    file.WriteLine("GENERATOR=" + config.GetApplicationName() + " " + config.CurrentApplicationVersion);
                    file.WriteLine("AUTHOR=" + cboUserName.Text);
                    file.WriteLine("MAME_OPTIONS=" + txtOpzioniMame.Text);
                    file.WriteLine("GAMEPLAY_DATE=" + gameplay_date);
                    file.WriteLine("VIDEOSNAPS=" + id_videosnaps.ToString());
                    file.WriteLine("PARENT=" + game_data.cloneof);
                    file.WriteLine("PATCH=" + cfg.patch);
                    file.WriteLine("PATCH_JOY1=" + (patch_joy1 ? "1" : "0"));
                }
            }
            catch (Exception ex)
            {
                // una partita incompleta non deve restare in coda
                Utility.DeleteDirectory(input_folder, true);
                utility.ShowError(ex);
            }
            // The queue and the game list are refreshed after both success and failure, so a
            // deleted folder also disappears from the queue.
            CaricaCoda();
            MostraGiochi(true, false);
        }

        /// <summary>
        /// Controlla i tempi di una partita: servono i 4 tag INTRO/GAMEPLAY START/STOP, almeno 4
        /// secondi di INTRO e 4 di GAMEPLAY e 8 in tutto (eccezione); parti troppo lunghe danno
        /// solo un avviso.
        /// </summary>
        private void ControllaTimecode(string timecode_filename)
        {
            // Validates the timecode file a recording just produced. Failures throw with a
            // localized message, and the caller turns them into a discarded recording.
            var timecode = new UtilityADB.TimeCodeFile(timecode_filename);
            if (!timecode.DataIsValid())
            {
                throw new Exception(config.term(
                    "Partita non valida, mancano i 4 tag INTRO/GAMEPLAY START/STOP.\n\n\n" +
                    "NOTA: In genere si ottiene questo errore quando si è premuto meno di 4 volte il tasto F12",
                    "Invalid gameplay, not all tags INTRO/GAMEPLAY START/STOP found.\n\n\n" +
                    "NOTICE: Solve this error by press at least 4 times the F12 keys during game"));
            }

            // durate in millesimi di secondo, dalle righe di STOP
            long intro = timecode.data.Where(x => x.video_part == "INTRO_STOP").Sum(x => x.msec_elapsed);
            long gameplay = timecode.data.Where(x => x.video_part == "GAMEPLAY_STOP").Sum(x => x.msec_elapsed);
            // The checks run in order: total first, then intro, then gameplay, and the first
            // failure wins. Intro 3000 ms plus gameplay 4000 ms gives 7000 ms, so the total
            // message appears. Intro 3000 ms plus gameplay 6000 ms passes the total check and
            // fails on the intro.
            if (intro + gameplay < 8 * 1000)
                throw new Exception(config.term(
                    "Partita non valida, la durata totale fra INTRO e GAMEPLAY deve essere di almeno 8 secondi",
                    "Invalid gameplay, the total length of INTRO and GAMEPLAY must be at least 8 seconds"));
            if (intro < 4 * 1000)
                throw new Exception(config.term(
                    "Partita non valida, la durata dell'INTRO deve essere di almeno 4 secondi",
                    "Invalid gameplay, the length of INTRO must be at least 4 seconds"));
            if (gameplay < 4 * 1000)
                throw new Exception(config.term(
                    "Partita non valida, la durata del GAMEPLAY deve essere di almeno 4 secondi",
                    "Invalid gameplay, the length of GAMEPLAY must be at least 4 seconds"));

            // At most one warning is shown, and the intro check takes precedence. Intro 100 s with
            // gameplay 70 s warns only about the intro. Intro 70 s with gameplay 55 s passes both
            // single checks, but 125 s in total triggers the last warning.
            if (intro > 90 * 1000)
            {
                utility.ShowWarning(config.term(
                    "ATTENZIONE: La durata della parte di INTRO è superiore al minuto e mezzo.\n" +
                    "Normalmente meglio stare sui 30-60 secondi ma in casi particolari " +
                    "(per es. se in questo gioco è più lunga) si può anche andare oltre." +
                    "\n\nNOTA: Questo è un avviso che puoi ignorare, la partita è stata comunque registrata",
                    "WARNING: the length of INTRO is over 90 seconds." +
                    "\nBest range is about 30-60 seconds, but in some situation this is correct (for example if this game has a beautiful intro)" +
                    "\nNOTICE: This is a warning can be ignored, the game is correctly recorded"));
            }
            else if (gameplay > 60 * 1000)
            {
                utility.ShowWarning(config.term(
                    "ATTENZIONE: La durata della parte di GAMEPLAY è superiore al minuto.\n" +
                    "Normalmente meglio stare sui 30 secondi ma in casi particolari si può anche andare oltre." +
                    "\n\nNOTA: Questo è un avviso che puoi ignorare, la partita è stata comunque registrata",
                    "WARNING: the length of GAMEPLAY is over 60 seconds." +
                    "\nBest range is about 30 seconds, but in some situation this is correct (for example if this game has a beautiful gameplay)" +
                    "\nNOTICE: This is a warning can be ignored, the game is correctly recorded"));
            }
            else if (intro + gameplay > 120 * 1000)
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

        //-----------------------------------------------------------------------
        // CODA LAVORI
        //-----------------------------------------------------------------------

        private void cmdElimina_Click(object sender, EventArgs e)
        {
            // Deletes the selected gameplay only after the user answers Yes.
            UtilityADB.SavedGameData x = selectedCodaData;
            if (x == null)
                return;
            if (utility.QuestionBox(config.term("Confermi la cancellazione di " + x.game_name + "?", "Confirm " + x.game_name + " deletion?")) != DialogResult.Yes)
                return;
            EliminaPartite(new List<UtilityADB.SavedGameData>() { x });
        }

        private void cmdEliminaTutto_Click(object sender, EventArgs e)
        {
            if (lvwCoda.Items.Count == 0)
                return;
            if (utility.QuestionBox(config.term("Confermi la CANCELLAZIONE DI TUTTE le partite in coda?", "Confirm ALL GAMEPLAYS deletion?")) != DialogResult.Yes)
                return;
            // Collects the SavedGameData of every row in the queue, not only the selected ones.
            EliminaPartite(lvwCoda.Items.Cast<ListViewItem>().Select(x => (UtilityADB.SavedGameData)x.Tag).ToList());
        }

        /// <summary>
        /// Elimina la cartella di ogni partita e i file di output con lo stesso nome.
        /// </summary>
        private void EliminaPartite(List<UtilityADB.SavedGameData> partite)
        {
            try
            {
                // For each gameplay, deletes its folder under input_path and any output file named
                // "folder_name.*". The first failure stops the loop, and gameplays already
                // processed stay deleted.
                foreach (UtilityADB.SavedGameData x in partite)
                {
                    Utility.DeleteDirectory(Path.Combine(config.mame_videosnaps.input_path, x.folder_name), true);
                    Utility.DeleteFiles(config.mame_videosnaps.output_path, x.folder_name + ".*", true);
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante la cancellazione dei file.", "Error on deleting files."), ex);
            }
            // The queue is reloaded from disk even after an error, so it shows what was actually
            // removed.
            CaricaCoda();
            MostraGiochi(true, false);
        }

        private void cmdCaricaCoda_Click(object sender, EventArgs e)
        {
            CaricaCoda();
        }

        private void cmdCarica_Click(object sender, EventArgs e)
        {
            UtilityADB.SavedGameData x = selectedCodaData;
            if (x != null)
                InviaPartite(new List<UtilityADB.SavedGameData>() { x });
        }

        /// <summary>
        /// Invia tutta la coda (le partite freeplay solo se richiesto); il pulsante di stop ferma
        /// l'invio dopo la partita in corso.
        /// </summary>
        private void cmdCaricaTutto_Click(object sender, EventArgs e)
        {
            // Freeplay gameplays are sent in a bulk send only when the matching checkbox is
            // ticked. If nothing remains, the method returns without touching the buttons.
            var partite = lvwCoda.Items.Cast<ListViewItem>().Select(x => (UtilityADB.SavedGameData)x.Tag)
                .Where(x => x.entity != "freeplay" || chkInviaFreeplay.Checked).ToList();
            if (partite.Count == 0)
                return;
            upload_stop = false;
            cmdCaricaTutto.Enabled = false;
            cmdCaricaTuttoStop.Enabled = true;
            cmdCaricaTuttoStop.Show();
            // InviaPartite runs on the UI thread. The form handles clicks, including the stop
            // button, only where UploadGameplay calls Application.DoEvents.
            InviaPartite(partite);
            // cmdCaricaTutto is not re-enabled here: CaricaCoda, called at the end of
            // InviaPartite, sets it again from the row count.
            cmdCaricaTuttoStop.Hide();
        }

        /// <summary>
        /// Per ogni partita: segna sul sito il gioco prenotato come da convertire, comprime la
        /// cartella e la invia; alla fine avvisa il sito dei giochi inviati.
        /// </summary>
        private void InviaPartite(List<UtilityADB.SavedGameData> partite)
        {
            // Sends gameplays one at a time and collects the names of those fully uploaded. A
            // failure stops the loop, and whatever was sent before it still counts.
            MouseWait();
            var str_inviate = new List<string>();
            try
            {
                foreach (UtilityADB.SavedGameData x in partite)
                {
                    if (upload_stop)
                        break;
                    string input_path = Path.Combine(config.mame_videosnaps.input_path, x.folder_name);
                    // Only reserved gameplays update the site, setting the status to
                    // "da_convertire" before the upload. The date is sent without dashes, so
                    // yyyy-MM-dd becomes yyyyMMdd, and every value is URL-escaped.
                    if (x.videosnaps_id > 0)
                    {
                        string version_played = utility.adb.InpFile_Version(Path.Combine(input_path, x.game_name + ".inp"));
                        utility.adb.request(config.url("/service_mame.php?ajax=videosnaps_manage" +
                                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                                "&status=da_convertire" +
                                                "&id=" + x.videosnaps_id.ToString() +
                                                "&version=" + Utility.EscapeUrlParameter(version_played) +
                                                "&author=" + Utility.EscapeUrlParameter(cboUserName.Text) +
                                                "&date=" + Utility.EscapeUrlParameter(x.date_gameplay.Replace("-", "")) +
                                                "&entity=" + Utility.EscapeUrlParameter(x.entity) +
                                                "&game_name=" + Utility.EscapeUrlParameter(x.game_name) +
                                                "&nome_file=" + Utility.EscapeUrlParameter(x.folder_name)), browser, false);
                    }
                    UploadGameplay(x.game_name, x.folder_name);
                    // A name is added only after UploadGameplay returns without throwing.
                    str_inviate.Add(x.game_name);
                }
            }
            catch (Exception ex)
            {
                MouseDefault();
                utility.ShowError(config.term("Errore durante l'invio dei file.\n" + ex.Message, "Upload file failed.\n\n" + ex.Message));
            }
            lblCaricaTutto.Text = "";
            // The site is notified with the list of sent games even when the list is empty or the
            // loop ended on an error.
            sendMailUpload(cboUserName.Text, str_inviate);
            CaricaCoda();
            MostraGiochi(true, false);
            MouseDefault();
            // The final message depends on the count: an error for none, a singular message for
            // one, and the number for more.
            if (str_inviate.Count == 0)
                utility.ShowError(config.term("Nessuna partita inviata!", "No gameplay sent!"));
            else if (str_inviate.Count == 1)
                utility.ShowInfo(config.term("1 partita inviata", "1 gameplay sent"));
            else
                utility.ShowInfo(str_inviate.Count.ToString() + config.term(" partite inviate", " gameplays sent"));
        }

        /// <summary>
        /// Comprime la cartella della partita con 7-Zip e la invia al server di upload; poi la
        /// elimina o la sposta nella cartella upload.
        /// </summary>
        private void UploadGameplay(string game_name, string folder_name)
        {
            // The archiver path comes from the system settings and must point to an existing file
            // before anything is compressed.
            if (!File.Exists(config.system.zip_compression_program))
            {
                throw new Exception(config.term(
                    "Programma di compressione non trovato!\n" + config.system.zip_compression_program,
                    "Compression program not found!\n" + config.system.zip_compression_program));
            }

            string input_path = Path.Combine(config.mame_videosnaps.input_path, folder_name);
            string tmp_filename = Path.Combine(config.system.temp_path, folder_name + ".zip");

            // COMPRESSIONE
            Utility.DeleteFile(tmp_filename, true);
            // 7-Zip switches: "a" adds files, -r recurses into subfolders, -tzip selects zip
            // format, -y answers yes to prompts, and -mx9 uses maximum compression. Everything
            // under the gameplay folder goes into the temp archive.
            string options = "a -r -tzip -y -mx9 " + Utility.EscapeShellParameter(tmp_filename, true) + " " + Utility.EscapeShellParameter(Path.Combine(input_path, "*"), true);
            utility.log.Add("Compressione partita: " + config.system.zip_compression_program + " " + options);
            Process process = new Process();
            process.StartInfo.WorkingDirectory = input_path;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.FileName = config.system.zip_compression_program;
            process.StartInfo.Arguments = options;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            string errors = process.StandardError.ReadToEnd().Trim();
            process.WaitForExit();
            // Any text on stderr counts as a failure, even when the exit code is 0.
            if (process.ExitCode != 0 || errors != "")
                throw new Exception(config.term("Compressione file fallita!\n\nOUTPUT: ", "File compression failed!\n\nOUTPUT: ") + errors);

            // CARICAMENTO: "[utente data] cartella.zip"
            string username = data.user.has_videosnaps ? Utility.GetSafeFilename(cboUserName.Text).Replace('.', '_').Replace('[', '_').Replace(']', '_') : "anonymous";
            // Remote name pattern: "[user yyyy-MM-dd HH.mm.ss] folder.zip". The time uses dots
            // instead of colons.
            string remote_filename = "[" + username + " " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + "] " + folder_name + ".zip";
            // The size is shown divided by 1024 with integer division, so 2048 shows as 2KB.
            lblCaricaTutto.Text = game_name + "\n(" + (Utility.GetFileSize(tmp_filename) / 1024).ToFormattedString() + "KB)";
            // Lets the label repaint and pending input run before the blocking FTP transfer.
            Application.DoEvents();
            UploadFtp(tmp_filename, remote_filename);

            // ELIMINA / SPOSTA
            if (chkEliminaTemp.Checked)
            {
                Utility.DeleteDirectory(input_path, true);
                Utility.DeleteFile(tmp_filename, true);
            }
            else
            {
                Utility.MoveDirectory(input_path, Path.Combine(config.mame_videosnaps.upload_path, folder_name), true);
                Utility.MoveFile(tmp_filename, Path.Combine(config.mame_videosnaps.upload_path, folder_name + ".zip"), true);
            }
            // Output files produced from this gameplay are removed whether the folder was deleted
            // or moved.
            Utility.DeleteFiles(config.mame_videosnaps.output_path, folder_name + ".*", true);
        }

        private void UploadFtp(string local_full_filename, string remote_filename)
        {
            // The target URL is the configured FTP base with the remote file name appended.
            var request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(config.system.upload_ftp + remote_filename);
            request.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new System.Net.NetworkCredential("<FTP_USERNAME>", "<FTP_PASSWORD>");
            // Both timeouts are 900000 ms, which is 15 minutes for the connection and for each
            // read or write on large archives.
            request.Timeout = 900000;
            request.ReadWriteTimeout = 900000;
            request.KeepAlive = false;
            try
            {
                // The file is streamed in 64 KB blocks. Closing the request stream ends the
                // upload, and GetResponse returns once the server has answered the transfer.
                using (Stream outstream = request.GetRequestStream())
                using (FileStream instream = File.OpenRead(local_full_filename))
                    instream.CopyTo(outstream, 64 * 1024);
                request.GetResponse().Close();
            }
            catch (Exception ex)
            {
                // Any FTP or file error is re-thrown with a localized message, and the gameplay's
                // folder is left in place.
                throw new Exception(config.term("Caricamento file non riuscito.\n\n" + ex.Message, "Upload file failed.\n\n" + ex.Message));
            }
        }

        //-----------------------------------------------------------------------
        // DOWNLOAD VIDEO E COLLEGAMENTI
        //-----------------------------------------------------------------------

        /// <summary>
        /// Scarica il video pubblicato del tipo scelto nel menu (Tag: mp4, mp4_hd, avi, mp3 e le
        /// versioni multi schermo "_ms") nel file indicato dall'utente.
        /// </summary>
        private void mnuVideoDownload_Click(object sender, EventArgs e)
        {
            lvwGamesData d = selectedGameData;
            if (d != null)
                utility.adb.DownloadVideo(config, browser, this, d.video_mp4, d.game_name, ((ToolStripMenuItem)sender).Tag.ToString());
        }

        private void lnkGoogleDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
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

        private ListViewItem selectedGame
        {
            get
            {
                // Only a single selection counts. Rows without data, or whose data is not marked
                // ok, are treated as no selection.
                if (lvwGames.SelectedItems == null || lvwGames.SelectedItems.Count != 1)
                    return null;

                ListViewItem item = lvwGames.SelectedItems[0];
                if (item.Tag == null || !(item.Tag as lvwGamesData).ok)
                    return null;
                return item;
            }
        }

        private lvwGamesData selectedGameData
        {
            get
            {
                var s = selectedGame;
                if (s == null)
                    return null;

                return s.Tag as lvwGamesData;
            }
        }

        public string selectedEntity
        {
            get
            {
                // Falls back to "shortplay" when no entity radio is checked. Otherwise it returns
                // the Tag of the first checked radio in the order listed below.
                string s = "shortplay";
                if (optGiocoShortplay.Checked)
                    s = optGiocoShortplay.Tag.ToString();
                else if (optGiocoShortplayMS.Checked)
                    s = optGiocoShortplayMS.Tag.ToString();
                else if (optGiocoFreeplay.Checked)
                    s = optGiocoFreeplay.Tag.ToString();
                else if (optGiocoBacheca.Checked)
                    s = optGiocoBacheca.Tag.ToString();

                return s;
            }
        }

        private void MostraDettaglio()
        {
            // Skipped while Load restores the filters, so no detail or image requests run before
            // the list is ready.
            if (application_loading)
                return;

            try
            {
                // Everything is disabled and cleared first, and each branch below enables only
                // what applies to the current selection.
                lblNotaGioco.Hide();
                cmdProvaGioco.Enabled = false;
                cmdRegistraPartita.Enabled = false;
                cmdStatoPrenota.Enabled = false;
                cmdStatoLibero.Enabled = false;
                cmdStatoNota.Enabled = false;
                cmdStatoErrore.Enabled = false;
                cmdStatoFinito.Enabled = false;
                cmdStatoFinito.Hide();
                lnkScheda.Enabled = false;
                lnkVideoPlay.Enabled = false;
                lnkVideoDownload.Enabled = false;
                mnuVideoDownload.Enabled = false;
                picTitle.Image = null;
                picTitle.Cursor = Cursors.Default;
                picIngame.Image = null;
                picIngame.Cursor = Cursors.Default;

                // With several rows selected, only reserve and free can act on all of them.
                // Administrators also get the finished button. Zero rows leaves all buttons
                // disabled.
                if (lvwGames.SelectedItems.Count != 1)
                {
                    if (lvwGames.SelectedItems.Count > 1)
                    {
                        cmdStatoPrenota.Enabled = true;
                        cmdStatoLibero.Enabled = true;

                        if (data.user.is_administrator)
                        {
                            cmdStatoFinito.Enabled = true;
                            cmdStatoFinito.Show();
                        }
                    }

                    lblGameName.Text = "-";
                    picTitle.Image = null;
                    picTitle.Cursor = Cursors.Default;
                    picIngame.Image = null;
                    picIngame.Cursor = Cursors.Default;
                    return;
                }

                // A single row without usable data clears the previews and leaves every button
                // disabled.
                ListViewItem selected = selectedGame;
                if (selected == null)
                {
                    picTitle.Image = null;
                    picTitle.Cursor = Cursors.Default;
                    picIngame.Image = null;
                    picIngame.Cursor = Cursors.Default;
                    return;
                }

                var lvw_data = selected.Tag as lvwGamesData;
                if (lvw_data == null || !lvw_data.ok)
                    return;

                cmdProvaGioco.Enabled = true;

                if (data.user.is_administrator)
                {
                    cmdStatoFinito.Enabled = true;
                    cmdStatoFinito.Show();
                }

                // A game counts as the user's own when it has no author yet or its author matches
                // the current author combo text.
                bool is_my_game = lvw_data.author == "" || lvw_data.author == cboUserName.Text;
                bool is_admin = data.user.is_administrator;
                // Status 0 is handled like a free game. Each later case decides which actions the
                // status allows, based on the user's role and on is_my_game.
                switch (lvw_data.status)
                {
                    case 0: //IN ARRIVO
                    case Costanti.VideoSnaps_Stato.STATO_LIBERO: //APERTO
                        cmdRegistraPartita.Enabled = true;
                        cmdStatoPrenota.Enabled = lvw_data.richiede_prenotazione || is_admin;
                        cmdStatoLibero.Enabled = false;
                        cmdStatoNota.Enabled = false;
                        cmdStatoErrore.Enabled = true;
                        break;
                    case Costanti.VideoSnaps_Stato.STATO_PRENOTATO: //PRENOTATO
                        cmdRegistraPartita.Enabled = is_my_game || is_admin;
                        cmdStatoPrenota.Enabled = false;
                        // Operator precedence makes these (richiede_prenotazione && is_my_game) ||
                        // is_admin. An administrator always gets the button, while other users get
                        // it only for their own game when it requires a reservation.
                        cmdStatoLibero.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        break;
                    case Costanti.VideoSnaps_Stato.STATO_IN_CORSO: //INCOMPLETO
                        cmdRegistraPartita.Enabled = is_my_game || is_admin;
                        cmdStatoPrenota.Enabled = false;
                        cmdStatoLibero.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        break;
                    case Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE: //CHIUSO
                        // Once a gameplay waits for conversion, only an administrator can record
                        // again or change its status. The note stays available to its author.
                        cmdRegistraPartita.Enabled = is_admin;
                        cmdStatoPrenota.Enabled = is_admin;
                        cmdStatoLibero.Enabled = is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = is_admin;
                        break;
                    case Costanti.VideoSnaps_Stato.STATO_OK: //FINITO
                        cmdRegistraPartita.Enabled = true;
                        cmdStatoPrenota.Enabled = true;
                        cmdStatoLibero.Enabled = false;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = true;
                        break;
                    case Costanti.VideoSnaps_Stato.STATO_ERRORE: //CORROTTO
                        cmdRegistraPartita.Enabled = true;
                        cmdStatoPrenota.Enabled = true;
                        cmdStatoLibero.Enabled = is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = false;
                        break;
                }

                // Invoke runs the two image loads on the form's thread and waits for them. The
                // game name is placed directly into the image URLs.
                Invoke(new Action(() =>
                {
                    utility.LoadWebImage(picTitle, config.url("/default.php?mame=" + lvw_data.game_name + "&type=title&resize=0"), Cursors.Hand, picLoadingStatic.Image);
                    utility.LoadWebImage(picIngame, config.url("/default.php?mame=" + lvw_data.game_name + "&type=ingame&resize=0"), Cursors.Hand, picLoadingStatic.Image);
                }
                ));

                lblGameName.Text = lvw_data.game_name;
                // The note label, hidden at the start, is shown only for games that have a note.
                if (lvw_data.note != "")
                {
                    lblNotaGioco.Text = "NOTA GIOCO: " + lvw_data.note;
                    lblNotaGioco.Show();
                }

                lnkScheda.Enabled = true;
                // The watch and download links depend on whether the game has a published video
                // URL.
                lnkVideoPlay.Enabled = lvw_data.video_youtube != "";
                lnkVideoDownload.Enabled = lvw_data.video_mp4 != "";
                mnuVideoDownload.Enabled = lvw_data.video_mp4 != "";

                if (mnuVideoDownload.Enabled)
                {
                    // Menu entries whose Tag contains "_ms" are the multi-screen formats and are
                    // enabled only for multi-screen games. Separators and other non-menu items are
                    // skipped.
                    for (int i = 0; i < mnuVideoDownload.Items.Count; i++)
                    {
                        if (!(mnuVideoDownload.Items[i] is ToolStripMenuItem))
                            continue;

                        ToolStripMenuItem m = mnuVideoDownload.Items[i] as ToolStripMenuItem;
                        if (m.Tag.ToString().Contains("_ms"))
                            m.Enabled = lvw_data.multi_screen;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any error the game-specific controls go back to disabled and the name shows
                // "-", matching the empty-selection state.
                utility.ShowError(config.term("Errore durante la selezione del gioco", "Error selecting game"), ex, false);
                lblNotaGioco.Hide();
                cmdProvaGioco.Enabled = false;
                cmdRegistraPartita.Enabled = false;
                lnkScheda.Enabled = false;
                lnkVideoPlay.Enabled = false;
                lnkVideoDownload.Enabled = false;
                mnuVideoDownload.Enabled = false;
                lblGameName.Text = "-";
            }
        }

        private void cmdProvaGioco_Click(object sender, EventArgs e)
        {
            try
            {
                lvwGamesData lvw_data = selectedGameData;
                if (lvw_data == null || !lvw_data.ok)
                {
                    utility.ShowInfo(config.term("Selezionare un gioco dalla lista", "Select a game from list"));
                    txtGameFilter.Focus();
                    return;
                }

                if (!txtEseguibileMame.Exists())
                {
                    utility.ShowError(config.term("Mame non trovato!", "Mame not found"));
                    return;
                }

                string mame_root = System.IO.Path.GetDirectoryName(txtEseguibileMame.Text);
                string gamename = lvw_data.game_name;
                // Same game setup as for recording, but the command built below has no -record or
                // timecode switches and uses the play options from config instead of the record
                // options.
                UtilityADB.GameSetup settings = utility.adb.GetGameSetup(config, browser, UtilityADB.GameSetup.GameSetupType.MAME_PLAY, lvw_data.game_name, lvw_data.entity, "", "");

                var emulator = new MameEmulator(txtEseguibileMame.Text);

                string cmd = "";
                string opzioni = emulator.parameterRomPath(new string[] {
                    mame_root + "\\roms",
                    txtPathRoms1.Text,
                    txtPathRoms2.Text,
                    txtPathRoms3.Text
                }) +
                    (settings.patch_joy1 && chkPatchJoy1.Checked? " -joy1 joy" : "") + " "
                    + txtOpzioniMame.Text
                    + " " + config.mame_videosnaps.mame_play_options + " " + settings.mame_extra
                    + (settings.read_config ? " -readconfig" : " -noreadconfig") + " " + gamename;
                utility.log.Add("MAME PLAY: " + txtEseguibileMame.Text + " " + opzioni);
                try
                {
                    // A using declaration disposes the process when this try block ends.
                    using var process = new Process();
                    process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(txtEseguibileMame.Text);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = txtEseguibileMame.Text;
                    process.StartInfo.Arguments = opzioni;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = false;
                    cmd = process.StartInfo.FileName + " " + opzioni;
                    process.Start();
                    System.Threading.Thread.Sleep(500);
                    // Standard error is read fully before waiting for exit. The form stays blocked
                    // while the game runs.
                    string msg = process.StandardError.ReadToEnd().Trim();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        if (msg == "")
                            msg = "EXIT CODE MAME " + process.ExitCode.ToString();
                        throw new Exception(msg);
                    }
                }
                catch (Exception ex)
                {
                    // The command line is recorded before Start, so launch failures also report
                    // it. The outer catch shows the wrapped message.
                    throw new Exception(config.term("Errore durante l'avvio del MAME.\nComando: " + cmd + "\nMESSAGGIO: " + ex.Message, "Error loading MAME.\nCommand: " + cmd + "\nMESSAGE: " + ex.Message), ex);
                }

            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        private void chkArcadeOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during Load, so restoring the saved checkbox does not rebuild the list.
            if (application_loading)
                return;

            MostraGiochi(false, true);
        }

        private void lnkScheda_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // "-" is the placeholder MostraDettaglio sets when no single game is shown, so the
            // link does nothing then.
            if (lblGameName.Text == "" || lblGameName.Text == "-")
                return;

            utility.OpenWebBrowser(config.system.home_page + "/default.php?mame=" + lblGameName.Text, true);
        }

        private void cboVersioneMame_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the MAME version rebuilds the game list with the new filter.
            MostraGiochi(false, true);
        }

        private void optTipoTutti_Click(object sender, EventArgs e)
        {
            // The type radios are checked by hand so only the clicked one stays on, and then the
            // list is rebuilt with the new filter.
            optTipoTutti.Checked = true;
            optTipoParent.Checked = false;
            optTipoClone.Checked = false;
            MostraGiochi(false, true);
        }

        private void optTipoParent_Click(object sender, EventArgs e)
        {
            optTipoTutti.Checked = false;
            optTipoParent.Checked = true;
            optTipoClone.Checked = false;
            MostraGiochi(false, true);
        }

        private void optTipoClone_Click(object sender, EventArgs e)
        {
            optTipoTutti.Checked = false;
            optTipoParent.Checked = false;
            optTipoClone.Checked = true;
            MostraGiochi(false, true);
        }

        private void optStep1_Click(object sender, EventArgs e)
        {
            // The step radios use the same manual exclusive-check pattern as the type radios, one
            // handler per option.
            optStepAll.Checked = false;
            optStep1.Checked = true;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStep2_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = true;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStep3_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = true;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStepAll_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = true;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void picIngame_Click(object sender, EventArgs e)
        {
            if (lblGameName.Text == "" || lblGameName.Text == "-")
                return;

            // Clicking a preview toggles the large view: it hides the view if already shown,
            // otherwise it fills the form with that preview's image object.
            if (picAnteprimaLarge.Visible)
            {
                picAnteprimaLarge.Hide();
                return;
            }

            picAnteprimaLarge.Dock = DockStyle.Fill;
            picAnteprimaLarge.Image = picIngame.Image;

            picAnteprimaLarge.Show();
        }

        private void picTitle_Click(object sender, EventArgs e)
        {
            if (lblGameName.Text == "" || lblGameName.Text == "-")
                return;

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
            // A click on the large view closes it.
            picAnteprimaLarge.Hide();
        }

        /// <summary>
        /// Same manual exclusive-check pattern as the other step handlers.
        /// </summary>
        private void optStep4_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = true;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStep5_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = true;
            MostraGiochi(false, true);
        }

        private void cmdConvertiMP4_Click(object sender, EventArgs e)
        {
            var coda_data = selectedCodaData;
            // Works only on a single selected queue row that has a folder name.
            if (coda_data == null || coda_data.folder_name == "")
                return;

            string out_file_name = "";
            try
            {
                SaveFileDialog file_dlg = new SaveFileDialog();
                file_dlg.FileName = coda_data.folder_name + ".mp4";
                file_dlg.Filter = config.term("Video MP4|*.mp4|Tutti i file|*.*", "MP4 videos|*.mp4|All files|*.*");
                file_dlg.FilterIndex = 0;
                file_dlg.OverwritePrompt = true;
                file_dlg.CheckFileExists = false;
                if (file_dlg.ShowDialog() != DialogResult.OK)
                    return;
                out_file_name = file_dlg.FileName;
            }
            catch { return; }

            try
            {
                // The conversion is built from the config and the queued gameplay, with its output
                // type and target file set before ConvertToVideo runs. Any exception from the
                // conversion is shown, and the success message appears only if none was thrown.
                UtilityADB.VideoConversion conversione = new UtilityADB.VideoConversion(config, coda_data);
                conversione.output_type = UtilityADB.VideoConversion.OutputType.mp4;
                conversione.output_file_name = out_file_name;

                ConvertToVideo(conversione, "mp4");

                utility.ShowInfo(config.term("Conversione terminata correttamente", "Video converted succesfully"));
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        private ListViewItem selectedCoda
        {
            get
            {
                // Same rule as selectedGame for the queue list: exactly one row, with data whose
                // game name is not empty.
                if (lvwCoda.SelectedItems == null || lvwCoda.SelectedItems.Count != 1)
                    return null;

                ListViewItem item = lvwCoda.SelectedItems[0];
                if (item.Tag == null || (item.Tag as UtilityADB.SavedGameData).game_name == "")
                    return null;
                return item;
            }
        }

        private UtilityADB.SavedGameData selectedCodaData
        {
            get
            {
                var s = selectedCoda;
                if (s == null)
                    return null;

                // Returns the SavedGameData stored in the row's Tag by CaricaCoda.
                return s.Tag as UtilityADB.SavedGameData;
            }
        }
    }
}
