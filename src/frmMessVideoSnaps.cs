using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.IO;
using IxviVan.Extensions;

namespace IxviVan
{
    public partial class frmMessVideoSnaps : Form
    {
        // variabili globali del form

        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        /// <summary>
        /// Every property above reads through this, and it is null unless the form is an MDI child
        /// of frmMain, so they throw otherwise.
        /// </summary>
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        private bool application_loading = true;
        private bool update_in_progress = false;
        private string precGameFilter = "";
        private int lvwGames_sortColumn = 0;
        private bool lvwGames_sortAsc = true;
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

        private ListViewItem selectedGame
        {
            get { return null; }
        }

        private void frmMessVideoSnaps_Load(object sender, EventArgs e)
        {
        }

        private void frmMessVideoSnaps_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void MostraGiochi(bool mantieni_posizione = false, bool reset_page = true)
        {
        }

        private void txtGameFilter_TextChanged(object sender, EventArgs e)
        {
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
        }

        private void lvwGames_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void CaricaCoda()
        {
        }

        private void lvwCoda_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmdRegistraPartita_Click(object sender, EventArgs e)
        {
        }

        private void cmdCaricaTutto_Click(object sender, EventArgs e)
        {
        }

        private void sendMailUpload(string autore, List<string> elenco_giochi)
        {
        }

        private void mnuGoogleDrive_Click(object sender, EventArgs e)
        {
        }

        private void lnkGoogleDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void lnkMameGuide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void lnkCommandLine_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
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
            string debugMameCommand = "";

            var game_data = selectedGameData;
            // The selected game must exist and be flagged ok. Focus returns to the filter so the
            // user can pick one.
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

            // Exists is checked on the executable path from the text box. Its folder is used below
            // as the emulator root.
            if (txtEseguibileMess.Exists() == false)
            {
                utility.ShowInfo(config.term("Mess non trovato!", "Mess not found!"));
                return false;
            }

            // VALORI DEFAULT GAMEPLAY

            var mess_path = Path.GetDirectoryName(txtEseguibileMess.Text);
            // Only administrators may back-date a recording through the date picker. Everyone else
            // always gets today.
            var gameplay_date = DateTime.Now.ToString("yyyy-MM-dd");
            if (data.user.is_administrator == true)
            {
                gameplay_date = dtpToday.Value.ToString("yyyy-MM-dd");
            }
            var gameplay_author = cboUserName.Text;
            int id_videosnaps = 0;

            if (game_data.richiede_prenotazione == true)
            {
                // A reservation is made before any files are touched. A zero id means it failed,
                // and nothing is created on disk. The id is written to the info file as VIDEOSNAPS
                // and later read back to notify the site.
                id_videosnaps = PrenotaGioco(game_data.game_list, game_data.game_name, entity);
                if (id_videosnaps == 0)
                {
                    utility.ShowError(config.term(
                        "Prenotazione gioco fallita.",
                        "Reservation failed"));
                    return false;
                }
            }

            // The folder name is "system-game.entity.date". It is the key for the queue folder,
            // the emulator output files (name.*), the zip, and the uploaded file. Changing its
            // shape orphans existing entries.
            string game_folder_name = system_data.name + "-" + game_data.game_name + "." + entity + "." + gameplay_date;
            string input_folder = Path.Combine(config.mess_videosnaps.input_path, game_folder_name);
            string info_filename = Path.Combine(input_folder, system_data.name + "-" + game_data.game_name + ".info");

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
                // The nvram, roms and config copies are deleted first, so nothing from a previous
                // recording of the same game and day survives into this one.
                Utility.DeleteDirectory(nvram_folder, true);
                Utility.CreateDirectory(nvram_folder);
                var file_nvram = Path.Combine(input_folder, "nvram", game_data.game_name + ".nv");
                Utility.CopyFile(Path.Combine(mess_path, "nvram", system_data.name, game_data.game_name + ".nv"), file_nvram, true);

