/*
 * Captioned container: a bold label overlaps the top border of an inner bordered panel, Text reads
 * and writes that label, and WorkingArea exposes the panel for child controls.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace IxviVan
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    public class FMPanel : UserControl
    {
        private IContainer components;
        private Label lblCaption;
        private Panel pnlWorkingArea;

        public FMPanel()
        {
            InitializeComponent();
        }
        private void FMPanel_Load(object sender, EventArgs e)
        {
        }
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            // Caption text lives only in the label, not in the base control's own Text.
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }
        /// <summary>
        /// Content serialization makes the designer save the panel's properties and children
        /// instead of assigning a new panel.
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel WorkingArea
        {
            get { return pnlWorkingArea; }
        }
        private void pnlWorkingArea_Paint(object sender, PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label is added to Controls before the panel, so it stays in front where they
        /// overlap: the label spans y 4 to 23 and the panel starts at y 14.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaption = new Label();
            this.pnlWorkingArea = new Panel();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = SystemColors.ActiveCaptionText;
            this.lblCaption.Font = new Font("Courier New", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.ForeColor = SystemColors.ButtonHighlight;
            this.lblCaption.Location = new Point(16, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Padding = new Padding(9, 1, 9, 1);
            this.lblCaption.Size = new Size(98, 19);
            this.lblCaption.TabIndex = 6;
            this.lblCaption.Text = "DATABASE";
            this.lblCaption.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pnlWorkingArea
            // 
            this.pnlWorkingArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlWorkingArea.BackColor = SystemColors.Control;
            this.pnlWorkingArea.BorderStyle = BorderStyle.FixedSingle;
            this.pnlWorkingArea.Location = new Point(3, 14);
            this.pnlWorkingArea.Name = "pnlWorkingArea";
            this.pnlWorkingArea.Size = new Size(440, 189);
            this.pnlWorkingArea.TabIndex = 7;
            this.pnlWorkingArea.Visible = true;
            // 
            // FMPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pnlWorkingArea);
            this.Name = "FMPanel";
            this.Size = new Size(447, 206);
            this.Load += new EventHandler(this.FMPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
