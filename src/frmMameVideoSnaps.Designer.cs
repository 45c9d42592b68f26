using IxviVan;
namespace IxviVan
{
    partial class frmMameVideoSnaps
    {
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMameVideoSnaps));
            this.lblTitolo = new System.Windows.Forms.Label();
            this.tabVideosnaps = new System.Windows.Forms.TabControl();
            this.tabOpzioni = new System.Windows.Forms.TabPage();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtOpzioniMameConv = new System.Windows.Forms.TextBox();
            this.txtEseguibileMame = new IxviVan.ctlFileSelection();
            this.txtPathRoms3 = new IxviVan.ctlFolderSelection();
            this.txtPathRoms2 = new IxviVan.ctlFolderSelection();
            this.txtPathRoms1 = new IxviVan.ctlFolderSelection();
            this.lnkGoogleDriveWin64 = new System.Windows.Forms.LinkLabel();
            this.lnkGoogleDriveWin32 = new System.Windows.Forms.LinkLabel();
            this.lnkGoogleDrive = new System.Windows.Forms.LinkLabel();
            this.label11 = new System.Windows.Forms.Label();
            this.lnkXvid = new System.Windows.Forms.LinkLabel();
            this.lblNota = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lnkMameGuide = new System.Windows.Forms.LinkLabel();
            this.lnkCommandLine = new System.Windows.Forms.LinkLabel();
            this.chkEliminaTemp = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtOpzioniMame = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.tabSelezioneGioco = new System.Windows.Forms.TabPage();
            this.chkPatchJoy1 = new System.Windows.Forms.CheckBox();
            this.label28 = new System.Windows.Forms.Label();
            this.pnlFiltri = new System.Windows.Forms.Panel();
            this.label22 = new System.Windows.Forms.Label();
            this.txtDriverFilter = new System.Windows.Forms.TextBox();
            this.chkLocalGamesOnly = new System.Windows.Forms.CheckBox();
            this.lblTotalPages = new System.Windows.Forms.Label();
            this.lblTotals = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.cmdLastPage = new System.Windows.Forms.Button();
            this.cmdPrevPage = new System.Windows.Forms.Button();
            this.cmdFirstPage = new System.Windows.Forms.Button();
            this.txtPageNumber = new System.Windows.Forms.TextBox();
            this.cmdNextPage = new System.Windows.Forms.Button();
            this.chkSearchRom = new System.Windows.Forms.CheckBox();
            this.chkArcadeOnly = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.optGiocoBacheca = new System.Windows.Forms.RadioButton();
            this.dtpToday = new System.Windows.Forms.DateTimePicker();
            this.cboUserName = new System.Windows.Forms.ComboBox();
            this.optGiocoShortplayMS = new System.Windows.Forms.RadioButton();
            this.optGiocoShortplay = new System.Windows.Forms.RadioButton();
            this.optGiocoFreeplay = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtGameFilter = new System.Windows.Forms.TextBox();
            this.cboVersioneMame = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.optTipoTutti = new System.Windows.Forms.RadioButton();
            this.optTipoParent = new System.Windows.Forms.RadioButton();
            this.optTipoClone = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.optStatoConNote = new System.Windows.Forms.RadioButton();
            this.optStatoDaConvertire = new System.Windows.Forms.RadioButton();
            this.optStatoErrore = new System.Windows.Forms.RadioButton();
            this.optStatoFatti = new System.Windows.Forms.RadioButton();
            this.optStatoTutti = new System.Windows.Forms.RadioButton();
            this.optStatoPrenotati = new System.Windows.Forms.RadioButton();
            this.optStatoLiberi = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.optStep5 = new System.Windows.Forms.RadioButton();
            this.optStep4 = new System.Windows.Forms.RadioButton();
            this.optStepAll = new System.Windows.Forms.RadioButton();
            this.optStep1 = new System.Windows.Forms.RadioButton();
            this.optStep2 = new System.Windows.Forms.RadioButton();
            this.optStep3 = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblNotaGioco = new System.Windows.Forms.Label();
            this.picLoadingStatic = new System.Windows.Forms.PictureBox();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.cmdStatoErrore = new System.Windows.Forms.Button();
            this.cmdStatoNota = new System.Windows.Forms.Button();
            this.cmdStatoLibero = new System.Windows.Forms.Button();
            this.cmdStatoPrenota = new System.Windows.Forms.Button();
            this.picIngame = new System.Windows.Forms.PictureBox();
            this.cmdProvaGioco = new System.Windows.Forms.Button();
            this.lvwGames = new System.Windows.Forms.ListView();
            this.imgGames = new System.Windows.Forms.ImageList(this.components);
            this.lblGameName = new System.Windows.Forms.Label();
            this.cmdRegistraPartita = new System.Windows.Forms.Button();
            this.cmdStatoFinito = new System.Windows.Forms.Button();
            this.lnkVideoDownload = new System.Windows.Forms.LinkLabel();
            this.lnkVideoPlay = new System.Windows.Forms.LinkLabel();
            this.lnkScheda = new System.Windows.Forms.LinkLabel();
            this.tabCodaLavori = new System.Windows.Forms.TabPage();
            this.lblLogConversione = new System.Windows.Forms.Label();
            this.cmdAggiungiPartita = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.cmdCaricaTuttoStop = new System.Windows.Forms.Button();
            this.lblCaricaTutto = new System.Windows.Forms.Label();
            this.chkInviaFreeplay = new System.Windows.Forms.CheckBox();
            this.cmdEliminaTutto = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdCaricaTutto = new System.Windows.Forms.Button();
            this.lvwCoda = new System.Windows.Forms.ListView();
            this.cmdCaricaCoda = new System.Windows.Forms.Button();
            this.cmdConvertiMP4 = new System.Windows.Forms.Button();
            this.cmdModificaTempi = new System.Windows.Forms.Button();
            this.cmdConvertiAVI = new System.Windows.Forms.Button();
            this.cmdElimina = new System.Windows.Forms.Button();
            this.cmdCarica = new System.Windows.Forms.Button();
            this.cmdVideoQuit = new System.Windows.Forms.Button();
            this.webVideo = new System.Windows.Forms.WebBrowser();
            this.picAnteprimaLarge = new System.Windows.Forms.PictureBox();
            this.pnlFinestra = new System.Windows.Forms.Panel();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mnuVideoDownload = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuGoogleDrive = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tabVideosnaps.SuspendLayout();
            this.tabOpzioni.SuspendLayout();
            this.tabSelezioneGioco.SuspendLayout();
            this.pnlFiltri.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingStatic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIngame)).BeginInit();
            this.tabCodaLavori.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAnteprimaLarge)).BeginInit();
            this.pnlFinestra.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitolo
            // 
            this.lblTitolo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTitolo, "lblTitolo");
            this.lblTitolo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblTitolo.Name = "lblTitolo";
            this.lblTitolo.UseMnemonic = false;
            // 
            // tabVideosnaps
            // 
            resources.ApplyResources(this.tabVideosnaps, "tabVideosnaps");
            this.tabVideosnaps.Controls.Add(this.tabOpzioni);
            this.tabVideosnaps.Controls.Add(this.tabSelezioneGioco);
            this.tabVideosnaps.Controls.Add(this.tabCodaLavori);
            this.tabVideosnaps.Name = "tabVideosnaps";
            this.tabVideosnaps.SelectedIndex = 0;
            this.tabVideosnaps.SelectedIndexChanged += new System.EventHandler(this.tabVideosnaps_SelectedIndexChanged);
            // 
            // tabOpzioni
            // 
            this.tabOpzioni.Controls.Add(this.txtEseguibileMame);
            this.tabOpzioni.Controls.Add(this.txtPathRoms3);
            this.tabOpzioni.Controls.Add(this.txtPathRoms2);
            this.tabOpzioni.Controls.Add(this.txtPathRoms1);
            this.tabOpzioni.Controls.Add(this.label20);
            this.tabOpzioni.Controls.Add(this.label21);
            this.tabOpzioni.Controls.Add(this.txtOpzioniMameConv);
            this.tabOpzioni.Controls.Add(this.lnkGoogleDriveWin64);
            this.tabOpzioni.Controls.Add(this.lnkGoogleDriveWin32);
            this.tabOpzioni.Controls.Add(this.lnkGoogleDrive);
            this.tabOpzioni.Controls.Add(this.label11);
            this.tabOpzioni.Controls.Add(this.lnkXvid);
            this.tabOpzioni.Controls.Add(this.lblNota);
            this.tabOpzioni.Controls.Add(this.label18);
            this.tabOpzioni.Controls.Add(this.label19);
            this.tabOpzioni.Controls.Add(this.label15);
            this.tabOpzioni.Controls.Add(this.label16);
            this.tabOpzioni.Controls.Add(this.label9);
            this.tabOpzioni.Controls.Add(this.label8);
            this.tabOpzioni.Controls.Add(this.lnkMameGuide);
            this.tabOpzioni.Controls.Add(this.lnkCommandLine);
            this.tabOpzioni.Controls.Add(this.chkEliminaTemp);
            this.tabOpzioni.Controls.Add(this.label7);
            this.tabOpzioni.Controls.Add(this.label4);
            this.tabOpzioni.Controls.Add(this.label6);
            this.tabOpzioni.Controls.Add(this.label5);
            this.tabOpzioni.Controls.Add(this.txtOpzioniMame);
            this.tabOpzioni.Controls.Add(this.label3);
            this.tabOpzioni.Controls.Add(this.lblUserName);
            resources.ApplyResources(this.tabOpzioni, "tabOpzioni");
            this.tabOpzioni.Name = "tabOpzioni";
            this.tabOpzioni.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            this.label20.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            this.label20.UseMnemonic = false;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            this.label21.UseMnemonic = false;
            // 
            // txtOpzioniMameConv
            // 
            this.txtOpzioniMameConv.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtOpzioniMameConv, "txtOpzioniMameConv");
            this.txtOpzioniMameConv.Name = "txtOpzioniMameConv";
            // 
            // lnkGoogleDriveWin64
            // 
            resources.ApplyResources(this.lnkGoogleDriveWin64, "lnkGoogleDriveWin64");
            this.lnkGoogleDriveWin64.Image = global::IxviVan.Properties.Resources.link_external;
            this.lnkGoogleDriveWin64.Name = "lnkGoogleDriveWin64";
            this.lnkGoogleDriveWin64.TabStop = true;
            this.toolTip.SetToolTip(this.lnkGoogleDriveWin64, resources.GetString("lnkGoogleDriveWin64.ToolTip"));
            this.lnkGoogleDriveWin64.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGoogleDriveWin64_LinkClicked);
            // 
            // lnkGoogleDriveWin32
            // 
            resources.ApplyResources(this.lnkGoogleDriveWin32, "lnkGoogleDriveWin32");
            this.lnkGoogleDriveWin32.Image = global::IxviVan.Properties.Resources.link_external;
            this.lnkGoogleDriveWin32.Name = "lnkGoogleDriveWin32";
            this.lnkGoogleDriveWin32.TabStop = true;
            this.toolTip.SetToolTip(this.lnkGoogleDriveWin32, resources.GetString("lnkGoogleDriveWin32.ToolTip"));
            this.lnkGoogleDriveWin32.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGoogleDriveWin32_LinkClicked);
            // 
            // lnkGoogleDrive
            // 
            resources.ApplyResources(this.lnkGoogleDrive, "lnkGoogleDrive");
            this.lnkGoogleDrive.Image = global::IxviVan.Properties.Resources.link_external;
            this.lnkGoogleDrive.Name = "lnkGoogleDrive";
            this.lnkGoogleDrive.TabStop = true;
            this.toolTip.SetToolTip(this.lnkGoogleDrive, resources.GetString("lnkGoogleDrive.ToolTip"));
            this.lnkGoogleDrive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGoogleDrive_LinkClicked);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Maroon;
            this.label11.Name = "label11";
            this.label11.UseMnemonic = false;
            // 
            // lnkXvid
            // 
            resources.ApplyResources(this.lnkXvid, "lnkXvid");
            this.lnkXvid.Image = global::IxviVan.Properties.Resources.link_external;
            this.lnkXvid.Name = "lnkXvid";
            this.lnkXvid.TabStop = true;
            this.lnkXvid.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkXvid_LinkClicked);
            // 
            // lblNota
            // 
            resources.ApplyResources(this.lblNota, "lblNota");
            this.lblNota.Name = "lblNota";
            this.lblNota.UseMnemonic = false;
            // 
            // label18
            // 
            this.label18.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            this.label18.UseMnemonic = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            this.label19.UseMnemonic = false;
            // 
            // label15
            // 
            this.label15.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.label15.UseMnemonic = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.label16.UseMnemonic = false;
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.label9.UseMnemonic = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.UseMnemonic = false;
            // 
            // lnkMameGuide
            // 
            this.lnkMameGuide.Image = global::IxviVan.Properties.Resources.link_external;
            resources.ApplyResources(this.lnkMameGuide, "lnkMameGuide");
            this.lnkMameGuide.Name = "lnkMameGuide";
            this.lnkMameGuide.TabStop = true;
            this.lnkMameGuide.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMameGuide_LinkClicked);
            // 
            // lnkCommandLine
            // 
            this.lnkCommandLine.Image = global::IxviVan.Properties.Resources.link_external;
            resources.ApplyResources(this.lnkCommandLine, "lnkCommandLine");
            this.lnkCommandLine.Name = "lnkCommandLine";
            this.lnkCommandLine.TabStop = true;
            this.lnkCommandLine.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCommandLine_LinkClicked);
            // 
            // chkEliminaTemp
            // 
            resources.ApplyResources(this.chkEliminaTemp, "chkEliminaTemp");
            this.chkEliminaTemp.Checked = true;
            this.chkEliminaTemp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEliminaTemp.Name = "chkEliminaTemp";
            this.chkEliminaTemp.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.UseMnemonic = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.UseMnemonic = false;
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.UseMnemonic = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.UseMnemonic = false;
            // 
            // txtOpzioniMame
            // 
            this.txtOpzioniMame.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtOpzioniMame, "txtOpzioniMame");
            this.txtOpzioniMame.Name = "txtOpzioniMame";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.UseMnemonic = false;
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // tabSelezioneGioco
            // 
            this.tabSelezioneGioco.Controls.Add(this.chkPatchJoy1);
            this.tabSelezioneGioco.Controls.Add(this.label28);
            this.tabSelezioneGioco.Controls.Add(this.pnlFiltri);
            this.tabSelezioneGioco.Controls.Add(this.lblNotaGioco);
            this.tabSelezioneGioco.Controls.Add(this.picLoadingStatic);
            this.tabSelezioneGioco.Controls.Add(this.picTitle);
            this.tabSelezioneGioco.Controls.Add(this.cmdStatoErrore);
            this.tabSelezioneGioco.Controls.Add(this.cmdStatoNota);
            this.tabSelezioneGioco.Controls.Add(this.cmdStatoLibero);
            this.tabSelezioneGioco.Controls.Add(this.cmdStatoPrenota);
            this.tabSelezioneGioco.Controls.Add(this.picIngame);
            this.tabSelezioneGioco.Controls.Add(this.cmdProvaGioco);
            this.tabSelezioneGioco.Controls.Add(this.lvwGames);
            this.tabSelezioneGioco.Controls.Add(this.lblGameName);
            this.tabSelezioneGioco.Controls.Add(this.cmdRegistraPartita);
            this.tabSelezioneGioco.Controls.Add(this.cmdStatoFinito);
            this.tabSelezioneGioco.Controls.Add(this.lnkVideoDownload);
            this.tabSelezioneGioco.Controls.Add(this.lnkVideoPlay);
            this.tabSelezioneGioco.Controls.Add(this.lnkScheda);
            resources.ApplyResources(this.tabSelezioneGioco, "tabSelezioneGioco");
            this.tabSelezioneGioco.Name = "tabSelezioneGioco";
            this.tabSelezioneGioco.UseVisualStyleBackColor = true;
            // 
            // chkPatchJoy1
            // 
            resources.ApplyResources(this.chkPatchJoy1, "chkPatchJoy1");
            this.chkPatchJoy1.Name = "chkPatchJoy1";
            this.toolTip.SetToolTip(this.chkPatchJoy1, resources.GetString("chkPatchJoy1.ToolTip"));
            this.chkPatchJoy1.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            this.label28.UseMnemonic = false;
            // 
            // pnlFiltri
            // 
            this.pnlFiltri.Controls.Add(this.label22);
            this.pnlFiltri.Controls.Add(this.txtDriverFilter);
            this.pnlFiltri.Controls.Add(this.chkLocalGamesOnly);
            this.pnlFiltri.Controls.Add(this.lblTotalPages);
            this.pnlFiltri.Controls.Add(this.lblTotals);
            this.pnlFiltri.Controls.Add(this.label27);
            this.pnlFiltri.Controls.Add(this.cmdLastPage);
            this.pnlFiltri.Controls.Add(this.cmdPrevPage);
            this.pnlFiltri.Controls.Add(this.cmdFirstPage);
            this.pnlFiltri.Controls.Add(this.txtPageNumber);
            this.pnlFiltri.Controls.Add(this.cmdNextPage);
            this.pnlFiltri.Controls.Add(this.chkSearchRom);
            this.pnlFiltri.Controls.Add(this.chkArcadeOnly);
            this.pnlFiltri.Controls.Add(this.panel4);
            this.pnlFiltri.Controls.Add(this.label1);
            this.pnlFiltri.Controls.Add(this.txtGameFilter);
            this.pnlFiltri.Controls.Add(this.cboVersioneMame);
            this.pnlFiltri.Controls.Add(this.label17);
            this.pnlFiltri.Controls.Add(this.panel1);
            this.pnlFiltri.Controls.Add(this.panel3);
            this.pnlFiltri.Controls.Add(this.panel2);
            this.pnlFiltri.Controls.Add(this.label12);
            this.pnlFiltri.Controls.Add(this.label13);
            this.pnlFiltri.Controls.Add(this.label14);
            resources.ApplyResources(this.pnlFiltri, "pnlFiltri");
            this.pnlFiltri.Name = "pnlFiltri";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            this.label22.UseMnemonic = false;
            // 
            // txtDriverFilter
            // 
            this.txtDriverFilter.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtDriverFilter, "txtDriverFilter");
            this.txtDriverFilter.Name = "txtDriverFilter";
            this.toolTip.SetToolTip(this.txtDriverFilter, resources.GetString("txtDriverFilter.ToolTip"));
            this.txtDriverFilter.TextChanged += new System.EventHandler(this.txtDriverFilter_TextChanged);
            // 
            // chkLocalGamesOnly
            // 
            resources.ApplyResources(this.chkLocalGamesOnly, "chkLocalGamesOnly");
            this.chkLocalGamesOnly.Name = "chkLocalGamesOnly";
            this.toolTip.SetToolTip(this.chkLocalGamesOnly, resources.GetString("chkLocalGamesOnly.ToolTip"));
            this.chkLocalGamesOnly.UseVisualStyleBackColor = true;
            // 
            // lblTotalPages
            // 
            resources.ApplyResources(this.lblTotalPages, "lblTotalPages");
            this.lblTotalPages.Name = "lblTotalPages";
            this.lblTotalPages.UseMnemonic = false;
            // 
            // lblTotals
            // 
            resources.ApplyResources(this.lblTotals, "lblTotals");
            this.lblTotals.Name = "lblTotals";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            this.label27.UseMnemonic = false;
            // 
            // cmdLastPage
            // 
            this.cmdLastPage.Image = global::IxviVan.Properties.Resources.input_lastpage;
            resources.ApplyResources(this.cmdLastPage, "cmdLastPage");
            this.cmdLastPage.Name = "cmdLastPage";
            this.toolTip.SetToolTip(this.cmdLastPage, resources.GetString("cmdLastPage.ToolTip"));
            this.cmdLastPage.UseVisualStyleBackColor = true;
            this.cmdLastPage.Click += new System.EventHandler(this.cmdLastPage_Click);
            // 
            // cmdPrevPage
            // 
            this.cmdPrevPage.Image = global::IxviVan.Properties.Resources.input_prevpage;
            resources.ApplyResources(this.cmdPrevPage, "cmdPrevPage");
            this.cmdPrevPage.Name = "cmdPrevPage";
            this.toolTip.SetToolTip(this.cmdPrevPage, resources.GetString("cmdPrevPage.ToolTip"));
            this.cmdPrevPage.UseVisualStyleBackColor = true;
            this.cmdPrevPage.Click += new System.EventHandler(this.cmdPrevPage_Click);
            // 
            // cmdFirstPage
            // 
            this.cmdFirstPage.Image = global::IxviVan.Properties.Resources.input_firstpage;
            resources.ApplyResources(this.cmdFirstPage, "cmdFirstPage");
            this.cmdFirstPage.Name = "cmdFirstPage";
            this.toolTip.SetToolTip(this.cmdFirstPage, resources.GetString("cmdFirstPage.ToolTip"));
            this.cmdFirstPage.UseVisualStyleBackColor = true;
            this.cmdFirstPage.Click += new System.EventHandler(this.cmdFirstPage_Click);
            // 
            // txtPageNumber
            // 
            this.txtPageNumber.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtPageNumber, "txtPageNumber");
            this.txtPageNumber.Name = "txtPageNumber";
            this.txtPageNumber.Leave += new System.EventHandler(this.txtPageNumber_Leave);
            // 
            // cmdNextPage
            // 
            this.cmdNextPage.Image = global::IxviVan.Properties.Resources.input_nextpage;
            resources.ApplyResources(this.cmdNextPage, "cmdNextPage");
            this.cmdNextPage.Name = "cmdNextPage";
            this.toolTip.SetToolTip(this.cmdNextPage, resources.GetString("cmdNextPage.ToolTip"));
            this.cmdNextPage.UseVisualStyleBackColor = true;
            this.cmdNextPage.Click += new System.EventHandler(this.cmdNextPage_Click);
            // 
            // chkSearchRom
            // 
            resources.ApplyResources(this.chkSearchRom, "chkSearchRom");
            this.chkSearchRom.Checked = true;
            this.chkSearchRom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSearchRom.Name = "chkSearchRom";
            this.toolTip.SetToolTip(this.chkSearchRom, resources.GetString("chkSearchRom.ToolTip"));
            this.chkSearchRom.UseVisualStyleBackColor = true;
            this.chkSearchRom.CheckedChanged += new System.EventHandler(this.chkSearchRom_CheckedChanged);
            // 
            // chkArcadeOnly
            // 
            resources.ApplyResources(this.chkArcadeOnly, "chkArcadeOnly");
            this.chkArcadeOnly.Name = "chkArcadeOnly";
            this.toolTip.SetToolTip(this.chkArcadeOnly, resources.GetString("chkArcadeOnly.ToolTip"));
            this.chkArcadeOnly.UseVisualStyleBackColor = true;
            this.chkArcadeOnly.CheckedChanged += new System.EventHandler(this.chkArcadeOnly_CheckedChanged);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel4.Controls.Add(this.optGiocoBacheca);
            this.panel4.Controls.Add(this.dtpToday);
            this.panel4.Controls.Add(this.cboUserName);
            this.panel4.Controls.Add(this.optGiocoShortplayMS);
            this.panel4.Controls.Add(this.optGiocoShortplay);
            this.panel4.Controls.Add(this.optGiocoFreeplay);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // optGiocoBacheca
            // 
            resources.ApplyResources(this.optGiocoBacheca, "optGiocoBacheca");
            this.optGiocoBacheca.AutoCheck = false;
            this.optGiocoBacheca.Name = "optGiocoBacheca";
            this.optGiocoBacheca.Tag = "bacheca";
            this.toolTip.SetToolTip(this.optGiocoBacheca, resources.GetString("optGiocoBacheca.ToolTip"));
            this.optGiocoBacheca.UseVisualStyleBackColor = true;
            this.optGiocoBacheca.Click += new System.EventHandler(this.optGiocoBacheca_Click);
            // 
            // dtpToday
            // 
            resources.ApplyResources(this.dtpToday, "dtpToday");
            this.dtpToday.CalendarMonthBackground = System.Drawing.Color.LemonChiffon;
            this.dtpToday.CalendarTitleBackColor = System.Drawing.Color.LemonChiffon;
            this.dtpToday.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpToday.Name = "dtpToday";
            // 
            // cboUserName
            // 
            this.cboUserName.BackColor = System.Drawing.Color.Khaki;
            this.cboUserName.FormattingEnabled = true;
            resources.ApplyResources(this.cboUserName, "cboUserName");
            this.cboUserName.Name = "cboUserName";
            this.cboUserName.TabStop = false;
            this.cboUserName.SelectedIndexChanged += new System.EventHandler(this.cboUserName_SelectedIndexChanged);
            // 
            // optGiocoShortplayMS
            // 
            resources.ApplyResources(this.optGiocoShortplayMS, "optGiocoShortplayMS");
            this.optGiocoShortplayMS.AutoCheck = false;
            this.optGiocoShortplayMS.Name = "optGiocoShortplayMS";
            this.optGiocoShortplayMS.Tag = "shortplay_ms";
            this.toolTip.SetToolTip(this.optGiocoShortplayMS, resources.GetString("optGiocoShortplayMS.ToolTip"));
            this.optGiocoShortplayMS.UseVisualStyleBackColor = true;
            this.optGiocoShortplayMS.Click += new System.EventHandler(this.optGiocoShortplayMS_Click);
            // 
            // optGiocoShortplay
            // 
            resources.ApplyResources(this.optGiocoShortplay, "optGiocoShortplay");
            this.optGiocoShortplay.AutoCheck = false;
            this.optGiocoShortplay.Checked = true;
            this.optGiocoShortplay.Name = "optGiocoShortplay";
            this.optGiocoShortplay.Tag = "shortplay";
            this.toolTip.SetToolTip(this.optGiocoShortplay, resources.GetString("optGiocoShortplay.ToolTip"));
            this.optGiocoShortplay.UseVisualStyleBackColor = true;
            this.optGiocoShortplay.Click += new System.EventHandler(this.optGiocoShortplay_Click);
            // 
            // optGiocoFreeplay
            // 
            resources.ApplyResources(this.optGiocoFreeplay, "optGiocoFreeplay");
            this.optGiocoFreeplay.AutoCheck = false;
            this.optGiocoFreeplay.Name = "optGiocoFreeplay";
            this.optGiocoFreeplay.Tag = "freeplay";
            this.toolTip.SetToolTip(this.optGiocoFreeplay, resources.GetString("optGiocoFreeplay.ToolTip"));
            this.optGiocoFreeplay.UseVisualStyleBackColor = true;
            this.optGiocoFreeplay.Click += new System.EventHandler(this.optGiocoFreeplay_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.UseMnemonic = false;
            // 
            // txtGameFilter
            // 
            this.txtGameFilter.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtGameFilter, "txtGameFilter");
            this.txtGameFilter.Name = "txtGameFilter";
            this.toolTip.SetToolTip(this.txtGameFilter, resources.GetString("txtGameFilter.ToolTip"));
            this.txtGameFilter.TextChanged += new System.EventHandler(this.txtGameFilter_TextChanged);
            // 
            // cboVersioneMame
            // 
            this.cboVersioneMame.BackColor = System.Drawing.Color.LemonChiffon;
            this.cboVersioneMame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVersioneMame.DropDownWidth = 300;
            this.cboVersioneMame.FormattingEnabled = true;
            resources.ApplyResources(this.cboVersioneMame, "cboVersioneMame");
            this.cboVersioneMame.Name = "cboVersioneMame";
            this.cboVersioneMame.SelectedIndexChanged += new System.EventHandler(this.cboVersioneMame_SelectedIndexChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.label17.UseMnemonic = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.optTipoTutti);
            this.panel1.Controls.Add(this.optTipoParent);
            this.panel1.Controls.Add(this.optTipoClone);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // optTipoTutti
            // 
            this.optTipoTutti.AutoCheck = false;
            this.optTipoTutti.Checked = true;
            resources.ApplyResources(this.optTipoTutti, "optTipoTutti");
            this.optTipoTutti.Name = "optTipoTutti";
            this.optTipoTutti.TabStop = true;
            this.optTipoTutti.Tag = "all";
            this.toolTip.SetToolTip(this.optTipoTutti, resources.GetString("optTipoTutti.ToolTip"));
            this.optTipoTutti.UseVisualStyleBackColor = true;
            this.optTipoTutti.Click += new System.EventHandler(this.optTipoTutti_Click);
            // 
            // optTipoParent
            // 
            this.optTipoParent.AutoCheck = false;
            resources.ApplyResources(this.optTipoParent, "optTipoParent");
            this.optTipoParent.Name = "optTipoParent";
            this.optTipoParent.Tag = "parent";
            this.toolTip.SetToolTip(this.optTipoParent, resources.GetString("optTipoParent.ToolTip"));
            this.optTipoParent.UseVisualStyleBackColor = true;
            this.optTipoParent.Click += new System.EventHandler(this.optTipoParent_Click);
            // 
            // optTipoClone
            // 
            this.optTipoClone.AutoCheck = false;
            resources.ApplyResources(this.optTipoClone, "optTipoClone");
            this.optTipoClone.Name = "optTipoClone";
            this.optTipoClone.Tag = "clone";
            this.toolTip.SetToolTip(this.optTipoClone, resources.GetString("optTipoClone.ToolTip"));
            this.optTipoClone.UseVisualStyleBackColor = true;
            this.optTipoClone.Click += new System.EventHandler(this.optTipoClone_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.optStatoConNote);
            this.panel3.Controls.Add(this.optStatoDaConvertire);
            this.panel3.Controls.Add(this.optStatoErrore);
            this.panel3.Controls.Add(this.optStatoFatti);
            this.panel3.Controls.Add(this.optStatoTutti);
            this.panel3.Controls.Add(this.optStatoPrenotati);
            this.panel3.Controls.Add(this.optStatoLiberi);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // optStatoConNote
            // 
            this.optStatoConNote.AutoCheck = false;
            resources.ApplyResources(this.optStatoConNote, "optStatoConNote");
            this.optStatoConNote.Name = "optStatoConNote";
            this.optStatoConNote.Tag = "note";
            this.toolTip.SetToolTip(this.optStatoConNote, resources.GetString("optStatoConNote.ToolTip"));
            this.optStatoConNote.UseVisualStyleBackColor = true;
            this.optStatoConNote.Click += new System.EventHandler(this.optStatoConNote_Click);
            // 
            // optStatoDaConvertire
            // 
            this.optStatoDaConvertire.AutoCheck = false;
            resources.ApplyResources(this.optStatoDaConvertire, "optStatoDaConvertire");
            this.optStatoDaConvertire.Name = "optStatoDaConvertire";
            this.optStatoDaConvertire.Tag = "da_convertire";
            this.toolTip.SetToolTip(this.optStatoDaConvertire, resources.GetString("optStatoDaConvertire.ToolTip"));
            this.optStatoDaConvertire.UseVisualStyleBackColor = true;
            this.optStatoDaConvertire.Click += new System.EventHandler(this.optStatoDaConvertire_Click);
            // 
            // optStatoErrore
            // 
            this.optStatoErrore.AutoCheck = false;
            resources.ApplyResources(this.optStatoErrore, "optStatoErrore");
            this.optStatoErrore.Name = "optStatoErrore";
            this.optStatoErrore.Tag = "errore";
            this.toolTip.SetToolTip(this.optStatoErrore, resources.GetString("optStatoErrore.ToolTip"));
            this.optStatoErrore.UseVisualStyleBackColor = true;
            this.optStatoErrore.Click += new System.EventHandler(this.optStatoErrore_Click);
            // 
            // optStatoFatti
            // 
            this.optStatoFatti.AutoCheck = false;
            resources.ApplyResources(this.optStatoFatti, "optStatoFatti");
            this.optStatoFatti.Name = "optStatoFatti";
            this.optStatoFatti.Tag = "ok";
            this.toolTip.SetToolTip(this.optStatoFatti, resources.GetString("optStatoFatti.ToolTip"));
            this.optStatoFatti.UseVisualStyleBackColor = true;
            this.optStatoFatti.Click += new System.EventHandler(this.optStatoFatti_Click);
            // 
            // optStatoTutti
            // 
            this.optStatoTutti.AutoCheck = false;
            this.optStatoTutti.Checked = true;
            resources.ApplyResources(this.optStatoTutti, "optStatoTutti");
            this.optStatoTutti.Name = "optStatoTutti";
            this.optStatoTutti.TabStop = true;
            this.optStatoTutti.Tag = "all";
            this.toolTip.SetToolTip(this.optStatoTutti, resources.GetString("optStatoTutti.ToolTip"));
            this.optStatoTutti.UseVisualStyleBackColor = true;
            this.optStatoTutti.Click += new System.EventHandler(this.optStatoTutti_Click);
            // 
            // optStatoPrenotati
            // 
            this.optStatoPrenotati.AutoCheck = false;
            resources.ApplyResources(this.optStatoPrenotati, "optStatoPrenotati");
            this.optStatoPrenotati.Name = "optStatoPrenotati";
            this.optStatoPrenotati.Tag = "prenotato";
            this.toolTip.SetToolTip(this.optStatoPrenotati, resources.GetString("optStatoPrenotati.ToolTip"));
            this.optStatoPrenotati.UseVisualStyleBackColor = true;
            this.optStatoPrenotati.Click += new System.EventHandler(this.optStatoPrenotati_Click);
            // 
            // optStatoLiberi
            // 
            this.optStatoLiberi.AutoCheck = false;
            resources.ApplyResources(this.optStatoLiberi, "optStatoLiberi");
            this.optStatoLiberi.Name = "optStatoLiberi";
            this.optStatoLiberi.Tag = "libero";
            this.toolTip.SetToolTip(this.optStatoLiberi, resources.GetString("optStatoLiberi.ToolTip"));
            this.optStatoLiberi.UseVisualStyleBackColor = true;
            this.optStatoLiberi.Click += new System.EventHandler(this.optStatoLiberi_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.optStep5);
            this.panel2.Controls.Add(this.optStep4);
            this.panel2.Controls.Add(this.optStepAll);
            this.panel2.Controls.Add(this.optStep1);
            this.panel2.Controls.Add(this.optStep2);
            this.panel2.Controls.Add(this.optStep3);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // optStep5
            // 
            this.optStep5.AutoCheck = false;
            resources.ApplyResources(this.optStep5, "optStep5");
            this.optStep5.Name = "optStep5";
            this.optStep5.Tag = "5";
            this.toolTip.SetToolTip(this.optStep5, resources.GetString("optStep5.ToolTip"));
            this.optStep5.UseVisualStyleBackColor = true;
            this.optStep5.Click += new System.EventHandler(this.optStep5_Click);
            // 
            // optStep4
            // 
            this.optStep4.AutoCheck = false;
            resources.ApplyResources(this.optStep4, "optStep4");
            this.optStep4.Name = "optStep4";
            this.optStep4.Tag = "4";
            this.toolTip.SetToolTip(this.optStep4, resources.GetString("optStep4.ToolTip"));
            this.optStep4.UseVisualStyleBackColor = true;
            this.optStep4.Click += new System.EventHandler(this.optStep4_Click);
            // 
            // optStepAll
            // 
            this.optStepAll.AutoCheck = false;
            this.optStepAll.Checked = true;
            resources.ApplyResources(this.optStepAll, "optStepAll");
            this.optStepAll.Name = "optStepAll";
            this.optStepAll.TabStop = true;
            this.optStepAll.Tag = "all";
            this.toolTip.SetToolTip(this.optStepAll, resources.GetString("optStepAll.ToolTip"));
            this.optStepAll.UseVisualStyleBackColor = true;
            this.optStepAll.Click += new System.EventHandler(this.optStepAll_Click);
            // 
            // optStep1
            // 
            this.optStep1.AutoCheck = false;
            resources.ApplyResources(this.optStep1, "optStep1");
            this.optStep1.Name = "optStep1";
            this.optStep1.TabStop = true;
            this.optStep1.Tag = "1";
            this.toolTip.SetToolTip(this.optStep1, resources.GetString("optStep1.ToolTip"));
            this.optStep1.UseVisualStyleBackColor = true;
            this.optStep1.Click += new System.EventHandler(this.optStep1_Click);
            // 
            // optStep2
            // 
            this.optStep2.AutoCheck = false;
            resources.ApplyResources(this.optStep2, "optStep2");
            this.optStep2.Name = "optStep2";
            this.optStep2.Tag = "2";
            this.toolTip.SetToolTip(this.optStep2, resources.GetString("optStep2.ToolTip"));
            this.optStep2.UseVisualStyleBackColor = true;
            this.optStep2.Click += new System.EventHandler(this.optStep2_Click);
            // 
            // optStep3
            // 
            this.optStep3.AutoCheck = false;
            resources.ApplyResources(this.optStep3, "optStep3");
            this.optStep3.Name = "optStep3";
            this.optStep3.Tag = "3";
            this.toolTip.SetToolTip(this.optStep3, resources.GetString("optStep3.ToolTip"));
            this.optStep3.UseVisualStyleBackColor = true;
            this.optStep3.Click += new System.EventHandler(this.optStep3_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.label12.UseMnemonic = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.label13.UseMnemonic = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.label14.UseMnemonic = false;
            // 
            // lblNotaGioco
            // 
            this.lblNotaGioco.ForeColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.lblNotaGioco, "lblNotaGioco");
            this.lblNotaGioco.Name = "lblNotaGioco";
            this.lblNotaGioco.UseMnemonic = false;
            // 
            // picLoadingStatic
            // 
            this.picLoadingStatic.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picLoadingStatic, "picLoadingStatic");
            this.picLoadingStatic.Name = "picLoadingStatic";
            this.picLoadingStatic.TabStop = false;
            // 
            // picTitle
            // 
            this.picTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.picTitle, "picTitle");
            this.picTitle.Name = "picTitle";
            this.picTitle.TabStop = false;
            this.toolTip.SetToolTip(this.picTitle, resources.GetString("picTitle.ToolTip"));
            this.picTitle.Click += new System.EventHandler(this.picTitle_Click);
            // 
            // cmdStatoErrore
            // 
            resources.ApplyResources(this.cmdStatoErrore, "cmdStatoErrore");
            this.cmdStatoErrore.ForeColor = System.Drawing.Color.Red;
            this.cmdStatoErrore.Name = "cmdStatoErrore";
            this.cmdStatoErrore.UseVisualStyleBackColor = true;
            this.cmdStatoErrore.Click += new System.EventHandler(this.cmdStatoErrore_Click);
            // 
            // cmdStatoNota
            // 
            resources.ApplyResources(this.cmdStatoNota, "cmdStatoNota");
            this.cmdStatoNota.Name = "cmdStatoNota";
            this.cmdStatoNota.UseVisualStyleBackColor = true;
            this.cmdStatoNota.Click += new System.EventHandler(this.cmdStatoNota_Click);
            // 
            // cmdStatoLibero
            // 
            resources.ApplyResources(this.cmdStatoLibero, "cmdStatoLibero");
            this.cmdStatoLibero.Name = "cmdStatoLibero";
            this.cmdStatoLibero.UseVisualStyleBackColor = true;
            this.cmdStatoLibero.Click += new System.EventHandler(this.cmdStatoLibero_Click);
            // 
            // cmdStatoPrenota
            // 
            resources.ApplyResources(this.cmdStatoPrenota, "cmdStatoPrenota");
            this.cmdStatoPrenota.Name = "cmdStatoPrenota";
            this.cmdStatoPrenota.UseVisualStyleBackColor = true;
            this.cmdStatoPrenota.Click += new System.EventHandler(this.cmdStatoPrenota_Click);
            // 
            // picIngame
            // 
            this.picIngame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.picIngame, "picIngame");
            this.picIngame.Name = "picIngame";
            this.picIngame.TabStop = false;
            this.toolTip.SetToolTip(this.picIngame, resources.GetString("picIngame.ToolTip"));
            this.picIngame.Click += new System.EventHandler(this.picIngame_Click);
            // 
            // cmdProvaGioco
            // 
            this.cmdProvaGioco.Image = global::IxviVan.Properties.Resources.link_sito_mame;
            resources.ApplyResources(this.cmdProvaGioco, "cmdProvaGioco");
            this.cmdProvaGioco.Name = "cmdProvaGioco";
            this.cmdProvaGioco.UseVisualStyleBackColor = true;
            this.cmdProvaGioco.Click += new System.EventHandler(this.cmdProvaGioco_Click);
            // 
            // lvwGames
            // 
            resources.ApplyResources(this.lvwGames, "lvwGames");
            this.lvwGames.MultiSelect = false;
            this.lvwGames.Name = "lvwGames";
            this.lvwGames.SmallImageList = this.imgGames;
            this.lvwGames.UseCompatibleStateImageBehavior = false;
            this.lvwGames.View = System.Windows.Forms.View.Details;
            this.lvwGames.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwGames_ColumnClick);
            this.lvwGames.SelectedIndexChanged += new System.EventHandler(this.lvwGames_SelectedIndexChanged);
            // 
            // imgGames
            // 
            this.imgGames.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgGames.ImageStream")));
            this.imgGames.TransparentColor = System.Drawing.Color.Transparent;
            this.imgGames.Images.SetKeyName(0, "access_denied");
            this.imgGames.Images.SetKeyName(1, "game_recorded");
            // 
            // lblGameName
            // 
            resources.ApplyResources(this.lblGameName, "lblGameName");
            this.lblGameName.Name = "lblGameName";
            this.lblGameName.UseMnemonic = false;
            // 
            // cmdRegistraPartita
            // 
            this.cmdRegistraPartita.Image = global::IxviVan.Properties.Resources.favicon;
            resources.ApplyResources(this.cmdRegistraPartita, "cmdRegistraPartita");
            this.cmdRegistraPartita.Name = "cmdRegistraPartita";
            this.cmdRegistraPartita.UseVisualStyleBackColor = true;
            this.cmdRegistraPartita.Click += new System.EventHandler(this.cmdRegistraPartita_Click);
            // 
            // cmdStatoFinito
            // 
            resources.ApplyResources(this.cmdStatoFinito, "cmdStatoFinito");
            this.cmdStatoFinito.ForeColor = System.Drawing.Color.Green;
            this.cmdStatoFinito.Name = "cmdStatoFinito";
            this.cmdStatoFinito.UseVisualStyleBackColor = true;
            this.cmdStatoFinito.Click += new System.EventHandler(this.cmdStatoFinito_Click);
            // 
            // lnkVideoDownload
            // 
            this.lnkVideoDownload.Image = global::IxviVan.Properties.Resources.download3;
            resources.ApplyResources(this.lnkVideoDownload, "lnkVideoDownload");
            this.lnkVideoDownload.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkVideoDownload.Name = "lnkVideoDownload";
            this.lnkVideoDownload.TabStop = true;
            this.lnkVideoDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVideoDownload_LinkClicked);
            // 
            // lnkVideoPlay
            // 
            this.lnkVideoPlay.Image = global::IxviVan.Properties.Resources.link_sito_youtube;
            resources.ApplyResources(this.lnkVideoPlay, "lnkVideoPlay");
            this.lnkVideoPlay.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkVideoPlay.Name = "lnkVideoPlay";
            this.lnkVideoPlay.TabStop = true;
            this.lnkVideoPlay.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVideoPlay_LinkClicked);
            // 
            // lnkScheda
            // 
            this.lnkScheda.Image = global::IxviVan.Properties.Resources.link_external;
            resources.ApplyResources(this.lnkScheda, "lnkScheda");
            this.lnkScheda.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkScheda.Name = "lnkScheda";
            this.lnkScheda.TabStop = true;
            this.lnkScheda.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkScheda_LinkClicked);
            // 
            // tabCodaLavori
            // 
            this.tabCodaLavori.Controls.Add(this.lblLogConversione);
            this.tabCodaLavori.Controls.Add(this.cmdAggiungiPartita);
            this.tabCodaLavori.Controls.Add(this.label10);
            this.tabCodaLavori.Controls.Add(this.cmdCaricaTuttoStop);
            this.tabCodaLavori.Controls.Add(this.lblCaricaTutto);
            this.tabCodaLavori.Controls.Add(this.chkInviaFreeplay);
            this.tabCodaLavori.Controls.Add(this.cmdEliminaTutto);
            this.tabCodaLavori.Controls.Add(this.label2);
            this.tabCodaLavori.Controls.Add(this.cmdCaricaTutto);
            this.tabCodaLavori.Controls.Add(this.lvwCoda);
            this.tabCodaLavori.Controls.Add(this.cmdCaricaCoda);
            this.tabCodaLavori.Controls.Add(this.cmdConvertiMP4);
            this.tabCodaLavori.Controls.Add(this.cmdModificaTempi);
            this.tabCodaLavori.Controls.Add(this.cmdConvertiAVI);
            this.tabCodaLavori.Controls.Add(this.cmdElimina);
            this.tabCodaLavori.Controls.Add(this.cmdCarica);
            resources.ApplyResources(this.tabCodaLavori, "tabCodaLavori");
            this.tabCodaLavori.Name = "tabCodaLavori";
            this.tabCodaLavori.UseVisualStyleBackColor = true;
            // 
            // lblLogConversione
            // 
            resources.ApplyResources(this.lblLogConversione, "lblLogConversione");
            this.lblLogConversione.Name = "lblLogConversione";
            this.lblLogConversione.UseMnemonic = false;
            // 
            // cmdAggiungiPartita
            // 
            this.cmdAggiungiPartita.Image = global::IxviVan.Properties.Resources.button_new;
            resources.ApplyResources(this.cmdAggiungiPartita, "cmdAggiungiPartita");
            this.cmdAggiungiPartita.Name = "cmdAggiungiPartita";
            this.cmdAggiungiPartita.UseVisualStyleBackColor = true;
            this.cmdAggiungiPartita.Click += new System.EventHandler(this.cmdAggiungiPartita_Click);
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.DarkRed;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.UseMnemonic = false;
            // 
            // cmdCaricaTuttoStop
            // 
            this.cmdCaricaTuttoStop.Image = global::IxviVan.Properties.Resources.denied;
            resources.ApplyResources(this.cmdCaricaTuttoStop, "cmdCaricaTuttoStop");
            this.cmdCaricaTuttoStop.Name = "cmdCaricaTuttoStop";
            this.cmdCaricaTuttoStop.UseVisualStyleBackColor = true;
            this.cmdCaricaTuttoStop.Click += new System.EventHandler(this.cmdCaricaTuttoStop_Click);
            // 
            // lblCaricaTutto
            // 
            resources.ApplyResources(this.lblCaricaTutto, "lblCaricaTutto");
            this.lblCaricaTutto.Name = "lblCaricaTutto";
            // 
            // chkInviaFreeplay
            // 
            resources.ApplyResources(this.chkInviaFreeplay, "chkInviaFreeplay");
            this.chkInviaFreeplay.Name = "chkInviaFreeplay";
            this.chkInviaFreeplay.UseVisualStyleBackColor = true;
            // 
            // cmdEliminaTutto
            // 
            this.cmdEliminaTutto.Image = global::IxviVan.Properties.Resources.button_delete;
            resources.ApplyResources(this.cmdEliminaTutto, "cmdEliminaTutto");
            this.cmdEliminaTutto.Name = "cmdEliminaTutto";
            this.cmdEliminaTutto.UseVisualStyleBackColor = true;
            this.cmdEliminaTutto.Click += new System.EventHandler(this.cmdEliminaTutto_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.UseMnemonic = false;
            // 
            // cmdCaricaTutto
            // 
            resources.ApplyResources(this.cmdCaricaTutto, "cmdCaricaTutto");
            this.cmdCaricaTutto.Name = "cmdCaricaTutto";
            this.cmdCaricaTutto.UseVisualStyleBackColor = true;
            this.cmdCaricaTutto.Click += new System.EventHandler(this.cmdCaricaTutto_Click);
            // 
            // lvwCoda
            // 
            resources.ApplyResources(this.lvwCoda, "lvwCoda");
            this.lvwCoda.MultiSelect = false;
            this.lvwCoda.Name = "lvwCoda";
            this.lvwCoda.UseCompatibleStateImageBehavior = false;
            this.lvwCoda.View = System.Windows.Forms.View.Details;
            this.lvwCoda.SelectedIndexChanged += new System.EventHandler(this.lvwCoda_SelectedIndexChanged);
            // 
            // cmdCaricaCoda
            // 
            this.cmdCaricaCoda.Image = global::IxviVan.Properties.Resources.button_refresh;
            resources.ApplyResources(this.cmdCaricaCoda, "cmdCaricaCoda");
            this.cmdCaricaCoda.Name = "cmdCaricaCoda";
            this.cmdCaricaCoda.UseVisualStyleBackColor = false;
            this.cmdCaricaCoda.Click += new System.EventHandler(this.cmdCaricaCoda_Click);
            // 
            // cmdConvertiMP4
            // 
            this.cmdConvertiMP4.Image = global::IxviVan.Properties.Resources.link_sito_youtube;
            resources.ApplyResources(this.cmdConvertiMP4, "cmdConvertiMP4");
            this.cmdConvertiMP4.Name = "cmdConvertiMP4";
            this.cmdConvertiMP4.UseVisualStyleBackColor = true;
            this.cmdConvertiMP4.Click += new System.EventHandler(this.cmdConvertiMP4_Click);
            // 
            // cmdModificaTempi
            // 
            this.cmdModificaTempi.Image = global::IxviVan.Properties.Resources.button_edit;
            resources.ApplyResources(this.cmdModificaTempi, "cmdModificaTempi");
            this.cmdModificaTempi.Name = "cmdModificaTempi";
            this.cmdModificaTempi.UseVisualStyleBackColor = true;
            this.cmdModificaTempi.Click += new System.EventHandler(this.cmdModificaTempi_Click);
            // 
            // cmdConvertiAVI
            // 
            this.cmdConvertiAVI.Image = global::IxviVan.Properties.Resources.file_avi;
            resources.ApplyResources(this.cmdConvertiAVI, "cmdConvertiAVI");
            this.cmdConvertiAVI.Name = "cmdConvertiAVI";
            this.cmdConvertiAVI.UseVisualStyleBackColor = true;
            this.cmdConvertiAVI.Click += new System.EventHandler(this.cmdConvertiAVI_Click);
            // 
            // cmdElimina
            // 
            this.cmdElimina.Image = global::IxviVan.Properties.Resources.button_delete;
            resources.ApplyResources(this.cmdElimina, "cmdElimina");
            this.cmdElimina.Name = "cmdElimina";
            this.cmdElimina.UseVisualStyleBackColor = true;
            this.cmdElimina.Click += new System.EventHandler(this.cmdElimina_Click);
            // 
            // cmdCarica
            // 
            this.cmdCarica.Image = global::IxviVan.Properties.Resources.button_sendmail;
            resources.ApplyResources(this.cmdCarica, "cmdCarica");
            this.cmdCarica.Name = "cmdCarica";
            this.cmdCarica.UseVisualStyleBackColor = true;
            this.cmdCarica.Click += new System.EventHandler(this.cmdCarica_Click);
            // 
            // cmdVideoQuit
            // 
            this.cmdVideoQuit.BackColor = System.Drawing.Color.White;
            this.cmdVideoQuit.Image = global::IxviVan.Properties.Resources.button_quit;
            resources.ApplyResources(this.cmdVideoQuit, "cmdVideoQuit");
            this.cmdVideoQuit.Name = "cmdVideoQuit";
            this.toolTip.SetToolTip(this.cmdVideoQuit, resources.GetString("cmdVideoQuit.ToolTip"));
            this.cmdVideoQuit.UseVisualStyleBackColor = false;
            this.cmdVideoQuit.Click += new System.EventHandler(this.cmdVideoQuit_Click);
            // 
            // webVideo
            // 
            resources.ApplyResources(this.webVideo, "webVideo");
            this.webVideo.Name = "webVideo";
            // 
            // picAnteprimaLarge
            // 
            this.picAnteprimaLarge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAnteprimaLarge.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.picAnteprimaLarge, "picAnteprimaLarge");
            this.picAnteprimaLarge.Name = "picAnteprimaLarge";
            this.picAnteprimaLarge.TabStop = false;
            this.picAnteprimaLarge.Click += new System.EventHandler(this.picAnteprimaLarge_Click);
            // 
            // pnlFinestra
            // 
            resources.ApplyResources(this.pnlFinestra, "pnlFinestra");
            this.pnlFinestra.BackColor = System.Drawing.Color.Transparent;
            this.pnlFinestra.Controls.Add(this.tabVideosnaps);
            this.pnlFinestra.Name = "pnlFinestra";
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 500;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // mnuVideoDownload
            // 
            this.mnuVideoDownload.Name = "mnuVideoDownload";
            resources.ApplyResources(this.mnuVideoDownload, "mnuVideoDownload");
            // 
            // mnuGoogleDrive
            // 
            this.mnuGoogleDrive.Name = "mnuVideoDownload";
            resources.ApplyResources(this.mnuGoogleDrive, "mnuGoogleDrive");
            // 
            // txtEseguibileMame
            // 
            this.txtEseguibileMame.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtEseguibileMame, "txtEseguibileMame");
            this.txtEseguibileMame.Name = "txtEseguibileMame";
            // 
            // txtPathRoms3
            // 
            this.txtPathRoms3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtPathRoms3, "txtPathRoms3");
            this.txtPathRoms3.Name = "txtPathRoms3";
            // 
            // txtPathRoms2
            // 
            this.txtPathRoms2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtPathRoms2, "txtPathRoms2");
            this.txtPathRoms2.Name = "txtPathRoms2";
            // 
            // txtPathRoms1
            // 
            this.txtPathRoms1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtPathRoms1, "txtPathRoms1");
            this.txtPathRoms1.Name = "txtPathRoms1";
            // 
            // frmMameVideoSnaps
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(235)))), ((int)(((byte)(231)))));
            this.BackgroundImage = global::IxviVan.Properties.Resources.gradient_brown;
            this.Controls.Add(this.cmdVideoQuit);
            this.Controls.Add(this.webVideo);
            this.Controls.Add(this.picAnteprimaLarge);
            this.Controls.Add(this.pnlFinestra);
            this.Controls.Add(this.lblTitolo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmMameVideoSnaps";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMameVideoSnaps_FormClosing);
            this.Load += new System.EventHandler(this.frmMameVideoSnaps_Load);
            this.tabVideosnaps.ResumeLayout(false);
            this.tabOpzioni.ResumeLayout(false);
            this.tabOpzioni.PerformLayout();
            this.tabSelezioneGioco.ResumeLayout(false);
            this.tabSelezioneGioco.PerformLayout();
            this.pnlFiltri.ResumeLayout(false);
            this.pnlFiltri.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingStatic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIngame)).EndInit();
            this.tabCodaLavori.ResumeLayout(false);
            this.tabCodaLavori.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAnteprimaLarge)).EndInit();
            this.pnlFinestra.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTitolo;
        private System.Windows.Forms.TabControl tabVideosnaps;
        private System.Windows.Forms.TabPage tabOpzioni;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.LinkLabel lnkXvid;
        private System.Windows.Forms.Label lblNota;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkEliminaTemp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtOpzioniMame;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TabPage tabSelezioneGioco;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlFiltri;
        private System.Windows.Forms.TextBox txtGameFilter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblNotaGioco;
        private System.Windows.Forms.PictureBox picLoadingStatic;
        private System.Windows.Forms.PictureBox picTitle;
        private System.Windows.Forms.Button cmdStatoErrore;
        private System.Windows.Forms.Button cmdStatoNota;
        private System.Windows.Forms.Button cmdStatoLibero;
        private System.Windows.Forms.Button cmdStatoPrenota;
        private System.Windows.Forms.PictureBox picIngame;
        private System.Windows.Forms.Button cmdProvaGioco;
        private System.Windows.Forms.ListView lvwGames;
        private System.Windows.Forms.Label lblGameName;
        private System.Windows.Forms.Button cmdRegistraPartita;
        private System.Windows.Forms.Button cmdStatoFinito;
        private System.Windows.Forms.ComboBox cboVersioneMame;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton optTipoTutti;
        private System.Windows.Forms.RadioButton optTipoParent;
        private System.Windows.Forms.RadioButton optTipoClone;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton optStatoConNote;
        private System.Windows.Forms.RadioButton optStatoDaConvertire;
        private System.Windows.Forms.RadioButton optStatoErrore;
        private System.Windows.Forms.RadioButton optStatoFatti;
        private System.Windows.Forms.RadioButton optStatoTutti;
        private System.Windows.Forms.RadioButton optStatoPrenotati;
        private System.Windows.Forms.RadioButton optStatoLiberi;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton optStep5;
        private System.Windows.Forms.RadioButton optStep4;
        private System.Windows.Forms.RadioButton optStepAll;
        private System.Windows.Forms.RadioButton optStep1;
        private System.Windows.Forms.RadioButton optStep2;
        private System.Windows.Forms.RadioButton optStep3;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkSearchRom;
        private System.Windows.Forms.RadioButton optGiocoBacheca;
        private System.Windows.Forms.DateTimePicker dtpToday;
        private System.Windows.Forms.ComboBox cboUserName;
        private System.Windows.Forms.RadioButton optGiocoShortplayMS;
        private System.Windows.Forms.RadioButton optGiocoShortplay;
        private System.Windows.Forms.RadioButton optGiocoFreeplay;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblTotals;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button cmdLastPage;
        private System.Windows.Forms.Button cmdPrevPage;
        private System.Windows.Forms.Button cmdFirstPage;
        private System.Windows.Forms.TextBox txtPageNumber;
        private System.Windows.Forms.Button cmdNextPage;
        private System.Windows.Forms.Label lblTotalPages;
        private System.Windows.Forms.CheckBox chkArcadeOnly;
        private System.Windows.Forms.TabPage tabCodaLavori;
        private System.Windows.Forms.ListView lvwCoda;
        private System.Windows.Forms.Button cmdCaricaCoda;
        private System.Windows.Forms.Button cmdConvertiMP4;
        private System.Windows.Forms.Button cmdModificaTempi;
        private System.Windows.Forms.Button cmdConvertiAVI;
        private System.Windows.Forms.Button cmdElimina;
        private System.Windows.Forms.Button cmdCarica;
        private System.Windows.Forms.Button cmdCaricaTutto;
        private System.Windows.Forms.LinkLabel lnkGoogleDrive;
        private System.Windows.Forms.Button cmdCaricaTuttoStop;
        private System.Windows.Forms.Label lblCaricaTutto;
        private System.Windows.Forms.CheckBox chkInviaFreeplay;
        private System.Windows.Forms.Button cmdAggiungiPartita;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button cmdEliminaTutto;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtOpzioniMameConv;
        private System.Windows.Forms.Button cmdVideoQuit;
        private System.Windows.Forms.WebBrowser webVideo;
        private System.Windows.Forms.LinkLabel lnkGoogleDriveWin64;
        private System.Windows.Forms.LinkLabel lnkGoogleDriveWin32;
        private System.Windows.Forms.LinkLabel lnkCommandLine;
        private System.Windows.Forms.LinkLabel lnkMameGuide;
        private ctlFileSelection txtEseguibileMame;
        private System.Windows.Forms.PictureBox picAnteprimaLarge;
        private ctlFolderSelection txtPathRoms1;
        private ctlFolderSelection txtPathRoms2;
        private ctlFolderSelection txtPathRoms3;
        private System.Windows.Forms.Panel pnlFinestra;
        private System.Windows.Forms.ImageList imgGames;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtDriverFilter;
        private System.Windows.Forms.CheckBox chkLocalGamesOnly;
        private System.Windows.Forms.Timer tmrRefresh;
        private System.Windows.Forms.Label lblLogConversione;
        private System.Windows.Forms.ContextMenuStrip mnuVideoDownload;
        private System.Windows.Forms.LinkLabel lnkVideoDownload;
        private System.Windows.Forms.LinkLabel lnkVideoPlay;
        private System.Windows.Forms.LinkLabel lnkScheda;
        private System.Windows.Forms.CheckBox chkPatchJoy1;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ContextMenuStrip mnuGoogleDrive;
    }
}
