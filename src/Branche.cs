/*
 * One branch slot holding a side and a step count, drawn as a rectangle 30 pixels lower per step.
 */
using System.Drawing;

namespace TimberMan
{
    class Branche
    {
        public int cote;
        public int position;
        private Graphics gr;

        public Branche(int pCote, Graphics pGr)
        {
            this.cote = pCote;
            this.position = 0;
            this.gr = pGr;
        }

        public void Couper()
        {
            this.position++;

            this.Tracer();
        }

        public void Tracer()
        {
            SolidBrush marron = new SolidBrush(System.Drawing.Color.Peru);
            // Side 0 lands at x 48, left of the trunk; side 1 lands at x 248, right of it.
            gr.FillRectangle(marron, (this.cote * 200) + 48, 30 * position, 100, 25);
            marron.Dispose();
        }
    }
}
