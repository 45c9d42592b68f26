/*
 * An MDI child panel of MAME romset actions that keeps no state of its own: its helpers, config
 * and data are read through the parent frmMain, and the cleanup button just asks the parent to
 * open the matching menu entry. Load sets the title font and the control states. Closing clears
 * the parent's reference to this form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace IxviVan {
    public partial class frmMameRomset : Form {
        
        // variabili globali del form

        public Utility          utility         { get { return main.utility; } }
        public WebBrowser       browser         { get { return main.browser; } }
        /// <summary>
        /// Every other property goes through this one, so they only work while the form's MdiParent
        /// is a frmMain; otherwise main is null and reading them throws.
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

        public frmMameRomset() {
            InitializeComponent();
        }

        private void frmMameRomset_Load(object sender, EventArgs e) {

            // When the parent has a font collection, only the font family of the title changes to
            // its first family; the size and style set in the designer stay.
            if (main.pfc != null) {
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);
            }

            // inizializza i controlli
            AbilitaControlli(true);

        }

        /// <summary>
        /// Passing false also disables the main toolbar and shows the wait cursor. The cleanup
        /// button additionally needs the setup flag, and the merge button stays disabled whatever
        /// is passed.
        /// </summary>
        private void AbilitaControlli(bool enable = true) {

            // abilita / disabilita i pulsanti della toolbar
            main.AbilitaToolbar(enable);
            cmdPulizia.Enabled = enable && data.setup.menu_mame_pulizia;
            cmdMerge.Enabled = false;
            // The label shows only in offline mode, whatever value enable has.
            lblInternetRequired.Visible = (config.general.online == ApplicationConfig.GENERAL.Online.offline);

            if (enable)
                MouseDefault();
            else
                MouseWait();

        }

        private void frmMameRomset_FormClosing(object sender, FormClosingEventArgs e) {

            // Pending window messages are handled before the parent's reference to this form is
            // cleared.
            Application.DoEvents();

            if (main != null)
                main.fMameRomset = null;

        }

        /// <summary>
        /// Opens the cleanup menu item.
        /// </summary>
        private void cmdPulizia_Click(object sender, EventArgs e) {
            main.AttivaVoce(ADB.VoceMenu.MAME_PULIZIA);
        }

        private void cmdMerge_Click(object sender, EventArgs e) {
        }

        private class RenameSet {

            public long id_emulatore;

            /// <summary>
            /// The label reads "#" + id + " - MAME " + version, e.g. id 12 gives "#12 - MAME "
            /// followed by the version, while an id of 0 means no emulator was chosen.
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
