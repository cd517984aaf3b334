/*
 * Asks for a registration code for the device owner and lets the player register, play on or quit.
 * The constructor shows Configuration.DeviceOwner and swaps the prompt when the registration state
 * is OwnerChanged. Register closes the form only when Configuration.Register accepts the code,
 * Continue just closes, and Exit sets closeApp before closing, so the caller reads CloseApp true
 * once the form is gone. The input panel stays enabled from construction until the form starts
 * closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lines
{
    /// <summary>
    /// Registration prompt shown while the game is unregistered. A code is entered for the
    /// device owner's name; read CloseApp after the form closes.
    /// </summary>
    internal class frmRegistration : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lReg;
        private Label lOwner;
        private TextBox txtCode;
        private Button bRegister;
        private Button bContinue;
        private Button bExit;
        private Microsoft.WindowsCE.Forms.InputPanel inputBox;
        private bool closeApp = false;

        internal frmRegistration()
        {
            InitializeComponent();
            this.lOwner.Text = Configuration.DeviceOwner;
            // A code registered for the previous owner's name no longer fits the device.
            if (Configuration.Registrated == Configuration.RegistratedResult.OwnerChanged)
                this.lReg.Text = Resorces.lRegOwnerChange_EN;
            this.inputBox.Enabled = true;
        }

        /// <summary>
        /// True when the player chose to quit the game instead of playing on.
        /// </summary>
        internal bool CloseApp
        {
            get { return this.closeApp; }
        }

        private void bRegister_Click(object sender, EventArgs e)
        {
            // A wrong code leaves the form open for another try.
            if (Configuration.Register(this.txtCode.Text))
            {
                MessageBox.Show(Resorces.msgRegSuccesful_EN, Resorces.msgReg);
                this.Close();
            }
        }

        private void bContinue_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void bExit_Click(object sender, EventArgs e)
        {
            // Set before Close so the flag already holds when the closing events run and the
            // caller resumes.
            this.closeApp = true;
            this.Close();
        }

        private void frmRegistration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing runs for every way the form shuts, a close from the title bar included, so
            // the panel is switched off on each.
            this.inputBox.Enabled = false;
        }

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
            this.lReg = new Label();
            this.lOwner = new Label();
            this.txtCode = new TextBox();
            this.bRegister = new Button();
            this.bContinue = new Button();
            this.bExit = new Button();
            this.components = new System.ComponentModel.Container();
            this.inputBox = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // lReg
            // 
            this.lReg.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lReg.Location = new Point(10, 18);
            this.lReg.Name = "lReg";
            this.lReg.Size = new Size(220, 70);
            this.lReg.Text = "This copy is not registered.\r\nEnter the registration code given for the owner:";
            this.lReg.TextAlign = ContentAlignment.TopCenter;
            // 
            // lOwner
            // 
            this.lOwner.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            this.lOwner.Location = new Point(10, 92);
            this.lOwner.Name = "lOwner";
            this.lOwner.Size = new Size(220, 20);
            this.lOwner.TextAlign = ContentAlignment.TopCenter;
            // 
            // txtCode
            // 
            this.txtCode.Location = new Point(42, 120);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new Size(156, 21);
            this.txtCode.TabIndex = 0;
            // 
            // bRegister
            // 
            this.bRegister.BackColor = Color.Gray;
            this.bRegister.ForeColor = Color.White;
            this.bRegister.Location = new Point(42, 150);
            this.bRegister.Name = "bRegister";
            this.bRegister.Size = new Size(156, 26);
            this.bRegister.TabIndex = 1;
            this.bRegister.Text = "Register";
            this.bRegister.Click += new EventHandler(this.bRegister_Click);
            // 
            // bContinue
            // 
            this.bContinue.BackColor = Color.Gray;
            this.bContinue.ForeColor = Color.White;
            this.bContinue.Location = new Point(42, 190);
            this.bContinue.Name = "bContinue";
            this.bContinue.Size = new Size(156, 26);
            this.bContinue.TabIndex = 2;
            this.bContinue.Text = "Continue playing";
            this.bContinue.Click += new EventHandler(this.bContinue_Click);
            // 
            // bExit
            // 
            this.bExit.BackColor = Color.Gray;
            this.bExit.ForeColor = Color.White;
            this.bExit.Location = new Point(42, 225);
            this.bExit.Name = "bExit";
            this.bExit.Size = new Size(156, 26);
            this.bExit.TabIndex = 3;
            this.bExit.Text = "Exit";
            this.bExit.Click += new EventHandler(this.bExit_Click);
            // 
            // frmRegistration
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(224, 224, 224);
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.bExit);
            this.Controls.Add(this.bContinue);
            this.Controls.Add(this.bRegister);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.lOwner);
            this.Controls.Add(this.lReg);
            this.Location = new Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "frmRegistration";
            this.Text = "Registration";
            this.WindowState = FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmRegistration_Closing);
            this.ResumeLayout(false);
        }
    }
}
