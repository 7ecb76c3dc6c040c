/*
 * Maps rows of the dentista table, stored in a Firebird database, to and from this object's
 * fourteen properties, and returns query results as DataViews. The read methods build SQL, fetch a
 * DataView through the inherited GetDataView, and then call LastFirstNameColumnsAdd to append
 * computed name columns. The lookups by name and by id also copy the first matching row into the
 * properties. Alterar, Deletar and Inserir take the current property values through PrepareParams
 * and run ExecNonQuery. Inserir then reloads ID_Dentista from the table, so a later Alterar or
 * Deletar on the same object targets the new row.
 */
using System;
using System.Resources;
using System.Data;
using System.Collections.Generic;

namespace DataBase
{
    public class Dentista : DataBase
    {
        private int _id_dentista;
        private string _nome;
        private string _usuario;
        private string _senha;
        private double _porcentagem;
        private decimal _valor_fixo;
        private int _id_tp_usuario;
        private string _endereco;
        private string _cidade;
        private string _estado;
        private string _cep;
        private string _telefones;
        private string _cpf;
        private string _cro;

        /// <summary>
        /// The connection string passed to the base depends on strConnection[0]. If it has no
        /// backslash, the text "DataBase = dbImagedDM; " is used. Otherwise "\DM.fdb; " is appended
        /// to that path. In both cases strConnection[2] is appended last.
        /// </summary>
        public Dentista()
            : base((strConnection[0].IndexOf("\\") < 0 ? "DataBase = dbImagedDM; " : strConnection[0] + @"\DM.fdb; ") + strConnection[2])
        {
        }

        /// <summary>
        /// Has no explicit base call, so the base class's parameterless constructor runs here
        /// instead of the connection-string constructor above. The fourteen arguments are stored
        /// through the properties in declaration order.
        /// </summary>
        public Dentista(int id_dentista, string nome, string usuario, string senha, double porcentagem, decimal valor_fixo, int id_tp_usuario,
            string endereco, string cidade, string estado, string cep, string telefones, string cpf, string cro)
        {
            ID_Dentista = id_dentista;
            Nome = nome;
            Usuario = usuario;
            Senha = senha;
            Porcentagem = porcentagem;
            Valor_Fixo = valor_fixo;
            ID_TP_Usuario = id_tp_usuario;
            Endereco = endereco;
            Cidade = cidade;
            Estado = estado;
            Cep = cep;
            Telefones = telefones;
            CPF = cpf;
            CRO = cro;
        }

        public int ID_Dentista
        {
            get { return _id_dentista; }
            set { _id_dentista = value; }
        }

        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public string Usuario
        {
            get { return _usuario; }
            set { _usuario = value; }
        }

        public string Senha
        {
            get { return _senha; }
            set { _senha = value; }
        }

        public double Porcentagem
        {
            get { return _porcentagem; }
            set { _porcentagem = value; }
        }

        public decimal Valor_Fixo
        {
            get { return _valor_fixo; }
            set { _valor_fixo = value; }
        }

        public int ID_TP_Usuario
        {
            get { return _id_tp_usuario; }
            set { _id_tp_usuario = value; }
        }

        public string Endereco
        {
            get { return _endereco; }
            set { _endereco = value; }
        }

        public string Cidade
        {
            get { return _cidade; }
            set { _cidade = value; }
        }

        public string Estado
        {
            get { return _estado; }
            set { _estado = value; }
        }

        public string Cep
        {
            get { return _cep; }
            set { _cep = value; }
        }

        public string Telefones
        {
            get { return _telefones; }
            set { _telefones = value; }
        }

        public string CPF
        {
            get { return _cpf; }
            set { _cpf = value; }
        }

        public string CRO
        {
            get { return _cro; }
            set { _cro = value; }
        }


        /// <summary>
        /// Returns every dentista row sorted by nome, with LastName and FirstName columns added.
        /// </summary>
        public DataView Selecionar()
        {
            string sql = "select *  " +
                        "from   dentista " +
                        " order by nome ";

            DataView dvDados = GetDataView(sql);
            LastFirstNameColumnsAdd(dvDados);
            return dvDados;
        }

