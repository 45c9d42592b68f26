using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IxviVan.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, which they need because they share
    /// the ini file beside the exe, the PATH variable and the temp files.
    /// </summary>
    [Collection("app")]
    public class HomeTests
    {
        /// <summary>
        /// Searches nested controls too; taking element 0 throws IndexOutOfRangeException when no
        /// control has that name, so a renamed control fails the test at this point.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        private static Control Home(frmMain main, string name) => App.Field<Control>(main.fHome, name);

        /// <summary>
        /// Pumping messages after Show lets the work queued during startup run before the caller
        /// asserts on the form.
        /// </summary>
        private static frmMain Start()
        {
            var main = new frmMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Fills the home screen fields and runs the login handler with a null sender, the same way
        /// a click would but without needing the button to be enabled.
        /// </summary>
        private static void Login(frmMain main, string user, string token)
        {
            Home(main, "txtUtente").Text = user;
            Home(main, "txtToken").Text = token;
            App.Call(main.fHome, "cmdLogin_Click", null, EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>
        /// The pause is needed because Site adds lines to Requests from the process output handler
        /// on another thread. Without it, a request made just before the call might not be counted
        /// yet. The lock matches the one that handler takes.
        /// </summary>
        private static int Logins(Site site)
        {
            Thread.Sleep(300);
            lock (site.Requests) return site.Requests.Count(r => r.Contains("ajax=ixvivan_login"));
        }

        [Fact]
        public void LoginWithRightWrongAndEmptyToken()
        {
            using (var site = new Site("[system]\nlanguage=it\n"))
            using (var dialogs = new Dialogs())
            {
                var main = Start();
                Assert.False(main.data.user.is_logged);

                Login(main, "snapper", "token-snapper");
                Assert.Equal("snapper", main.data.user.username);
                Assert.Equal("snapper", main.data.user.videosnaps_nickname);
                Assert.True(Find(main, "lblMenuMameVideosnaps").Enabled);
                Assert.False(Find(main, "lblMenuAdmin").Visible);
                Assert.Equal("Collegato come snapper", Home(main, "lblStato").Text);

                // A wrong token must log the user out again, not just leave the earlier session in
                // place.
                Login(main, "snapper", "token-sbagliato");
                Assert.False(main.data.user.is_logged);
                Assert.False(Find(main, "lblMenuMameVideosnaps").Enabled);
                Assert.Contains("Login errato", dialogs.All);
                Assert.Equal("Non collegato", Home(main, "lblStato").Text);

                int logins = Logins(site);
                // A token of a single space counts as empty. The unchanged count on the next line
                // shows that the check happens before any request reaches the site.
                Login(main, "snapper", " ");
                Assert.Contains("Inserire l'utente del sito e il token di accesso", dialogs.All);
                Assert.Equal(logins, Logins(site));
                main.Close();
            }
        }

        [Fact]
        public void SettingsKeptAtCloseAndOfflineStartCallsNoSite()
        {
            using (var site = new Site("[system]\nlanguage=it\n"))
            using (var dialogs = new Dialogs())
            {
                var main = Start();
                // Close, not any save button, is what must persist these fields, since the reload
                // below runs right after main.Close.
                Home(main, "txtNome").Text = "Mario Rossi";
                Home(main, "txtMail").Text = "mario@example.org";
                Home(main, "txtComputer").Text = "PC sala giochi";
                Home(main, "txtUtente").Text = "snapper";
                Home(main, "txtToken").Text = "token-snapper";
                ((ComboBox)Home(main, "cboOnline")).SelectedIndex = 2;
                main.Close();

                var config = new ApplicationConfig();
                Assert.Equal(ApplicationConfig.GENERAL.Online.offline, config.general.online);
                Assert.Equal("Mario Rossi", config.general.real_name);
                Assert.Equal("mario@example.org", config.general.mail);
                Assert.Equal("PC sala giochi", config.general.computer_description);
                Assert.Equal("snapper", config.website.user_name);
                Assert.Equal("token-snapper", config.website.login_token);
                Assert.True(config.website.autologin);

                // Counted before the second start so that both the offline startup and the login
                // attempt can be shown to add no request.
                int requests;
                lock (site.Requests) requests = site.Requests.Count;
                main = Start();
                Assert.Equal("Offline", Home(main, "cboOnline").Text);
                Assert.False(main.data.user.is_logged);
                Assert.False(Find(main, "lblMenuMameDownload").Enabled);
                Assert.False(Find(main, "lblMenuMameConversion").Enabled);
                Assert.False(Find(main, "lblMenuMameVideosnaps").Enabled);
                Assert.True(Find(main, "lblMenuMameUtility").Enabled);

                App.Call(main.fHome, "cmdLogin_Click", null, EventArgs.Empty);
                Application.DoEvents();
                Assert.Contains("In modalità OFFLINE non è possibile accedere al sito", dialogs.All);
                Thread.Sleep(300);
                lock (site.Requests) Assert.Equal(requests, site.Requests.Count);
                main.Close();
            }
        }

        [Fact]
        public void AdminImportsTsvAndSetsAsideTheMalformedRow()
        {
            string tsv = Path.Combine(Path.GetTempPath(), "ixvivan-import.tsv");
            File.WriteAllText(tsv, "ROM\tNOME GIOCO\tSTATO\tAUTORE\tDATA\tNOTE\tVERSIONE\n" +
                "pacman\tPac-Man\tOK\tsnapper\t09/06/2022\tGameplay\t0.250\n" +
                "galaga\tGalaga\tPrenotato\tsnapper\t10/06/2022\t\t0.251\n" +
                "dkong\tDonkey Kong\tOK\n");
            // Stored admin credentials with autologin make Start log in by itself, so the admin
            // menu is visible without calling Login.
            using (var site = new Site("[system]\nlanguage=it\n[website]\nuser_name=site_admin\nlogin_token=token-admin\nautologin=1\n"))
            using (var dialogs = new Dialogs())
            {
                var main = Start();
                Assert.True(main.data.user.is_administrator);
                Assert.True(Find(main, "lblMenuAdmin").Visible);
                App.Call(main, "lblMenuAdmin_Click", null, EventArgs.Empty);

                Find(main.fAdmin, "txtFileTSV").Text = tsv;
                App.Call(main.fAdmin, "cmdImportaTSV_Click", null, EventArgs.Empty);
                Application.DoEvents();

                // The file has four lines: a header and three rows. Only the pacman and galaga
                // rows have all seven tab-separated fields. The header and the three-field dkong
                // row are the two written to the .ignorati file.
                Assert.Contains("4 elaborati e 2 scartati", dialogs.All);
                Assert.Equal(new[] { "ROM\tNOME GIOCO\tSTATO\tAUTORE\tDATA\tNOTE\tVERSIONE", "dkong\tDonkey Kong\tOK" }, File.ReadAllLines(tsv + ".ignorati"));
                Thread.Sleep(300);
                lock (site.Requests)
                {
                    // The status is lowercased and the day/month/year date is reordered into
                    // year-month-day before it is sent.
                    Assert.Contains(site.Requests, r => r.Contains("videosnaps_manage") && r.Contains("status=ok") && r.Contains("game_name=pacman") && r.Contains("date=2022-06-09"));
                    Assert.Contains(site.Requests, r => r.Contains("videosnaps_manage") && r.Contains("status=prenotato") && r.Contains("game_name=galaga"));
                }

                // a venue clip by file name, imported twice: one record, with its own entity and file name
                File.WriteAllText(tsv, "nes\\nes-smb.venue.2022-05-09.mp4\n");
                ((CheckBox)Find(main.fAdmin, "chkFormatoNomeFile")).Checked = true;
                // Importing the same clip twice must still leave exactly one matching request, as
                // Assert.Single below checks.
                App.Call(main.fAdmin, "cmdImportaMessTSV_Click", null, EventArgs.Empty);
                App.Call(main.fAdmin, "cmdImportaMessTSV_Click", null, EventArgs.Empty);
                Thread.Sleep(300);
                lock (site.Requests)
                    Assert.Single(site.Requests, r => r.Contains("status=ok") && r.Contains("software_name=smb") && r.Contains("entity=venue") && r.Contains("nome_file=nes-smb.venue.2022-05-09"));
                main.Close();
            }
            File.Delete(tsv);
            File.Delete(tsv + ".ignorati");
        }

        [Fact]
        public void UpdateLinkStaysUsableWhenObsoleteAndDownloadsTheZip()
        {
            // Raising the text after this tag from 1.0 to 1.1 is what the asserts expect to make
            // the running program obsolete. The menus stay disabled, but the update link stays
            // usable.
            using (new SitoModificato("<versione_richiesta>1.0<", "<versione_richiesta>1.1<"))
            using (var dialogs = new Dialogs())
            {
                var main = Start();
                Assert.True(main.data.setup.versione_obsoleta);
                Assert.Contains("Usare il link in basso a sinistra", dialogs.All);
                var link = Find(main, "lnkNuovaVersione");
                Assert.True(link.Visible);
                Assert.True(link.Enabled);
                Assert.Equal("Aggiorna alla versione 1.1", link.Text);
                Assert.False(Find(main, "lblMenuMameDownload").Enabled);

                string zip = Path.Combine(App.Folder, "tmp", "new_version.zip");
                var update = new frmUpdate { utility = main.utility, config = main.config, data = main.data, browser = main.browser };
                update.Show();
                App.Call(update, "cmdUpdate_Click", null, EventArgs.Empty);
                // At least 204800 bytes, that is 200 × 1024, proves that a real archive arrived
                // and not an error page.
                Assert.True(new FileInfo(zip).Length >= 204800);
                Assert.StartsWith("I file sono stati scaricati correttamente", Find(update, "lblMessaggio").Text);

                // Pointing the same download at a different archive must make the update stop with
                // a message and delete the partial zip.
                main.data.setup.url_download = main.data.setup.url_download.Replace("IxviVan-1.1.zip", "libav-11.3-win32.zip");
                App.Call(update, "cmdUpdate_Click", null, EventArgs.Empty);
                Application.DoEvents();
                Assert.Contains("Download interrotto", dialogs.All);
                Assert.False(File.Exists(zip));

                // a damaged download of many files (random contents stay as written in the zip, so a text in
                // them can be changed): the unpacker's errors fill its output pipe
                string damaged = Path.Combine(Path.GetTempPath(), "ixvivan-damaged.zip");
                // 2000 entries of 200 bytes each, every one starting with the same marker text.
                // Random(i) makes the contents repeat from run to run.
                using (var archive = new ZipArchive(File.Create(damaged), ZipArchiveMode.Create))
                    for (int i = 0; i < 2000; i++)
                    {
                        var content = new byte[200];
                        new Random(i).NextBytes(content);
                        Encoding.ASCII.GetBytes("contenuto").CopyTo(content, 0);
                        using (var entry = archive.CreateEntry("IxviVan/lib/file" + i + ".dat").Open()) entry.Write(content, 0, content.Length);
                    }
                // Code page 28591 maps each byte 0 to 255 to one character and back. The round
                // trip therefore keeps every byte except the replaced marker, and the stored
                // checksums no longer match the contents.
                var latin1 = Encoding.GetEncoding(28591);
                File.WriteAllBytes(damaged, latin1.GetBytes(latin1.GetString(File.ReadAllBytes(damaged)).Replace("contenuto", "Contenuto")));
                main.data.setup.url_download = new Uri(damaged).AbsoluteUri;
                // If the update handler has not returned within 120000 ms, the timer ends the
                // whole test process instead of letting the run hang. Disposing the timer cancels
                // it once the call returns.
                using (new System.Threading.Timer(_ => Environment.FailFast("frmUpdate hangs on the unpacker"), null, 120000, Timeout.Infinite))
                    App.Call(update, "cmdUpdate_Click", null, EventArgs.Empty);
                Assert.Contains("CRC Failed", dialogs.All);
                File.Delete(damaged);
                update.Close();
                main.Close();
            }
        }

        [Fact]
        public void UpdateFormSaysUpToDateOnTheCurrentRelease()
        {
            // The site's latest version is set to the running assembly's major.minor, so the
            // update form has nothing newer to offer and hides its button.
            using (new SitoModificato("<versione>1.1<", "<versione>" + typeof(frmMain).Assembly.GetName().Version.ToString(2) + "<"))
            using (new Dialogs())
            {
                var main = Start();
                var update = new frmUpdate { utility = main.utility, config = main.config, data = main.data, browser = main.browser };
                update.Show();
                Assert.Equal("Il programma è aggiornato all'ultima versione disponibile", Find(update, "lblMessaggio").Text);
                Assert.False(Find(update, "cmdUpdate").Visible);
                update.Close();
                main.Close();
            }
        }

        /// <summary>
        /// The site stand-in started as Site starts it, with a copy of its data where each pair of texts is
        /// replaced (Site takes no data changes).
        /// </summary>
        private sealed class SitoModificato : IDisposable
        {
            private readonly Process process;
            private readonly string data = Path.GetTempFileName();

            public SitoModificato(params string[] sostituzioni)
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();

                string text = File.ReadAllText(Path.Combine(App.Stubs, "AdbSite", "site-data.xml"));
                // Entries are taken in pairs, text to find followed by its replacement, so an odd
                // count throws on the last i + 1.
                for (int i = 0; i < sostituzioni.Length; i += 2) text = text.Replace(sostituzioni[i], sostituzioni[i + 1]);
                File.WriteAllText(data, text);
                string exe = Path.Combine(App.Stubs, "AdbSite", "bin", new DirectoryInfo(App.Folder).Parent.Name, "net48", "AdbSite.exe");
                // Output is not redirected here, unlike in Site, so no requests are recorded and
                // the tests that use this class only look at the form.
                process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + data + "\"") { UseShellExecute = false });
                // Retries the connection every 100 ms. Once i reaches 150 or the process has
                // exited, the filter stops catching, and the SocketException ends the constructor.
                for (int i = 0; ; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) when (i < 150 && !process.HasExited) { Thread.Sleep(100); }
                }
                // Only the home page and language are written, so no stored login or online mode
                // from an earlier test carries over.
                App.WriteIni("[system]\nhome_page=http://127.0.0.1:" + port + "\nlanguage=it\n");
            }

            public void Dispose()
            {
                // The data file is deleted only after WaitForExit, when the killed process no
                // longer has it open.
                process.Kill();
                process.WaitForExit();
                process.Dispose();
                File.Delete(data);
            }
        }
    }
}
