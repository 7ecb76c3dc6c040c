/*
 * Maps rows of the "tabela" table (name, index, value, private flag and payment day) to
 * properties. Two Selecionar overloads find rows by name or by id and copy the first row into the
 * properties, and a third lists all rows without loading anything. Inserir, Alterar and Deletar
 * share the parameters from PrepareParams, and Inserir sets ID_Tabela afterwards from the highest
 * id in the table. The private flag is kept as "S" or "N" in the database and as a Boolean in the
 * object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;


namespace DataBase
{
    public class Tabela : DataBase
    {
        #region Variáveis

        private Int32 _id_tabela;
        private String _nome;
        private String _indice;
        private Decimal _valor;
        private Boolean _particular;
        private Int16 _data_de_pagamento;

        #endregion Variáveis

        #region Construtores

        /// <summary>
        /// Element 0 of the shared connection array decides the database part: with no backslash it
        /// becomes "DataBase = dbImagedDM; ", otherwise element 0 followed by "\DM.fdb; ", e.g.
        /// "Database=C:\Dados" gives "Database=C:\Dados\DM.fdb; ". Element 2 is appended after it.
        /// </summary>
        public Tabela()
            : base((DataBase.strConnection[0].IndexOf("\\") < 0 ? "DataBase = dbImagedDM; " : DataBase.strConnection[0] + "\\DM.fdb; ") + DataBase.strConnection[2])
        {
        }

        /// <summary>
        /// Passes no connection string, so the base's parameterless constructor is used instead of
        /// the one above.
        /// </summary>
        public Tabela(int id_tabela, String nome, String indice, Decimal valor, Boolean particular, Int16 data_de_pagamento)
        {
            ID_Tabela = id_tabela;
            Nome = nome;
            Indice = indice;
            Valor = valor;
            Particular = particular;
            Data_de_Pagamento = data_de_pagamento;
        }

        #endregion Construtores

        #region Propriedades

        public Int32 ID_Tabela
        {
            get { return _id_tabela; }
            set { _id_tabela = value; }
        }

        public String Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public String Indice
        {
            get { return _indice; }
            set { _indice = value; }
        }

        public Decimal Valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        public Boolean Particular
        {
            get { return _particular; }
            set { _particular = value; }
        }

        public Int16 Data_de_Pagamento
        {
            get { return _data_de_pagamento; }
            set { _data_de_pagamento = value; }
        }

        #endregion Propriedades

        #region Métodos

        /// <summary>
        /// The name is passed as a parameter; if several rows match, the first one in the "order by
        /// nome" result is loaded. With no match the properties keep their earlier values.
        /// </summary>
        public DataView Selecionar(String NomeConvenio)
        {
            string sQuery = "select * " +
                            " from tabela " +
                            " where nome = @nome" +
                            " order by nome";

            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@nome", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = NomeConvenio;

            DataView dvDados = this.GetDataView(sQuery, false, fbParam);

            if (dvDados.Count > 0)
            {
                // Each column is cast directly, so a NULL in any of these columns throws an
                // InvalidCastException.
                ID_Tabela = (Int32)dvDados[0]["id_tabela"];
                Nome = (String)dvDados[0]["nome"];
                Indice = (String)dvDados[0]["indice"];
                Valor = (Decimal)dvDados[0]["valor"];
                // Only the exact string "S" gives true; "N", NULL or any other value gives false.
                Particular = dvDados[0]["particular"].Equals("S") ? true : false;
                Data_de_Pagamento = (Int16)dvDados[0]["data_de_pagamento"];
            }

            return dvDados;
        }

        /// <summary>
        /// The id is concatenated into the query; the loading of row 0 is the same as in the name
        /// overload.
        /// </summary>
        public DataView Selecionar(Int32 ID)
        {
            string sQuery = "select * " +
                            " from tabela " +
                            " where id_tabela = " + ID +
                            " order by nome";

            DataView dvDados = this.GetDataView(sQuery);

            if (dvDados.Count > 0)
            {
                ID_Tabela = (Int32)dvDados[0]["id_tabela"];
                Nome = (String)dvDados[0]["nome"];
                Indice = (String)dvDados[0]["indice"];
                Valor = (Decimal)dvDados[0]["valor"];
                Particular = dvDados[0]["particular"].Equals("S") ? true : false;
                Data_de_Pagamento = (Int16)dvDados[0]["data_de_pagamento"];
            }

            return dvDados;
        }

        public DataView Selecionar()
        {
            string sQuery = "select * " +
                            " from tabela " +
                            " order by nome";

            DataView dvDados = this.GetDataView(sQuery);

            return dvDados;
        }

        public Int32 Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            this.PrepareParams(ref fbParam);
            //Alterar o registro selecionado no Banco de Dados
            return this.ExecNonQuery(@"update tabela set " +
                               "nome = @nome, " +
                               "indice = @indice, " +
                               "valor = @valor, " +
                               "particular = @particular, " +
                               " data_de_pagamento = @data_de_pagamento " +
                               " where id_tabela = @id_tabela", false, fbParam);
        }

        /// <summary>
        /// Same id rule as Alterar: an ID_Tabela of 0 becomes NULL and deletes nothing.
        /// </summary>
        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            this.PrepareParams(ref fbParam);

            return this.ExecNonQuery("Delete from tabela " +
                " where id_tabela=@id_tabela", false, fbParam);
        }

        /// <summary>
        /// id_tabela is left out of the insert. After a positive row count, ID_Tabela is set to the
        /// largest id_tabela in the table at that moment.
        /// </summary>
        public Int32 Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            this.PrepareParams(ref fbParam);
            //Adicionar um novo registro na tabela do banco de dados
            int iRetorno = this.ExecNonQuery(@"insert into tabela (nome, indice, valor, particular, data_de_pagamento) " +
                                    " values " +
                                    " (@nome, @indice, @valor, @particular, @data_de_pagamento)", false, fbParam);
            if (iRetorno > 0)
                ID_Tabela = (Int32)this.GetDataView("Select Max(id_tabela) from tabela").Table.Rows[0][0];

            return iRetorno;
        }

        #region Private Methods
        /// <summary>
        /// Clears the list, then adds one parameter per property; ID_Tabela 0 is sent as NULL and
        /// Particular as "S" or "N".
        /// </summary>
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            fbParam.Clear();
            //Criar o vetor de parâmetros do SQL
            fbParam.Add(new FbParameter("@id_tabela", FbDbType.Integer));
            if (this.ID_Tabela == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = ID_Tabela;
            fbParam.Add(new FbParameter("@nome", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Nome;
            fbParam.Add(new FbParameter("@indice", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Indice;
            fbParam.Add(new FbParameter("@valor", FbDbType.Decimal));
            fbParam[fbParam.Count - 1].Value = this.Valor;
            fbParam.Add(new FbParameter("@particular", FbDbType.VarChar));
            if (this.Particular)
                fbParam[fbParam.Count - 1].Value = "S";
            else
                fbParam[fbParam.Count - 1].Value = "N";
            fbParam.Add(new FbParameter("@data_de_pagamento", FbDbType.SmallInt));
            fbParam[fbParam.Count - 1].Value = this.Data_de_Pagamento;
        }
        #endregion
        #endregion Métodos
    }
}
