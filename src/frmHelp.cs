/*
 * Shows the help page in a maximized form: a web browser fills the area below a top strip holding
 * an image and an OK button that closes the form.
 */
using System;
using System.Windows.Forms;

namespace Lines {
    /// <summary>
    /// Forma za prikaz pomoci aplikacije.
    /// </summary>
    internal class frmHelp : Form {
        /// <summary>
        /// Container for designer components, disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webHelp;
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.PictureBox pTop;

        /// <summary>
        /// Oslobađa korišćene resurse.
        /// </summary>
        /// <param name="disposing">true ako treba osloboditi spoljašnje resurse</param>
        protected override void Dispose(bool disposing) {
            // The designer container is released only on explicit disposal, not from the
            // finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Obavezna metoda za podršku dizajnera.
        /// Izmene sadržaja metode InitializeComponent nisu dozvoljene.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHelp));
            this.webHelp = new System.Windows.Forms.WebBrowser();
            this.panTop = new System.Windows.Forms.Panel();
            this.bOK = new System.Windows.Forms.Button();
            this.pTop = new System.Windows.Forms.PictureBox();
            this.panTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // webHelp
            // 
            this.webHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webHelp.Location = new System.Drawing.Point(0, 20);
            this.webHelp.Name = "webHelp";
            this.webHelp.Size = new System.Drawing.Size(240, 300);
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.bOK);
            this.panTop.Controls.Add(this.pTop);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(240, 20);
            // 
            // bOK
            // 
            this.bOK.BackColor = System.Drawing.Color.Gray;
            this.bOK.ForeColor = System.Drawing.Color.White;
            this.bOK.Location = new System.Drawing.Point(199, 0);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(41, 20);
            this.bOK.TabIndex = 52;
            this.bOK.Text = " OK";
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // pTop
            // 
            this.pTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pTop.Image = ((System.Drawing.Image)(resources.GetObject("pTop.Image")));
            this.pTop.Location = new System.Drawing.Point(0, 0);
            this.pTop.Name = "pTop";
            this.pTop.Size = new System.Drawing.Size(240, 20);
            // 
            // frmHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.webHelp);
            this.Controls.Add(this.panTop);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmHelp";
            this.Text = "Help";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Inicijalzuje formu za prikaz pomoci aplikacije.
        /// </summary>
        internal frmHelp() {
            InitializeComponent();
            // The page is a local file, lines.htm in the Windows folder, so help shows only if
            // that file is present there.
            webHelp.Url = new Uri("file://\\Windows\\lines.htm");
        }

        /// <summary>
        /// Zatvaranje forme za prikaz pomoci.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        private void bOK_Click(object sender, EventArgs e) {
            Close();
        }
    }
}