                // COPIA EVENTUALI CONFIG , DIFF E HISCORE
                var cfg_filename = Path.Combine(input_folder, system_data.name + ".cfg");
                var cfg_sorg_filename = Path.Combine(mess_path, "cfg", system_data.name + ".cfg");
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

                // Files larger than 100 MB (104,857,600 bytes) are not copied into the queue
                // folder.
                long max_file_size = 100 * 1024 * 1024; // 100MB
                List<string> possible_files = new List<string>();

                possible_files.Add(Path.Combine(mess_path, "roms", system_data.name + ".zip"));
                possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.name + ".zip"));
                possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.name + ".zip"));
                possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.name + ".zip"));
                var system_rom_filename = Path.Combine(roms_folder, system_data.name + ".zip");
                // Candidates are tried in order: the emulator's own roms folder, then the three
                // user ROM paths. A .7z archive is tried only when no .zip was copied. The result
                // becomes USE_ROM in the info file.
                bool copied1 = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                if (copied1 == false)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", system_data.name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.name + ".7z"));
                    system_rom_filename = Path.Combine(roms_folder, system_data.name + ".7z");
                    copied1 = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                }

                bool copied1_clone = false;
                // The parent set is looked for only when there is a parent and it differs from the
                // system itself. Otherwise USE_PARENT_ROM stays 0.
                if (system_data.clone_of != "" && system_data.clone_of != system_data.name)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", system_data.clone_of + ".zip"));
                    possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.clone_of + ".zip"));
                    possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.clone_of + ".zip"));
                    possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.clone_of + ".zip"));
                    system_rom_filename = Path.Combine(roms_folder, system_data.clone_of + ".zip");
                    copied1_clone = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    if (copied1_clone == false)
                    {
                        possible_files.Clear();
                        possible_files.Add(Path.Combine(mess_path, "roms", system_data.clone_of + ".7z"));
                        possible_files.Add(Path.Combine(txtPathRoms1.Text, system_data.clone_of + ".7z"));
                        possible_files.Add(Path.Combine(txtPathRoms2.Text, system_data.clone_of + ".7z"));
                        possible_files.Add(Path.Combine(txtPathRoms3.Text, system_data.clone_of + ".7z"));
                        system_rom_filename = Path.Combine(roms_folder, system_data.clone_of + ".7z");
                        copied1_clone = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    }
                }

                possible_files.Clear();
                // Software-list ROMs live in a subfolder named after the list, both in the sources
                // and in the queue copy.
                possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.game_name + ".zip"));
                possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.game_name + ".zip"));
                possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.game_name + ".zip"));
                possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.game_name + ".zip"));
                system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.game_name + ".zip");
                bool copied2 = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                if (copied2 == false)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.game_name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.game_name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.game_name + ".7z"));
                    possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.game_name + ".7z"));
                    system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.game_name + ".7z");
                    copied2 = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                }

                bool copied2_clone = false;
                if (game_data.cloneof != "" && game_data.game_name != game_data.cloneof)
                {
                    possible_files.Clear();
                    possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.cloneof + ".zip"));
                    possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.cloneof + ".zip"));
                    possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.cloneof + ".zip"));
                    possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.cloneof + ".zip"));
                    system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.cloneof + ".zip");
                    copied2_clone = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    if (copied2_clone == false)
                    {
                        possible_files.Clear();
                        possible_files.Add(Path.Combine(mess_path, "roms", game_data.game_list, game_data.cloneof + ".7z"));
                        possible_files.Add(Path.Combine(txtPathList1.Text, game_data.game_list, game_data.cloneof + ".7z"));
                        possible_files.Add(Path.Combine(txtPathList2.Text, game_data.game_list, game_data.cloneof + ".7z"));
                        possible_files.Add(Path.Combine(txtPathList3.Text, game_data.game_list, game_data.cloneof + ".7z"));
                        system_rom_filename = Path.Combine(roms_folder, game_data.game_list, game_data.cloneof + ".7z");
                        copied2_clone = Utility.CopyFirstFileOnly(possible_files, system_rom_filename, max_file_size);
                    }
                }

                // INFO FILE
                using (StreamWriter file = new StreamWriter(info_filename, false, Encoding.UTF8))
                {
                    var generator_name = config.GetApplicationName() + " " + config.CurrentApplicationVersion;
                    if (config.system.developer_release == true)
                    {
                        var build_date = Utility.CurrentApplicationBuildDate;
                        generator_name += $"-dev [{build_date.ToString("dd-MMM-yyyy")} @ {build_date.ToString("HH:mm:ss")}]";
                    }

                    file.WriteLine("GENERATOR=" + generator_name);
                    file.WriteLine("AUTHOR=" + gameplay_author);
                    file.WriteLine("SOFTWARE_LIST=" + game_data.game_list);
                    file.WriteLine("MAME_OPTIONS=" + txtOpzioniMess.Text);
                    file.WriteLine("GAMEPLAY_DATE=" + gameplay_date);
                    file.WriteLine("VIDEOSNAPS=" + id_videosnaps.ToString());
                    file.WriteLine("PARENT=" + system_data.clone_of);
                    file.WriteLine("USE_ROM=" + (copied1 == true ? "1" : "0"));
                    file.WriteLine("USE_PARENT_ROM=" + (copied1_clone == true ? "1" : "0"));
                    file.WriteLine("PARENT_LIST=" + game_data.cloneof);
                    file.WriteLine("USE_LIST_ROM=" + (copied2 == true ? "1" : "0"));
                    file.WriteLine("USE_LIST_PARENT_ROM=" + (copied2_clone == true ? "1" : "0"));
                    file.WriteLine("PATCH=" + cfg.patch);
                    // The joystick patch needs both the game setup flag and the checkbox. The same
                    // condition adds -joy1 to the command line, so the info file matches what was
                    // run.
                    file.WriteLine("PATCH_JOY1=" + ((cfg.patch_joy1 == true && chkPatchJoy1.Checked == true) ? "1" : "0"));
                }

                // AVVIA MESS
                var m = new MameEmulator(txtEseguibileMess.Text);

                // The ROM search path lists the emulator's roms folders first, then each user root
                // with its software-list subfolder.
                string opzioni = m.parameterRomPath(new string[] {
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
                            + m.parameterRecordTimecode() + " " + system_data.name + " " + game_data.game_name;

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
                    // Standard error is read to the end before WaitForExit. If the child filled
                    // the redirected pipe while this side waited for exit, both would block.
                    string errors = process.StandardError.ReadToEnd().Trim();
                    process.WaitForExit();
                    // A nonzero exit code fails the run. Text on standard error alone is tolerated
                    // here, unlike the compressor call. With no stderr text, the exit code itself
                    // becomes the message.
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
                    // The full command line is included so a failed launch can be reproduced by
                    // hand. The original exception is kept as inner.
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
                // The emulator writes the recording under its own inp folder, named by the -record
                // argument built above. It is copied into the queue folder so the queue entry is
                // complete.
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
                // The timecode file is required only for games that need it. Otherwise the copy
                // below is attempted whether or not the file exists.
                if (game_data.richiede_timecode == true && File.Exists(timecode_sorg_filename) == false)
                {
                    throw new Exception(config.term(
                        "Partita non salvata, file INP.TIMECODE non trovato",
                        "Gameplay not recorded, file INP.TIMECODE not found"));
                }
                Utility.CopyFile(timecode_sorg_filename, timecode_filename, true);

                if (game_data.richiede_timecode == true)
                {
                    StreamReader sr = new StreamReader(timecode_filename, Encoding.UTF8);
                    int quanti_tag = 0;
                    long totale_durata = 0;
                    long quanti_intro = 0;
                    long quanti_gameplay = 0;
                    while (sr.EndOfStream == false)
                    {
                        var txt = sr.ReadLine().Trim();
                        if (txt.StartsWith("INTRO_STOP")) //INTRO_STOP 00001 INP 0
                        {
                            quanti_tag += 1;
                            // RemoveEmptyEntries collapses repeated spaces, so t[4] is the fifth
                            // token whatever the spacing. Lines with fewer than five tokens still
                            // count as a tag but add nothing to the durations.
                            var t = txt.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (t.Length >= 5)
                            {
                                totale_durata += t[4].ToInt64();
                                quanti_intro += t[4].ToInt64();
                            }
                        }
                        else if (txt.StartsWith("GAMEPLAY_STOP")) //GAMEPLAY_STOP 00002 INP 0
                        {
                            quanti_tag += 1;
                            var t = txt.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (t.Length >= 5)
                            {
                                totale_durata += t[4].ToInt64();
                                quanti_gameplay += t[4].ToInt64();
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
                        throw new Exception(config.term(

                            "Partita non valida, mancano i 4 tag INTRO/GAMEPLAY START/STOP.\n\n\n" +
                            "NOTA: In genere si ottiene questo errore quando si è premuto meno di 4 volte il tasto F12",

                            "Invalid gameplay, not all tags INTRO/GAMEPLAY START/STOP found.\n\n\n" +
                            "NOTICE: Solve this error by press at least 4 times the F12 keys during game"));
                    }

                    // Durations come from the fifth space-separated field of each STOP line and
                    // are in thousandths of a second, so 8 * 1000 is the 8-second floor from the
                    // message. For example, an intro of 4500 plus a gameplay of 3600 gives 8100
                    // and passes this check.
                    if (totale_durata < 8 * 1000)
                    {
                        throw new Exception(config.term(
                            "Partita non valida, la durata totale fra INTRO e GAMEPLAY deve essere di almeno 8 secondi",
                            "Invalid gameplay, the total length of INTRO and GAMEPLAY must be at least 8 seconds"));
                    }

                    // Each part is checked on its own, so a total over 8 seconds still fails when
                    // either the intro or the gameplay is under 4000.
                    if (quanti_intro < 4 * 1000)
                    {
                        throw new Exception(config.term(
                            "Partita non valida, la durata dell'INTRO deve essere di almeno 4 secondi",
                            "Invalid gameplay, the length of INTRO must be at least 4 seconds"));
                    }

                    if (quanti_gameplay < 4 * 1000)
                    {
                        throw new Exception(config.term(
                            "Partita non valida, la durata del GAMEPLAY deve essere di almeno 8 secondi",
                            "Invalid gameplay, the length of GAMEPLAY must be at least 8 seconds"));
                    }

                    // This is an else-if chain, so at most one warning is shown. A long intro
                    // hides any gameplay or total warning. None of these branches throws, so the
                    // recording is kept.
                    if (quanti_intro > 90 * 1000)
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
                    else if (quanti_gameplay > 60 * 1000)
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
                // Any failure after setup removes the whole queue folder, so a half-built entry
                // never shows up in the queue. The exception is then rethrown to the caller.
                Utility.DeleteDirectory(input_folder, true); // elimina se qualcosa va storto
                throw ex;
            }
            return true;
        }

        private void cmdElimina_Click(object sender, EventArgs e)
        {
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

                            // Answering anything but Yes stops the whole loop, so later selected
                            // items are left alone. The queue list is then not reloaded, but the
                            // finally block still refreshes the game list.
                            if (utility.QuestionBox(message) != DialogResult.Yes) return;

                            // Both the queue folder and the emulator output files sharing its name
                            // are removed.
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
            // A single confirmation covers every item. Items whose tag is not saved-game data, or
            // whose folder name is empty, are skipped.
            if (lvwCoda.Items.Count == 0) return;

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
            if (game_list == "") return false;
            if (game_name == "") return false;
            if (folder_name == "") return false;

            try
            {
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
                string tmp_filename = Path.Combine(config.system.temp_path, folder_name + ".zip");

                // COMPRESSIONE
                Utility.DeleteFile(tmp_filename, true);
                try
                {

                    // "a -r -tzip -mx9" adds the folder contents recursively into a zip at maximum
                    // compression. -y answers yes to prompts, so the hidden console never waits
                    // for input.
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
                    // For the compressor, any text on standard error counts as failure even when
                    // the exit code is 0.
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
                // Users without videosnaps rights upload under an "anonymous" prefix. The
                // timestamp keeps repeated uploads of the same folder from sharing a remote name.
                if (main.data.user.has_videosnaps == false)
                {
                    remote_filename = "[anonymous " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + "] " + folder_name + ".zip";
                }
                else
                {
                    var username = Utility.GetSafeFilename(cboUserName.Text);
                    // Dots and brackets are replaced because the remote name uses brackets around
                    // the user name and timestamp.
                    username = username.Replace('.', '_').Replace('[', '_').Replace(']', '_');
                    remote_filename = "[" + username + " " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + "] " + folder_name + ".zip";
                }

                var file_size = Utility.GetFileSize(tmp_filename);

                lblCaricaTutto.Text += game_name + "\n(" + (file_size / 1024).ToFormattedString() + "KB)";

                UploadFtpAltervista(tmp_filename, remote_filename);
                System.Windows.Forms.Application.DoEvents();

                // ELIMINA / MOVE
                if (chkEliminaTemp.Checked == true)
                {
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
            long total_original = Utility.GetFileSize(local_full_filename);

            try
            {
                var request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create("ftp://ftp.videosnaps-upload.example/" + remote_filename);
                request.Method = "STOR";
                request.Credentials = new System.Net.NetworkCredential("<FTP_USERNAME>", "<FTP_PASSWORD>");
                // 900000 ms is a 15-minute limit for the connection and for each read or write on
                // the stream.
                request.ReadWriteTimeout = 900000;
                request.Timeout = 900000;
                request.KeepAlive = false;

                outstream = request.GetRequestStream();
                outstream.ReadTimeout = 900000;
                outstream.WriteTimeout = 900000;

                instream = System.IO.File.OpenRead(local_full_filename);

                // The file is streamed in 64 KB (65,536-byte) chunks, so it is never fully loaded
                // into memory.
                int packetLength = 64 * 1024; //65536
                byte[] buffer = new byte[packetLength];
                // The loop also writes the final zero-length read, which is harmless. It ends once
                // Read returns 0.
                do
                {
                    read_len = instream.Read(buffer, 0, packetLength);
                    outstream.Write(buffer, 0, read_len);
                    total_uploaded += read_len;
                } while (read_len != 0);

                try { instream.Close(); } catch { }
                try { outstream.Close(); } catch { }
                return true;
            }
            catch (Exception ex)
            {
                if (instream != null) instream.Close();
                if (outstream != null) outstream.Close();

                // An error after every byte was sent, such as on close, is treated as success. It
                // fails only when the upload was short or empty. For an empty local file,
                // total_uploaded is 0, so it always fails here.
                if (total_original != total_uploaded || total_uploaded == 0)
                {
                    throw new Exception(config.term(
                        "Caricamento file non riuscito.\n\n" + ex.Message,
                        "Upload file failed.\n\n" + ex.Message));
                }

                return true;
            }
        }

        private void cmdCarica_Click(object sender, EventArgs e)
        {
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
                            // The site is told the recording is ready to convert before the
                            // upload, and only for reserved games (id above 0). The response is
                            // not checked.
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
                                var response = utility.adb.request(url, browser, show_errors: false);
                            }

                            // invia a videosnaps a scopo di controllo
                            if (UploadGameplay(x.game_list, x.game_name, x.folder_name) == false)
                            {
                                throw new Exception(config.term("Invio fallito per " + x.game_name, "Upload failed for " + x.game_name));
                            }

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
                // The mail and the summary always run, also after an error. They report only the
                // items that were actually sent.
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
            CaricaCoda();
        }
    }
}
