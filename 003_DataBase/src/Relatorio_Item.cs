/*
 * Holds one Relatorio_Item record as seven integer properties and adds it as a row to a caller's
 * DataSet through the inherited InserirDataRow, under the table name Relatorio_Item.
 */
using System.Collections.Generic;
using System.Data;

namespace DataBase
{
	public class Relatorio_Item : DataBase
	{
		#region Private Variables

		private int _id;
		private int _relatorio_id;
		private int _seq_imagem;
		private int _imgposx;
		private int _imgposy;
		private int _imglarg;
		private int _imgalt;
		#endregion
		#region Constructors

		/// <summary>
		/// The parameterless constructor leaves every field at zero until properties are set.
		/// </summary>
		public Relatorio_Item() { }
		/// <summary>
		/// Copies each argument through its property setter; the setters do no checking, so any
		/// integer, zero or negative included, is stored as given.
		/// </summary>
		public Relatorio_Item(int id,
							 int relatorio_id,
							 int seq_imagem,
							 int imgposx,
							 int imgposy,
							 int imglarg,
							 int imgalt)
		{
			ID = id;
			Relatorio_ID = relatorio_id;
			Seq_Imagem = seq_imagem;
			ImgPosX = imgposx;
			ImgPosY = imgposy;
			ImgLarg = imglarg;
			ImgAlt = imgalt;
		}

		#endregion Constructors

		#region Public Properties

		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public int Relatorio_ID
		{
			get { return _relatorio_id; }
			set { _relatorio_id = value; }
		}

		public int Seq_Imagem
		{
			get { return _seq_imagem; }
			set { _seq_imagem = value; }
		}

		public int ImgPosX
		{
			get { return _imgposx; }
			set { _imgposx = value; }
		}

		public int ImgPosY
		{
			get { return _imgposy; }
			set { _imgposy = value; }
		}

		public int ImgLarg
		{
			get { return _imglarg; }
			set { _imglarg = value; }
		}

		public int ImgAlt
		{
			get { return _imgalt; }
			set { _imgalt = value; }
		}

		#endregion Public Properties
		#region Public Methods

		public DataView Selecionar(int iID)
		{
			return null;
		}
		public int InserirXML(DataSet dsDados)
		{
			// Coloca os Dados em um Objeto
			List<object> arrDados = new List<object>();
			// The list carries no column names, so position alone ties each value to its place in
			// the row; keep this order when properties are added or moved.
			arrDados.Add(this.ID);						
			arrDados.Add(this.Relatorio_ID);			
			arrDados.Add(this.Seq_Imagem);						
			arrDados.Add(this.ImgPosX);						
			arrDados.Add(this.ImgPosY);						
			arrDados.Add(this.ImgLarg);						
			arrDados.Add(this.ImgAlt);						
			// Insere os dados
			return this.InserirDataRow("Relatorio_Item", arrDados, dsDados);
		}
		#endregion Public Methods

	}
}
