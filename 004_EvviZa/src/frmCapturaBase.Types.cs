/*
 * Declares types nested in the partial form class: a delegate taking a sender and a flag, a class
 * holding two ids, and a three-value enum.
 */
using System.Windows.Forms;
using DataBase;
using FirebirdSql.Data.FirebirdClient;
using NorbeNex;

namespace EvviZa
{
    public partial class frmCapturaBase: Form
    {
        public delegate void VideoShow(object sender, bool bShow);

        public class PacienteSelecao
        {
            /// <summary>
            /// Both ids are stored as given, with no range or validity check.
            /// </summary>
            public PacienteSelecao(int id_paciente, int id_selected)
            {
                ID_Paciente = id_paciente;
                ID_Selected = id_selected;
            }

            public int ID_Paciente { get; set; }
            public int ID_Selected { get; set; }
        }

        protected enum cacheStatus
        {
            csContinue,
            csNormal,
            csCancel
        };
    }
}
