/*
 * A user control that shows one picture with a title label and keeps a 32-slot table mapping each
 * tooth to a marker point on that picture. The title is copied from strLocalizacaoAtual whenever
 * the picture repaints, and each change of text refits the label's font to its width. The tooth
 * table is filled lazily: SetPosTooth and findTooth call SetAll when the first or last slot is
 * empty, so callers can set positions without a setup call.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;

using DataBase;
using NorbeNex;


using EvviZa.Properties;

namespace EvviZa
{
    public partial class ucPictureView : UserControl
    {
        /// <summary>
        /// Title text; it reaches lblTitle only at the picture's next repaint.
        /// </summary>
        public string strLocalizacaoAtual = "";
        /// <summary>
        /// One slot per tooth, filled by SetAll. The Teeth setter can swap in another array, whose
        /// length then bounds the search in findTooth.
        /// </summary>
        private TeethPosition[] _Teeth = new TeethPosition[32];
        public TeethPosition[] Teeth
        {
            get { return _Teeth; }
            set { _Teeth = value; }

        }
        /// <summary>The picture shown (the tooth diagram or the current image).</summary>
        public Image Image
        {
            get { return pcbView.Image; }
            set { pcbView.Image = value; }
        }
        public ucPictureView() 
        {
            InitializeComponent();
            // With the English language setting, the designer's logo is swapped for another
            // resource; ToLower makes the comparison ignore case.
            if (DataBase.DataBase.strIdioma.ToLower() == "en") {
                this.pcbView.Image = Resources.DigitalDoc_Logo;
            }
            this.pcbView.Paint += new System.Windows.Forms.PaintEventHandler(this.pcbView_Paint);
        }

        private void pcbView_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);
            // Copying on each repaint keeps the label in step with strLocalizacaoAtual without a
            // property setter.
            lblTitle.Text = strLocalizacaoAtual;
        }

        /// <summary>
        /// Stores the marker point for a tooth, creating the table first if needed. For a tooth
        /// that is not in the table, findTooth returns -1, and indexing with it throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetPosTooth(clsGeneral.Teeth Tooth, int X, int Y)
        {

            if (Teeth[0] == null || Teeth[Teeth.Length -1] == null)
                SetAll();

            Teeth[findTooth(Tooth)].toothPosition = new Point(X,Y);
            
        }

        private int findTooth(clsGeneral.Teeth Tooth)
        {
            // Only the first and last slots are checked, because SetAll always fills every slot in
            // one pass.
            if (Teeth[0] == null || Teeth[Teeth.Length - 1] == null)
                SetAll();

            for (int i = 0; i < Teeth.Length; i++)
                if (Teeth[i].Tooth == Tooth)
                    return i;

            return -1;
        }

        /// <summary>
        /// Puts a fresh entry in every slot, dropping any stored points, and assigns the teeth in
        /// order 11–18, 21–28, 31–38, 41–48. Slot i therefore holds tooth (i / 8 + 1)(i % 8 + 1);
        /// for example, slot 21 holds Tooth36.
        /// </summary>
        private void SetAll()
        {
            for (int i = 0; i < Teeth.Length; i++)
                Teeth[i] = new TeethPosition();

            Teeth[0].Tooth = clsGeneral.Teeth.Tooth11;
            Teeth[1].Tooth = clsGeneral.Teeth.Tooth12;
            Teeth[2].Tooth = clsGeneral.Teeth.Tooth13;
            Teeth[3].Tooth = clsGeneral.Teeth.Tooth14;
            Teeth[4].Tooth = clsGeneral.Teeth.Tooth15;
            Teeth[5].Tooth = clsGeneral.Teeth.Tooth16;
            Teeth[6].Tooth = clsGeneral.Teeth.Tooth17;
            Teeth[7].Tooth = clsGeneral.Teeth.Tooth18;
            Teeth[8].Tooth = clsGeneral.Teeth.Tooth21;
            Teeth[9].Tooth = clsGeneral.Teeth.Tooth22;
            Teeth[10].Tooth = clsGeneral.Teeth.Tooth23;
            Teeth[11].Tooth = clsGeneral.Teeth.Tooth24;
            Teeth[12].Tooth = clsGeneral.Teeth.Tooth25;
            Teeth[13].Tooth = clsGeneral.Teeth.Tooth26;
            Teeth[14].Tooth = clsGeneral.Teeth.Tooth27;
            Teeth[15].Tooth = clsGeneral.Teeth.Tooth28;
            Teeth[16].Tooth = clsGeneral.Teeth.Tooth31;
            Teeth[17].Tooth = clsGeneral.Teeth.Tooth32;
            Teeth[18].Tooth = clsGeneral.Teeth.Tooth33;
            Teeth[19].Tooth = clsGeneral.Teeth.Tooth34;
            Teeth[20].Tooth = clsGeneral.Teeth.Tooth35;
            Teeth[21].Tooth = clsGeneral.Teeth.Tooth36;
            Teeth[22].Tooth = clsGeneral.Teeth.Tooth37;
            Teeth[23].Tooth = clsGeneral.Teeth.Tooth38;
            Teeth[24].Tooth = clsGeneral.Teeth.Tooth41;
            Teeth[25].Tooth = clsGeneral.Teeth.Tooth42;
            Teeth[26].Tooth = clsGeneral.Teeth.Tooth43;
            Teeth[27].Tooth = clsGeneral.Teeth.Tooth44;
            Teeth[28].Tooth = clsGeneral.Teeth.Tooth45;
            Teeth[29].Tooth = clsGeneral.Teeth.Tooth46;
            Teeth[30].Tooth = clsGeneral.Teeth.Tooth47;
            Teeth[31].Tooth = clsGeneral.Teeth.Tooth48;
        }

        private void lblTitle_TextChanged(object sender, EventArgs e)
        {
            // fitText receives the text, the current font and its size, 8, and the label width;
            // the font it returns replaces the label's font.
            lblTitle.Font = NorbeNex.clsGeneral.fitText(lblTitle.Text, lblTitle.Font, lblTitle.Font.Size, 8, lblTitle.Width);
        }
    }

    /// <summary>A tooth of the diagram and where its marker sits on the picture.</summary>
    public class TeethPosition
    {
        public clsGeneral.Teeth Tooth;
        public Point toothPosition;
    }
}
