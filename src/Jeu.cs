/*
 * Ties one round together: it counts chops, advances the tree and animates the woodcutter. It can
 * also stop the form's countdown timer on game over. The tree and woodcutter draw on the panel's
 * shared Graphics, and started gates keyboard input.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TimberMan
{
    class Jeu
    {
        public Graphics gr;
        private Timer t;
        private Label l;
        private int nbCoups;
        public Arbre ar;
        public Panel p;
        public Bucheron buch;
        /// <summary>
        /// Set by Start and cleared by Stop; MainForm ignores keys while this is false.
        /// </summary>
        public bool started = false;

        public Jeu(Graphics pGr, Timer pT, Label pL, Panel pP)
        {
            this.gr = pGr;
            this.t = pT;
            this.l = pL;
            this.nbCoups = 0;
            this.p = pP;

            this.ar = new Arbre(this);
            this.buch = new Bucheron(pGr);
        }

        public void Couper(int pCote)
        {
            this.nbCoups++;
            this.l.Text = this.nbCoups.ToString();
            this.buch.cote = pCote;

            this.ar.Couper(pCote);
            // Chops after Arbre.Couper, whose Refresh would paint the standing pose over this one.
            this.buch.Couper(pCote);
        }

        public void Start()
        {
            this.started = true;
            this.buch.Tracer();
            this.ar.Tracer();
            this.l.Text = "0";
        }

        public void Stop()
        {
            // Stops the form's countdown timer that was passed in at construction.
            this.t.Stop();
            this.started = false;
        }

        public void Reset()
        {
            this.ar = new Arbre(this);
            this.buch = new Bucheron(this.gr);
            this.nbCoups = 0;
            this.l.Text = "0";
            this.Tracer();
        }

        public void Tracer()
        {
            // Refresh clears the panel and repaints it through the form's Paint handler, before
            // the tree, branches and woodcutter are drawn again here.
            this.p.Refresh();

            this.ar.Tracer();
            foreach (Branche b in this.ar.qBranche)
            {
                b.Tracer();
            }

            this.buch.Tracer();
        }
    }
}
