/*
 * An MDI child panel of MAME utility actions: XML export, file downgrade and file list. Each
 * button only asks the parent frmMain to open a menu entry through AttivaVoce. The form keeps no
 * state of its own and reads config and data through its parent. Load sets the title font and the
 * control states, and closing clears the parent's reference to this form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace IxviVan
{
    public partial class frmMameUtility : Form {
        
        // variabili globali del form

        public Utility          utility         { get { return main.utility; } }
        public WebBrowser       browser         { get { return main.browser; } }
        /// <summary>
        /// The other properties read through this cast, so they need the form to be an MDI child of
        /// a frmMain; with no such parent, main is null and they throw.
        /// </summary>
        public frmMain          main            { get { return MdiParent as frmMain; } }        
        public ApplicationConfig    config          { get { return main.config; } }
        public ApplicationData  data            { get { return main.data; } } 
        
        public void MouseWait() {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault() {
            this.Cursor = Cursors.Default;
        }

        public frmMameUtility() {
            InitializeComponent();
        }

        private void frmMameUtility_Load(object sender, EventArgs e) {

            if (main.pfc != null) {
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);
            }

            // inizializza i controlli
            AbilitaControlli(true);

        }

        /// <summary>
        /// The export button stays enabled even when enable is false. The downgrade button needs
        /// both enable and a mode other than offline, so it is enabled exactly when the offline
        /// label is hidden, unless enable is false.
        /// </summary>
        private void AbilitaControlli(bool enable = true) {

            // abilita / disabilita i pulsanti della toolbar
            main.AbilitaToolbar(enable);
            cmdEsportaXml.Enabled = true;
            cmdDowngradeFile.Enabled = enable && (config.general.online != ApplicationConfig.GENERAL.Online.offline);
            lblInternetRequired.Visible = (config.general.online == ApplicationConfig.GENERAL.Online.offline);

            if (enable)
                MouseDefault();
            else
                MouseWait();

        }

        private void frmMameUtility_FormClosing(object sender, FormClosingEventArgs e) {

            // Pending messages are handled first, and the parent's reference is cleared only when
            // a parent exists.
            Application.DoEvents();

            if (main != null)
                main.fMameUtility = null;

        }

        private void cmdEsportaXml_Click(object sender, EventArgs e) {
            main.AttivaVoce(ADB.VoceMenu.MAME_EXPORT);
        }

        private void cmdDowngradeFile_Click(object sender, EventArgs e) {
            main.AttivaVoce(ADB.VoceMenu.MAME_DOWNGRADE);
        }

        private void cmdFileList_Click(object sender, EventArgs e) {
            main.AttivaVoce(ADB.VoceMenu.FILE_LIST);
        }

        private class RenameSet {

            public long id_emulatore;

            /// <summary>
            /// An id of 0 gives "NO EMULATOR SET"; for id 7 the text is "#7 - MAME " followed by
            /// the version string.
            /// </summary>
            public override string ToString() {
                if (id_emulatore == 0)
                    return "NO EMULATOR SET";
                return "#" + id_emulatore.ToString() + " - MAME " + versione_emulatore;
            }

            public string versione_emulatore = "";
            public List<string> deleted = new List<string>();
            public List<KeyValuePair<string, string>> renamed = new List<KeyValuePair<string, string>>();

        }

    }

}
