/*
 * Shows a dialog that lists the parts of a queued game's timecode file, lets the user move each
 * part's start time with four spin boxes, and writes the file on Save. Load builds the rows from
 * the VideoConversion timecode file and keeps each row object as its list item's Tag. Selecting an
 * item copies that row's start into the boxes. Editing a box rebuilds the milliseconds, stores
 * them straight into the same row, then refreshes the boxes and the columns. The caller must set
 * config, gameData and utility before showing the form, because Load and Save use them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxviVan
{
    /// <summary>
    /// Modifica dei tempi (inizio di ogni tag) del file .inp.timecode di una partita in coda.
    /// </summary>
    internal class frmTimecodeEdit : Form
    {
        public frmMain main;
        public Utility utility;
        public ApplicationConfig config;
        public ApplicationData data;
        public WebBrowser browser;
        public UtilityADB.SavedGameData gameData;

        /// <summary>
        /// Edits change this object's rows in place through the item Tags. Cancel closes without
        /// calling WriteFile.
        /// </summary>
        private UtilityADB.TimeCodeFile timecode;
        // evita che il riempimento dei campi tempo modifichi la riga
        private bool aggiornamento = false;

        private IContainer components;
        private Label lblGioco;
        private ListView lvwTempi;
        private Label lblTempo;
        private NumericUpDown numOre;
        private NumericUpDown numMinuti;
        private NumericUpDown numSecondi;
        private NumericUpDown numMillisecondi;
        private Button cmdSalva;
        private Button cmdAnnulla;

        public frmTimecodeEdit()
        {
            InitializeComponent();
        }

        private void frmTimecodeEdit_Load(object sender, EventArgs e)
        {
            Text = config.term("Modifica tempi", "Edit times");
            lblGioco.Text = gameData.folder_name;
            lblTempo.Text = config.term("Inizio della parte scelta (ore, minuti, secondi, millesimi):", "Start of the chosen part (hours, minutes, seconds, milliseconds):");
            cmdSalva.Text = config.term("Salva", "Save");
            cmdAnnulla.Text = config.term("Annulla", "Cancel");
            lvwTempi.Columns.Add(config.term("Parte", "Part"), 170);
            lvwTempi.Columns.Add(config.term("Inizio", "Start"), 105);
            lvwTempi.Columns.Add(config.term("Durata", "Length"), 105);

            // Comment lines and rows with an empty video_part are skipped, so a list index need
            // not match an index in timecode.data. The Tag is what links an item to its row.
            timecode = new UtilityADB.VideoConversion(config, gameData).timecode_file;
            foreach (UtilityADB.TimeCodeFile.TimeCodeData riga in timecode.data.Where(x => !x.is_comment && x.video_part != ""))
                lvwTempi.Items.Add(new ListViewItem(new[] { riga.video_part, "", "" }) { Tag = riga });
            // Selecting item 0 raises SelectedIndexChanged, which fills the spin boxes. With an
            // empty list the boxes keep their defaults and editing does nothing.
            MostraTempi();
            if (lvwTempi.Items.Count > 0)
                lvwTempi.Items[0].Selected = true;
        }

        private UtilityADB.TimeCodeFile.TimeCodeData rigaScelta
        {
            // MultiSelect is off, so the count is 0 or 1. A null result makes both handlers return
            // without changes.
            get { return lvwTempi.SelectedItems.Count == 1 ? lvwTempi.SelectedItems[0].Tag as UtilityADB.TimeCodeFile.TimeCodeData : null; }
        }

        /// <summary>
        /// La durata di ogni parte va dall'inizio della precedente, come la calcola WriteFile.
        /// </summary>
        private void MostraTempi()
        {
            // The rows are walked in list order, not sorted by time. For starts 0, 90000 and 60000
            // the lengths are 0, 90000 and 0 ms, because -30000 is clamped by Math.Max.
            long precedente = 0;
            foreach (ListViewItem item in lvwTempi.Items)
            {
                var riga = (UtilityADB.TimeCodeFile.TimeCodeData)item.Tag;
                item.SubItems[1].Text = new UtilityADB.TimeCodeFile.TimeValues(riga.msec_start).ToString();
                item.SubItems[2].Text = new UtilityADB.TimeCodeFile.TimeValues(Math.Max(0, riga.msec_start - precedente)).ToString();
                precedente = riga.msec_start;
            }
        }

        private void lvwTempi_SelectedIndexChanged(object sender, EventArgs e)
        {
            var riga = rigaScelta;
            if (riga == null)
                return;
            var tempo = new UtilityADB.TimeCodeFile.TimeValues(riga.msec_start);
            // Setting Value raises ValueChanged. Without the flag, each assignment would rebuild
            // msec_start from a mix of new and old box values and overwrite the row.
            aggiornamento = true;
            numOre.Value = tempo.ore;
            numMinuti.Value = tempo.minuti;
            numSecondi.Value = tempo.secondi;
            numMillisecondi.Value = tempo.millisecondi;
            aggiornamento = false;
        }

        /// <summary>
        /// I valori fuori scala (es. 60 secondi o -100 millesimi) passano al campo vicino.
        /// </summary>
        private void numTempo_ValueChanged(object sender, EventArgs e)
        {
            var riga = rigaScelta;
            if (aggiornamento || riga == null)
                return;
            var tempo = new UtilityADB.TimeCodeFile.TimeValues((int)numOre.Value, (int)numMinuti.Value, (int)numSecondi.Value, (int)numMillisecondi.Value);
            tempo.AggiustaValoriTempi();
            riga.msec_start = UtilityADB.TimeCodeFile.CalcolaMillisecondi(tempo);
            // Rerunning the selection handler puts the normalized values back into the boxes under
            // the guard. A box left at 60 or -1 returns to range, and the next spin starts from
            // the carried value.
            lvwTempi_SelectedIndexChanged(sender, e);
            // One start changes both its own row's length and the next row's length, so every row
            // is redrawn.
            MostraTempi();
        }

        private void cmdSalva_Click(object sender, EventArgs e)
        {
            try
            {
                // If WriteFile throws, the error is shown and the dialog stays open with the edits
                // kept, so Save can be retried or the dialog cancelled.
                timecode.WriteFile();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private NumericUpDown NuovoTempo(int x, int width, int minimo, int massimo, int incremento)
        {
            // All four boxes share one row and one handler, so any of them rebuilds the whole
            // time.
            var num = new NumericUpDown() { Location = new Point(x, 250), Size = new Size(width, 22), Minimum = minimo, Maximum = massimo, Increment = incremento };
            num.ValueChanged += numTempo_ValueChanged;
            return num;
        }

        /// <summary>
        /// Minutes and seconds accept -1 to 60 and milliseconds -1000 to 1000, one step past the
        /// valid range on each side. This lets a spin reach values such as 60 or -1 that
        /// numTempo_ValueChanged then carries. Hours stay within 0 to 99.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lblGioco = new Label() { Location = new Point(10, 10), Size = new Size(400, 20), Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold), BackColor = Color.Transparent };
            lvwTempi = new ListView() { Location = new Point(10, 35), Size = new Size(400, 180), View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
            lvwTempi.SelectedIndexChanged += lvwTempi_SelectedIndexChanged;
            lblTempo = new Label() { Location = new Point(10, 225), Size = new Size(400, 20), BackColor = Color.Transparent };
            numOre = NuovoTempo(10, 60, 0, 99, 1);
            numMinuti = NuovoTempo(80, 60, -1, 60, 1);
            numSecondi = NuovoTempo(150, 60, -1, 60, 1);
            numMillisecondi = NuovoTempo(220, 80, -1000, 1000, 100);
            cmdSalva = new Button() { Location = new Point(220, 290), Size = new Size(90, 30), Image = IxviVan.Properties.Resources.button_confirm, TextImageRelation = TextImageRelation.ImageBeforeText };
            cmdSalva.Click += cmdSalva_Click;
            cmdAnnulla = new Button() { Location = new Point(320, 290), Size = new Size(90, 30), Image = IxviVan.Properties.Resources.button_delete, TextImageRelation = TextImageRelation.ImageBeforeText, DialogResult = DialogResult.Cancel };
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            CancelButton = cmdAnnulla;
            ClientSize = new Size(420, 330);
            Controls.AddRange(new Control[] { lblGioco, lvwTempi, lblTempo, numOre, numMinuti, numSecondi, numMillisecondi, cmdSalva, cmdAnnulla });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTimecodeEdit";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += frmTimecodeEdit_Load;
            ResumeLayout(false);
        }
    }
}
