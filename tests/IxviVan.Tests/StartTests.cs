/*
 * Checks that ApplicationConfig writes and reads back its ini and falls back to defaults for
 * absent keys. It also checks that frmMain reports a start-up config error, starts without a site,
 * and saves its size, place and language when closed. Each test first rewrites the ini with
 * App.WriteIni, so no state carries over from an earlier test.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IxviVan.Tests
{
    [Collection("app")]
    public class StartTests
    {
        [Fact]
        public void IniRoundTripThroughApplicationConfig()
        {
            // home_page is written only to the ini here; finding it again after Save shows that
            // the save keeps keys the code did not set.
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\n");
            var config = new ApplicationConfig();
            config.general.real_name = "Mario Rossi";
            config.general.online = ApplicationConfig.GENERAL.Online.offline;
            config.form.size = new Size(900, 650);
            config.mame_download.entity = new System.Collections.Generic.List<string> { "snap", "titles" };
            config.website.autologin = false;
            Assert.True(config.Save());

            var again = new ApplicationConfig();
            Assert.Equal("Mario Rossi", again.general.real_name);
            Assert.Equal(ApplicationConfig.GENERAL.Online.offline, again.general.online);
            Assert.Equal(new Size(900, 650), again.form.size);
            Assert.Equal(new[] { "snap", "titles" }, again.mame_download.entity);
            Assert.False(again.website.autologin);
            Assert.Equal("http://127.0.0.1:1", again.system.home_page);
        }

        [Fact]
        public void MissingKeysGiveTheDefaults()
        {
            App.WriteIni("[system]\n");
            var config = new ApplicationConfig();
            Assert.Equal(ApplicationConfig.GENERAL.Online.automatico, config.general.online);
            // An absent location reads as X = int.MinValue rather than 0.
            Assert.Equal(int.MinValue, config.form.location.X);
            Assert.Empty(config.mame_download.entity);
        }

        [Fact]
        public void ConfigErrorAtStartIsShown()
        {
            // a file named tmp where the config makes its working folder
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\n");
            // The real tmp folder is moved aside and a plain file of the same name put in its
            // place, so creating the working folder fails at start; the finally block deletes the
            // file and moves the folder back even when an assertion fails.
            string tmp = System.IO.Path.Combine(App.Folder, "tmp");
            System.IO.Directory.CreateDirectory(tmp);
            System.IO.Directory.Move(tmp, tmp + ".test");
            System.IO.File.WriteAllText(tmp, "");
            try
            {
                using (var dialogs = new Dialogs())
                {
                    new frmMain().Show();
                    Application.DoEvents();
                    // The error dialog has to name the path that could not be used.
                    Assert.Contains(tmp, dialogs.All);
                }
            }
            finally
            {
                System.IO.File.Delete(tmp);
                System.IO.Directory.Move(tmp + ".test", tmp);
            }
        }

        [Fact]
        public void MainWindowStartsWithoutTheSiteAndKeepsItsPlace()
        {
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n");
            using (var dialogs = new Dialogs())
            {
                var main = new frmMain();
                main.Show();
                Application.DoEvents();
                Assert.Contains("Arcade Database", dialogs.All);
                Assert.Equal("Video snaps", main.Controls.Find("lblMenuMameVideosnaps", true)[0].Text);
                Assert.Equal("Conversione", main.Controls.Find("lblMenuMameConversion", true)[0].Text);
                // Switching to English relabels the menu at once; Close then saves size, location
                // and language to the ini read by the new ApplicationConfig.
                App.Call(main, "picLangEng_Click", main, System.EventArgs.Empty);
                Assert.Equal("Conversion", main.Controls.Find("lblMenuMameConversion", true)[0].Text);
                main.Size = new Size(820, 610);
                main.Location = new Point(30, 40);
                main.Close();
            }
            var config = new ApplicationConfig();
            Assert.Equal(new Size(820, 610), config.form.size);
            Assert.Equal(new Point(30, 40), config.form.location);
            Assert.Equal("en", config.system.language);
            // Puts the thread UI culture back to en so later tests in the shared collection start
            // from it.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
        }
    }
}
