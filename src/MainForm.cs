/*
 * Hosts the game. The button builds a fresh Jeu, Q and D chop left or right, and a progress bar
 * works as a countdown that each chop refills a little. The panel's Paint handler redraws the
 * scene whenever the panel repaints, including during the Refresh calls that Jeu makes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TimberMan
{
    public class MainForm : Form
    {
        private Jeu j;
        private Graphics gr;

        private Button buttonNouvellePartie;
        private Label labelNbCoups;
        private ProgressBar progressBarTimer;
        private Timer timerProgressbar;
        private Panel panel1;
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            this.InitializeComponent();
            this.gr = this.panel1.CreateGraphics();
        }

        private void timerProgressbar_Tick(object sender, EventArgs e)
        {
            // Value starts at 100 and drops by 1 per tick, so with no chops the game ends after
            // 100 ticks.
            this.progressBarTimer.Increment(-1);
            if (this.progressBarTimer.Value <= 0)
            {
                this.j.Stop();
                MessageBox.Show("Le temps est écoulé !", "TimberMan", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public int GetCote()
        {
            Random r = new Random();
            return r.Next(0, 3);
        }

        public void Couper()
        {
            // Adds 2 per chop, and ProgressBar.Increment clamps the value at the maximum of 100.
            this.progressBarTimer.Increment(2);
        }

        public void StartTimer()
        {
            this.timerProgressbar.Start();
        }

        private void buttonNouvellePartie_Click(object sender, EventArgs e)
        {
            // Takes a new Graphics from the panel for each game.
            this.gr = this.panel1.CreateGraphics();
            this.j = new Jeu(this.gr, this.timerProgressbar, this.labelNbCoups, this.panel1);
            this.progressBarTimer.Value = 100;
            this.panel1.Refresh();
            this.j.Start();
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see these keys before the focused button does, and j stays
            // null until the first new game.
            if ((e.KeyCode == Keys.Q || e.KeyCode == Keys.D) && this.j != null && this.j.started)
            {
                this.j.Tracer();

                // The first chop only starts the countdown; each later chop refills it.
                if (!this.timerProgressbar.Enabled)
                    this.StartTimer();
                else
                    this.Couper();

                // Q maps to side 0, the left; D maps to side 1, the right.
                if (e.KeyCode == Keys.Q)
                    this.j.Couper(0);
                else
                    this.j.Couper(1);
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            if (this.j != null)
            {
                this.j.ar.Tracer();
                foreach (Branche b in this.j.ar.qBranche)
                {
                    b.Tracer();
                }

                this.j.buch.Tracer();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.buttonNouvellePartie = new System.Windows.Forms.Button();
            this.labelNbCoups = new System.Windows.Forms.Label();
            this.progressBarTimer = new System.Windows.Forms.ProgressBar();
            this.timerProgressbar = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // buttonNouvellePartie
            // 
            this.buttonNouvellePartie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNouvellePartie.Location = new System.Drawing.Point(412, 12);
            this.buttonNouvellePartie.Name = "buttonNouvellePartie";
            this.buttonNouvellePartie.Size = new System.Drawing.Size(216, 23);
            this.buttonNouvellePartie.TabIndex = 0;
            this.buttonNouvellePartie.Text = "Nouvelle partie";
            this.buttonNouvellePartie.UseVisualStyleBackColor = true;
            this.buttonNouvellePartie.Click += new System.EventHandler(this.buttonNouvellePartie_Click);
            // 
            // labelNbCoups
            // 
            this.labelNbCoups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNbCoups.AutoSize = true;
            this.labelNbCoups.Location = new System.Drawing.Point(409, 447);
            this.labelNbCoups.Name = "labelNbCoups";
            this.labelNbCoups.Size = new System.Drawing.Size(102, 15);
            this.labelNbCoups.TabIndex = 1;
            this.labelNbCoups.Text = "Nombre de coups";
            // 
            // progressBarTimer
            // 
            this.progressBarTimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarTimer.Location = new System.Drawing.Point(412, 465);
            this.progressBarTimer.Name = "progressBarTimer";
            this.progressBarTimer.Size = new System.Drawing.Size(216, 23);
            this.progressBarTimer.TabIndex = 2;
            this.progressBarTimer.Value = 100;
            // 
            // timerProgressbar
            // 
            this.timerProgressbar.Tick += new System.EventHandler(this.timerProgressbar_Tick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 500);
            this.panel1.TabIndex = 3;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 500);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.progressBarTimer);
            this.Controls.Add(this.labelNbCoups);
            this.Controls.Add(this.buttonNouvellePartie);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.Text = "TimberMan";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
