/*
 * Starts the main window against a local Site and checks that the values it answers reach the
 * setup data, the emulator list, the config and the menu states. The Dialogs scope must not see
 * the no-site dialog text that StartTests expects when the home page cannot be reached.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxviVan.Tests
{
    /// <summary>
    /// Tests in the app collection share one ini, app folder and thread culture, so xUnit runs them
    /// one at a time.
    /// </summary>
    [Collection("app")]
    public class SiteTests
    {
        /// <summary>
        /// Searches child controls recursively by name; indexing [0] throws if no control has that
        /// name, which fails the test.
        /// </summary>
        private static bool Enabled(frmMain main, string name) => main.Controls.Find(name, true)[0].Enabled;

        [Fact]
        public void StartTakesTheSiteGlobalParameters()
        {
            using (var site = new Site("[system]\nlanguage=it\n"))
            using (var dialogs = new Dialogs())
            {
                var main = new frmMain();
                main.Show();
                Application.DoEvents();
                Assert.DoesNotContain("Arcade Database", dialogs.All);

                Assert.Equal("1.1", main.data.setup.versione_attuale);
                Assert.True(main.data.setup.versione_vecchia);
                Assert.False(main.data.setup.versione_obsoleta);
                Assert.Equal(site.Url + "/download.php?file=IxviVan-1.1.zip", main.data.setup.url_download);
                Assert.True(main.Controls.Find("lnkNuovaVersione", true)[0].Visible);  // the site offers 1.1
                Assert.Equal(new[] { "0.250", "0.251" }, main.data.emulatori_mame.Select(x => x.versione));
                // The last offered version string, 0.251, comes out here as the integer 251.
                Assert.Equal(251, main.config.mame_current_version);
                Assert.Equal(new[] { "snapper", "site_admin" }, main.data.videosnaps.videosnaps_authors);
                Assert.Equal("-window -nomaximize", main.config.mame_videosnaps.mame_play_options);
                Assert.Equal(site.Url + "/download.php?file=libav-11.3-win32.zip", main.data.libreria_avconv.url_download);
                Assert.Equal("libav-11.3-win32/bin/avconv.exe", main.data.libreria_avconv.check_file);

                // menu_mame_download=1, menu_mess_download=1, menu_mame_conversion=1; video snaps need a user
                Assert.True(Enabled(main, "lblMenuMameDownload"));
                Assert.True(Enabled(main, "lblMenuMessDownload"));
                Assert.True(Enabled(main, "lblMenuMameConversion"));
                Assert.False(Enabled(main, "lblMenuMameVideosnaps"));
                // Video snap entries stay disabled until a user is set, and AbilitaOperazioni is
                // called again so the menu states are worked out from the new user.
                main.data.user = new ApplicationData.USER { username = "snapper", videosnaps_nickname = "snapper" };
                main.AbilitaOperazioni();
                Assert.True(Enabled(main, "lblMenuMameVideosnaps"));
                Assert.True(Enabled(main, "lblMenuMessVideosnaps"));
                main.Close();
            }
        }
    }
}
