/*
 * Reads the tipo_fone table from a separate database whose connection string the constructor
 * builds; Selecionar returns all rows sorted by nome.
 */
using System;
using System.Data;

namespace DataBase
{
    public class Tipo_Fone : DataBase
    {
        #region Private Variables

        private int _id_tipo_fone;
        private string _nome;
        private string _abreviado;               
        #endregion
        #region Constructors
        /// <summary>
        /// If strConnection[0] has no backslash the string starts with "DataBase = dbImagedDM; ";
        /// otherwise "\DM.fdb; " is appended to it, so "C:\dados" gives "C:\dados\DM.fdb; ".
        /// strConnection[2] is appended in both cases.
        /// </summary>
        public Tipo_Fone()
            : base((strConnection[0].IndexOf("\\") < 0 ? "DataBase = dbImagedDM; " : strConnection[0] + "\\DM.fdb; ") + strConnection[2]) { }
        #endregion Constructors
        #region Public Properties
        public int ID_Tipo_Fone
        {
            get { return _id_tipo_fone; }
            set { _id_tipo_fone = value; }
        }

        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public string Abreviado
        {
            get { return _abreviado; }
            set { _abreviado = value; }
        }                
        #endregion Public Properties
        //******************************************************
        #region Public Methods
        public DataView Selecionar()
        {
            string strSQL = "select *  " +
                            "from tipo_fone " +
                            " order by nome";
            return GetDataView(strSQL);
        }
        #endregion Public Methods
    }
}
