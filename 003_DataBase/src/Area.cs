/*
 * Maps one row of the area table to an object with an integer ID and a description, and reads and
 * writes that table through the inherited DataBase helpers. Callers set ID and Descricao first,
 * then Alterar, Deletar and Inserir build Firebird parameters from those properties through
 * PrepareParams and return the ExecNonQuery result. The Selecionar overloads return DataViews
 * ordered by id, and InserirXML copies the same two values into a DataSet instead of the database.
 */
using System.Collections.Generic;
using System.Data;

namespace DataBase
{
    public class Area: DataBase
    {

        private int _id;
        private string _descricao;
        public Area() { }

        public Area(int id, string descricao)
        {
            this.ID = id;
            this.Descricao = descricao;
        }

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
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

        public int Alterar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            return base.ExecNonQuery("Update area set descricao=@descricao  where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            return base.ExecNonQuery("Delete from area  where id=@id", false, fbParam);
        }

        public int Inserir()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();

            PrepareParams(ref fbParam);

            // The ID column is written explicitly, so the key comes from this object; when ID is
            // 0, PrepareParams sends NULL for it.
            return base.ExecNonQuery("Insert into area (ID, descricao) values (@ID, @descricao)", false, fbParam);
        }

        public DataView Selecionar(int ID_Area)
        {
            // The integer is concatenated into the SQL text and no parameter list is passed.
            string Query = "select *  from area  where id = " + ID_Area + " order by id";

            return GetDataView(Query, false, null);
        }

        public DataView Selecionar()
        {
            string Query = "select *  from area  order by id";

            return GetDataView(Query, false, null);
        }

        public int InserirXML(DataSet dsDados)
        {
            List<object> Param = new List<object>();
            Param.Add(this.ID);
            Param.Add(this.Descricao);

            // Values are passed in column order, ID then Descricao, for the "Area" table inside
            // dsDados; the return value is whatever InserirDataRow reports.
            return this.InserirDataRow("Area", Param, dsDados);
        }


        private void PrepareParams(ref  List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // An ID of 0 counts as "no id" and is sent as NULL, so a default-constructed object
            // never writes 0 as a key.
            if (this.ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@descricao", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Descricao;
        }
    }

}
