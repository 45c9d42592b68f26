/*
 * Checks the MAME conversion page of frmMain by calling its private handlers to list, filter, sort
 * and convert recordings, and to keep its settings. Each test writes an INI through App.WriteIni
 * or Site and opens the page with Open. It clicks buttons through App.Call and compares the games
 * list as flattened rows from Listed. The Dialogs scope collects every message shown, so tests can
 * assert on it. Recordings builds the folder the page scans, and every temp folder is deleted
 * after the dialogs scope closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace IxviVan.Tests
{
    /// <summary>
    /// Tests in the "app" collection run one after another, so these tests never overlap other
    /// tests that also write the application's INI and open frmMain.
    /// </summary>
    [Collection("app")]
    public class MameConversionTests
    {
        /// <summary>Folder made for the run, with ROM.inp (MAME .inp header) for each rom and notes.txt.</summary>
        private static string Recordings(params string[] roms)
        {
            string dir = App.TempFolder("ixvivan-conv-");
            foreach (string rom in roms)
            {
                // Bytes left untouched stay zero. This gives "MAMEINP\0" at offset 0, the ROM name
                // NUL-terminated at offset 20, and the version text at 32. A ROM name of 12 bytes
                // or more would therefore run into the version text.
                byte[] header = new byte[64];
                Encoding.ASCII.GetBytes("MAMEINP\0").CopyTo(header, 0);
                Encoding.ASCII.GetBytes(rom).CopyTo(header, 20);
                Encoding.ASCII.GetBytes("MAME 0.251 (mame0251)").CopyTo(header, 32);
                File.WriteAllBytes(Path.Combine(dir, rom + ".inp"), header);
            }
            // notes.txt is the one non-.inp file. It only shows when the inp-only filter is off,
            // and then its ROM column is empty.
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "x");
            return dir;
        }

        private static frmMameConversion Open(frmMain main)
        {
            // Switching the menu entry creates the page. DoEvents pumps pending window messages
            // before main.fMameConversion is read.
            main.AttivaVoce(ADB.VoceMenu.MAME_CONVERSION);
            Application.DoEvents();
            return main.fMameConversion;
        }

        private static string[] Listed(frmMameConversion page)
        {
            // Each row becomes "File|Rom" from the first two columns, so one assert checks both
            // columns and their order.
            return App.Field<ListView>(page, "lvwGames").Items.Cast<ListViewItem>().Select(x => x.Text + "|" + x.SubItems[1].Text).ToArray();
        }

        [Fact]
        public void ListsFiltersAndSortsTheRecordingsAndKeepsTheSettings()
        {
            // The [mame_conversion] section preloads a "gal" filter, inp-only, ascending sort on
            // column 0 and an author, which the page must show on opening.
            string dir = Recordings("pacman", "galaga");
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n[mame_conversion]\nmame_user_input=" + dir +
                         "\nfilter_rom=gal\nfilter_inp_only=1\nsort_column=0\nsort_asc=1\nauthor=snapper\n");
            using (var dialogs = new Dialogs())
            {
                var main = new frmMain();
                main.Show();
                var page = Open(main);
                // Messages raised while the page opens are dropped, so the Assert.Empty further
                // down covers only the loading and sorting.
                dialogs.Texts.Clear();
                Assert.Equal("snapper", App.Field<TextBox>(page, "txtAutore").Text);
                Assert.Equal(dir, App.Field<ctlFolderSelection>(page, "txtCartellaInput").Text);

                // With the "gal" filter and inp-only, only galaga.inp passes.
                App.Call(page, "cmdCaricaCoda_Click", page, EventArgs.Empty);
                Assert.Equal(new[] { "galaga.inp|galaga" }, Listed(page));

                App.Field<TextBox>(page, "txtRomFilter").Text = "";
                App.Call(page, "cmdCaricaCoda_Click", page, EventArgs.Empty);
                Assert.Equal(new[] { "galaga.inp|galaga", "pacman.inp|pacman" }, Listed(page));

                // With inp-only off, notes.txt sorts between the two recordings by file name.
                App.Field<CheckBox>(page, "chkInpOnly").Checked = false;
                App.Call(page, "cmdCaricaCoda_Click", page, EventArgs.Empty);
                Assert.Equal(new[] { "galaga.inp|galaga", "notes.txt|", "pacman.inp|pacman" }, Listed(page));

                // Column 0 is already the ascending sort column, so this click reverses it.
                App.Call(page, "lvwGames_ColumnClick", page, new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "pacman.inp|pacman", "notes.txt|", "galaga.inp|galaga" }, Listed(page));
                // A click on a different column sorts that column ascending, and the empty ROM of
                // notes.txt comes first.
                App.Call(page, "lvwGames_ColumnClick", page, new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "notes.txt|", "galaga.inp|galaga", "pacman.inp|pacman" }, Listed(page));
                // A second click on column 1 makes it descending, which the saved sort_asc ==
                // false confirms below.
                App.Call(page, "lvwGames_ColumnClick", page, new ColumnClickEventArgs(1));

                Assert.Empty(dialogs.Texts);
                App.Field<TextBox>(page, "txtOpzioniMameConv").Text = "-nothrottle";
                // Leaving for HOME disposes the page and stores its current values in
                // main.config.mame_conversion: cleared filter, inp-only off, column 1 descending,
                // the options text and the input folder.
                main.AttivaVoce(ADB.VoceMenu.HOME);
                Assert.Null(main.fMameConversion);
                var saved = main.config.mame_conversion;
                Assert.Equal("", saved.filter_rom);
                Assert.False(saved.filter_inp_only);
                Assert.Equal(1, saved.sort_column);
                Assert.False(saved.sort_asc);
                Assert.Equal("-nothrottle", saved.mame_user_conversion_options);
                Assert.Equal(dir, saved.mame_user_input);
                main.Close();
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AnEmptyOrMissingInputFolderGivesAMessage()
        {
            // With no ROMs the folder holds only notes.txt. The folder itself and a path under it
            // that does not exist must each leave the list empty and show the message, hence the
            // count of 2.
            string dir = Recordings();
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n");
            using (var dialogs = new Dialogs())
            {
                var main = new frmMain();
                main.Show();
                var page = Open(main);
                dialogs.Texts.Clear();
                foreach (string folder in new[] { dir, Path.Combine(dir, "missing") })
                {
                    App.Field<ctlFolderSelection>(page, "txtCartellaInput").Text = folder;
                    App.Call(page, "cmdCaricaCoda_Click", page, EventArgs.Empty);
                    Assert.Empty(Listed(page));
                }
                Assert.Equal(2, dialogs.Texts.Count(x => x.Contains("Nessuna registrazione trovata nella cartella")));
                main.Close();
            }
            Directory.Delete(dir, true);
        }
    
        [Fact]
        public void ConvertsTheSelectedRecordingToAVideoInTheOutputFolder()
        {
            // The input folder gets pacman and mystery. The emulator and output folders are
            // separate temp folders, and the emulator folder receives mame.exe from App.Stubs.
            string dir = Recordings("pacman", "mystery"), emulator = App.TempFolder("ixvivan-conv-"), output = App.TempFolder("ixvivan-conv-");
            File.Copy(Path.Combine(App.Stubs, "emulator", "mame.exe"), Path.Combine(emulator, "mame.exe"));
            string avconv = Path.Combine(App.Folder, "lib", "libav-11.3-win32", "bin", "avconv.exe");
            // avconv.exe goes into the application's own lib folder. had_avconv records whether
            // one was there already, so only a copy added by this test is deleted at the end.
            bool had_avconv = File.Exists(avconv);
            Directory.CreateDirectory(Path.GetDirectoryName(avconv));
            File.Copy(Path.Combine(App.Stubs, "lib", "libav-11.3-win32", "bin", "avconv.exe"), avconv, true);
            using (var site = new Site("language=it\n[mame_conversion]\nmame_exe=" + Path.Combine(emulator, "mame.exe") +
                                       "\nmame_user_input=" + dir + "\nmame_user_output=" + output + "\nauthor=snapper\n"))
            using (var dialogs = new Dialogs())
            {
                var main = new frmMain();
                main.Show();
                var page = Open(main);
                var list = App.Field<ListView>(page, "lvwGames");
                App.Call(page, "cmdCaricaCoda_Click", page, EventArgs.Empty);
                Assert.Equal(new[] { "mystery.inp|mystery", "pacman.inp|pacman" }, Listed(page));

                // Rows are sorted by file name, so index 1 is pacman.inp.
                list.Items[1].Selected = true;
                App.Call(page, "cmdConverti_Click", page, EventArgs.Empty);
                Assert.Contains("Conversione terminata correttamente", dialogs.All);
                // A good conversion leaves a non-empty pacman.mp4 in the output folder and copies
                // the .inp into the emulator's inp folder. It leaves nothing named pacman.* in
                // config output_path and sends the conversion setup request for pacman.
                Assert.True(new FileInfo(Path.Combine(output, "pacman.mp4")).Length > 0);
                Assert.True(File.Exists(Path.Combine(emulator, "inp", "pacman.inp")));
                Assert.Empty(Directory.GetFiles(main.config.mame_conversion.output_path, "pacman.*"));
                Assert.Contains(site.Requests, x => x.Contains("ajax=ixvivan_conversion_setup") && x.Contains("game_name=pacman"));

                dialogs.Texts.Clear();
                // Only mystery is selected now; the emulator rejects it as an unknown system, the
                // error reaches a dialog and no mp4 is written.
                list.Items[1].Selected = false;
                list.Items[0].Selected = true;
                App.Call(page, "cmdConverti_Click", page, EventArgs.Empty);
                Assert.Contains("Errore durante la conversione", dialogs.All);
                Assert.Contains("Unknown system 'mystery'", dialogs.All);
                Assert.False(File.Exists(Path.Combine(output, "mystery.mp4")));
                main.Close();
            }
            if (!had_avconv) File.Delete(avconv);
            foreach (string folder in new[] { dir, emulator, output }) Directory.Delete(folder, true);
        }
    }
}
