/*
 * Drives three utility tools of frmMain, the list export, the romset downgrade and the file list,
 * through their own buttons and handlers. It then checks the files they write, the dialog texts
 * they show and the settings saved when the main window closes. Start shows frmMain and pumps
 * messages, Open activates the utility page and clicks a tool's button, Set fills a field by name
 * and Click runs a handler. Each test therefore follows the user's order: open, fill, click. Xml
 * is a two-machine list, a parent and its clone, shared by the export tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace IxviVan.Tests
{
    [Collection("app")]
    public class UtilityTests
    {
        /// <summary>
        /// The clone's description holds a semicolon and double quotes, which the semicolon formats
        /// must quote and double; the parent carries display, control and driver data so the wide
        /// columns are filled.
        /// </summary>
        private const string Xml = "<?xml version=\"1.0\"?><!DOCTYPE mame [<!ELEMENT mame (machine+)>]><mame build=\"0.251 (mame0251)\">" +
            "<machine name=\"pacman\" sourcefile=\"pacman.cpp\"><description>Pac-Man (Midway)</description><year>1980</year><manufacturer>Namco</manufacturer>" +
            "<display type=\"raster\" rotate=\"90\" width=\"288\" height=\"224\" refresh=\"60.606061\"/><input><control type=\"joy\" ways=\"4\"/></input><driver status=\"good\" savestate=\"supported\"/></machine>" +
            "<machine name=\"puckman\" cloneof=\"pacman\" romof=\"pacman\"><description>Puck Man; \"Japan\"</description><year>1980</year><manufacturer>Namco</manufacturer></machine></mame>";

        /// <summary>
        /// Show plus DoEvents lets the window finish its start-up before the test touches it.
        /// </summary>
        private static frmMain Start()
        {
            var main = new frmMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Opens a tool with its button on frmMameUtility, as the user does.</summary>
        private static T Open<T>(frmMain main, string button) where T : Form
        {
            // The utility page is opened first so fMameUtility exists; Single throws if no form of
            // type T, or more than one, is among the MDI children after the click.
            main.AttivaVoce(ADB.VoceMenu.MAME_UTILITY);
            App.Call(main.fMameUtility, button, null, EventArgs.Empty);
            Application.DoEvents();
            return main.MdiChildren.OfType<T>().Single();
        }

        private static void Set(Form form, string name, string text)
        {
            // The two selection controls are tried first so their own Text setter runs; any other
            // field must be a Control.
            object c = App.Field<object>(form, name);
            if (c is ctlFileSelection file) file.Text = text;
            else if (c is ctlFolderSelection folder) folder.Text = text;
            else ((Control)c).Text = text;
        }

        private static void Click(Form form, string handler)
        {
            App.Call(form, handler, null, EventArgs.Empty);
        }

        [Fact]
        public void ExportWritesEachFormatFromAnXmlFileAndFromTheEmulator()
        {
            // xml_use_exe=0 starts the form on the XML source; the test ends on the executable,
            // which the saved config must show.
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n[mame_utility]\nxml_use_exe=0\nxml_output_version=161\n");
            string dir = App.TempFolder("utility-");
            File.WriteAllText(Path.Combine(dir, "list.xml"), Xml);
            using (var d = new Dialogs())
            {
                var main = Start();
                main.config.mame_utility_export.xml_input_xml = Path.Combine(dir, "list.xml");
                var form = Open<frmMameExport>(main, "cmdEsportaXml_Click");
                Assert.True(App.Field<RadioButton>(form, "optUsaXml").Checked);
                var formato = App.Field<ComboBox>(form, "cboFormato");
                foreach (var f in Enum.GetValues(typeof(ApplicationConfig.MAME_UTILITY_EXPORT.OutputFormat)))
                {
                    // Combo items follow the enum order and the enum starts at 1, so value f sits
                    // at index f - 1; each format gets its own file named after the value, as in
                    // out/csv.txt.
                    formato.SelectedIndex = (int)f - 1;
                    Set(form, "txtFile", Path.Combine(dir, "out", f + ".txt"));
                    Click(form, "cmdEsporta_Click");
                }
                Assert.Contains("Esportati 2 giochi", d.All);
                string Line(string f, int n) => File.ReadAllLines(Path.Combine(dir, "out", f + ".txt"))[n];

                var xml = XDocument.Load(Path.Combine(dir, "out", "xml.txt")).Root;
                Assert.Equal(new[] { "pacman", "puckman" }, xml.Elements("game").Select(x => (string)x.Attribute("name")));
                Assert.Equal("pacman", (string)xml.Elements("game").Last().Attribute("cloneof"));
                Assert.Equal("90", (string)xml.Element("game").Element("display").Attribute("rotate"));
                Assert.Equal("good", (string)xml.Element("game").Element("driver").Attribute("status"));

                Assert.StartsWith("name,description,year,", Line("csv", 0));
                // Year and the control's ways count are quoted even in plain csv, and rotate 90
                // comes out as vertical.
                Assert.StartsWith("pacman,Pac-Man (Midway),\"1980\",Namco,,,,pacman.cpp,good,raster,vertical,1,288,224,90,60.606061,joy,\"4\",0,0,0,1,0,", Line("csv", 1));
                // The clone's description has no comma, so it is written as is, quotes included,
                // followed by pacman twice.
                Assert.StartsWith("puckman,Puck Man; \"Japan\",\"1980\",Namco,pacman,pacman,", Line("csv", 2));
                // This semicolon format writes the year as ="1980" and the refresh with a decimal
                // comma, 60,606061.
                Assert.StartsWith("pacman;Pac-Man (Midway);=\"1980\";Namco;;;;pacman.cpp;good;raster;vertical;1;288;224;90;60,606061;joy;=\"4\";", Line("csv_excel", 1));
                // The semicolon in the description forces quoting and its inner quotes are
                // doubled: Puck Man; "Japan" becomes "Puck Man; ""Japan""".
                Assert.StartsWith("puckman;\"Puck Man; \"\"Japan\"\"\";", Line("csv_excel", 2));
                Assert.StartsWith("pacman\tPac-Man (Midway)\t\"1980\"\tNamco\t", Line("tsv", 1));
                // Same semicolons and quoting, but the refresh keeps its decimal point and the
                // year gets plain quotes.
                Assert.StartsWith("pacman;Pac-Man (Midway);\"1980\";Namco;;;;pacman.cpp;good;raster;vertical;1;288;224;90;60.606061;", Line("csv_progettosnaps", 1));
                Assert.StartsWith("puckman;\"Puck Man; \"\"Japan\"\"\";", Line("csv_progettosnaps", 2));
                string txt = Line("txt", 1);
                // Fixed-width columns: name 20, description 100 and year 8, each followed by a
                // space, so the first 131 characters are 20 + 1 + 100 + 1 + 8 + 1.
                Assert.Equal("pacman".PadRight(20) + " " + "Pac-Man (Midway)".PadRight(100) + " " + "1980".PadRight(8) + " ", txt.Substring(0, 131));
                // Every row is padded to the header's width.
                Assert.Equal(Line("txt", 0).Length, txt.Length);
                // The refresh is zero-padded to 15 characters, 60.606061 becoming 00000060.606061.
                Assert.Contains(" 00000060.606061 joy ", txt);

                App.Field<RadioButton>(form, "optUsaEseguibile").Checked = true;
                Set(form, "txtEseguibile", Path.Combine(App.Stubs, "emulator", "mame.exe"));
                // Index 1 is the csv format, as the saved config confirms below.
                formato.SelectedIndex = 1;
                Set(form, "txtFile", Path.Combine(dir, "exe.csv"));
                Click(form, "cmdEsporta_Click");
                Assert.Contains(File.ReadAllLines(Path.Combine(dir, "exe.csv")), x => x.StartsWith("pacman,"));

                main.Close();
            }
            // Read back after Close: the last source, format and output file are saved, and the
            // input XML path set through config stays.
            var config = new ApplicationConfig();
            Assert.True(config.mame_utility_export.xml_use_exe);
            Assert.Equal(ApplicationConfig.MAME_UTILITY_EXPORT.OutputFormat.csv, config.mame_utility_export.xml_output_format);
            Assert.Equal(Path.Combine(dir, "exe.csv"), config.mame_utility_export.xml_output_file);
            Assert.Equal(Path.Combine(dir, "list.xml"), config.mame_utility_export.xml_input_xml);
        }

        [Fact]
        public void DowngradeLeavesOutTheNewGamesRenamesAndCopiesTheOthers()
        {
            string dir = App.TempFolder("utility-");
            // readme.txt has no archive extension and is not counted; DKONG.ZIP in a second input
            // folder checks upper-case names and extensions.
            string[] roms = { "pacman.zip", "puckman.7z", "galaga.zip", "1942.zip", "readme.txt" };
            foreach (string rom in roms)
                File.WriteAllText(Path.Combine(dir, rom), rom);
            Directory.CreateDirectory(Path.Combine(dir, "b"));
            File.WriteAllText(Path.Combine(dir, "b", "DKONG.ZIP"), "dkong");
            // The Site's text carries the language and the downgrade section, here releases 251 to
            // 250 and the second input folder; the first input folder is set in config before the
            // form opens.
            using (var site = new Site("language=it\n[mame_utility_downgrade]\nversione_input=251\nversione_output=250\ncartella_input_2=" + Path.Combine(dir, "b") + "\n"))
            using (var d = new Dialogs())
            {
                var main = Start();
                main.config.mame_utility_downgrade.cartella_input_1 = dir;
                var form = Open<frmMameDowngrade>(main, "cmdDowngradeFile_Click");
                Set(form, "txtCartellaOutput", Path.Combine(dir, "0.250"));
                Click(form, "cmdDowngrade_Click");
                // With the change list fetched from the site for 251 to 250: pacman, puckman and
                // DKONG are copied, galaga is renamed to galagao and 1942 is left out.
                Assert.Contains("3 copiati, 1 rinominati, 1 esclusi", d.All);
                Assert.Contains(site.Requests, r => r.StartsWith("/service_mame.php?ajax=ixvivan_mame_changes&version_from=251&version_to=250"));
                // Ordinal order puts upper case first; the copy keeps the name's case but writes
                // the extension in lower case, DKONG.ZIP becoming DKONG.zip.
                Assert.Equal(new[] { "DKONG.zip", "galagao.zip", "pacman.zip", "puckman.7z" }, Directory.GetFiles(Path.Combine(dir, "0.250")).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal));
                // The renamed file keeps the content of galaga.zip.
                Assert.Equal("galaga.zip", File.ReadAllText(Path.Combine(dir, "0.250", "galagao.zip")));
                main.Close();
            }
            var config = new ApplicationConfig();
            Assert.Equal(251, config.mame_utility_downgrade.versione_input);
            Assert.Equal(250, config.mame_utility_downgrade.versione_output);
            Assert.Equal(Path.Combine(dir, "0.250"), config.mame_utility_downgrade.cartella_output);
        }

        [Fact]
        public void FileListWritesEachFormat()
        {
            string dir = App.TempFolder("utility-");
            // notes.txt is not among the ini's zip and 7z extensions, so three names are listed;
            // Pacman.zip shows that names are lower-cased and extensions dropped.
            foreach (string file in new[] { "Pacman.zip", "galaga.7z", "dkong.zip", "notes.txt" })
                File.WriteAllText(Path.Combine(dir, file), "");
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n[generate_file_list]\next_zip=1\next_7z=1\n");
            using (var d = new Dialogs())
            {
                var main = Start();
                main.config.generate_file_list.input_folder = dir;
                var form = Open<frmGenerateFileList>(main, "cmdFileList_Click");
                foreach (var f in Enum.GetValues(typeof(ApplicationConfig.GENERATE_FILE_LIST.FileFormat)))
                {
                    // Same index rule as the export format: enum value minus one.
                    App.Field<ComboBox>(form, "cboFormato").SelectedIndex = (int)f - 1;
                    Set(form, "txtFile", Path.Combine(dir, "out", f + ".txt"));
                    Click(form, "cmdGenera_Click");
                }
                Assert.Contains("Scritti 3 file", d.All);
                string Text(string f) => File.ReadAllText(Path.Combine(dir, "out", f + ".txt"));
                // Every format is sorted and ends each line with CRLF; the two ini formats add
                // their section headers.
                Assert.Equal("[FOLDER_SETTINGS]\r\nRootFolderIcon mame\r\nSubFolderIcon folder\r\n\r\n[ROOT_FOLDER]\r\ndkong\r\ngalaga\r\npacman\r\n", Text("mame_ini"));
                Assert.Equal("[ROOT_FOLDER]\r\ndkong\r\ngalaga\r\npacman\r\n", Text("file_ini"));
                Assert.Equal("dkong\r\ngalaga\r\npacman\r\n", Text("file_txt"));
                // Each name is written on two lines in a row.
                Assert.Equal("dkong\r\ndkong\r\ngalaga\r\ngalaga\r\npacman\r\npacman\r\n", Text("file_lst_feel_mame_wah"));
                // One line per name, written as name|name.
                Assert.Equal("dkong|dkong\r\ngalaga|galaga\r\npacman|pacman\r\n", Text("feel_nms"));
                main.Close();
            }
            var config = new ApplicationConfig();
            Assert.Equal(dir, config.generate_file_list.input_folder);
            // feel_nms, the last value of the loop, is what gets saved.
            Assert.Equal(ApplicationConfig.GENERATE_FILE_LIST.FileFormat.feel_nms, config.generate_file_list.file_format);
            Assert.True(config.generate_file_list.ext_7z);
        }

        [Fact]
        public void FileListSeparatorsAndOptions()
        {
            string dir = App.TempFolder("utility-");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // Only b.zip, B.7z and a.ZIP match by default: c.roms needs the custom extension,
            // d.png is never listed and sub/e.zip needs the subfolder option.
            foreach (string file in new[] { "b.zip", "B.7z", "a.ZIP", "c.roms", "d.png", Path.Combine("sub", "e.zip") })
                File.WriteAllText(Path.Combine(dir, file), "");
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=it\n[generate_file_list]\nfile_format=3\next_zip=1\next_7z=1\n");
            using (var d = new Dialogs())
            {
                var main = Start();
                var form = Open<frmGenerateFileList>(main, "cmdFileList_Click");
                string output = Path.Combine(dir, "list.txt");
                Set(form, "txtCartella1", dir);
                Set(form, "txtFile", output);
                var separatore = App.Field<ComboBox>(form, "cboSeparatore");
                Set(form, "txtSeparatore", " / ");
                // Expected text per separator in enum order: CRLF, LF, comma, semicolon, space,
                // tab and the custom " / "; b.zip and B.7z merge into one b, and the separator
                // follows the last item too.
                string[] attesi = { "a\r\nb\r\n", "a\nb\n", "a,b,", "a;b;", "a b ", "a\tb\t", "a / b / " };
                foreach (var s in Enum.GetValues(typeof(ApplicationConfig.GENERATE_FILE_LIST.Separator)))
                {
                    separatore.SelectedIndex = (int)s - 1;
                    Click(form, "cmdGenera_Click");
                    Assert.Equal(attesi[(int)s - 1], File.ReadAllText(output));
                }

                separatore.SelectedIndex = 2;
                App.Field<CheckBox>(form, "chkSottocartelle").Checked = true;
                App.Field<CheckBox>(form, "chkRimuoviDuplicati").Checked = false;
                App.Field<CheckBox>(form, "chkCustom").Checked = true;
                Set(form, "txtCustom", ".roms");
                Set(form, "txtPrefisso", "[");
                Set(form, "txtSuffisso", "]");
                Click(form, "cmdGenera_Click");
                // Without duplicate removal both b files appear, .roms adds c, subfolders add e,
                // and each name is wrapped in [ and ].
                Assert.Equal("[a],[b],[b],[c],[e],", File.ReadAllText(output));

                App.Field<CheckBox>(form, "chkMinuscolo").Checked = false;
                App.Field<CheckBox>(form, "chkRimuoviEstensione").Checked = false;
                App.Field<CheckBox>(form, "chkSottocartelle").Checked = false;
                App.Field<CheckBox>(form, "chkCustom").Checked = false;
                App.Field<CheckBox>(form, "chkAppend").Checked = true;
                Set(form, "txtPrefisso", "");
                Set(form, "txtSuffisso", "");
                Click(form, "cmdGenera_Click");
                // With append on, the new list follows the old content; names keep their case and
                // extension, in the order a.ZIP, B.7z, b.zip.
                Assert.Equal("[a],[b],[b],[c],[e],a.ZIP,B.7z,b.zip,", File.ReadAllText(output));
                main.Close();
            }
        }

        [Fact]
        public void CutsDropTheWholeSeparator()
        {
            // TrimToFirst drops everything up to and including the first whole "::", and
            // TrimToLast everything up to the last one.
            Assert.Equal("b::c", Extensions.Extension.TrimToFirst("a::b::c", "::"));
            Assert.Equal("c", Extensions.Extension.TrimToLast("a::b::c", "::"));
            // driver is the part of sourcefile after its last slash.
            Assert.Equal("pacman.cpp", new UtilityADB.MameGame { sourcefile = "src/mame/pacman.cpp" }.driver);
        }

        [Fact]
        public void EachToolRefusesAnEmptyOrMissingInput()
        {
            string dir = App.TempFolder("utility-");
            App.WriteIni("[system]\nhome_page=http://127.0.0.1:1\nlanguage=en\n");
            using (var d = new Dialogs())
            {
                var main = Start();
                var export = Open<frmMameExport>(main, "cmdEsportaXml_Click");
                // The first click runs with the form's initial source and no executable set.
                Click(export, "cmdEsporta_Click");
                App.Field<RadioButton>(export, "optUsaXml").Checked = true;
                Set(export, "txtXml", Path.Combine(dir, "missing.xml"));
                Click(export, "cmdEsporta_Click");
                File.WriteAllText(Path.Combine(dir, "list.xml"), Xml);
                Set(export, "txtXml", Path.Combine(dir, "list.xml"));
                Click(export, "cmdEsporta_Click");
                File.WriteAllText(Path.Combine(dir, "empty.xml"), "<mame/>");
                Set(export, "txtXml", Path.Combine(dir, "empty.xml"));
                Set(export, "txtFile", Path.Combine(dir, "out.csv"));
                // <mame/> parses but holds no machines, so the export stops before writing
                // out.csv.
                Click(export, "cmdEsporta_Click");
                foreach (string text in new[] { "MAME executable not found", "XML file not found", "Enter the output file", "The list holds no games" })
                    Assert.Contains(text, d.All);
                Assert.False(File.Exists(Path.Combine(dir, "out.csv")));

                // Clearing the collected texts makes the next Contains checks see only this tool's
                // dialogs.
                d.Texts.Clear();
                var downgrade = Open<frmMameDowngrade>(main, "cmdDowngradeFile_Click");
                Click(downgrade, "cmdDowngrade_Click");
                Assert.Contains("Select both MAME releases", d.All);

                d.Texts.Clear();
                var list = Open<frmGenerateFileList>(main, "cmdFileList_Click");
                // Between them, the three clicks meet no input folder, no extension ticked and no
                // output file.
                Click(list, "cmdGenera_Click");
                Set(list, "txtCartella2", dir);
                App.Field<CheckBox>(list, "chkZip").Checked = false;
                Click(list, "cmdGenera_Click");
                App.Field<CheckBox>(list, "chkZip").Checked = true;
                Click(list, "cmdGenera_Click");
                Assert.Contains("Folder not found", d.All);
                Assert.Contains("Select at least one extension", d.All);
                Assert.Contains("Enter the output file", d.All);
                main.Close();
            }
        }
    }
}
