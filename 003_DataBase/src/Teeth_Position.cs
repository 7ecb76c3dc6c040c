using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace DataBase
{
	/// <summary>
	/// One tooth marker on an image sequence entry, with its position given by ToothPosX and
	/// ToothPosY.
	/// </summary>
	public class Teeth_Position : DataBase
	{
		#region Private Variables

		private int _id;
		private int _imagem_seq_id;
		/// <summary>
		/// The tooth is a ulong but is sent as BigInt, which is signed 64-bit, so values above
		/// long.MaxValue do not fit the column.
		/// </summary>
		private ulong _tooth;
		private int _toothposx;
		private int _toothposy;
		#endregion
		#region Constructors

		public Teeth_Position() { }
		public Teeth_Position(int id,
							 int imagem_seq_id,
							 ulong tooth,
							 int toothposx,
							 int toothposy)
		{
			ID = id;
			Imagem_Seq_ID = imagem_seq_id;
			TooTh = tooth;
			ToothPosX = toothposx;
			ToothPosY = toothposy;
		}

		#endregion Constructors
		#region Public Properties

		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public int Imagem_Seq_ID
		{
			get { return _imagem_seq_id; }
			set { _imagem_seq_id = value; }
		}

		public ulong TooTh
		{
			get { return _tooth; }
			set { _tooth = value; }
		}

		public int ToothPosX
		{
			get { return _toothposx; }
			set { _toothposx = value; }
		}

		public int ToothPosY
		{
			get { return _toothposy; }
			set { _toothposy = value; }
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

			// Matches on @id; when ID is 0 the parameter is null, so no row matches and the method
			// returns 0.
			return this.ExecNonQuery("Update Teeth_Position " +
										"set " +
                                		"imagem_seq_id=@imagem_seq_id, " +
                                		"tooth=@tooth, " +
                                		"toothposx=@toothposx, " +
                                		" toothposy=@toothposy " +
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
			return this.ExecNonQuery("Delete from Teeth_Position " +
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
			// Unlike Template_Item, the id is inserted explicitly; when ID is 0 it is null, so the
			// key is left to the database.
			PrepareParams(ref fbParam);
            // Insere o Dado Preparado
            return this.ExecNonQuery("Insert into Teeth_Position " +
                                "( " +
                                "id, " +
                                "Imagem_seq_id, " +
                                "tooth, " +
                                "toothposx, " +
                                "toothposy) " +
								"values ( " +
								"@id, " +
                                "@Imagem_seq_id, " +
                                "@tooth, " +
                                "@toothposx, " +
                                "@toothposy" +
								")", false, fbParam);
		}

		/// <summary>
		/// Retorna os Dados da Tabela "Teeth_Position" ordenado por "id, imagem_seq_id, tooth".
		/// </summary>
		/// <returns>DataView com os Dados</returns>
		public DataView Selecionar()
		{
			string strSQL = "select *  " +
							"from Teeth_Position " +
							" order by id, imagem_seq_id, tooth";
			return GetDataView(strSQL);
		}
		/// <summary>
		/// Retorna os Dados da Tabela "Teeth_Position" referente ao "ID_Teeth_Position" ordenado por "id, imagem_seq_id, tooth".
		/// </summary>
		/// <returns>DataView com os Dados</returns>
		public DataView Selecionar(int ID_Teeth_Position)
		{
			// The ordering is redundant when filtering by one id, but it is kept the same as the
			// list query.
			string strSQL = "select *  " +
							"from Teeth_Position " +
							" where id = " + ID_Teeth_Position.ToString() +
							" order by id, imagem_seq_id, tooth";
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
			// The order of values must match the column order of the Teeth_Position table in
			// dsDados: id, imagem_seq_id, tooth, toothposx, toothposy.
			arrDados.Add(this.ID);						
			arrDados.Add(this.Imagem_Seq_ID);			
			arrDados.Add(this.TooTh);						
			arrDados.Add(this.ToothPosX);						
			arrDados.Add(this.ToothPosY);						
			// Insere o Dado Preparado
			return this.InserirDataRow("Teeth_Position", arrDados, dsDados);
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
			fbParam.Add(new FbParameter("@imagem_seq_id", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.Imagem_Seq_ID;

			// BigInt is used so that the 64-bit tooth value can be stored.
			fbParam.Add(new FbParameter("@tooth", FbDbType.BigInt));
			fbParam[fbParam.Count - 1].Value = this.TooTh;
            
			fbParam.Add(new FbParameter("@toothposx", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.ToothPosX;
            
			fbParam.Add(new FbParameter("@toothposy", FbDbType.Integer));
			fbParam[fbParam.Count - 1].Value = this.ToothPosY;
            
		}
		#endregion Private Methods

	}
}
