/*
 * Maps template_item rows, each tying a template, a layout item and an image to a free-text Param,
 * onto one object and runs its SQL through the inherited ExecNonQuery and GetDataView. Inserir,
 * Alterar and Deletar() build named Firebird parameters from the current properties via
 * PrepareParams. The other deletes and selects take their keys as arguments and splice them into
 * the SQL text. Before writing, Inserir and Alterar make sure the param column exists and add it
 * when absent.
 */
using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace DataBase
{
    public class Template_Item : DataBase
    {
        #region Private Variables

        private int _id;
        private int _template_id;
        private int _layout_item_id;
        private int _id_imagem;
        /// <summary>
        /// Stored in the param column; when Inserir or Alterar has to create that column it is
        /// created as varchar(200).
        /// </summary>
        private string _param;
        #endregion
        #region Constructors

        public Template_Item() { }
        public Template_Item(int id,
                             int template_id,
                             int layout_item_id,
                             int id_imagem,
                             string param)
        {
            ID = id;
            Template_ID = template_id;
            Layout_Item_ID = layout_item_id;
            ID_Imagem = id_imagem;
            Param = param;
        }

        #endregion Constructors
        #region Public Properties

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int ID_Imagem
        {
            get { return _id_imagem; }
            set { _id_imagem = value; }
        }

        public int Layout_Item_ID
        {
            get { return _layout_item_id; }
            set { _layout_item_id = value; }
        }

        public int Template_ID
        {
            get { return _template_id; }
            set { _template_id = value; }
        }

        public string Param
        {
            get { return _param; }
            set { _param = value; }
        }
        #endregion Public Properties
        #region Public Methods

        /// <summary>
        /// Atualiza o registro na Base de Dados com as informações da variável da Classe.
        /// </summary>
        /// <returns>Quantidade de Registros Alterados, deve ser 1.</returns>
        public int Alterar()
        {
            //Preparar os Parâmetros.
            List<FbParameter> fbParam = new List<FbParameter>();
            // The column check that follows runs Selecionar(1) only to read the table's column
            // set: IndexOf gives -1 when no param column exists, and the ALTER then adds it so the
            // UPDATE, which sets param, has a column to write. This costs an extra query on every
            // call.
            PrepareParams(ref fbParam);
            // Atualiza as colunas se necessário
            if (Selecionar(1).Table.Columns.IndexOf("param") < 0)
                this.ExecNonQuery("ALTER TABLE template_item ADD Param varchar(200)");
            // Atualiza o template_itens
            return this.ExecNonQuery("Update template_item " +
										"set " +
                                		"template_id=@template_id, " +
                                		"layout_item_id=@layout_item_id, " +
                                		"id_imagem=@id_imagem, " +
                                		"param=@param " +
                                		" where id=@id", false, fbParam);
        }

        /// <summary>
        /// Apaga o registro na Base de Dados que possua o mesmo ID da Classe.
        /// </summary>
        /// <returns>Quantidade de Registros Deletados, pode ser 0 ou 1.</returns>
        public int Deletar()
        {
            //Preparar os Parâmetros.
            List<FbParameter> fbParam = new List<FbParameter>();
            // Only @id is used here; with ID 0 it is sent as null, and id = null matches no row in
            // SQL, so nothing is deleted and the count is 0.
            PrepareParams(ref fbParam);
            //Deletando o Registro
            return this.ExecNonQuery("Delete from Template_Item " +
										" where id=@id", false, fbParam);
        }

        /// <summary>
        /// Deletes by the given id without reading or changing this object's properties.
        /// </summary>
        public int Deletar(int Template_Item_ID)
        {
            //Deletando o Registro
            return this.ExecNonQuery("Delete from Template_Item " +
										" where id=" + Template_Item_ID.ToString());
        }

		/// <summary>
		/// The subquery joins template on the patient id and keeps items whose template_id is one
		/// of that patient's templates. With ID_Imagem 7 and ID_Paciente 3, image 7 is removed from
		/// patient 3's templates but stays in other patients' templates.
		/// </summary>
		public int DeletarImagem(int ID_Imagem, int ID_Paciente)
		{
			return this.ExecNonQuery("Delete from template_item " +
										" where id in " +
                                        " ( " +
										" select ti.id " +
                                        " from template_item ti " +
										" inner join template " +
										" t on t.id_paciente = " + ID_Paciente.ToString() +
                                        " where ti.template_id = t.id" + 
                                        " and ti.id_imagem = " + ID_Imagem.ToString() + 
                                        " ) " );
		}

        /// <summary>
        /// Removes every item of one template in one statement; a template with no items gives 0.
        /// </summary>
        public int DeletarTemplate(int Template_ID)
        {
            //Deletando o Registro
            return this.ExecNonQuery("Delete from Template_Item " +
										" where template_id = " + Template_ID.ToString());
        }

		/// <summary>
		/// strIDs_Imagem is a SQL condition, not a list of numbers: it is lowercased and each
		/// id_imagem becomes ti.id_imagem so it refers to the subquery's alias. For example,
		/// "ID_Imagem in (4, 5)" becomes "ti.id_imagem in (4, 5)". The whole fragment is
		/// lowercased, literals included.
		/// </summary>
		public int DeletarImagem(string strIDs_Imagem, int ID_Paciente)
		{
            //Deletando o Registro
            return this.ExecNonQuery("Delete from template_item " +
										" where id in " +
                                        " ( " +
										" select ti.id " +
                                        " from template_item ti " +
										" inner join template " +
										" t on t.id_paciente = " + ID_Paciente.ToString() +
                                        " where ti.template_id = t.id" +
                                        " and " + strIDs_Imagem.ToLower().Replace("id_imagem", "ti.id_imagem") + 
                                        " ) ");
		}

        /// <summary>
        /// Insere o Registro na Tabela do Banco de Dados.
        /// </summary>
        /// <returns>Quantidade de Registros Inseridos, deve ser 1.</returns>
        public int Inserir()
        {
            //Preparar os Parâmetros.
            List<FbParameter> fbParam = new List<FbParameter>();
            // The same column check as in Alterar follows. The insert lists no id column, so this
            // object's ID is not written, even when it is not 0.
            PrepareParams(ref fbParam);
            // Atualiza as colunas se necessário
            if (Selecionar(1).Table.Columns.IndexOf("param") < 0)
                this.ExecNonQuery("ALTER TABLE template_item ADD Param varchar(200)");
            // Insere o template_item
            return this.ExecNonQuery("Insert into template_item " +
                                "( " +                                
                                "template_id, " +
                                "layout_item_id, " +
                                "id_imagem, " +
                                "param) " +
								"values ( " +                                
                                "@template_id, " +
                                "@layout_item_id, " +
                                "@id_imagem , " +
                                "@param" +
								")", false, fbParam);
		}

        /// <summary>
        /// Returns every item of one template ordered by id; an unknown template gives an empty
        /// view.
        /// </summary>
        public DataView SelecionarTemplate(int Template_ID)
        {
            string strSQL = "select *  " +
                            "from template_item " +
                            " where template_id = " + Template_ID.ToString() +
                            " order by id";
            return GetDataView(strSQL);
        }
        /// <summary>
        /// Filters on id; Inserir and Alterar also call it with 1 only to read the column list.
        /// </summary>
        public DataView Selecionar(int Template_Item_ID)
        {
            string strSQL = "select *  " +
                            "from template_item " +
                            " where id = " + Template_Item_ID.ToString() +
                            " order by id";
            return GetDataView(strSQL);
        }
        /// <summary>
        /// Lists both tables in FROM with select *, so each row carries the columns of
        /// template_item and of its template; only items in templates of ID_Paciente are returned.
        /// </summary>
        public DataView SelecionarImagem(int ID_Imagem, int ID_Paciente)
        {
            string strSQL;
            strSQL = "select *  " +
                     "from template_item i, template t where i.ID_Imagem = " + ID_Imagem +
                     " and t.id_paciente = " + ID_Paciente +
                     " and i.template_id = t.id " +
                     " order by i.id";
            return GetDataView(strSQL);
        }
        #endregion Public Methods
        #region Private Methods

        /// <summary>
        /// Prepara o Array de Parâmetros para a Gravação na Base de Dados.
        /// </summary>
        /// <param name="fbParam">Referência de um Array de FbParameter</param>
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            //Limpando os Parâmetros do Array
            fbParam.Clear();

            // PARAMETERS
            //-----------                                                
            fbParam.Add(new FbParameter("@id", FbDbType.Integer));
            //Caso seja um Registro Novo, o ID será nulo.
            if (this.ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID;
            // Parameters are added in a different order from their use in the INSERT and UPDATE
            // text, so those statements rely on matching them by name, not position.
            fbParam.Add(new FbParameter("@id_imagem", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.ID_Imagem;

            fbParam.Add(new FbParameter("@layout_Item_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Layout_Item_ID;

            fbParam.Add(new FbParameter("@template_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Template_ID;
            fbParam.Add(new FbParameter("@param", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Param;
        }
        #endregion Private Methods

    }
}
