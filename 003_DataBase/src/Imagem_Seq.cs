/*
 * Stores binary image data with a text description in the Imagem_Seq table, keyed by an integer
 * id. The write methods build parameters from the current properties and run ExecNonQuery. The
 * Selecionar overloads return raw DataViews without changing the object. InserirXML passes the
 * same three values, in column order, to the inherited InserirDataRow along with a DataSet.
 */
using System.Resources;
using System.Data;
using System.Collections.Generic;

namespace DataBase
{
    public class Imagem_Seq : DataBase
    {
        private int _id;
        private byte[] _imagemdata;
        private string _descricao;

        /// <summary>
        /// Uses the base class's parameterless constructor.
        /// </summary>
        public Imagem_Seq()
        {
        }

        public Imagem_Seq(int id, string descricao, byte[] imagemdata)
        {
            ID = id;
            Descricao = descricao;
            ImagemData = imagemdata;
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public byte[] ImagemData
        {
            get { return _imagemdata; }
            set { _imagemdata = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public int Alterar()
        {
            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref Param);
            return ExecNonQuery("Update Imagem_Seq set descricao=@descricao, imagemdata=@imagemdata " +
                                        " where id=@id", false, Param);
        }

        public int Deletar()
        {
            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref Param);
            return ExecNonQuery("Delete from Imagem_Seq " +
                                        " where id=@id", false, Param);
        }

        /// <summary>
        /// The id column is not listed in the insert, so the database determines it. This object's
        /// ID is not updated afterwards.
        /// </summary>
        public int Inserir()
        {
            System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> Param = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref Param);
            return ExecNonQuery("Insert into imagem_seq (descricao, imagemdata) values (@descricao, @imagemdata)", false, Param);
        }

        /// <summary>
        /// Unlike the Dentista lookups, this returns the rows without copying any of them into the
        /// properties.
        /// </summary>
        public System.Data.DataView Selecionar(int ID_Imagem_Seq)
        {
            string sql = "select *  " +
                        "from   Imagem_Seq " +
                        " where id = " + ID_Imagem_Seq +
                        " order by id ";

            return GetDataView(sql);
        }

        public System.Data.DataView Selecionar()
        {
            string sql = "select *  " +
                        "from   Imagem_Seq " +
                        " order by id ";

            return GetDataView(sql);
        }

        /// <summary>
        /// Passes id, description and image bytes to InserirDataRow in this order together with the
        /// table name. The list order is the only link between each value and its column.
        /// </summary>
        public int InserirXML(System.Data.DataSet dsDados)
        {
            System.Collections.Generic.List<object> values = new List<object>();
            values.Add(this.ID);
            values.Add(this.Descricao);
            values.Add(this._imagemdata);

            return InserirDataRow("Imagem_Seq", values, dsDados);
        }

        private void PrepareParams(ref System.Collections.Generic.List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            if (this.ID == 0) fbParam[fbParam.Count - 1].Value = null;
            else fbParam[fbParam.Count - 1].Value = this.ID;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@descricao", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Descricao;
            // The raw byte array goes in as a Binary parameter. A null ImagemData is passed
            // through as null.
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@imagemdata", FirebirdSql.Data.FirebirdClient.FbDbType.Binary));
            fbParam[fbParam.Count - 1].Value = this.ImagemData;
        }
    }
}
