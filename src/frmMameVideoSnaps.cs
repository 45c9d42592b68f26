using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

namespace IxviVan
{
    public partial class frmMameVideoSnaps : Form
    {
        // variabili globali del form

        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        /// <summary>
        /// Every property above reads through this, and it is null unless the form is an MDI child
        /// of frmMain, so they throw otherwise.
        /// </summary>
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        private bool application_loading = true;
        private bool update_in_progress = false;
        private string precGameFilter = "";
        private int lvwGames_sortColumn = 0;
        private bool lvwGames_sortAsc = true;
        private bool upload_stop = false;

        public void MouseWait()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault()
        {
            this.Cursor = Cursors.Default;
        }

        public frmMameVideoSnaps()
        {
            InitializeComponent();
        }

        private void frmMameVideoSnaps_Load(object sender, EventArgs e)
        {
        }

        private void frmMameVideoSnaps_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void CaricaCoda()
        {
        }

        private void lvwCoda_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmdRegistraPartita_Click(object sender, EventArgs e)
        {
        }

        private void cmdElimina_Click(object sender, EventArgs e)
        {
        }

        private void cmdEliminaTutto_Click(object sender, EventArgs e)
        {
        }

        private void cmdCaricaCoda_Click(object sender, EventArgs e)
        {
        }

        private void cmdCarica_Click(object sender, EventArgs e)
        {
        }

        private void cmdCaricaTutto_Click(object sender, EventArgs e)
        {
        }

        private void mnuVideoDownload_Click(object sender, EventArgs e)
        {
        }

        private void lnkGoogleDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void lnkMameGuide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void lnkCommandLine_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the row only when exactly one row is selected and its data is marked valid;
        /// otherwise null, so callers need only one null check.
        /// </summary>
        private ListViewItem selectedGame
        {
            get
            {
                if (lvwGames.SelectedItems == null || lvwGames.SelectedItems.Count != 1)
                    return null;

                ListViewItem item = lvwGames.SelectedItems[0];
                // The tag is cast with "as" and used straight away, so a tag of some other type
                // throws instead of returning null.
                if (item.Tag == null || item.Tag == null || !(item.Tag as lvwGamesData).ok)
                    return null;
                return item;
            }
        }

        private lvwGamesData selectedGameData
        {
            get
            {
                var s = selectedGame;
                if (s == null)
                    return null;

                return s.Tag as lvwGamesData;
            }
        }

        /// <summary>
        /// The radio button's Tag holds the entity key; "shortplay" is used when none is checked.
        /// </summary>
        public string selectedEntity
        {
            get
            {
                string s = "shortplay";
                if (optGiocoShortplay.Checked)
                    s = optGiocoShortplay.Tag.ToString();
                else if (optGiocoShortplayMS.Checked)
                    s = optGiocoShortplayMS.Tag.ToString();
                else if (optGiocoFreeplay.Checked)
                    s = optGiocoFreeplay.Tag.ToString();
                else if (optGiocoBacheca.Checked)
                    s = optGiocoBacheca.Tag.ToString();

                return s;
            }
        }