        /// <summary>
        /// Joins each dentista to its tp_usuario row and keeps only those whose type name is either
        /// 'dentista' or 'dentist', sorted by dentista.nome.
        /// </summary>
        public DataView SelecionarDentista()
        {
            string sql = "select *  " +
                        "from   dentista, tp_usuario " +
                        " where tp_usuario.id_tp_usuario = dentista.id_tp_usuario" +
                        " and (tp_usuario.nome = 'dentista' or (tp_usuario.nome = 'dentist'))" +
                        " order by dentista.nome ";

            DataView dvDados = GetDataView(sql);
            LastFirstNameColumnsAdd(dvDados);
            return dvDados;
        }

        /// <summary>
        /// Looks up by exact nome through a bound parameter, so the name text never becomes part of
        /// the SQL string.
        /// </summary>
        public DataView Selecionar(string nome)
        {
            string sql = "select *  " +
                        "from   dentista " +
                        " where nome = @nome" +
                        " order by nome ";

            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            Param.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@nome", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            Param[Param.Count - 1].Value = nome;

            DataView dvDados = GetDataView(sql, false, Param);
            // Only the first matching row is loaded into the properties; if several dentists share
            // the name, the others are left only in the returned view. If nothing matches, the
            // properties keep their previous values.
            if (dvDados.Count > 0)
            {
                // Direct casts require these columns to be non-null and of exactly these CLR
                // types; a DBNull throws InvalidCastException.
                ID_Dentista = (int)dvDados[0]["id_dentista"];
                Nome = (string)dvDados[0]["nome"];
                Usuario = (string)dvDados[0]["usuario"];
                Senha = (string)dvDados[0]["senha"];
                Porcentagem = (double)dvDados[0]["porcentagem"];
                Valor_Fixo = (decimal)dvDados[0]["valor_fixo"];
                ID_TP_Usuario = (int)dvDados[0]["id_tp_usuario"];
                // 'as string' turns a DBNull in these optional columns into null instead of
                // throwing.
                Endereco = dvDados[0]["endereco"] as string;
                Cidade = dvDados[0]["cidade"] as string;
                Estado = dvDados[0]["estado"] as string;
                Cep = dvDados[0]["cep"] as string;
                Telefones = dvDados[0]["telefones"] as string;
                CPF = dvDados[0]["cpf"] as string;
                CRO = dvDados[0]["cro"] as string;
            }
            LastFirstNameColumnsAdd(dvDados);
            return dvDados;
        }

        /// <summary>
        /// The integer id is concatenated into the SQL text. Otherwise this behaves like the name
        /// lookup: it loads the first row into the properties when one exists and leaves them
        /// untouched when none does.
        /// </summary>
        public DataView Selecionar(int ID)
        {
            string sql = "select *  " +
                        "from   dentista " +
                        " where id_dentista = " + ID +
                        " order by nome ";

            DataView dvDados = GetDataView(sql);
            if (dvDados.Count > 0)
            {
                ID_Dentista = (int)dvDados[0]["id_dentista"];
                Nome = (string)dvDados[0]["nome"];
                Usuario = (string)dvDados[0]["usuario"];
                Senha = (string)dvDados[0]["senha"];
                Porcentagem = (double)dvDados[0]["porcentagem"];
                Valor_Fixo = (decimal)dvDados[0]["valor_fixo"];
                ID_TP_Usuario = (int)dvDados[0]["id_tp_usuario"];
                Endereco = dvDados[0]["endereco"] as string;
                Cidade = dvDados[0]["cidade"] as string;
                Estado = dvDados[0]["estado"] as string;
                Cep = dvDados[0]["cep"] as string;
                Telefones = dvDados[0]["telefones"] as string;
                CPF = dvDados[0]["cpf"] as string;
                CRO = dvDados[0]["cro"] as string;
            }
            LastFirstNameColumnsAdd(dvDados);
            return dvDados;
        }

        /// <summary>
        /// Updates every column of the row whose id_dentista equals ID_Dentista and returns the
        /// affected-row count from ExecNonQuery. When ID_Dentista is 0, the id is sent as NULL, so
        /// the where clause matches no row.
        /// </summary>
        public int Alterar()
        {
            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref Param);
            return ExecNonQuery("update dentista set nome = @nome, usuario = @usuario, senha = @senha, porcentagem = @porcentagem, " +
                "valor_fixo = @valor_fixo, id_tp_usuario = @id_tp_usuario, " +
                " endereco = @endereco, cidade = @cidade, estado = @estado, cep = @cep, telefones = @telefones, " +
                " cpf = @cpf, cro = @cro " +
                " where id_dentista = @id_dentista", false, Param);
        }



