/*
 * Keeps the tree's branches as a queue of slots that slide down one step per chop. Each chop adds
 * a new slot at the top and checks whether a branch has reached the woodcutter's side at the
 * bottom. Jeu supplies the shared Graphics, the panel and the woodcutter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TimberMan
{
    class Arbre
    {
        public Queue<Branche> qBranche;
        public Jeu jeu;
        private bool branche;

        public Arbre(Jeu j)
        {
            this.jeu = j;
            this.qBranche = new Queue<Branche>();
            this.branche = false;
        }

        public void AjouterBranche()
        {
            int cote = this.GetCote();
            // Values 2 to 5 give an empty slot with side 99, which no woodcutter side matches; 0
            // or 1 puts a visible branch on the left or right.
            if (cote > 1)
            {
                this.qBranche.Enqueue(new Branche(99, this.jeu.gr));
            }
            else
            {
                this.branche = true;
                Branche bNew = new Branche(cote, this.jeu.gr);
                this.qBranche.Enqueue(bNew);
                bNew.Tracer();
            }
            // Caps the queue at 16 slots by dropping the oldest, lowest one.
            if (this.qBranche.Count >= 17)
            {
                this.qBranche.Dequeue();
            }
        }

        public int GetCote()
        {
            // After a branch the next slot is always empty, so branches never sit on consecutive
            // steps.
            if (this.branche)
            {
                this.branche = false;
                return 2;
            }

            Random r = new Random();
            return r.Next(0, 6);
        }

        public bool Couper(int pCote)
        {
            foreach (Branche b in this.qBranche)
            {
                b.Couper();
            }

            this.jeu.p.Refresh();

            this.AjouterBranche();

            bool gameOver = false;
            foreach (Branche b in this.qBranche)
            {
                // With 30 pixels per step, position 14 (420) and above hits; position 13 (390)
                // misses.
                if (b.cote == this.jeu.buch.cote && (b.position * 30) >= 400)
                {
                    gameOver = true;
                }
            }

            if (gameOver)
            {
                this.jeu.Stop();
                MessageBox.Show("Vous avez percuté une branche !", "TimberMan", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        public void Tracer()
        {
            Bitmap img = (Bitmap)Image.FromFile("Resources/tronc.jpg");

            this.jeu.gr.DrawImage(img, 148, 0, 100, 500);
            img.Dispose();
        }
    }
}
