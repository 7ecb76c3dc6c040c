/*
 * Reads user types from the tp_usuario table, each with an ID, a name and a description. The
 * parameterless constructor passes a connection string built from the static strConnection array
 * to the DataBase constructor, while the other constructor uses the base's default. Both select
 * methods go through the inherited GetDataView and return the rows ordered by name.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DataBase
{
    public class TP_Usuario: DataBase
    {

        private int _id_tp_usuario;
        private string _nome;
        private string _descricao;
        /// <summary>
        /// When strConnection[0] contains no backslash, the database is named dbImagedDM; otherwise
        /// "\DM.fdb; " is appended to that value, so "X\Y" becomes "X\Y\DM.fdb; ". Either way,
        /// strConnection[2] is appended last.
        /// </summary>
        public TP_Usuario()
            : base((strConnection[0].IndexOf("\\") < 0?"DataBase = dbImagedDM; ":strConnection[0] + "\\DM.fdb; ") + strConnection[2])
            {}

        public TP_Usuario(int id_tp_usuario, string nome, string descricao)
        {
            this.ID_TP_Usuario = id_tp_usuario;
            this.Nome = nome;
            this.Descricao = descricao;
        }

        public int ID_TP_Usuario
        {
            get
            {
                return _id_tp_usuario;
            }
            set
            {
                _id_tp_usuario = value;
            }
        }
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                _nome = value;
            }
        }
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                _descricao = value;
            }
        }


        public DataView Selecionar()
        {
            string Query = "select *  from tp_usuario  order by nome";

            // This class declares no GetDataView, so this.GetDataView is the inherited method.
            return this.GetDataView(Query, false, null);
        }

        public DataView SelecionarDentista()
        {
            // Filters on the exact name 'Dentista'.
            string Query = "select *  from tp_usuario  where nome = 'Dentista' order by nome";

            return this.GetDataView(Query, false, null);
        }

        private void PrepareParams(ref  List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id_tp_usuario", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            if (this.ID_TP_Usuario == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID_TP_Usuario;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@nome", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Nome;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@descricao", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Descricao;

        }
    }

}
