/*
 * Pairs a numeric ID_Receita with an icon name string; the constructor sets both, and both stay
 * writable.
 */
using System.Windows.Forms;

namespace ImageProcess
{
    public class ReceitaButton
    {
        public int ID_Receita { get; set; }
        public string Icone { get; set; }

        public ReceitaButton(int id_receita, string icone)
        {
            ID_Receita = id_receita;
            Icone = icone;
        }
    }
}
