/*
 * Shows the start page inside the main MDI window, where the user sets the connection mode,
 * personal details and website credentials, and logs in. Load fills localised captions and field
 * values from config. It then logs in automatically when autologin is on, the app is online,
 * nobody is logged in and both credentials are present. SalvaImpostazioni copies the fields back
 * into config both before a manual login and on closing, so config always reflects the form. Login
 * replaces data.user, asks the site for the account, then refreshes the main window's operations
 * and the status label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxviVan
{
    public class frmHome : Form
    {
        /// <summary>
        /// Every shared object is reached through MdiParent on each access. These work only once
        /// the form is a child of a frmMain; before that, main is null and any access throws.
        /// </summary>
        public Utility utility { get { return main.utility; } }
        public WebBrowser browser { get { return main.browser; } }
        public frmMain main { get { return MdiParent as frmMain; } }
        public ApplicationConfig config { get { return main.config; } }
        public ApplicationData data { get { return main.data; } }

        private Label lblTitolo;
        private Panel pnlFinestra;
        private Label lblOnline;
        private ComboBox cboOnline;
        private Label lblNome;
        private TextBox txtNome;
        private Label lblMail;
        private TextBox txtMail;
        private Label lblComputer;
        private TextBox txtComputer;
        private Label lblUtente;
        private TextBox txtUtente;
        private Label lblToken;
        private TextBox txtToken;
        private CheckBox chkAutologin;
        private Button cmdLogin;
        private Label lblStato;

        public void MouseWait()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void MouseDefault()
        {
            this.Cursor = Cursors.Default;
        }

        public frmHome()
        {
            InitializeComponent();
        }

        private void frmHome_Load(object sender, EventArgs e)
        {
            // When main.pfc is set, the title switches to its first font family while keeping the
            // size and style set in InitializeComponent.
            if (main.pfc != null)
                lblTitolo.Font = new Font(main.pfc.Families[0], lblTitolo.Font.Size, lblTitolo.Font.Style);

            lblTitolo.Text = config.term("Benvenuto in IxviVan", "Welcome to IxviVan");
            lblOnline.Text = config.term("Connessione:", "Connection:");
            // Item order must match the online enum minus one, as the index mapping below and in
            // SalvaImpostazioni assumes.
            cboOnline.Items.AddRange(new object[] { config.term("Automatica", "Automatic"), "Online", "Offline" });
            lblNome.Text = config.term("Nome:", "Name:");
            lblMail.Text = "E-mail:";
            lblComputer.Text = config.term("Descrizione PC:", "PC description:");
            lblUtente.Text = config.term("Utente del sito:", "Site user:");
            lblToken.Text = config.term("Token di accesso:", "Login token:");
            chkAutologin.Text = config.term("Accesso automatico all'avvio", "Log in at start");
            cmdLogin.Text = config.term("Accedi", "Log in");

            // l'enum parte da 1 (automatico), la lista da 0
            cboOnline.SelectedIndex = (int)config.general.online - 1;
            txtNome.Text = config.general.real_name;
            txtMail.Text = config.general.mail;
            txtComputer.Text = config.general.computer_description;
            txtUtente.Text = config.website.user_name;
            txtToken.Text = config.website.login_token;
            chkAutologin.Checked = config.website.autologin;

            MostraUtente();

            // Autologin reads the stored config rather than the form fields, and needs every
            // condition true; a blank user name or token skips it silently.
            if (config.website.autologin && config.IsOnline && !data.user.is_logged && config.website.user_name != "" && config.website.login_token != "")
                Login();
        }

        // Riporta i valori della maschera nella configurazione, salvata alla chiusura del programma
        private void SalvaImpostazioni()
        {
            // Inverse of the mapping in Load: index 0 gives enum value 1, index 2 gives 3.
            config.general.online = (ApplicationConfig.GENERAL.Online)(cboOnline.SelectedIndex + 1);
            config.general.real_name = txtNome.Text;
            config.general.mail = txtMail.Text;
            config.general.computer_description = txtComputer.Text;
            // Only the credentials are trimmed, so a user typed as spaces becomes empty and fails
            // the check in cmdLogin_Click.
            config.website.user_name = txtUtente.Text.Trim();
            config.website.login_token = txtToken.Text.Trim();
            config.website.autologin = chkAutologin.Checked;
        }

        private void cmdLogin_Click(object sender, EventArgs e)
        {
            // Settings are saved first so the checks below read the trimmed credentials from
            // config.
            SalvaImpostazioni();

            if (config.website.user_name == "" || config.website.login_token == "")
            {
                utility.ShowError(config.term("Inserire l'utente del sito e il token di accesso", "Enter the site user and the login token"));
                return;
            }

            if (!config.IsOnline)
            {
                utility.ShowWarning(config.term("In modalità OFFLINE non è possibile accedere al sito", "The site can't be reached in OFFLINE mode"));
                return;
            }

            Login();
        }

        // Chiede al sito l'utente di user_name + login_token; un login errato lascia l'utente scollegato
        private void Login()
        {
            // A fresh USER is assigned before the request, so the previous account's username
            // never survives; its fields are filled only when request.ok.
            data.user = new ApplicationData.USER();
            MouseWait();
            try
            {
                // Both credentials are URL-escaped before being appended as query parameters.
                var request = utility.adb.request(config.url("/service_arcade.php?ajax=ixvivan_login&user_name=" + Utility.EscapeUrlParameter(config.website.user_name) + "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token)), browser);
                if (request.ok)
                {
                    data.user.username = request.getString("user/username");
                    data.user.videosnaps_nickname = request.getString("user/videosnaps_nickname");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown and swallowed, so the cursor reset and both refreshes below
                // always run.
                utility.ShowError(config.term("Errore durante l'accesso al sito", "Error logging in to the site"), ex);
            }
            MouseDefault();

            // Called whatever the outcome, so the main window re-evaluates its operations after
            // every attempt.
            main.AbilitaOperazioni();
            MostraUtente();
        }

        private void MostraUtente()
        {
            if (data.user.is_logged)
                lblStato.Text = config.term("Collegato come ", "Logged in as ") + data.user.username;
            else
                lblStato.Text = config.term("Non collegato", "Not logged in");
        }

        private void frmHome_FormClosing(object sender, FormClosingEventArgs e)
        {
            SalvaImpostazioni();
        }

        // Etichetta e campo di una riga della maschera
        private Label Etichetta(int y)
        {
            // Labels sit 3 pixels below their field's top and end at x 170, leaving a 10-pixel gap
            // before fields at x 180; row 60 puts the label at y 63.
            var label = new Label { Location = new Point(20, y + 3), Size = new Size(150, 20), TextAlign = ContentAlignment.MiddleRight, BackColor = Color.Transparent };
            pnlFinestra.Controls.Add(label);
            return label;
        }

        private TextBox Campo(int y)
        {
            var textBox = new TextBox { Location = new Point(180, y), Size = new Size(300, 20), MaxLength = 255 };
            pnlFinestra.Controls.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// The fill panel is added before the title. WinForms docks the last added control first,
        /// so the title takes the top 40 pixels and the panel fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitolo = new Label();
            pnlFinestra = new Panel();
            SuspendLayout();

            lblTitolo.BackColor = Color.Transparent;
            lblTitolo.Dock = DockStyle.Top;
            lblTitolo.Font = new Font("Arial Rounded MT Bold", 18F);
            lblTitolo.ForeColor = Color.FromArgb(96, 0, 0);
            lblTitolo.Padding = new Padding(10, 0, 0, 0);
            lblTitolo.Size = new Size(714, 40);
            lblTitolo.TextAlign = ContentAlignment.MiddleLeft;

            pnlFinestra.AutoScroll = true;
            pnlFinestra.BackColor = Color.Transparent;
            pnlFinestra.Dock = DockStyle.Fill;

            lblOnline = Etichetta(20);
            cboOnline = new ComboBox { Location = new Point(180, 20), Size = new Size(150, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            pnlFinestra.Controls.Add(cboOnline);
            lblNome = Etichetta(60);
            txtNome = Campo(60);
            lblMail = Etichetta(90);
            txtMail = Campo(90);
            lblComputer = Etichetta(120);
            txtComputer = Campo(120);
            lblUtente = Etichetta(170);
            txtUtente = Campo(170);
            lblToken = Etichetta(200);
            txtToken = Campo(200);
            txtToken.UseSystemPasswordChar = true;
            chkAutologin = new CheckBox { Location = new Point(180, 230), Size = new Size(300, 20), BackColor = Color.Transparent };
            pnlFinestra.Controls.Add(chkAutologin);
            cmdLogin = new Button { Location = new Point(180, 260), Size = new Size(100, 26), UseVisualStyleBackColor = true };
            cmdLogin.Click += cmdLogin_Click;
            pnlFinestra.Controls.Add(cmdLogin);
            lblStato = new Label { Location = new Point(290, 263), Size = new Size(300, 20), BackColor = Color.Transparent, Font = new Font(Font, FontStyle.Bold) };
            pnlFinestra.Controls.Add(lblStato);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(246, 235, 231);
            BackgroundImage = IxviVan.Properties.Resources.gradient_brown;
            ClientSize = new Size(714, 487);
            Controls.Add(pnlFinestra);
            Controls.Add(lblTitolo);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmHome";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "frmHome";
            FormClosing += frmHome_FormClosing;
            Load += frmHome_Load;
            ResumeLayout(false);
        }
    }
}
