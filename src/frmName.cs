/*
 * Full-screen dialog that asks for a nickname of at most five characters, shown between two
 * stretched side images. The soft input panel is enabled when the form is built and disabled when
 * it closes. OK only closes the form, and the caller reads the typed text through Ime afterwards.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lines
{
    internal class frmName : Form
    {
        private System.ComponentModel.IContainer components;
        private Button bOk;
        private TextBox txtName;
        private Label lName;
        private MainMenu mainMenu1;
        private PictureBox pLeft;
        private PictureBox pRight;
        private Microsoft.WindowsCE.Forms.InputPanel inputBox;

        internal frmName()
        {
            InitializeComponent();
            this.inputBox.Enabled = true;
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        internal string Ime
        {
            get { return this.txtName.Text; }
        }

        private void frmName_Paint(object sender, PaintEventArgs e)
        {
            this.pLeft.Refresh();
            this.pRight.Refresh();
        }

        /// <summary>
        /// Disables the input panel however the form is closed, not only through OK.
        /// </summary>
        private void frmName_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmName));
            this.bOk = new Button();
            this.txtName = new TextBox();
            this.lName = new Label();
            this.mainMenu1 = new MainMenu();
            this.pLeft = new PictureBox();
            this.pRight = new PictureBox();
            this.components = new System.ComponentModel.Container();
            this.inputBox = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // bOk
            // 
            this.bOk.BackColor = Color.Gray;
            this.bOk.ForeColor = Color.White;
            this.bOk.Location = new Point(156, 82);
            this.bOk.Name = "bOk";
            this.bOk.Size = new Size(43, 21);
            this.bOk.TabIndex = 0;
            this.bOk.Text = "OK";
            this.bOk.Click += new EventHandler(this.bOk_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new Point(42, 82);
            this.txtName.MaxLength = 5;
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(108, 21);
            this.txtName.TabIndex = 0;
            // 
            // lName
            // 
            this.lName.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            this.lName.Location = new Point(23, 18);
            this.lName.Name = "lName";
            this.lName.Size = new Size(195, 53);
            this.lName.Text = "Congratulation, new record achieved!\r\nYour nick:";
            this.lName.TextAlign = ContentAlignment.TopCenter;
            // 
            // pLeft
            // 
            this.pLeft.Dock = DockStyle.Left;
            this.pLeft.Image = (Image)resources.GetObject("pLeft.Image");
            this.pLeft.Location = new Point(0, 0);
            this.pLeft.Name = "pLeft";
            this.pLeft.Size = new Size(20, 294);
            this.pLeft.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // pRight
            // 
            this.pRight.Dock = DockStyle.Right;
            this.pRight.Image = (Image)resources.GetObject("pRight.Image");
            this.pRight.Location = new Point(220, 0);
            this.pRight.Name = "pRight";
            this.pRight.Size = new Size(20, 294);
            this.pRight.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // frmName
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(224, 224, 224);
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.pRight);
            this.Controls.Add(this.pLeft);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.lName);
            this.Location = new Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmName";
            this.Text = "New Record";
            this.WindowState = FormWindowState.Maximized;
            this.Paint += new PaintEventHandler(this.frmName_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmName_Closing);
            this.ResumeLayout(false);
        }

    }
}
