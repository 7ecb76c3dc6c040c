/*
 * Reads and writes phone rows for one patient in the TELEFONE table. A Telefone object's
 * properties hold one phone, and PrepareParams turns them into the same Firebird parameter list
 * for insert, update and delete. Selecionar reads the patient's phones joined with their type. The
 * caller sets the properties before calling Inserir, Alterar or Deletar, as ucCadastroTelefone
 * does on save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    /// <summary>
    /// Telefones do paciente (tabela TELEFONE do DM.fdb); o tipo vem de TIPO_FONE.
    /// </summary>
    public class Telefone : DataBase
    {
        #region Private Variables
        private int _id_telefone;
        private int _id_paciente;
        private int _id_tipo_fone;
        private string _pessoa;
        private string _ddd;
        private string _numero;
        private string _ramal;
        private string _observacao;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the connection string from strConnection. When entry 0 has no backslash the
        /// database name dbImagedDM is used, otherwise DM.fdb under that folder, and entry 2 is
        /// appended in both cases. For example, a folder C:\Dados gives "C:\Dados\DM.fdb; "
        /// followed by entry 2.
        /// </summary>
        public Telefone()
            : base((strConnection[0].IndexOf("\\") < 0 ? "DataBase = dbImagedDM; " : strConnection[0] + "\\DM.fdb; ") + strConnection[2]) { }
        #endregion Constructors

        #region Public Properties
        public int ID_Telefone
        {
            get { return _id_telefone; }
            set { _id_telefone = value; }
        }

        public int ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }

        public int ID_Tipo_Fone
        {
            get { return _id_tipo_fone; }
            set { _id_tipo_fone = value; }
        }

        public string Pessoa
        {
            get { return _pessoa; }
            set { _pessoa = value; }
        }

        public string DDD
        {
            get { return _ddd; }
            set { _ddd = value; }
        }

        public string Numero
        {
            get { return _numero; }
            set { _numero = value; }
        }

        public string Ramal
        {
            get { return _ramal; }
            set { _ramal = value; }
        }

        public string Observacao
        {
            get { return _observacao; }
            set { _observacao = value; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Telefones do paciente com a abreviação do tipo na coluna "tipo".
        /// </summary>
        public DataView Selecionar(int id_paciente)
        {
            // The left join keeps phones with no type, whose tipo is then null. The quoted aliases
            // keep the column names in lower case, the names ucCadastroTelefone reads from each
            // row.
            string strSQL = "select t.id_telefone \"id_telefone\", t.id_paciente \"id_paciente\", t.id_tipo_fone \"id_tipo_fone\", t.pessoa \"pessoa\", " +
                            " f.abreviado \"tipo\", t.ddd \"ddd\", t.numero \"numero\", t.ramal \"ramal\", t.observacao \"observacao\" " +
                            " from telefone t left join tipo_fone f on f.id_tipo_fone = t.id_tipo_fone " +
                            " where t.id_paciente = @id_paciente order by t.id_telefone";
            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@id_paciente", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = id_paciente;
            return GetDataView(strSQL, false, fbParam);
        }

        public int Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            // The row is stored under ID_Paciente, and ucCadastroTelefone treats a result above 0
            // from this call as success.
            return ExecNonQuery("insert into telefone (id_paciente, id_tipo_fone, pessoa, ddd, numero, ramal, observacao) " +
                                " values (@id_paciente, @id_tipo_fone, @pessoa, @ddd, @numero, @ramal, @observacao)", false, fbParam);
        }

        public int Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            // Update and delete both match on id_telefone and id_paciente together, so a phone id
            // that belongs to another patient changes no row.
            return ExecNonQuery("update telefone set id_tipo_fone = @id_tipo_fone, pessoa = @pessoa, ddd = @ddd, numero = @numero, " +
                                " ramal = @ramal, observacao = @observacao where id_telefone = @id_telefone and id_paciente = @id_paciente", false, fbParam);
        }

        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            return ExecNonQuery("delete from telefone where id_telefone = @id_telefone and id_paciente = @id_paciente", false, fbParam);
        }
        #endregion Public Methods

        #region Private Methods
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            // Clears the list first, so the same seven parameters come out in the same order
            // whatever the list held. Each statement references the parameters it needs by name.
            fbParam.Clear();
            fbParam.Add(new FbParameter("@id_telefone", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Telefone;
            fbParam.Add(new FbParameter("@id_paciente", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Paciente;
            fbParam.Add(new FbParameter("@id_tipo_fone", FbDbType.Integer));
            // A type id of 0 means no type and is sent as a database null, so the column is left
            // empty rather than holding 0. Selecionar's left join then returns a null tipo for
            // that phone.
            if (ID_Tipo_Fone == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = ID_Tipo_Fone;
            fbParam.Add(new FbParameter("@pessoa", FbDbType.VarChar));
            // Text values are passed as given, so an empty text box from the form arrives here as
            // an empty string, not null.
            fbParam[fbParam.Count - 1].Value = Pessoa;
            fbParam.Add(new FbParameter("@ddd", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = DDD;
            fbParam.Add(new FbParameter("@numero", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Numero;
            fbParam.Add(new FbParameter("@ramal", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Ramal;
            fbParam.Add(new FbParameter("@observacao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Observacao;
        }
        #endregion
    }
}
