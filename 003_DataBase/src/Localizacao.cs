using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    /// <summary>
    /// Localização de cada marcação, com ligação entre a tabela LocalizaXimg e as marcações dela mesma.
    /// </summary>
    public class Localizacao : DataBase
    {
        #region Variáveis

        /// <summary>
        /// ID da marcação
        /// </summary>
        private Int32 _id;

        /// <summary>
        /// Descrição da marcação
        /// </summary>
        private String _descricao;

        /// <summary>
        /// Sequencia_ID que identifica a imagem a tabela LocalizaXimg
        /// </summary>
        private Int32 _imagem_seq_id;

        /// <summary>
        /// Sequencia de indíces para identificar a posição dos Dentes
        /// </summary>
        private UInt64 _teeth;

        #endregion Variáveis

        #region Construtores
        /// <summary>
        /// Marking position that links a description and a set of teeth to an image sequence.
        /// </summary>
        public Localizacao()
        {
        }

        /// <summary>
        /// Contrutor da classe Localizacao
        /// </summary>
        /// <param name="id">ID da marcação</param>
        /// <param name="descricao">Descrição da marcação</param>
        /// <param name="imagem_seq_id">Sequencia_ID que identifica a imagem a tabela LocalizaXimg</param>
        /// <param name="teeth">Sequencia de indíces para identificar a posição dos Dentes</param>
        public Localizacao(Int32 id, String descricao, Int32 imagem_seq_id, UInt64 teeth)
        {
            ID = id;
            Descricao = descricao;
            Imagem_Seq_ID = imagem_seq_id;
            Teeth = teeth;
        }

        #endregion Construtores

        #region Propriedades

        public Int32 ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public String Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }
        public Int32 Imagem_Seq_ID
        {
            get { return _imagem_seq_id; }
            set { _imagem_seq_id = value; }
        }
        /// <summary>
        /// Stored as BIGINT, a signed 64-bit column, so values above Int64.MaxValue do not fit.
        /// </summary>
        public UInt64 Teeth
        {
            get { return _teeth; }
            set { _teeth = value; }
        }

        #endregion Propriedades

        #region Métodos

        public Int32 Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            //Alterar o registro selecionado no Banco de Dados
            return this.ExecNonQuery(@"Update localizacao set descricao=@descricao, 
                                imagem_seq_id=@imagem_seq_id, 
                                teeth=@teeth 
                                where id=@id", false, fbParam);
        }

        public Int32 Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            return this.ExecNonQuery(@"Delete from localizacao 
                                where id=@id", false, fbParam);
        }

        /// <summary>
        /// The id is sent explicitly; when ID is 0 it goes as null and the database must supply it.
        /// </summary>
        public Int32 Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            //Adicionar um novo registro na tabela do banco de dados
            return this.ExecNonQuery(@"Insert into localizacao (id, descricao, imagem_seq_id, teeth) 
                                values (@id, @descricao, @imagem_seq_id, @teeth)", false, fbParam);
        }

        /// <summary>
        /// Same ordering as the list query, though filtering by id normally returns at most one
        /// row.
        /// </summary>
        public DataView Selecionar(Int32 ID_Localizacao)
        {
            String strSQL = @"select *  from localizacao  where id = " + ID_Localizacao +
                            " order by Imagem_seq_id, char_length(descricao), descricao, teeth";
            //Selecionar o registro do banco de dados com ID lógico = id_localizacao
            DataView dvDados = this.GetDataView(strSQL);


            return dvDados;
        }

        public DataView Selecionar()
        {
            // Esta query "order by char_length(descricao)" e depois do campo "imagem_seq_id", 
            // serve para organizar a exibição dos registros, desta forma 'R' aparecera depois do 'B' e depois serão
            // exibidos os todos os registros com mais de 1 letra.

            String strSQL = "select *" +
                            " from localizacao  order by Imagem_seq_id, char_length(descricao), descricao, teeth";
            DataView dvDados = this.GetDataView(strSQL);


            return dvDados;
        }
        /// <summary>
        /// Values are added in the column order of the "Localizacao" table (id, description, image
        /// sequence, teeth), so this order must match that table's layout.
        /// </summary>
        public Int32 InserirXML(DataSet dsDados)
        {
            List<Object> lo = new List<object>();
            lo.Add(ID);
            lo.Add(Descricao);
            lo.Add(Imagem_Seq_ID);
            lo.Add(Teeth);

            return this.InserirDataRow("Localizacao", lo, dsDados);
        }
        #region Private Methods
        /// <summary>
        /// Id 0 becomes null, as in Inserir, so an update or delete with ID 0 matches no row.
        /// </summary>
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            fbParam.Clear();
            //Criar o vetor de parâmetros do SQL
            fbParam.Add(new FbParameter("@id", FbDbType.Integer));
            if (this.ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID;
            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Descricao;
            fbParam.Add(new FbParameter("@imagem_seq_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Imagem_Seq_ID;
            fbParam.Add(new FbParameter("@teeth", FbDbType.BigInt));
            fbParam[fbParam.Count - 1].Value = this.Teeth;
        }
        #endregion
        #endregion Métodos
    }
}
