using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxviVan.Tests
{
    [Collection("app")]
    public class SiteTests
    {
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

                Assert.Equal("1.0", main.data.setup.versione_attuale);
                Assert.False(main.data.setup.versione_vecchia);
                Assert.False(main.data.setup.versione_obsoleta);
                Assert.Equal(site.Url + "/download.php?file=IxviVan-1.0.zip", main.data.setup.url_download);
                Assert.Equal(new[] { "0.250", "0.251" }, main.data.emulatori_mame.Select(x => x.versione));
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
                main.data.user = new ApplicationData.USER { username = "snapper", videosnaps_nickname = "snapper" };
                main.AbilitaOperazioni();
                Assert.True(Enabled(main, "lblMenuMameVideosnaps"));
                Assert.True(Enabled(main, "lblMenuMessVideosnaps"));
                main.Close();
            }
        }

        /// <summary>
        /// The requests of frmMameVideoSnaps.PrenotaGioco / ControllaSeVideoPresente (frmMameVideoSnaps.2.cs) and
        /// of MostraGiochi's "reserved by me" filter (frmMameVideoSnaps.vb.cs), made as they make them: the form
        /// cannot be built yet (no frmMameVideoSnaps.resx).
        /// </summary>
        [Fact]
        public void ReservationShowsInTheGameList()
        {
            using (var site = new Site("[website]\nlogin_token=token-snapper\n"))
            using (var dialogs = new Dialogs())
            {
                var main = new frmMain();
                main.Show();
                Application.DoEvents();
                Func<string, UtilityADB.Request> ask = query => main.utility.adb.request(main.config.url("/service_mame.php?ajax=" + query +
                    "&login_token=" + Utility.EscapeUrlParameter(main.config.website.login_token)), main.browser, true);

                var check = ask("videosnaps_manage&status=verifica&id=0&game_name=pacman&author=snapper&entity=shortplay");
                Assert.True(check.ok);
                Assert.Null(check.getNode("videosnaps"));

                string today = DateTime.Now.ToString("yyyyMMdd");
                var booking = ask("videosnaps_manage&status=prenotato&id=0&game_name=pacman&author=snapper&date=" + today + "&entity=shortplay");
                int id = booking.getInt32("videosnaps_id", 0);
                Assert.True(id > 0);

                var list = ask("ixvivan_gamelist&ricerca=&game_sourcefile=&tipo_emulatore=1&tipo_gioco=all&arcade_only=0&current_version=1" +
                    "&page_number=1&videosnaps_entity=shortplay&videosnaps_author=snapper&videosnaps_status=" + Costanti.VideoSnaps_Stato.STATO_PRENOTATO +
                    "&sort_column=game_name&sort_mode=asc");
                var game = list.getNodeList("game").Cast<System.Xml.XmlNode>().Single();
                Assert.Equal("pacman", list.attrString(game, "name"));
                var snap = game.SelectSingleNode("videosnaps[@entity='shortplay']");
                Assert.Equal(id, list.attrInt32(snap, "id"));
                Assert.Equal("snapper", list.nodeString(snap, "author"));
                Assert.Equal(Costanti.VideoSnaps_Stato.STATO_PRENOTATO, list.nodeInt32(snap, "status"));
                Assert.Equal(today, list.nodeString(snap, "date_gameplay"));
                Assert.Equal("1", list.nodeString(list.getNode("totals"), "games"));

                // dkong is reserved by site_admin: the site refuses and the program shows its message
                var refused = ask("videosnaps_manage&status=prenotato&id=0&game_name=dkong&author=snapper&date=" + today + "&entity=shortplay");
                Assert.False(refused.ok);
                Assert.Equal(0, refused.getInt32("videosnaps_id", 0));
                Application.DoEvents();
                Assert.Contains("Gioco già prenotato da site_admin", dialogs.All);
                main.Close();
            }
        }
    }
}
