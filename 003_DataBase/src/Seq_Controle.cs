using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace DataBase
{
	/// <summary>
	/// Records the place of one image in a sequence: its location, its index Seq_Imagem out of
	/// Total, and an optional layout item.
	/// </summary>
	public class Seq_Controle : DataBase
	{
		#region Private Variables

		private int _id;
		private int _sequencia_id;
		private int _localizacao_id;
		private int _seq_imagem;
		private int _total;
		private int _layout_item_id;
		#endregion
		#region Constructors

		public Seq_Controle() { }
		public Seq_Controle(int id,
							 int sequencia_id,
							 int localizacao_id,
							 int seq_imagem,
							 int total,
							 int layout_item_id)
		{
			ID = id;
			Sequencia_ID = sequencia_id;
			Localizacao_ID = localizacao_id;
			Seq_Imagem = seq_imagem;
			Total = total;
            // Sets the field directly, which has the same effect as going through the property.
            _layout_item_id = layout_item_id;
		}

		#endregion Constructors
		#region Public Properties

		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public int Localizacao_ID
		{
			get { return _localizacao_id; }
			set { _localizacao_id = value; }
		}

		public int Seq_Imagem
		{
			get { return _seq_imagem; }
			set { _seq_imagem = value; }
		}

		public int Sequencia_ID
		{
			get { return _sequencia_id; }
			set { _sequencia_id = value; }
		}

		public int Total
		{
			get { return _total; }
			set { _total = value; }
		}

		public int Layout_Item_ID
		{
			get { return _layout_item_id; }
			set { _layout_item_id = value; }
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
			PrepareParams(ref fbParam);

			// When ID is 0 no row matches, because @id becomes null.
			return this.ExecNonQuery("Update Seq_Controle " +
										"set " +
                                		"sequencia_id=@sequencia_id, " +
                                		"Localizacao_ID=@Localizacao_ID, " +
                                		"seq_imagem=@seq_imagem, " +
                                		"total=@total, " +
                                        "layout_item_id=@layout_item_id " + 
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
			PrepareParams(ref fbParam);

			//Deletando o Registro
			return this.ExecNonQuery("Delete from Seq_Controle " +
										" where id=@id", false, fbParam); 
		}

		/// <summary>
		/// Insere o Registro na Tabela do Banco de Dados.
		/// </summary>
		/// <returns>Quantidade de Registros Inseridos, deve ser 1.</returns>
		public int Inserir()
		{
			//Preparar os Parâmetros.
			List<FbParameter> fbParam = new List<FbParameter>();
			PrepareParams(ref fbParam);
            // Insere o Dado Preparado
            return this.ExecNonQuery("Insert into Seq_Controle " +
                                "( " +
                                "id, " +
                                "sequencia_id, " +
                                "Localizacao_ID, " +
                                "seq_imagem, " +
                                "total, " +
                                "layout_item_id) " +
								"values ( " +
								"@id, " +
                                "@sequencia_id, " +
                                "@Localizacao_ID, " +
                                "@seq_imagem, " +
                                "@total," +
                                "@layout_item_id" +
								")", false, fbParam);
		}

		/// <summary>
		/// Carrega os Dados da Tabela "Seq_Controle" referente ao "ID_Seq_Controle" na instância atual.
		/// </summary>
		/// <param name="ID_Seq_Controle">ID do Seq_Controle na Base de Dados</param>
		/// <returns>Instância atual preenchida com os Dados</returns>
		public Seq_Controle Selecionar(int ID_Seq_Controle)
		{
			string strSQL = "select *  " +
					"from Seq_Controle " +
					" where id = " + ID_Seq_Controle.ToString() +
					" order by sequencia_id, seq_imagem, Localizacao_ID";
			// Exactly one row is expected. Zero rows and several rows are both errors, and the
			// instance is left unchanged in either case.
			DataView dv = GetDataView(strSQL);
			// Verificando a Quantidade de Registros
			if (dv.Count == 1)
			{
				// These casts assume the columns are non-null integers; a DBNull here throws
				// InvalidCastException.
				this.ID = (int)dv[0]["ID"];
				this.Sequencia_ID = (int)dv[0]["Sequencia_ID"];
				this.Localizacao_ID = (int)dv[0]["Localizacao_ID"];
				this.Seq_Imagem = (int)dv[0]["Seq_Imagem"];
				this.Total = (int)dv[0]["Total"];
                // Layout_Item_ID may be null in the database and is read as 0 in that case.
                this.Layout_Item_ID = dv[0]["Layout_Item_ID"] == System.DBNull.Value ? 0 : (int)dv[0]["Layout_Item_ID"];

				// Retornando a Instância atual da classe preenchidas com os dados do registro na Base de Dados
				return this;
			}
			else if (dv.Count == 0)
			{
				// The exception messages go through MultiLang with a fallback text in Portuguese.
				throw new Exception(MultiLang.ml.ml_string(35, "Dados não encontrados."));
			}
			else
			{
				throw new Exception(MultiLang.ml.ml_string(36, "Registro com ID duplicado."));
			}
		}
		/// <summary>
		/// Retorna os Dados da Tabela "Seq_Controle" ordenado por "sequencia_id, seq_imagem, Localizacao_ID".
		/// </summary>
		/// <returns>DataView com os Dados</returns>
		public DataView Selecionar()
		{
			string strSQL = "select *  " +
							"from Seq_Controle " +
							" order by sequencia_id, seq_imagem, Localizacao_ID";
			return GetDataView(strSQL);
		}
		/// <summary>
		/// Insere o Registro atual na coleção de DataRows recebida.
		/// </summary>
		/// <param name="dsDados">DataSet usado para garavar os dados</param>
		/// <returns>0 Se sucesso, -1 se erro</returns>
		public int InserirXML(DataSet dsDados)
		{
			// Coloca os Dados em um Objeto
			List<object> arrDados = new List<object>();
			// The order of values must match the columns of the Seq_Controle table in dsDados: id,
			// sequencia_id, Localizacao_ID, seq_imagem, total, layout_item_id.
			arrDados.Add(this.ID);						
			arrDados.Add(this.Sequencia_ID);			
			arrDados.Add(this.Localizacao_ID);						
			arrDados.Add(this.Seq_Imagem);						
			arrDados.Add(this.Total);						
			arrDados.Add(this.Layout_Item_ID);						
			// Insere o Dado Preparado
			return this.InserirDataRow("Seq_Controle", arrDados, dsDados);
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
			fbParam.Add(new FbParameter("@sequencia_id", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.Sequencia_ID;

			fbParam.Add(new FbParameter("@Localizacao_ID", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.Localizacao_ID;
            
			fbParam.Add(new FbParameter("@seq_imagem", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.Seq_Imagem;
            
			fbParam.Add(new FbParameter("@total", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.Total;
            
			// A layout item of 0 is written as 0, not null, even though a null read back becomes
			// 0.
			fbParam.Add(new FbParameter("@layout_item_id", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.Layout_Item_ID;
            
		}
		#endregion Private Methods

	}
}