        public int Deletar()
        {
            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref Param);
            return ExecNonQuery("Delete from dentista " +
                                        " where id_dentista=@id_dentista", false, Param);
        }

        /// <summary>
        /// The ddd column is always written as the literal 11. No property feeds it.
        /// </summary>
        public int Inserir()
        {
            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref Param);
            int res = ExecNonQuery("insert into dentista " +
                                "(nome, usuario, senha, porcentagem, valor_fixo, id_tp_usuario, endereco, cidade, estado, cep, telefones, " +
                                " cpf, cro, ddd) " +
                                " values " +
                                " (@nome, @usuario, @senha, @porcentagem, @valor_fixo, @id_tp_usuario, @endereco, @cidade, @estado, @cep, @telefones, " +
                                "@cpf, @cro, 11)", false, Param);
            // The new id is read back only when the insert reported at least one affected row. It
            // is taken as the current maximum id_dentista in the table.
            if (res > 0)
            {
                DataView dvRes = GetDataView("Select Max(id_dentista) from dentista");
                ID_Dentista = (int)dvRes[0][0];
            }
            return res;
        }




        /// <summary>
        /// Builds the full parameter list from the current properties, replacing any earlier
        /// contents of the list. A zero ID_Dentista becomes NULL. The other values are passed as
        /// they are, including nulls.
        /// </summary>
        private void PrepareParams(ref System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id_dentista", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            if (this.ID_Dentista == 0) fbParam[fbParam.Count - 1].Value = null;
            else fbParam[fbParam.Count - 1].Value = this.ID_Dentista;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@nome", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Nome;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@usuario", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            // An empty Usuario is replaced by Nome. For example, Nome "Ana Silva" with Usuario ""
            // stores usuario "Ana Silva". A null Usuario is not equal to "" and is sent as null.
            if (this.Usuario == "") fbParam[fbParam.Count - 1].Value = this.Nome;
            else fbParam[fbParam.Count - 1].Value = this.Usuario;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@senha", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Senha;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@porcentagem", FirebirdSql.Data.FirebirdClient.FbDbType.Double));
            fbParam[fbParam.Count - 1].Value = this.Porcentagem;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@valor_fixo", FirebirdSql.Data.FirebirdClient.FbDbType.Decimal));
            fbParam[fbParam.Count - 1].Value = this.Valor_Fixo;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id_tp_usuario", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.ID_TP_Usuario;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@endereco", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Endereco;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@cidade", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Cidade;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@estado", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Estado;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@cep", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Cep;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@telefones", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Telefones;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@cpf", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.CPF;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@cro", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.CRO;
        }

        /// <summary>
        /// Adds two string columns to the view's underlying table and fills them for each row in
        /// the view from its nome value.
        /// </summary>
        private void LastFirstNameColumnsAdd(DataView dvDados)
        {
            // DataColumnCollection.Add throws if the table already has a column with this name, so
            // this can run only once per table.
            dvDados.Table.Columns.Add(new DataColumn("LastName", System.Type.GetType("System.String")));
            dvDados.Table.Columns.Add(new DataColumn("FirstName", System.Type.GetType("System.String")));
            foreach (DataRowView r in dvDados)
            {
                r["LastName"] = FirstLastName(r["nome"].ToString(), true);
                r["FirstName"] = FirstLastName(r["nome"].ToString(), false);
            }
        }

        /// <summary>
        /// Splits at the last space: for "Ana Maria Silva" the last name is "Silva" and the first
        /// name is "Ana Maria". A name with no space, such as "Ana", yields last "Ana" and first
        /// "". A trailing space, as in "Ana ", yields last "" and first "Ana".
        /// </summary>
        private string FirstLastName(string strNome, bool getLast)
        {
            if (strNome.LastIndexOf(" ") < 0 && getLast) return strNome;
            if (strNome.LastIndexOf(" ") < 0 && !getLast) return "";
            if (getLast) return strNome.Substring(strNome.LastIndexOf(" ") + 1); else return strNome.Substring(0, strNome.LastIndexOf(" "));
        }
    }
}