        /// <summary>
        /// Refreshes the detail panel and button states from the current selection. Every control
        /// is first reset to disabled or empty, so each early return leaves a consistent panel.
        /// </summary>
        private void MostraDettaglio()
        {
            // Skipped while the form is still loading, when the list and user data may not be
            // ready yet.
            if (application_loading)
                return;

            try
            {
                lblNotaGioco.Hide();
                cmdProvaGioco.Enabled = false;
                cmdRegistraPartita.Enabled = false;
                cmdStatoPrenota.Enabled = false;
                cmdStatoLibero.Enabled = false;
                cmdStatoNota.Enabled = false;
                cmdStatoErrore.Enabled = false;
                cmdStatoFinito.Enabled = false;
                cmdStatoFinito.Hide();
                lnkScheda.Enabled = false;
                lnkVideoPlay.Enabled = false;
                lnkVideoDownload.Enabled = false;
                mnuVideoDownload.Enabled = false;
                picTitle.Image = null;
                picTitle.Cursor = Cursors.Default;
                picIngame.Image = null;
                picIngame.Cursor = Cursors.Default;

                // With several rows selected, only booking and release stay usable, plus
                // "finished" for administrators, so one click can change the status of many games;
                // details and pictures are cleared because no single game applies.
                if (lvwGames.SelectedItems.Count != 1)
                {
                    if (lvwGames.SelectedItems.Count > 1)
                    {
                        cmdStatoPrenota.Enabled = true;
                        cmdStatoLibero.Enabled = true;

                        if (data.user.is_administrator)
                        {
                            cmdStatoFinito.Enabled = true;
                            cmdStatoFinito.Show();
                        }
                    }

                    lblGameName.Text = "-";
                    picTitle.Image = null;
                    picTitle.Cursor = Cursors.Default;
                    picIngame.Image = null;
                    picIngame.Cursor = Cursors.Default;
                    return;
                }

                ListViewItem selected = selectedGame;
                if (selected == null)
                {
                    picTitle.Image = null;
                    picTitle.Cursor = Cursors.Default;
                    picIngame.Image = null;
                    picIngame.Cursor = Cursors.Default;
                    return;
                }

                // selectedGame already returns null unless the tag is a valid entry, so this
                // second check only guards against the tag changing in between.
                var lvw_data = selected.Tag as lvwGamesData;
                if (lvw_data == null || !lvw_data.ok)
                    return;

                cmdProvaGioco.Enabled = true;

                if (data.user.is_administrator)
                {
                    cmdStatoFinito.Enabled = true;
                    cmdStatoFinito.Show();
                }

                // An empty author means nobody has booked the game, so it counts as the current
                // user's own.
                bool is_my_game = lvw_data.author == "" || lvw_data.author == cboUserName.Text;
                bool is_admin = data.user.is_administrator;
                // The switch sets each button by status code; a status not listed here leaves
                // everything disabled as set above, except "test game" and the administrator's
                // "finished" button.
                switch (lvw_data.status)
                {
                    case 0: //IN ARRIVO
                    case 1: //APERTO
                        cmdRegistraPartita.Enabled = true;
                        cmdStatoPrenota.Enabled = lvw_data.richiede_prenotazione || is_admin;
                        cmdStatoLibero.Enabled = false;
                        cmdStatoNota.Enabled = false;
                        cmdStatoErrore.Enabled = true;
                        break;
                    case 2: //PRENOTATO
                        cmdRegistraPartita.Enabled = is_my_game || is_admin;
                        cmdStatoPrenota.Enabled = false;
                        // && binds tighter than ||, so an administrator always gets these buttons;
                        // other users get them only on their own booking of a game that needs
                        // booking.
                        cmdStatoLibero.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        break;
                    case 3: //INCOMPLETO
                        cmdRegistraPartita.Enabled = is_my_game || is_admin;
                        cmdStatoPrenota.Enabled = false;
                        cmdStatoLibero.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        break;
                    case 4: //CHIUSO
                        cmdRegistraPartita.Enabled = is_admin;
                        cmdStatoPrenota.Enabled = is_admin;
                        cmdStatoLibero.Enabled = is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = is_admin;
                        break;
                    case 9: //FINITO
                        cmdRegistraPartita.Enabled = true;
                        cmdStatoPrenota.Enabled = true;
                        cmdStatoLibero.Enabled = false;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = true;
                        break;
                    case 8: //CORROTTO
                        cmdRegistraPartita.Enabled = true;
                        cmdStatoPrenota.Enabled = true;
                        cmdStatoLibero.Enabled = is_admin;
                        cmdStatoNota.Enabled = lvw_data.richiede_prenotazione && is_my_game || is_admin;
                        cmdStatoErrore.Enabled = false;
                        break;
                }

                // Both screenshots load through Invoke, which runs the loads on the UI thread, and
                // use the static loading picture until each download arrives.
                Invoke(new Action(() =>
                {
                    // The game name is put into the query string as it stands, without URL
                    // encoding.
                    utility.LoadWebImage(picTitle, config.url("/default.php?mame=" + lvw_data.game_name + "&type=title&resize=0"), Cursors.Hand, picLoadingStatic.Image);
                    utility.LoadWebImage(picIngame, config.url("/default.php?mame=" + lvw_data.game_name + "&type=ingame&resize=0"), Cursors.Hand, picLoadingStatic.Image);
                }
                ));

                lblGameName.Text = lvw_data.game_name;
                if (lvw_data.note != "")
                {
                    lblNotaGioco.Text = "NOTA GIOCO: " + lvw_data.note;
                    lblNotaGioco.Show();
                }

                lnkScheda.Enabled = true;
                lnkVideoPlay.Enabled = lvw_data.video_youtube != "";
                lnkVideoDownload.Enabled = lvw_data.video_mp4 != "";
                mnuVideoDownload.Enabled = lvw_data.video_mp4 != "";

                if (mnuVideoDownload.Enabled)
                {
                    // Only menu entries are scanned, separators are skipped; entries whose tag
                    // contains "_ms" are multi-screen downloads and stay enabled only for
                    // multi-screen games.
                    for (int i = 0; i < mnuVideoDownload.Items.Count; i++)
                    {
                        if (!(mnuVideoDownload.Items[i] is ToolStripMenuItem))
                            continue;

                        ToolStripMenuItem m = mnuVideoDownload.Items[i] as ToolStripMenuItem;
                        // Every menu entry must have a non-null tag, otherwise ToString throws and
                        // the catch below resets the panel.
                        if (m.Tag.ToString().Contains("_ms"))
                            m.Enabled = lvw_data.multi_screen;
                    }
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante la selezione del gioco", "Error selecting game"), ex, false);
                lblNotaGioco.Hide();
                cmdProvaGioco.Enabled = false;
                cmdRegistraPartita.Enabled = false;
                lnkScheda.Enabled = false;
                lnkVideoPlay.Enabled = false;
                lnkVideoDownload.Enabled = false;
                mnuVideoDownload.Enabled = false;
                lblGameName.Text = "-";
            }
        }

        private void cmdProvaGioco_Click(object sender, EventArgs e)
        {
            try
            {
                lvwGamesData lvw_data = selectedGameData;
                if (lvw_data == null || !lvw_data.ok)
                {
                    utility.ShowInfo(config.term("Selezionare un gioco dalla lista", "Select a game from list"));
                    txtGameFilter.Focus();
                    return;
                }

                if (!txtEseguibileMame.Exists())
                {
                    utility.ShowError(config.term("Mame non trovato!", "Mame not found"));
                    return;
                }

                string mame_root = System.IO.Path.GetDirectoryName(txtEseguibileMame.Text);
                string gamename = lvw_data.game_name;
                UtilityADB.GameSetup settings = utility.adb.GetGameSetup(config, browser, UtilityADB.GameSetup.GameSetupType.MAME_PLAY, lvw_data.game_name, lvw_data.entity, "", "");

                var EmulatorProcess = new MameEmulator(txtEseguibileMame.Text);

                string cmd = "";
                // The ROM search path lists the folder "roms" next to the executable first, then
                // the three configured folders in order; empty text boxes are passed along as they
                // stand.
                string optSample = EmulatorProcess.parameterRomPath(new string[] {
                    mame_root + "\\roms",
                    txtPathRoms1.Text,
                    txtPathRoms2.Text,
                    txtPathRoms3.Text
                }) +
                    (settings.patch_joy1 && chkPatchJoy1.Checked? " -joy1 joy" : "") + " "
                    + txtOpzioniMame.Text
                    + " " + config.mame_videosnaps.mame_play_options + " " + settings.mame_extra
                    + (settings.read_config ? " -readconfig" : " -noreadconfig") + " " + gamename;
                utility.log.Add("MAME PLAY: " + txtEseguibileMame.Text + " " + optSample);
                try
                {
                    var readWriteErrorProcess = new Process();
                    readWriteErrorProcess.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(txtEseguibileMame.Text);
                    readWriteErrorProcess.StartInfo.UseShellExecute = false;
                    readWriteErrorProcess.StartInfo.FileName = txtEseguibileMame.Text;
                    readWriteErrorProcess.StartInfo.Arguments = optSample;
                    readWriteErrorProcess.StartInfo.RedirectStandardError = true;
                    readWriteErrorProcess.StartInfo.CreateNoWindow = false;
                    cmd = readWriteErrorProcess.StartInfo.FileName + " " + optSample;
                    // Standard error is read to the end before WaitForExit; with stderr
                    // redirected, waiting first could block forever once the pipe buffer fills,
                    // because the emulator would stall writing to it.
                    readWriteErrorProcess.Start();
                    // The half-second pause comes before reading stderr; ReadToEnd itself blocks
                    // until the emulator closes the stream, so the form stays unresponsive for the
                    // whole test session.
                    System.Threading.Thread.Sleep(500);
                    string msg = readWriteErrorProcess.StandardError.ReadToEnd().Trim();
                    readWriteErrorProcess.WaitForExit();
                    // A non-zero exit code becomes an exception carrying MAME's own stderr text,
                    // or "EXIT CODE MAME n" when stderr was empty, so the user always sees some
                    // reason.
                    if (readWriteErrorProcess.ExitCode != 0)
                    {
                        if (msg == "")
                            msg = "EXIT CODE MAME " + readWriteErrorProcess.ExitCode.ToString();
                        throw new Exception(msg);
                    }
                }
                catch (Exception ex)
                {
                    // Every launch failure, including Start throwing on a bad path, is rewrapped
                    // with the full command line so the exact arguments can be copied and retried
                    // by hand.
                    throw new Exception(config.term("Errore durante l'avvio del MAME.\nComando: " + cmd + "\nMESSAGGIO: " + ex.Message, "Error loading MAME.\nCommand: " + cmd + "\nMESSAGE: " + ex.Message), ex);
                }

            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        private void chkIncludiMess_CheckedChanged(object sender, EventArgs e)
        {
            if (application_loading)
                return;

            MostraGiochi(false, true);
        }

        private void lnkScheda_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // "-" is the placeholder the detail panel shows when no single game is selected.
            if (lblGameName.Text == "" || lblGameName.Text == "-")
                return;

            utility.OpenWebBrowser(config.system.home_page + "/default.php?mame=" + lblGameName.Text, true);
        }

        private void cboVersioneMame_SelectedIndexChanged(object sender, EventArgs e)
        {
            MostraGiochi(false, true);
        }

        /// <summary>
        /// These option buttons are checked by hand and the others cleared, so they act as one
        /// exclusive group; each change reloads the game list.
        /// </summary>
        private void optTipoTutti_Click(object sender, EventArgs e)
        {
            optTipoTutti.Checked = true;
            optTipoParent.Checked = false;
            optTipoClone.Checked = false;
            MostraGiochi(false, true);
        }

        private void optTipoParent_Click(object sender, EventArgs e)
        {
            optTipoTutti.Checked = false;
            optTipoParent.Checked = true;
            optTipoClone.Checked = false;
            MostraGiochi(false, true);
        }

        private void optTipoClone_Click(object sender, EventArgs e)
        {
            optTipoTutti.Checked = false;
            optTipoParent.Checked = false;
            optTipoClone.Checked = true;
            MostraGiochi(false, true);
        }

        private void optStep1_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = true;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStep2_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = true;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStep3_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = true;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStepAll_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = true;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void picIngame_Click(object sender, EventArgs e)
        {
            if (lblGameName.Text == "" || lblGameName.Text == "-")
                return;

            // Clicking either screenshot toggles the large preview; when it is already showing, a
            // click only hides it.
            if (picAnteprimaLarge.Visible)
            {
                picAnteprimaLarge.Hide();
                return;
            }

            picAnteprimaLarge.Dock = DockStyle.Fill;
            picAnteprimaLarge.Image = picIngame.Image;

            picAnteprimaLarge.Show();
        }

        private void picTitle_Click(object sender, EventArgs e)
        {
            if (lblGameName.Text == "" || lblGameName.Text == "-")
                return;

            if (picAnteprimaLarge.Visible)
            {
                picAnteprimaLarge.Hide();
                return;
            }

            picAnteprimaLarge.Dock = DockStyle.Fill;
            picAnteprimaLarge.Image = picTitle.Image;

            picAnteprimaLarge.Show();
        }

        private void picAnteprimaLarge_Click(object sender, EventArgs e)
        {
            picAnteprimaLarge.Hide();
        }

        private void optStep4_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = true;
            optStep5.Checked = false;
            MostraGiochi(false, true);
        }

        private void optStep5_Click(object sender, EventArgs e)
        {
            optStepAll.Checked = false;
            optStep1.Checked = false;
            optStep2.Checked = false;
            optStep3.Checked = false;
            optStep4.Checked = false;
            optStep5.Checked = true;
            MostraGiochi(false, true);
        }

        private void cmdConvertiMP4_Click(object sender, EventArgs e)
        {
            var t = selectedCodaData;
            // Conversion needs a single saved session with a folder name; the folder name also
            // gives the suggested output file name.
            if (t == null || t.folder_name == "")
                return;

            string out_file_name = "";
            try
            {
                SaveFileDialog file_dlg = new SaveFileDialog();
                file_dlg.FileName = t.folder_name + ".mp4";
                file_dlg.Filter = config.term("Video MP4|*.mp4|Tutti i file|*.*", "MP4 videos|*.mp4|All files|*.*");
                file_dlg.FilterIndex = 0;
                file_dlg.OverwritePrompt = true;
                file_dlg.CheckFileExists = false;
                if (file_dlg.ShowDialog() != DialogResult.OK)
                    return;
                out_file_name = file_dlg.FileName;
            }
            catch { return; }

            try
            {
                UtilityADB.VideoConversion c = new UtilityADB.VideoConversion(config, t);
                c.output_type = UtilityADB.VideoConversion.OutputType.mp4;
                c.outout_file_name = out_file_name;

                // ConvertToVideo is expected to throw on failure, since the success message
                // follows it with no check of its own.
                ConvertToVideo(c, "mp4");

                utility.ShowInfo(config.term("Conversione terminata correttamente", "Video converted succesfully"));
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
        }

        private ListViewItem selectedCoda
        {
            get
            {
                if (lvwCoda.SelectedItems == null || lvwCoda.SelectedItems.Count != 1)
                    return null;

                ListViewItem item = lvwCoda.SelectedItems[0];
                // A saved session with an empty game name counts as no selection.
                if (item.Tag == null || item.Tag == null || (item.Tag as UtilityADB.SavedGameData).game_name == "")
                    return null;
                return item;
            }
        }

        private UtilityADB.SavedGameData selectedCodaData
        {
            get
            {
                var s = selectedCoda;
                if (s == null)
                    return null;

                return s.Tag as UtilityADB.SavedGameData;
            }
        }
    }
}
