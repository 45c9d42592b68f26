namespace IxviVan
{
    partial class frmMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.imlImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.imlIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnlAttesa = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.pnlSelezionato = new System.Windows.Forms.Panel();
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.flwToolbar = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMenuMame = new System.Windows.Forms.Label();
            this.lblMenuMameVideosnaps = new System.Windows.Forms.Label();
            this.lblMenuMameRomset = new System.Windows.Forms.Label();
            this.lblMenuMameRomset2 = new System.Windows.Forms.Label();
            this.lblMenuMameDownload = new System.Windows.Forms.Label();
            this.lblMenuMameConversion = new System.Windows.Forms.Label();
            this.lblMenuMameUtility = new System.Windows.Forms.Label();
            this.lblMenuMameUtility2 = new System.Windows.Forms.Label();
            this.lblMenuMess = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblMenuMessPulizia = new System.Windows.Forms.Label();
            this.lblMenuMessDownload = new System.Windows.Forms.Label();
            this.lblMenuMessVideosnaps = new System.Windows.Forms.Label();
            this.lblMenuAdmin = new System.Windows.Forms.Label();
            this.picMenuAdmin = new System.Windows.Forms.PictureBox();
            this.pnlMenuHome = new System.Windows.Forms.Panel();
            this.picLangEng = new System.Windows.Forms.PictureBox();
            this.picLangIta = new System.Windows.Forms.PictureBox();
            this.picDevelopmentRelease = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lnkNuovaVersione = new System.Windows.Forms.LinkLabel();
            this.lnkADB = new System.Windows.Forms.LinkLabel();
            this.pnlAttesa.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            this.flwToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMenuAdmin)).BeginInit();
            this.pnlMenuHome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLangEng)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLangIta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDevelopmentRelease)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // imlImages
            // 
            this.imlImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlImages.ImageStream")));
            this.imlImages.TransparentColor = System.Drawing.Color.Transparent;
            this.imlImages.Images.SetKeyName(0, "loading_static");
            // 
            // imlIcons
            // 
            this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
            this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlIcons.Images.SetKeyName(0, "save");
            this.imlIcons.Images.SetKeyName(1, "file_avi");
            this.imlIcons.Images.SetKeyName(2, "file_mp3");
            this.imlIcons.Images.SetKeyName(3, "file_mp4");
            this.imlIcons.Images.SetKeyName(4, "youtube");
            // 
            // pnlAttesa
            // 
            this.pnlAttesa.BackColor = System.Drawing.Color.FromArgb(246, 235, 231);
            this.pnlAttesa.Controls.Add(this.pictureBox3);
            resources.ApplyResources(this.pnlAttesa, "pnlAttesa");
            this.pnlAttesa.Name = "pnlAttesa";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Cursor = System.Windows.Forms.Cursors.AppStarting;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.BackColor = System.Drawing.Color.FromArgb(246, 235, 231);
            resources.ApplyResources(this.pnlToolbar, "pnlToolbar");
            this.pnlToolbar.Controls.Add(this.pnlSelezionato);
            this.pnlToolbar.Controls.Add(this.pnlMenu);
            this.pnlToolbar.Controls.Add(this.pnlMenuHome);
            this.pnlToolbar.Controls.Add(this.pictureBox1);
            this.pnlToolbar.Controls.Add(this.lnkNuovaVersione);
            this.pnlToolbar.Controls.Add(this.lnkADB);
            this.pnlToolbar.Name = "pnlToolbar";
            // 
            // pnlSelezionato
            // 
            resources.ApplyResources(this.pnlSelezionato, "pnlSelezionato");
            this.pnlSelezionato.BackColor = System.Drawing.Color.Yellow;
            this.pnlSelezionato.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSelezionato.Name = "pnlSelezionato";
            // 
            // pnlMenu
            // 
            resources.ApplyResources(this.pnlMenu, "pnlMenu");
            this.pnlMenu.BackColor = System.Drawing.Color.Transparent;
            this.pnlMenu.Controls.Add(this.flwToolbar);
            this.pnlMenu.Name = "pnlMenu";
            // 
            // flwToolbar
            // 
            this.flwToolbar.Controls.Add(this.lblMenuMame);
            this.flwToolbar.Controls.Add(this.lblMenuMameVideosnaps);
            this.flwToolbar.Controls.Add(this.lblMenuMameRomset);
            this.flwToolbar.Controls.Add(this.lblMenuMameRomset2);
            this.flwToolbar.Controls.Add(this.lblMenuMameDownload);
            this.flwToolbar.Controls.Add(this.lblMenuMameConversion);
            this.flwToolbar.Controls.Add(this.lblMenuMameUtility);
            this.flwToolbar.Controls.Add(this.lblMenuMameUtility2);
            this.flwToolbar.Controls.Add(this.lblMenuMess);
            this.flwToolbar.Controls.Add(this.pictureBox2);
            this.flwToolbar.Controls.Add(this.lblMenuMessPulizia);
            this.flwToolbar.Controls.Add(this.lblMenuMessDownload);
            this.flwToolbar.Controls.Add(this.lblMenuMessVideosnaps);
            this.flwToolbar.Controls.Add(this.lblMenuAdmin);
            this.flwToolbar.Controls.Add(this.picMenuAdmin);
            resources.ApplyResources(this.flwToolbar, "flwToolbar");
            this.flwToolbar.Name = "flwToolbar";
            // 
            // lblMenuMame
            // 
            resources.ApplyResources(this.lblMenuMame, "lblMenuMame");
            this.lblMenuMame.ForeColor = System.Drawing.Color.White;
            this.lblMenuMame.Name = "lblMenuMame";
            this.lblMenuMame.UseMnemonic = false;
            this.lblMenuMame.MouseEnter += new System.EventHandler(this.lblMenuMame_MouseEnter);
            this.lblMenuMame.MouseLeave += new System.EventHandler(this.lblMenuMame_MouseLeave);
            // 
            // lblMenuMameVideosnaps
            // 
            resources.ApplyResources(this.lblMenuMameVideosnaps, "lblMenuMameVideosnaps");
            this.lblMenuMameVideosnaps.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameVideosnaps.Name = "lblMenuMameVideosnaps";
            this.lblMenuMameVideosnaps.UseMnemonic = false;
            this.lblMenuMameVideosnaps.Click += new System.EventHandler(this.lblMenuMameVideosnaps_Click);
            this.lblMenuMameVideosnaps.MouseEnter += new System.EventHandler(this.lblMenuMameVideosnaps_MouseEnter);
            this.lblMenuMameVideosnaps.MouseLeave += new System.EventHandler(this.lblMenuMameVideosnaps_MouseLeave);
            // 
            // lblMenuMameRomset
            // 
            resources.ApplyResources(this.lblMenuMameRomset, "lblMenuMameRomset");
            this.lblMenuMameRomset.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameRomset.Name = "lblMenuMameRomset";
            this.lblMenuMameRomset.UseMnemonic = false;
            this.lblMenuMameRomset.Click += new System.EventHandler(this.lblMenuMameRomset_Click);
            this.lblMenuMameRomset.MouseEnter += new System.EventHandler(this.lblMenuMameRomset_MouseEnter);
            this.lblMenuMameRomset.MouseLeave += new System.EventHandler(this.lblMenuMameRomset_MouseLeave);
            // 
            // lblMenuMameRomset2
            // 
            resources.ApplyResources(this.lblMenuMameRomset2, "lblMenuMameRomset2");
            this.lblMenuMameRomset2.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameRomset2.Name = "lblMenuMameRomset2";
            this.lblMenuMameRomset2.UseMnemonic = false;
            this.lblMenuMameRomset2.MouseEnter += new System.EventHandler(this.lblMenuMameRomset2_MouseEnter);
            this.lblMenuMameRomset2.MouseLeave += new System.EventHandler(this.lblMenuMameRomset2_MouseLeave);
            // 
            // lblMenuMameDownload
            // 
            resources.ApplyResources(this.lblMenuMameDownload, "lblMenuMameDownload");
            this.lblMenuMameDownload.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameDownload.Name = "lblMenuMameDownload";
            this.lblMenuMameDownload.UseMnemonic = false;
            this.lblMenuMameDownload.Click += new System.EventHandler(this.lblMenuMameDownload_Click);
            this.lblMenuMameDownload.MouseEnter += new System.EventHandler(this.lblMenuMameDownload_MouseEnter);
            this.lblMenuMameDownload.MouseLeave += new System.EventHandler(this.lblMenuMameDownload_MouseLeave);
            // 
            // lblMenuMameConversion
            // 
            resources.ApplyResources(this.lblMenuMameConversion, "lblMenuMameConversion");
            this.lblMenuMameConversion.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameConversion.Name = "lblMenuMameConversion";
            this.lblMenuMameConversion.UseMnemonic = false;
            this.lblMenuMameConversion.Click += new System.EventHandler(this.lblMenuMameConversion_Click);
            this.lblMenuMameConversion.MouseEnter += new System.EventHandler(this.lblMenuMameConversion_MouseEnter);
            this.lblMenuMameConversion.MouseLeave += new System.EventHandler(this.lblMenuMameConversion_MouseLeave);
            // 
            // lblMenuMameUtility
            // 
            resources.ApplyResources(this.lblMenuMameUtility, "lblMenuMameUtility");
            this.lblMenuMameUtility.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameUtility.Name = "lblMenuMameUtility";
            this.lblMenuMameUtility.UseMnemonic = false;
            this.lblMenuMameUtility.Click += new System.EventHandler(this.lblMenuMameUtility_Click);
            this.lblMenuMameUtility.MouseEnter += new System.EventHandler(this.lblMenuMameUtility_MouseEnter);
            this.lblMenuMameUtility.MouseLeave += new System.EventHandler(this.lblMenuMameUtility_MouseLeave);
            // 
            // lblMenuMameUtility2
            // 
            resources.ApplyResources(this.lblMenuMameUtility2, "lblMenuMameUtility2");
            this.lblMenuMameUtility2.ForeColor = System.Drawing.Color.White;
            this.lblMenuMameUtility2.Name = "lblMenuMameUtility2";
            this.lblMenuMameUtility2.UseMnemonic = false;
            this.lblMenuMameUtility2.MouseEnter += new System.EventHandler(this.lblMenuMameUtility2_MouseEnter);
            this.lblMenuMameUtility2.MouseLeave += new System.EventHandler(this.lblMenuMameUtility2_MouseLeave);
            // 
            // lblMenuMess
            // 
            resources.ApplyResources(this.lblMenuMess, "lblMenuMess");
            this.lblMenuMess.ForeColor = System.Drawing.Color.White;
            this.lblMenuMess.Name = "lblMenuMess";
            this.lblMenuMess.UseMnemonic = false;
            this.lblMenuMess.MouseEnter += new System.EventHandler(this.lblMenuMess_MouseEnter);
            this.lblMenuMess.MouseLeave += new System.EventHandler(this.lblMenuMess_MouseLeave);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // lblMenuMessPulizia
            // 
            resources.ApplyResources(this.lblMenuMessPulizia, "lblMenuMessPulizia");
            this.lblMenuMessPulizia.ForeColor = System.Drawing.Color.White;
            this.lblMenuMessPulizia.Name = "lblMenuMessPulizia";
            this.lblMenuMessPulizia.UseMnemonic = false;
            // 
            // lblMenuMessDownload
            // 
            resources.ApplyResources(this.lblMenuMessDownload, "lblMenuMessDownload");
            this.lblMenuMessDownload.ForeColor = System.Drawing.Color.White;
            this.lblMenuMessDownload.Name = "lblMenuMessDownload";
            this.lblMenuMessDownload.UseMnemonic = false;
            this.lblMenuMessDownload.Click += new System.EventHandler(this.lblMenuMessDownload_Click);
            this.lblMenuMessDownload.MouseEnter += new System.EventHandler(this.lblMenuMessDownload_MouseEnter);
            this.lblMenuMessDownload.MouseLeave += new System.EventHandler(this.lblMenuMessDownload_MouseLeave);
            // 
            // lblMenuMessVideosnaps
            // 
            resources.ApplyResources(this.lblMenuMessVideosnaps, "lblMenuMessVideosnaps");
            this.lblMenuMessVideosnaps.ForeColor = System.Drawing.Color.White;
            this.lblMenuMessVideosnaps.Name = "lblMenuMessVideosnaps";
            this.lblMenuMessVideosnaps.UseMnemonic = false;
            this.lblMenuMessVideosnaps.Click += new System.EventHandler(this.lblMenuMessVideosnaps_Click);
            this.lblMenuMessVideosnaps.MouseEnter += new System.EventHandler(this.lblMenuMessVideosnaps_MouseEnter);
            this.lblMenuMessVideosnaps.MouseLeave += new System.EventHandler(this.lblMenuMessVideosnaps_MouseLeave);
            // 
            // lblMenuAdmin
            // 
            resources.ApplyResources(this.lblMenuAdmin, "lblMenuAdmin");
            this.lblMenuAdmin.ForeColor = System.Drawing.Color.White;
            this.lblMenuAdmin.Name = "lblMenuAdmin";
            this.lblMenuAdmin.UseMnemonic = false;
            this.lblMenuAdmin.Click += new System.EventHandler(this.lblMenuAdmin_Click);
            this.lblMenuAdmin.MouseEnter += new System.EventHandler(this.lblMenuAdmin_MouseEnter);
            this.lblMenuAdmin.MouseLeave += new System.EventHandler(this.lblMenuAdmin_MouseLeave);
            // 
            // picMenuAdmin
            // 
            this.picMenuAdmin.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picMenuAdmin, "picMenuAdmin");
            this.picMenuAdmin.Name = "picMenuAdmin";
            this.picMenuAdmin.TabStop = false;
            // 
            // pnlMenuHome
            // 
            this.pnlMenuHome.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlMenuHome, "pnlMenuHome");
            this.pnlMenuHome.Controls.Add(this.picLangEng);
            this.pnlMenuHome.Controls.Add(this.picLangIta);
            this.pnlMenuHome.Controls.Add(this.picDevelopmentRelease);
            this.pnlMenuHome.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlMenuHome.Name = "pnlMenuHome";
            this.pnlMenuHome.Click += new System.EventHandler(this.pnlMenuHome_Click);
            this.pnlMenuHome.MouseEnter += new System.EventHandler(this.pnlMenuHome_MouseEnter);
            this.pnlMenuHome.MouseLeave += new System.EventHandler(this.pnlMenuHome_MouseLeave);
            // 
            // picLangEng
            // 
            this.picLangEng.Image = global::IxviVan.Properties.Resources.language_en;
            resources.ApplyResources(this.picLangEng, "picLangEng");
            this.picLangEng.Name = "picLangEng";
            this.picLangEng.TabStop = false;
            this.toolTip.SetToolTip(this.picLangEng, resources.GetString("picLangEng.ToolTip"));
            this.picLangEng.Click += new System.EventHandler(this.picLangEng_Click);
            // 
            // picLangIta
            // 
            this.picLangIta.Image = global::IxviVan.Properties.Resources.language_it;
            resources.ApplyResources(this.picLangIta, "picLangIta");
            this.picLangIta.Name = "picLangIta";
            this.picLangIta.TabStop = false;
            this.toolTip.SetToolTip(this.picLangIta, resources.GetString("picLangIta.ToolTip"));
            this.picLangIta.Click += new System.EventHandler(this.picLangIta_Click);
            // 
            // picDevelopmentRelease
            // 
            this.picDevelopmentRelease.BackColor = System.Drawing.Color.Transparent;
            this.picDevelopmentRelease.BackgroundImage = global::IxviVan.Properties.Resources.work_in_progress;
            resources.ApplyResources(this.picDevelopmentRelease, "picDevelopmentRelease");
            this.picDevelopmentRelease.Name = "picDevelopmentRelease";
            this.picDevelopmentRelease.TabStop = false;
            this.toolTip.SetToolTip(this.picDevelopmentRelease, resources.GetString("picDevelopmentRelease.ToolTip"));
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lnkNuovaVersione
            // 
            resources.ApplyResources(this.lnkNuovaVersione, "lnkNuovaVersione");
            this.lnkNuovaVersione.BackColor = System.Drawing.Color.Transparent;
            this.lnkNuovaVersione.LinkColor = System.Drawing.Color.Yellow;
            this.lnkNuovaVersione.Name = "lnkNuovaVersione";
            this.lnkNuovaVersione.TabStop = true;
            this.lnkNuovaVersione.UseMnemonic = false;
            this.lnkNuovaVersione.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNuovaVersione_LinkClicked);
            // 
            // lnkADB
            // 
            resources.ApplyResources(this.lnkADB, "lnkADB");
            this.lnkADB.BackColor = System.Drawing.Color.Transparent;
            this.lnkADB.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkADB.LinkColor = System.Drawing.Color.White;
            this.lnkADB.Name = "lnkADB";
            this.lnkADB.TabStop = true;
            this.lnkADB.UseMnemonic = false;
            this.lnkADB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkADB_LinkClicked);
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(128, 64, 0);
            this.Controls.Add(this.pnlAttesa);
            this.Controls.Add(this.pnlToolbar);
            this.IsMdiContainer = true;
            this.Name = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.pnlAttesa.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.pnlMenu.ResumeLayout(false);
            this.flwToolbar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMenuAdmin)).EndInit();
            this.pnlMenuHome.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLangEng)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLangIta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDevelopmentRelease)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlToolbar;
        private System.Windows.Forms.Label lblMenuMess;
        private System.Windows.Forms.Label lblMenuMame;
        private System.Windows.Forms.Label lblMenuMameRomset;
        private System.Windows.Forms.Label lblMenuMameDownload;
        private System.Windows.Forms.Label lblMenuMessPulizia;
        private System.Windows.Forms.Label lblMenuMessDownload;
        private System.Windows.Forms.Panel pnlSelezionato;
        private System.Windows.Forms.LinkLabel lnkADB;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblMenuMameVideosnaps;
        private System.Windows.Forms.Panel pnlMenuHome;
        private System.Windows.Forms.LinkLabel lnkNuovaVersione;
        private System.Windows.Forms.PictureBox picMenuAdmin;
        private System.Windows.Forms.Label lblMenuAdmin;
        private System.Windows.Forms.ImageList imlImages;
        private System.Windows.Forms.PictureBox picLangIta;
        private System.Windows.Forms.PictureBox picLangEng;
        private System.Windows.Forms.ToolTip toolTip;
        public System.Windows.Forms.ImageList imlIcons;
        private System.Windows.Forms.PictureBox picDevelopmentRelease;
        private System.Windows.Forms.Label lblMenuMessVideosnaps;
        private System.Windows.Forms.Label lblMenuMameConversion;
        private System.Windows.Forms.Label lblMenuMameUtility;
        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.Panel pnlAttesa;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.FlowLayoutPanel flwToolbar;
        private System.Windows.Forms.Label lblMenuMameUtility2;
        private System.Windows.Forms.Label lblMenuMameRomset2;
    }
}
