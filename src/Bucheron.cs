/*
 * Draws the woodcutter beside the trunk and plays a short chop animation. The chop pose and the
 * sound appear at once, and a timer then swaps back to the standing pose.
 */
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace TimberMan
{
    class Bucheron
    {
        /// <summary>
        /// 0 draws on the left of the trunk; any other value draws on the right.
        /// </summary>
        public int cote;
        private Graphics gr;

        /// <summary>
        /// The images and the sound load once per instance, so every redraw reuses them.
        /// </summary>
        private Bitmap imgDroite;
        private Bitmap imgGauche;
        private Bitmap imgCoupeGauche;
        private Bitmap imgCoupeDroite;

        private SoundPlayer sp;
        private Timer t = new Timer();

        public Bucheron(Graphics pGr)
        {
            t.Tick += new System.EventHandler(this.t_Tick);
            this.cote = 0;
            this.gr = pGr;
            this.imgDroite = (Bitmap)Image.FromFile("Resources/timber-d.png");
            this.imgGauche = (Bitmap)Image.FromFile("Resources/timber-g.png");
            this.imgCoupeDroite = (Bitmap)Image.FromFile("Resources/timber-dc.png");
            this.imgCoupeGauche = (Bitmap)Image.FromFile("Resources/timber-gc.png");
            this.sp = new SoundPlayer("Resources/coupe.wav");
        }

        public void Couper(int pCote)
        {
            // The side the chop pose is drawn on; Jeu.Couper sets it before the branch check too.
            this.cote = pCote;
            this.TracerCoupe();
        }

        public void TracerCoupe()
        {
            this.sp.Play();
            // Sets how long the chop pose stays on screen, in milliseconds, before t_Tick draws
            // the standing pose.
            this.t.Interval = 100;
            if (this.cote == 0)
            {
                this.gr.DrawImage(imgCoupeGauche, 80, 433, 100, 67);
            }
            else
            {
                this.gr.DrawImage(imgCoupeDroite, 210, 433, 100, 67);
            }
            this.t.Start();
        }

        public void Tracer()
        {
            if (this.cote == 0)
            {
                this.gr.DrawImage(imgGauche, 80, 400, 67, 100);
            }
            else
            {
                this.gr.DrawImage(imgDroite, 245, 400, 67, 100);
            }
        }

        /// <summary>
        /// Runs on the UI thread, and stopping after the first tick makes the swap happen once per
        /// chop.
        /// </summary>
        private void t_Tick(object sender, System.EventArgs e)
        {
            this.Tracer();
            t.Stop();
        }
    }
}
