/*
 * Builds an older-release MAME romset by copying the .zip and .7z archives found in one or two rom
 * folders into an output folder, following a change list that the site returns for the two chosen
 * releases. On load the form translates its labels and restores the two release combos and the
 * three folders from config.mame_utility_downgrade, and on closing it writes them back. The build
 * button checks the inputs and fetches the changes, keyed by game name. It then leaves out games
 * marked as inserted or not present, copies renamed games under their old name and copies every
 * other archive as it is. AbilitaControlli(false) and AbilitaControlli(true) bracket the work, so
 * every exit path after the request restores the panel, the main toolbar and the cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace IxviVan
{
    public class frmMameDowngrade : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblTitolo;
        private Panel pnlFinestra;
        private Label lblVersioneInput;
        private ComboBox cboVersioneInput;
        private Label lblCartelleInput;
        /// <summary>
        /// Either rom folder may be left blank; the build needs at least one that is filled in, and
        /// every filled one must exist.
        /// </summary>
        private ctlFolderSelection txtCartellaInput1;
        private ctlFolderSelection txtCartellaInput2;
        private Label lblVersioneOutput;
        private ComboBox cboVersioneOutput;
        private Label lblCartellaOutput;
        private ctlFolderSelection txtCartellaOutput;
        private Button cmdDowngrade;

        /// <summary>
        /// These accessors go through MdiParent on every call, so they work only once the form is
        /// an MDI child of frmMain; before that, main is null and reading any of them throws.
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

        public frmMameDowngrade() {
            InitializeComponent();
        }

        private void frmMameDowngrade_Load(object sender, EventArgs e) {

            // When main.pfc is set, the title keeps its size and style but takes the first font
            // family from it.
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblTitolo.Text = config.term("Downgrade romset", "Downgrade romset");
            lblVersioneInput.Text = config.term("Versione di MAME del romset", "MAME release of the romset");
            lblCartelleInput.Text = config.term("Cartelle dei rom", "Rom folders");
            lblVersioneOutput.Text = config.term("Versione di MAME da creare (precedente)", "MAME release to build (older)");
            lblCartellaOutput.Text = config.term("Cartella di destinazione", "Output folder");
            cmdDowngrade.Text = config.term("Crea romset", "Build romset");

            data.CaricaComboBoxEmulatori(cboVersioneInput, data.emulatori_mame, config.mame_utility_downgrade.versione_input, false, false, true);
            data.CaricaComboBoxEmulatori(cboVersioneOutput, data.emulatori_mame, config.mame_utility_downgrade.versione_output, false, false, true);
            txtCartellaInput1.Text = config.mame_utility_downgrade.cartella_input_1;
            txtCartellaInput2.Text = config.mame_utility_downgrade.cartella_input_2;
            txtCartellaOutput.Text = config.mame_utility_downgrade.cartella_output;

            // The form starts with its panel and the main toolbar enabled and the default cursor
            // showing.
            AbilitaControlli(true);
        }

        /// <summary>
        /// With false, this disables the whole input panel (the build button included) and the main
        /// toolbar and shows the wait cursor; with true, it undoes all three, so every false must
        /// be followed by a true.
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
        /// This relies on both combos holding a selected EmulatorData, because their ids are read
        /// straight from SelectedItem.
        /// </summary>
        private void frmMameDowngrade_FormClosing(object sender, FormClosingEventArgs e) {
            Application.DoEvents();
            config.mame_utility_downgrade.versione_input = ((EmulatorData)cboVersioneInput.SelectedItem).id_emulatore;
            config.mame_utility_downgrade.versione_output = ((EmulatorData)cboVersioneOutput.SelectedItem).id_emulatore;
            config.mame_utility_downgrade.cartella_input_1 = txtCartellaInput1.Text;
            config.mame_utility_downgrade.cartella_input_2 = txtCartellaInput2.Text;
            config.mame_utility_downgrade.cartella_output = txtCartellaOutput.Text;
        }

        private void cmdDowngrade_Click(object sender, EventArgs e) {

            long versione_input = ((EmulatorData)cboVersioneInput.SelectedItem).id_emulatore;
            long versione_output = ((EmulatorData)cboVersioneOutput.SelectedItem).id_emulatore;
            // An id of zero or less counts as no release chosen, and nothing is requested.
            if (versione_input <= 0 || versione_output <= 0) {
                utility.ShowError(config.term("Selezionare le due versioni di MAME", "Select both MAME releases"));
                return;
            }
            // Blank folder boxes are dropped. For example, if box 1 is blank and box 2 holds an
            // existing folder, only box 2 is scanned; if both are blank, the error below is shown.
            List<ctlFolderSelection> cartelle = new[] { txtCartellaInput1, txtCartellaInput2 }.Where(x => !x.IsEmpty()).ToList();
            if (cartelle.Count == 0 || cartelle.Any(x => !x.Exists())) {
                utility.ShowError(config.term("Cartella dei rom non trovata", "Rom folder not found"));
                return;
            }
            // Only blankness is checked here; whether the output folder exists is not tested at
            // this point.
            if (txtCartellaOutput.IsEmpty()) {
                utility.ShowError(config.term("Indicare la cartella di destinazione", "Enter the output folder"));
                return;
            }

            try {
                AbilitaControlli(false);
                // If the request fails, the form only re-enables its controls and returns, without
                // a message of its own.
                UtilityADB.Request request = utility.adb.request(config.url("/service_mame.php?ajax=ixvivan_mame_changes&version_from=" + versione_input + "&version_to=" + versione_output), browser);
                if (!request.ok) {
                    AbilitaControlli(true);
                    return;
                }

                // modifiche per nome del gioco nella versione del romset
                Dictionary<string, XmlNode> modifiche = new Dictionary<string, XmlNode>(StringComparer.OrdinalIgnoreCase);
                // The keys compare without regard to case, so an archive name on disk still
                // matches a game name whose case differs; a later node with the same game_name
                // replaces an earlier one.
                foreach (XmlNode nodo in request.getNode("changes"))
                    modifiche[request.attrString(nodo, "game_name")] = nodo;

                int copiati = 0, rinominati = 0, esclusi = 0;
                foreach (ctlFolderSelection cartella in cartelle) {
                    // Only the top level of each folder is listed. A game present in both folders
                    // is processed and counted twice.
                    foreach (string file in Directory.GetFiles(cartella.Text)) {
                        // The extension is lowered, so .ZIP and .7Z archives match too, and their
                        // copies get a lower-case extension.
                        string estensione = Path.GetExtension(file).ToLower();
                        if (estensione != ".zip" && estensione != ".7z")
                            continue;
                        string nome = Path.GetFileNameWithoutExtension(file);
                        XmlNode modifica;
                        // A game with no entry in the change list gets azione 0 instead of an
                        // attribute value.
                        int azione = modifiche.TryGetValue(nome, out modifica) ? request.attrInt32(modifica, "azione") : 0;
                        // Games inserted in the newer release or not present in the older one are
                        // left out of the output and counted as excluded.
                        if (azione == Costanti.MameChanges_Azione.AZIONE_INSERIMENTO || azione == Costanti.MameChanges_Azione.AZIONE_NON_PRESENTE) {
                            esclusi++;
                            continue;
                        }
                        // A renamed game keeps its extension but takes old_name. For example,
                        // newname.zip with old_name oldname is copied as oldname.zip.
                        if (azione == Costanti.MameChanges_Azione.AZIONE_CAMBIO_NOME) {
                            nome = request.attrString(modifica, "old_name");
                            rinominati++;
                        } else {
                            copiati++;
                        }
                        Utility.CopyFile(file, Path.Combine(txtCartellaOutput.Text, nome + estensione), true);
                    }
                }

                AbilitaControlli(true);
                utility.ShowInfo(config.term("Romset creato in ", "Romset built in ") + txtCartellaOutput.Text + "\n\n" +
                    config.term(copiati + " copiati, " + rinominati + " rinominati, " + esclusi + " esclusi", copiati + " copied, " + rinominati + " renamed, " + esclusi + " left out"));
            } catch (Exception ex) {
                AbilitaControlli(true);
                utility.ShowError(config.term("Errore durante la creazione del romset", "Error building the romset"), ex);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The title is added after the filling panel, so it docks to the top first and the panel
        /// fills the space below it.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            lblTitolo = new Label { BackColor = Color.Transparent, Dock = DockStyle.Top, Font = new Font("Arial Rounded MT Bold", 18F), ForeColor = Color.FromArgb(96, 0, 0), Padding = new Padding(10, 0, 0, 0), Size = new Size(800, 40), TextAlign = ContentAlignment.MiddleLeft, UseMnemonic = false };
            pnlFinestra = new Panel { AutoScroll = true, BackColor = Color.Transparent, Dock = DockStyle.Fill };
            lblVersioneInput = new Label { Location = new Point(20, 20), Size = new Size(500, 20) };
            cboVersioneInput = new ComboBox { Location = new Point(40, 42), Size = new Size(300, 24), DropDownStyle = ComboBoxStyle.DropDownList };
            lblCartelleInput = new Label { Location = new Point(20, 80), Size = new Size(500, 20) };
            txtCartellaInput1 = new ctlFolderSelection { Location = new Point(40, 102), Size = new Size(560, 26) };
            txtCartellaInput2 = new ctlFolderSelection { Location = new Point(40, 132), Size = new Size(560, 26) };
            lblVersioneOutput = new Label { Location = new Point(20, 176), Size = new Size(500, 20) };
            cboVersioneOutput = new ComboBox { Location = new Point(40, 198), Size = new Size(300, 24), DropDownStyle = ComboBoxStyle.DropDownList };
            lblCartellaOutput = new Label { Location = new Point(20, 236), Size = new Size(500, 20) };
            txtCartellaOutput = new ctlFolderSelection { Location = new Point(40, 258), Size = new Size(560, 26), Dialog = ctlFolderSelection.DialogType.SaveFolderDialog };
            cmdDowngrade = new Button { Location = new Point(40, 306), Size = new Size(160, 34), Image = IxviVan.Properties.Resources.button_confirm, TextImageRelation = TextImageRelation.ImageBeforeText, UseVisualStyleBackColor = true };
            cmdDowngrade.Click += cmdDowngrade_Click;
            pnlFinestra.Controls.AddRange(new Control[] { lblVersioneInput, cboVersioneInput, lblCartelleInput, txtCartellaInput1, txtCartellaInput2, lblVersioneOutput, cboVersioneOutput, lblCartellaOutput, txtCartellaOutput, cmdDowngrade });
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            ClientSize = new Size(800, 600);
            Controls.Add(pnlFinestra);
            Controls.Add(lblTitolo);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmMameDowngrade";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += frmMameDowngrade_FormClosing;
            Load += frmMameDowngrade_Load;
        }
    }
}
