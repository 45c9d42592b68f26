/*
 * Drives the MAME romset cleanup wizard, opened from the Romset page, against temp folders of
 * small files. Step 2 lists the files that belong to no game in the chosen game list, whether the
 * list comes from an XML file, the emulator executable or a release fetched from the site. The
 * queue button then moves or removes the listed files as cboRimuovi directs. Start writes an ini
 * with an unreachable home page unless a Site supplies one, and sets developer_release, which the
 * romset menu item needs. Every test closes its own main form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxviVan.Tests
{
    [Collection("app")]
    public class RomsetTests
    {
        /// <summary>
        /// pacman and galaga are in the XML list while zzz and qix are not. Every file except
        /// pacman's and galaga's is therefore listed, and Removed holds those whose path contains
        /// "zzz".
        /// </summary>
        static readonly string[] Files = { "roms/pacman.zip", "roms/galaga.zip", "roms/zzz.zip", "snap/pacman.png", "snap/zzz.png", "snap/zzz/0000.png", "cfg/qix.cfg" };
        static readonly string[] Removed = { "roms/zzz.zip", "snap/zzz.png", "snap/zzz/0000.png" };

        static frmMain Start(bool site = false)
        {
            if (!site) App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n");
            var main = new frmMain();
            main.Show();
            Application.DoEvents();
            main.config.system.developer_release = true;
            return main;
        }

        /// <summary>Romset item, then cmdPulizia, as the user clicks them.</summary>
        static frmMamePulizia OpenWizard(frmMain main)
        {
            // A null sender is enough for these handlers.
            App.Call(main, "lblMenuMameRomset_Click", null, EventArgs.Empty);
            Assert.True(main.fMameRomset.Visible);
            App.Call(main.fMameRomset, "cmdPulizia_Click", null, EventArgs.Empty);
            Application.DoEvents();
            Assert.True(main.fMamePulizia.Visible);
            return main.fMamePulizia;
        }

        /// <summary>
        /// Each file's content is its own relative path. With no files, nothing is created and only
        /// the path is returned.
        /// </summary>
        static string MakeFolder(params string[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ixvivan-romset-" + Guid.NewGuid().ToString("N"));
            foreach (string f in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
                File.WriteAllText(Path.Combine(dir, f), f);
            }
            return dir;
        }

        static T Ctl<T>(frmMamePulizia p, string name) => App.Field<T>(p, name);

        static void Click(frmMamePulizia p, string handler) => App.Call(p, handler, null, EventArgs.Empty);

        /// <summary>
        /// Column 2 holds the full file path. The values are sorted so comparisons do not depend on
        /// list order.
        /// </summary>
        static string[] Listed(frmMamePulizia p) =>
            Ctl<ListView>(p, "lvwGames").Items.Cast<ListViewItem>().Select(x => x.SubItems[2].Text).OrderBy(x => x).ToArray();

        /// <summary>Base folder, game list from an XML file (pacman and galaga), step 2.</summary>
        static void Step2(frmMamePulizia p, string dir, string xml)
        {
            // The XML is written into the base folder itself, and it is not among the listed
            // files.
            Ctl<ctlFolderSelection>(p, "txtBasePath").Text = dir;
            File.WriteAllText(Path.Combine(dir, "list.xml"), xml);
            Click(p, "optUsaXml_Click");
            Ctl<ctlFileSelection>(p, "txtXml").Text = Path.Combine(dir, "list.xml");
            Click(p, "cmdStep2_Click");
        }

        /// <summary>
        /// Defines the two machines pacman and galaga, with an inline DOCTYPE.
        /// </summary>
        const string Xml = "<?xml version=\"1.0\"?>\n<!DOCTYPE mame [<!ELEMENT mame (machine+)>]>\n<mame build=\"0.250\"><machine name=\"pacman\"><description>Pac-Man</description></machine><machine name=\"galaga\"/></mame>";

        [Fact]
        public void CleanupListsAndRemovesTheFilesOfGamesNotInTheList()
        {
            using (new Dialogs())
            {
                var main = Start();
                var p = OpenWizard(main);
                Assert.DoesNotContain("TODO", string.Join("", Ctl<ComboBox>(p, "cboRimuovi").Items.Cast<object>()));
                string moveTo = MakeFolder();
                // Modes 0 to 2 move files into a single subfolder, a separate folder or per-folder
                // subfolders. Modes 3 and 4 are checked only for the files being gone from their
                // place.
                for (int mode = 0; mode < 5; mode++)
                {
                    string dir = MakeFolder(Files);
                    Ctl<ComboBox>(p, "cboRimuovi").SelectedIndex = mode;
                    Ctl<TextBox>(p, "txtRimuoviSottocartellaUnica").Text = "_old";
                    Ctl<ctlFolderSelection>(p, "txtRimuoviCartella").Text = Path.Combine(moveTo, mode.ToString());
                    Ctl<TextBox>(p, "txtRimuoviSottocartelleSeparate").Text = "_old";
                    Ctl<TextBox>(p, "txtRomFilter").Text = "";
                    Step2(p, dir, Xml);
                    Assert.True(Ctl<Panel>(p, "pnlStep2").Visible);
                    Assert.Equal(Removed.Concat(new[] { "cfg/qix.cfg" }).Select(x => Path.Combine(dir, x)).OrderBy(x => x), Listed(p));

                    // "ZZ" leaves the three zzz files. The queue acts only on the filtered rows,
                    // so cfg/qix.cfg stays in place and in the list.
                    Ctl<TextBox>(p, "txtRomFilter").Text = "ZZ";
                    Assert.Equal(Removed.Select(x => Path.Combine(dir, x)).OrderBy(x => x), Listed(p));
                    Click(p, "cmdCaricaCoda_Click");
                    Assert.Empty(Listed(p));
                    Ctl<TextBox>(p, "txtRomFilter").Text = "";
                    Assert.Equal(new[] { Path.Combine(dir, "cfg/qix.cfg") }, Listed(p));

                    foreach (string f in Files.Except(Removed)) Assert.True(File.Exists(Path.Combine(dir, f)), f);
                    foreach (string f in Removed)
                    {
                        Assert.False(File.Exists(Path.Combine(dir, f)), f);
                        // For "snap/zzz/0000.png", folder is "snap" and rest is "zzz/0000.png", so
                        // mode 2 expects snap/_old/zzz/0000.png.
                        string folder = f.Substring(0, f.IndexOf('/')), rest = f.Substring(f.IndexOf('/') + 1);
                        if (mode == 0) Assert.True(File.Exists(Path.Combine(dir, "_old", f)), f);
                        if (mode == 1) Assert.True(File.Exists(Path.Combine(moveTo, "1", f)), f);
                        if (mode == 2) Assert.True(File.Exists(Path.Combine(dir, folder, "_old", rest)), f);
                    }
                    // files moved under the original folders are not listed again
                    Click(p, "cmdGoBack_Click");
                    Click(p, "cmdStep2_Click");
                    Assert.Equal(new[] { Path.Combine(dir, "cfg/qix.cfg") }, Listed(p));
                    Click(p, "cmdGoBack_Click");
                    Directory.Delete(dir, true);
                }
                Directory.Delete(moveTo, true);
                main.Close();
            }
        }

        [Fact]
        public void CleanupRefusesAnEmptyGameListAndAMissingDestination()
        {
            using (var d = new Dialogs())
            {
                var main = Start();
                var p = OpenWizard(main);
                string dir = MakeFolder(Files);

                // A list with no machines is refused, and the wizard stays on step 1.
                Step2(p, dir, "<mame build=\"0.250\"></mame>");
                Assert.Contains("L'elenco dei giochi è vuoto", d.All);
                Assert.True(Ctl<Panel>(p, "pnlStep1").Visible);

                Step2(p, dir, Xml);
                Ctl<ComboBox>(p, "cboRimuovi").SelectedIndex = 0;
                // A destination of only spaces counts as missing, so nothing is moved.
                Ctl<TextBox>(p, "txtRimuoviSottocartellaUnica").Text = " ";
                Click(p, "cmdCaricaCoda_Click");
                Assert.Contains("Indica dove spostare i file", d.All);
                Assert.True(File.Exists(Path.Combine(dir, "roms/zzz.zip")));

                // a file already at the destination is not overwritten and stays in the list
                Ctl<TextBox>(p, "txtRimuoviSottocartellaUnica").Text = "_old";
                Directory.CreateDirectory(Path.Combine(dir, "_old/roms"));
                File.WriteAllText(Path.Combine(dir, "_old/roms/zzz.zip"), "older");
                Click(p, "cmdCaricaCoda_Click");
                // The one clashing file is counted as not removed. Its row stays listed, while the
                // other two zzz files move.
                Assert.Contains("1 file non sono stati rimossi", d.All);
                Assert.Equal(new[] { Path.Combine(dir, "roms/zzz.zip") }, Listed(p));
                Assert.Equal("older", File.ReadAllText(Path.Combine(dir, "_old/roms/zzz.zip")));

                Directory.Delete(dir, true);
                main.Close();
            }
        }
    
        [Fact]
        public void ClosingTheRomsetPageClearsItsReference()
        {
            using (new Dialogs())
            {
                var main = Start();
                App.Call(main, "lblMenuMameRomset_Click", null, EventArgs.Empty);
                main.fMameRomset.Close();
                // Closing the romset page clears main.fMameRomset.
                Assert.Null(main.fMameRomset);
                main.Close();
            }
        }

        [Fact]
        public void RomsetItemAndGameListsFromTheEmulatorAndTheSite()
        {
            using (var site = new Site())
            using (new Dialogs())
            {
                var main = Start(true);
                // Without developer_release, AbilitaToolbar disables the romset menu item.
                main.config.system.developer_release = false;
                main.AbilitaToolbar(true);
                Assert.False(main.Controls.Find("lblMenuMameRomset", true)[0].Enabled);
                main.config.system.developer_release = true;
                main.AbilitaToolbar(true);
                Assert.True(main.Controls.Find("lblMenuMameRomset", true)[0].Enabled);
                var p = OpenWizard(main);
                string dir = MakeFolder("roms/pacman.zip", "roms/1942.zip", "roms/zzz.zip", "snap/galaga.png");
                Ctl<ctlFolderSelection>(p, "txtBasePath").Text = dir;

                // With the list taken from the emulator executable, only zzz is foreign here.
                Click(p, "optUsaEseguibile_Click");
                Ctl<ctlFileSelection>(p, "txtEseguibile").Text = Path.Combine(App.Stubs, "emulator", "mame.exe");
                Click(p, "cmdStep2_Click");
                Assert.Equal(new[] { Path.Combine(dir, "roms/zzz.zip") }, Listed(p));
                Click(p, "cmdGoBack_Click");

                // 1942 is in release 251 only; 251's five games come in two pages
                Click(p, "optUsaVersione_Click");
                var versione = Ctl<ComboBox>(p, "cboVersione");
                // For each release, the files expected to be listed are given as paths relative to
                // the temp folder.
                foreach (var (id, listed) in new[] { (250, new[] { "roms/1942.zip", "roms/zzz.zip" }), (251, new[] { "roms/zzz.zip" }) })
                {
                    versione.SelectedItem = versione.Items.Cast<EmulatorData>().First(x => x.id_emulatore == id);
                    Click(p, "cmdStep2_Click");
                    Assert.Equal(listed.Select(x => Path.Combine(dir, x)), Listed(p));
                    Click(p, "cmdGoBack_Click");
                }
                // The list for release 251 is fetched in pages, so page 2 must have been
                // requested.
                Assert.Contains(site.Requests, x => x.Contains("emulator_to=251") && x.Contains("page_number=2"));
                Directory.Delete(dir, true);
                main.Close();
            }
        }
    }
}
