namespace IxviVan
{
    partial class frmMamePulizia
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMamePulizia));
            this.pnlMedia = new System.Windows.Forms.Panel();
            this.picMedia = new System.Windows.Forms.PictureBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lnkMedia = new System.Windows.Forms.LinkLabel();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lnkNessuno = new System.Windows.Forms.LinkLabel();
            this.lnkTutti = new System.Windows.Forms.LinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.optUsaXml = new System.Windows.Forms.RadioButton();
            this.optUsaEseguibile = new System.Windows.Forms.RadioButton();
            this.optUsaVersione = new System.Windows.Forms.RadioButton();
            this.cboVersione = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblRimuovi = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cboRimuovi = new System.Windows.Forms.ComboBox();
            this.txtRimuoviSottocartellaUnica = new System.Windows.Forms.TextBox();
            this.txtRimuoviSottocartelleSeparate = new System.Windows.Forms.TextBox();
            this.lvwMedia = new System.Windows.Forms.ListView();
            this.pnlFiltri = new System.Windows.Forms.Panel();
            this.chkInpOnly = new System.Windows.Forms.CheckBox();
            this.txtRomFilter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdCaricaCoda = new System.Windows.Forms.Button();
            this.picLoadingStatic = new System.Windows.Forms.PictureBox();
            this.lvwGames = new System.Windows.Forms.ListView();
            this.lblGameName = new System.Windows.Forms.Label();
            this.lnkScheda = new System.Windows.Forms.LinkLabel();
            this.picAnteprimaLarge = new System.Windows.Forms.PictureBox();
            this.pnlFinestra = new System.Windows.Forms.Panel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.pnlCartelle = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cmdResetCartelle = new System.Windows.Forms.Button();
            this.cmdConfermaCartelle = new System.Windows.Forms.Button();
            this.cmdAnnullaCartelle = new System.Windows.Forms.Button();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdStep2 = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.pnlOpzioni = new System.Windows.Forms.Panel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblTitolo = new System.Windows.Forms.Label();
            this.cmdGoBack = new System.Windows.Forms.Button();
            this.imlIcone = new System.Windows.Forms.ImageList(this.components);
            this.ctlFolderSelection10 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection9 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection8 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection7 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection6 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection5 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection4 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection3 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection2 = new IxviVan.ctlFolderSelection();
            this.ctlFolderSelection1 = new IxviVan.ctlFolderSelection();
            this.txtRimuoviCartella = new IxviVan.ctlFolderSelection();
            this.txtBasePath = new IxviVan.ctlFolderSelection();
            this.txtEseguibile = new IxviVan.ctlFileSelection();
            this.txtXml = new IxviVan.ctlFileSelection();
            this.pnlMedia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMedia)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlFiltri.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingStatic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnteprimaLarge)).BeginInit();
            this.pnlFinestra.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            this.pnlCartelle.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.pnlOpzioni.SuspendLayout();
            this.pnlStep2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMedia
            // 
            resources.ApplyResources(this.pnlMedia, "pnlMedia");
            this.pnlMedia.Controls.Add(this.picMedia);
            this.pnlMedia.Controls.Add(this.label11);
            this.pnlMedia.Controls.Add(this.label10);
            this.pnlMedia.Controls.Add(this.lnkMedia);
            this.pnlMedia.Controls.Add(this.label13);
            this.pnlMedia.Controls.Add(this.label12);
            this.pnlMedia.Controls.Add(this.label9);
            this.pnlMedia.Name = "pnlMedia";
            // 
            // picMedia
            // 
            resources.ApplyResources(this.picMedia, "picMedia");
            this.picMedia.Name = "picMedia";
            this.picMedia.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.label11.UseMnemonic = false;
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lnkMedia
            // 
            resources.ApplyResources(this.lnkMedia, "lnkMedia");
            this.lnkMedia.Name = "lnkMedia";
            this.lnkMedia.TabStop = true;
            this.lnkMedia.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMedia_LinkClicked);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.label13.UseMnemonic = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.label12.UseMnemonic = false;
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lnkNessuno
            // 
            resources.ApplyResources(this.lnkNessuno, "lnkNessuno");
            this.lnkNessuno.Name = "lnkNessuno";
            this.lnkNessuno.TabStop = true;
            this.lnkNessuno.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNessuno_LinkClicked);
            // 
            // lnkTutti
            // 
            resources.ApplyResources(this.lnkTutti, "lnkTutti");
            this.lnkTutti.Name = "lnkTutti";
            this.lnkTutti.TabStop = true;
            this.lnkTutti.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTutti_LinkClicked);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.optUsaXml);
            this.panel1.Controls.Add(this.optUsaEseguibile);
            this.panel1.Controls.Add(this.optUsaVersione);
            this.panel1.Controls.Add(this.cboVersione);
            this.panel1.Controls.Add(this.txtEseguibile);
            this.panel1.Controls.Add(this.txtXml);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.UseMnemonic = false;
            // 
            // optUsaXml
            // 
            this.optUsaXml.AutoCheck = false;
            resources.ApplyResources(this.optUsaXml, "optUsaXml");
            this.optUsaXml.Name = "optUsaXml";
            this.optUsaXml.UseVisualStyleBackColor = true;
            this.optUsaXml.Click += new System.EventHandler(this.optUsaXml_Click);
            // 
            // optUsaEseguibile
            // 
            this.optUsaEseguibile.AutoCheck = false;
            resources.ApplyResources(this.optUsaEseguibile, "optUsaEseguibile");
            this.optUsaEseguibile.Name = "optUsaEseguibile";
            this.optUsaEseguibile.UseVisualStyleBackColor = true;
            this.optUsaEseguibile.Click += new System.EventHandler(this.optUsaEseguibile_Click);
            // 
            // optUsaVersione
            // 
            this.optUsaVersione.AutoCheck = false;
            resources.ApplyResources(this.optUsaVersione, "optUsaVersione");
            this.optUsaVersione.Name = "optUsaVersione";
            this.optUsaVersione.UseVisualStyleBackColor = true;
            this.optUsaVersione.Click += new System.EventHandler(this.optUsaVersione_Click);
            // 
            // cboVersione
            // 
            this.cboVersione.BackColor = System.Drawing.Color.LemonChiffon;
            this.cboVersione.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVersione.DropDownWidth = 300;
            resources.ApplyResources(this.cboVersione, "cboVersione");
            this.cboVersione.FormattingEnabled = true;
            this.cboVersione.Name = "cboVersione";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.label14.UseMnemonic = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblRimuovi);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.cboRimuovi);
            this.panel2.Controls.Add(this.txtRimuoviSottocartellaUnica);
            this.panel2.Controls.Add(this.txtRimuoviSottocartelleSeparate);
            this.panel2.Controls.Add(this.txtRimuoviCartella);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblRimuovi
            // 
            resources.ApplyResources(this.lblRimuovi, "lblRimuovi");
            this.lblRimuovi.Name = "lblRimuovi";
            this.lblRimuovi.UseMnemonic = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.UseMnemonic = false;
            // 
            // cboRimuovi
            // 
            this.cboRimuovi.BackColor = System.Drawing.Color.LemonChiffon;
            this.cboRimuovi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRimuovi.DropDownWidth = 300;
            resources.ApplyResources(this.cboRimuovi, "cboRimuovi");
            this.cboRimuovi.FormattingEnabled = true;
            this.cboRimuovi.Name = "cboRimuovi";
            this.cboRimuovi.SelectedIndexChanged += new System.EventHandler(this.cboRimuovi_SelectedIndexChanged);
            // 
            // txtRimuoviSottocartellaUnica
            // 
            this.txtRimuoviSottocartellaUnica.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtRimuoviSottocartellaUnica, "txtRimuoviSottocartellaUnica");
            this.txtRimuoviSottocartellaUnica.Name = "txtRimuoviSottocartellaUnica";
            this.toolTip.SetToolTip(this.txtRimuoviSottocartellaUnica, resources.GetString("txtRimuoviSottocartellaUnica.ToolTip"));
            // 
            // txtRimuoviSottocartelleSeparate
            // 
            this.txtRimuoviSottocartelleSeparate.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtRimuoviSottocartelleSeparate, "txtRimuoviSottocartelleSeparate");
            this.txtRimuoviSottocartelleSeparate.Name = "txtRimuoviSottocartelleSeparate";
            this.toolTip.SetToolTip(this.txtRimuoviSottocartelleSeparate, resources.GetString("txtRimuoviSottocartelleSeparate.ToolTip"));
            // 
            // lvwMedia
            // 
            resources.ApplyResources(this.lvwMedia, "lvwMedia");
            this.lvwMedia.MultiSelect = false;
            this.lvwMedia.Name = "lvwMedia";
            this.lvwMedia.UseCompatibleStateImageBehavior = false;
            this.lvwMedia.SelectedIndexChanged += new System.EventHandler(this.lvwMedia_SelectedIndexChanged);
            this.lvwMedia.DoubleClick += new System.EventHandler(this.lvwMedia_DoubleClick);
            // 
            // pnlFiltri
            // 
            this.pnlFiltri.Controls.Add(this.chkInpOnly);
            this.pnlFiltri.Controls.Add(this.txtRomFilter);
            this.pnlFiltri.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlFiltri, "pnlFiltri");
            this.pnlFiltri.Name = "pnlFiltri";
            // 
            // chkInpOnly
            // 
            this.chkInpOnly.Checked = true;
            this.chkInpOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkInpOnly, "chkInpOnly");
            this.chkInpOnly.Name = "chkInpOnly";
            this.chkInpOnly.UseVisualStyleBackColor = true;
            // 
            // txtRomFilter
            // 
            this.txtRomFilter.BackColor = System.Drawing.Color.LemonChiffon;
            resources.ApplyResources(this.txtRomFilter, "txtRomFilter");
            this.txtRomFilter.Name = "txtRomFilter";
            this.toolTip.SetToolTip(this.txtRomFilter, resources.GetString("txtRomFilter.ToolTip"));
            this.txtRomFilter.TextChanged += new System.EventHandler(this.txtRomFilter_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.UseMnemonic = false;
            // 
            // cmdCaricaCoda
            // 
            resources.ApplyResources(this.cmdCaricaCoda, "cmdCaricaCoda");
            this.cmdCaricaCoda.Name = "cmdCaricaCoda";
            this.cmdCaricaCoda.UseVisualStyleBackColor = false;
            this.cmdCaricaCoda.Click += new System.EventHandler(this.cmdCaricaCoda_Click);
            // 
            // picLoadingStatic
            // 
            this.picLoadingStatic.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picLoadingStatic, "picLoadingStatic");
            this.picLoadingStatic.Name = "picLoadingStatic";
            this.picLoadingStatic.TabStop = false;
            // 
            // lvwGames
            // 
            resources.ApplyResources(this.lvwGames, "lvwGames");
            this.lvwGames.MultiSelect = false;
            this.lvwGames.Name = "lvwGames";
            this.lvwGames.UseCompatibleStateImageBehavior = false;
            this.lvwGames.View = System.Windows.Forms.View.Details;
            // 
            // lblGameName
            // 
            resources.ApplyResources(this.lblGameName, "lblGameName");
            this.lblGameName.Name = "lblGameName";
            this.lblGameName.UseMnemonic = false;
            // 
            // lnkScheda
            // 
            resources.ApplyResources(this.lnkScheda, "lnkScheda");
            this.lnkScheda.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkScheda.Name = "lnkScheda";
            this.lnkScheda.TabStop = true;
            // 
            // picAnteprimaLarge
            // 
            this.picAnteprimaLarge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAnteprimaLarge.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.picAnteprimaLarge, "picAnteprimaLarge");
            this.picAnteprimaLarge.Name = "picAnteprimaLarge";
            this.picAnteprimaLarge.TabStop = false;
            // 
            // pnlFinestra
            // 
            resources.ApplyResources(this.pnlFinestra, "pnlFinestra");
            this.pnlFinestra.BackColor = System.Drawing.Color.Transparent;
            this.pnlFinestra.Controls.Add(this.pnlStep1);
            this.pnlFinestra.Controls.Add(this.pnlStep2);
            this.pnlFinestra.Name = "pnlFinestra";
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.pnlCartelle);
            this.pnlStep1.Controls.Add(this.cmdStep2);
            this.pnlStep1.Controls.Add(this.label15);
            this.pnlStep1.Controls.Add(this.panel6);
            this.pnlStep1.Controls.Add(this.label5);
            this.pnlStep1.Controls.Add(this.panel5);
            this.pnlStep1.Controls.Add(this.label17);
            this.pnlStep1.Controls.Add(this.pnlOpzioni);
            resources.ApplyResources(this.pnlStep1, "pnlStep1");
            this.pnlStep1.Name = "pnlStep1";
            // 
            // pnlCartelle
            // 
            resources.ApplyResources(this.pnlCartelle, "pnlCartelle");
            this.pnlCartelle.BackColor = System.Drawing.Color.Black;
            this.pnlCartelle.Controls.Add(this.panel4);
            this.pnlCartelle.Name = "pnlCartelle";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.cmdResetCartelle);
            this.panel4.Controls.Add(this.cmdConfermaCartelle);
            this.panel4.Controls.Add(this.cmdAnnullaCartelle);
            this.panel4.Controls.Add(this.label23);
            this.panel4.Controls.Add(this.ctlFolderSelection10);
            this.panel4.Controls.Add(this.label22);
            this.panel4.Controls.Add(this.ctlFolderSelection9);
            this.panel4.Controls.Add(this.label21);
            this.panel4.Controls.Add(this.ctlFolderSelection8);
            this.panel4.Controls.Add(this.label20);
            this.panel4.Controls.Add(this.ctlFolderSelection7);
            this.panel4.Controls.Add(this.label19);
            this.panel4.Controls.Add(this.ctlFolderSelection6);
            this.panel4.Controls.Add(this.label18);
            this.panel4.Controls.Add(this.ctlFolderSelection5);
            this.panel4.Controls.Add(this.label16);
            this.panel4.Controls.Add(this.ctlFolderSelection4);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Controls.Add(this.ctlFolderSelection3);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.ctlFolderSelection2);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.ctlFolderSelection1);
            this.panel4.Controls.Add(this.label2);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // cmdResetCartelle
            // 
            this.cmdResetCartelle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdResetCartelle.Image = global::IxviVan.Properties.Resources.button_reset;
            resources.ApplyResources(this.cmdResetCartelle, "cmdResetCartelle");
            this.cmdResetCartelle.Name = "cmdResetCartelle";
            this.cmdResetCartelle.UseVisualStyleBackColor = true;
            this.cmdResetCartelle.Click += new System.EventHandler(this.cmdResetCartelle_Click);
            // 
            // cmdConfermaCartelle
            // 
            resources.ApplyResources(this.cmdConfermaCartelle, "cmdConfermaCartelle");
            this.cmdConfermaCartelle.Image = global::IxviVan.Properties.Resources.button_confirm;
            this.cmdConfermaCartelle.Name = "cmdConfermaCartelle";
            this.cmdConfermaCartelle.UseVisualStyleBackColor = true;
            this.cmdConfermaCartelle.Click += new System.EventHandler(this.cmdConfermaCartelle_Click);
            // 
            // cmdAnnullaCartelle
            // 
            this.cmdAnnullaCartelle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdAnnullaCartelle.Image = global::IxviVan.Properties.Resources.button_delete;
            resources.ApplyResources(this.cmdAnnullaCartelle, "cmdAnnullaCartelle");
            this.cmdAnnullaCartelle.Name = "cmdAnnullaCartelle";
            this.cmdAnnullaCartelle.UseVisualStyleBackColor = true;
            this.cmdAnnullaCartelle.Click += new System.EventHandler(this.cmdAnnullaCartelle_Click);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            this.label23.UseMnemonic = false;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            this.label22.UseMnemonic = false;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            this.label21.UseMnemonic = false;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            this.label20.UseMnemonic = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            this.label19.UseMnemonic = false;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            this.label18.UseMnemonic = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.label16.UseMnemonic = false;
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.UseMnemonic = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Gainsboro;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmdStep2
            // 
            resources.ApplyResources(this.cmdStep2, "cmdStep2");
            this.cmdStep2.Image = global::IxviVan.Properties.Resources.input_nextpage;
            this.cmdStep2.Name = "cmdStep2";
            this.cmdStep2.UseVisualStyleBackColor = true;
            this.cmdStep2.Click += new System.EventHandler(this.cmdStep2_Click);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label15.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label15.Name = "label15";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackColor = System.Drawing.Color.White;
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.pnlMedia);
            this.panel6.Controls.Add(this.lvwMedia);
            this.panel6.Controls.Add(this.lnkNessuno);
            this.panel6.Controls.Add(this.lnkTutti);
            this.panel6.Name = "panel6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label5.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label5.Name = "label5";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = System.Drawing.Color.White;
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.panel2);
            this.panel5.Name = "panel5";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label17.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label17.Name = "label17";
            // 
            // pnlOpzioni
            // 
            resources.ApplyResources(this.pnlOpzioni, "pnlOpzioni");
            this.pnlOpzioni.BackColor = System.Drawing.Color.White;
            this.pnlOpzioni.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlOpzioni.Controls.Add(this.label14);
            this.pnlOpzioni.Controls.Add(this.txtBasePath);
            this.pnlOpzioni.Controls.Add(this.panel1);
            this.pnlOpzioni.Name = "pnlOpzioni";
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.pnlFiltri);
            this.pnlStep2.Controls.Add(this.cmdCaricaCoda);
            this.pnlStep2.Controls.Add(this.lvwGames);
            this.pnlStep2.Controls.Add(this.picLoadingStatic);
            this.pnlStep2.Controls.Add(this.lblGameName);
            this.pnlStep2.Controls.Add(this.lnkScheda);
            resources.ApplyResources(this.pnlStep2, "pnlStep2");
            this.pnlStep2.Name = "pnlStep2";
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 500;
            // 
            // lblTitolo
            // 
            this.lblTitolo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTitolo, "lblTitolo");
            this.lblTitolo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblTitolo.Name = "lblTitolo";
            this.lblTitolo.UseMnemonic = false;
            // 
            // cmdGoBack
            // 
            this.cmdGoBack.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.cmdGoBack, "cmdGoBack");
            this.cmdGoBack.Name = "cmdGoBack";
            this.cmdGoBack.TabStop = false;
            this.cmdGoBack.UseVisualStyleBackColor = false;
            this.cmdGoBack.Click += new System.EventHandler(this.cmdGoBack_Click);
            // 
            // imlIcone
            // 
            this.imlIcone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcone.ImageStream")));
            this.imlIcone.TransparentColor = System.Drawing.Color.Transparent;
            this.imlIcone.Images.SetKeyName(0, "avi");
            this.imlIcone.Images.SetKeyName(1, "ico");
            this.imlIcone.Images.SetKeyName(2, "mp3");
            this.imlIcone.Images.SetKeyName(3, "mp4");
            this.imlIcone.Images.SetKeyName(4, "pdf");
            this.imlIcone.Images.SetKeyName(5, "png");
            this.imlIcone.Images.SetKeyName(6, "zip");
            this.imlIcone.Images.SetKeyName(7, "txt");
            this.imlIcone.Images.SetKeyName(8, "*");
            this.imlIcone.Images.SetKeyName(9, "inp");
            this.imlIcone.Images.SetKeyName(10, "cfg");
            // 
            // ctlFolderSelection10
            // 
            resources.ApplyResources(this.ctlFolderSelection10, "ctlFolderSelection10");
            this.ctlFolderSelection10.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection10.Name = "ctlFolderSelection10";
            // 
            // ctlFolderSelection9
            // 
            resources.ApplyResources(this.ctlFolderSelection9, "ctlFolderSelection9");
            this.ctlFolderSelection9.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection9.Name = "ctlFolderSelection9";
            // 
            // ctlFolderSelection8
            // 
            resources.ApplyResources(this.ctlFolderSelection8, "ctlFolderSelection8");
            this.ctlFolderSelection8.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection8.Name = "ctlFolderSelection8";
            // 
            // ctlFolderSelection7
            // 
            resources.ApplyResources(this.ctlFolderSelection7, "ctlFolderSelection7");
            this.ctlFolderSelection7.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection7.Name = "ctlFolderSelection7";
            // 
            // ctlFolderSelection6
            // 
            resources.ApplyResources(this.ctlFolderSelection6, "ctlFolderSelection6");
            this.ctlFolderSelection6.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection6.Name = "ctlFolderSelection6";
            // 
            // ctlFolderSelection5
            // 
            resources.ApplyResources(this.ctlFolderSelection5, "ctlFolderSelection5");
            this.ctlFolderSelection5.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection5.Name = "ctlFolderSelection5";
            // 
            // ctlFolderSelection4
            // 
            resources.ApplyResources(this.ctlFolderSelection4, "ctlFolderSelection4");
            this.ctlFolderSelection4.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection4.Name = "ctlFolderSelection4";
            // 
            // ctlFolderSelection3
            // 
            resources.ApplyResources(this.ctlFolderSelection3, "ctlFolderSelection3");
            this.ctlFolderSelection3.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection3.Name = "ctlFolderSelection3";
            // 
            // ctlFolderSelection2
            // 
            resources.ApplyResources(this.ctlFolderSelection2, "ctlFolderSelection2");
            this.ctlFolderSelection2.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection2.Name = "ctlFolderSelection2";
            // 
            // ctlFolderSelection1
            // 
            resources.ApplyResources(this.ctlFolderSelection1, "ctlFolderSelection1");
            this.ctlFolderSelection1.BackColor = System.Drawing.Color.Transparent;
            this.ctlFolderSelection1.Name = "ctlFolderSelection1";
            // 
            // txtRimuoviCartella
            // 
            this.txtRimuoviCartella.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtRimuoviCartella, "txtRimuoviCartella");
            this.txtRimuoviCartella.Name = "txtRimuoviCartella";
            // 
            // txtBasePath
            // 
            this.txtBasePath.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtBasePath, "txtBasePath");
            this.txtBasePath.Name = "txtBasePath";
            // 
            // txtEseguibile
            // 
            this.txtEseguibile.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.txtEseguibile, "txtEseguibile");
            this.txtEseguibile.Name = "txtEseguibile";
            // 
            // txtXml
            // 
            resources.ApplyResources(this.txtXml, "txtXml");
            this.txtXml.Name = "txtXml";
            // 
            // frmMamePulizia
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(235)))), ((int)(((byte)(231)))));
            this.Controls.Add(this.cmdGoBack);
            this.Controls.Add(this.picAnteprimaLarge);
            this.Controls.Add(this.pnlFinestra);
            this.Controls.Add(this.lblTitolo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmMamePulizia";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMamePulizia_FormClosing);
            this.Load += new System.EventHandler(this.frmMamePulizia_Load);
            this.pnlMedia.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMedia)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pnlFiltri.ResumeLayout(false);
            this.pnlFiltri.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingStatic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAnteprimaLarge)).EndInit();
            this.pnlFinestra.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            this.pnlStep1.PerformLayout();
            this.pnlCartelle.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.pnlOpzioni.ResumeLayout(false);
            this.pnlStep2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlFinestra;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRomFilter;
        private System.Windows.Forms.Button cmdCaricaCoda;
        private System.Windows.Forms.ListView lvwGames;
        private System.Windows.Forms.Timer tmrRefresh;
        private System.Windows.Forms.LinkLabel lnkScheda;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox picAnteprimaLarge;
        private System.Windows.Forms.PictureBox picLoadingStatic;
        private System.Windows.Forms.Panel pnlFiltri;
        private System.Windows.Forms.CheckBox chkInpOnly;
        private System.Windows.Forms.Label lblGameName;
        private System.Windows.Forms.Label lblTitolo;
        private System.Windows.Forms.Button cmdGoBack;
        private System.Windows.Forms.RadioButton optUsaVersione;
        private ctlFileSelection txtXml;
        private ctlFileSelection txtEseguibile;
        private System.Windows.Forms.RadioButton optUsaEseguibile;
        private System.Windows.Forms.RadioButton optUsaXml;
        private System.Windows.Forms.ComboBox cboVersione;
        private System.Windows.Forms.LinkLabel lnkMedia;
        private System.Windows.Forms.ListView lvwMedia;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtRimuoviSottocartelleSeparate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imlIcone;
        private ctlFolderSelection txtBasePath;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.LinkLabel lnkNessuno;
        private System.Windows.Forms.LinkLabel lnkTutti;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel pnlMedia;
        private System.Windows.Forms.PictureBox picMedia;
        private ctlFolderSelection txtRimuoviCartella;
        private System.Windows.Forms.TextBox txtRimuoviSottocartellaUnica;
        private System.Windows.Forms.ComboBox cboRimuovi;
        private System.Windows.Forms.Label lblRimuovi;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel pnlOpzioni;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Button cmdStep2;
        private System.Windows.Forms.Panel pnlCartelle;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label23;
        private ctlFolderSelection ctlFolderSelection10;
        private System.Windows.Forms.Label label22;
        private ctlFolderSelection ctlFolderSelection9;
        private System.Windows.Forms.Label label21;
        private ctlFolderSelection ctlFolderSelection8;
        private System.Windows.Forms.Label label20;
        private ctlFolderSelection ctlFolderSelection7;
        private System.Windows.Forms.Label label19;
        private ctlFolderSelection ctlFolderSelection6;
        private System.Windows.Forms.Label label18;
        private ctlFolderSelection ctlFolderSelection5;
        private System.Windows.Forms.Label label16;
        private ctlFolderSelection ctlFolderSelection4;
        private System.Windows.Forms.Label label7;
        private ctlFolderSelection ctlFolderSelection3;
        private System.Windows.Forms.Label label4;
        private ctlFolderSelection ctlFolderSelection2;
        private System.Windows.Forms.Label label3;
        private ctlFolderSelection ctlFolderSelection1;
        private System.Windows.Forms.Button cmdConfermaCartelle;
        private System.Windows.Forms.Button cmdAnnullaCartelle;
        private System.Windows.Forms.Button cmdResetCartelle;
    }
}
