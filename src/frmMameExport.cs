/*
 * Exports MAME's game list into XML or one of several table formats, reading it either by running
 * the emulator with -listxml or from a saved XML file. The load handler copies the saved settings
 * into the controls, and FormClosing copies them back. Both map the format combo index to
 * OutputFormat by subtracting or adding one. The export button checks the paths and parses every
 * machine or game element into a UtilityADB.MameGame. It then either rewrites the games as
 * -listxml-style XML or writes a header row plus one row per game, using the colonne, larghezze
 * and Valori arrays, which are matched by position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using IxviVan.Extensions;
using OutputFormat = IxviVan.ApplicationConfig.MAME_UTILITY_EXPORT.OutputFormat;

namespace IxviVan
{
    public class frmMameExport : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblTitolo;
        private Panel pnlFinestra;
        private RadioButton optUsaEseguibile;
        private RadioButton optUsaXml;
        private ctlFileSelection txtEseguibile;
        private ctlFileSelection txtXml;
        private Label lblFile;
        private ctlFileSelection txtFile;
        private Label lblFormato;
        private ComboBox cboFormato;
        private Label lblVersione;
        private TextBox txtVersione;
        private Button cmdEsporta;

        /// <summary>
        /// These properties all go through main, which is MdiParent cast to frmMain; if the form is
        /// not an MDI child of a frmMain, main is null and every one of them throws.
        /// </summary>
        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        public void MouseWait() {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault() {
            this.Cursor = Cursors.Default;
        }

        // colonne dei formati a tabella e loro larghezza nel formato txt
        private static readonly string[] colonne = { "name", "description", "year", "manufacturer", "cloneof", "romof", "sampleof", "sourcefile", "driver_status", "display_type", "display_orientation", "display_screens", "display_width", "display_height", "display_rotate", "display_refresh", "control_type", "control_ways", "is_bios", "is_device", "is_mechanical", "is_runnable", "use_chd", "software_list" };
        /// <summary>
        /// Fixed TXT width of each column in colonne, matched by index: "name" gets 20 characters
        /// and "description" gets 100. colonne, larghezze and Valori each hold 24 entries, and Riga
        /// indexes larghezze by a value's position, so adding a column means extending all three in
        /// the same order.
        /// </summary>
        private static readonly int[] larghezze = { 20, 100, 8, 50, 20, 20, 20, 30, 13, 12, 19, 15, 13, 14, 14, 15, 12, 12, 7, 9, 13, 11, 7, 20 };

        public frmMameExport() {
            InitializeComponent();
        }

        private void frmMameExport_Load(object sender, EventArgs e) {

            // Uses the first family of main.pfc for the title when it has been loaded, keeping the
            // current size and style.
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblTitolo.Text = config.term("Esporta elenco giochi", "Export game list");
            optUsaEseguibile.Text = config.term("Leggi l'elenco dall'emulatore (-listxml)", "Read the list from the emulator (-listxml)");
            optUsaXml.Text = config.term("Leggi l'elenco da un file XML", "Read the list from an XML file");
            lblFile.Text = config.term("File di destinazione", "Output file");
            lblFormato.Text = config.term("Formato", "Format");
            lblVersione.Text = config.term("Versione XML", "XML release");
            cmdEsporta.Text = config.term("Esporta", "Export");
            // Item order matters: index i of this combo stands for OutputFormat value i + 1
            // wherever the selection is read or stored.
            cboFormato.Items.AddRange(new object[] { "XML", "CSV", "CSV (Excel)", "TSV", config.term("TXT (colonne fisse)", "TXT (fixed columns)"), "CSV (Progetto Snaps)" });

            optUsaEseguibile.Checked = config.mame_utility_export.xml_use_exe;
            optUsaXml.Checked = !config.mame_utility_export.xml_use_exe;
            txtEseguibile.Text = config.mame_utility_export.xml_input_exe;
            txtXml.Text = config.mame_utility_export.xml_input_xml;
            txtFile.Text = config.mame_utility_export.xml_output_file;
            // Clamps the saved format into the combo range: a stored 3 selects index 2, a stored 0
            // gives -1 and is raised to 0, and a value above the item count selects the last item.
            cboFormato.SelectedIndex = Math.Max(0, Math.Min(cboFormato.Items.Count, (int)config.mame_utility_export.xml_output_format) - 1);
            txtVersione.Text = config.mame_utility_export.xml_output_version;

            // Ends in the enabled state, so the toolbar and panel are usable and the cursor is
            // normal.
            AbilitaControlli(true);
        }

        /// <summary>
        /// Locks the main toolbar and the whole option panel while an export runs and shows the
        /// wait cursor; the export handler calls it with true on both the success and the error
        /// path, so the form is unlocked either way.
        /// </summary>
        private void AbilitaControlli(bool enable = true) {
            main.AbilitaToolbar(enable);
            pnlFinestra.Enabled = enable;
            if (enable)
                MouseDefault();
            else
                MouseWait();
        }

        /// <summary>
        /// Stores the format as SelectedIndex + 1, the inverse of the mapping used on load.
        /// </summary>
        private void frmMameExport_FormClosing(object sender, FormClosingEventArgs e) {
            Application.DoEvents();
            config.mame_utility_export.xml_use_exe = optUsaEseguibile.Checked;
            config.mame_utility_export.xml_input_exe = txtEseguibile.Text;
            config.mame_utility_export.xml_input_xml = txtXml.Text;
            config.mame_utility_export.xml_output_file = txtFile.Text;
            config.mame_utility_export.xml_output_format = (OutputFormat)(cboFormato.SelectedIndex + 1);
            config.mame_utility_export.xml_output_version = txtVersione.Text;
        }

        private void cmdEsporta_Click(object sender, EventArgs e) {

            // The radio button decides which file control is the source, and only that one has to
            // exist.
            ctlFileSelection sorgente = optUsaEseguibile.Checked ? txtEseguibile : txtXml;
            if (!sorgente.Exists()) {
                utility.ShowError(optUsaEseguibile.Checked ? config.term("Eseguibile di MAME non trovato", "MAME executable not found") : config.term("File XML non trovato", "XML file not found"));
                return;
            }
            if (txtFile.IsEmpty()) {
                utility.ShowError(config.term("Indicare il file di destinazione", "Enter the output file"));
                return;
            }

            try {
                // The reading and writing run synchronously inside the click handler, so the
                // controls are locked first and unlocked in both branches below.
                AbilitaControlli(false);
                List<UtilityADB.MameGame> giochi = LeggiGiochi(sorgente.Text, optUsaEseguibile.Checked);
                // An empty list goes to the catch like any other failure, so the user gets the
                // same error dialog and the controls are re-enabled.
                if (giochi.Count == 0)
                    throw new Exception(config.term("L'elenco non contiene giochi", "The list holds no games"));

                // Creates the output folder first; GetFullPath makes a bare file name resolve
                // against the current directory, so GetDirectoryName has a folder to return.
                Utility.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(txtFile.Text)));
                OutputFormat formato = (OutputFormat)(cboFormato.SelectedIndex + 1);
                if (formato == OutputFormat.xml)
                    ScriviXml(giochi, txtFile.Text, txtVersione.Text.ToInt32());
                else
                    File.WriteAllLines(txtFile.Text, new[] { Riga(formato, colonne) }.Concat(giochi.Select(g => Riga(formato, Valori(g)))), Encoding.UTF8);

                AbilitaControlli(true);
                // The count shown is the number of parsed elements, which for the table formats
                // equals the data rows after the header.
                utility.ShowInfo(config.term("Esportati " + giochi.Count + " giochi in\n", "Exported " + giochi.Count + " games to\n") + txtFile.Text);
            } catch (Exception ex) {
                AbilitaControlli(true);
                utility.ShowError(config.term("Errore durante l'esportazione", "Error exporting the list"), ex);
            }
        }

        /// <summary>
        /// Legge i giochi dall'eseguibile di MAME (-listxml) o dal file XML che ne ha l'output.
        /// </summary>
        internal static List<UtilityADB.MameGame> LeggiGiochi(string sorgente, bool eseguibile) {
            // A saved XML file is parsed directly, and the reader is disposed when parsing ends.
            if (!eseguibile) {
                using (StreamReader sr = new StreamReader(sorgente))
                    return LeggiGiochi(sr);
            }
            // MAME runs from its own folder with no window; its standard output is decoded as
            // UTF-8 and parsed as it streams.
            Process process = new Process { StartInfo = { WorkingDirectory = Path.GetDirectoryName(sorgente), UseShellExecute = false, FileName = sorgente, Arguments = "-listxml", RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8, CreateNoWindow = true } };
            process.Start();
            List<UtilityADB.MameGame> giochi = LeggiGiochi(process.StandardOutput);
            // WaitForExit comes only after the output has been read to the end; waiting first
            // could block for good once the redirected pipe buffer fills.
            process.WaitForExit();
            return giochi;
        }

        /// <summary>
        /// Legge l'elenco nel formato di -listxml: elementi machine (o game prima della 0.162) sotto mame.
        /// </summary>
        private static List<UtilityADB.MameGame> LeggiGiochi(TextReader testo) {
            List<UtilityADB.MameGame> giochi = new List<UtilityADB.MameGame>();
            int versione = 0;
            // DtdProcessing.Ignore lets the reader skip the DOCTYPE that -listxml output carries;
            // the default setting, Prohibit, would throw on it.
            using (XmlReader xml = XmlReader.Create(testo, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore })) {
                // The mame root is met before any of its children, so versione is set before the
                // first game is built and is then passed to every one.
                while (xml.Read()) {
                    // build="0.251 (mame0251)" dà 251
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == "mame")
                        versione = (xml.GetAttribute("build") ?? "").Replace("0.", "").Split(' ', '.')[0].ToInt32();
                    // A while rather than an if: XNode.ReadFrom consumes the whole element and
                    // leaves the reader on the following node, so back-to-back machine elements
                    // are taken here one after another. With an if, the outer Read would step past
                    // the next sibling.
                    while (xml.NodeType == XmlNodeType.Element && (xml.Name == "machine" || xml.Name == "game"))
                        giochi.Add(Gioco((XElement)XNode.ReadFrom(xml), versione));
                }
            }
            return giochi;
        }

        /// <summary>
        /// Returns "" when the element is null or has no such attribute, so callers can pass a
        /// missing display, driver or control element without checking it first.
        /// </summary>
        private static string Attributo(XElement nodo, string nome) {
            return (string)nodo?.Attribute(nome) ?? "";
        }

        /// <summary>
        /// An absent or unrecognised value, including a null driver element, yields
        /// DriverStatus.none; this Enum.TryParse overload is case-sensitive, so the text must match
        /// an enum name exactly.
        /// </summary>
        private static UtilityADB.MameGame.DriverStatus Stato(XElement driver, string nome) {
            UtilityADB.MameGame.DriverStatus stato;
            return Enum.TryParse(Attributo(driver, nome), out stato) ? stato : UtilityADB.MameGame.DriverStatus.none;
        }

        /// <summary>
        /// Scalar display fields come from the first display element only, while display_screens
        /// counts all of them.
        /// </summary>
        private static UtilityADB.MameGame Gioco(XElement m, int versione) {
            XElement display = m.Element("display");
            XElement driver = m.Element("driver");
            XElement control = m.Element("input")?.Element("control");
            UtilityADB.MameGame.DisplayType tipo;
            double refresh;
            // refresh stays 0 when the attribute is missing or not a number; the invariant culture
            // reads "60.000" with a dot whatever the system locale.
            double.TryParse(Attributo(display, "refresh"), NumberStyles.Float, CultureInfo.InvariantCulture, out refresh);
            // runnable is true unless the attribute says "no", so a missing attribute counts as
            // runnable; use_chd is true when the machine has at least one disk element.
            return new UtilityADB.MameGame {
                emulator_version = versione,
                name = Attributo(m, "name"),
                sourcefile = Attributo(m, "sourcefile"),
                romof = Attributo(m, "romof"),
                cloneof = Attributo(m, "cloneof"),
                sampleof = Attributo(m, "sampleof"),
                description = (string)m.Element("description") ?? "",
                game_year = (string)m.Element("year") ?? "",
                manufacturer = (string)m.Element("manufacturer") ?? "",
                is_bios = Attributo(m, "isbios") == "yes",
                is_device = Attributo(m, "isdevice") == "yes",
                is_mechanical = Attributo(m, "ismechanical") == "yes",
                is_runnable = Attributo(m, "runnable") != "no",
                use_chd = m.Element("disk") != null,
                control_type = Attributo(control, "type"),
                control_ways = Attributo(control, "ways"),
                display_screens = m.Elements("display").Count(),
                display_rotate = Attributo(display, "rotate").ToInt32(),
                display_width = Attributo(display, "width").ToInt32(),
                display_height = Attributo(display, "height").ToInt32(),
                display_refresh = refresh,
                display_type = display != null && Enum.TryParse(Attributo(display, "type"), out tipo) ? tipo : UtilityADB.MameGame.DisplayType.unknown,
                driver_status = Stato(driver, "status"),
                driver_emulation = Stato(driver, "emulation"),
                driver_color = Stato(driver, "color"),
                driver_sound = Stato(driver, "sound"),
                driver_graphic = Stato(driver, "graphic"),
                driver_cocktail = Stato(driver, "cocktail"),
                driver_protection = Stato(driver, "protection"),
                driver_savestate = Attributo(driver, "savestate") == "supported",
                software_list = Attributo(m.Element("softwarelist"), "name"),
            };
        }

        /// <summary>
        /// Values follow colonne order. Every number is boxed as a double because Cella unboxes
        /// with (double), and unboxing needs that exact type; the flags become 1.0 or 0, which the
        /// conditional types as double.
        /// </summary>
        private static object[] Valori(UtilityADB.MameGame g) {
            return new object[] { g.name, g.description, g.game_year, g.manufacturer, g.cloneof, g.romof, g.sampleof, g.sourcefile,
                g.driver_status_desc(), g.display_type_desc(), g.display_orientation_desc(), (double)g.display_screens, (double)g.display_width,
                (double)g.display_height, (double)g.display_rotate, g.display_refresh, g.control_type, g.control_ways, g.is_bios ? 1.0 : 0, g.is_device ? 1.0 : 0,
                g.is_mechanical ? 1.0 : 0, g.is_runnable ? 1.0 : 0, g.use_chd ? 1.0 : 0, g.software_list };
        }

        /// <summary>
        /// Una riga del formato scelto: testi e numeri passano da Format.Export.
        /// </summary>
        private static string Riga(OutputFormat formato, object[] valori) {
            // csv uses ",", tsv a tab, txt a space, and the remaining formats, csv_excel and
            // csv_progettosnaps, use ";".
            string separatore = formato == OutputFormat.csv ? "," : formato == OutputFormat.tsv ? "\t" : formato == OutputFormat.txt ? " " : ";";
            // Each cell gets the TXT width of its column index, so valori must not be longer than
            // larghezze.
            return string.Join(separatore, valori.Select((v, i) => Cella(formato, v, larghezze[i])));
        }

        /// <summary>
        /// Dispatches on the runtime type: strings go to the text overloads of Format.Export, and
        /// anything else is unboxed as double, so any other boxed type throws InvalidCastException
        /// here.
        /// </summary>
        private static string Cella(OutputFormat formato, object valore, int size) {
            if (valore is string testo) {
                switch (formato) {
                    case OutputFormat.csv_excel: return Format.Export.CSVExcel(testo);
                    case OutputFormat.tsv: return Format.Export.TSV(testo);
                    case OutputFormat.txt: return Format.Export.TXT(testo, size);
                    case OutputFormat.csv_progettosnaps: return Format.Export.CSV(testo, "", ";");
                    default: return Format.Export.CSV(testo);
                }
            }
            double numero = (double)valore;
            switch (formato) {
                case OutputFormat.csv_excel: return Format.Export.CSVExcel(numero);
                case OutputFormat.tsv: return Format.Export.TSV(numero);
                case OutputFormat.txt: return Format.Export.TXT(numero, 6, size);
                case OutputFormat.csv_progettosnaps: return Format.Export.CSV(numero, "0", ";");
                default: return Format.Export.CSV(numero);
            }
        }

        /// <summary>
        /// Scrive l'elenco come -listxml: fino alla versione 161 gli elementi si chiamano game, poi machine.
        /// </summary>
        private static void ScriviXml(List<UtilityADB.MameGame> giochi, string file, int versione) {
            // The element name follows the version typed by the user: 161 gives game, 162 or above
            // gives machine, and 0 or a negative value also gives machine.
            string elemento = versione > 0 && versione < 162 ? "game" : "machine";
            // UTF8Encoding(false) writes no byte-order mark.
            using (XmlWriter w = XmlWriter.Create(file, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) })) {
                w.WriteStartElement("mame");
                // build is written as "0." plus the number, so 251 becomes "0.251"; with no
                // positive version the attribute is left out.
                if (versione > 0)
                    w.WriteAttributeString("build", "0." + versione);
                foreach (UtilityADB.MameGame g in giochi) {
                    w.WriteStartElement(elemento);
                    // Empty values are skipped, so false flags and missing parent names produce no
                    // attribute; runnable is written only when its value is "no".
                    foreach (var a in new[] { new[] { "name", g.name }, new[] { "sourcefile", g.sourcefile }, new[] { "isbios", g.is_bios ? "yes" : "" },
                        new[] { "isdevice", g.is_device ? "yes" : "" }, new[] { "ismechanical", g.is_mechanical ? "yes" : "" }, new[] { "runnable", g.is_runnable ? "" : "no" },
                        new[] { "cloneof", g.cloneof }, new[] { "romof", g.romof }, new[] { "sampleof", g.sampleof } })
                        if (a[1] != "")
                            w.WriteAttributeString(a[0], a[1]);
                    w.WriteElementString("description", g.description);
                    w.WriteElementString("year", g.game_year);
                    w.WriteElementString("manufacturer", g.manufacturer);
                    // Only one display element is written, from the first screen's values, even
                    // when display_screens is greater than one.
                    if (g.display_screens > 0) {
                        w.WriteStartElement("display");
                        w.WriteAttributeString("type", g.display_type_desc());
                        w.WriteAttributeString("rotate", g.display_rotate.ToString());
                        w.WriteAttributeString("width", g.display_width.ToString());
                        w.WriteAttributeString("height", g.display_height.ToString());
                        w.WriteAttributeString("refresh", g.display_refresh.ToString(CultureInfo.InvariantCulture));
                        w.WriteEndElement();
                    }
                    // driver is written only for a known status, and only status and savestate are
                    // written; the other driver_ fields set by Gioco are not.
                    if (g.driver_status != UtilityADB.MameGame.DriverStatus.none) {
                        w.WriteStartElement("driver");
                        w.WriteAttributeString("status", g.driver_status_desc());
                        w.WriteAttributeString("savestate", g.driver_savestate ? "supported" : "unsupported");
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// Disposes the container created in InitializeComponent; the base Form.Dispose releases
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlFinestra is added before lblTitolo, so the title, last in the collection, docks to
        /// the top first and the panel fills the rest. Both radio buttons sit in the same panel,
        /// which makes them one exclusive group.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            lblTitolo = new Label { BackColor = Color.Transparent, Dock = DockStyle.Top, Font = new Font("Arial Rounded MT Bold", 18F), ForeColor = Color.FromArgb(96, 0, 0), Padding = new Padding(10, 0, 0, 0), Size = new Size(800, 40), TextAlign = ContentAlignment.MiddleLeft, UseMnemonic = false };
            pnlFinestra = new Panel { AutoScroll = true, BackColor = Color.Transparent, Dock = DockStyle.Fill };
            optUsaEseguibile = new RadioButton { Location = new Point(20, 20), Size = new Size(500, 22) };
            txtEseguibile = new ctlFileSelection { Location = new Point(40, 46), Size = new Size(560, 26), Filter = "MAME|*.exe" };
            optUsaXml = new RadioButton { Location = new Point(20, 86), Size = new Size(500, 22) };
            txtXml = new ctlFileSelection { Location = new Point(40, 112), Size = new Size(560, 26), Filter = "XML|*.xml" };
            lblFile = new Label { Location = new Point(20, 160), Size = new Size(500, 20) };
            txtFile = new ctlFileSelection { Location = new Point(40, 182), Size = new Size(560, 26), Dialog = ctlFileSelection.DialogType.SaveFileDialog };
            lblFormato = new Label { Location = new Point(20, 230), Size = new Size(150, 20) };
            cboFormato = new ComboBox { Location = new Point(40, 252), Size = new Size(220, 24), DropDownStyle = ComboBoxStyle.DropDownList };
            lblVersione = new Label { Location = new Point(300, 230), Size = new Size(150, 20) };
            txtVersione = new TextBox { Location = new Point(300, 252), Size = new Size(80, 22) };
            cmdEsporta = new Button { Location = new Point(40, 300), Size = new Size(160, 34), Image = IxviVan.Properties.Resources.button_confirm, TextImageRelation = TextImageRelation.ImageBeforeText, UseVisualStyleBackColor = true };
            cmdEsporta.Click += cmdEsporta_Click;
            pnlFinestra.Controls.AddRange(new Control[] { optUsaEseguibile, txtEseguibile, optUsaXml, txtXml, lblFile, txtFile, lblFormato, cboFormato, lblVersione, txtVersione, cmdEsporta });
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            ClientSize = new Size(800, 600);
            Controls.Add(pnlFinestra);
            Controls.Add(lblTitolo);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmMameExport";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += frmMameExport_FormClosing;
            Load += frmMameExport_Load;
        }
    }
}
