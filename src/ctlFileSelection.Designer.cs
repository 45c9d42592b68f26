using System;
using System.Text;

namespace IxviVan
    {
    partial class ctlFileSelection
        {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //--------------------------------------------------------------------------
        // controls
        //--------------------------------------------------------------------------
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button cmdOpen;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
        {
        if (disposing && (components != null))
            {
            components.Dispose();
            }
        base.Dispose(disposing);
        }

    #region Codice generato da Progettazione componenti

    /// <summary> 
    /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
    /// il contenuto del metodo con l'editor di codice.
    /// </summary>
    private void InitializeComponent()
        {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlFileSelection));
        this.txtFile = new System.Windows.Forms.TextBox();
        this.lblLanguage = new System.Windows.Forms.Label();
        this.cmdBrowse = new System.Windows.Forms.Button();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.cmdOpen = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // txtFile
        // 
        resources.ApplyResources(this.txtFile, "txtFile");
        this.txtFile.BackColor = System.Drawing.Color.LemonChiffon;
        this.txtFile.Name = "txtFile";
        this.toolTip.SetToolTip(this.txtFile, resources.GetString("txtFile.ToolTip"));
        this.txtFile.TextChanged += new System.EventHandler(this.txtFile_TextChanged);
        // 
        // lblLanguage
        // 
        resources.ApplyResources(this.lblLanguage, "lblLanguage");
        this.lblLanguage.Name = "lblLanguage";
        this.toolTip.SetToolTip(this.lblLanguage, resources.GetString("lblLanguage.ToolTip"));
        // 
        // cmdBrowse
        // 
        resources.ApplyResources(this.cmdBrowse, "cmdBrowse");
        this.cmdBrowse.FlatAppearance.BorderSize = 0;
        this.cmdBrowse.Name = "cmdBrowse";
        this.cmdBrowse.TabStop = false;
        this.toolTip.SetToolTip(this.cmdBrowse, resources.GetString("cmdBrowse.ToolTip"));
        this.cmdBrowse.UseVisualStyleBackColor = true;
        this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
        // 
        // cmdOpen
        // 
        resources.ApplyResources(this.cmdOpen, "cmdOpen");
        this.cmdOpen.FlatAppearance.BorderSize = 0;
        this.cmdOpen.Name = "cmdOpen";
        this.cmdOpen.TabStop = false;
        this.toolTip.SetToolTip(this.cmdOpen, resources.GetString("cmdOpen.ToolTip"));
        this.cmdOpen.UseVisualStyleBackColor = true;
        this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
        // 
        // ctlFileSelection
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.cmdOpen);
        this.Controls.Add(this.lblLanguage);
        this.Controls.Add(this.cmdBrowse);
        this.Controls.Add(this.txtFile);
        this.Name = "ctlFileSelection";
        this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
        this.ResumeLayout(false);
        this.PerformLayout();

        }

    #endregion
    }
}
