/*
 * Wraps access to a Firebird database and to DataSets kept in XML files. The database constructors
 * pick a connection string from the static settings, a built-in default or a caller value, and get
 * a connection object from daoFireBird. conecta opens that connection lazily. GetDataView,
 * ExecNonQuery and GetSqlReader each call it before running SQL and close the connection
 * afterwards unless asked to keep it open. UpdateData, UpdateDataEx and CheckDataBaseObjects read
 * the Firebird system tables through GetDataView to inspect or alter the schema, while conectaXML
 * loads an XML DataSet or creates a missing cache file through GeraDados and TableCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;

using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    public class DataBase
    {
        /// <summary>
        /// Shared by every instance; conectaXML hands it to GeraDados when a missing DataCache file
        /// has to be created.
        /// </summary>
        public static int id_paciente = 0;
        /// <summary>
        /// Read only by the parameterless constructor: when it and strConnection[0] are both empty,
        /// that constructor uses its built-in default connection string.
        /// </summary>
        public static string stringConnection = "";
        // Parametros adicionais utilizados como opcoes de inicializacao
        // [0] => Caminho do Banco de Dados
        // [1] => Caminho de Processo e Logs
        // [2] => Opcoes de Configuracao do Banco de Dados
        // [3] => Final do arquivo de caches
        // [4] => Caminho para imagens (flash)
        public static string[] strConnection = new string[5];
        /// <summary>
        /// Resolved once, when the class is first used, through MultiLang.ml.ml_string with a
        /// fallback text.
        /// </summary>
        public static string strIdioma = MultiLang.ml.ml_string(37, "pt-BR");
        /// <summary>
        /// When set to -1, ExecNonQuery returns -1 without touching the database; any other value
        /// lets statements run.
        /// </summary>
        public static int access_control = 0;
        
        private string _idioma = MultiLang.ml.ml_string(6, "pt-BR");
        /// <summary>
        /// Each database constructor replaces this initial value, except the string constructor
        /// given an empty argument. conecta applies it on every open before any override.
        /// </summary>
        private string _StringConn = "192.168.0.131";

        /// <summary>
        /// Holds the DataSet built or loaded by conectaXML, which getConnectionXML returns; it is
        /// null until conectaXML runs. GeraDados and DBSetting also work on it.
        /// </summary>
        protected DataSet dsDadosXml;
        protected static NorbeNex.DMConfig dmConfig = new NorbeNex.DMConfig(Environment.GetEnvironmentVariable("public"));

        /// <summary>
        /// The database constructors replace this with the connection from daoFireBird; the XML
        /// constructor keeps this fresh, unconfigured object.
        /// </summary>
        private FirebirdSql.Data.FirebirdClient.FbConnection fbConn = new FirebirdSql.Data.FirebirdClient.FbConnection();

        /// <summary>
        /// Operadores da base de dados
        /// </summary>
        public enum dbOperator : int
        {
            dbInsert = 0, 
            dbUpdate = 1, 
            dbSelect = 2, 
            dbDelete = 3
        }
        /// <summary>
        /// Default folder under the path in the "public" environment variable. The XML constructor
        /// and conectaXML overwrite it, and file names are joined to it with a backslash.
        /// </summary>
        public string XmlPath = Environment.GetEnvironmentVariable("public") + "\\EvviZa";

        /// <summary>
        /// Construtor principal de acesso
        /// </summary>
        public DataBase()
        {
            // The built-in local default is used only when both static sources are empty;
            // otherwise the settings array supplies the database location and options.
            if (stringConnection == "" && string.IsNullOrEmpty(strConnection[0]))
            {
                // Carrega a conexao de padrao
                _StringConn = "User ID=sysdba;" +
                    "Password=masterkey;" +
                    "Database=C:\\Dm2012\\Data\\imagem.fdb; " +
                    "DataSource=127.0.0.1;" +
                    "Port=3050;" +
                    "Dialect=3;" +
                    "Charset=WIN1252;" +
                    "Connection lifetime=15;";
            }
            else
            {
                // A value without a backslash is used as it is; a value with one is treated as a
                // folder and the database file name is appended. Example: "C:\Data" becomes
                // "C:\Data\imagem.fdb; " followed by strConnection[2], and a null option entry
                // adds nothing.
                _StringConn = strConnection[0]
                    + (strConnection[0].IndexOf("\\") < 0 ? "; " : "\\imagem.fdb; ")
                    + strConnection[2];
            }
            // Only obtains the connection object; it is opened later by conecta.
            fbConn = daoFireBird.getInstancia().getConexao(_StringConn);
        }

        /// <summary>
        /// Construtor utilizado para criar uma conexao com um arquivo XML
        /// </summary>
        /// <param name="strPath">Caminho de Arquivo XML</param>
        public DataBase(string strPath, int iXml)
        {
            // An empty path falls back to the application's base directory. This constructor
            // leaves fbConn and _StringConn at their field initial values.
            if (strPath == "")
                XmlPath = AppDomain.CurrentDomain.BaseDirectory;
            else
                XmlPath = strPath;
        }

        /// <summary>
        /// Construtor principal de acesso
        /// </summary>
        public DataBase(string strConnection)
        {
            // An empty argument keeps the initial value in _StringConn, but the empty string
            // itself is still passed to daoFireBird.
            if (strConnection != "")
                _StringConn = strConnection;

            fbConn = daoFireBird.getInstancia().getConexao(strConnection);
        }

        /// <summary>
        /// Returns the DataSet for strFileName inside folder strParam. If the file exists, it is
        /// read together with its embedded schema. Otherwise the result is an empty set named
        /// strDataSetName, except when that name is "DataCache": then GeraDados first creates the
        /// file on disk.
        /// </summary>
        public DataSet conectaXML(string strParam, string strFileName, string strDataSetName)
        {
            dsDadosXml = new DataSet(strDataSetName);
            // The "DISPOSE" marker clears and disposes only the set created just above, not the
            // previously loaded one, and that disposed set is still returned.
            if (strParam != "DISPOSE")
            {
                XmlPath = strParam;
                // Arquivo XML de armazenamento de imagens
                if (XmlPath != null && File.Exists(XmlPath + "\\" + strFileName))
                {
                    // ReadSchema lets the inline schema define tables and column types before rows
                    // load; GeraDados writes its files in this form.
                    dsDadosXml.ReadXml(XmlPath + "\\" + strFileName, XmlReadMode.ReadSchema);
                }
                else
                {
                    // Cria Cache de Informacao
                    if (strDataSetName.Equals("DataCache"))
                    {
                        // GeraDados reassigns dsDadosXml, so the value returned below is the new
                        // cache set with its Geral and Imagens tables, not the empty set created
                        // above.
                        GeraDados(id_paciente, strFileName);
                    }
                }
            }
            else
            {
                dsDadosXml.Clear();
                dsDadosXml.Dispose();
            }

            return dsDadosXml;
        }

        /// <summary>
        /// Returns whatever conectaXML last stored, or null if it never ran on this instance.
        /// </summary>
        public DataSet getConnectionXML()
        {
            return dsDadosXml;
        }

        public void conecta(string strConn)
        {
            try
            {
                // Opens only a closed connection and never for the "DISPOSE" marker; a connection
                // that is already open is reused. Any failure is rethrown as ApplicationException
                // with a localized prefix and the original message.
                if (fbConn.State == ConnectionState.Closed && strConn != "DISPOSE")
                {
                    // The string is reset on every open, so an override passed in one call does
                    // not carry over to later calls with an empty argument.
                    fbConn.ConnectionString = _StringConn;

                    if (strConn != "")
                    {
                        fbConn.ConnectionString = strConn;
                    }

                    fbConn.Open();
                }
            }
            catch (Exception er)
            {
                throw (new ApplicationException(MultiLang.ml.ml_string(7, "Erro ao conectar o Banco de Dados. - ") + er.Message));
            }
        }

        /// <summary>
        /// Fecha a conexao aberta
        /// </summary>
        public void desconectar()
        {
            try
            {
                // Errors from Close are swallowed, so this can be called in any connection state.
                fbConn.Close();
            }
            catch { } // nao faz nada
        }

        /// <summary>
        /// Adiciona um campo a tabela caso nao exista
        /// </summary>
        public void UpdateData(string strTabela, string strCampo, string strType)
        {
            // Set to true when the column already exists; the ALTER below runs only while it stays
            // false.
            bool adicionar = false;

            // Firebird stores system-table names in upper case, padded with spaces. That is why
            // the parameters are upper-cased and the comparison below trims the name.
            string strSQL = "SELECT " +
                "B.RDB$RELATION_NAME Tabela, " +
                "B.RDB$FIELD_NAME Nome, " +
                "A.RDB$FIELD_LENGTH Tamanho " +
                "FROM RDB$FIELDS A, RDB$RELATION_FIELDS B " +
                "WHERE RDB$RELATION_NAME = @tabela and " +
                "b.rdb$field_name = @campo " +
                " AND A.RDB$FIELD_NAME = B.RDB$FIELD_SOURCE " +
                "ORDER BY 1, B.RDB$FIELD_POSITION;";

            DataView dvDados = GetDataView(strSQL, false, new List<FbParameter>(new FbParameter[] {
                new FbParameter("@tabela", strTabela.ToUpper()),
                new FbParameter("@campo", strCampo.ToUpper()) }));

            // Verifica se a tabela existe campo para adicionar um novo
            // Caso exista nao adiciona
            foreach (DataRowView row in dvDados)
            {
                if (row["nome"].ToString().Trim().ToLower().Equals(strCampo.ToLower()))
                {
                    adicionar = true;
                    break;
                }
            }

            // Adiciona o campo caso nao exista
            if (!adicionar)
            {
                // Example: UpdateData("paciente", "obs", "VARCHAR(100)") runs ALTER TABLE paciente
                // ADD obs VARCHAR(100) when the lookup finds no OBS column.
                ExecNonQuery("ALTER TABLE " + strTabela + " ADD " + strCampo + " " + strType, false, null);
            }
        }

        /// <summary>
        /// Verifica se o campo existe, caso nao exista cria; caso exista com tamanho menor, aumenta
        /// </summary>
        public void UpdateDataEx(string strTabela, string strCampo, string strType, int iSize, string strAdd)
        {
            bool adicionar = false;

            // Same lookup as UpdateData, plus Tipo: a CASE that turns the numeric field type code
            // into a name that can be compared with strType.
            string strSQL = "SELECT " +
                "B.RDB$RELATION_NAME Tabela, " +
                "B.RDB$FIELD_NAME Nome, " +
                "A.RDB$FIELD_LENGTH Tamanho, " +
                "CASE A.RDB$FIELD_TYPE " +
                "WHEN 261 THEN 'BLOB' " +
                "WHEN 14 THEN 'CHAR' " +
                "WHEN 40 THEN 'CSTRING' " +
                "WHEN 11 THEN 'D_FLOAT' " +
                "WHEN 27 THEN 'DOUBLE' " +
                "WHEN 10 THEN 'FLOAT' " +
                "WHEN 16 THEN 'INT64' " +
                "WHEN 8 THEN 'INTEGER' " +
                "WHEN 9 THEN 'QUAD' " +
                "WHEN 7 THEN 'SMALLINT' " +
                "WHEN 12 THEN 'DATE' " +
                "WHEN 13 THEN 'TIME' " +
                "WHEN 35 THEN 'TIMESTAMP' " +
                "WHEN 37 THEN 'VARCHAR' " +
                "ELSE 'UNKNOWN' " +
                "END AS Tipo " +
                "FROM RDB$FIELDS A, RDB$RELATION_FIELDS B " +
                "WHERE RDB$RELATION_NAME = @tabela and " +
                "b.rdb$field_name = @campo " +
                " AND A.RDB$FIELD_NAME = B.RDB$FIELD_SOURCE " +
                "ORDER BY 1, B.RDB$FIELD_POSITION;";

            DataView dvDados = GetDataView(strSQL, false, new List<FbParameter>(new FbParameter[] {
                new FbParameter("@tabela", strTabela.ToUpper()),
                new FbParameter("@campo", strCampo.ToUpper()) }));
            // Remembers the matching row so the type and length checks below read that column's
            // data.
            int iIndexCount = -1;
            // Verifica se a tabela existe campo para adicionar um novo
            // Caso exista nao adiciona
            for (int i = 0; i < dvDados.Count; i++)
                if (dvDados[i]["nome"].ToString().Trim().ToLower().Equals(strCampo.ToLower()))
                {
                    adicionar = true;
                    iIndexCount = i;
                    break;
                }


            // Adiciona o campo caso nao exista
            if (!adicionar)
            {
                // caso exista parametro de tamanho inclui
                string strTypeEx = strCampo + " " + strType;
                // Example: strCampo "NOME", strType "VARCHAR", iSize 60 and an empty strAdd build
                // "NOME VARCHAR(60)  ". A size of 0 or less leaves out the parentheses.
                if (iSize > 0) strTypeEx += "(" + iSize + ") ";
                strTypeEx += " " + strAdd;
                // ExecNonQuery returns -2 for a failed statement and -1 when access_control blocks
                // it; only -2 or lower raises an exception here.
                if (ExecNonQuery("ALTER TABLE " + strTabela + " ADD " + strTypeEx, false, null) <= -2)
                {
                    throw (new Exception(MultiLang.ml.ml_string(42, "Erro ao atualizar a tabela ") + strTabela + ".\r\n" + MultiLang.ml.ml_string(43, "Favor entrar em contato.")));
                }
            }
            else if (((dvDados[iIndexCount]["tipo"].ToString().Trim().ToLower() == strType.ToLower()) &&
                (iSize > 0 && iSize > (Convert.ToInt32(dvDados[iIndexCount]["tamanho"])))))
            {
                // caso exista parametro de tamanho e seja maior que o existente atualiza
                if (ExecNonQuery("ALTER TABLE " + strTabela + " ALTER " + strCampo + " TYPE " + strType + "(" + iSize + ")", false, null) <= -2)
                {
                    throw (new Exception(MultiLang.ml.ml_string(42, "Erro ao atualizar a tabela ") + strTabela + ".\r\n" + MultiLang.ml.ml_string(43, "Favor entrar em contato.")));
                }
            }
        }
        
        /// <summary>
        /// Runs a query and returns the DefaultView of the first result table, with parameters
        /// attached in list order. Errors are rethrown as ApplicationException prefixed with the
        /// method name. The connection is closed after the fill and again in finally, unless
        /// bKeepConnected is true.
        /// </summary>
        public DataView GetDataView(string strSQL, bool bKeepConnected = false, List<FbParameter> fbParam = null)
        {
                DataSet ds = new DataSet();
                using (FbCommand fbCmd = new FbCommand())
                using (FbDataAdapter fbDA = new FbDataAdapter())
                try
                {
                    // conecta opens only a closed connection, so with bKeepConnected later calls
                    // reuse the same open connection.
                    conecta("");

                    fbCmd.CommandText = strSQL;
                    fbCmd.Connection = fbConn;

                    fbDA.SelectCommand = fbCmd;
                    if (fbParam != null)
                    {
                        foreach (FbParameter var in fbParam)
                        {
                            fbDA.SelectCommand.Parameters.Add(var);
                        }
                    }
                    fbDA.Fill(ds);
                    if (fbConn.State != ConnectionState.Closed && !bKeepConnected)
                        fbConn.Close();
                }
                catch (Exception e)
                {
                    throw new ApplicationException("GetDataView : " + e.Message);
                }
                finally
                {
                    if (!bKeepConnected)
                        fbConn.Close();
                }
                // The query must yield a result table for Tables[0] to exist. The view stays
                // usable after the command and adapter are disposed because its data lives in ds.
                return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// Abre uma conexao e executa um comando SQL
        /// </summary>
        /// <returns>Linhas afetadas, -1 sem acesso, -2 em caso de erro</returns>
        public int ExecNonQuery(string strSQL, bool bKeepConnected = false, List<FbParameter> fbParam = null)
        {
            // With access control at -1 nothing is executed and -1 is returned, which callers can
            // tell apart from -2 for a failed statement.
            if (access_control == -1)
                return -1;

            int iRet = 0;
            // abre a conexao
            conecta("");

            // Each statement runs in its own transaction: committed on success, or rolled back on
            // any exception, which becomes -2 instead of being thrown. Exceptions from conecta or
            // BeginTransaction happen outside this handling and propagate.
            using (FbTransaction fbTransaction = fbConn.BeginTransaction())
            {
                try
                {
                    using (FbCommand fbCmd = fbConn.CreateCommand())
                    {
                        fbCmd.CommandText = strSQL;
                        fbCmd.Transaction = fbTransaction;
                      

                        // caso haja passe os campos de parametro ordenados
                        if (fbParam != null)
                        {
                            foreach (FbParameter var in fbParam)
                            {
                                fbCmd.Parameters.Add(var);
                            }
                        }

                        iRet = fbCmd.ExecuteNonQuery();
                    }
                    fbTransaction.Commit();
                }
                catch
                {
                    fbTransaction.Rollback();
                    iRet = -2;
                }
                finally
                {
                    // The close happens only while the connection is Open; keeping it open lets
                    // the next call reuse it without reconnecting.
                    if (fbConn.State == ConnectionState.Open && !bKeepConnected)
                        fbConn.Close();
                }
            }
            return iRet;
        }
        /// <summary>
        /// Pega um SELECT
        /// </summary>
        public FbDataReader GetSqlReader(string strSQL, bool bKeepConnected, List<FbParameter> fbParam)
        {
            // Returns an open reader over the query; the caller must read it and dispose it.
            try
            {
                FbCommand fbCmd = new FbCommand();
                fbCmd.Connection = fbConn;
                fbCmd.CommandType = CommandType.Text;
                fbCmd.CommandText = strSQL;

                if (fbParam != null)
                {
                    foreach (FbParameter var in fbParam)
                    {
                        fbCmd.Parameters.Add(var);
                    }
                }

                conecta("");
                // With CloseConnection, disposing the reader closes fbConn. The close just below
                // therefore only acts when the reader is already closed right after execution.
                FbDataReader DR = fbCmd.ExecuteReader(CommandBehavior.CloseConnection);

                if (fbConn.State == ConnectionState.Open && !bKeepConnected && DR.IsClosed)
                    fbConn.Close();

                return DR;
            }
            catch (Exception e)
            {
                // Errors, including those from conecta, are rethrown with the method name as
                // prefix.
                throw new ApplicationException("GetSqlReader: " + e.Message);
            }
        }
        /// <summary>
        /// Links the image-sequence tables of dsDadosXml in memory. It expects the set to already
        /// contain Seq_Controle, Localizacao, Area, Sequencia, Imagem_Seq and Teeth_Position with
        /// these columns; otherwise the lookups throw. The two relations built with false add no
        /// constraints. The other three add the default unique and foreign-key constraints, so
        /// existing rows must satisfy them.
        /// </summary>
        private void DBSetting()
        {
            // Cria o relacionamento do objeto em memoria
            DataRelation dsRelation = new DataRelation("Localizacao_Seq_Controle", dsDadosXml.Tables["Seq_Controle"].Columns["Localizacao_ID"],
                dsDadosXml.Tables["Localizacao"].Columns["id"], false);
            dsDadosXml.Relations.Add(dsRelation);

            dsRelation = new DataRelation("Area_Sequencia", dsDadosXml.Tables["Area"].Columns["id"], dsDadosXml.Tables["Sequencia"].Columns["Area_ID"]);
            dsDadosXml.Relations.Add(dsRelation);

            dsRelation = new DataRelation("Sequencia_Seq_Controle", dsDadosXml.Tables["Sequencia"].Columns["id"], dsDadosXml.Tables["Seq_Controle"].Columns["Sequencia_ID"]);
            dsDadosXml.Relations.Add(dsRelation);

            dsRelation = new DataRelation("Imagem_Localizacao", dsDadosXml.Tables["Localizacao"].Columns["Imagem_Seq_ID"],
                dsDadosXml.Tables["Imagem_Seq"].Columns["id"], false);
            dsDadosXml.Relations.Add(dsRelation);

            dsRelation = new DataRelation("Imagem_Teeth_Position", dsDadosXml.Tables["Imagem_Seq"].Columns["id"], dsDadosXml.Tables["Teeth_Position"].Columns["Imagem_Seq_ID"]);
            dsDadosXml.Relations.Add(dsRelation);
        }

        /// <summary>
        /// Cria o cache .xml
        /// </summary>
        private void GeraDados(int id_paciente, string strFileName)
        {
            // cria o dataset
            dsDadosXml = new DataSet("DataCache");

            // cria as tabelas
            dsDadosXml.Tables.Add(TableCreate("Geral", new List<string>(new string[] { "ID_Paciente", "area_id", "sequencia_id", "data_inicio" }),
                new List<string>(new string[] { "System.Int32", "System.Int32", "System.Int32", "System.DateTime" })));

            // Cria a Tabela Imagens
            dsDadosXml.Tables.Add(TableCreate("Imagens", new List<string>(new string[] { "ID_Paciente", "Localizacao_ID", "data", "id_imagem", "teeth" }),
                new List<string>(new string[] { "System.Int32", "System.Int32", "System.DateTime", "System.Int32", "System.UInt64" })));

            // cria o relacionamento 1:N
            // Geral : Imagens
            DataRelation dsRelation = new DataRelation("CacheGeral_Imagens", dsDadosXml.Tables["Geral"].Columns["ID_Paciente"],
                dsDadosXml.Tables["Imagens"].Columns["ID_Paciente"], false);
            // Without constraints, Imagens rows need no matching Geral row. The schema is written
            // with the file so that conectaXML can read it back with ReadSchema and get the same
            // column types.
            dsDadosXml.Relations.Add(dsRelation);

            // Escreve o arquivo .xml
            dsDadosXml.WriteXml(XmlPath + "\\" + strFileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Metodo destinado a insercao de linhas no banco de dados xml
        /// </summary>
        /// <param name="strTableName">Nome d atabela</param>
        /// <param name="objValores">Lista de Valores</param>
        /// <param name="dsDados">DataSet</param>
        /// <returns></returns>
        protected int InserirDataRow(string strTableName, List<object> objValores, DataSet dsDados)
        {
            // Returns 0 when a row was added and -1 otherwise. -1 comes when the value count
            // differs from the column count or an exception occurs, such as a missing table or a
            // value that can't be converted to its column type. Example: a 4-column table given 3
            // values adds nothing and returns -1.
            int iRet = 0;
            try
            {
                // Verifica o numero de campos
                if (dsDados.Tables[strTableName].Columns.Count == objValores.Count)
                {
                    DataRow dr = dsDados.Tables[strTableName].NewRow();
                    for (int i = 0; i < dsDados.Tables[strTableName].Columns.Count; i++)
                    {
                        // Values are assigned by position, so the list must follow the table's
                        // column order.
                        dr[i] = objValores[i];
                    }
                    dsDados.Tables[strTableName].Rows.Add(dr);
                }
                else
                    iRet = -1;
            }
            catch
            {
                iRet = -1;
            }
            return iRet;
        }
        /// <summary>
        /// Cria uma tabela simples com o nome de campos e de tipo
        /// </summary>
        /// <param name="FieldName">Nomes</param>
        /// <param name="FieldType">Tipo de Campo</param>
        /// <returns></returns>
        private DataTable TableCreate(string strTableName, List<string> FieldName, List<string> FieldType)
        {
            // Tabela
            DataTable dtBase = new DataTable(strTableName);

            // Colunas
            for (int i = 0; i < FieldName.Count; i++)
            {
                // Type names must be ones Type.GetType can resolve, such as "System.Int32", and
                // FieldType needs at least as many entries as FieldName.
                dtBase.Columns.Add(new DataColumn(FieldName[i], Type.GetType(FieldType[i])));
            }

            // Retorna a tabela
            return dtBase;
        }

        /// <summary>
        /// Returns true only when all of these hold: the table exists with every listed column, the
        /// generator exists, at least lstTrigger.Count matching triggers are found, and at least
        /// lstIndex.Count matching constraints exist on the table. Checks run in that order and
        /// stop at the first failure. Any exception gives false.
        /// </summary>
        protected bool CheckDataBaseObjects(string TableName, List<string> lstField, List<string> lstTrigger, string Generator, List<string> lstIndex)
        {
            bool ret = true;
            try
            {
                DataView dvData =  GetDataView("SELECT B.RDB$RELATION_NAME Tabela, "
                    + "B.RDB$FIELD_NAME Nome, "
                    + "A.RDB$FIELD_LENGTH Tamanho "
                    + "FROM RDB$FIELDS A, RDB$RELATION_FIELDS B "
                    + "WHERE RDB$RELATION_NAME = @tabela "
                    + "AND A.RDB$FIELD_NAME = B.RDB$FIELD_SOURCE "
                    + "ORDER BY 1, B.RDB$FIELD_POSITION; ", false,
                    new List<FbParameter>(new FbParameter[] { new FbParameter("@tabela", TableName.ToUpper()) }));


                if (dvData.Count > 0)
                {
                    // Counts column-name matches across every row of the table; the stored name is
                    // trimmed and upper-cased, the listed name is only upper-cased.
                    int iFount = 0;
                    foreach (System.Data.DataRowView rw in dvData)
                    {
                        // Verifica a existencia dos campos
                        foreach (string strField in lstField)
                        {
                            if (rw["nome"].ToString().ToUpper().Trim() == strField.ToUpper())
                                iFount++;
                        }
                    }

                    if (iFount < lstField.Count)
                        ret = false;
                    else
                    {
                        // Verifica a existencia do Generator
                        dvData =  GetDataView("SELECT COUNT(RDB$GENERATOR_NAME) "
                        + "FROM RDB$GENERATORS "
                        + "WHERE RDB$GENERATOR_NAME = @generator; ", false,
                        new List<FbParameter>(new FbParameter[] { new FbParameter("@generator", Generator.ToUpper()) }));

                        // COUNT yields one row, so the result depends on its value: zero means the
                        // generator is missing.
                        if (dvData.Count < 0 || Convert.ToInt32(dvData[0][0]) == 0)
                            ret = false;
                        else
                        {
                            // Verifica a existencia das triggers
                            string strIn = "";
                            List<FbParameter> lstParam = new List<FbParameter>();
                            foreach (string strTrigger in lstTrigger)
                            {
                                if (strIn != "")
                                    strIn += " OR ";

                                // Builds an OR chain with numbered parameters. Example: two
                                // triggers give RDB$TRIGGER_NAME = @trigger0 OR RDB$TRIGGER_NAME =
                                // @trigger1, bound to the upper-cased names. An empty list leaves
                                // the WHERE clause empty, the query fails and the catch returns
                                // false.
                                strIn += "RDB$TRIGGER_NAME = @trigger" + lstParam.Count + " ";
                                lstParam.Add(new FbParameter("@trigger" + lstParam.Count, strTrigger.ToUpper()));
                            }

                            dvData =  GetDataView("SELECT COUNT(RDB$TRIGGER_NAME) "
                                + "FROM RDB$TRIGGERS "
                                + "WHERE " + strIn + "; ", false, lstParam);

                            // The count of matching triggers must reach the number requested; a
                            // name listed twice is counted once in the database, so the check then
                            // returns false.
                            if (dvData.Count < 0 || Convert.ToInt32(dvData[0][0]) == 0
                                || ((dvData.Count >= 0) && (Convert.ToInt32(dvData[0][0]) < lstTrigger.Count)))
                                ret = false;
                            else
                            {
                                // Verifica a existencia de Keys
                                strIn = "";
                                lstParam = new List<FbParameter>();
                                // @tabela takes the first slot, so index parameters start at
                                // @index1. Example: indexes PK_X and FK_Y give IN
                                // (@index1,@index2).
                                lstParam.Add(new FbParameter("@tabela", TableName.ToUpper()));
                                foreach (string strIndex in lstIndex)
                                {
                                    strIn += "@index" + lstParam.Count + ",";
                                    lstParam.Add(new FbParameter("@index" + lstParam.Count, strIndex.ToUpper()));
                                }
                                // Drops the trailing comma. With an empty lstIndex the string is
                                // empty, Remove throws and the catch returns false.
                                strIn = strIn.Remove(strIn.Length - 1);

                                dvData =  GetDataView("SELECT COUNT(RDB$RELATION_NAME) "
                                    + "FROM RDB$RELATION_CONSTRAINTS "
                                    + "WHERE RDB$RELATION_NAME = @tabela"
                                    + " AND RDB$INDEX_NAME IN (" + strIn + ");", false, lstParam);

                                if (dvData.Count < 0 || Convert.ToInt32(dvData[0][0]) == 0
                                    || ((dvData.Count >= 0) && (Convert.ToInt32(dvData[0][0]) < lstIndex.Count)))
                                    ret = false;
                            }
                        }
                    }
                }
                else
                    ret=  false;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        //Substituir valor nulo por valor padrão
        public object SetValueDefault(object atualValue, object defaultValue)
        {
            // Treats both a CLR null and DBNull.Value, the value DataRow cells hold for database
            // nulls, as missing and returns defaultValue. Any other value, including 0 or an empty
            // string, is returned unchanged.
            if (atualValue == null || atualValue.Equals(System.DBNull.Value))
            {
                return defaultValue;
            }
            return atualValue;
        }
    }
}
