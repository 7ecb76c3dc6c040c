/*
 * Maps the CONFIG table of the Firebird image database to properties: image quality, serial port,
 * background colour, backup destination, maximum size, intra-oral and extra-oral colour
 * adjustments, access control and backup set. The parameterless constructor reads the application
 * settings to choose the serial-port column name and fills the static DataBase.strConnection,
 * which every DataBase object shares. Inserir, Alterar and Deletar all send the parameter list
 * built by PrepareParams. Selecionar(Int32) loads the row into the properties through RefreshData,
 * which may also add the access_control or backup_set column and write 0 into them, so a read can
 * change the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    /// <summary>
    /// Configurações do DM Image. Usualmente possui apenas um registro no banco de dados
    /// </summary>
    public class ConfigImg : DataBase
    {
        #region Variáveis

        /// <summary>
        /// Id da configuração
        /// </summary>
        private Int32 _id_config;

        /// <summary>
        /// Valor em porcentagem do nível de qualidade das imagens salvas no banco de dados.
        /// </summary>
        private Int32 _fator_qualidade;

        /// <summary>
        /// Identificação da porta serial.
        /// </summary>
        private Int32 _porta_serial;

        /// <summary>
        /// Cor de preenchimento do fundo das imagens exibidas no DM. A cor é representada por hexadecimal. Ex.: #ffffff
        /// </summary>
        private String _cor_de_fundo;

        /// <summary>
        /// Destino dos Backups de imagens. Deve ser representado por um endereço físico. Ex.: C:\
        /// </summary>
        private String _destino_backup;

        /// <summary>
        /// Largura máxima da imagem permitida. Caso seja necessário o ajuste, o DM ajustará a largura e altura da imagem 
        /// conforme este valor especificado.
        /// </summary>
        private Int32 _largura;

        /// <summary>
        /// Altura máxima da imagem permitida. Caso seja necessário o ajuste, o DM ajustará a largura e altura da imagem 
        /// conforme este valor especificado.
        /// </summary>
        private Int32 _altura;

        /// <summary>
        /// Valor de ajuste de brilho da imagem Intra-Oral.
        /// </summary>
        private Int32 _brilho_intra;

        /// <summary>
        /// Valor de ajuste de contraste da imagem Intra-Oral.
        /// </summary>
        private Int32 _contraste_intra;

        /// <summary>
        /// Valor de ajuste de Matiz da imagem Intra-Oral.
        /// </summary>
        private Int32 _matiz_intra;

        /// <summary>
        /// Valor de ajuste de Saturação da imagem Intra-Oral.
        /// </summary>
        private Int32 _saturacao_intra;

        /// <summary>
        /// Valor de ajuste de Brilho da imagem Extra-Oral.
        /// </summary>
        private Int32 _brilho_extra;

        /// <summary>
        /// Valor de ajuste de contraste da imagem Extra-Oral.
        /// </summary>
        private Int32 _contraste_extra;

        /// <summary>
        /// Valor de ajuste de Matiz da imagem Extra-Oral.
        /// </summary>
        private Int32 _matiz_extra;

        /// <summary>
        /// Valor de ajuste de Saturação da imagem Extra-Oral.
        /// </summary>
        private Int32 _saturacao_extra;

        /// <summary>
        /// Stored in the access_control column; RefreshData sets it to 0 when the column is missing
        /// or NULL.
        /// </summary>
        private Int32 _access_control;

        /// <summary>
        /// Stored in the backup_set column; RefreshData and Selecionar() add the column when it is
        /// missing and set it to 0.
        /// </summary>
        private Int32 _backup_set;

        /// <summary>
        /// Column and parameter name for the serial port, spliced into the SQL of Inserir and
        /// Alterar. Only the parameterless constructor changes it, so objects made with the value
        /// constructors always use "porta_serial1".
        /// </summary>
        private String strPorta_Serial = "porta_serial1";
        #endregion Variáveis

        #region Construtores

        public ConfigImg()
        {
            // The settings object is read from the folder in the "public" environment variable;
            // DataBaseComp true selects the column "porta_serial", false keeps "porta_serial1".
            NorbeNex.DMConfig dmConfig = new NorbeNex.DMConfig(Environment.GetEnvironmentVariable("public"));

            if (dmConfig.dmApplication.DataBaseComp)
                strPorta_Serial = "porta_serial";
            else
                strPorta_Serial = "porta_serial1";
            

            // The array is static, so this assignment changes the connection parts for every
            // DataBase object. Element 1 is "; " when RootDB is an alias, otherwise the file name,
            // e.g. RootDB "C:\Dados" gives "Database=C:\Dados" followed by "\imagem.fdb; ".
            // Tabela's parameterless constructor reads elements 0 and 2 of this array.
            DataBase.strConnection = new string[5]
            {
                "Database=" + dmConfig.dmDataBase.RootDB, 
                dmConfig.dmDataBase.RootDBisAlias() ? "; " : @"\imagem.fdb; ",
                "DataSource=" + dmConfig.dmDataBase.Server + ";Port=" + dmConfig.dmDataBase.Port + ";" + dmConfig.dmDataBase.ConnectionString,
                "",
                ""
            };

        }
        /// <summary>
        /// Does not run the parameterless constructor, so strConnection is not touched and
        /// ID_Config stays 0.
        /// </summary>
        public ConfigImg(Int32 fator_qualidade, Int32 porta_serial, String cor_de_fundo, String destino_backup, Int32 largura, Int32 altura,
            Int32 brilho_intra, Int32 contraste_intra, Int32 matiz_intra, Int32 saturacao_intra,
            Int32 brilho_extra, Int32 contraste_extra, Int32 matiz_extra, Int32 saturacao_extra, Int32 access_control, Int32 backup_set)
        {
            this.Fator_Qualidade = fator_qualidade;
            this.Porta_Serial = porta_serial;
            Cor_de_Fundo = cor_de_fundo;
            Destino_Backup = destino_backup;
            Largura = largura;
            Altura = altura;
            Brilho_Intra = brilho_intra;
            Contraste_Intra = contraste_intra;
            Matiz_Intra = matiz_intra;
            Saturacao_Intra = saturacao_intra;
            Brilho_Extra = brilho_extra;
            Contraste_Extra = contraste_extra;
            Matiz_Extra = matiz_extra;
            Saturacao_Extra = saturacao_extra;
            Access_Control = access_control;
            this._backup_set = backup_set;
        }

        public ConfigImg(int id_config, Int32 fator_qualidade, Int32 porta_serial, String cor_de_fundo, String destino_backup, Int32 largura, Int32 altura,
            Int32 brilho_intra, Int32 contraste_intra, Int32 matiz_intra, Int32 saturacao_intra,
            Int32 brilho_extra, Int32 contraste_extra, Int32 matiz_extra, Int32 saturacao_extra, Int32 access_control, Int32 backup_set)
            : this(fator_qualidade, porta_serial, cor_de_fundo, destino_backup, largura, altura, brilho_intra, contraste_intra, matiz_intra, saturacao_intra,
                    brilho_extra, contraste_extra, matiz_extra, saturacao_extra, access_control, backup_set)
        {
            ID_Config = id_config;
        }

        #endregion Construtores

        #region Propriedades

        public Int32 Altura
        {
            get { return _altura; }
            set { _altura = value; }
        }

        public Int32 Brilho_Extra
        {
            get { return _brilho_extra; }
            set { _brilho_extra = value; }
        }

        public Int32 Brilho_Intra
        {
            get { return _brilho_intra; }
            set { _brilho_intra = value; }
        }

        public Int32 Contraste_Extra
        {
            get { return _contraste_extra; }
            set { _contraste_extra = value; }
        }

        public Int32 Contraste_Intra
        {
            get { return _contraste_intra; }
            set { _contraste_intra = value; }
        }

        public String Cor_de_Fundo
        {
            get { return _cor_de_fundo; }
            set { _cor_de_fundo = value; }
        }

        public String Destino_Backup
        {
            get { return _destino_backup; }
            set { _destino_backup = value; }
        }

        public Int32 Fator_Qualidade
        {
            get { return _fator_qualidade; }
            set { _fator_qualidade = value; }
        }

        public Int32 ID_Config
        {
            get { return _id_config; }
            set { _id_config = value; }
        }

        public Int32 Largura
        {
            get { return _largura; }
            set { _largura = value; }
        }

        public Int32 Matiz_Extra
        {
            get { return _matiz_extra; }
            set { _matiz_extra = value; }
        }

        public Int32 Matiz_Intra
        {
            get { return _matiz_intra; }
            set { _matiz_intra = value; }
        }

        public Int32 Porta_Serial
        {
            get { return _porta_serial; }
            set { _porta_serial = value; }
        }

        public Int32 Saturacao_Extra
        {
            get { return _saturacao_extra; }
            set { _saturacao_extra = value; }
        }

        public Int32 Saturacao_Intra
        {
            get { return _saturacao_intra; }
            set { _saturacao_intra = value; }
        }

        public Int32 Access_Control
        {
            get { return _access_control; }
            set { _access_control = value; }
        }

        public Int32 Backup_Set
        {
            get { return _backup_set; }
            set { _backup_set = value; }
        }
        
        #endregion Propriedades

        #region Métodos

        public Int32 Alterar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            return this.ExecNonQuery(
                "Update Config set fator_qualidade1=@fator_qualidade1, " +
                strPorta_Serial + " " + 
                "=@" + strPorta_Serial + ", " +        
                @"cor_de_fundo=@cor_de_fundo, destino_backup=@destino_backup, 
                    largura=@largura, altura=@altura, 
                    brilho_intra=@brilho_intra, contraste_intra=@contraste_intra, 
                    matiz_intra=@matiz_intra, 
                    saturacao_intra=@saturacao_intra, 
                    brilho_extra=@brilho_extra, contraste_extra=@contraste_extra, 
                    matiz_extra=@matiz_extra, 
                    saturacao_extra=@saturacao_extra, 
                    access_control=@access_control, 
                    backup_set=@backup_set 
                    where id_config=@id_config", false, fbParam);
        }
        /// <summary>
        /// The two integers are concatenated into the SQL instead of being passed as parameters;
        /// the argument ID_Config hides the property of the same name.
        /// </summary>
        public Int32 AlterarBackup_Set(int ID_Config, int iValue)
        {

            return this.ExecNonQuery(
                "Update Config set Backup_Set = " + iValue.ToString() + " where id_config = " + ID_Config.ToString(), false, null);
        }

        /// <summary>
        /// Deletes by ID_Config only; the other parameters from PrepareParams are passed but not
        /// named in the statement.
        /// </summary>
        public Int32 Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            return this.ExecNonQuery(
                "Delete from config " +
                " where id_config=@id_config", false, fbParam);
        }

        public Int32 Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            //Adicionar um novo registro na tabela do banco de dados
            return this.ExecNonQuery(
                "Insert into CONFIG (fator_qualidade1, " +
                strPorta_Serial + "" +
                @", cor_de_fundo, destino_backup, largura, altura, brilho_intra, contraste_intra, matiz_intra, 
                 saturacao_intra, brilho_extra, contraste_extra, matiz_extra, saturacao_extra, access_control, backup_set) 
                 values (@fator_qualidade1, @" + strPorta_Serial + 
                 @", @cor_de_fundo, @destino_backup, @largura, @altura, @brilho_intra, @contraste_intra, @matiz_intra, 
                 @saturacao_intra, @brilho_extra, @contraste_extra, @matiz_extra, @saturacao_extra, @access_control, @backup_set) "
                , false, fbParam);
        }

        /// <summary>
        /// Returns every CONFIG row without loading any property.
        /// </summary>
        public DataView Selecionar()
        {
            String strSQL = "select * " +
                            " from config ";
            DataView dvDados = this.GetDataView(strSQL);

            if (dvDados.Table.Columns.Contains("Backup_Set") == false)
            {
                // ExecNonQuery returning -1 is treated as success of the ALTER TABLE; any other
                // result throws the localized error.
                int iValue = this.ExecNonQuery("ALTER TABLE config ADD Backup_Set integer");
                if (iValue == -1)
                {
                    // Sets the new column to 0 on the first row's config, when there is one.
                    if (dvDados.Count > 0)
                        this.AlterarBackup_Set((int)dvDados[0]["ID_Config"], 0);
                    // The view read before the ALTER lacks the new column, so it is read again.
                    dvDados = this.GetDataView(strSQL);
                }
                else
                {
                    throw new Exception(MultiLang.ml.ml_string(5, "Erro ao configurar Base de Dados"));
                }
            }

            return dvDados;
        }

        /// <summary>
        /// After the query, RefreshData copies the first row into the properties and may add
        /// columns or rewrite the row, so its view is the one returned.
        /// </summary>
        public DataView Selecionar(Int32 iID_Config)
        {
            String strSQL = "select * " +
                            " from config " +
                            " where id_config = " + iID_Config;
            DataView dvDados = this.GetDataView(strSQL);
            dvDados = RefreshData(dvDados, strSQL);
            return dvDados;
        }
        #region Private Methods
        /// <summary>
        /// The caller casts the result, so DefaultValue must have the cast type: 0 for Int32
        /// fields, "" for String fields.
        /// </summary>
        private Object CheckDBNull(Object FieldValue, Object DefaultValue)
        {
            if (FieldValue.Equals(DBNull.Value) == false)
                return FieldValue;
            else
                return DefaultValue;
        }
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            fbParam.Clear();
            //Criar o vetor de parâmetros do SQL
            fbParam.Add(new FbParameter("@id_config", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.ID_Config;
            fbParam.Add(new FbParameter("@fator_qualidade1", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Fator_Qualidade;
            // The parameter name follows strPorta_Serial so it matches the placeholder spliced
            // into Inserir and Alterar.
            fbParam.Add(new FbParameter("@" + strPorta_Serial, FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Porta_Serial;
            fbParam.Add(new FbParameter("@cor_de_fundo", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Cor_de_Fundo;
            fbParam.Add(new FbParameter("@destino_backup", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = this.Destino_Backup;
            fbParam.Add(new FbParameter("@largura", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Largura;
            fbParam.Add(new FbParameter("@altura", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Altura;
            fbParam.Add(new FbParameter("@brilho_intra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Brilho_Intra;
            fbParam.Add(new FbParameter("@contraste_intra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Contraste_Intra;
            fbParam.Add(new FbParameter("@matiz_intra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Matiz_Intra;
            fbParam.Add(new FbParameter("@saturacao_intra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Saturacao_Intra;
            fbParam.Add(new FbParameter("@brilho_extra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Brilho_Extra;
            fbParam.Add(new FbParameter("@contraste_extra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Contraste_Extra;
            fbParam.Add(new FbParameter("@matiz_extra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Matiz_Extra;
            fbParam.Add(new FbParameter("@saturacao_extra", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Saturacao_Extra;
            fbParam.Add(new FbParameter("@access_control", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Access_Control;
            fbParam.Add(new FbParameter("@backup_set", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Backup_Set;
        }

        /// <summary>
        /// Copies row 0 into the properties, with NULL becoming 0 or "". A missing Fator_Qualidade1
        /// or serial-port column throws partway through, leaving the properties set before it
        /// changed. After that it settles access_control and then backup_set, each either read,
        /// created or set to 0, and returns the view last read.
        /// </summary>
        private DataView RefreshData(DataView dvDados, string strSQL)
        {
            if (dvDados.Count > 0)
            {
                Altura = (Int32)CheckDBNull(dvDados[0]["altura"], 0);
                Brilho_Extra = (Int32)CheckDBNull(dvDados[0]["Brilho_Extra"], 0);
                Brilho_Intra = (Int32)CheckDBNull(dvDados[0]["Brilho_Intra"], 0);
                Contraste_Extra = (Int32)CheckDBNull(dvDados[0]["Contraste_Extra"], 0);
                Contraste_Intra = (Int32)CheckDBNull(dvDados[0]["Contraste_Intra"], 0);
                Cor_de_Fundo = (String)CheckDBNull(dvDados[0]["Cor_de_Fundo"], "");
                Destino_Backup = (String)CheckDBNull(dvDados[0]["Destino_Backup"], "");
                if(dvDados.Table.Columns.Contains("Fator_Qualidade1"))
                    Fator_Qualidade = (Int32)CheckDBNull(dvDados[0]["Fator_Qualidade1"], 0);
                else
                    throw new ArgumentException(MultiLang.ml.ml_string(3, "Uma nova versão é necessária para utilizar essas configurações") + "\r\n" +
                                                MultiLang.ml.ml_string(4, "Favor verificar."), "DBNewVersionError");
                ID_Config = (Int32)CheckDBNull(dvDados[0]["ID_Config"], 0);
                Largura = (Int32)CheckDBNull(dvDados[0]["Largura"], 0);
                Matiz_Extra = (Int32)CheckDBNull(dvDados[0]["Matiz_Extra"], 0);
                Matiz_Intra = (Int32)CheckDBNull(dvDados[0]["Matiz_Intra"], 0);
                // Alterado indíce da coluna para porta_serial com sufixo 1 ou sem, deve-se isso ocorrer,
                // pois as versões de SQL alteram os nomes dos campos para maiusculo como PORTA_SERIAL.
                if (dvDados.Table.Columns.Contains(strPorta_Serial))
                    Porta_Serial = (Int32)CheckDBNull(dvDados[0][strPorta_Serial], 0);
                else
                    throw new Exception(MultiLang.ml.ml_string(40, "Erro: Base de Dados incompativel.") + "\r\n" +
                                        MultiLang.ml.ml_string(4, "Favor verificar."));

                Saturacao_Extra = (Int32)CheckDBNull(dvDados[0]["Saturacao_Extra"], 0);
                Saturacao_Intra = (Int32)CheckDBNull(dvDados[0]["Saturacao_Intra"], 0);
            }

            // The checks below read row 0, so an empty config table is returned as it is.
            if (dvDados.Count == 0)
                return dvDados;

            // The || stops after the first test when the column is missing, so row 0 is only
            // indexed by "Access_Control" when the column exists.
            if (dvDados.Table.Columns.Contains("access_control") == false ||
                dvDados[0]["Access_Control"] == DBNull.Value)
            {
                if (dvDados.Table.Columns.Contains("access_control") == false)
                {
                    // ExecNonQuery returning -1 is treated as success here, as in Selecionar; any
                    // other result throws.
                    int iValue = ExecNonQuery("ALTER TABLE config ADD access_control integer default 0");
                    if (iValue == -1)
                    {
                        // Only the new column is written with 0 here. The property is set after the
                        // re-read, because GetDataView does not refresh the properties.
                        ExecNonQuery("Update Config set access_control = 0 where id_config = @id_config", false, new List<FbParameter> { new FbParameter("@id_config", ID_Config) });
                        dvDados = this.GetDataView(strSQL);
                        Access_Control = 0;
                    }
                    else
                    {
                        throw new Exception(MultiLang.ml.ml_string(5, "Erro ao configurar Base de Dados"));
                    }
                }
                else
                {
                    Access_Control = 0;
                    // Alterar writes every property back, not only access_control. The others were
                    // just loaded from this row, except Backup_Set, which is not read until below,
                    // so its current property value is written.
                    Alterar();
                    dvDados = this.GetDataView(strSQL);
                    Access_Control = 0;
                }
            }
            else
                Access_Control = (Int32)dvDados[0]["Access_Control"];

            // Same three cases as for access_control: column missing, column NULL, or value
            // copied.
            if (dvDados.Table.Columns.Contains("backup_set") == false ||
                dvDados[0]["backup_set"] == DBNull.Value)
            {
                if (dvDados.Table.Columns.Contains("backup_set") == false)
                {
                    try
                    {
                        // Asks the base to add Backup_Set as an integer column to Config with
                        // default 0; any exception from this block is ignored, and the view is
                        // then returned without being read again.
                        UpdateDataEx("Config", "Backup_Set", "integer", 0, "");
                        Backup_Set = 0;
                        Alterar();
                        dvDados = this.GetDataView(strSQL);
                        Backup_Set = 0;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Backup_Set = 0;
                    Alterar();
                    dvDados = this.GetDataView(strSQL);
                    Backup_Set = 0;
                }
            }
            else
                Backup_Set = (Int32)dvDados[0]["Backup_Set"];

            // Returns the latest view, which is a fresh read whenever a column was added or a NULL
            // was replaced.
            return dvDados;
        }
        #endregion
        #endregion Métodos
    }
}
