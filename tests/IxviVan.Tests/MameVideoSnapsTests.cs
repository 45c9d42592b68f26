/*
 * Checks the MAME video snaps page end to end with a local site from Site and a copied mame.exe.
 * The tests cover the game list, game details, status changes, the recording queue, timecode
 * checks, conversion and FTP upload. xUnit builds a fresh instance for every test. The constructor
 * gives each instance its own emulator folder and clears the recording folders under input, and
 * Dispose closes the form, stops the timers, resets MAME_STUB_TIMECODE and deletes the emulator
 * folder. Open creates frmMain once per test and reuses it across calls. When and Note queue
 * answers for modal forms before the click that opens them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static IxviVan.Tests.App;

namespace IxviVan.Tests
{
    /// <summary>
    /// The MAME video snaps page against the site stand-in, with the emulator stand-in as mame.exe.
    /// </summary>
    [Collection("app")]
    public class MameVideoSnapsTests : IDisposable
    {
        /// <summary>
        /// The Guid makes this folder unique per instance. An edit to mame.exe in one test
        /// therefore never reaches another.
        /// </summary>
        private readonly string mame = Path.Combine(Path.GetTempPath(), "ixvivan-mame-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// input is the queue folder the page keeps recordings in, one folder per recording. It
        /// lies under App.Folder and is shared by all tests, so the constructor clears it.
        /// </summary>
        private readonly string input = Path.Combine(App.Folder, "tmp", "videosnaps", "input");
        /// <summary>
        /// Recording folders are named game.entity.date, and the tests rebuild those names with
        /// today's date in this format.
        /// </summary>
        private readonly string today = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// main is null until the first Open. Tests that close it set it back to null, so Dispose
        /// does not close it again and the next Open builds a new one.
        /// </summary>
        private frmMain main;
        private readonly System.Collections.Generic.List<System.Windows.Forms.Timer> timers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        public MameVideoSnapsTests()
        {
            Directory.CreateDirectory(mame);
            File.Copy(Path.Combine(App.Stubs, "emulator", "mame.exe"), Path.Combine(mame, "mame.exe"));
            // Only subdirectories are removed; any files directly in input stay.
            if (Directory.Exists(input))
                foreach (string dir in Directory.GetDirectories(input)) Directory.Delete(dir, true);
        }

        public void Dispose()
        {
            timers.ForEach(x => x.Dispose());
            if (main != null) main.Close();
            // TimecodeChecksRejectShortPartsAndWarnOfLongOnes sets this variable, so it is cleared
            // to keep later tests on the emulator's default timings.
            Environment.SetEnvironmentVariable("MAME_STUB_TIMECODE", null);
            Directory.Delete(mame, true);
        }

        /// <summary>
        /// system goes between the language line and [website]. Text appended after the call lands
        /// in [videosnaps], as later tests do with filter_versione_mame, filter_local_games_only
        /// and mame_user_roms.
        /// </summary>
        private string Ini(string system = "") => "language=it\n" + system + "[website]\nlogin_token=token-snapper\n[videosnaps]\nfilter_rom_only=0\nmame_exe=" + Path.Combine(mame, "mame.exe") + "\n";

        /// <summary>Logs in as the user and opens the page from the MAME "Video snaps" menu item.</summary>
        private frmMameVideoSnaps Open(string user = "snapper")
        {
            if (main == null)
            {
                main = new frmMain();
                main.Show();
                Application.DoEvents();
            }
            // The user is replaced before AbilitaOperazioni, so a second Open with another name
            // switches user on the same form.
            main.data.user = new ApplicationData.USER { username = user, videosnaps_nickname = user };
            main.AbilitaOperazioni();
            App.Call(main, "lblMenuMameVideosnaps_Click", main, EventArgs.Empty);
            // Tabs are switched before DoEvents, so the lists are read after pending messages are
            // processed.
            Get<TabControl>(main.fMameVideoSnaps, "tabVideosnaps").SelectedIndex = 1;
            Application.DoEvents();
            return main.fMameVideoSnaps;
        }

        private static T Get<T>(Form page, string name) => App.Field<T>(page, name);

        /// <summary>
        /// Game names are returned in displayed order, so asserts also check sorting and paging.
        /// </summary>
        private static string[] Games(Form page) => Get<ListView>(page, "lvwGames").Items.Cast<ListViewItem>().Select(x => x.Text).ToArray();


        /// <summary>
        /// The timer returned by App.When is kept, so Dispose can release any that never fired.
        /// </summary>
        private void When<T>(Action<T> act) where T : Form => timers.Add(App.When(act));

        /// <summary>
        /// Note must be called before the click that opens frmNoteGioco; it fills txtInput and
        /// presses OK.
        /// </summary>
        private void Note(string text) => When<frmNoteGioco>(f => { App.Field<TextBox>(f, "txtInput").Text = text; App.Call(f, "cmdOk_Click", f, EventArgs.Empty); });

        /// <summary>
        /// Record selects the game and presses record, which runs mame.exe and adds a recording to
        /// the queue under input.
        /// </summary>
        private frmMameVideoSnaps Record(string game = "pacman")
        {
            var page = Open();
            Select(page, "lvwGames", game);
            Click(page, "cmdRegistraPartita_Click");
            return page;
        }

        [Fact]
        public void GameListLoadsFiltersSortsAndPages()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Open();
                // A page holds four games while lblTotals counts all five. The fifth is on the
                // next page, where the first-page button becomes enabled.
                Assert.Equal(new[] { "1942", "dkong", "galaga", "pacman" }, Games(page));
                Assert.Equal("5 giochi", Get<Label>(page, "lblTotals").Text);
                Click(page, "cmdNextPage_Click");
                Assert.Equal(new[] { "puckman" }, Games(page));
                Assert.True(Get<Button>(page, "cmdFirstPage").Enabled);

                // Clicking column 0 reverses the sort, so the first page now starts from the other
                // end and 1942 moves off it.
                App.Call(page, "lvwGames_ColumnClick", page, new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "puckman", "pacman", "galaga", "dkong" }, Games(page));

                Get<TextBox>(page, "txtGameFilter").Text = "man";
                // MostraGiochi is called directly after the filter text changes; "man" keeps
                // puckman and pacman, and the clone option then keeps only puckman.
                App.Call(page, "MostraGiochi", false, true);
                Assert.Equal(new[] { "puckman", "pacman" }, Games(page));
                Click(page, "optTipoClone_Click");
                Assert.Equal(new[] { "puckman" }, Games(page));
                Assert.Equal("", dialogs.All);

                // Closing saves the settings, and a new ApplicationConfig reads them back:
                // mame.exe path, filter text, "clone" type and descending sort.
                main.Close();
                main = null;
                var config = new ApplicationConfig();
                Assert.Equal(Path.Combine(mame, "mame.exe"), config.mame_videosnaps.mame_exe);
                Assert.Equal("man", config.mame_videosnaps.filter_game_filter);
                Assert.Equal("clone", config.mame_videosnaps.filter_tipo);
                Assert.False(config.mame_videosnaps.sort_asc);
            }
        }

        [Fact]
        public void AnyReleaseFilterIsKept()
        {
            using (var site = new Site(Ini() + "filter_versione_mame=-1\n"))
            using (new Dialogs())
            {
                var page = Open();
                // A release filter of -1 must select the combo entry with id_emulatore -1, send
                // current_version=0 to the site, and still be -1 after the form closes.
                Assert.Equal(-1, ((EmulatorData)Get<ComboBox>(page, "cboVersioneMame").SelectedItem).id_emulatore);
                Assert.Contains(site.Requests, x => x.Contains("current_version=0"));
                main.Close();
                main = null;
                Assert.Equal(-1, new ApplicationConfig().mame_videosnaps.filter_versione);
            }
        }

        [Fact]
        public void DetailShowsTheImagesAndTestRunsTheEmulator()
        {
            using (var site = new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                // Selecting pacman fills the name and both images and enables the test button. The
                // test run must send a play setup request for pacman without any message.
                var page = Open();
                Select(page, "lvwGames", "pacman");
                Assert.Equal("pacman", Get<Label>(page, "lblGameName").Text);
                Assert.NotNull(Get<PictureBox>(page, "picTitle").Image);
                Assert.NotNull(Get<PictureBox>(page, "picIngame").Image);
                Assert.True(Get<Button>(page, "cmdProvaGioco").Enabled);

                Click(page, "cmdProvaGioco_Click");
                Assert.Contains(site.Requests, x => x.Contains("ixvivan_play_setup") && x.Contains("game_name=pacman"));
                Assert.Equal("", dialogs.All);

                // the emulator's own error comes back to the user
                File.WriteAllText(Path.Combine(mame, "mame.exe"), "#!/bin/sh\necho 'pacman: missing roms' >&2\nexit 2\n");
                // The replaced mame.exe is a shell script that writes to stderr and exits with
                // status 2; that text must appear in a dialog.
                Click(page, "cmdProvaGioco_Click");
                Assert.Contains("pacman: missing roms", dialogs.All);
            }
        }

        [Fact]
        public void StatusButtonsChangeTheGameStatus()
        {
            using (new Site(Ini()))
            using (new Dialogs())
            {
                var page = Open();
                Select(page, "lvwGames", "pacman");
                // Column 3 holds the status, column 5 the user who reserved the game and column 6
                // the note.
                Click(page, "cmdStatoPrenota_Click");
                Assert.Equal("Prenotato", Column(page, "pacman", 3));
                Assert.Equal("snapper", Column(page, "pacman", 5));

                Note("controllare il suono");
                Click(page, "cmdStatoNota_Click");
                Assert.Equal("controllare il suono", Column(page, "pacman", 6));

                Note("rom sbagliata");
                // An error status also stores the note given in the prompt.
                Click(page, "cmdStatoErrore_Click");
                Assert.Equal("ERRORE", Column(page, "pacman", 3));
                Assert.Equal("rom sbagliata", Column(page, "pacman", 6));

                // Reopening as site_admin reuses the form with the new user. That user can free
                // pacman to "-" and then finish it with an empty note, giving "OK".
                page = Open("site_admin");
                Select(page, "lvwGames", "pacman");
                Click(page, "cmdStatoLibero_Click");
                Assert.Equal("-", Column(page, "pacman", 3));

                Select(page, "lvwGames", "pacman");
                Note("");
                Click(page, "cmdStatoFinito_Click");
                Assert.Equal("OK", Column(page, "pacman", 3));
            }
        }

        [Fact]
        public void StatusGatesTheButtonsAndTheReservation()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Open();
                // The comments give each game's starting state on the site: another user holds
                // dkong, so record, reserve and free are all disabled.
                Select(page, "lvwGames", "dkong");  // reserved by site_admin
                Assert.False(Get<Button>(page, "cmdRegistraPartita").Enabled);
                Assert.False(Get<Button>(page, "cmdStatoPrenota").Enabled);
                Assert.False(Get<Button>(page, "cmdStatoLibero").Enabled);
                Select(page, "lvwGames", "galaga");  // published
                Assert.True(Get<Button>(page, "cmdRegistraPartita").Enabled);
                Assert.True(Get<Button>(page, "cmdStatoPrenota").Enabled);
                Select(page, "lvwGames", "pacman");  // free
                Assert.True(Get<Button>(page, "cmdStatoPrenota").Enabled);
                // On a free game the logged-in user may reserve but not free, and the finish
                // button stays hidden for this user.
                Assert.False(Get<Button>(page, "cmdStatoLibero").Enabled);
                Assert.False(Get<Button>(page, "cmdStatoFinito").Visible);

                Select(page, "lvwGames", "dkong");
                // The handler is called even though the button is disabled. The reservation fails
                // with a message naming the holder, no recording folder is made and the holder in
                // column 5 is unchanged.
                Click(page, "cmdRegistraPartita_Click");
                Assert.Contains("prenotato da site_admin", dialogs.All);
                Assert.Contains("Prenotazione gioco fallita", dialogs.All);
                Assert.Empty(Directory.GetDirectories(input));
                Assert.Equal("site_admin", Column(page, "dkong", 5));
            }
        }

        [Fact]
        public void RecordingLandsInTheQueue()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Record();
                Assert.Equal("", dialogs.All);
                var queue = Get<ListView>(page, "lvwCoda");
                var item = queue.Items.Cast<ListViewItem>().Single();
                // The queue row shows game, entity, date and duration; the emulator's recording
                // lasts 11 s.
                Assert.Equal(new[] { "pacman", "shortplay", today, "00:00:11.000" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
                string folder = Path.Combine(input, "pacman.shortplay." + today);
                Assert.True(File.Exists(Path.Combine(folder, "pacman.inp")));
                Assert.True(File.Exists(Path.Combine(folder, "pacman.inp.timecode")));
                var info = File.ReadAllLines(Path.Combine(folder, "pacman.info"));
                Assert.Contains("AUTHOR=snapper", info);
                // Substring(11) skips the 11 characters of "VIDEOSNAPS=". The id in .info must
                // match the videosnaps_id of the queue entry.
                Assert.Equal(((UtilityADB.SavedGameData)item.Tag).videosnaps_id, int.Parse(info.Single(x => x.StartsWith("VIDEOSNAPS=")).Substring(11)));
                Assert.Equal("Prenotato", Column(page, "pacman", 3));
            }
        }

        [Fact]
        public void ReleaseWithYesDeletesTheUnsentRecording()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Record();
                Select(page, "lvwGames", "pacman");
                // Freeing a game that still has an unsent recording shows a warning. The recording
                // folder and queue row are then gone and the status is "-".
                Click(page, "cmdStatoLibero_Click");
                Assert.Contains("ha una o più partite non ancora spedite al server", dialogs.All);
                Assert.Empty(Directory.GetDirectories(input));
                Assert.Empty(Get<ListView>(page, "lvwCoda").Items);
                Assert.Equal("-", Column(page, "pacman", 3));

                // After the release, an error status with a note can still be set on the game.
                Note("rom sbagliata");
                Select(page, "lvwGames", "pacman");
                Click(page, "cmdStatoErrore_Click");
                Assert.Equal("ERRORE", Column(page, "pacman", 3));
            }
        }

        [Fact]
        public void TimecodeChecksRejectShortPartsAndWarnOfLongOnes()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                // The four values set here are read as the tag times in milliseconds. The intro
                // runs from 1000 to 3000, only 2 s, so the recording is refused and no folder
                // stays in input.
                Environment.SetEnvironmentVariable("MAME_STUB_TIMECODE", "1000,3000,4000,10000");
                var page = Record();
                Assert.Contains("la durata dell'INTRO deve essere di almeno 4 secondi", dialogs.All);
                Assert.Empty(Directory.GetDirectories(input));

                string file = Path.Combine(mame, "check.timecode");
                // ControllaTimecode is called by reflection, so its exception arrives wrapped and
                // the message is read from InnerException. A null expected value means no
                // exception at all.
                Action<string, string> check = (rows, expected) =>
                {
                    File.WriteAllText(file, rows);
                    var error = Xunit.Record.Exception(() => App.Call(page, "ControllaTimecode", file));
                    if (expected == null) Assert.Null(error);
                    else Assert.Contains(expected, error.InnerException.Message);
                };
                // Each row holds the tag name padded to 19 characters and two zero clock fields.
                // Start and elapsed milliseconds follow as 15-digit numbers, then two zero fields.
                // rows sets each tag's elapsed to its distance from the previous tag.
                string row = "{0,-19} 00:00:00.000 00:00:00.000 {1:D15} {2:D15} 000000000000000 000000000000000\n";
                Func<long, long, long, long, string> rows = (a, b, c, d) => string.Format(row, "INTRO_START", a, a) + string.Format(row, "INTRO_STOP", b, b - a)
                    + string.Format(row, "GAMEPLAY_START", c, c - b) + string.Format(row, "GAMEPLAY_STOP", d, d - c);
                // A 4 s intro and 4 s gameplay (8 s in total) passes. Ending gameplay at 7000
                // fails the total check, and 0,9000,9000,12000 leaves only 3 s of gameplay and
                // fails that check.
                check(rows(0, 4000, 4000, 8000), null);
                check(rows(0, 4000, 4000, 7000), "la durata totale fra INTRO e GAMEPLAY");
                check(rows(0, 9000, 9000, 12000), "la durata del GAMEPLAY");
                // Commenting out INTRO_START leaves three tags, which is refused.
                check(rows(0, 4000, 4000, 8000).Replace("INTRO_START", "# INTRO"), "mancano i 4 tag");
                dialogs.Texts.Clear();
                // A 95 s intro passes with only a warning dialog, and the 65 s gameplay raises no
                // gameplay warning.
                check(rows(0, 95000, 95000, 160000), null);
                Assert.Contains("INTRO è superiore al minuto e mezzo", dialogs.All);
                Assert.DoesNotContain("GAMEPLAY è superiore", dialogs.All);
            }
        }

        [Fact]
        public void QueueListsOnlyGameEntityDateFolders()
        {
            using (new Site(Ini()))
            using (new Dialogs())
            {
                // Only game.entity.date names become queue entries: "junk", "a.b" and "x.y.z.w"
                // have the wrong number of parts, and "..2024-01-01" has an empty game and entity.
                Directory.CreateDirectory(Path.Combine(input, "galaga.freeplay.2024-01-03"));
                foreach (string name in new[] { "junk", "a.b", "x.y.z.w", "..2024-01-01" })
                    Directory.CreateDirectory(Path.Combine(input, name));
                var page = Record();
                var queue = Get<ListView>(page, "lvwCoda").Items.Cast<ListViewItem>().Select(x => (UtilityADB.SavedGameData)x.Tag).ToList();
                Assert.Equal(new[] { "galaga.freeplay.2024-01-03", "pacman.shortplay." + today }, queue.Select(x => x.folder_name));
                Assert.Equal("galaga", queue[0].game_name);
                Assert.Equal("freeplay", queue[0].entity);
                Assert.Equal("2024-01-03", queue[0].date_gameplay);
                // The galaga folder has no timecode file, so its duration is 0; pacman's recording
                // gives 11000.
                Assert.Equal(0, queue[0].durata_millisecondi);
                Assert.Equal(11000, queue[1].durata_millisecondi);
                Assert.True(Directory.Exists(new UtilityADB.VideoConversion(main.config, queue[1]).full_folder_name));

                Select(page, "lvwCoda", "galaga");
                Assert.True(Get<Button>(page, "cmdElimina").Enabled);
                Click(page, "cmdElimina_Click");
                Assert.False(Directory.Exists(Path.Combine(input, "galaga.freeplay.2024-01-03")));
                // Delete all removes only the queue's folders, so the ignored names remain and the
                // button is disabled once the queue is empty.
                Click(page, "cmdEliminaTutto_Click");
                Assert.Equal(new[] { "a.b", "junk", "x.y.z.w", "..2024-01-01" }.OrderBy(x => x), Directory.GetDirectories(input).Select(Path.GetFileName).OrderBy(x => x));
                Assert.Equal(0, Get<ListView>(page, "lvwCoda").Items.Count);
                Assert.False(Get<Button>(page, "cmdEliminaTutto").Enabled);
            }
        }

        [Fact]
        public void QueueConvertsToMp4AfterDownloadingTheLibrary()
        {
            string library = Path.Combine(App.Folder, "lib", "libav-11.3-win32");
            // The library is removed first so that ConvertToVideo has to download it; the queued
            // answer presses download in frmDownloadLibrary.
            if (Directory.Exists(library)) Directory.Delete(library, true);
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Record();
                When<frmDownloadLibrary>(f => App.Call(f, "cmdScarica_Click", f, EventArgs.Empty));
                var partita = (UtilityADB.SavedGameData)Get<ListView>(page, "lvwCoda").Items[0].Tag;
                string mp4 = Path.Combine(mame, "pacman.mp4");
                var conversion = new UtilityADB.VideoConversion(main.config, partita) { output_type = UtilityADB.VideoConversion.OutputType.mp4, output_file_name = mp4 };
                Assert.True((bool)App.Call(page, "ConvertToVideo", conversion, "mp4"));
                Assert.True(File.Exists(Path.Combine(library, "bin", "avconv.exe")));
                // The download must have put avconv.exe in place, and the mp4 must be larger than
                // 1000 bytes.
                Assert.True(new FileInfo(mp4).Length > 1000);
                Assert.Equal("", dialogs.All);

                conversion.output_type = UtilityADB.VideoConversion.OutputType.mp4_hd;  // pacman's setup has no video filter
                Assert.True((bool)App.Call(page, "ConvertToVideo", conversion, "mp4"));
            }
        }

        [Fact]
        public void LocalGamesOnlyListsTheGamesOfTheRomFolders()
        {
            // mame_user_roms points at a folder holding only pacman.zip, so with the local-games
            // filter just pacman is listed.
            string roms = Path.Combine(mame, "roms1");  // and no roms folder beside the emulator
            Directory.CreateDirectory(roms);
            File.WriteAllText(Path.Combine(roms, "pacman.zip"), "");
            using (new Site(Ini() + "filter_local_games_only=1\nmame_user_roms=" + roms + "\n"))
            using (var dialogs = new Dialogs())
            {
                Assert.Equal(new[] { "pacman" }, Games(Open()));
                Assert.Equal("", dialogs.All);
            }
        }

        [Fact]
        public void TimecodeEditWritesTheNewTimes()
        {
            using (new Site(Ini()))
            using (new Dialogs())
            {
                var page = Record();
                Select(page, "lvwCoda", "pacman");
                string[] parts = null;
                // The editor lists the four tags in order. The third row, GAMEPLAY_START, is
                // selected and set to 8 s and -100 ms.
                When<frmTimecodeEdit>(f =>
                {
                    var rows = App.Field<ListView>(f, "lvwTempi");
                    parts = rows.Items.Cast<ListViewItem>().Select(x => x.Text).ToArray();
                    rows.Items[0].Selected = false;
                    rows.Items[2].Selected = true;
                    App.Field<NumericUpDown>(f, "numSecondi").Value = 8;
                    App.Field<NumericUpDown>(f, "numMillisecondi").Value = -100;  // 00:00:07.900
                    App.Call(f, "cmdSalva_Click", f, EventArgs.Empty);
                });
                Click(page, "cmdModificaTempi_Click");
                Assert.Equal(new[] { "INTRO_START", "INTRO_STOP", "GAMEPLAY_START", "GAMEPLAY_STOP" }, parts);
                // The neighbours' elapsed times are recomputed from the file: 7900 − 1900 places
                // INTRO_STOP at 6000, and 7900 + 5100 places GAMEPLAY_STOP at 13000.
                var times = new UtilityADB.TimeCodeFile(Path.Combine(input, "pacman.shortplay." + today, "pacman.inp.timecode"));
                Assert.Equal(7900, times.TagGameplayStart().msec_start);
                Assert.Equal(1900, times.TagGameplayStart().msec_elapsed);
                Assert.Equal(5100, times.TagGameplayStop().msec_elapsed);
            }
        }

        [Fact]
        public void UploadSendsTheZipsAndMarksTheGamesToConvert()
        {
            string ftp = Path.Combine(mame, "ftp");
            Directory.CreateDirectory(ftp);
            // Binding to port 0 makes the OS pick a free port, which is read and released for the
            // FTP server to use.
            var free = new TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // pyftpdlib serves the ftp folder with write access (-w) on the chosen port, so
            // uploaded zips appear there.
            var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + ftp + " -u \"<FTP_USERNAME>\" -P \"<FTP_PASSWORD>\"") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                for (int i = 0; ; i++)
                {
                    // The loop retries every 100 ms until the server accepts a connection. When i
                    // reaches 100 the filter no longer matches, so the SocketException fails the
                    // test after about 10 s.
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) when (i < 100) { Thread.Sleep(100); }
                }
                using (var site = new Site(Ini("upload_ftp=ftp://127.0.0.1:" + port + "/\n")))
                using (var dialogs = new Dialogs())
                {
                    var page = Record();
                    // A copy of the pacman recording becomes a galaga freeplay recording, and
                    // reloading the queue picks it up.
                    Utility.CopyDirectory(Path.Combine(input, "pacman.shortplay." + today), Path.Combine(input, "galaga.freeplay." + today), true);
                    Click(page, "cmdCaricaCoda_Click");

                    Click(page, "cmdCaricaTutto_Click");  // freeplay only when asked
                    // Only pacman is sent. It moves to "Da convertire", and the site receives the
                    // status change and the uploaded-games list.
                    Assert.Contains("1 partita inviata", dialogs.All);
                    Assert.Equal(new[] { "galaga" }, Get<ListView>(page, "lvwCoda").Items.Cast<ListViewItem>().Select(x => x.Text));
                    Assert.Equal("Da convertire", Column(page, "pacman", 3));
                    Assert.Contains(site.Requests, x => x.Contains("status=da_convertire") && x.Contains("game_name=pacman"));
                    Assert.Contains(site.Requests, x => x.Contains("videosnaps_uploaded") && x.Contains("elenco_giochi=pacman"));

                    Select(page, "lvwCoda", "galaga");
                    Click(page, "cmdCarica_Click");
                    Assert.Equal(0, Get<ListView>(page, "lvwCoda").Items.Count);
                    // Uploaded names have the form "[user date time] folder.zip". Sorting on the
                    // text from "] " puts galaga before pacman whatever the timestamps are.
                    var sent = Directory.GetFiles(ftp).Select(Path.GetFileName).OrderBy(x => x.Substring(x.IndexOf("] "))).ToArray();
                    Assert.Equal(2, sent.Length);
                    Assert.Matches(@"^\[snapper \d{4}-\d\d-\d\d \d\d\.\d\d\.\d\d\] galaga\.freeplay\." + today + @"\.zip$", sent[0]);
                    Assert.EndsWith("] pacman.shortplay." + today + ".zip", sent[1]);
                    // Each upload also removes its recording folder from input.
                    Assert.Empty(Directory.GetDirectories(input));
                }
            }
            finally
            {
                // The server process is killed and awaited whether the test passed or failed.
                server.Kill();
                server.WaitForExit();
            }
        }
    }
}
