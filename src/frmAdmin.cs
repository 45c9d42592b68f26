/*
 * An MDI child admin form that loads videosnap records from a text file into the website through
 * its service pages. The user picks a file with the browse button. One of two import buttons then
 * reads the file line by line and sends one request per line through the parent's adb helper. The
 * lines are read as tab-separated columns, or, when the checkbox is ticked, as dot-separated file
 * names. Lines that are rejected go to a sibling ".ignorati" file, and a summary of totals is
 * shown at the end. Config, utility and browser all come from the parent frmMain, so the form must
 * be opened as its MDI child before Load or any import runs.
 */
using IxviVan.Extensions;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace IxviVan  {
public class frmAdmin : Form {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblTitolo;
    private System.Windows.Forms.Panel pnlSorgente;
    private System.Windows.Forms.Label lblCaption;
    private System.Windows.Forms.Panel pnlFinestra;
    private System.Windows.Forms.TextBox txtFileTSV;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button cmdSfogliaTSV;
    private System.Windows.Forms.TabControl tabSrc;
    private System.Windows.Forms.TabPage tabSrcFrontEnd;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Panel pnlDestinazione;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Panel pnlOpzioni;
    private System.Windows.Forms.Button cmdImportaTSV;
	private System.Windows.Forms.CheckBox chkFormatoNomeFile;
	private System.Windows.Forms.Button cmdImportaMessTSV;

	// ########################################
	// ###########  PROTECTED/PUBLIC

    public Utility utility {
        get { return main.utility; }
    }

    public WebBrowser browser {
        get { return main.browser; }
    }
    
    public frmMain main {
        // Returns null when the form has no frmMain as MDI parent; every property below goes
        // through it and then throws NullReferenceException.
        get { return this.MdiParent as frmMain; }
    }
    
    public ApplicationConfig config {
        get { return main.config; }
    }

    public ApplicationData data {
        get { return main.data; }
    }

    // Selezione cursore del mouse per operazioni lunghe
    public void MouseWait() {
        this.Cursor = Cursors.WaitCursor;
    }

    public void MouseDefault() {
        this.Cursor = Cursors.Default;
    }


	// ########################################
	// ##################  BASE METHODS

	// Costruttore classe
	public frmAdmin() {
		InitializeComponent ();
	}

	// Inizializzazione quando la maschera viene mostrata (solo la prima volta)
	private void frmAdmin_Load(System.Object sender, System.EventArgs e) {

		// Inizializza il titolo in stile "titoli di testa"
		if (main.pfc != null) {
			// Swaps in the first family of the parent's pfc collection but keeps the designer's
			// size and style, so only the typeface changes.
			this.lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);
		}

		// Pulizia campi maschera
		txtFileTSV.Text = "";

		// Inizializza status
		AbilitaControlli();
	}

	// Abilita/disabilita tutti i controlli della maschera
	private void AbilitaControlli(Boolean enable = true) {

		// Abilita/disabilita la toolbar 
		main.AbilitaToolbar(enable);

		// Abilita/disabilita la maschera
		txtFileTSV.Enabled = enable;

		// Cambio il cursore in base all'abilitazione
		if (enable) {
			// Only the toolbar, the path box and the cursor follow the flag; the import buttons
			// and the checkbox stay as they are.
			this.Cursor = Cursors.Default;
		} else {
			this.Cursor = Cursors.WaitCursor;
		}
	}


	// ########################################
	// ###########  WINDOWS

	// Pressione del pulsante sfoglia
	private void cmdSfogliaTSV_Click(System.Object sender, System.EventArgs e) {

		try {

			// Imposta il dialog standard di cercare un file
			OpenFileDialog d = new OpenFileDialog();
			d.FileName = txtFileTSV.Text;
			d.Filter = "File di testo (TSV)|*.tsv|Tutti i file|*.*";
			d.FilterIndex = 0;
			// Opens the dialog in the folder of the path already typed, so browsing again starts
			// where the last file was.
			if (txtFileTSV.Text != "") d.InitialDirectory = Path.GetDirectoryName(txtFileTSV.Text);
			d.Multiselect = false;
			d.CheckFileExists = true;

			// Mostra il dialog
			if (d.ShowDialog() != DialogResult.OK) return;
			txtFileTSV.Text = d.FileName;

		} catch (Exception ex) {
			// The path box keeps its previous text when the dialog fails.
			MessageBox.Show("Errore durante la selezione del file.\n" + ex.Message);
		}

	}

	// Chiusura finestra
	private void frmAdmin_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e) {

		// Forza l'esecuzione di eventuali eventi pendenti per evitare piantamenti
		Application.DoEvents();
	}


	// ########################################
	// ###########  IMPORT VIDEOSNAPS

	private void cmdImportaTSV_Click(System.Object sender, System.EventArgs e) {
		
		// Any exception from reading, writing or a request ends the whole import here, so the
		// remaining lines are not processed and no summary is shown.
		try {

			// Verifica presenza file
			if (!File.Exists(txtFileTSV.Text)) {
				utility.ShowError("File non trovato");
				txtFileTSV.Focus();
				return;
			}

			// Importa i dati
			MouseWait();
			// tot counts every line read, including the header and rejected lines; err counts
			// rejected lines, so tot - err is the number the service accepted.
			var tot=0; var err=0;
			StreamReader sr = null;
			StreamWriter sw = null;
			try {

				sr = new StreamReader(txtFileTSV.Text, Encoding.UTF8);
				// Rejected lines are written as read, untrimmed, to the same path plus
				// ".ignorati". The file is overwritten on every run, even when no line is
				// rejected.
				sw = new StreamWriter(txtFileTSV.Text + ".ignorati", false, Encoding.UTF8);

				while (!sr.EndOfStream) {
					tot ++;
					string buf = sr.ReadLine();


					// The checkbox picks the line format: unticked means TSV columns, ticked means
					// one video file name per line.
					if ( ! chkFormatoNomeFile.Checked) {

						// Dati colonne
						string[] dat = buf.Trim().Split('\t');

						// Verifica formato
						if (dat.Length < 7) { err++; sw.WriteLine(buf); continue; }

						// Salta riga di intestazione
						if (dat[0] == "ROM" && dat[1] == "NOME GIOCO") { err++; sw.WriteLine(buf); continue; }

						// Acquisisce i dati
						string game_name = dat[0];					// "dkong"
						// dat[1] is read only by the header check; the service gets game_name from
						// column 0 and no title.
						string file_type = dat[2];                  // "OK" "ERRORE" "Prenotato"
						string author    = dat[3];
						string date      = dat[4];					// "09/06/2022"
						string note      = dat[5];                  // "Aggiunta video di gameplay..."
						string version   = dat[6];					// "0.07"

						// Normalizza il tipo file
						if (file_type == "OK") {
							file_type = "ok";
						} else if (file_type == "ERRORE") {
							file_type = "errore";
						} else if (file_type == "Prenotato") {
							file_type = "prenotato";
						} else {
							err++; sw.WriteLine(buf); continue; 
						}

						// Normalizza la data da dd/mm/yyyy a yyyy-mm-dd; una data in altro formato scarta la riga
						if (date != "" && date.GetDate() == DateTime.MinValue) { err++; sw.WriteLine(buf); continue; }
						// The substring offsets rely on dd/mm/yyyy, for example "09/06/2022"
						// becomes "2022-06-09". An empty date is passed on empty.
						if (date != "") date = date.Substring(6, 4) + "-" + date.Substring(3, 2) + "-" + date.Substring(0, 2);

						// Aggiorna videosnaps
						string url = config.url("/service_mame.php?ajax=videosnaps_manage&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&status=" + file_type + "&id=0&game_name=" + Utility.EscapeUrlParameter(game_name) + "&author=" + Utility.EscapeUrlParameter(author) + "&date=" + Utility.EscapeUrlParameter(date) + "&version=" + Utility.EscapeUrlParameter(version) + "&entity=shortplay&note=" + Utility.EscapeUrlParameter(note) + "" + "&nome_file=" + Utility.EscapeUrlParameter(game_name + ".shortplay." + date));
						UtilityADB.Request request = utility.adb.request(url, browser, true);
						// A request that is not ok counts the line as rejected, and the loop moves
						// on to the next line.
						if (request.ok) {
							var videosnaps_id = request.getInt32("videosnaps_id");
						} else {
							err++; sw.WriteLine(buf); continue; 
						}

					} else {

						// Dati nome file separati da punto
						string[] dat = buf.Trim().Split('.');

						// Verifica formato
						if (dat.Length < 4 || dat[0]=="") { err++; sw.WriteLine(buf); continue; }

						// Acquisisce i dati
						string game_name = dat[0];					// "dkong"
						// A name like "dkong.shortplay.2022-05-09.mp4" splits into game, entity,
						// date and extension, which is why at least four parts are required.
						// Author, status, version and note are fixed defaults, because a file name
						// carries none of them.
						string file_type = dat[1];					// "shortplay" "venue" "museum"
						string file_status = "ok";					// "ok" "errore" "prenotato"
						string author    = "Sconosciuto";
						string date      = dat[2];					// "2022-05-09"
						string note      = "";						// "Aggiunta video di gameplay..."
						string version   = "0";						// "0.07"

						// Aggiorna videosnaps
						string url = config.url("/service_mame.php?ajax=videosnaps_manage&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&status=" + file_status + "&id=0&game_name=" + Utility.EscapeUrlParameter(game_name) + "&author=" + Utility.EscapeUrlParameter(author) + "&date=" + Utility.EscapeUrlParameter(date) + "&version=" + Utility.EscapeUrlParameter(version) + "&entity=" + Utility.EscapeUrlParameter(file_type) + "&note=" + Utility.EscapeUrlParameter(note) + "" + "&nome_file=" + Utility.EscapeUrlParameter(game_name + "." + file_type + "." + date));
						// Unlike the TSV branch, the entity comes from the file name, so venue or
						// museum records can be created here.
						UtilityADB.Request request = utility.adb.request(url, browser, true);
						if (request.ok) {
							var videosnaps_id = request.getInt32("videosnaps_id");
						} else {
							err++; sw.WriteLine(buf); continue; 
						}

					}
				}

			} finally {
				// Closing in finally flushes the rejected lines written so far, even when an
				// exception aborts the loop.
				if (sr != null) sr.Close();
				if (sw != null) sw.Close();
			}

			MouseDefault();
			// The message says "completato correttamente" whenever the loop finishes, even if
			// every line was rejected; only the counts tell the difference.
			utility.ShowInfo("Import del file\n" + txtFileTSV.Text + "\ncompletato correttamente.\n\n" + tot.ToString() + " elaborati e " + err.ToString() + " scartati");
		} catch (Exception ex) {
			MouseDefault();
			utility.ShowError(ex);
		}
	}
	// ########################################
	// ###########  IMPORT VIDEOSNAPS

	private void cmdImportaMessTSV_Click(System.Object sender, System.EventArgs e) {
		
		try {

			// Verifica presenza file
			if (!File.Exists(txtFileTSV.Text)) {
				utility.ShowError("File non trovato");
				txtFileTSV.Focus();
				return;
			}

			// Importa i dati
			MouseWait();
			var tot=0; var err=0;
			StreamReader sr = null;
			StreamWriter sw = null;
			try {

				sr = new StreamReader(txtFileTSV.Text, Encoding.UTF8);
				sw = new StreamWriter(txtFileTSV.Text + ".ignorati", false, Encoding.UTF8);

				while (!sr.EndOfStream) {
					tot ++;
					string buf = sr.ReadLine();


      				if ( ! chkFormatoNomeFile.Checked) {

						// Dati colonne
						string[] dat = buf.Trim().Split('\t');

						// Verifica formato
						if (dat.Length < 9) { err++; sw.WriteLine(buf); continue; }

						// Salta riga di intestazione
						if (dat[0] == "LISTA" && dat[1] == "SISTEMA") { err++; sw.WriteLine(buf); continue; }

						// Acquisisce i dati
						string software_list = dat[0];					// "spectrum"
						string system_name   = dat[1];					// "48k"
						string software_name = dat[2];					// "manbiked"
						string file_type     = dat[4];                  // "OK" "ERRORE" "Prenotato"
						string author        = dat[5];
						string date          = dat[6];					// "09/06/2022"
						string note          = dat[7];                  // "Aggiunta video di gameplay..."
						string version       = dat[8];					// "0.07"

						// Controlla chiave
						if (software_list == "" || system_name == "" || software_name == "") { err++; sw.WriteLine(buf); continue; }

						// Normalizza il tipo file
						if (file_type == "OK") {
							file_type = "ok";
						} else if (file_type == "ERRORE") {
							file_type = "errore";
						} else if (file_type == "Prenotato") {
							file_type = "prenotato";
						} else {
							err++; sw.WriteLine(buf); continue; 
						}

						// Normalizza la data da dd/mm/yyyy a yyyy-mm-dd; una data in altro formato scarta la riga
						if (date != "" && date.GetDate() == DateTime.MinValue) { err++; sw.WriteLine(buf); continue; }
						if (date != "") date = date.Substring(6, 4) + "-" + date.Substring(3, 2) + "-" + date.Substring(0, 2);

						// Aggiorna videosnaps
						string url = config.url("/service_mess.php?ajax=videosnaps_manage&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&status=" + file_type + "&id=0&machine_name=" + Utility.EscapeUrlParameter(system_name) + "&software_list=" + Utility.EscapeUrlParameter(software_list) + "&software_name=" + Utility.EscapeUrlParameter(software_name) + "&author=" + Utility.EscapeUrlParameter(author) + "&date=" + Utility.EscapeUrlParameter(date) + "&version=" + Utility.EscapeUrlParameter(version) + "&entity=shortplay&note=" + Utility.EscapeUrlParameter(note) + "" + "&nome_file=" + Utility.EscapeUrlParameter(system_name + "-" + software_name + ".shortplay." + date));
						UtilityADB.Request request = utility.adb.request(url, browser, true);
						if (request.ok) {
							var videosnaps_id = request.getInt32("videosnaps_id");
						} else {
							err++; sw.WriteLine(buf); continue; 
						}

					} else {

						// Dati nome file separati da punto
						string[] dat = buf.Trim().Split('.');

						// Verifica formato
						if (dat.Length < 4 || dat[0]=="") { err++; sw.WriteLine(buf); continue; }

						// Acquisisce i dati
						string nome_file = dat[0];
						// dat[0] must hold list\system-software. For
						// "spectrum\48k-manbiked.shortplay.2022-05-09.mp4" this gives list
						// "spectrum", system "48k" and software "manbiked". A missing backslash or
						// hyphen throws IndexOutOfRangeException, which ends the whole import in
						// the outer catch.
						string system_name = nome_file.Split('\\')[1].Split('-')[0];	// "spectrum"
						string software_name = nome_file.Split('\\')[1].Split('-')[1];	// "manbiked"
						string software_list = nome_file.Split('\\')[0];				// "spectrum"

						string file_type = dat[1];					// "shortplay" "venue"
						string file_status = "ok";					// "ok" "errore" "prenotato"
						string author    = "Sconosciuto";
						// This fixed author overrides the line above, and it is also part of the
						// existence check below.
						author = "utente_import";

						string date      = dat[2];					// "2022-05-09"
						string note      = "";						// "Aggiunta video di gameplay..."
						string version   = "0";						// "0.07"

						// Verifica se il record di importazione esiste già
						string url = config.url("/service_mess.php?ajax=videosnaps_manage&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&status=verifica" + "&id=0&software_name=" + Utility.EscapeUrlParameter(software_name) + "&software_list=" + Utility.EscapeUrlParameter(software_list) + "&author=" + Utility.EscapeUrlParameter(author) + "&date=" + Utility.EscapeUrlParameter(date) + "&version=" + Utility.EscapeUrlParameter(version) + "&entity=" + Utility.EscapeUrlParameter(file_type));
						// The status "verifica" asks whether a matching record already exists. The
						// check sends neither machine_name nor nome_file, so the match does not
						// depend on the system.
						UtilityADB.Request request = utility.adb.request(url, browser, true);
						var videosnaps_id = 0;
						// If the check fails or returns no videosnaps node, the id stays 0 and the
						// code goes on to create the record.
						if (request.ok) {
							XmlNode node = request.getNode("videosnaps");
							if (node != null) {
								videosnaps_id = request.attrInt32(node, "id");
							}
						}

						// Se non esiste aggiorna videosnaps
						if (videosnaps_id == 0) {
							// A record is created only when the check found none. A line that
							// already exists is skipped silently and is not counted as rejected.
							url = config.url("/service_mess.php?ajax=videosnaps_manage&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&status=" + file_status + "&id=0&machine_name=" + Utility.EscapeUrlParameter(system_name) + "&software_list=" + Utility.EscapeUrlParameter(software_list) + "&software_name=" + Utility.EscapeUrlParameter(software_name) + "&author=" + Utility.EscapeUrlParameter(author) + "&date=" + Utility.EscapeUrlParameter(date) + "&version=" + Utility.EscapeUrlParameter(version) + "&entity=" + Utility.EscapeUrlParameter(file_type) + "&note=" + Utility.EscapeUrlParameter(note) + "" + "&nome_file=" + Utility.EscapeUrlParameter(system_name + "-" + software_name + "." + file_type + "." + date));
							request = utility.adb.request(url, browser, true);
							if (request.ok) {
								videosnaps_id = request.getInt32("videosnaps_id");
							} else {
								// Only a failed create rejects the line; a failed check leads to a
								// create attempt rather than a rejection.
								err++; sw.WriteLine(buf); continue; 
							}
						}
					}
				}

			} finally {
				if (sr != null) sr.Close();
				if (sw != null) sw.Close();
			}

			MouseDefault();
			utility.ShowInfo("Import del file\n" + txtFileTSV.Text + "\ncompletato correttamente.\n\n" + tot.ToString() + " elaborati e " + err.ToString() + " scartati");
		} catch (Exception ex) {
			MouseDefault();
			utility.ShowError(ex);
		}
	}


	// ########################################
	// ###########  WINDOWS GENERATED

    // "dispose" clean up code to the component
    protected override void Dispose(bool disposing) {
        // components is null unless the designer added components to it, so the check avoids a
        // NullReferenceException; base.Dispose still releases the controls.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

	// "InitializeComponent" This method is required by the Windows Form Designer; do not modify it using the code editor.
	// Generated inside the designer
	private void InitializeComponent() {
        this.lblTitolo = new System.Windows.Forms.Label();
        this.pnlSorgente = new System.Windows.Forms.Panel();
        this.tabSrc = new System.Windows.Forms.TabControl();
        this.tabSrcFrontEnd = new System.Windows.Forms.TabPage();
        this.cmdImportaMessTSV = new System.Windows.Forms.Button();
        this.chkFormatoNomeFile = new System.Windows.Forms.CheckBox();
        this.cmdImportaTSV = new System.Windows.Forms.Button();
        this.label6 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.cmdSfogliaTSV = new System.Windows.Forms.Button();
        this.txtFileTSV = new System.Windows.Forms.TextBox();
        this.lblCaption = new System.Windows.Forms.Label();
        this.pnlFinestra = new System.Windows.Forms.Panel();
        this.label17 = new System.Windows.Forms.Label();
        this.pnlOpzioni = new System.Windows.Forms.Panel();
        this.label13 = new System.Windows.Forms.Label();
        this.pnlDestinazione = new System.Windows.Forms.Panel();
        this.pnlSorgente.SuspendLayout();
        this.tabSrc.SuspendLayout();
        this.tabSrcFrontEnd.SuspendLayout();
        this.pnlFinestra.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblTitolo
        // 
        this.lblTitolo.BackColor = System.Drawing.Color.Transparent;
        this.lblTitolo.Dock = System.Windows.Forms.DockStyle.Top;
        this.lblTitolo.Font = new System.Drawing.Font("Arial Rounded MT Bold", 18F);
        this.lblTitolo.ForeColor = System.Drawing.Color.FromArgb(96, 0, 0);
        this.lblTitolo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.lblTitolo.Location = new System.Drawing.Point(0, 0);
        this.lblTitolo.Name = "lblTitolo";
        this.lblTitolo.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
        this.lblTitolo.Size = new System.Drawing.Size(714, 40);
        this.lblTitolo.TabIndex = 62;
        this.lblTitolo.Text = "MAME Download";
        this.lblTitolo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // pnlSorgente
        // 
        this.pnlSorgente.BackColor = System.Drawing.Color.White;
        this.pnlSorgente.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlSorgente.Controls.Add(this.tabSrc);
        this.pnlSorgente.Location = new System.Drawing.Point(28, 37);
        this.pnlSorgente.Name = "pnlSorgente";
        this.pnlSorgente.Size = new System.Drawing.Size(656, 239);
        this.pnlSorgente.TabIndex = 1;
        // 
        // tabSrc
        // 
        this.tabSrc.Controls.Add(this.tabSrcFrontEnd);
        this.tabSrc.Location = new System.Drawing.Point(16, 23);
        this.tabSrc.Margin = new System.Windows.Forms.Padding(2);
        this.tabSrc.Name = "tabSrc";
        this.tabSrc.SelectedIndex = 0;
        this.tabSrc.Size = new System.Drawing.Size(621, 197);
        this.tabSrc.TabIndex = 0;
        // 
        // tabSrcFrontEnd
        // 
        this.tabSrcFrontEnd.Controls.Add(this.cmdImportaMessTSV);
        this.tabSrcFrontEnd.Controls.Add(this.chkFormatoNomeFile);
        this.tabSrcFrontEnd.Controls.Add(this.cmdImportaTSV);
        this.tabSrcFrontEnd.Controls.Add(this.label6);
        this.tabSrcFrontEnd.Controls.Add(this.label4);
        this.tabSrcFrontEnd.Controls.Add(this.cmdSfogliaTSV);
        this.tabSrcFrontEnd.Controls.Add(this.txtFileTSV);
        this.tabSrcFrontEnd.Location = new System.Drawing.Point(4, 22);
        this.tabSrcFrontEnd.Margin = new System.Windows.Forms.Padding(2);
        this.tabSrcFrontEnd.Name = "tabSrcFrontEnd";
        this.tabSrcFrontEnd.Padding = new System.Windows.Forms.Padding(2);
        this.tabSrcFrontEnd.Size = new System.Drawing.Size(613, 171);
        this.tabSrcFrontEnd.TabIndex = 0;
        this.tabSrcFrontEnd.Text = " IMPORT CSV ";
        this.tabSrcFrontEnd.UseVisualStyleBackColor = true;
        // 
        // cmdImportaMessTSV
        // 
        this.cmdImportaMessTSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdImportaMessTSV.Location = new System.Drawing.Point(179, 118);
        this.cmdImportaMessTSV.Margin = new System.Windows.Forms.Padding(2);
        this.cmdImportaMessTSV.Name = "cmdImportaMessTSV";
        this.cmdImportaMessTSV.Size = new System.Drawing.Size(82, 24);
        this.cmdImportaMessTSV.TabIndex = 23;
        this.cmdImportaMessTSV.Text = "Importa Mess";
        this.cmdImportaMessTSV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cmdImportaMessTSV.UseVisualStyleBackColor = true;
        this.cmdImportaMessTSV.Click += new System.EventHandler(this.cmdImportaMessTSV_Click);
        // 
        // chkFormatoNomeFile
        // 
        this.chkFormatoNomeFile.AutoSize = true;
        this.chkFormatoNomeFile.Location = new System.Drawing.Point(81, 70);
        this.chkFormatoNomeFile.Margin = new System.Windows.Forms.Padding(2);
        this.chkFormatoNomeFile.Name = "chkFormatoNomeFile";
        this.chkFormatoNomeFile.Size = new System.Drawing.Size(346, 17);
        this.chkFormatoNomeFile.TabIndex = 22;
        this.chkFormatoNomeFile.Text = "Usa solo il nome file, nel formato game_name.entity.yyyy-mm-dd.mp4";
        this.chkFormatoNomeFile.UseVisualStyleBackColor = true;
        // 
        // cmdImportaTSV
        // 
        this.cmdImportaTSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdImportaTSV.Location = new System.Drawing.Point(81, 118);
        this.cmdImportaTSV.Margin = new System.Windows.Forms.Padding(2);
        this.cmdImportaTSV.Name = "cmdImportaTSV";
        this.cmdImportaTSV.Size = new System.Drawing.Size(82, 24);
        this.cmdImportaTSV.TabIndex = 21;
        this.cmdImportaTSV.Text = "Importa Mame";
        this.cmdImportaTSV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cmdImportaTSV.UseVisualStyleBackColor = true;
        this.cmdImportaTSV.Click += new System.EventHandler(this.cmdImportaTSV_Click);
        // 
        // label6
        // 
        this.label6.Dock = System.Windows.Forms.DockStyle.Top;
        this.label6.Location = new System.Drawing.Point(2, 2);
        this.label6.Name = "label6";
        this.label6.Padding = new System.Windows.Forms.Padding(8);
        this.label6.Size = new System.Drawing.Size(609, 34);
        this.label6.TabIndex = 4;
        this.label6.Text = "Caricamento dei dati nella tabella adb_videosnaps partendo dai documenti Google, " +
"esportati in tsv (tab separated values).";
        // 
        // label4
        // 
        this.label4.Location = new System.Drawing.Point(11, 45);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(64, 16);
        this.label4.TabIndex = 0;
        this.label4.Text = "File TSV:";
        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // cmdSfogliaTSV
        // 
        this.cmdSfogliaTSV.Image = global::IxviVan.Properties.Resources.folder;
        this.cmdSfogliaTSV.Location = new System.Drawing.Point(363, 44);
        this.cmdSfogliaTSV.Name = "cmdSfogliaTSV";
        this.cmdSfogliaTSV.Size = new System.Drawing.Size(32, 20);
        this.cmdSfogliaTSV.TabIndex = 2;
        this.cmdSfogliaTSV.UseVisualStyleBackColor = true;
        this.cmdSfogliaTSV.Click += new System.EventHandler(this.cmdSfogliaTSV_Click);
        // 
        // txtFileTSV
        // 
        this.txtFileTSV.BackColor = System.Drawing.Color.LemonChiffon;
        this.txtFileTSV.Location = new System.Drawing.Point(81, 45);
        this.txtFileTSV.MaxLength = 255;
        this.txtFileTSV.Name = "txtFileTSV";
        this.txtFileTSV.Size = new System.Drawing.Size(278, 20);
        this.txtFileTSV.TabIndex = 1;
        // 
        // lblCaption
        // 
        this.lblCaption.AutoSize = true;
        this.lblCaption.BackColor = System.Drawing.Color.FromArgb(96, 0, 0);
        this.lblCaption.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold);
        this.lblCaption.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
        this.lblCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.lblCaption.Location = new System.Drawing.Point(41, 28);
        this.lblCaption.Name = "lblCaption";
        this.lblCaption.Padding = new System.Windows.Forms.Padding(9, 1, 9, 1);
        this.lblCaption.Size = new System.Drawing.Size(116, 19);
        this.lblCaption.TabIndex = 0;
        this.lblCaption.Text = "VIDEOSNAPS";
        this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // pnlFinestra
        // 
        this.pnlFinestra.AutoScroll = true;
        this.pnlFinestra.BackColor = System.Drawing.Color.Transparent;
        this.pnlFinestra.Controls.Add(this.label17);
        this.pnlFinestra.Controls.Add(this.pnlOpzioni);
        this.pnlFinestra.Controls.Add(this.label13);
        this.pnlFinestra.Controls.Add(this.pnlDestinazione);
        this.pnlFinestra.Controls.Add(this.lblCaption);
        this.pnlFinestra.Controls.Add(this.pnlSorgente);
        this.pnlFinestra.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlFinestra.Location = new System.Drawing.Point(0, 40);
        this.pnlFinestra.Name = "pnlFinestra";
        this.pnlFinestra.Size = new System.Drawing.Size(714, 447);
        this.pnlFinestra.TabIndex = 63;
        // 
        // label17
        // 
        this.label17.AutoSize = true;
        this.label17.BackColor = System.Drawing.Color.FromArgb(96, 0, 0);
        this.label17.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold);
        this.label17.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
        this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.label17.Location = new System.Drawing.Point(460, 289);
        this.label17.Name = "label17";
        this.label17.Padding = new System.Windows.Forms.Padding(9, 1, 9, 1);
        this.label17.Size = new System.Drawing.Size(18, 19);
        this.label17.TabIndex = 4;
        this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // pnlOpzioni
        // 
        this.pnlOpzioni.BackColor = System.Drawing.Color.White;
        this.pnlOpzioni.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlOpzioni.Location = new System.Drawing.Point(448, 298);
        this.pnlOpzioni.Name = "pnlOpzioni";
        this.pnlOpzioni.Size = new System.Drawing.Size(236, 123);
        this.pnlOpzioni.TabIndex = 5;
        // 
        // label13
        // 
        this.label13.AutoSize = true;
        this.label13.BackColor = System.Drawing.Color.FromArgb(96, 0, 0);
        this.label13.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold);
        this.label13.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
        this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.label13.Location = new System.Drawing.Point(38, 289);
        this.label13.Name = "label13";
        this.label13.Padding = new System.Windows.Forms.Padding(9, 1, 9, 1);
        this.label13.Size = new System.Drawing.Size(18, 19);
        this.label13.TabIndex = 2;
        this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // pnlDestinazione
        // 
        this.pnlDestinazione.BackColor = System.Drawing.Color.White;
        this.pnlDestinazione.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlDestinazione.Location = new System.Drawing.Point(28, 299);
        this.pnlDestinazione.Name = "pnlDestinazione";
        this.pnlDestinazione.Size = new System.Drawing.Size(408, 122);
        this.pnlDestinazione.TabIndex = 3;
        // 
        // frmAdmin
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(246, 235, 231);
        this.BackgroundImage = global::IxviVan.Properties.Resources.gradient_brown;
        this.ClientSize = new System.Drawing.Size(714, 487);
        this.Controls.Add(this.pnlFinestra);
        this.Controls.Add(this.lblTitolo);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "frmAdmin";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.Tag = "download";
        this.Text = "frmDownload";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAdmin_FormClosing);
        this.Load += new System.EventHandler(this.frmAdmin_Load);
        this.pnlSorgente.ResumeLayout(false);
        this.tabSrc.ResumeLayout(false);
        this.tabSrcFrontEnd.ResumeLayout(false);
        this.tabSrcFrontEnd.PerformLayout();
        this.pnlFinestra.ResumeLayout(false);
        this.pnlFinestra.PerformLayout();
        this.ResumeLayout(false);

	}
}

}
