namespace IxviVan
{

    partial class frmMameUtility {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMameUtility));
            this.lblTitolo = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmdEsportaXml = new System.Windows.Forms.Button();
            this.cmdDowngradeFile = new System.Windows.Forms.Button();
            this.pnlFinestra = new System.Windows.Forms.Panel();
            this.cmdFileList = new System.Windows.Forms.Button();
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
            // cmdEsportaXml
            // 
            resources.ApplyResources(this.cmdEsportaXml, "cmdEsportaXml");
            this.cmdEsportaXml.Image = global::IxviVan.Properties.Resources.button_options;
            this.cmdEsportaXml.Name = "cmdEsportaXml";
            this.cmdEsportaXml.UseVisualStyleBackColor = true;
            this.cmdEsportaXml.Click += new System.EventHandler(this.cmdEsportaXml_Click);
            // 
            // cmdDowngradeFile
            // 
            resources.ApplyResources(this.cmdDowngradeFile, "cmdDowngradeFile");
            this.cmdDowngradeFile.Image = global::IxviVan.Properties.Resources.button_options;
            this.cmdDowngradeFile.Name = "cmdDowngradeFile";
            this.cmdDowngradeFile.UseVisualStyleBackColor = true;
            this.cmdDowngradeFile.Click += new System.EventHandler(this.cmdDowngradeFile_Click);
            // 
            // pnlFinestra
            // 
            resources.ApplyResources(this.pnlFinestra, "pnlFinestra");
            this.pnlFinestra.BackColor = System.Drawing.Color.Transparent;
            this.pnlFinestra.Controls.Add(this.cmdFileList);
            this.pnlFinestra.Controls.Add(this.lblInternetRequired);
            this.pnlFinestra.Controls.Add(this.cmdDowngradeFile);
            this.pnlFinestra.Controls.Add(this.cmdEsportaXml);
            this.pnlFinestra.Name = "pnlFinestra";
            // 
            // cmdFileList
            // 
            resources.ApplyResources(this.cmdFileList, "cmdFileList");
            this.cmdFileList.Image = global::IxviVan.Properties.Resources.button_options;
            this.cmdFileList.Name = "cmdFileList";
            this.cmdFileList.UseVisualStyleBackColor = true;
            this.cmdFileList.Click += new System.EventHandler(this.cmdFileList_Click);
            // 
            // lblInternetRequired
            // 
            resources.ApplyResources(this.lblInternetRequired, "lblInternetRequired");
            this.lblInternetRequired.Name = "lblInternetRequired";
            // 
            // frmMameUtility
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(246, 235, 231);
            this.BackgroundImage = global::IxviVan.Properties.Resources.gradient_brown;
            this.Controls.Add(this.pnlFinestra);
            this.Controls.Add(this.lblTitolo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmMameUtility";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMameUtility_FormClosing);
            this.Load += new System.EventHandler(this.frmMameUtility_Load);
            this.pnlFinestra.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblTitolo;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button cmdEsportaXml;
        private System.Windows.Forms.Button cmdDowngradeFile;
        private System.Windows.Forms.Panel pnlFinestra;
        private System.Windows.Forms.Label lblInternetRequired;
        private System.Windows.Forms.Button cmdFileList;

    }

}
