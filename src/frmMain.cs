/*
 * Runs the application's main MDI window. On load it builds the shared utility, config, log, web
 * client and data objects, enables the toolbar from the setup and user flags, and opens the home
 * page. Each menu-entry click goes through AttivaVoce. It maps the entry to its toolbar label,
 * closes the other child forms, creates a fresh docked child for the chosen entry and moves the
 * yellow marker beside that label. AbilitaOperazioni and AbilitaToolbar read data.setup and
 * data.user, so data must exist before they run. The language icons close every other form, switch
 * the translation and reopen the entry held in voceAttiva.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Text;

namespace IxviVan
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Shared objects created in frmMain_Load. They are public so code holding a reference to
        /// this form can reach the same instances instead of building its own.
        /// </summary>
        public Log log;
        public ApplicationConfig config;
        public Utility utility;
        /// <summary>
        /// Web client built with the configured timeout. It stays null when ApplicationData has to
        /// be rebuilt offline in the inner catch of frmMain_Load.
        /// </summary>
        public WebBrowser browser;
        public ApplicationData data;
        /// <summary>
        /// Child-form fields, at most one per menu entry. AttivaVoce replaces the chosen one with a
        /// new instance and closes the others, so a field may point to an already closed form.
        /// </summary>
        public frmHome fHome;
        public frmMameDownload fMameDownload;
        public frmMameVideoSnaps fMameVideoSnaps;
        public frmMameRomset fMameRomset;
        public frmMamePulizia fMamePulizia;
        public frmMameConversion fMameConversion;
        public frmMameUtility fMameUtility;
        public frmMameExport fMameExport;
        public frmMameDowngrade fMameDowngrade;
        public frmMessDownload fMessDownload;
        public frmMessVideoSnaps fMessVideoSnaps;
        public frmGenerateFileList fFileList;
        public frmAdmin fAdmin;
        /// <summary>
        /// Holds the custom toolbar font. It stays null when the font file is absent from
        /// config.system.library_path or fails to load, so readers must check for null.
        /// </summary>
        public PrivateFontCollection pfc;

        /// <summary>
        /// Last entry passed to AttivaVoce, including NONE. The language handlers read it to reopen
        /// the same page after all child forms are closed.
        /// </summary>
        public ADB.VoceMenu voceAttiva;

        /// <summary>
        /// Set to true only while a language switch is closing and reopening forms. It is reset to
        /// false right after the entry is reopened.
        /// </summary>
        public bool change_language;

        /// <summary>
        /// Only builds the designer controls. All service and data setup is deferred to the Load
        /// event, so the fields above are null until frmMain_Load runs.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Startup sequence. Build the services, load the remote data, enable the toolbar, load the
        /// font, restore the window bounds, then open the home page. An exception anywhere outside
        /// the inner data block ends the application after showing the error.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Hidden until AbilitaOperazioni decides, from the setup data, whether an update is
            // available.
            lnkNuovaVersione.Hide();

            try
            {
                // Built before the config, so the catch below can show a config error.
                utility = new Utility();

                // Config comes next because the log path, the log switch, the browser timeout and
                // the language all read from it.
                config = new ApplicationConfig();

                // The log file sits in the application folder. Logging only happens when the
                // write_log option is on.
                log = new Log(System.IO.Path.Combine(config.GetApplicationPath(), "IxviVan.log"), "", "");
                log.Enabled = config.system.write_log;

                // The utility receives the log after construction, because it was built before the
                // config that supplies the log path.
                utility.log = log;

                browser = new WebBrowser(utility, config.system.web_timeout);
                // Translation is switched before ApplicationData and the warning texts are built,
                // so that messages created from here on use the configured language.
                Translation.ChangeLanguage(config.system.language, config.system.developer_release);

                utility.language = config.system.language;

                // Loading the remote data may fail, for example with no connection. This inner try
                // keeps such a failure from closing the application.
                try
                {
                    data = new ApplicationData(config, utility, browser);
                    // An obsolete release only gets a warning here. The actual lockout happens in
                    // AbilitaOperazioni, which disables the toolbar but leaves the update link
                    // usable.
                    if (data.setup.versione_obsoleta)
                    {
                        // config.term picks the Italian or English text. The required-version
                        // sentence is added only when the setup supplies a non-empty
                        // versione_richiesta.
                        string msg = config.term("ATTENZIONE\n\nQuesta versione non può più funzionare ed è necessario scaricarne una più aggiornata.\n" + (data.setup.versione_richiesta != "" ? "E' richiesta almeno la versione " + data.setup.versione_richiesta : "") + "\n\nUsare il link in basso a sinistra per scaricare gli aggiornamenti", "WARNING\n\nThis release can't be used because it's obsolete and you need to download a new release before proceed.\n" + (data.setup.versione_richiesta != "" ? "It's required at least version " + data.setup.versione_richiesta : "") + "\n\nUse the bottom left link to download the updates");

                        utility.ShowWarning(msg);
                    }
                }
                catch (Exception ex)
                {
                    // If the constructor threw, data is still null. It is rebuilt without a web
                    // client so that later code reading data.setup and data.user has an object to
                    // work on.
                    if (data == null)
                        data = new ApplicationData(config, utility, null);

                    bool allow_offline = data.config.general.online != ApplicationConfig.GENERAL.Online.online;
                    string msg = config.term("Non è stato possibile collegarsi al sito Arcade Database.\nSe il PC non è connesso ad internet e si vuole nascondere questo messaggio, modificare le opzioni di accesso in OFFLINE", "An error occured while connecting to the Arcade Database web site.\nIf the PC is not connected to the Internet, please change the connection mode in the home window to OFFLINE");

                    utility.ShowError(msg, ex, false);
                }

                // Runs in both the success and the fallback path, so toolbar state always reflects
                // whatever data could be loaded.
                AbilitaOperazioni();

                // The font is optional. A missing file skips loading, and a load error leaves pfc
                // null instead of aborting startup.
                string file_ttf = System.IO.Path.Combine(config.system.library_path, "audiowide_regular.ttf");
                if (System.IO.File.Exists(file_ttf))
                {
                    try
                    {
                        pfc = new PrivateFontCollection();
                        pfc.AddFontFile(file_ttf);
                    }
                    catch
                    {
                        pfc = null;
                    }
                }

                // Restored after the toolbar is set up and before the home child is opened, so the
                // docked child fills the final window size.
                RestoreWindowSize();

                // Opens the home page by calling the same handler as a click on the home panel.
                // Sender and args are unused, so nulls are passed.
                pnlMenuHome_Click(null, null);
            }
            catch (Exception ex)
            {
                // Any failure outside the inner data block is fatal. The error is shown and the
                // application exits.
                utility.ShowError(ex);
                Application.Exit();
            }
        }

        /// <summary>
        /// Hover handlers for the home panel are wired in the designer but do nothing. The home
        /// panel keeps its hand cursor and gets no highlight.
        /// </summary>
        private void pnlMenuHome_MouseLeave(object sender, EventArgs e)
        {
        }

        private void pnlMenuHome_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each menu label gets a pair of hover handlers: entering highlights it through
        /// EvidenziaVoce and leaving restores it. This pair and the ones below differ only in the
        /// label they pass.
        /// </summary>
        private void lblMenuMame_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMame, false);
        }

        private void lblMenuMame_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMame);
        }

        private void lblMenuMess_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMess, false);
        }

        private void lblMenuMess_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMess);
        }

        private void lblMenuMameDownload_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameDownload, false);
        }

        private void lblMenuMameDownload_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameDownload);
        }

        private void lblMenuMessDownload_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMessDownload, false);
        }

        private void lblMenuMessDownload_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMessDownload);
        }

        private void lblMenuMameRomset_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameRomset, false);
        }

        private void lblMenuMameRomset_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameRomset);
        }
        
        /// <summary>
        /// Hover styling. With selezionata true the label turns black on white with a hand cursor.
        /// With false it goes back to white text on a transparent background with the default
        /// cursor. This only changes looks; selection is shown by pnlSelezionato.
        /// </summary>
        private void EvidenziaVoce(Label label, bool selezionata = true)
        {
            if (selezionata)
            {
                label.BackColor = System.Drawing.Color.White;
                label.ForeColor = System.Drawing.Color.Black;
                label.Cursor = Cursors.Hand;
            }
            else
            {
                label.BackColor = System.Drawing.Color.Transparent;
                label.ForeColor = System.Drawing.Color.White;
                label.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Public so other code can cover the work area with the waiting panel during long work and
        /// hide it afterwards.
        /// </summary>
        public void MostraAttesa()
        {
            pnlAttesa.Show();
        }

        public void NascondiAttesa()
        {
            pnlAttesa.Hide();
        }

        /// <summary>
        /// Central navigation. Validates the entry, resets the breadcrumb labels, opens or closes
        /// each child form in turn, then places the marker. The waiting panel is shown for the
        /// whole run and hidden in the finally block, even on early return or exception.
        /// </summary>
        public void AttivaVoce(ADB.VoceMenu voce)
        {
            try
            {
                pnlAttesa.Show();

                System.Windows.Forms.Label active_tag = null;

                // Stored before validation, so even NONE is remembered and a later language switch
                // reopens NONE.
                voceAttiva = voce;

                // Maps the entry to the label the marker will sit beside. Sub-pages have no label
                // of their own and share a breadcrumb label. For example, MAME_PULIZIA uses
                // lblMenuMameRomset2, while MAME_EXPORT, MAME_DOWNGRADE and FILE_LIST all use
                // lblMenuMameUtility2.
                switch (voce)
                {
                    case ADB.VoceMenu.NONE:
                        active_tag = null;
                        break;
                    case ADB.VoceMenu.HOME:
                        active_tag = null;
                        break;
                    case ADB.VoceMenu.MAME:
                        active_tag = lblMenuMame;
                        break;
                    case ADB.VoceMenu.MAME_DOWNLOAD:
                        active_tag = lblMenuMameDownload;
                        break;
                    case ADB.VoceMenu.MAME_VIDEOSNAPS:
                        active_tag = lblMenuMameVideosnaps;
                        break;
                    case ADB.VoceMenu.MAME_CONVERSION:
                        active_tag = lblMenuMameConversion;
                        break;
                    case ADB.VoceMenu.MAME_ROMSET:
                        active_tag = lblMenuMameRomset;
                        break;
                    case ADB.VoceMenu.MAME_PULIZIA:
                        active_tag = lblMenuMameRomset2;
                        break;
                    case ADB.VoceMenu.MAME_UTILITY:
                        active_tag = lblMenuMameUtility;
                        break;
                    case ADB.VoceMenu.MAME_EXPORT:
                        active_tag = lblMenuMameUtility2;
                        break;
                    case ADB.VoceMenu.MAME_DOWNGRADE:
                        active_tag = lblMenuMameUtility2;
                        break;
                    case ADB.VoceMenu.MESS:
                        active_tag = lblMenuMess;
                        break;
                    case ADB.VoceMenu.MESS_DOWNLOAD:
                        active_tag = lblMenuMessDownload;
                        break;
                    case ADB.VoceMenu.MESS_VIDEOSNAPS:
                        active_tag = lblMenuMessVideosnaps;
                        break;
                    case ADB.VoceMenu.MESS_PULIZIA:
                        active_tag = lblMenuMessPulizia;
                        break;
                    case ADB.VoceMenu.FILE_LIST:
                        active_tag = lblMenuMameUtility2;
                        break;
                    case ADB.VoceMenu.ADMIN:
                        active_tag = lblMenuAdmin;
                        break;
                }

                // Without a label there is nothing to mark. NONE returns here, leaving all child
                // forms as they are. HOME continues and opens the home form with the marker
                // hidden.
                if (active_tag == null)
                {
                    pnlSelezionato.Hide();

                    if (voce != ADB.VoceMenu.HOME)
                        return;
                }

                // Both breadcrumb labels start hidden on every call. Only the branch for the
                // chosen sub-page shows one again with fresh text.
                lblMenuMameRomset2.Hide();
                lblMenuMameUtility2.Hide();

                // Lets pending paint messages run, so the waiting panel and the hidden breadcrumbs
                // draw before the child forms are created.
                Application.DoEvents();

                // Each block below follows one pattern. For the chosen entry, close any existing
                // instance and create a new docked MDI child, so reopening an entry always starts
                // with fresh state. For other entries, close the form and clear the field.
                if (voce == ADB.VoceMenu.HOME)
                {
                    if (fHome != null)
                        fHome.Close();

                    fHome = new frmHome();

                    fHome.MdiParent = this;
                    fHome.Dock = DockStyle.Fill;
                    fHome.Show();
                }
                else if (fHome != null && fHome.Visible)
                {
                    fHome.Close();
                    fHome = null;
                }

                if (voce == ADB.VoceMenu.MAME_DOWNLOAD)
                {
                    if (fMameDownload != null)
                        fMameDownload.Close();

                    fMameDownload = new frmMameDownload();

                    fMameDownload.MdiParent = this;
                    fMameDownload.Dock = DockStyle.Fill;
                    fMameDownload.Show();
                }
                else if (fMameDownload != null)
                {
                    fMameDownload.Close();
                    fMameDownload = null;
                }

                if (voce == ADB.VoceMenu.MAME_VIDEOSNAPS)
                {
                    if (fMameVideoSnaps != null)
                        fMameVideoSnaps.Close();

                    fMameVideoSnaps = new frmMameVideoSnaps();

                    fMameVideoSnaps.MdiParent = this;
                    fMameVideoSnaps.Dock = DockStyle.Fill;
                    fMameVideoSnaps.Show();
                }
                else if (fMameVideoSnaps != null && fMameVideoSnaps.Visible)
                {
                    fMameVideoSnaps.Close();
                    fMameVideoSnaps = null;
                }

                if (voce == ADB.VoceMenu.MAME_ROMSET)
                {
                    if (fMameRomset != null)
                        fMameRomset.Close();

                    fMameRomset = new frmMameRomset();

                    fMameRomset.MdiParent = this;
                    fMameRomset.Dock = DockStyle.Fill;
                    fMameRomset.Show();
                }
                else if (fMameRomset != null && fMameRomset.Visible)
                {
                    fMameRomset.Close();
                    fMameRomset = null;
                }

                if (voce == ADB.VoceMenu.MAME_PULIZIA)
                {
                    // Builds the breadcrumb from the parent label text. For example, with the
                    // parent label reading "Romset" in English this becomes "Romset > Clean".
                    lblMenuMameRomset2.Text = lblMenuMameRomset.Text + " > " + config.term("Pulizia", "Clean");
                    lblMenuMameRomset2.Show();

                    if (fMamePulizia != null)
                        fMamePulizia.Close();

                    fMamePulizia = new frmMamePulizia();

                    fMamePulizia.MdiParent = this;
                    fMamePulizia.Dock = DockStyle.Fill;
                    fMamePulizia.Show();
                }
                else if (fMamePulizia != null && fMamePulizia.Visible)
                {
                    fMamePulizia.Close();
                    fMamePulizia = null;
                }

                if (voce == ADB.VoceMenu.MAME_CONVERSION)
                {
                    if (fMameConversion != null)
                        fMameConversion.Close();

                    fMameConversion = new frmMameConversion();

                    fMameConversion.MdiParent = this;
                    fMameConversion.Dock = DockStyle.Fill;
                    fMameConversion.Show();
                }
                else if (fMameConversion != null && fMameConversion.Visible)
                {
                    fMameConversion.Close();
                    fMameConversion = null;
                }

                if (voce == ADB.VoceMenu.MAME_UTILITY)
                {
                    if (fMameUtility != null)
                        fMameUtility.Close();

                    fMameUtility = new frmMameUtility();

                    fMameUtility.MdiParent = this;
                    fMameUtility.Dock = DockStyle.Fill;
                    fMameUtility.Show();
                }
                else if (fMameUtility != null && fMameUtility.Visible)
                {
                    fMameUtility.Close();
                    fMameUtility = null;
                }

                // Export, Downgrade and File list all reuse lblMenuMameUtility2. Each sets its own
                // suffix after the Utility label text before showing it.
                if (voce == ADB.VoceMenu.MAME_EXPORT)
                {
                    lblMenuMameUtility2.Text = lblMenuMameUtility.Text + " > " + config.term("Esporta", "Export");
                    lblMenuMameUtility2.Show();

                    if (fMameExport != null)
                        fMameExport.Close();

                    fMameExport = new frmMameExport();

                    fMameExport.MdiParent = this;
                    fMameExport.Dock = DockStyle.Fill;
                    fMameExport.Show();
                }
                else if (fMameExport != null && fMameExport.Visible)
                {
                    fMameExport.Close();
                    fMameExport = null;
                }

                if (voce == ADB.VoceMenu.MAME_DOWNGRADE)
                {
                    lblMenuMameUtility2.Text = lblMenuMameUtility.Text + " > " + config.term("Downgrade", "Downgrade");
                    lblMenuMameUtility2.Show();

                    if (fMameDowngrade != null)
                        fMameDowngrade.Close();

                    fMameDowngrade = new frmMameDowngrade();

                    fMameDowngrade.MdiParent = this;
                    fMameDowngrade.Dock = DockStyle.Fill;
                    fMameDowngrade.Show();
                }
                else if (fMameDowngrade != null && fMameDowngrade.Visible)
                {
                    fMameDowngrade.Close();
                    fMameDowngrade = null;
                }

                if (voce == ADB.VoceMenu.MESS_DOWNLOAD)
                {
                    if (fMessDownload != null)
                        fMessDownload.Close();

                    fMessDownload = new frmMessDownload();

                    fMessDownload.MdiParent = this;
                    fMessDownload.Dock = DockStyle.Fill;
                    fMessDownload.Show();
                }
                else if (fMessDownload != null)
                {
                    fMessDownload.Close();
                    fMessDownload = null;
                }

                if (voce == ADB.VoceMenu.MESS_VIDEOSNAPS)
                {
                    if (fMessVideoSnaps != null)
                        fMessVideoSnaps.Close();

                    fMessVideoSnaps = new frmMessVideoSnaps();

                    fMessVideoSnaps.MdiParent = this;
                    fMessVideoSnaps.Dock = DockStyle.Fill;
                    fMessVideoSnaps.Show();
                }
                else if (fMessVideoSnaps != null && fMessVideoSnaps.Visible)
                {
                    fMessVideoSnaps.Close();
                    fMessVideoSnaps = null;
                }

                if (voce == ADB.VoceMenu.FILE_LIST)
                {
                    lblMenuMameUtility2.Text = lblMenuMameUtility.Text + " > " + config.term("Lista file", "File list");
                    lblMenuMameUtility2.Show();

                    if (fFileList != null)
                        fFileList.Close();

                    fFileList = new frmGenerateFileList();

                    fFileList.MdiParent = this;
                    fFileList.Dock = DockStyle.Fill;
                    fFileList.Show();
                }
                else if (fFileList != null && fFileList.Visible)
                {
                    fFileList.Close();
                    fFileList = null;
                }

                if (voce == ADB.VoceMenu.ADMIN)
                {
                    if (fAdmin != null)
                        fAdmin.Close();

                    fAdmin = new frmAdmin();

                    fAdmin.MdiParent = this;
                    fAdmin.Dock = DockStyle.Fill;
                    fAdmin.Show();
                }
                else if (fAdmin != null && fAdmin.Visible)
                {
                    fAdmin.Close();
                    fAdmin = null;
                }

                // For HOME, active_tag is null, so the marker step is skipped. The marker was
                // already hidden earlier.
                if (voce != ADB.VoceMenu.HOME)
                {
                    // Lets the flow layout reposition labels after a breadcrumb was shown or
                    // hidden, so the active label's Top is current before it is read.
                    Application.DoEvents();
                    // Converts the label's Top into pnlToolbar coordinates by adding the Top of
                    // each container in between. For example, label Top 60 inside flwToolbar at 10
                    // inside pnlMenu at 120 puts the marker at 190.
                    pnlSelezionato.Top = active_tag.Top + flwToolbar.Top + pnlMenu.Top;
                    pnlSelezionato.Height = active_tag.Height;
                    pnlSelezionato.Show();
                }
            }
            finally
            {
                pnlAttesa.Hide();
            }
        }

        private void pnlMenuHome_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.HOME);
        }

        private void lblMenuMameDownload_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MAME_DOWNLOAD);
        }

        private void lblMenuMessDownload_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MESS_DOWNLOAD);
        }

        private void lblMenuMameRomset_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MAME_ROMSET);
        }

        /// <summary>
        /// config is null only if startup failed before it was created. In that case nothing is
        /// saved.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (config != null)
            {
                SaveWindowSize();

                // Saves after the window bounds are copied in, so the file holds the state at
                // closing.
                config.Save();
            }
        }

        /// <summary>
        /// The window state is always stored. Size and location are stored only in Normal state,
        /// because while maximized or minimized they do not describe the window the user will
        /// restore to.
        /// </summary>
        private void SaveWindowSize()
        {
            if (config == null)
                return;

            config.form.window_state = this.WindowState;

            if (this.WindowState == FormWindowState.Normal)
            {
                config.form.size = this.Size;
                config.form.location = this.Location;
            }
        }
        /// <summary>
        /// Applies the saved state first, then the bounds. int.MinValue in either coordinate or
        /// dimension marks a value that was never stored, and it is skipped so the designer default
        /// stays.
        /// </summary>
        private void RestoreWindowSize()
        {
            if (config == null)
                return;

            this.WindowState = config.form.window_state;

            if (config.form.location.X != int.MinValue && config.form.location.Y != int.MinValue)
                this.Location = config.form.location;

            if (config.form.size.Width != int.MinValue && config.form.size.Height != int.MinValue)
                this.Size = config.form.size;
        }

        /// <summary>
        /// UseShellExecute is needed to open a URL. The shell hands it to the default browser
        /// instead of trying to run it as an executable. A failure is only reported, not fatal.
        /// </summary>
        private void lnkADB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                new Process
                {
                    StartInfo = new ProcessStartInfo("https://adb.retrotools.example") { UseShellExecute = true, FileName = "https://adb.retrotools.example", Verb = "open" }
                }.Start();
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante il caricamento del browser", "Error loading web browser"), ex, false);
            }
        }

        /// <summary>
        /// Applies setup data to the window chrome: development badge, update link and toolbar
        /// state. Any exception, such as from a missing setup, falls back to a disabled toolbar.
        /// </summary>
        public void AbilitaOperazioni()
        {
            try
            {
                if (config.system.developer_release)
                    picDevelopmentRelease.Show();
                else
                    picDevelopmentRelease.Hide();

                // The update link is only considered when the setup provides a download URL.
                // Development builds always show it. Normal builds show it only when
                // versione_vecchia marks the running release as older.
                if (data.setup.url_download != "")
                {
                    if (config.system.developer_release)
                    {
                        lnkNuovaVersione.Text = config.term("Aggiorna DEV-RELEASE", "Update DEV-RELEASE");
                        lnkNuovaVersione.Show();
                    }
                    else if (data.setup.versione_attuale != "")
                    {
                        lnkNuovaVersione.Text = config.term("Aggiorna alla versione " + data.setup.versione_attuale, "Update to version " + data.setup.versione_attuale);
                        lnkNuovaVersione.Visible = data.setup.versione_vecchia;
                    }
                }

                // An obsolete release gets a disabled toolbar. AbilitaToolbar still keeps the
                // update link enabled in that case.
                if (data.setup.versione_obsoleta)
                {
                    AbilitaToolbar(false);
                }
                else
                {
                    AbilitaToolbar(true);
                }
            }
            catch
            {
                AbilitaToolbar(false);
            }

        }

        /// <summary>
        /// Sets every toolbar entry from the enabled flag combined with setup and user flags. The
        /// MAME and MESS header labels and MESS cleanup are always disabled, and romset also
        /// requires a development release. Videosnap entries need a logged-in user with videosnaps.
        /// </summary>
        public void AbilitaToolbar(bool enabled = true)
        {
            pnlMenuHome.Enabled = enabled;
            lblMenuMame.Enabled = false;
            lblMenuMameDownload.Enabled = enabled && data.setup.menu_mame_download;
            lblMenuMameVideosnaps.Enabled = enabled && data.setup.menu_mame_videosnaps && data.user.is_logged && data.user.has_videosnaps;
            lblMenuMameRomset.Enabled = enabled && data.setup.menu_mame_pulizia && config.system.developer_release;
            lblMenuMameConversion.Enabled = enabled && data.setup.menu_mame_conversion;
            lblMenuMameUtility.Enabled = enabled;
            lblMenuMess.Enabled = false;
            lblMenuMessDownload.Enabled = enabled && data.setup.menu_mess_download;
            lblMenuMessVideosnaps.Enabled = enabled && data.setup.menu_mess_videosnaps && data.user.is_logged && data.user.has_videosnaps;
            lblMenuMessPulizia.Enabled = false;
            lblMenuAdmin.Enabled = enabled && data.user.is_administrator;

            // Applied after the general rules, so administrators get both videosnap entries even
            // when enabled is false or the user flags are off.
            if (data.user.is_administrator)
            {
                lblMenuMameVideosnaps.Enabled = true;
                lblMenuMessVideosnaps.Enabled = true;
            }

            // Stays clickable on an obsolete release, so the user can still reach the update
            // dialog when everything else is disabled.
            lnkNuovaVersione.Enabled = enabled || data.setup.versione_obsoleta;

            picLangIta.Enabled = enabled;
            picLangEng.Enabled = enabled;

            // The language icons are hidden as well as disabled when the toolbar is off. This
            // stops a language switch, which reopens forms, while the toolbar is locked.
            picLangIta.Visible = enabled;
            picLangEng.Visible = enabled;

            if (enabled)
            {
                picLangIta.Cursor = Cursors.Hand;
                picLangEng.Cursor = Cursors.Hand;
            }
            else
            {
                picLangIta.Cursor = Cursors.No;
                picLangEng.Cursor = Cursors.No;
            }

            // The admin entry and its icon are shown only to administrators, independent of the
            // enabled flag.
            if (data.user.is_administrator)
            {
                lblMenuAdmin.Show();
                picMenuAdmin.Show();
            }
            else
            {
                lblMenuAdmin.Hide();
                picMenuAdmin.Hide();
            }
        }

        /// <summary>
        /// Shorthand for AbilitaToolbar(false), for callers that lock the toolbar during an
        /// operation.
        /// </summary>
        public void DisabilitaToolbar()
        {
            AbilitaToolbar(false);
        }

        /// <summary>
        /// Click handlers for the videosnap, admin, conversion and utility entries only call
        /// AttivaVoce with their entry. All opening and closing logic lives there.
        /// </summary>
        private void lblMenuMameVideosnaps_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MAME_VIDEOSNAPS);
        }

        private void lblMenuMameVideosnaps_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameVideosnaps);
        }

        private void lblMenuMameVideosnaps_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameVideosnaps, false);
        }

        private void lblMenuMessVideosnaps_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MESS_VIDEOSNAPS);
        }

        private void lblMenuMessVideosnaps_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMessVideosnaps);
        }

        private void lblMenuMessVideosnaps_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMessVideosnaps, false);
        }

        private void lblMenuAdmin_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.ADMIN);
        }

        private void lblMenuAdmin_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuAdmin);
        }

        private void lblMenuAdmin_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuAdmin, false);
        }

        /// <summary>
        /// Opens the update dialog modally and passes it the shared services and data. Dispose is
        /// called explicitly because a form shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void lnkNuovaVersione_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                frmUpdate fUpdate = new frmUpdate();

                fUpdate.utility = utility;
                fUpdate.config = config;
                fUpdate.data = data;
                fUpdate.browser = browser;

                fUpdate.ShowDialog(this);
                fUpdate.Dispose();
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        /// <summary>
        /// Switches the UI to Italian by rebuilding every form. Save the bounds, remember the
        /// active entry, close every other form, reload the translation, reopen the entry, then
        /// restore the bounds. The new language is written to config and saved on closing.
        /// </summary>
        private void picLangIta_Click(object sender, EventArgs e)
        {
            SaveWindowSize();

            ADB.VoceMenu voce = voceAttiva;

            change_language = true;
            config.system.language = "it";
            utility.language = config.system.language;

            // Forms to close are collected first. Closing a form removes it from
            // Application.OpenForms, which would break an enumeration over that collection.
            List<Form> to_close = new List<Form>();
            foreach (Form frm in Application.OpenForms)
            {
                if (! (frm is frmMain))
                    to_close.Add(frm);
            }

            foreach (Form frm in to_close)
                frm.Close();

            Translation.ChangeLanguage("it", config.system.developer_release);

            // Recreates the remembered page so it is built with the new translation. A NONE entry
            // reopens nothing.
            AttivaVoce(voce);

            change_language = false;

            // Restored again because closing and reopening the MDI children can change the main
            // window's bounds.
            RestoreWindowSize();
        }

        /// <summary>
        /// Same sequence as the Italian handler, with "en" as the language code.
        /// </summary>
        private void picLangEng_Click(object sender, EventArgs e)
        {
            SaveWindowSize();

            ADB.VoceMenu voce = voceAttiva;

            change_language = true;

            config.system.language = "en";
            utility.language = config.system.language;

            List<Form> to_close = new List<Form>();
            foreach (Form frm in Application.OpenForms)
            {
                if (!(frm is frmMain))
                    to_close.Add(frm);
            }

            foreach (Form frm in to_close)
                frm.Close();

            Translation.ChangeLanguage("en", config.system.developer_release);

            AttivaVoce(voce);

            change_language = false;

            RestoreWindowSize();
        }

        private void lblMenuMameConversion_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MAME_CONVERSION);
        }

        private void lblMenuMameConversion_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameConversion);
        }

        private void lblMenuMameConversion_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameConversion, false);
        }

        private void lblMenuMameUtility_Click(object sender, EventArgs e)
        {
            AttivaVoce(ADB.VoceMenu.MAME_UTILITY);
        }

        private void lblMenuMameUtility_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameUtility);
        }

        private void lblMenuMameUtility_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameUtility, false);
        }

        /// <summary>
        /// The breadcrumb labels only react to hover. The designer wires no Click handler for them,
        /// so they serve only as the marker's anchor for sub-pages.
        /// </summary>
        private void lblMenuMameRomset2_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameRomset2);
        }

        private void lblMenuMameRomset2_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameRomset2, false);
        }

        private void lblMenuMameUtility2_MouseEnter(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameUtility2);
        }

        private void lblMenuMameUtility2_MouseLeave(object sender, EventArgs e)
        {
            EvidenziaVoce(lblMenuMameUtility2, false);
        }
    }
}
