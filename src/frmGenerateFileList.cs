/*
 * MDI child page that writes the names of files found in up to three folders into one output file.
 * Load restores every option from config.generate_file_list and FormClosing stores them back, so
 * settings survive between openings. Generation filters files by the ticked extensions, turns each
 * into prefix + name + suffix, optionally drops duplicates, formats the list with Testo and
 * Separatore, and writes or appends it in the chosen encoding. Format and separator combo
 * positions map to the FileFormat and Separator enums as value minus one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FileFormat = IxviVan.ApplicationConfig.GENERATE_FILE_LIST.FileFormat;
using Separator = IxviVan.ApplicationConfig.GENERATE_FILE_LIST.Separator;

namespace IxviVan
{
    public class frmGenerateFileList : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblTitolo;
        private Panel pnlFinestra;
        private Label lblCartelle;
        private ctlFolderSelection txtCartella1;
        private ctlFolderSelection txtCartella2;
        private ctlFolderSelection txtCartella3;
        private CheckBox chkSottocartelle;
        private Label lblEstensioni;
        private CheckBox chkZip, chk7z, chkTxt, chkMp4, chkIni, chkPng, chkJpg, chkPdf, chkDat, chkXml, chkCustom;
        private TextBox txtCustom;
        private CheckBox chkRimuoviEstensione;
        private CheckBox chkMinuscolo;
        private CheckBox chkRimuoviDuplicati;
        private Label lblPrefisso;
        private TextBox txtPrefisso;
        private Label lblSuffisso;
        private TextBox txtSuffisso;
        private Label lblFile;
        private ctlFileSelection txtFile;
        private CheckBox chkAppend;
        private Label lblFormato;
        private ComboBox cboFormato;
        private Label lblSeparatore;
        private ComboBox cboSeparatore;
        private TextBox txtSeparatore;
        private Label lblEncoding;
        private ComboBox cboEncoding;
        private Button cmdGenera;

        /// <summary>
        /// These read through MdiParent, so the form must be shown as a child of frmMain; otherwise
        /// main is null and Load fails.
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

        public frmGenerateFileList() {
            InitializeComponent();
        }

        private void frmGenerateFileList_Load(object sender, EventArgs e) {

            // pfc is used only when frmMain has one, giving the title its first font family at the
            // current size and style.
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblTitolo.Text = config.term("Lista file", "File list");
            lblCartelle.Text = config.term("Cartelle", "Folders");
            chkSottocartelle.Text = config.term("Includi le sottocartelle", "Include subfolders");
            lblEstensioni.Text = config.term("Estensioni (altre separate da virgola)", "Extensions (others separated by commas)");
            chkCustom.Text = config.term("Altre", "Others");
            chkRimuoviEstensione.Text = config.term("Rimuovi l'estensione", "Remove the extension");
            chkMinuscolo.Text = config.term("Converti in minuscolo", "Convert to lower case");
            chkRimuoviDuplicati.Text = config.term("Rimuovi i duplicati", "Remove duplicates");
            lblPrefisso.Text = config.term("Prefisso", "Prefix");
            lblSuffisso.Text = config.term("Suffisso", "Suffix");
            lblFile.Text = config.term("File di destinazione", "Output file");
            chkAppend.Text = config.term("Aggiungi in fondo al file", "Append to the file");
            lblFormato.Text = config.term("Formato", "Format");
            lblSeparatore.Text = config.term("Separatore", "Separator");
            lblEncoding.Text = config.term("Codifica", "Encoding");
            cmdGenera.Text = config.term("Genera", "Generate");
            // Item order must follow the FileFormat values, since the index is value - 1 here and
            // value is index + 1 when saving; the same holds for the separator list.
            cboFormato.Items.AddRange(new object[] { config.term("MAME ini (cartelle)", "MAME ini (folders)"), "File ini", "File txt", "File lst (FEEL, MAME WAH!)", "FEEL nms" });
            cboSeparatore.Items.AddRange(new object[] { config.term("A capo (Windows)", "New line (Windows)"), config.term("A capo (Linux)", "New line (Linux)"), config.term("Virgola", "Comma"),
                config.term("Punto e virgola", "Semicolon"), config.term("Spazio", "Space"), config.term("Tabulatore", "Tab"), config.term("Altro", "Other") });
            cboEncoding.Items.AddRange(new object[] { "utf-8", "utf-16", "iso-8859-1", "us-ascii" });

            ApplicationConfig.GENERATE_FILE_LIST c = config.generate_file_list;
            txtCartella1.Text = c.input_folder;
            txtCartella2.Text = c.input_folder2;
            txtCartella3.Text = c.input_folder3;
            chkSottocartelle.Checked = c.include_subfolders;
            chkZip.Checked = c.ext_zip;
            chk7z.Checked = c.ext_7z;
            chkTxt.Checked = c.ext_txt;
            chkMp4.Checked = c.ext_mp4;
            chkIni.Checked = c.ext_ini;
            chkPng.Checked = c.ext_png;
            chkJpg.Checked = c.ext_jpg;
            chkPdf.Checked = c.ext_pdf;
            chkDat.Checked = c.ext_dat;
            chkXml.Checked = c.ext_xml;
            chkCustom.Checked = c.ext_custom;
            txtCustom.Text = string.Join(",", c.ext_custom_value);
            chkRimuoviEstensione.Checked = c.remove_extension;
            chkMinuscolo.Checked = c.convert_to_lower_case;
            chkRimuoviDuplicati.Checked = c.remove_duplicates;
            txtPrefisso.Text = c.prefix;
            txtSuffisso.Text = c.suffix;
            txtFile.Text = c.output_file;
            chkAppend.Checked = c.append_output_file;
            // Example: a stored value of 3 selects index 2; 0 clamps to index 0 and a value above
            // the item count to the last item.
            cboFormato.SelectedIndex = Math.Max(0, Math.Min(cboFormato.Items.Count, (int)c.file_format) - 1);
            cboSeparatore.SelectedIndex = Math.Max(0, Math.Min(cboSeparatore.Items.Count, (int)c.separator) - 1);
            txtSeparatore.Text = c.custom_separator;
            // cboEncoding is editable, so a stored encoding name shows even if it is not in the
            // list.
            cboEncoding.Text = c.encoding;

            AbilitaControlli(true);
        }

        /// <summary>
        /// Also toggles frmMain's toolbar and the wait cursor, so navigation is locked while a list
        /// is built.
        /// </summary>
        private void AbilitaControlli(bool enable = true) {
            main.AbilitaToolbar(enable);
            pnlFinestra.Enabled = enable;
            if (enable)
                MouseDefault();
            else
                MouseWait();
        }

        private void frmGenerateFileList_FormClosing(object sender, FormClosingEventArgs e) {
            Application.DoEvents();
            // A new object replaces the stored settings; custom extensions are saved already
            // normalised by EstensioniCustom.
            config.generate_file_list = new ApplicationConfig.GENERATE_FILE_LIST {
                input_folder = txtCartella1.Text,
                input_folder2 = txtCartella2.Text,
                input_folder3 = txtCartella3.Text,
                include_subfolders = chkSottocartelle.Checked,
                ext_zip = chkZip.Checked,
                ext_7z = chk7z.Checked,
                ext_txt = chkTxt.Checked,
                ext_mp4 = chkMp4.Checked,
                ext_ini = chkIni.Checked,
                ext_png = chkPng.Checked,
                ext_jpg = chkJpg.Checked,
                ext_pdf = chkPdf.Checked,
                ext_dat = chkDat.Checked,
                ext_xml = chkXml.Checked,
                ext_custom = chkCustom.Checked,
                ext_custom_value = EstensioniCustom(),
                remove_extension = chkRimuoviEstensione.Checked,
                convert_to_lower_case = chkMinuscolo.Checked,
                remove_duplicates = chkRimuoviDuplicati.Checked,
                prefix = txtPrefisso.Text,
                suffix = txtSuffisso.Text,
                output_file = txtFile.Text,
                append_output_file = chkAppend.Checked,
                file_format = (FileFormat)(cboFormato.SelectedIndex + 1),
                separator = (Separator)(cboSeparatore.SelectedIndex + 1),
                custom_separator = txtSeparatore.Text,
                encoding = cboEncoding.Text,
            };
        }

        /// <summary>
        /// Splits on comma, semicolon or space, strips leading dots, lowercases and drops empties.
        /// Example: " .PNG, bmp;;tga" gives png, bmp, tga.
        /// </summary>
        private List<string> EstensioniCustom() {
            return txtCustom.Text.Split(',', ';', ' ').Select(x => x.Trim().TrimStart('.').ToLower()).Where(x => x != "").ToList();
        }

        private void cmdGenera_Click(object sender, EventArgs e) {

            // Blank folder boxes are ignored, but every filled one must exist.
            List<ctlFolderSelection> cartelle = new[] { txtCartella1, txtCartella2, txtCartella3 }.Where(x => !x.IsEmpty()).ToList();
            if (cartelle.Count == 0 || cartelle.Any(x => !x.Exists())) {
                utility.ShowError(config.term("Cartella non trovata", "Folder not found"));
                return;
            }
            // The checkbox captions are the extensions themselves; chkCustom is left out because
            // its caption is a translated label.
            List<string> estensioni = new[] { chkZip, chk7z, chkTxt, chkMp4, chkIni, chkPng, chkJpg, chkPdf, chkDat, chkXml }.Where(x => x.Checked).Select(x => x.Text).ToList();
            if (chkCustom.Checked)
                estensioni.AddRange(EstensioniCustom());
            if (estensioni.Count == 0) {
                utility.ShowError(config.term("Selezionare almeno un'estensione", "Select at least one extension"));
                return;
            }
            if (txtFile.IsEmpty()) {
                utility.ShowError(config.term("Indicare il file di destinazione", "Enter the output file"));
                return;
            }

            try {
                AbilitaControlli(false);
                List<string> elenco = new List<string>();
                foreach (ctlFolderSelection cartella in cartelle) {
                    // Folders are read in box order and each folder's files sorted by path, so the
                    // output order is stable.
                    foreach (string file in Directory.GetFiles(cartella.Text, "*", chkSottocartelle.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).OrderBy(x => x)) {
                        // Extensions are compared lowercase without the dot; a file with no
                        // extension gives "" and never matches, since empty custom entries were
                        // dropped.
                        if (!estensioni.Contains(Path.GetExtension(file).TrimStart('.').ToLower()))
                            continue;
                        // Only the last extension is removed, e.g. "game.tar.zip" gives
                        // "game.tar".
                        string nome = chkRimuoviEstensione.Checked ? Path.GetFileNameWithoutExtension(file) : Path.GetFileName(file);
                        if (chkMinuscolo.Checked)
                            nome = nome.ToLower();
                        elenco.Add(txtPrefisso.Text + nome + txtSuffisso.Text);
                    }
                }
                // Distinct keeps the first occurrence of each name in place; it runs after prefix,
                // suffix and lowercasing, so names differing only in case stay apart unless
                // lowercasing is on.
                if (chkRimuoviDuplicati.Checked)
                    elenco = elenco.Distinct().ToList();

                string testo = Testo(elenco, (FileFormat)(cboFormato.SelectedIndex + 1), Separatore((Separator)(cboSeparatore.SelectedIndex + 1), txtSeparatore.Text));
                // A blank encoding means UTF-8 without byte-order mark; other text is looked up by
                // name, and an unknown name throws into the catch below.
                Encoding encoding = cboEncoding.Text.Trim() == "" ? new UTF8Encoding(false) : Encoding.GetEncoding(cboEncoding.Text.Trim());
                Utility.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(txtFile.Text)));
                // Append adds the text after the existing content with nothing in between, so a
                // mame_ini or file_ini header is written again on each run.
                if (chkAppend.Checked)
                    File.AppendAllText(txtFile.Text, testo, encoding);
                else
                    File.WriteAllText(txtFile.Text, testo, encoding);

                // Controls are enabled again before the message box, both here and in the catch.
                AbilitaControlli(true);
                utility.ShowInfo(config.term("Scritti " + elenco.Count + " file in\n", "Written " + elenco.Count + " files to\n") + txtFile.Text);
            } catch (Exception ex) {
                AbilitaControlli(true);
                utility.ShowError(config.term("Errore durante la creazione della lista", "Error writing the list"), ex);
            }
        }

        /// <summary>
        /// Maps the enum to the text placed after each name; the Windows new-line value and any
        /// unlisted value fall to the default CRLF, and altro is used as typed, even when empty.
        /// </summary>
        private static string Separatore(Separator separatore, string altro) {
            switch (separatore) {
                case Separator.nuova_riga_linux: return "\n";
                case Separator.virgola: return ",";
                case Separator.punto_e_virgola: return ";";
                case Separator.spazio: return " ";
                case Separator.tabulatore: return "\t";
                case Separator.altro: return altro;
                default: return "\r\n";
            }
        }

        /// <summary>
        /// Ogni nome è seguito dal separatore. mame_ini: file delle cartelle di MAME; file_ini: la sola sezione ROOT_FOLDER;
        /// file_txt: i soli nomi; lst: nome e descrizione (il nome stesso) di ogni file; nms: "descrizione|nome".
        /// </summary>
        private static string Testo(List<string> elenco, FileFormat formato, string separatore) {
            // Example with names a and b and separator ",": file_txt gives "a,b,", the lst format
            // gives "a,a,b,b,", feel_nms gives "a|a,b|b,"; mame_ini and file_ini put their fixed
            // header, ending in [ROOT_FOLDER] and a CRLF, before the same list.
            string intestazione = formato == FileFormat.mame_ini ? "[FOLDER_SETTINGS]\r\nRootFolderIcon mame\r\nSubFolderIcon folder\r\n\r\n[ROOT_FOLDER]\r\n" : formato == FileFormat.file_ini ? "[ROOT_FOLDER]\r\n" : "";
            if (formato == FileFormat.file_lst_feel_mame_wah)
                elenco = elenco.Select(x => x + separatore + x).ToList();
            if (formato == FileFormat.feel_nms)
                elenco = elenco.Select(x => x + "|" + x).ToList();
            return intestazione + string.Concat(elenco.Select(x => x + separatore));
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in code; the extension checkboxes sit 56 pixels apart from x=40, so
        /// the eleventh, chkCustom, starts at 600 and txtCustom follows at 676. pnlFinestra (Fill)
        /// is added before lblTitolo (Top) so docking gives the title the top strip and the panel
        /// the rest.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            lblTitolo = new Label { BackColor = Color.Transparent, Dock = DockStyle.Top, Font = new Font("Arial Rounded MT Bold", 18F), ForeColor = Color.FromArgb(96, 0, 0), Padding = new Padding(10, 0, 0, 0), Size = new Size(800, 40), TextAlign = ContentAlignment.MiddleLeft, UseMnemonic = false };
            pnlFinestra = new Panel { AutoScroll = true, BackColor = Color.Transparent, Dock = DockStyle.Fill };
            lblCartelle = new Label { Location = new Point(20, 10), Size = new Size(500, 20) };
            txtCartella1 = new ctlFolderSelection { Location = new Point(40, 32), Size = new Size(560, 26) };
            txtCartella2 = new ctlFolderSelection { Location = new Point(40, 62), Size = new Size(560, 26) };
            txtCartella3 = new ctlFolderSelection { Location = new Point(40, 92), Size = new Size(560, 26) };
            chkSottocartelle = new CheckBox { Location = new Point(40, 122), Size = new Size(300, 22) };
            lblEstensioni = new Label { Location = new Point(20, 152), Size = new Size(500, 20) };
            pnlFinestra.Controls.AddRange(new Control[] { lblCartelle, txtCartella1, txtCartella2, txtCartella3, chkSottocartelle, lblEstensioni });
            CheckBox[] estensioni = { chkZip = new CheckBox(), chk7z = new CheckBox(), chkTxt = new CheckBox(), chkMp4 = new CheckBox(), chkIni = new CheckBox(), chkPng = new CheckBox(),
                chkJpg = new CheckBox(), chkPdf = new CheckBox(), chkDat = new CheckBox(), chkXml = new CheckBox(), chkCustom = new CheckBox() };
            string[] testi = { "zip", "7z", "txt", "mp4", "ini", "png", "jpg", "pdf", "dat", "xml", "" };
            for (int i = 0; i < estensioni.Length; i++) {
                estensioni[i].Text = testi[i];
                estensioni[i].Location = new Point(40 + i * 56, 174);
                estensioni[i].Size = new Size(i < 10 ? 52 : 70, 22);
                pnlFinestra.Controls.Add(estensioni[i]);
            }
            txtCustom = new TextBox { Location = new Point(676, 174), Size = new Size(110, 22) };
            chkRimuoviEstensione = new CheckBox { Location = new Point(40, 204), Size = new Size(240, 22) };
            chkMinuscolo = new CheckBox { Location = new Point(290, 204), Size = new Size(240, 22) };
            chkRimuoviDuplicati = new CheckBox { Location = new Point(540, 204), Size = new Size(240, 22) };
            lblPrefisso = new Label { Location = new Point(40, 236), Size = new Size(80, 20) };
            txtPrefisso = new TextBox { Location = new Point(120, 234), Size = new Size(150, 22) };
            lblSuffisso = new Label { Location = new Point(290, 236), Size = new Size(80, 20) };
            txtSuffisso = new TextBox { Location = new Point(370, 234), Size = new Size(150, 22) };
            lblFile = new Label { Location = new Point(20, 270), Size = new Size(500, 20) };
            txtFile = new ctlFileSelection { Location = new Point(40, 292), Size = new Size(560, 26), Dialog = ctlFileSelection.DialogType.SaveFileDialog };
            chkAppend = new CheckBox { Location = new Point(40, 322), Size = new Size(300, 22) };
            lblFormato = new Label { Location = new Point(20, 354), Size = new Size(220, 20) };
            cboFormato = new ComboBox { Location = new Point(40, 376), Size = new Size(220, 24), DropDownStyle = ComboBoxStyle.DropDownList };
            lblSeparatore = new Label { Location = new Point(280, 354), Size = new Size(220, 20) };
            cboSeparatore = new ComboBox { Location = new Point(280, 376), Size = new Size(180, 24), DropDownStyle = ComboBoxStyle.DropDownList };
            txtSeparatore = new TextBox { Location = new Point(466, 376), Size = new Size(50, 22) };
            lblEncoding = new Label { Location = new Point(540, 354), Size = new Size(150, 20) };
            cboEncoding = new ComboBox { Location = new Point(540, 376), Size = new Size(140, 24) };
            cmdGenera = new Button { Location = new Point(40, 420), Size = new Size(160, 34), Image = IxviVan.Properties.Resources.button_confirm, TextImageRelation = TextImageRelation.ImageBeforeText, UseVisualStyleBackColor = true };
            cmdGenera.Click += cmdGenera_Click;
            pnlFinestra.Controls.AddRange(new Control[] { txtCustom, chkRimuoviEstensione, chkMinuscolo, chkRimuoviDuplicati, lblPrefisso, txtPrefisso, lblSuffisso, txtSuffisso, lblFile, txtFile, chkAppend, lblFormato, cboFormato, lblSeparatore, cboSeparatore, txtSeparatore, lblEncoding, cboEncoding, cmdGenera });
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            ClientSize = new Size(800, 600);
            Controls.Add(pnlFinestra);
            Controls.Add(lblTitolo);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmGenerateFileList";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += frmGenerateFileList_FormClosing;
            Load += frmGenerateFileList_Load;
        }
    }
}
