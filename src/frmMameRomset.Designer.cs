namespace IxviVan {

    partial class frmMameRomset {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMameRomset));
            this.lblTitolo = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmdPulizia = new System.Windows.Forms.Button();
            this.cmdMerge = new System.Windows.Forms.Button();
            this.pnlFinestra = new System.Windows.Forms.Panel();
            this.lblInternetRequired = new System.Windows.Forms.Label();
            this.pnlFinestra.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitolo
            // 
            this.lblTitolo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTitolo, "lblTitolo");
            this.lblTitolo.ForeColor = System.Drawing.Color.FromArgb(96, 0, 0);
            this.lblTitolo.Name = "lblTitolo";
            this.lblTitolo.UseMnemonic = false;
            // 
            // cmdPulizia
            // 
            resources.ApplyResources(this.cmdPulizia, "cmdPulizia");
            this.cmdPulizia.Image = global::IxviVan.Properties.Resources.button_options;
            this.cmdPulizia.Name = "cmdPulizia";
            this.cmdPulizia.UseVisualStyleBackColor = true;
            this.cmdPulizia.Click += new System.EventHandler(this.cmdPulizia_Click);
            // 
            // cmdMerge
            // 
            resources.ApplyResources(this.cmdMerge, "cmdMerge");
            this.cmdMerge.Image = global::IxviVan.Properties.Resources.button_options;
            this.cmdMerge.Name = "cmdMerge";
            this.cmdMerge.UseVisualStyleBackColor = true;
            this.cmdMerge.Click += new System.EventHandler(this.cmdMerge_Click);
            // 
            // pnlFinestra
            // 
            resources.ApplyResources(this.pnlFinestra, "pnlFinestra");
            this.pnlFinestra.BackColor = System.Drawing.Color.Transparent;
            this.pnlFinestra.Controls.Add(this.lblInternetRequired);
            this.pnlFinestra.Controls.Add(this.cmdMerge);
            this.pnlFinestra.Controls.Add(this.cmdPulizia);
            this.pnlFinestra.Name = "pnlFinestra";
            // 
            // lblInternetRequired
            // 
            resources.ApplyResources(this.lblInternetRequired, "lblInternetRequired");
            this.lblInternetRequired.Name = "lblInternetRequired";
            // 
            // frmMameRomset
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(246, 235, 231);
            this.BackgroundImage = global::IxviVan.Properties.Resources.gradient_brown;
            this.Controls.Add(this.pnlFinestra);
            this.Controls.Add(this.lblTitolo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmMameRomset";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMameRomset_FormClosing);
            this.Load += new System.EventHandler(this.frmMameRomset_Load);
            this.pnlFinestra.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblTitolo;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button cmdPulizia;
        private System.Windows.Forms.Button cmdMerge;
        private System.Windows.Forms.Panel pnlFinestra;
        private System.Windows.Forms.Label lblInternetRequired;

    }

}
