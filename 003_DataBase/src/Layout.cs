/*
 * Stores page layouts in the layout table, each with an integer ID, a description and a binary
 * annotation template held as a Stream. Writes go through PrepareParams, which turns the current
 * properties into Firebird parameters and reads the whole stream into a byte array. Inserir first
 * replaces Anotacao_File with a template from the assembly's resources and afterwards reads the
 * new ID back. Each public select method calls RefreshData, which loads the first returned row
 * into this object's properties, so running a query also changes the object's state.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Data;
using System.IO;
using System.Reflection;

namespace DataBase
{
    public class Layout:DataBase
    {
        private int _id;
        private string _descricao;
        /// <summary>
        /// RefreshData sets this to a new MemoryStream over the stored bytes, or to null when the
        /// column is NULL.
        /// </summary>
        private Stream _anotacao_file;

        public Layout() { }

        public Layout(int id, string descricao, Stream anotacao_file)
        {
            this.ID = id;
            this.Descricao = descricao;
            this.Anotacao_File = anotacao_file;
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
        public Stream Anotacao_File
        {
            get
            {
                return _anotacao_file;
            }
            set
            {
                _anotacao_file = value;
            }
        }

        public int Alterar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            // @id appears only in the WHERE clause, so this update never changes the ID itself.
            return base.ExecNonQuery("Update layout set descricao=@descricao, anotacao_file=@anotacao_file  where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            return base.ExecNonQuery("Delete from layout  where id=@id", false, fbParam);
        }

        public int Inserir()
        {
            // The resource name comes from ml.ml_string(41, ...), so the template chosen follows
            // whatever that lookup returns; any stream the caller put in Anotacao_File is
            // overwritten here. If GetObject finds no resource it returns null, and the
            // MemoryStream constructor then throws.
            ResourceManager manager = new ResourceManager("DataBase.Properties.Resources", Assembly.GetExecutingAssembly());
            Anotacao_File = new MemoryStream((byte[])manager.GetObject(MultiLang.ml.ml_string(41, "Layout_Annot_pt_br")));                
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();

            PrepareParams(ref fbParam);

            int res = base.ExecNonQuery("Insert into layout (ID, descricao, anotacao_file) values (@ID, @descricao, @anotacao_file)", false, fbParam);

            // A positive row count means the insert went through; the new ID is then read as the
            // largest ID in the table and stored on this object.
            if (res > 0)
            {
                //Recupera o ID
                this.ID = (int)Selecionar("Select Max(ID) from layout")[0][0];
            }
            return res;
        }

        public DataView Selecionar(int Layout_ID)
        {
            //Cria a query 
            string Query = "select *  from layout  where id = " + Layout_ID + " order by id";
            //Executa a query
            DataView dvDados = base.GetDataView(Query, false, null);
            // RefreshData copies the first row into ID, Descricao and Anotacao_File; with no rows
            // the properties keep their previous values.
            RefreshData(dvDados); 
            return dvDados;
        }

        public DataView Selecionar()
        {
            //Cria a query 
            string Query = "select *  from layout  order by descricao";
            //Executa a query
            DataView dvDados = base.GetDataView(Query, false, null);
            // Ordered by description, so after RefreshData the object holds the first layout in
            // description order.
            RefreshData(dvDados); 
            return dvDados;
        }

        /// <summary>
        /// Matches only layouts whose description is exactly '12 in 2'.
        /// </summary>
        public DataView SelecionarDigiDoc()
        {
            //Cria a query 
            string Query = "select *  from layout  where descricao = '12 in 2'  order by descricao";
            //Executa a query
            DataView dvDados = base.GetDataView(Query, false, null);
            RefreshData(dvDados);
            return dvDados;
        }

        public DataView SelecionarDesc(string strDescricao)
        {
            //Cria a query 
            string Query = "select *  from layout  where descricao = @descricao  order by descricao";
            // Unlike the id lookups, the description is sent as a parameter rather than
            // concatenated.
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@descricao", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = strDescricao;
            //Executa a query
            DataView dvDados = base.GetDataView(Query, false, fbParam);
            RefreshData(dvDados);
            return dvDados;
        }

        /// <summary>
        /// Runs the given SQL without RefreshData, so the MAX(ID) query in Inserir does not
        /// overwrite this object's fields.
        /// </summary>
        private DataView Selecionar(string strSQL)
        {
            DataView dvDados = base.GetDataView(strSQL, false, null);
            return dvDados;
        }

        private void PrepareParams(ref  List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            if (this.ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@descricao", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Descricao;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@anotacao_file", FirebirdSql.Data.FirebirdClient.FbDbType.Binary));
            // A null stream is stored as NULL. Otherwise the stream is rewound and the bytes
            // are read from the start, so the whole template is captured.
            if (this.Anotacao_File != null)
            {
                // SetLength sizes the MemoryStream so GetBuffer exposes Length bytes for Read to
                // fill, and ToArray then copies exactly Length bytes out; the int cast limits this
                // to streams under 2 GB.
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.SetLength(Anotacao_File.Length);
                    Anotacao_File.Position = 0;
                    Anotacao_File.Read(stream.GetBuffer(), 0, (int)Anotacao_File.Length);
                    fbParam[fbParam.Count - 1].Value = stream.ToArray();
                }
            }
            else
            {
                fbParam[fbParam.Count - 1].Value = null;
            }
        }

        /// <summary>
        /// Reads the stream as text to its end; closing the StreamReader also closes the stream
        /// passed in.
        /// </summary>
        private string GetStreamContents(Stream strAnotacao)
        {
            StreamReader reader1 = new StreamReader(strAnotacao);
            string templateContent = reader1.ReadToEnd();
            reader1.Close();
            return templateContent;
        }

        private void RefreshData(DataView dvDados)
        {
            // An empty result leaves every property unchanged.
            if (dvDados.Count > 0)
            {
                // SetValueDefault turns NULL columns into 0, "" and null before the casts.
                ID = (int)SetValueDefault(dvDados[0]["id"], 0);
                Descricao = (string)SetValueDefault(dvDados[0]["descricao"], "");
                byte[] anotacao = (byte[])SetValueDefault(dvDados[0]["anotacao_file"], null);
                Anotacao_File = anotacao == null ? null : new MemoryStream(anotacao);
            }
        }

        /// <summary>
        /// Returns defaultValue for DBNull and the value unchanged otherwise; for example, a NULL
        /// anotacao_file yields null, so Anotacao_File becomes null.
        /// </summary>
        private object SetValueDefault(object atualValue, object defaultValue)
        {
            if ((atualValue.Equals(null)) || (atualValue.Equals(DBNull.Value)))
                return defaultValue;
            else
                return atualValue;
        }
    }

}
