/*
 * Removes from a MAME folder tree the files of games missing from a chosen game list, in two steps
 * on an MDI child form of frmMain. In step 1 the user picks the list source (an executable, an XML
 * file or an online release), a base path, the media categories checked in lvwMedia with their
 * folders, and a removal mode in cboRimuovi. cmdStep2_Click builds the game set with ElencoGiochi
 * and lets CercaFile collect the unmatched files into FileDaRimuovere. It then switches to step 2,
 * where MostraFile lists those files filtered by game name. cmdCaricaCoda_Click moves, recycles or
 * deletes the listed files and keeps only the failures in the list, while the folder editor panel
 * rewrites the folders of the selected MediaItem.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualBasic.FileIO;
using IxviVan.Extensions;
using TipoRimozione = IxviVan.ApplicationConfig.MAME_PULIZIA.TipoRimozione;

namespace IxviVan
{
    public partial class frmMamePulizia : Form
    {
        /// <summary>
        /// These properties all reach the parent form through MdiParent, so they need the form to
        /// be an MDI child of frmMain; otherwise main is null and any access through it throws.
        /// </summary>
        public Utility utility
        {
            get { return main.utility; }
        }

        public WebBrowser browser
        {
            get { return main.browser; }
        }

        public frmMain main
        {
            get { return this.MdiParent as frmMain; }
        }

        public ApplicationConfig config
        {
            get { return main.config; }
        }

        public ApplicationData data
        {
            get { return main.data; }
        }

        /// <summary>
        /// AbilitaControlli calls this to show the busy cursor while files are being removed.
        /// </summary>
        public void MouseWait()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault()
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// One removable category: its type, whether it starts checked, the folders searched
        /// (relative to the base path or absolute), titles in two languages and the lowercase
        /// extensions matched, where "*" matches any extension.
        /// </summary>
        public class MediaItem
        {
            private const char SEPARATOR = '|';

            /// <summary>
            /// EntityKey uses the numeric value of this enum, so each member's position is its
            /// identity in lvwMedia tags; inserting a member renumbers every later one. nessuno (0)
            /// is the type of an item parsed from an empty tag.
            /// </summary>
            public enum MediaType { nessuno, AUDIO, ARTWORK, ARTWORK_PREVIEW, BACKGROUND, BEZEL, BOSS, BOX, CABINET, CONFIG, COVER, CONTROL_PANEL, END, FLYER, GAME_OVER, HOW_TO, ICON, LOGO, MARQUEE, NVRAM, ROM, SCORE, SELECT, INGAME, TITLE, VERSUS, VIDEO, WARNING, HISCORE, INPUT, PCB, SAMPLE, STATUS, DECAL, MANUAL, GUIDE, TRICK, PCB_INFO, CHD, HASH, CONTROLLER, INI, CHEAT };

            public MediaType media_type;
            public List<string> folders;
            /// <summary>
            /// A separate copy of the folders given at construction; cmdResetCartelle_Click reloads
            /// it into the folder editor after the user has changed the folders.
            /// </summary>
            public List<string> default_folders;
            public bool enabled;
            public string title;
            public string title_eng;
            public List<string> extensions;

            public MediaItem()
            {
            }

            /// <summary>
            /// Extensions come as one comma-separated string, for example "zip,7z" becomes [zip,
            /// 7z], with no trimming, so the string must not contain spaces. default_folders gets
            /// its own list, so later edits to folders leave it unchanged.
            /// </summary>
            public MediaItem(MediaType media_type, bool enabled, List<string> folders, string title, string title_eng, string extensions)
            {
                this.media_type = media_type;
                this.enabled = enabled;
                this.folders = folders;
                this.default_folders = new List<string>();
                if (this.folders.Count > 0)
                {
                    this.default_folders.AddRange(folders);
                }
                this.title = title;
                this.title_eng = title_eng;
                this.extensions = (new List<string>(extensions.Split(',')));
            }

            /// <summary>
            /// Parses a '|'-separated tag in this order: type name, enabled flag, ':'-separated
            /// folders, Italian title, English title, comma-separated extensions. Parsing stops at
            /// the first missing field and leaves the defaults set above. Example:
            /// "ROM|True|roms:roms2|ROM|ROM|zip,7z" gives ROM, enabled, folders roms and roms2,
            /// extensions zip and 7z. An unknown type name or a flag that is not true/false makes
            /// Enum.Parse or bool.Parse throw. default_folders is not set here.
            /// </summary>
            public MediaItem(string tag)
            {
                this.media_type = MediaType.nessuno;
                this.enabled = false;
                this.folders = new List<string>();
                this.title = "";
                this.title_eng = "";
                this.extensions = new List<string>();

                if (tag == null || tag == "") return;

                string[] items = tag.Split(SEPARATOR);
                if (items.Length < 1) return;

                this.media_type = (MediaType)Enum.Parse(typeof(MediaType), items[0]);
                if (items.Length < 2) return;

                this.enabled = bool.Parse(items[1]);
                if (items.Length < 3) return;

                this.folders = new List<string>();
                if (items[2] != "")
                {
                    string[] subitems = items[2].Split(':');
                    if (subitems.Length != 0)
                    {
                        foreach (string value in subitems)
                        {
                            this.folders.Add(value);
                        }
                    }
                }
                if (items.Length < 4) return;

                this.title = items[3];
                if (items.Length < 5) return;

                this.title_eng = items[4];
                if (items.Length < 6) return;

                this.extensions = new List<string>(items[5].Split(','));
            }

            /// <summary>
            /// The enum's numeric value as text, for example AUDIO gives "1". It is stored in the
            /// Tag of each lvwMedia row and matched back to its MediaItem, which works because
            /// CaricaMedia adds each type only once.
            /// </summary>
            public string EntityKey
            {
                get
                {
                    return ((int)this.media_type).ToString();
                }
            }

            public override string ToString()
            {
                return this.media_type + " - " + this.title;
            }
        }

        private bool update_in_progress = false;

        int SOURCE_OPZIONI = 0;
        int SOURCE_ROMSET = 1;

        private List<MediaItem> MediaItems;
        private List<MediaItem> MediaItemsDefaults;
        private MediaItem SelectedMediaItem;

        private bool application_loading = true;

        /// <summary>
        /// Sorter attached to lvwMedia in CaricaMedia; lvwMedia_sortColumn is the column passed to
        /// Utility.ListViewSort once the rows are loaded.
        /// </summary>
        private ListViewColumnSorter lvwMediaSorter = new ListViewColumnSorter();
        private int lvwMedia_sortColumn = -1;
        private bool lvwMedia_sortAsc = true;

        public frmMamePulizia()
        {
            this.InitializeComponent();
        }

        private void frmMamePulizia_Load(object sender, EventArgs e)
        {
            // When main.pfc is set, its first font family replaces the title font, keeping the
            // size and style.
            if (main.pfc != null)
            {
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);
            }

            // Starts in executable mode. The handler is called directly because the radio buttons
            // have AutoCheck off and do not check themselves.
            this.optUsaEseguibile_Click(sender, e);
            txtEseguibile.Text = config.mame_conversion.mame_exe;
            txtXml.Text = config.mame_conversion.mame_user_roms;
            // Releases are loaded only when online; offline the combo stays empty, and
            // AbilitaControlli keeps it and its radio button disabled.
            if (config.IsOnline)
            {
                data.CaricaComboBoxEmulatori(cboVersione, data.emulatori_mame, config.mame_download.all_versione_mame, false, false, true);
            }
            cboVersione.Text = config.mame_conversion.mame_user_roms2;

            // The item order must follow TipoRimozione, since the handlers read the mode as
            // SelectedIndex + 1: index 0 is sposta_sottocartella_unica, 1 sposta_cartella, 2
            // sposta_sottocartelle_originali, 3 sposta_cestino, 4 elimina.
            this.cboRimuovi.Items.Clear();
            this.cboRimuovi.Items.Add(this.config.term("Sposta i file in una sottocartella, separati per tipologia", "Move the files to a subfolder, separated by type"));
            this.cboRimuovi.Items.Add(this.config.term("Sposta i file in una cartella, separati per tipologia", "Move the files to a folder, separated by type"));
            this.cboRimuovi.Items.Add(this.config.term("Sposta i file in una sottocartella di quella originale, separati per tipologia", "Move the files to a subfolder of the original one, separated by type"));
            this.cboRimuovi.Items.Add(this.config.term("Sposta i file nel cestino", "Move the files to the recycle bin"));
            this.cboRimuovi.Items.Add(this.config.term("Cancella i file (azione non reversibile)", "Delete the files (cannot be undone)"));
            // Going from no selection to index 0 raises cboRimuovi_SelectedIndexChanged, which
            // shows the subfolder box for the first mode.
            this.cboRimuovi.SelectedIndex = 0;

            txtBasePath.Text = config.mame_pulizia.base_path;
            // This overwrites the executable path set a few lines above from the conversion
            // settings, so the value saved by this form's FormClosing wins.
            txtEseguibile.Text = config.mame_pulizia.mame_exe;

            CaricaMedia();

            // The columns match the subitems MostraFile adds: game name, category title, full file
            // path.
            lvwGames.FullRowSelect = true;
            lvwGames.Columns.Add("game", config.term("Gioco", "Game"), 120);
            lvwGames.Columns.Add("media", config.term("Categoria", "Category"), 120);
            lvwGames.Columns.Add("file", "File", 520);

            // Enables the controls, restores the normal cursor, then opens on step 1.
            this.AbilitaControlli(true);
            pnlStep1.Show();
            pnlStep2.Hide();

            this.application_loading = false;
        }

        /// <summary>
        /// Disabling also turns off the main toolbar and shows the wait cursor. The release combo
        /// and its radio button are enabled only when enable is true and the application is online.
        /// </summary>
        private void AbilitaControlli(bool enable = true)
        {
            main.AbilitaToolbar(enable);
            cboVersione.Enabled = enable && config.IsOnline;
            optUsaVersione.Enabled = enable && config.IsOnline;
            if(enable) { this.MouseDefault(); } else { this.MouseWait(); }
        }

        /// <summary>
        /// Saves the base path and executable path into config.mame_pulizia, where
        /// frmMamePulizia_Load reads them the next time the form opens.
        /// </summary>
        private void frmMamePulizia_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.DoEvents();
            config.mame_pulizia.base_path = txtBasePath.Text;
            config.mame_pulizia.mame_exe = txtEseguibile.Text;
        }

        private void tabRomset_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// From step 1 it leaves for the MAME romset menu entry. From step 2 it only returns to
        /// step 1, keeping FileDaRimuovere and all the step 1 choices.
        /// </summary>
        private void cmdGoBack_Click(object sender, EventArgs e)
        {
            if (pnlStep1.Visible)
            {
                main.AttivaVoce(ADB.VoceMenu.MAME_ROMSET);
            } 
            else
            {
                this.main.MostraAttesa();
                pnlStep1.Show();
                pnlStep2.Hide();
                this.main.NascondiAttesa();
            }
        }

        /// <summary>
        /// Rebuilds MediaItems from the fixed catalogue below, dropping any earlier folder edits,
        /// and fills lvwMedia with one checked or unchecked row per category.
        /// </summary>
        private void CaricaMedia()
        {
            this.MediaItems = new List<MediaItem>();

            // Each entry gives the type, whether it starts checked, the folder names under the
            // base path, the Italian and English titles, and the lowercase extensions; the first
            // extension is also the icon key in imlIcone.
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.AUDIO, false, new List<string> { "audio" }, "Audio", "Sound", "mp3,wav"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.ARTWORK, true, new List<string> { "artwork", "artworks" }, "Artwork", "Artwork", "zip"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.ARTWORK_PREVIEW, true, new List<string> { "artwork preview", "artpreview" }, "Art. Preview", "Art. Preview", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.BACKGROUND, false, new List<string> { "bkground", "background" }, "Background", "Background", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.BEZEL, false, new List<string> { "bezel" }, "Bezel", "Bezel", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.BOSS, false, new List<string> { "boss", "bosses" }, "Boss", "Boss", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.BOX, false, new List<string> { "box", "boxes" }, "Scatola", "Box", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.CABINET, true, new List<string> { "cabinets" }, "Cabinet", "Cabinet", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.CONFIG, true, new List<string> { "cfg" }, "Configurazione", "Config", "cfg"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.COVER, false, new List<string> { "cover", "covers" }, "Copertina", "Cover", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.CONTROL_PANEL, true, new List<string> { "cpanel" }, "Plancia", "Control Panel", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.END, true, new List<string> { "ends" }, "Finale", "End", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.FLYER, true, new List<string> { "flyers" }, "Volantino", "Flyer", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.GAME_OVER, true, new List<string> { "gameover" }, "Game over", "Game over", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.HOW_TO, true, new List<string> { "howto" }, "Istruzioni", "How to", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.ICON, true, new List<string> { "icons" }, "Icona", "Icon", "ico"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.LOGO, false, new List<string> { "logo" }, "Logo", "Logo", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.MARQUEE, true, new List<string> { "marquees" }, "Marquee", "Marquee", "png"));
            // "*" as extension makes CercaFile accept every file in these folders, whatever its
            // extension.
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.NVRAM, true, new List<string> { "nvram" }, "NVRAM", "NVRAM", "*"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.ROM, true, new List<string> { "roms" }, "ROM", "ROM", "zip,7z"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.CHD, true, new List<string> { "chd", "chds" }, "CHD", "CHD", "*"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.SCORE, true, new List<string> { "scores" }, "Punteggi", "Score", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.SELECT, true, new List<string> { "select" }, "Inizio", "Select", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.INGAME, true, new List<string> { "snap" }, "Gioco", "Game", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.TITLE, true, new List<string> { "titles" }, "Titolo", "Title", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.VERSUS, true, new List<string> { "versus" }, "Versus", "Versus", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.VIDEO, true, new List<string> { "video", "video_hd" }, "Video", "Video", "mp4,avi"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.WARNING, true, new List<string> { "warning" }, "Avviso", "Warning", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.HISCORE, true, new List<string> { "hi" }, "Record", "Hiscore", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.INPUT, true, new List<string> { "inp" }, "Registrazione", "Input", "inp"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.PCB, true, new List<string> { "pcb" }, "PCB", "PCB", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.SAMPLE, true, new List<string> { "samples" }, "Sample", "Sample", "zip,png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.STATUS, true, new List<string> { "sta" }, "Stato", "Status", "sta"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.DECAL, true, new List<string> { "decal" }, "Scritta", "Decal", "png"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.MANUAL, true, new List<string> { "manuals" }, "Manuale", "Manual", "pdf"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.GUIDE, true, new List<string> { "guide" }, "Guida", "Guide", "pdf,zip"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.TRICK, true, new List<string> { "trick" }, "Trucchi", "Tricks", "pdf,zip"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.PCB_INFO, true, new List<string> { "pcbinfo", "pcbinfos" }, "Info PCB", "PCB info", "txt"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.HASH, true, new List<string> { "hash" }, "Hash", "Hash", "xml"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.CONTROLLER, true, new List<string> { "ctrlr" }, "Controller", "Controller", "cfg"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.INI, true, new List<string> { "ini" }, "Ini", "Ini", "ini"));
            this.MediaItems.Add(new MediaItem(MediaItem.MediaType.CHEAT, false, new List<string> { "cheat", "cheats" }, "Cheat", "Cheat", "xml"));

            this.lvwMedia.BeginUpdate();
            try
            {
                // Clear also removes the columns, which are added again below.
                lvwMedia.Clear();
                lvwMedia.Items.Clear();
                lvwMedia.FullRowSelect = true;
                lvwMedia.HideSelection = false;
                lvwMedia.CheckBoxes = true;
                lvwMedia.GridLines = false;
                lvwMedia.MultiSelect = false;
                lvwMedia.View = View.Details;

                lvwMedia_sortColumn = 1;
                lvwMedia_sortAsc = true;

                lvwMedia.ListViewItemSorter = this.lvwMediaSorter;

                lvwMedia.SmallImageList = this.imlIcone;
                // This last View assignment is the one in effect, so the rows show as small icons
                // with their item text rather than as a column grid.
                lvwMedia.View = View.SmallIcon;
                lvwMedia.Alignment = ListViewAlignment.Top;
                lvwMedia.AutoArrange = true;

                lvwMedia.Columns.Clear();
                lvwMedia.Columns.Add("key", "", 45);
                lvwMedia.Columns.Add("media", config.term("Categoria", "Category"), 120);
                lvwMedia.Columns.Add("ext", config.term("Estensioni", "Extensions"), 80);
                lvwMedia.Columns.Add("folder", config.term("Percorsi", "Paths"), 200);

                foreach (MediaItem mi in MediaItems)
                {
                    ListViewItem lvi = new ListViewItem();
                    lvi.ImageKey = mi.extensions.FirstOrDefault();
                    // The title is both the item text and the first subitem, so the "key" column
                    // and the Category column show the same text.
                    lvi.Text = config.term(mi.title, mi.title_eng);
                    ListViewItem.ListViewSubItem subitem = new ListViewItem.ListViewSubItem();
                    subitem.Text = config.term(mi.title, mi.title_eng);
                    lvi.SubItems.Add(subitem);

                    subitem = new ListViewItem.ListViewSubItem();
                    subitem.Text = Extension.Join(mi.extensions, ", ");
                    lvi.SubItems.Add(subitem);

                    subitem = new ListViewItem.ListViewSubItem();
                    subitem.Text = Extension.Join(mi.folders, ", ");
                    lvi.SubItems.Add(subitem);

                    // CercaFile later reads the check boxes, not mi.enabled. The gray or black
                    // colour reflects only this initial state and does not change when the user
                    // toggles a box.
                    lvi.Checked = mi.enabled;
                    if (lvi.Checked)
                    {
                        lvi.ForeColor = Color.Black;
                    } else
                    {
                        lvi.ForeColor = Color.Gray;
                    }
                    // The key links the row back to its MediaItem in lvwMedia_SelectedIndexChanged
                    // and CercaFile.
                    lvi.Tag = mi.EntityKey;
                    lvwMedia.Items.Add(lvi);
                }
            }
            catch (Exception ex)
            {
                this.utility.ShowError(config.term("Errore durante il caricamento dei dati dal sito web", "Error loading data from web site"), ex, false);
            }
            finally
            {
                // Runs in finally so that the rows added before an error are still sorted on
                // column 1 (the category) and EndUpdate always redraws the list.
                Utility.ListViewSort(lvwMedia, new ColumnClickEventArgs(lvwMedia_sortColumn));
                this.lvwMedia.EndUpdate();
            }
        }

        /// <summary>
        /// Checks every category, so CercaFile will search all of their folders.
        /// </summary>
        private void lnkTutti_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (ListViewItem lvi in lvwMedia.Items)
            {
                if (!lvi.Checked) { lvi.Checked = true; }
            }
        }

        /// <summary>
        /// Unchecks every category; with none checked, CercaFile finds no files.
        /// </summary>
        private void lnkNessuno_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (ListViewItem lvi in lvwMedia.Items)
            {
                if (lvi.Checked) {lvi.Checked = false;}
            }
        }

        /// <summary>
        /// Shows the detail panel for the single selected row and sets SelectedMediaItem, which the
        /// folder editor works on. When the selection becomes empty the panel hides, but
        /// SelectedMediaItem keeps the last item.
        /// </summary>
        private void lvwMedia_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool found = false;

            if (lvwMedia.SelectedItems.Count == 1)
            {
                ListViewItem lvi = lvwMedia.SelectedItems[0];
                SelectedMediaItem = MediaItems.Where(x => x.EntityKey == lvi.Tag.ToString()).FirstOrDefault();
                if (SelectedMediaItem != null)
                {
                    label11.Text = this.config.term(SelectedMediaItem.title, SelectedMediaItem.title_eng);
                    label12.Text = Extension.Join(SelectedMediaItem.extensions, ", ");
                    label13.Text = Extension.Join(SelectedMediaItem.folders, ", ");
                    
                    // The icon is looked up by the row's ImageKey, which is the category's first
                    // extension.
                    picMedia.Image = imlIcone.Images[lvi.ImageKey];

                    found = true;
                }
            }

            this.pnlMedia.Visible = found;
        }

        /// <summary>
        /// The three radio buttons have AutoCheck off, so each click handler sets all three states
        /// itself and shows only the input its source needs. ElencoGiochi reads these Checked flags
        /// to choose the source.
        /// </summary>
        private void optUsaEseguibile_Click(object sender, EventArgs e)
        {
            optUsaEseguibile.Checked = true;
            optUsaXml.Checked = false;
            optUsaVersione.Checked = false;
            txtEseguibile.Show();
            txtXml.Hide();
            cboVersione.Hide();
        }

        private void optUsaXml_Click(object sender, EventArgs e)
        {
            optUsaEseguibile.Checked = false;
            optUsaXml.Checked = true;
            optUsaVersione.Checked = false;
            txtEseguibile.Hide();
            txtXml.Show();
            cboVersione.Hide();
        }

        private void optUsaVersione_Click(object sender, EventArgs e)
        {
            optUsaEseguibile.Checked = false;
            optUsaXml.Checked = false;
            optUsaVersione.Checked = true;
            txtEseguibile.Hide();
            txtXml.Hide();
            cboVersione.Show();
        }

        /// <summary>
        /// Shows only the destination input of the chosen move mode, with a matching label. For the
        /// recycle bin and deletion modes (indexes 3 and 4) no input is shown and the label stays
        /// empty.
        /// </summary>
        private void cboRimuovi_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txtRimuoviSottocartellaUnica.Hide();
            this.txtRimuoviCartella.Hide();
            this.txtRimuoviSottocartelleSeparate.Hide();

            this.lblRimuovi.Text = "";

            switch ((TipoRimozione)(cboRimuovi.SelectedIndex + 1))
            {
                case TipoRimozione.sposta_sottocartella_unica:
                    this.txtRimuoviSottocartellaUnica.Show();
                    this.lblRimuovi.Text = config.term("Sottocartella:", "Subfolder:");
                    break;
                case TipoRimozione.sposta_cartella:
                    this.txtRimuoviCartella.Show();
                    this.lblRimuovi.Text = config.term("Percorso:", "Path:");
                    break;
                case TipoRimozione.sposta_sottocartelle_originali:
                    this.txtRimuoviSottocartelleSeparate.Show();
                    this.lblRimuovi.Text = config.term("Sottocartella:", "Subfolder:");
                    break;
            }
        }

        /// <summary>
        /// The panels switch only after ElencoGiochi and CercaFile succeed. Any exception,
        /// including an empty game list or no selected release, leaves the user on step 1 with an
        /// error message.
        /// </summary>
        private void cmdStep2_Click(object sender, EventArgs e)
        {
            this.main.MostraAttesa();
            try
            {
                CercaFile(ElencoGiochi());
                pnlStep1.Hide();
                pnlStep2.Show();
                MostraFile();
            }
            catch (Exception ex)
            {
                this.utility.ShowError(config.term("Errore durante la lettura dell'elenco dei giochi", "Error reading the game list"), ex, false);
            }
            finally
            {
                this.main.NascondiAttesa();
            }
        }

        /// <summary>
        /// un file da rimuovere, con la cartella della categoria in cui si trova e il gioco a cui appartiene
        /// </summary>
        private class FileGioco
        {
            public string file;
            public string cartella;
            public string gioco;
            public MediaItem media;
        }

        /// <summary>
        /// Files found by CercaFile and not yet removed. MostraFile shows a filtered view of this
        /// list, and cmdCaricaCoda_Click removes each entry once its file has been handled.
        /// </summary>
        private List<FileGioco> FileDaRimuovere = new List<FileGioco>();

        /// <summary>
        /// nomi dei giochi presenti nella fonte scelta al passo 1: eseguibile (-listxml), file XML o versione sul sito
        /// </summary>
        private HashSet<string> ElencoGiochi()
        {
            // A case-insensitive set, so "ABC" from the list matches a file named abc.zip.
            HashSet<string> giochi = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (optUsaEseguibile.Checked || optUsaXml.Checked)
            {
                // LeggiGiochi receives the path and whether it is an executable, both taken from
                // the same radio button.
                foreach (UtilityADB.MameGame gioco in frmMameExport.LeggiGiochi(optUsaEseguibile.Checked ? txtEseguibile.Text : txtXml.Text, optUsaEseguibile.Checked))
                {
                    giochi.Add(gioco.name);
                }
            }
            else
            {
                // Online mode: the selected item must be an EmulatorData with a positive id.
                EmulatorData versione = cboVersione.SelectedItem as EmulatorData;
                if (versione == null || versione.id_emulatore <= 0) { throw new Exception(config.term("Seleziona una versione", "Select a release")); }
                // pagine starts at 1 and is replaced by the page count in each response's totals
                // node, so the loop keeps requesting until it passes the last page. Example: if
                // page 1 reports pages=3, pages 2 and 3 follow. A response without totals keeps
                // the previous count, and pages=0 stops after page 1.
                long pagine = 1;
                for (long pagina = 1; pagina <= pagine; pagina++)
                {
                    // Requests one page of the release's game list from the site, with the user's
                    // login token escaped for the URL.
                    var risposta = utility.adb.request(config.url("/service_mame.php?ajax=ixvivan_gamelist" +
                        "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                        "&tipo_gioco=all&arcade_only=0&emulator_to=" + versione.id_emulatore.ToString() +
                        "&page_number=" + pagina.ToString()), browser);
                    if (!risposta.ok) throw new Exception("Problemi con la ricerca dal sito web");
                    foreach (XmlNode nodo in risposta.getNodeList("game"))
                    {
                        giochi.Add(risposta.attrString(nodo, "name", ""));
                    }
                    XmlNode totals = risposta.getNode("totals");
                    if (totals != null) { pagine = risposta.nodeInt64(totals, "pages", 0); }
                }
            }
            // Drops the empty name that attrString returns for game nodes without a name
            // attribute, so it is not counted as a game.
            giochi.Remove("");
            // un elenco vuoto farebbe rimuovere tutti i file
            if (giochi.Count == 0) { throw new Exception(config.term("L'elenco dei giochi è vuoto", "The game list is empty")); }
            return giochi;
        }

        /// <summary>
        /// cerca nelle cartelle delle categorie spuntate i file dei giochi assenti dall'elenco: il gioco è il nome
        /// del file senza estensione o, per i file in una sottocartella, il nome della sottocartella
        /// </summary>
        private void CercaFile(HashSet<string> giochi)
        {
            // Starts from an empty list each time, so going back to step 1 and searching again
            // does not duplicate entries.
            FileDaRimuovere.Clear();
            foreach (ListViewItem lvi in lvwMedia.CheckedItems)
            {
                // Categories come from the checked rows, looked up through their Tag key.
                MediaItem mi = MediaItems.First(x => x.EntityKey == lvi.Tag.ToString());
                foreach (string folder in mi.folders)
                {
                    // Path.Combine returns folder unchanged when it is absolute, so folders
                    // outside the base path set in the folder editor work too. The trailing
                    // separator is trimmed so that Substring(cartella.Length + 1) below skips
                    // exactly one separator and GetFileName later yields the folder's own name.
                    string cartella = Path.Combine(txtBasePath.Text, folder).TrimEnd('\\', '/');
                    // A missing folder is skipped silently; other I/O errors while listing
                    // propagate to cmdStep2_Click.
                    if (!Directory.Exists(cartella)) continue;
                    // The search is recursive, so files in nested subfolders are found too.
                    foreach (string file in Directory.GetFiles(cartella, "*", System.IO.SearchOption.AllDirectories))
                    {
                        // Extensions are compared lowercased and without the dot, for example
                        // "Abc.ZIP" gives "zip".
                        if (!mi.extensions.Contains("*") && !mi.extensions.Contains(Path.GetExtension(file).TrimStart('.').ToLower())) continue;
                        // Example with cartella D:\mame\snap: D:\mame\snap\abc.png gives parti
                        // [abc.png] and game abc; D:\mame\snap\abc\0001.png gives [abc, 0001.png]
                        // and also game abc, however deep the file lies below.
                        string[] parti = file.Substring(cartella.Length + 1).Split('\\', '/');
                        // i file già spostati nella sottocartella di quella originale restano fuori
                        if (parti.Length > 1 && parti[0].Equals(txtRimuoviSottocartelleSeparate.Text.Trim(), StringComparison.OrdinalIgnoreCase)) continue;
                        string gioco = parti.Length > 1 ? parti[0] : Path.GetFileNameWithoutExtension(file);
                        // Files of games in the list are kept; only the others become FileGioco
                        // entries.
                        if (giochi.Contains(gioco)) continue;
                        FileDaRimuovere.Add(new FileGioco { file = file, cartella = cartella, gioco = gioco, media = mi });
                    }
                }
            }
        }

        /// <summary>
        /// mostra i file da rimuovere i cui giochi contengono il testo di txtRomFilter
        /// </summary>
        private void MostraFile()
        {
            // An empty filter matches every file, because IndexOf of an empty string returns 0.
            string filtro = txtRomFilter.Text.Trim();
            lvwGames.BeginUpdate();
            lvwGames.Items.Clear();
            foreach (FileGioco fg in FileDaRimuovere.Where(x => x.gioco.IndexOf(filtro, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                ListViewItem lvi = new ListViewItem(fg.gioco);
                lvi.SubItems.Add(config.term(fg.media.title, fg.media.title_eng));
                lvi.SubItems.Add(fg.file);
                // The Tag carries the FileGioco, so cmdCaricaCoda_Click acts on exactly the rows
                // on screen.
                lvi.Tag = fg;
                lvwGames.Items.Add(lvi);
            }
            lvwGames.EndUpdate();
            // The count covers the rows shown after filtering, not all of FileDaRimuovere.
            lblGameName.Text = config.term("File da rimuovere: ", "Files to remove: ") + lvwGames.Items.Count.ToString();
        }

        private void txtRomFilter_TextChanged(object sender, EventArgs e)
        {
            // Refilters the in-memory list on every keystroke, without searching the disk again.
            MostraFile();
        }

        /// <summary>
        /// rimuove i file elencati nel modo scelto in cboRimuovi; restano in elenco quelli non rimossi
        /// </summary>
        private void cmdCaricaCoda_Click(object sender, EventArgs e)
        {
            // The mode is read as SelectedIndex + 1, following the combo order set in
            // frmMamePulizia_Load.
            TipoRimozione tipo = (TipoRimozione)(cboRimuovi.SelectedIndex + 1);
            string destinazione = "";
            if (tipo == TipoRimozione.sposta_sottocartella_unica) { destinazione = txtRimuoviSottocartellaUnica.Text.Trim(); }
            if (tipo == TipoRimozione.sposta_cartella) { destinazione = txtRimuoviCartella.Text.Trim(); }
            if (tipo == TipoRimozione.sposta_sottocartelle_originali) { destinazione = txtRimuoviSottocartelleSeparate.Text.Trim(); }
            // The three move modes have the lowest values, so <= sposta_sottocartelle_originali
            // selects them. They need a destination, while recycling and deleting do not.
            if (tipo <= TipoRimozione.sposta_sottocartelle_originali && destinazione == "")
            {
                this.utility.ShowWarning(config.term("Indica dove spostare i file", "Choose where to move the files"));
                return;
            }
            // Only the rows currently listed, that is those passing the name filter, are counted
            // in the question and processed.
            if (lvwGames.Items.Count == 0) { return; }
            if (this.utility.QuestionBox(config.term("Rimuovere " + lvwGames.Items.Count + " file?", "Remove " + lvwGames.Items.Count + " files?")) != DialogResult.Yes) { return; }

            // The toolbar and controls are disabled, with the wait cursor, for the whole loop.
            this.AbilitaControlli(false);
            int errori = 0;
            foreach (ListViewItem lvi in lvwGames.Items)
            {
                FileGioco fg = (FileGioco)lvi.Tag;
                // The path below the category folder, for example abc\0001.png, so moved files
                // keep their subfolder layout.
                string relativo = fg.file.Substring(fg.cartella.Length + 1);
                try
                {
                    switch (tipo)
                    {
                        case TipoRimozione.sposta_sottocartella_unica:
                            // Example with base D:\mame, destination old, cartella D:\mame\snap
                            // and relativo abc.png: the target is D:\mame\old\snap\abc.png.
                            Utility.MoveFile(fg.file, Path.Combine(txtBasePath.Text, destinazione, Path.GetFileName(fg.cartella), relativo), false);
                            break;
                        case TipoRimozione.sposta_cartella:
                            // With destination E:\bak, the same file goes to E:\bak\snap\abc.png.
                            Utility.MoveFile(fg.file, Path.Combine(destinazione, Path.GetFileName(fg.cartella), relativo), false);
                            break;
                        case TipoRimozione.sposta_sottocartelle_originali:
                            // Here the file goes to D:\mame\snap\old\abc.png. CercaFile skips this
                            // subfolder on later searches because its name matches
                            // txtRimuoviSottocartelleSeparate.
                            Utility.MoveFile(fg.file, Path.Combine(fg.cartella, destinazione, relativo), false);
                            break;
                        case TipoRimozione.sposta_cestino:
                            // Uses the Visual Basic FileSystem API to send the file to the recycle
                            // bin, showing only error dialogs.
                            FileSystem.DeleteFile(fg.file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                            break;
                        case TipoRimozione.elimina:
                            Utility.DeleteFile(fg.file, true);
                            break;
                    }
                    // Reached only when the operation did not throw; dropping the entry removes it
                    // from the next MostraFile.
                    FileDaRimuovere.Remove(fg);
                }
                catch (Exception ex)
                {
                    // A failure is counted and logged against the file path, and the loop goes on
                    // with the next file.
                    errori++;
                    this.utility.log.Add(fg.file, ex);
                }
            }
            // Rebuilding the list leaves only the files that failed, plus those hidden by the
            // filter.
            MostraFile();
            this.AbilitaControlli(true);
            if (errori > 0)
            {
                this.utility.ShowWarning(config.term(errori + " file non sono stati rimossi", errori + " files were not removed"));
            }
        }

        /// <summary>
        /// Opens the folder editor for SelectedMediaItem, centred in the form but never closer than
        /// 10 pixels to its top or left edge. With a form 800 wide and a panel 600 wide, Left is
        /// 100; with a form 500 wide it would be -50 and becomes 10.
        /// </summary>
        private void lnkMedia_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (SelectedMediaItem == null) { return; }

            this.pnlCartelle.Left = (this.Width - pnlCartelle.Width) / 2;
            if (this.pnlCartelle.Left <= 10) { this.pnlCartelle.Left = 10; }
            this.pnlCartelle.Top = (this.Height - pnlCartelle.Height) / 2;
            if (this.pnlCartelle.Top <= 10) { this.pnlCartelle.Top = 10; }

            // The folders are loaded into the ten boxes before the panel is shown.
            this.SetFolders(SelectedMediaItem.folders);
            this.pnlCartelle.Show();
        }

        /// <summary>
        /// Closes the editor without touching the category's folders; SetFolders refills the boxes
        /// the next time it opens.
        /// </summary>
        private void cmdAnnullaCartelle_Click(object sender, EventArgs e)
        {
            this.pnlCartelle.Hide();
        }


        private void lvwMedia_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Replaces the folders of SelectedMediaItem with the non-empty boxes, in box order. With
        /// only ten boxes, a category keeps at most ten folders after confirming.
        /// </summary>
        private void cmdConfermaCartelle_Click(object sender, EventArgs e)
        {
            List<string> folders = new List<string>();

            if (!this.ctlFolderSelection1.IsEmpty()) { folders.Add(this.ctlFolderSelection1.Text); }
            if (!this.ctlFolderSelection2.IsEmpty()) { folders.Add(this.ctlFolderSelection2.Text); }
            if (!this.ctlFolderSelection3.IsEmpty()) { folders.Add(this.ctlFolderSelection3.Text); }
            if (!this.ctlFolderSelection4.IsEmpty()) { folders.Add(this.ctlFolderSelection4.Text); }
            if (!this.ctlFolderSelection5.IsEmpty()) { folders.Add(this.ctlFolderSelection5.Text); }
            if (!this.ctlFolderSelection6.IsEmpty()) { folders.Add(this.ctlFolderSelection6.Text); }
            if (!this.ctlFolderSelection7.IsEmpty()) { folders.Add(this.ctlFolderSelection7.Text); }
            if (!this.ctlFolderSelection8.IsEmpty()) { folders.Add(this.ctlFolderSelection8.Text); }
            if (!this.ctlFolderSelection9.IsEmpty()) { folders.Add(this.ctlFolderSelection9.Text); }
            if (!this.ctlFolderSelection10.IsEmpty()) { folders.Add(this.ctlFolderSelection10.Text); }

            SelectedMediaItem.folders.Clear();
            foreach (string folder in folders)
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    // Paths under the base path are stored relative to it, for example base
                    // D:\mame and D:\mame\snap2 give snap2. Paths elsewhere, or the base path
                    // followed only by a separator, are stored as typed, and CercaFile then uses
                    // them as absolute paths.
                    if (folder.StartsWith(this.txtBasePath.Text + "\\", StringComparison.InvariantCultureIgnoreCase) && folder.SafeSubstring(this.txtBasePath.Text.Length + 1).Trim() != "")
                    {
                        SelectedMediaItem.folders.Add(folder.SafeSubstring(this.txtBasePath.Text.Length + 1).Trim());
                    } else {
                        SelectedMediaItem.folders.Add(folder);
                    }
                }
            }

            // Refreshes the detail labels so the new folders show at once.
            this.lvwMedia_SelectedIndexChanged(sender, e);
            this.pnlCartelle.Hide();
        }

        private void cmdResetCartelle_Click(object sender, EventArgs e)
        {
            // Only reloads the default folders into the boxes; they take effect when
            // cmdConfermaCartelle_Click is pressed.
            this.SetFolders(SelectedMediaItem.default_folders);
        }

        /// <summary>
        /// Fills the ten boxes in order with the folders joined to the base path and clears the
        /// remaining boxes; folders beyond the tenth are not shown. An absolute folder stays as it
        /// is, since Path.Combine returns it unchanged.
        /// </summary>
        private void SetFolders(List<string> folders)
        {
            int i = 0;
            this.ctlFolderSelection1.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection2.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection3.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection4.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection5.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection6.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection7.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection8.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection9.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty; i++;
            this.ctlFolderSelection10.Text = folders.Count > i ? Path.Combine(this.txtBasePath.Text, folders[i]) : string.Empty;
        }

    }
}
