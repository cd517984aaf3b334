/*
 * Shows per-level game statistics in a tree whose designer code builds eight level nodes with six
 * placeholder children each; the constructor overwrites those children with values read from
 * Configuration for levels 1 to 8, and OK closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lines
{
	internal class frmStatistics : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeStats;
		private System.Windows.Forms.Panel panTop;
		private System.Windows.Forms.PictureBox pTop;
		private System.Windows.Forms.Button bOK;


		internal frmStatistics()
		{
			InitializeComponent();

			// Level l fills top node l-1, so InitializeComponent must run first and the tree
			// layout must stay eight by six.
			for (int l = 1; l <= 8; l++)
			{
				int b = Lines.Configuration.getBalls(l);
				int g = Lines.Configuration.getGames(l);
				int s = Lines.Configuration.getScores(l);

				treeStats.Nodes[l-1].Nodes[0].Text = "Total games: " + g;
				treeStats.Nodes[l-1].Nodes[1].Text = "Total balls:" + b;
				// Integer division truncates, e.g. 25 balls over 4 games shows 6; zero games shows
				// 0.
				treeStats.Nodes[l-1].Nodes[2].Text = "Average balls per game:" + (g>0?(b/g):0);
				treeStats.Nodes[l-1].Nodes[3].Text = "Total pointed balls:" + s;
				treeStats.Nodes[l-1].Nodes[4].Text = "Average pointed balls per game:" + (g>0?(s/g):0);
				treeStats.Nodes[l-1].Nodes[5].Text = Lines.Configuration.getName(l) + " " + Lines.Configuration.getScore(l);
			}
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStatistics));
			this.treeStats = new System.Windows.Forms.TreeView();
			this.panTop = new System.Windows.Forms.Panel();
			this.pTop = new System.Windows.Forms.PictureBox();
			this.bOK = new System.Windows.Forms.Button();
			this.panTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeStats
			// 
			this.treeStats.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeStats.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.treeStats.Location = new System.Drawing.Point(0, 20);
			this.treeStats.Name = "treeStats";
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode();
			treeNode1.BackColor = System.Drawing.Color.Transparent;
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode();
			treeNode2.Text = "Node11";
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode();
			treeNode3.Text = "Node12";
			System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode();
			treeNode4.ForeColor = System.Drawing.Color.Red;
			treeNode4.Text = "Node13";
			System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode();
			treeNode5.Text = "Node14";
			System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode();
			treeNode6.ForeColor = System.Drawing.Color.Red;
			treeNode6.Text = "Node15";
			System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode();
			treeNode7.ForeColor = System.Drawing.Color.Blue;
			treeNode7.Text = "Node0";
			treeNode1.Nodes.Add(treeNode2);
			treeNode1.Nodes.Add(treeNode3);
			treeNode1.Nodes.Add(treeNode4);
			treeNode1.Nodes.Add(treeNode5);
			treeNode1.Nodes.Add(treeNode6);
			treeNode1.Nodes.Add(treeNode7);
			treeNode1.Text = "Easy";
			System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode();
			System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode();
			treeNode9.Text = "Node16";
			System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode();
			treeNode10.Text = "Node17";
			System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode();
			treeNode11.ForeColor = System.Drawing.Color.Red;
			treeNode11.Text = "Node18";
			System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode();
			treeNode12.Text = "Node19";
			System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode();
			treeNode13.ForeColor = System.Drawing.Color.Red;
			treeNode13.Text = "Node20";
			System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode();
			treeNode14.ForeColor = System.Drawing.Color.Blue;
			treeNode14.Text = "Node2";
			treeNode8.Nodes.Add(treeNode9);
			treeNode8.Nodes.Add(treeNode10);
			treeNode8.Nodes.Add(treeNode11);
			treeNode8.Nodes.Add(treeNode12);
			treeNode8.Nodes.Add(treeNode13);
			treeNode8.Nodes.Add(treeNode14);
			treeNode8.Text = "Fun";
			System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode();
			System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode();
			treeNode16.Text = "Node21";
			System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode();
			treeNode17.Text = "Node22";
			System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode();
			treeNode18.ForeColor = System.Drawing.Color.Red;
			treeNode18.Text = "Node23";
			System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode();
			treeNode19.Text = "Node24";
			System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode();
			treeNode20.ForeColor = System.Drawing.Color.Red;
			treeNode20.Text = "Node25";
			System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode();
			treeNode21.ForeColor = System.Drawing.Color.Blue;
			treeNode21.Text = "Node3";
			treeNode15.Nodes.Add(treeNode16);
			treeNode15.Nodes.Add(treeNode17);
			treeNode15.Nodes.Add(treeNode18);
			treeNode15.Nodes.Add(treeNode19);
			treeNode15.Nodes.Add(treeNode20);
			treeNode15.Nodes.Add(treeNode21);
			treeNode15.Text = "Challenging";
			System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode();
			System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode();
			treeNode23.Text = "Node26";
			System.Windows.Forms.TreeNode treeNode24 = new System.Windows.Forms.TreeNode();
			treeNode24.Text = "Node27";
			System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode();
			treeNode25.ForeColor = System.Drawing.Color.Red;
			treeNode25.Text = "Node28";
			System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode();
			treeNode26.Text = "Node29";
			System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode();
			treeNode27.ForeColor = System.Drawing.Color.Red;
			treeNode27.Text = "Node30";
			System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode();
			treeNode28.ForeColor = System.Drawing.Color.Blue;
			treeNode28.Text = "Node4";
			treeNode22.Nodes.Add(treeNode23);
			treeNode22.Nodes.Add(treeNode24);
			treeNode22.Nodes.Add(treeNode25);
			treeNode22.Nodes.Add(treeNode26);
			treeNode22.Nodes.Add(treeNode27);
			treeNode22.Nodes.Add(treeNode28);
			treeNode22.Text = "Profesional";
			System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode();
			treeNode29.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode();
			treeNode30.Text = "Node31";
			System.Windows.Forms.TreeNode treeNode31 = new System.Windows.Forms.TreeNode();
			treeNode31.Text = "Node32";
			System.Windows.Forms.TreeNode treeNode32 = new System.Windows.Forms.TreeNode();
			treeNode32.ForeColor = System.Drawing.Color.Red;
			treeNode32.Text = "Node33";
			System.Windows.Forms.TreeNode treeNode33 = new System.Windows.Forms.TreeNode();
			treeNode33.Text = "Node34";
			System.Windows.Forms.TreeNode treeNode34 = new System.Windows.Forms.TreeNode();
			treeNode34.ForeColor = System.Drawing.Color.Red;
			treeNode34.Text = "Node35";
			System.Windows.Forms.TreeNode treeNode35 = new System.Windows.Forms.TreeNode();
			treeNode35.ForeColor = System.Drawing.Color.Blue;
			treeNode35.Text = "Node8";
			treeNode29.Nodes.Add(treeNode30);
			treeNode29.Nodes.Add(treeNode31);
			treeNode29.Nodes.Add(treeNode32);
			treeNode29.Nodes.Add(treeNode33);
			treeNode29.Nodes.Add(treeNode34);
			treeNode29.Nodes.Add(treeNode35);
			treeNode29.Text = "Easy++";
			System.Windows.Forms.TreeNode treeNode36 = new System.Windows.Forms.TreeNode();
			treeNode36.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			System.Windows.Forms.TreeNode treeNode37 = new System.Windows.Forms.TreeNode();
			treeNode37.Text = "Node36";
			System.Windows.Forms.TreeNode treeNode38 = new System.Windows.Forms.TreeNode();
			treeNode38.Text = "Node37";
			System.Windows.Forms.TreeNode treeNode39 = new System.Windows.Forms.TreeNode();
			treeNode39.ForeColor = System.Drawing.Color.Red;
			treeNode39.Text = "Node38";
			System.Windows.Forms.TreeNode treeNode40 = new System.Windows.Forms.TreeNode();
			treeNode40.Text = "Node39";
			System.Windows.Forms.TreeNode treeNode41 = new System.Windows.Forms.TreeNode();
			treeNode41.ForeColor = System.Drawing.Color.Red;
			treeNode41.Text = "Node40";
			System.Windows.Forms.TreeNode treeNode42 = new System.Windows.Forms.TreeNode();
			treeNode42.ForeColor = System.Drawing.Color.Blue;
			treeNode42.Text = "Node6";
			treeNode36.Nodes.Add(treeNode37);
			treeNode36.Nodes.Add(treeNode38);
			treeNode36.Nodes.Add(treeNode39);
			treeNode36.Nodes.Add(treeNode40);
			treeNode36.Nodes.Add(treeNode41);
			treeNode36.Nodes.Add(treeNode42);
			treeNode36.Text = "Fun++";
			System.Windows.Forms.TreeNode treeNode43 = new System.Windows.Forms.TreeNode();
			treeNode43.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			System.Windows.Forms.TreeNode treeNode44 = new System.Windows.Forms.TreeNode();
			treeNode44.Text = "Node46";
			System.Windows.Forms.TreeNode treeNode45 = new System.Windows.Forms.TreeNode();
			treeNode45.Text = "Node47";
			System.Windows.Forms.TreeNode treeNode46 = new System.Windows.Forms.TreeNode();
			treeNode46.ForeColor = System.Drawing.Color.Red;
			treeNode46.Text = "Node48";
			System.Windows.Forms.TreeNode treeNode47 = new System.Windows.Forms.TreeNode();
			treeNode47.Text = "Node49";
			System.Windows.Forms.TreeNode treeNode48 = new System.Windows.Forms.TreeNode();
			treeNode48.ForeColor = System.Drawing.Color.Red;
			treeNode48.Text = "Node50";
			System.Windows.Forms.TreeNode treeNode49 = new System.Windows.Forms.TreeNode();
			treeNode49.ForeColor = System.Drawing.Color.Blue;
			treeNode49.Text = "Node9";
			treeNode43.Nodes.Add(treeNode44);
			treeNode43.Nodes.Add(treeNode45);
			treeNode43.Nodes.Add(treeNode46);
			treeNode43.Nodes.Add(treeNode47);
			treeNode43.Nodes.Add(treeNode48);
			treeNode43.Nodes.Add(treeNode49);
			treeNode43.Text = "Challenging++";
			System.Windows.Forms.TreeNode treeNode50 = new System.Windows.Forms.TreeNode();
			treeNode50.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			System.Windows.Forms.TreeNode treeNode51 = new System.Windows.Forms.TreeNode();
			treeNode51.Text = "Node10";
			System.Windows.Forms.TreeNode treeNode52 = new System.Windows.Forms.TreeNode();
			treeNode52.Text = "Node11";
			System.Windows.Forms.TreeNode treeNode53 = new System.Windows.Forms.TreeNode();
			treeNode53.ForeColor = System.Drawing.Color.Red;
			treeNode53.Text = "Node12";
			System.Windows.Forms.TreeNode treeNode54 = new System.Windows.Forms.TreeNode();
			treeNode54.Text = "Node13";
			System.Windows.Forms.TreeNode treeNode55 = new System.Windows.Forms.TreeNode();
			treeNode55.ForeColor = System.Drawing.Color.Red;
			treeNode55.Text = "Node14";
			System.Windows.Forms.TreeNode treeNode56 = new System.Windows.Forms.TreeNode();
			treeNode56.ForeColor = System.Drawing.Color.Blue;
			treeNode56.Text = "Node15";
			treeNode50.Nodes.Add(treeNode51);
			treeNode50.Nodes.Add(treeNode52);
			treeNode50.Nodes.Add(treeNode53);
			treeNode50.Nodes.Add(treeNode54);
			treeNode50.Nodes.Add(treeNode55);
			treeNode50.Nodes.Add(treeNode56);
			treeNode50.Text = "Profesional++";
			this.treeStats.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				  treeNode1,
																				  treeNode8,
																				  treeNode15,
																				  treeNode22,
																				  treeNode29,
																				  treeNode36,
																				  treeNode43,
																				  treeNode50});
			this.treeStats.PathSeparator = "";
			this.treeStats.Size = new System.Drawing.Size(240, 300);
			this.treeStats.TabIndex = 0;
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
			// pTop
			// 
			this.pTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pTop.Image = ((System.Drawing.Image)(resources.GetObject("pTop.Image")));
			this.pTop.Location = new System.Drawing.Point(0, 0);
			this.pTop.Name = "pTop";
			this.pTop.Size = new System.Drawing.Size(240, 20);
			// 
			// bOK
			// 
			this.bOK.BackColor = System.Drawing.Color.Gray;
			this.bOK.Dock = System.Windows.Forms.DockStyle.Right;
			this.bOK.ForeColor = System.Drawing.Color.White;
			this.bOK.Location = new System.Drawing.Point(191, 0);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(49, 20);
			this.bOK.TabIndex = 52;
			this.bOK.Text = " OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// frmStatistics
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.treeStats);
			this.Controls.Add(this.panTop);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "frmStatistics";
			this.Text = "Statistike";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.panTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
