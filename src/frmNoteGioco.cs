/*
 * A modal dialog shows a caption and lets the user edit a note: call Imposta before showing it,
 * then read Risultato after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace IxviVan
{
	public class frmNoteGioco : Form
	{
		private IContainer components;

		private Label lblTesto;

		private TextBox txtInput;

		private Button cmdOk;

		private Button cmdAnnulla;

		private ToolTip toolTip;

		public frmNoteGioco()
		{
			InitializeComponent();
		}

		private void frmNoteGioco_Load(object sender, EventArgs e)
		{
		}

		public void Imposta(string descrizione, string note)
		{
			lblTesto.Text = descrizione;
			txtInput.Text = note;
		}

		public string Risultato => txtInput.Text;

		private void cmdAnnulla_Click(object sender, EventArgs e)
		{
			// Clearing the box makes Risultato empty after a cancel; Escape runs this handler too,
			// because cmdAnnulla is the CancelButton.
			txtInput.Text = "";
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			// cmdOk has no DialogResult of its own, so it is set here.
			base.DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmNoteGioco));
			lblTesto = new Label();
			txtInput = new TextBox();
			cmdOk = new Button();
			cmdAnnulla = new Button();
			toolTip = new ToolTip(components);
			SuspendLayout();
			lblTesto.BackColor = Color.Transparent;
			resources.ApplyResources(lblTesto, "lblTesto");
			lblTesto.Name = "lblTesto";
			lblTesto.UseMnemonic = false;
			txtInput.BackColor = Color.LemonChiffon;
			resources.ApplyResources(txtInput, "txtInput");
			txtInput.Name = "txtInput";
			resources.ApplyResources(cmdOk, "cmdOk");
			cmdOk.Image = IxviVan.Properties.Resources.button_confirm;
			cmdOk.Name = "cmdOk";
			cmdOk.UseVisualStyleBackColor = true;
			cmdOk.Click += cmdOk_Click;
			cmdAnnulla.DialogResult = DialogResult.Cancel;
			cmdAnnulla.Image = IxviVan.Properties.Resources.button_delete;
			resources.ApplyResources(cmdAnnulla, "cmdAnnulla");
			cmdAnnulla.Name = "cmdAnnulla";
			cmdAnnulla.UseVisualStyleBackColor = true;
			cmdAnnulla.Click += cmdAnnulla_Click;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(246, 235, 231);
			BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
			CancelButton = cmdAnnulla;
			Controls.Add(cmdOk);
			Controls.Add(cmdAnnulla);
			Controls.Add(txtInput);
			Controls.Add(lblTesto);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmNoteGioco";
			ShowIcon = false;
			Load += frmNoteGioco_Load;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
