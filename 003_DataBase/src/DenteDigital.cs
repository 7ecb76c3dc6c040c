/*
 * Maps three record classes: Template and Sequencia to the Firebird tables template and sequencia,
 * and Relatorio to a DataSet table. Each class fills FbParameter lists from its own properties and
 * hands the SQL to the inherited ExecNonQuery and GetDataView. Template and Sequencia build every
 * parameter in a private PrepareParams before each insert, update or delete, so the properties
 * must be set first. Template.Inserir lets the database assign the id and then looks the new row
 * up again to recover it. Several select methods copy the first returned row into the object's
 * properties, so calling them replaces its current state.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using MultiLang;
using NorbeNex;

namespace DataBase
{
    public class Template : DataBase
    {  
        private int _id; 
        private DateTime _data;
        private int _id_paciente;
        /// <summary>
        /// Held as a stream. PrepareParams copies it into a byte array for the BLOB parameter, and
        /// RefreshData replaces it with a new MemoryStream over the stored bytes.
        /// </summary>
        private System.IO.Stream _anotacao_file;
        private int _layout_id;
        private string _descricao;

        public Template()
        { 
        }

        /// <summary>
        /// The anotacao_file argument is assigned to Anotacao_File, so writes built from this
        /// object store that annotation.
        /// </summary>
        public Template(int id, DateTime data, int id_paciente, System.IO.Stream anotacao_file, int layout_id, string descricao)
        {
            this.ID = id;
            this.Data = data;
            this.ID_Paciente = id_paciente;
            this.Anotacao_File = anotacao_file;
            this.Layout_ID = layout_id;
            this.Descricao = descricao;
        }

        public int ID 
        {
            get { return _id; }
            set { _id = value; }
        }

        public int ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }

        public DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public System.IO.Stream Anotacao_File
        {
            get { return _anotacao_file; }
            set { _anotacao_file = value; }
        }

        public int Layout_ID
        {
            get { return _layout_id; }
            set { _layout_id = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }


        public int Alterar()
        { 
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Update template set 
                                    data=@data, id_paciente=@id_paciente, layout_id=@layout_id, anotacao_file=@anotacao_file, descricao=@descricao 
                                    where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Delete from Template 
                                                 where id=@id", false, fbParam);
        }

        /// <summary>
        /// Unlike Inserir, this writes the id column from ID (null when ID is 0) and does not check
        /// for the Param column first. After a successful insert it reloads the patient's templates
        /// in descricao order. It copies the id of the first row whose patient, layout and complete
        /// DateTime are equal to this object's. If no row matches, ID keeps its old value.
        /// </summary>
        public int InserirTotal()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            // executa o insert
            int total = ExecNonQuery(@"Insert into template (id, id_paciente, data, anotacao_file, layout_id, descricao) values (@id, @id_paciente, @data, @anotacao_file, @layout_id, @descricao)", 
                false, fbParam);

            // busca o ID
            if (total > 0)
            {
                // lista os templates do paciente
                DataView dvPaciente = SelecionarPaciente(this.ID_Paciente);

                // busca o template inserido
                foreach (DataRowView view in dvPaciente)
                {
                    // verifica o paciente
                    if (this.ID_Paciente.Equals(view["ID_Paciente"]))
                    {
                        // verifica o tipo de layout
                        if (this.Layout_ID.Equals(view["Layout_ID"]))
                        {
                            // verifica a data
                            if (this.Data.Equals(view["Data"]))
                            {
                                // The (int) unboxing needs the id column to come back as Int32; a
                                // value of any other type throws here.
                                ID = (int)view["ID"];
                                break;
                            }
                        }
                    }
                }
            }

            return total;
        }


        /// <summary>
        /// The insert leaves out the id column, so the database supplies it. The new row is then
        /// found among the patient's templates, and its id is copied into ID.
        /// </summary>
        public int Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam); 

            // verifica se a coluna param existe
            if (Selecionar().Table.Columns.IndexOf("param") < 0)
            {
                ExecNonQuery(@"ALTER TABLE template ADD Param varchar(200) CHARACTER SET WIN1252 COLLATE WIN_PTBR", false, null);
            }

            // executa o insert
            int total = ExecNonQuery(@"Insert into template (id_paciente, data, anotacao_file, layout_id, descricao) values (@id_paciente, @data, @anotacao_file, @layout_id, @descricao)",
                false, fbParam);

            // busca o ID
            if (total > 0)
            {
                // lista os templates do paciente
                DataView dvPaciente = SelecionarPaciente(this.ID_Paciente);

                // busca o template inserido
                foreach (DataRowView view in dvPaciente)
                {
                    // verifica o paciente
                    if (this.ID_Paciente.Equals(view["ID_Paciente"]))
                    {
                        // verifica o tipo de layout
                        if (this.Layout_ID.Equals(view["Layout_ID"]))
                        {
                            // verifica a data
                            if (this.Data.ToString("dd/MM/yyyy HH:mm:ss").Equals(((DateTime)view["data"]).ToString("dd/MM/yyyy HH:mm:ss")))
                            {
                                ID = (int)view["ID"];
                                break;
                            }
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// The patient id is joined into the SQL text. Rows come back ordered by descricao, which
        /// is the order both insert methods search them in. Unlike Selecionar(int), this method
        /// does not load a row into the object.
        /// </summary>
        public DataView SelecionarPaciente(int ID_Paciente)
        { 
            string strSQL = @"select *
                                    from template 
                                where id_paciente = " + ID_Paciente + @"
                               order by descricao";

            return GetDataView(strSQL);
        }

        /// <summary>
        /// Loads the row with this id into the object's properties through RefreshData and also
        /// returns the view. When no row matches, the properties keep their current values.
        /// </summary>
        public DataView Selecionar(int Template_ID)
        {
            string strSQL = @"select *
                                    from template 
                                where id = " + Template_ID + @"                                    
                               order by id";

            DataView dvDados = GetDataView(strSQL);

            // refresh data
            RefreshData(dvDados);

            return dvDados;
        }


        /// <summary>
        /// The description is passed as a VarChar parameter, not joined into the SQL text. When
        /// several templates share it, only the first row returned is loaded into this object.
        /// </summary>
        public DataView SelecionarDesc(string strDescricao)
        {
            string strSQL = @"select *
                                    from template 
                                where descricao = @descricao 
                               order by descricao";

            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = strDescricao;

            DataView dvDados = GetDataView(strSQL, false, fbParam);

            // refresh data
            RefreshData(dvDados);

            return dvDados;
        }

        /// <summary>
        /// Works like the one-argument overload but is limited to one patient, whose id is joined
        /// into the SQL text.
        /// </summary>
        public DataView SelecionarDesc(string strDescricao, int ID_Paciente)
        {
            string strSQL = @"select *
                                    from template 
                                where descricao = @descricao
                                  and id_paciente = " + ID_Paciente + @" 
                               order by descricao";

            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = strDescricao;

            DataView dvDados = GetDataView(strSQL, false, fbParam);

            // refresh data
            RefreshData(dvDados);

            return dvDados;
        }

        /// <summary>
        /// Returns every template without changing this object's properties. Inserir also calls it
        /// to inspect the table's columns.
        /// </summary>
        public DataView Selecionar()
        { 
                string strSQL = @"select *
                                    from template 
                               order by id";

            return GetDataView(strSQL);
        }

        /// <summary>
        /// Builds all six named parameters on every call, whatever the statement uses, and clears
        /// the list first so a reused list does not hold duplicates.
        /// </summary>
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            // limpa o array de parametros
            fbParam.Clear();

            // Define ID
            fbParam.Add(new FbParameter("@id", FbDbType.Integer));
            // An ID of 0 is sent as null, not as 0, so a new object that still has its default ID
            // writes no id value.
            if (ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = ID;

            // Define Data
            fbParam.Add(new FbParameter("@data", FbDbType.TimeStamp));
            fbParam[fbParam.Count - 1].Value = Data;

            // Define Anotacao_File
            fbParam.Add(new FbParameter("@anotacao_file", FbDbType.Binary));
            // A null Anotacao_File stores a null BLOB.
            if (Anotacao_File != null)
            {
                using (MemoryStream data = new MemoryStream())
                {
                    // SetLength makes GetBuffer expose an array at least as long as the stream.
                    // ToArray below then returns only the first Length bytes.
                    data.SetLength(Anotacao_File.Length);
                    // Reads from the start of the stream into a buffer sized to its full
                    // length; a stream returning fewer bytes in a single
                    // Read leaves trailing zero bytes. Streams of 2 GB or more overflow
                    // Convert.ToInt32.
                    Anotacao_File.Position = 0;
                    Anotacao_File.Read(data.GetBuffer(), 0, Convert.ToInt32(Anotacao_File.Length));
                    fbParam[fbParam.Count - 1].Value = data.ToArray();
                }
            }
            else
            {
                fbParam[fbParam.Count - 1].Value = null;
            }

            // Define Layout_ID
            fbParam.Add(new FbParameter("@layout_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = Layout_ID;

            // Define ID_Paciente
            fbParam.Add(new FbParameter("@id_paciente", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = ID_Paciente;

            // Define Descricao
            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Descricao;
        }

        /// <summary>
        /// Copies the first row of the view into the properties. DBNull values become 0, an empty
        /// string or DateTime(1,1,1), and an empty view changes nothing.
        /// </summary>
        private void RefreshData(DataView dvDados)
        {
            if (dvDados.Count > 0)
            {
                if (dvDados.Count > 0)
                {
                    ID = (int)SetValueDefault(dvDados[0]["id"], 0);
                    ID_Paciente = (int)SetValueDefault(dvDados[0]["id_paciente"], 0);
                    Layout_ID = (int)SetValueDefault(dvDados[0]["layout_id"], 0);
                    Descricao = (string)SetValueDefault(dvDados[0]["descricao"], "");
                    if (dvDados[0]["anotacao_file"] is System.DBNull)
                    {
                        Anotacao_File = null;
                    }
                    else
                    {
                        // The stored bytes are wrapped in a new MemoryStream positioned at 0,
                        // ready for PrepareParams to read back.
                        Anotacao_File = new MemoryStream((byte[])dvDados[0]["anotacao_file"]);
                    }
                    Data = (DateTime)SetValueDefault(dvDados[0]["data"], new DateTime(1, 1, 1));
                }
            }
        }

        /// <summary>
        /// Returns null when atualValue equals defaultValue, otherwise atualValue. The Controle
        /// argument acts only as a local and does not reach the caller.
        /// </summary>
        private object SetValueParam(object atualValue, object Controle, object defaultValue)
        {
            if (atualValue != null)
                Controle = atualValue.Equals(defaultValue) ? null : atualValue;
            else
                Controle = atualValue;

            return Controle;
        }

        /// <summary>
        /// Turns a DBNull column value into defaultValue; for example, a NULL layout_id becomes 0
        /// in RefreshData.
        /// </summary>
        private object SetValueDefault(object atualValue, object defaultValue)
        {
            if (atualValue.Equals(null) || atualValue.Equals(System.DBNull.Value))
                return defaultValue;
            else
                return atualValue;
        }
    }

    /// <summary>
    /// Record for the sequencia table. It follows Template's parameter scheme, but its only insert
    /// writes the id directly.
    /// </summary>
    public class Sequencia : DataBase
    {
        private int _id;
        private string _descricao;
        private int _area_id;
        private int _relatorio_id; 
        private int _total_imagem;
        private int _layout_id;

        public Sequencia()
        { 
        }

        public Sequencia(int id, string descricao, int area_id, int total_imagem, int relatorio_id, int layout_id)
        {
            this.ID = id;
            this.Descricao = descricao;
            this.Area_ID = area_id;
            this.Relatorio_ID = relatorio_id;
            this.Total_Imagem = total_imagem;
            this.Layout_ID = layout_id;
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public int Area_ID
        {
            get { return _area_id; }
            set { _area_id = value; }
        }

        public int Relatorio_ID
        {
            get { return _relatorio_id; }
            set { _relatorio_id = value; }
        }

        public int Total_Imagem
        {
            get { return _total_imagem; }
            set { _total_imagem = value; }
        }

        public int Layout_ID
        {
            get { return _layout_id; }
            set { _layout_id = value; }
        }

        public int Alterar()
        { 
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Update sequencia set 
                                    descricao=@descricao, area_id=@area_id, relatorio_id=@relatorio_id, total_imagem=@total_imagem, layout_id=@layout_id 
                                    where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Delete from sequencia 
                                                 where id=@id", false, fbParam);
        }

        /// <summary>
        /// Writes ID as given, or null when it is 0. No generated id is read back, so ID stays 0 in
        /// that case.
        /// </summary>
        public int Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Insert into sequencia (id, descricao, area_id, relatorio_id, total_imagem, layout_id) values (@id, @descricao, @area_id, @relatorio_id, @total_imagem, @layout_id)", false, fbParam);
        }

        /// <summary>
        /// Fills this object from the single row with the given id and returns the same instance.
        /// Descricao, Relatorio_ID and Layout_ID accept NULL, which becomes an empty string or 0,
        /// while Area_ID and Total_Imagem are cast directly. No row and more than one row each
        /// throw an Exception with its own message.
        /// </summary>
        public Sequencia Selecionar(int ID_Sequencia)
        { 
            string strSQL = @"select *
                                    from sequencia 
                                where id = " + ID_Sequencia + @"
                               order by id, area_id, relatorio_id";

            DataView dvDados = GetDataView(strSQL);

            if (dvDados.Count == 1)
            {
                ID = (int)dvDados[0]["ID"];
                Descricao = (dvDados[0]["Descricao"] == System.DBNull.Value ? "" : dvDados[0]["Descricao"].ToString());
                Area_ID = (int)dvDados[0]["Area_ID"];
                Relatorio_ID = (dvDados[0]["Relatorio_ID"] == System.DBNull.Value ? 0 : (int)dvDados[0]["Relatorio_ID"]);
                Layout_ID = (dvDados[0]["Layout_ID"] == System.DBNull.Value ? 0 : (int)dvDados[0]["Layout_ID"]);
                Total_Imagem = (int)dvDados[0]["Total_Imagem"]; 
                return this;
            }
            else if (dvDados.Count == 0)
            {
                throw new Exception(ml.ml_string(35, "Dados não encontrados."));
            }
            else
            {
                throw new Exception(ml.ml_string(36, "Registro com ID duplicado."));
            }
        }

        
        /// <summary>
        /// A Sequencia_ID of zero or less drops the id filter: (3, 0) returns every sequence of
        /// area 3, while (3, 7) returns only rows with id 7 in area 3. The result is not loaded
        /// into this object.
        /// </summary>
        public DataView Selecionar(int Area_ID, int Sequencia_ID)
        {
            string strSQL = "";

            if (Sequencia_ID <= 0)
            {
                strSQL = @"select *
                                    from sequencia 
                                where area_id = " + Area_ID + @"
                               order by id, area_id, relatorio_id";
            }
            else
            {
                strSQL = @"select *
                                    from sequencia 
                                where area_id = " + Area_ID + @"
                                  and id = " + Sequencia_ID + @"
                               order by id, area_id, relatorio_id";
            }

            return GetDataView(strSQL);
        }

        /// <summary>
        /// Returns every sequence without changing this object's properties.
        /// </summary>
        public DataView Selecionar()
        {
            string strSQL = @"select *
                                    from sequencia
                               order by id, area_id, relatorio_id";

            return GetDataView(strSQL);
        }


        /// <summary>
        /// Values are added in the constructor's parameter order (ID, Descricao, Area_ID,
        /// Total_Imagem, Relatorio_ID, Layout_ID), not in the column order of the insert SQL. The
        /// list carries no names, so this position alone identifies each value to InserirDataRow
        /// for the "Sequencia" table.
        /// </summary>
        public int InserirXML(DataSet dsDados)
        {
            List<object> listArray = new List<object>();
            listArray.Add(ID);
            listArray.Add(Descricao);
            listArray.Add(Area_ID);
            listArray.Add(Total_Imagem);            
            listArray.Add(Relatorio_ID);
            listArray.Add(Layout_ID);

            return InserirDataRow("Sequencia", listArray, dsDados);
        }


        /// <summary>
        /// Same scheme as Template.PrepareParams: all six parameters on every call, with ID 0 sent
        /// as null.
        /// </summary>
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            // limpa o array de parametros
            fbParam.Clear();

            // Define ID
            fbParam.Add(new FbParameter("@id", FbDbType.Integer));
            if (ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = ID;

            // Define SEQUENCIA
            fbParam.Add(new FbParameter("@descricao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Descricao;

            // Define AREA_ID
            fbParam.Add(new FbParameter("@area_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = Area_ID;            

            // Define RELATORIO_ID
            fbParam.Add(new FbParameter("@relatorio_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = Relatorio_ID;

            // Define TOTAL_IMAGEM
            fbParam.Add(new FbParameter("@total_imagem", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = Total_Imagem;

            // Define LAYOUT_ID
            fbParam.Add(new FbParameter("@layout_id", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = Layout_ID;
        }
    }

    /// <summary>
    /// Holds only an id and a description, and writes itself as a row of the "Relatorio" DataSet
    /// table.
    /// </summary>
    public class Relatorio : DataBase
    {
        private int _id;
        private string _descricao;

        public Relatorio()
        { 
        }

        public Relatorio(int id, string descricao)
        {            
            this.ID = id;
            this.Descricao = descricao;            
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public DataView Selecionar(int iID)
        {
            return null;
        }

        /// <summary>
        /// ID comes first, then Descricao, matched by position as in the other InserirXML methods.
        /// </summary>
        public int InserirXML(DataSet dsDados)
        {
            List<object> listArray = new List<object>();
            listArray.Add(ID);
            listArray.Add(Descricao);            

            return InserirDataRow("Relatorio", listArray, dsDados);
        } 
    }
}
