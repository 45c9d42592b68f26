/*
 * Drives the MESS video snaps page end to end through its UI and checks list rows, dialog texts,
 * site requests and files on disk. Each test writes an ini into a Site, opens the page through
 * frmMain, sets control fields and calls private handlers by name through the App helpers. The
 * constructor copies the emulator executable into a fresh temp folder as mess.exe and empties the
 * recording queue folder. Dispose undoes that per-test state. Modal forms opened by a handler are
 * answered by timers from When or SaveAs, so those timers must be registered before the click that
 * shows the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static IxviVan.Tests.App;

namespace IxviVan.Tests
{
    /// <summary>
    /// The MESS video snaps page against the site stand-in (system nes, list nes: smb, zelda with an error
    /// by snapper, metroid), with the emulator stand-in as mess.exe.
    /// </summary>
    [Collection("app")]
    public class MessVideoSnapsTests : IDisposable
    {
        /// <summary>
        /// A unique temp folder per test instance holds mess.exe and any output files, and Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string mess = Path.Combine(Path.GetTempPath(), "ixvivan-mess-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The recording queue folder. Recordings land here in subfolders named
        /// "&lt;system&gt;-&lt;software&gt;.&lt;entity&gt;.&lt;yyyy-MM-dd&gt;", as the queue tests
        /// assert.
        /// </summary>
        private readonly string input = Path.Combine(App.Folder, "tmp", "videosnaps", "input.mess");
        /// <summary>
        /// Taken in the same yyyy-MM-dd form that the recording folder names and uploaded zip names
        /// end with.
        /// </summary>
        private readonly string today = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Timers from When and SaveAs are kept here so Dispose can dispose them after the test.
        /// </summary>
        private readonly List<System.Windows.Forms.Timer> timers = new List<System.Windows.Forms.Timer>();
        /// <summary>
        /// Created lazily by Open and shared by every Open call in a test. A test that closes it
        /// itself sets it back to null so Dispose skips it.
        /// </summary>
        private frmMain main;

        public MessVideoSnapsTests()
        {
            Directory.CreateDirectory(mess);
            // The page's mess_exe setting in Ini points at this copy, so recording, testing and
            // conversion all run this executable.
            File.Copy(Path.Combine(App.Stubs, "emulator", "mame.exe"), Path.Combine(mess, "mess.exe"));
            // Only subfolders are removed, which clears recordings left by an earlier test. Plain
            // files in the folder stay.
            if (Directory.Exists(input))
                foreach (string dir in Directory.GetDirectories(input)) Directory.Delete(dir, true);
        }

        public void Dispose()
        {
            // Timers are disposed before the main form closes, so none can tick into a closing
            // form.
            timers.ForEach(x => x.Dispose());
            if (main != null) main.Close();
            // Environment variables are process-wide. Clearing the one set by the short-intro case
            // keeps it from reaching the next recording.
            Environment.SetEnvironmentVariable("MAME_STUB_TIMECODE", null);
            Directory.Delete(mess, true);
        }

        /// <summary>
        /// Extra keys in system land in the unnamed block after language=it, ahead of [website].
        /// filter_machine=nes preselects the nes system, and mess_exe targets the executable copied
        /// in the constructor.
        /// </summary>
        private string Ini(string system = "") => "language=it\n" + system + "[website]\nlogin_token=token-snapper\n" +
            "[mess_videosnaps]\nfilter_machine=nes\nmess_exe=" + Path.Combine(mess, "mess.exe") + "\n";

        /// <summary>Logs in as the user and opens the page from the MESS "Video snaps" menu item.</summary>
        private frmMessVideoSnaps Open(string user = "snapper")
        {
            // The main form is reused across calls, so a second Open in a test only switches user
            // and reopens the page.
            if (main == null)
            {
                main = new frmMain();
                main.Show();
                Application.DoEvents();
            }
            // The user is set straight on the data object. AbilitaOperazioni must run next so the
            // menu items reflect that user before the click.
            main.data.user = new ApplicationData.USER { username = user, videosnaps_nickname = user };
            main.AbilitaOperazioni();
            App.Call(main, "lblMenuMessVideosnaps_Click", main, EventArgs.Empty);
            // Index 1 is the tab the tests work on. DoEvents lets the selection take effect before
            // the page is returned.
            Get<TabControl>(main.fMessVideoSnaps, "tabVideosnaps").SelectedIndex = 1;
            Application.DoEvents();
            return main.fMessVideoSnaps;
        }

        private static T Get<T>(Form page, string name) => App.Field<T>(page, name);

        /// <summary>
        /// Column 0 is the software name in lvwGames. The queue list keeps the software in column
        /// 2, so callers pass list "lvwCoda" and column 2.
        /// </summary>
        private static string[] Rows(Form page, string list = "lvwGames", int column = 0) =>
            Get<ListView>(page, list).Items.Cast<ListViewItem>().Select(x => x.SubItems[column].Text).ToArray();


        private static bool Enabled(Form page, string button) => Get<Button>(page, button).Enabled;

        /// <summary>
        /// The returned timer acts on the first form of type T that appears. It is stored so
        /// Dispose releases it.
        /// </summary>
        private void When<T>(Action<T> act) where T : Form => timers.Add(App.When(act));

        /// <summary>
        /// Fills the note prompt and confirms it. It must be called before the status click that
        /// opens the prompt.
        /// </summary>
        private void Note(string text) => When<frmNoteGioco>(f => { App.Field<TextBox>(f, "txtInput").Text = text; App.Call(f, "cmdOk_Click", f, EventArgs.Empty); });

        /// <summary>A videosnaps_manage request to the site as another user, e.g. the administrator.</summary>
        private static void Manage(Site site, string token, string query) =>
            new WebClient().DownloadString(site.Url + "/service_mess.php?ajax=videosnaps_manage&login_token=" + token + "&software_list=nes&entity=shortplay&" + query);

        /// <summary>
        /// Opens the page as snapper, selects the software and records a shortplay. The emulator
        /// run adds one entry to the queue.
        /// </summary>
        private frmMessVideoSnaps Record(string software = "smb")
        {
            var page = Open();
            Select(page, "lvwGames", software);
            Click(page, "cmdRegistraPartita_Click");
            return page;
        }

        [Fact]
        public void SoftwareListLoadsForTheSystemFiltersAndPages()
        {
            using (var site = new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Open();
                // Comes from filter_machine=nes in Ini.
                Assert.Equal("nes", ((MessSystemData)Get<ComboBox>(page, "cboSistema").SelectedItem).name);
                Assert.Equal(new[] { "", "NTSC" }, Get<ComboBox>(page, "cboCompatibilita").Items.Cast<string>());
                Assert.Equal(new[] { "metroid", "smb", "zelda" }, Rows(page));
                Assert.Equal(new[] { "nes", "nes", "nes" }, Rows(page, "lvwGames", 1));
                Assert.Equal("The Legend of Zelda", Column(page, "zelda", 2));
                Assert.Equal("ERRORE", Column(page, "zelda", 4));
                Assert.Equal("audio fuori sincrono", Column(page, "zelda", 7));
                Assert.Equal("3 software", Get<Label>(page, "lblTotals").Text);

                // Index 1 selects the nes list. Then setting the compatibility sends a request
                // carrying all three filters, and only smb and zelda come back.
                Get<ComboBox>(page, "cboSoftwareList").SelectedIndex = 1;
                Get<ComboBox>(page, "cboCompatibilita").SelectedItem = "NTSC";
                Assert.Contains(site.Requests, x => x.Contains("machine=nes&software_list=nes&compatibilita=NTSC"));
                Assert.Equal(new[] { "smb", "zelda" }, Rows(page));
                // Clicking column 0 again reverses the order to descending, which is later saved
                // as sort_asc false.
                App.Call(page, "lvwGames_ColumnClick", page, new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "zelda", "smb" }, Rows(page));

                Get<TextBox>(page, "txtGameFilter").Text = "ZELDA";
                // The text filter is applied on the refresh tick and matches regardless of case:
                // "ZELDA" finds zelda.
                Click(page, "tmrRefresh_Tick");
                Assert.Equal(new[] { "zelda" }, Rows(page));
                Assert.Equal(System.Drawing.Color.Green, Get<ListView>(page, "lvwGames").Items[0].ForeColor);
                Get<TextBox>(page, "txtGameFilter").Text = "";
                // The free-status filter keeps smb only, because zelda is in error and metroid is
                // already out through NTSC.
                Click(page, "optStatoLiberi_Click");
                Assert.Equal(new[] { "smb" }, Rows(page));

                // the page the site gives back replaces the one asked for
                Get<TextBox>(page, "txtPageNumber").Text = "7";
                // Page 7 is requested on leave, but the site answers with page 1 of 1, so the box
                // and both navigation buttons follow the answer.
                Click(page, "txtPageNumber_Leave");
                Assert.Equal("1", Get<TextBox>(page, "txtPageNumber").Text);
                Assert.Equal("/ 1", Get<Label>(page, "lblTotalPages").Text);
                Assert.False(Enabled(page, "cmdNextPage") || Enabled(page, "cmdPrevPage"));
                Assert.Contains(site.Requests, x => x.Contains("page_number=7"));
                Assert.Equal("", dialogs.All);

                // Closing the main form saves the filters. A fresh ApplicationConfig reads them
                // back as stored.
                main.Close();
                main = null;
                var config = new ApplicationConfig();
                Assert.Equal("nes", config.mess_videosnaps.filter_software_list);
                Assert.Equal("NTSC", config.mess_videosnaps.filter_compatibilita);
                Assert.Equal("libero", config.mess_videosnaps.filter_stato);
                Assert.False(config.mess_videosnaps.sort_asc);
            }
        }

        [Fact]
        public void SavedListOrSystemNotOfferedSelectsAll()
        {
            // gba is not among the offered lists, so the list combo falls back to index 0.
            using (new Site(Ini() + "filter_software_list=gba\n"))
            using (new Dialogs())
            {
                Assert.Equal(0, Get<ComboBox>(Open(), "cboSoftwareList").SelectedIndex);
                // Returning home first makes the next Open rebuild the page from config, where
                // snes is not an offered system and index 0 is chosen.
                main.AttivaVoce(ADB.VoceMenu.HOME);
                main.config.mess_videosnaps.filter_machine = "snes";
                Assert.Equal(0, Get<ComboBox>(Open(), "cboSistema").SelectedIndex);
            }
        }

        [Fact]
        public void DetailEnablesTheButtonsByStatusAndTestRunsTheEmulator()
        {
            using (var site = new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Open();
                // The author in error may record or reserve again, but may neither free the entry
                // nor mark it as error.
                Select(page, "lvwGames", "zelda");  // error, by snapper
                Assert.Equal("nes / zelda", Get<Label>(page, "lblGameName").Text);
                Assert.True(Enabled(page, "cmdRegistraPartita") && Enabled(page, "cmdStatoPrenota"));
                Assert.False(Enabled(page, "cmdStatoLibero") || Enabled(page, "cmdStatoErrore"));
                Assert.True(Get<Label>(page, "lblNotaGioco").Visible);
                Assert.False(Get<Button>(page, "cmdStatoFinito").Visible);

                // The administrator reserves smb straight through the site. MostraGiochi then
                // reloads the list so the page sees the new status.
                Manage(site, "token-admin", "status=prenotato&id=0&software_name=smb&author=site_admin");
                App.Call(page, "MostraGiochi", true, false);
                Select(page, "lvwGames", "smb");  // reserved by another author
                Assert.False(Enabled(page, "cmdRegistraPartita") || Enabled(page, "cmdStatoPrenota") || Enabled(page, "cmdStatoLibero"));
                // Testing stays available whatever the status. It asks the site for
                // ixvivan_play_setup with the selected machine, software and list.
                Assert.True(Enabled(page, "cmdProvaGioco"));

                Click(page, "cmdProvaGioco_Click");
                Assert.Contains(site.Requests, x => x.Contains("service_mess.php?ajax=ixvivan_play_setup") && x.Contains("machine=nes&software_name=smb&software_list=nes"));
                Assert.Equal("", dialogs.All);
            }
        }

        /// <summary>frmMessVideoSnaps.PrenotaGioco: who may reserve a software after the site's check.</summary>
        [Fact]
        public void ReservationRules()
        {
            using (var site = new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Open();
                // PrenotaGioco returns the reservation id, or 0 when the reservation is refused or
                // not needed.
                Func<string, int> reserve = software => (int)App.Call(page, "PrenotaGioco", "nes", software, "shortplay");
                int id = reserve("smb");
                Assert.True(id > 0);  // free
                Assert.Equal(0, (int)App.Call(page, "PrenotaGioco", "nes", "smb", "freeplay"));  // freeplay needs none
                // Reserving again what one already holds returns the same id, not a new one.
                Assert.Equal(id, reserve("smb"));  // own reservation
                Assert.True(reserve("zelda") > 0);  // own error
                Assert.Equal("", dialogs.All);

                // A reservation by another user is refused with a message naming that user.
                Manage(site, "token-admin", "status=prenotato&id=0&software_name=metroid&author=site_admin");
                Assert.Equal(0, reserve("metroid"));
                Assert.Contains("Il gioco nes / metroid è stato prenotato da site_admin", dialogs.All);

                // Once the administrator marks smb as ok, the user is asked whether to go on
                // despite the published video. No gives 0, and Yes keeps the same id.
                Manage(site, "token-admin", "status=ok&id=" + id + "&software_name=smb&author=site_admin");
                dialogs.Answer = DialogResult.No;
                Assert.Equal(0, reserve("smb"));
                Assert.Contains("ha già un video pubblicato da site_admin", dialogs.All);
                dialogs.Answer = DialogResult.Yes;
                Assert.Equal(id, reserve("smb"));

                // Even the user's own entry is refused once it waits for conversion. Texts are
                // cleared so the check sees only this message.
                Manage(site, "token-snapper", "status=da_convertire&id=" + id + "&software_name=smb&author=snapper");
                dialogs.Texts.Clear();
                Assert.Equal(0, reserve("smb"));
                Assert.Contains("è stato prenotato da snapper", dialogs.All);
            }
        }

        [Fact]
        public void StatusButtonsChangeTheSoftwareStatus()
        {
            using (new Site(Ini()))
            using (new Dialogs())
            {
                var page = Open();
                Select(page, "lvwGames", "smb");
                // Reserving fills the status column (4) and the author column (6) with the
                // logged-in user.
                Click(page, "cmdStatoPrenota_Click");
                Assert.Equal("Prenotato", Column(page, "smb", 4));
                Assert.Equal("snapper", Column(page, "smb", 6));

                Note("controllare il suono");
                Click(page, "cmdStatoNota_Click");
                Assert.Equal("controllare il suono", Column(page, "smb", 7));

                Note("rom sbagliata");
                Click(page, "cmdStatoErrore_Click");
                Assert.Equal("ERRORE", Column(page, "smb", 4));

                // Switches to the administrator on the same main form. Only this user is then
                // expected to free or finish the entry.
                page = Open("site_admin");
                Select(page, "lvwGames", "smb");
                Click(page, "cmdStatoLibero_Click");
                Assert.Equal("-", Column(page, "smb", 4));

                // The list is reloaded after each status change, so the row is selected again
                // before the next click.
                Select(page, "lvwGames", "smb");
                // The finishing click also opens the note prompt, answered here with empty text.
                Note("");
                Click(page, "cmdStatoFinito_Click");
                Assert.Equal("OK", Column(page, "smb", 4));
            }
        }

        [Fact]
        public void RecordingLandsInTheQueueAndShortPartsAreRejected()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                // The queue row shows system, list, software, entity, formatted date and a
                // duration of 11 seconds taken from the recording's timecode file.
                var page = Record();
                Assert.Equal("Partita registrata e messa in coda", dialogs.All.Trim());
                var item = Get<ListView>(page, "lvwCoda").Items.Cast<ListViewItem>().Single();
                Assert.Equal(new[] { "nes", "nes", "smb", "shortplay", Format.Date(today.Replace("-", "")), "00:00:11.000" },
                    item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
                string folder = Path.Combine(input, "nes-smb.shortplay." + today);
                Assert.True(File.Exists(Path.Combine(folder, "nes-smb.inp")));
                Assert.True(File.Exists(Path.Combine(folder, "nes-smb.inp.timecode")));
                var info = File.ReadAllLines(Path.Combine(folder, "nes-smb.info"));
                Assert.Contains("SOFTWARE_LIST=nes", info);
                // The .info file ties the recording to the reservation id held in the queue item's
                // Tag.
                Assert.Contains("VIDEOSNAPS=" + ((UtilityADB.SavedGameData)item.Tag).videosnaps_id, info);
                Assert.Equal("Prenotato", Column(page, "smb", 4));

                dialogs.Texts.Clear();
                // With these timecodes the intro is shorter than 4 seconds, so the recording is
                // rejected and no folder is left in the queue.
                Environment.SetEnvironmentVariable("MAME_STUB_TIMECODE", "1000,3000,4000,10000");
                Record("zelda");
                Assert.Contains("la durata dell'INTRO deve essere di almeno 4 secondi", dialogs.All);
                Assert.False(Directory.Exists(Path.Combine(input, "nes-zelda.shortplay." + today)));
            }
        }

        [Fact]
        public void QueueListsTheRecordingsEditsTheirTimesAndDeletesThem()
        {
            using (new Site(Ini()))
            using (new Dialogs())
            {
                // A folder with a well-formed name is read back into the queue. The three odd
                // names do not parse and are skipped, and they survive "delete all".
                Directory.CreateDirectory(Path.Combine(input, "nes-metroid.freeplay.2024-01-03"));
                foreach (string name in new[] { "junk", "nes.x.y", "a.b" })
                    Directory.CreateDirectory(Path.Combine(input, name));
                var page = Record();
                var queue = Get<ListView>(page, "lvwCoda").Items.Cast<ListViewItem>().Select(x => (UtilityADB.SavedGameData)x.Tag).ToList();
                // The date part of the folder name becomes date_gameplay, and the queue is ordered
                // with the older recording first.
                Assert.Equal(new[] { "nes-metroid.freeplay.2024-01-03", "nes-smb.shortplay." + today }, queue.Select(x => x.folder_name));
                Assert.Equal(new[] { "nes", "metroid", "freeplay", "2024-01-03" }, new[] { queue[0].system_name, queue[0].game_name, queue[0].entity, queue[0].date_gameplay });
                Assert.Equal(11000, queue[1].durata_millisecondi);
                // Delete stays disabled until a queue row is selected.
                Assert.False(Enabled(page, "cmdElimina"));

                Select(page, "lvwCoda", "smb", 2);
                // The edit form is answered by selecting row 3 only, setting 14 seconds and
                // saving, so the timecode file's GAMEPLAY_STOP moves to 14000 ms.
                When<frmTimecodeEdit>(f =>
                {
                    var rows = App.Field<ListView>(f, "lvwTempi");
                    rows.Items[0].Selected = false;
                    rows.Items[3].Selected = true;  // GAMEPLAY_STOP
                    App.Field<NumericUpDown>(f, "numSecondi").Value = 14;
                    App.Call(f, "cmdSalva_Click", f, EventArgs.Empty);
                });
                Click(page, "cmdModificaTempi_Click");
                var times = new UtilityADB.TimeCodeFile(Path.Combine(input, "nes-smb.shortplay." + today, "nes-smb.inp.timecode"));
                Assert.Equal(14000, times.TagGameplayStop().msec_start);

                Select(page, "lvwCoda", "metroid", 2);
                Assert.True(Enabled(page, "cmdElimina") && Enabled(page, "cmdConvertiMP4") && Enabled(page, "cmdModificaTempi"));
                // Delete removes only the selected recording's folder. "Delete all" then empties
                // the queue but leaves the unparsed folders.
                Click(page, "cmdElimina_Click");
                Assert.Equal(new[] { "smb" }, Rows(page, "lvwCoda", 2));
                Click(page, "cmdEliminaTutto_Click");
                Assert.Empty(Rows(page, "lvwCoda"));
                Assert.Equal(new[] { "a.b", "junk", "nes.x.y" }, Directory.GetDirectories(input).Select(Path.GetFileName).OrderBy(x => x));
            }
        }

        [Fact]
        public void QueueConvertsToMp4()
        {
            // the library as the download leaves it
            Utility.CopyDirectory(Path.Combine(App.Stubs, "lib", "libav-11.3-win32"), Path.Combine(App.Folder, "lib", "libav-11.3-win32"), true);
            using (var site = new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Record();
                dialogs.Texts.Clear();
                var partita = (UtilityADB.SavedGameData)Get<ListView>(page, "lvwCoda").Items[0].Tag;
                string mp4 = Path.Combine(mess, "smb.mp4");
                // The conversion is built directly from the queued recording. ConvertToVideo
                // reports success as true and asks the site for ixvivan_metadata for smb.
                var conversion = new UtilityADB.VideoConversion(main.config, partita) { output_type = UtilityADB.VideoConversion.OutputType.mp4, output_file_name = mp4 };
                Assert.True((bool)App.Call(page, "ConvertToVideo", conversion, "mp4"));
                Assert.True(new FileInfo(mp4).Length > 1000);
                Assert.Contains(site.Requests, x => x.Contains("service_mess.php?ajax=ixvivan_metadata") && x.Contains("software_name=smb"));
                Assert.Equal("", dialogs.All);
            }
        }

        /// <summary>Answers Mono's save dialog with the file, as the user types its name and clicks Save.</summary>
        private void SaveAs(string file)
        {
            // Polls every 100 ms. The tick runs inside the modal dialog's message loop, which is
            // why it can reach the dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                if (form == null) return;
                // Stopped on the first visible dialog, so the file name is entered only once.
                timer.Stop();
                var dialog = App.Field<FileDialog>(form, "owner");
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = file;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
            };
            timer.Start();
            timers.Add(timer);
        }

        [Fact]
        public void VideoDownloadSavesThePublishedVideo()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Open();
                Select(page, "lvwGames", "smb");
                // smb has no published video, so the download link is disabled. For metroid the
                // mp4_ms choice stays disabled while mp4 is used.
                Assert.False(Get<LinkLabel>(page, "lnkVideoDownload").Enabled);
                Select(page, "lvwGames", "metroid");  // published by site_admin
                Assert.True(Get<LinkLabel>(page, "lnkVideoDownload").Enabled);
                var items = Get<ContextMenuStrip>(page, "mnuVideoDownload").Items.OfType<ToolStripMenuItem>().ToList();
                Assert.False(items.Single(x => (string)x.Tag == "mp4_ms").Enabled);

                string file = Path.Combine(mess, "video.mp4");
                // Registered before the menu click, because the click opens the modal save dialog.
                SaveAs(file);
                App.Call(page, "mnuVideoDownload_Click", items.Single(x => (string)x.Tag == "mp4"), EventArgs.Empty);
                Assert.Equal("video snap stand-in nes/videosnaps/metroid.mp4", File.ReadAllText(file));
                Assert.Equal("Video scaricato correttamente", dialogs.All.Trim());
            }
        }

        [Fact]
        public void ReleaseAndErrorAskAboutTheUnsentRecording()
        {
            using (new Site(Ini()))
            using (var dialogs = new Dialogs())
            {
                var page = Record();
                dialogs.Texts.Clear();
                // Answering No to the unsent-recording question keeps both the queued recording
                // and the reservation.
                dialogs.Answer = DialogResult.No;
                // Index 0 selects all systems, so the check runs with no system filter.
                Get<ComboBox>(page, "cboSistema").SelectedIndex = 0;  // (tutti)
                Select(page, "lvwGames", "smb");
                Click(page, "cmdStatoLibero_Click");
                Assert.Contains("ha una o più partite non ancora spedite al server", dialogs.All);
                Assert.Equal(new[] { "smb" }, Rows(page, "lvwCoda", 2));
                Assert.Equal("Prenotato", Column(page, "smb", 4));

                // Answering Yes drops the queued recording, and the entry is then marked as error
                // with the note.
                dialogs.Answer = DialogResult.Yes;
                Note("partita da rifare");
                Select(page, "lvwGames", "smb");
                Click(page, "cmdStatoErrore_Click");
                Assert.Empty(Rows(page, "lvwCoda"));
                Assert.Equal("ERRORE", Column(page, "smb", 4));
            }
        }

        [Fact]
        public void UploadZipsSendsByFtpAndMarksTheSoftwareToConvert()
        {
            string ftp = Path.Combine(mess, "ftp");
            Directory.CreateDirectory(ftp);
            // Binding port 0 lets the system pick a free port. It is released at once so the FTP
            // server can take it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // the server keeps files up to 8 KB (ulimit -f 16) and aborts the transfer of a larger one
            var server = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"ulimit -f 16; exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + ftp + " -u '<FTP_USERNAME>' -P '<FTP_PASSWORD>'\"") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                // Connection is retried up to 100 times at 100 ms, about 10 seconds. After that
                // the SocketException is no longer caught and the test fails.
                for (int i = 0; ; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) when (i < 100) { Thread.Sleep(100); }
                }
                // upload_ftp goes in the leading block of the ini, next to language.
                using (var site = new Site(Ini("upload_ftp=ftp://127.0.0.1:" + port + "/\n")))
                using (var dialogs = new Dialogs())
                {
                    // One shortplay of smb and one freeplay of metroid are queued, then the page
                    // goes back to shortplay.
                    var page = Record();
                    Click(page, "optGiocoFreeplay_Click");
                    Select(page, "lvwGames", "metroid");
                    Click(page, "cmdRegistraPartita_Click");
                    Click(page, "optGiocoShortplay_Click");
                    dialogs.Texts.Clear();

                    // Uploading everything sends only the shortplay. smb moves to "Da convertire",
                    // and the site gets both the status change and videosnaps_uploaded.
                    Click(page, "cmdCaricaTutto_Click");  // freeplay only when asked
                    Assert.Equal("1 partita inviata", dialogs.All.Trim());
                    Assert.Equal(new[] { "metroid" }, Rows(page, "lvwCoda", 2));
                    Assert.Equal("Da convertire", Column(page, "smb", 4));
                    Assert.Contains(site.Requests, x => x.Contains("status=da_convertire") && x.Contains("software_name=smb&software_list=nes"));
                    Assert.Contains(site.Requests, x => x.Contains("videosnaps_uploaded") && x.Contains("elenco_giochi=nes-smb"));

                    Select(page, "lvwCoda", "metroid", 2);
                    // A freeplay is sent only when it is selected and uploaded on its own.
                    Click(page, "cmdCarica_Click");
                        Assert.Empty(Rows(page, "lvwCoda"));
                    var sent = Directory.GetFiles(ftp).Select(Path.GetFileName).ToArray();
                    Assert.Equal(2, sent.Length);
                    string smb = sent.Single(x => x.EndsWith("] nes-smb.shortplay." + today + ".zip"));
                    // Each uploaded zip name starts with "[user date time] " ahead of the folder
                    // name, and the zip includes the timecode file.
                    Assert.Matches(@"^\[snapper \d{4}-\d\d-\d\d \d\d\.\d\d\.\d\d\] ", smb);
                    Assert.Single(sent, x => x.EndsWith("] nes-metroid.freeplay." + today + ".zip"));
                    var listing = Process.Start(new ProcessStartInfo("7z", "l \"" + Path.Combine(ftp, smb) + "\"") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
                    Assert.Contains("nes-smb.inp.timecode", listing);
                    // Queue folders are removed after a successful upload.
                    Assert.Empty(Directory.GetDirectories(input));

                    Click(page, "optGiocoFreeplay_Click");
                    Select(page, "lvwGames", "metroid");
                    Click(page, "cmdRegistraPartita_Click");
                    string folder = Path.Combine(input, "nes-metroid.freeplay." + today);
                    // 30000 random bytes, seeded with 1, push the zip beyond the server's size
                    // limit. The upload fails and the folder is kept.
                    var bytes = new byte[30000];
                    new Random(1).NextBytes(bytes);
                    File.WriteAllBytes(Path.Combine(folder, "nvram.bin"), bytes);
                    dialogs.Texts.Clear();
                    Select(page, "lvwCoda", "metroid", 2);
                    Click(page, "cmdCarica_Click");
                    Assert.Contains("Caricamento file non riuscito", dialogs.All);
                    Assert.True(Directory.Exists(folder));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the server process never outlives the
                // test.
                server.Kill();
                server.WaitForExit();
            }
        }
    }
}
