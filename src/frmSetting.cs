/*
 * A Windows CE options screen for the Lines game, which loads current Configuration values into
 * its controls and writes most edits straight back to Configuration as the player makes them.
 * Level and all-direction changes ask for confirmation unless a new game is already pending, and
 * they raise the NeedNewGame and NeedRedraw flags that the owner can read after the form closes.
 * Three header pictures act as an accordion: clicking one starts a 50 ms timer that slides the
 * panels 21 pixels per tick, and activeOption records which section is open. Closing the form
 * always runs SaveChanges, which also turns ballColorChanged into a changed flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Lines
{
	/// <summary>
	/// Summary description for frmSetting.
	/// </summary>
	internal class frmSetting : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pGame;
		private System.Windows.Forms.PictureBox pSettings;
		private System.Windows.Forms.Button bStatistics;
		private System.Windows.Forms.PictureBox pVideo;
		private System.Windows.Forms.Label lAbout;
		private System.Windows.Forms.PictureBox pLeft;
		private System.Windows.Forms.Panel panSettings;
		private System.Windows.Forms.CheckBox chkAutoSave;
		private System.Windows.Forms.Button bCleanStatistic;
		private System.Windows.Forms.Button bCleanRecords;
		private System.Windows.Forms.Panel panVideo;
		private System.Windows.Forms.ComboBox comFigure;
		private System.Windows.Forms.Label lFigure;
		private System.Windows.Forms.CheckBox chkFlaingScore;
		private System.Windows.Forms.ComboBox comBallSpeed;
		private System.Windows.Forms.Label lBallSpeed;
		private System.Windows.Forms.CheckBox chkSound;
		private System.Windows.Forms.Panel panGame;
		private System.Windows.Forms.RadioButton radio4;
		private System.Windows.Forms.CheckBox chkSkracivanje;
		private System.Windows.Forms.RadioButton radio3;
		private System.Windows.Forms.RadioButton radio2;
		private System.Windows.Forms.RadioButton radio1;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Timer tmrGame;
		private System.Windows.Forms.Timer tmrSettings;
		private System.Windows.Forms.Timer tmrVideo;
		private System.Windows.Forms.Panel panMask;
		private System.Windows.Forms.Button bHelp;
		private System.Windows.Forms.Label lReg;

		bool needNewGame = false;
		bool needRedraw = false;
		bool isNewGame = false;
		bool soundChanged = false;
		internal bool BallColorChanged
		{
			get
			{
				return ballColorChanged;
			}
			set
			{
				ballColorChanged = value;
			}
		}
		/// <summary>
		/// Holds a snapshot of ColorBalls taken at construction. SaveChanges later compares it with
		/// the current value, so after closing it means "shape setting changed".
		/// </summary>
		bool ballColorChanged = Configuration.ColorBalls;
		bool autoSave = false;
		internal bool AutoSave
		{
			get
			{
				return autoSave;
			}
			set
			{
				autoSave = value;
			}
		}
		internal bool IsNewGame
		{
			get
			{
				return isNewGame;
			}
			set
			{
				isNewGame = value;
			}
		}

		internal bool NeedNewGame
		{
			get
			{
				return needNewGame;
			}
			set
			{
				needNewGame = value;
			}
		}

		internal bool NeedRedraw
		{
			get
			{
				return needRedraw;
			}
			set
			{
				needRedraw = value;
			}
		}

		internal bool SoundChanged
		{
			get
			{
				return soundChanged;
			}
			set
			{
				soundChanged = value;
			}
		}
		/// <summary>
		/// Setting the radio buttons and check boxes here fires their change handlers. The level
		/// and all-direction handlers see no difference from Configuration, so they neither prompt
		/// nor raise flags during loading.
		/// </summary>
		internal frmSetting(bool newGame)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            if (Configuration.Registrated == Configuration.RegistratedResult.Register)
            {
                lReg.Text = Resorces.lSettingsRegistrated + Configuration.RegName;
            }
			else
            {
                lReg.Text = Resorces.lSettingsNoRegistrated;
            }
            // Stretches the left strip to the form height, which follows the maximized window
            // rather than the designer's 320.
            pLeft.Height = Height;
			isNewGame = newGame;
			switch(Configuration.GameLevel)
			{
				case Configuration.Level.Easy:
					radio1.Checked = true;
					break;
				case Configuration.Level.Fun:
					radio2.Checked = true;
					break;
				case Configuration.Level.Challenging:
					radio3.Checked = true;
					break;
				case Configuration.Level.Profesional:
					radio4.Checked = true;
					break;
			}
			chkSound.Checked = Configuration.Sound;
			// Loading the check box is not a toggle by the player.
			soundChanged = false;
			// Maps the stored speed onto the three combo entries. Fast is 50 or less, Slow is 300
			// or more, and anything between (for example 150) is Normal. This is the inverse of
			// comBallSpeed_SelectedIndexChanged.
			if(Configuration.BallSpeed <= 50)
			{
				comBallSpeed.SelectedIndex = 0;
			}
				else
				if(Configuration.BallSpeed >= 300)
				{
				comBallSpeed.SelectedIndex = 2;
				}
				else
				{
				comBallSpeed.SelectedIndex = 1;
				}
			chkSkracivanje.Checked = Configuration.AllDirection;
			chkFlaingScore.Checked = Configuration.FlaingScore;
			autoSave = Configuration.AutoSave;
			chkAutoSave.Checked = autoSave;
			comFigure.SelectedIndex = (Configuration.ColorBalls==true?0:1);		
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Initial positions show the Game section open: panGame sits under pGame, while the
		/// Settings and Video headers and panels sit low on the form. This matches activeOption's
		/// starting value of Game.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetting));
			this.pGame = new System.Windows.Forms.PictureBox();
			this.pSettings = new System.Windows.Forms.PictureBox();
			this.bStatistics = new System.Windows.Forms.Button();
			this.pVideo = new System.Windows.Forms.PictureBox();
			this.lAbout = new System.Windows.Forms.Label();
			this.pLeft = new System.Windows.Forms.PictureBox();
			this.panSettings = new System.Windows.Forms.Panel();
			this.chkAutoSave = new System.Windows.Forms.CheckBox();
			this.bCleanStatistic = new System.Windows.Forms.Button();
			this.bCleanRecords = new System.Windows.Forms.Button();
			this.panVideo = new System.Windows.Forms.Panel();
			this.comFigure = new System.Windows.Forms.ComboBox();
			this.lFigure = new System.Windows.Forms.Label();
			this.chkFlaingScore = new System.Windows.Forms.CheckBox();
			this.comBallSpeed = new System.Windows.Forms.ComboBox();
			this.lBallSpeed = new System.Windows.Forms.Label();
			this.chkSound = new System.Windows.Forms.CheckBox();
			this.panGame = new System.Windows.Forms.Panel();
			this.radio4 = new System.Windows.Forms.RadioButton();
			this.chkSkracivanje = new System.Windows.Forms.CheckBox();
			this.radio3 = new System.Windows.Forms.RadioButton();
			this.radio2 = new System.Windows.Forms.RadioButton();
			this.radio1 = new System.Windows.Forms.RadioButton();
			this.bOK = new System.Windows.Forms.Button();
			this.tmrGame = new System.Windows.Forms.Timer();
			this.tmrSettings = new System.Windows.Forms.Timer();
			this.tmrVideo = new System.Windows.Forms.Timer();
			this.panMask = new System.Windows.Forms.Panel();
			this.bHelp = new System.Windows.Forms.Button();
			this.lReg = new System.Windows.Forms.Label();
			this.panSettings.SuspendLayout();
			this.panVideo.SuspendLayout();
			this.panGame.SuspendLayout();
			this.SuspendLayout();
			// 
			// pGame
			// 
			this.pGame.Image = ((System.Drawing.Image)(resources.GetObject("pGame.Image")));
			this.pGame.Location = new System.Drawing.Point(2, 64);
			this.pGame.Name = "pGame";
			this.pGame.Size = new System.Drawing.Size(218, 21);
			this.pGame.Click += new System.EventHandler(this.pGame_Click);
			// 
			// pSettings
			// 
			this.pSettings.Image = ((System.Drawing.Image)(resources.GetObject("pSettings.Image")));
			this.pSettings.Location = new System.Drawing.Point(2, 192);
			this.pSettings.Name = "pSettings";
			this.pSettings.Size = new System.Drawing.Size(218, 21);
			this.pSettings.Click += new System.EventHandler(this.pSettings_Click);
			// 
			// bStatistics
			// 
			this.bStatistics.BackColor = System.Drawing.Color.White;
			this.bStatistics.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.bStatistics.Location = new System.Drawing.Point(35, 36);
			this.bStatistics.Name = "bStatistics";
			this.bStatistics.Size = new System.Drawing.Size(180, 22);
			this.bStatistics.TabIndex = 29;
			this.bStatistics.Text = "Statistics";
			this.bStatistics.Click += new System.EventHandler(this.bStatistics_Click);
			// 
			// pVideo
			// 
			this.pVideo.Image = ((System.Drawing.Image)(resources.GetObject("pVideo.Image")));
			this.pVideo.Location = new System.Drawing.Point(2, 215);
			this.pVideo.Name = "pVideo";
			this.pVideo.Size = new System.Drawing.Size(218, 21);
			this.pVideo.Click += new System.EventHandler(this.pVideo_Click);
			// 
			// lAbout
			// 
			this.lAbout.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.lAbout.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lAbout.Location = new System.Drawing.Point(26, 12);
			this.lAbout.Name = "lAbout";
			this.lAbout.Size = new System.Drawing.Size(187, 25);
			this.lAbout.Text = "Petar Horvat c2006\r\ncontact: contact@author.example";
			// 
			// pLeft
			// 
			this.pLeft.Image = ((System.Drawing.Image)(resources.GetObject("pLeft.Image")));
			this.pLeft.Location = new System.Drawing.Point(0, 0);
			this.pLeft.Name = "pLeft";
			this.pLeft.Size = new System.Drawing.Size(20, 320);
			// 
			// panSettings
			// 
			this.panSettings.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.panSettings.Controls.Add(this.chkAutoSave);
			this.panSettings.Controls.Add(this.bCleanStatistic);
			this.panSettings.Controls.Add(this.bCleanRecords);
			this.panSettings.Location = new System.Drawing.Point(27, 214);
			this.panSettings.Name = "panSettings";
			this.panSettings.Size = new System.Drawing.Size(194, 130);
			// 
			// chkAutoSave
			// 
			this.chkAutoSave.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.chkAutoSave.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.chkAutoSave.Location = new System.Drawing.Point(3, 4);
			this.chkAutoSave.Name = "chkAutoSave";
			this.chkAutoSave.Size = new System.Drawing.Size(152, 20);
			this.chkAutoSave.TabIndex = 42;
			this.chkAutoSave.Text = "Auto save on exit";
			this.chkAutoSave.CheckStateChanged += new System.EventHandler(this.chkAutoSave_CheckStateChanged);
			// 
			// bCleanStatistic
			// 
			this.bCleanStatistic.BackColor = System.Drawing.Color.White;
			this.bCleanStatistic.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.bCleanStatistic.Location = new System.Drawing.Point(7, 51);
			this.bCleanStatistic.Name = "bCleanStatistic";
			this.bCleanStatistic.Size = new System.Drawing.Size(180, 22);
			this.bCleanStatistic.TabIndex = 41;
			this.bCleanStatistic.Text = "Reset statistic";
			this.bCleanStatistic.Click += new System.EventHandler(this.bCleanStatistic_Click);
			// 
			// bCleanRecords
			// 
			this.bCleanRecords.BackColor = System.Drawing.Color.White;
			this.bCleanRecords.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.bCleanRecords.Location = new System.Drawing.Point(7, 25);
			this.bCleanRecords.Name = "bCleanRecords";
			this.bCleanRecords.Size = new System.Drawing.Size(180, 22);
			this.bCleanRecords.TabIndex = 40;
			this.bCleanRecords.Text = "Reset top scores";
			this.bCleanRecords.Click += new System.EventHandler(this.bCleanRecords_Click);
			// 
			// panVideo
			// 
			this.panVideo.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.panVideo.Controls.Add(this.comFigure);
			this.panVideo.Controls.Add(this.lFigure);
			this.panVideo.Controls.Add(this.chkFlaingScore);
			this.panVideo.Controls.Add(this.comBallSpeed);
			this.panVideo.Controls.Add(this.lBallSpeed);
			this.panVideo.Controls.Add(this.chkSound);
			this.panVideo.Location = new System.Drawing.Point(26, 237);
			this.panVideo.Name = "panVideo";
			this.panVideo.Size = new System.Drawing.Size(196, 104);
			// 
			// comFigure
			// 
			this.comFigure.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.comFigure.Items.Add("Color balls");
			this.comFigure.Items.Add("Black and White");
			this.comFigure.Location = new System.Drawing.Point(85, 63);
			this.comFigure.Name = "comFigure";
			this.comFigure.Size = new System.Drawing.Size(102, 22);
			this.comFigure.TabIndex = 51;
			this.comFigure.SelectedIndexChanged += new System.EventHandler(this.comFigure_SelectedIndexChanged);
			// 
			// lFigure
			// 
			this.lFigure.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lFigure.Location = new System.Drawing.Point(7, 67);
			this.lFigure.Name = "lFigure";
			this.lFigure.Size = new System.Drawing.Size(76, 16);
			this.lFigure.Text = "Shapes:";
			// 
			// chkFlaingScore
			// 
			this.chkFlaingScore.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.chkFlaingScore.Location = new System.Drawing.Point(3, 43);
			this.chkFlaingScore.Name = "chkFlaingScore";
			this.chkFlaingScore.Size = new System.Drawing.Size(186, 21);
			this.chkFlaingScore.TabIndex = 50;
			this.chkFlaingScore.Text = "Show points when scoring";
			this.chkFlaingScore.CheckStateChanged += new System.EventHandler(this.chkFlaingScore_CheckStateChanged);
			// 
			// comBallSpeed
			// 
			this.comBallSpeed.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.comBallSpeed.Items.Add("Fast");
			this.comBallSpeed.Items.Add("Normal");
			this.comBallSpeed.Items.Add("Slow");
			this.comBallSpeed.Location = new System.Drawing.Point(85, 3);
			this.comBallSpeed.Name = "comBallSpeed";
			this.comBallSpeed.Size = new System.Drawing.Size(102, 22);
			this.comBallSpeed.TabIndex = 48;
			this.comBallSpeed.SelectedIndexChanged += new System.EventHandler(this.comBallSpeed_SelectedIndexChanged);
			// 
			// lBallSpeed
			// 
			this.lBallSpeed.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lBallSpeed.Location = new System.Drawing.Point(7, 6);
			this.lBallSpeed.Name = "lBallSpeed";
			this.lBallSpeed.Size = new System.Drawing.Size(76, 17);
			this.lBallSpeed.Text = "Ball speed";
			// 
			// chkSound
			// 
			this.chkSound.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.chkSound.Location = new System.Drawing.Point(3, 26);
			this.chkSound.Name = "chkSound";
			this.chkSound.Size = new System.Drawing.Size(122, 18);
			this.chkSound.TabIndex = 49;
			this.chkSound.Text = "Game sound";
			this.chkSound.CheckStateChanged += new System.EventHandler(this.chkSound_CheckStateChanged);
			// 
			// panGame
			// 
			this.panGame.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.panGame.Controls.Add(this.radio4);
			this.panGame.Controls.Add(this.chkSkracivanje);
			this.panGame.Controls.Add(this.radio3);
			this.panGame.Controls.Add(this.radio2);
			this.panGame.Controls.Add(this.radio1);
			this.panGame.Location = new System.Drawing.Point(28, 83);
			this.panGame.Name = "panGame";
			this.panGame.Size = new System.Drawing.Size(192, 151);
			// 
			// radio4
			// 
			this.radio4.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.radio4.Location = new System.Drawing.Point(7, 81);
			this.radio4.Name = "radio4";
			this.radio4.Size = new System.Drawing.Size(119, 18);
			this.radio4.TabIndex = 22;
			this.radio4.Text = "Profesional";
			this.radio4.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// chkSkracivanje
			// 
			this.chkSkracivanje.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.chkSkracivanje.Location = new System.Drawing.Point(3, 5);
			this.chkSkracivanje.Name = "chkSkracivanje";
			this.chkSkracivanje.Size = new System.Drawing.Size(148, 20);
			this.chkSkracivanje.TabIndex = 21;
			this.chkSkracivanje.Text = "All direction (9++)";
			this.chkSkracivanje.CheckStateChanged += new System.EventHandler(this.chkSkracivanje_CheckStateChanged);
			// 
			// radio3
			// 
			this.radio3.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.radio3.Location = new System.Drawing.Point(7, 63);
			this.radio3.Name = "radio3";
			this.radio3.Size = new System.Drawing.Size(97, 18);
			this.radio3.TabIndex = 20;
			this.radio3.Text = "Challenging";
			this.radio3.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// radio2
			// 
			this.radio2.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.radio2.Location = new System.Drawing.Point(7, 45);
			this.radio2.Name = "radio2";
			this.radio2.Size = new System.Drawing.Size(63, 18);
			this.radio2.TabIndex = 19;
			this.radio2.Text = "Fun";
			this.radio2.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// radio1
			// 
			this.radio1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.radio1.Location = new System.Drawing.Point(7, 27);
			this.radio1.Name = "radio1";
			this.radio1.Size = new System.Drawing.Size(119, 18);
			this.radio1.TabIndex = 18;
			this.radio1.Text = "Easy";
			this.radio1.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// bOK
			// 
			this.bOK.BackColor = System.Drawing.Color.Gray;
			this.bOK.ForeColor = System.Drawing.Color.White;
			this.bOK.Location = new System.Drawing.Point(196, 10);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(41, 20);
			this.bOK.TabIndex = 51;
			this.bOK.Text = " OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// tmrGame
			// 
			this.tmrGame.Interval = 50;
			this.tmrGame.Tick += new System.EventHandler(this.tmrGame_Tick);
			// 
			// tmrSettings
			// 
			this.tmrSettings.Interval = 50;
			this.tmrSettings.Tick += new System.EventHandler(this.tmrSettings_Tick);
			// 
			// tmrVideo
			// 
			this.tmrVideo.Interval = 50;
			this.tmrVideo.Tick += new System.EventHandler(this.tmrVideo_Tick);
			// 
			// panMask
			// 
			this.panMask.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.panMask.Location = new System.Drawing.Point(22, 237);
			this.panMask.Name = "panMask";
			this.panMask.Size = new System.Drawing.Size(200, 117);
			// 
			// bHelp
			// 
			this.bHelp.BackColor = System.Drawing.Color.Gray;
			this.bHelp.ForeColor = System.Drawing.Color.White;
			this.bHelp.Location = new System.Drawing.Point(171, 10);
			this.bHelp.Name = "bHelp";
			this.bHelp.Size = new System.Drawing.Size(19, 20);
			this.bHelp.TabIndex = 55;
			this.bHelp.Text = "?";
			this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
			// 
			// lReg
			// 
			this.lReg.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
			this.lReg.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lReg.Location = new System.Drawing.Point(26, 0);
			this.lReg.Name = "lReg";
			this.lReg.Size = new System.Drawing.Size(200, 12);
			this.lReg.Text = "Lines v1.0    registrated to: Petar ";
			// 
			// frmSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.bHelp);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.lReg);
			this.Controls.Add(this.pSettings);
			this.Controls.Add(this.pVideo);
			this.Controls.Add(this.panMask);
			this.Controls.Add(this.panVideo);
			this.Controls.Add(this.panSettings);
			this.Controls.Add(this.pGame);
			this.Controls.Add(this.pLeft);
			this.Controls.Add(this.bStatistics);
			this.Controls.Add(this.panGame);
			this.Controls.Add(this.lAbout);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "frmSetting";
			this.Text = "Options";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSetting_Closing);
			this.panSettings.ResumeLayout(false);
			this.panVideo.ResumeLayout(false);
			this.panGame.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reads the level again from the radios, so the checked button is what is stored even if
		/// no change event applied it. When none of the first three is checked, Profesional is
		/// chosen.
		/// </summary>
		private void SaveChanges()
		{
			// do we need to save level change?
			Configuration.Level newLevel;
			if(radio1.Checked)
				newLevel = Configuration.Level.Easy;
				else
				if(radio2.Checked)
					newLevel = Configuration.Level.Fun;
					else
					if(radio3.Checked)
						newLevel = Configuration.Level.Challenging;
						else
						newLevel = Configuration.Level.Profesional;
			Configuration.GameLevel = newLevel;
	
			// Example: the snapshot was true and ColorBalls is now false, so the values differ and
			// the flag becomes true. If both are true, it becomes false.
			ballColorChanged = (Configuration.ColorBalls == ballColorChanged ? false : true);
		}
		/// <summary>
		/// Shared by all four radios. It only acts when the checked level differs from
		/// Configuration.GameLevel.
		/// </summary>
		private void radio_CheckedChanged(object sender, System.EventArgs e)
		{
			Configuration.Level newLevel;
			if(radio1.Checked)
				newLevel = Configuration.Level.Easy;
				else
				if(radio2.Checked)
					newLevel = Configuration.Level.Fun;
					else
					if(radio3.Checked)
						newLevel = Configuration.Level.Challenging;
						else
						newLevel = Configuration.Level.Profesional;
			if(newLevel != Configuration.GameLevel)
			{
				// save new level
				if((NeedNewGame == true) || (IsNewGame == true) || (MessageBox.Show(Resorces.msgEditSettingsNewGame_EN,
					Resorces.msgSettings_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1) == DialogResult.Yes))
				{
					Configuration.GameLevel = newLevel;
					// On a fresh game no restart is requested, only a redraw.
					NeedNewGame = !IsNewGame;
					NeedRedraw = true;
				}
				else
					switch(Configuration.GameLevel)
					{
						case Configuration.Level.Easy:
							radio1.Checked = true;
							break;
						case Configuration.Level.Fun:
							radio2.Checked = true;
							break;
						case Configuration.Level.Challenging:
							radio3.Checked = true;
							break;
						case Configuration.Level.Profesional:
							radio4.Checked = true;
							break;
					}

			}
		}

		private void comBallSpeed_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index -1 means nothing is selected and is ignored. Index 0 stores 50 and index 2
			// stores 300; any other index (Normal) stores 150.
			if(comBallSpeed.SelectedIndex != -1)
			{
				if (comBallSpeed.SelectedIndex == 0)
				{
					Configuration.BallSpeed = 50;
					return;
				};
				if(comBallSpeed.SelectedIndex == 2)
				{
					Configuration.BallSpeed = 300;
					return;
				}
				Configuration.BallSpeed = 150;
			
			}
		}

		private void chkSound_CheckStateChanged(object sender, System.EventArgs e)
		{
			Configuration.Sound = chkSound.Checked;
			// Set on every toggle, even one that returns to the original value.
			soundChanged = true;
		}

		private void chkSkracivanje_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Compares with the stored value first, so the reset on refusal (which fires this
			// handler again) matches and ends without a second prompt.
			if(Configuration.AllDirection != chkSkracivanje.Checked)
			{
				// save new value
				if((NeedNewGame == true) || (IsNewGame == true) || (MessageBox.Show(Resorces.msgEditSettingsNewGame_EN,
					Resorces.msgSettings_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes))
				{
					NeedNewGame = !IsNewGame;
					NeedRedraw = true;
					Configuration.AllDirection = chkSkracivanje.Checked;
				}
					else
				{
					chkSkracivanje.Checked = Configuration.AllDirection;
				}
			
			}
		}

		private void bCleanRecords_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(Resorces.msgEditSettingsResetScores_EN,
				Resorces.msgSettings_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				// Resetting scores needs confirmation and then requests a restart unless this is
				// already a new game.
				NeedNewGame = !IsNewGame;
				NeedRedraw = true;
				Configuration.ResetScores();
			}
		}

		private void bCleanStatistic_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(Resorces.msgEditSettingsResetStatistics_EN,
				Resorces.msgSettings_EN, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				NeedNewGame = !IsNewGame;
				NeedRedraw = true;
				Configuration.ResetSatistic();
			}
		}

		private void chkFlaingScore_CheckStateChanged(object sender, System.EventArgs e)
		{
			Configuration.FlaingScore = chkFlaingScore.Checked;
		}

		private void bStatistics_Click(object sender, System.EventArgs e)
		{
			frmStatistics dlgStatistics = new frmStatistics();
			// Shown modally, then disposed once it returns.
			dlgStatistics.ShowDialog();
			dlgStatistics.Dispose();

		}

		private void chkAutoSave_CheckStateChanged(object sender, System.EventArgs e)
		{
			autoSave = chkAutoSave.Checked;
			Configuration.AutoSave = autoSave;
		}

		private void comFigure_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is "Color balls", so any other valid index stores black and white.
			if(comFigure.SelectedIndex != -1)
				Configuration.ColorBalls = (comFigure.SelectedIndex == 0);
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}


		/// <summary>
		/// Tracks which section is currently open, and so which direction the slide timers move the
		/// panels.
		/// </summary>
		enum OptionType{Game, Settings, Video};
		OptionType activeOption = OptionType.Game;

		private void pSettings_Click(object sender, System.EventArgs e)
		{
			frmMain.MainForm.Sound.Jump();
			// A new slide starts only when no timer is running and the section isn't already open.
			// This keeps two animations from moving the same controls at once.
			if((tmrSettings.Enabled == false) && (tmrVideo.Enabled == false) && (tmrGame.Enabled == false) && (activeOption != OptionType.Settings))
				tmrSettings.Enabled = true;

		}

		/// <summary>
		/// Coming from Game, it moves Settings up from 192 to 87 in five 21-pixel steps. Coming
		/// from Video, it moves Video back down to 215 and leaves Settings where it is.
		/// </summary>
		private void tmrSettings_Tick(object sender, System.EventArgs e)
		{
			if(activeOption == OptionType.Game)
			{
				if(pSettings.Top > 87)
				{
					panSettings.Top = panSettings.Top - 21;
					pSettings.Top = pSettings.Top - 21;
				}
					else
				{
					activeOption = OptionType.Settings;
					tmrSettings.Enabled = false;
				}
			}
			else
			{
				if(pVideo.Top < 215)
				{
					pVideo.Top = pVideo.Top + 21;
					panVideo.Top = panVideo.Top + 21;
				}
				else
				{
					activeOption = OptionType.Settings;
					tmrSettings.Enabled = false;				
				}
			}
		}

		private void pVideo_Click(object sender, System.EventArgs e)
		{
			frmMain.MainForm.Sound.Jump();
			// Same guard as pSettings_Click, with tmrGame tested twice.
			if((tmrSettings.Enabled == false) && (tmrVideo.Enabled == false) && (tmrGame.Enabled == false) && (tmrGame.Enabled == false) && (activeOption != OptionType.Video))
				tmrVideo.Enabled = true;

		}

		/// <summary>
		/// From Settings, only Video rises (215 to 110 in five steps). From Game, both lower groups
		/// rise together, so Settings ends at 87 above Video.
		/// </summary>
		private void tmrVideo_Tick(object sender, System.EventArgs e)
		{
			if(activeOption == OptionType.Settings)
			{
				if(pVideo.Top > 110)
				{
					pVideo.Top = pVideo.Top - 21;
					panVideo.Top = panVideo.Top - 21;
				}
				else
				{
					activeOption = OptionType.Video;
					tmrVideo.Enabled = false;
				}
			}
			else
			{
				if(pVideo.Top > 110)
				{
					pVideo.Top = pVideo.Top - 21;
					panVideo.Top = panVideo.Top - 21;
					pSettings.Top = pSettings.Top - 21;
					panSettings.Top = panSettings.Top - 21;
				}
				else
				{
					activeOption = OptionType.Video;
					tmrVideo.Enabled = false;				
				}
			}
		}

		private void pGame_Click(object sender, System.EventArgs e)
		{
			frmMain.MainForm.Sound.Jump();
			if((tmrSettings.Enabled == false) && (tmrVideo.Enabled == false) && (tmrGame.Enabled == false) && (tmrGame.Enabled == false) && (activeOption != OptionType.Game))
				tmrGame.Enabled = true;

		}

		/// <summary>
		/// Runs while pSettings is above 192 (320-128). Both branches step down 21 pixels, for
		/// example 87 to 192 in five ticks. From Video, the Video group moves too, keeping its
		/// spacing below Settings.
		/// </summary>
		private void tmrGame_Tick(object sender, System.EventArgs e)
		{
			if(activeOption == OptionType.Settings)
			{
				if(pSettings.Top < (320-128))
				{
					panSettings.Top = panSettings.Top + 21;
					pSettings.Top = pSettings.Top + 21;
				}
					else
				{
					activeOption = OptionType.Game;
					tmrGame.Enabled = false;
				}
			}
			else
			{
				if(pSettings.Top < (320-128))
				{
					pSettings.Top = pSettings.Top + 21;
					panSettings.Top = panSettings.Top + 21;
					pVideo.Top = pVideo.Top + 21;
					panVideo.Top = panVideo.Top + 21;
				}
				else
				{
					activeOption = OptionType.Game;
					tmrGame.Enabled = false;				
				}
			}
		}

		private void frmSetting_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close path, whether from the OK button or the window's own close.
			SaveChanges();
		}

		private void bHelp_Click(object sender, System.EventArgs e)
		{
			frmHelp dlgHelp = new frmHelp();
			// Shown modally, then disposed once it returns.
			dlgHelp.ShowDialog();
			dlgHelp.Dispose();

		}

	}
}
