/*
 * Keeps one control record (version, limit date and type) in the Firebird CONTROLE table and makes
 * sure the licence schema around it exists. Values pass through NorbeNex.General.EncryptImg on
 * write and DecryptImg on read. The keys for limite and tipo are built from the version, so Versao
 * is state that every read and write depends on. Selecionar(string) loads the record, writes a
 * default one when it is missing or unreadable, and checks five tables with their columns,
 * triggers, generators and constraints; any failure falls through to AtualizaBase, which creates
 * those objects in dependency order and checks again. CheckVersion compares a stored version
 * string with a file's version resource and replaces the record when the file is newer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using FirebirdSql.Data.FirebirdClient;

namespace DataBase
{
    /// <summary>
    /// Inherits the connection setup and the ExecNonQuery, GetDataView and CheckDataBaseObjects
    /// helpers from DataBase. An instance is both the holder of one CONTROLE row's values and the
    /// object that reads, writes and repairs that row.
    /// </summary>
    public class Controle : DataBase
	{
		/// <summary>
		/// Backing fields keep the row's values in decrypted form. _limite holds the limit date as
		/// dd/MM/yyyy text, which DataLimite parses and formats.
		/// </summary>
		private int _id;
		private string _limite;
		private string _versao;
		private string _tipo;

		/// <summary>
		/// Loads a DMConfig from the path held in the "public" environment variable and builds
		/// strConnection from it. Only this constructor sets strConnection; the four-argument one
		/// leaves it as the base class has it.
		/// </summary>
		public Controle()
		{
            NorbeNex.DMConfig cnf = new NorbeNex.DMConfig(Environment.GetEnvironmentVariable("public"));
            // The first two entries make up the Database clause. An alias is closed with "; " as
            // it is. Otherwise RootDB is treated as a folder and imagem.fdb is appended, so RootDB
            // "D:\base" gives "Database=D:\base\imagem.fdb; ". The third entry adds server, port
            // and the configured extra connection string, and the last two stay empty.
            strConnection = new string[]
            {
                "Database=" + cnf.dmDataBase.RootDB,
                (cnf.dmDataBase.RootDBisAlias() ? "; " : @"\imagem.fdb; "),
                "DataSource=" + cnf.dmDataBase.Server + ";Port=" + cnf.dmDataBase.Port + ";" + cnf.dmDataBase.ConnectionString,
                "",
                ""
            };
		}

		/// <summary>
		/// Only fills the four properties with plain values; nothing is encrypted until
		/// PrepareParams runs during Inserir, Alterar or Deletar.
		/// </summary>
		public Controle(int id, string limite, string versao, string tipo)
		{
			ID = id;
			Limite = limite;
			Versao = versao;
			Tipo = tipo;
		}

		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Limite
		{
			get { return _limite; }
			set { _limite = value; }
		}
		
		public string Versao
		{
			get { return _versao; }
			set { _versao = value; }
		}
		public string Tipo
		{
			get { return _tipo; }
			set { _tipo = value; }
		}

		/// <summary>
		/// Typed access to Limite. CheckDados reads it only to find out whether the stored text is
		/// a valid date.
		/// </summary>
		public DateTime DataLimite
		{
			// DateTime.Parse uses the current culture. The text "01/06/2100" therefore reads as 1
			// June only where that culture puts the day first. A null or non-date Limite throws,
			// and CheckDados relies on that to reject bad data.
			get { return DateTime.Parse(this._limite); }
			// Two-digit day and month, four-digit year, so 5 March 2030 becomes "05/03/2030". The
			// slash in a custom format is replaced by the current culture's date separator.
			set { this._limite = value.ToString("dd/MM/yyyy"); }
		}

		/// <summary>
		/// Rewrites the row whose id equals ID with the three encrypted values from PrepareParams.
		/// Returns ExecNonQuery's result unchanged.
		/// </summary>
		public Int32 Alterar()
		{
			List<FbParameter> list_param = new List<FbParameter>();
			this.PrepareParams(ref list_param);
			String strSQL;

			strSQL = "Update controle set limite = @limite, versao = @versao, tipo = @tipo  where id = @id";

			return this.ExecNonQuery(strSQL, false, list_param);
		}

		public Int32 Deletar()
		{
			List<FbParameter> list_param = new List<FbParameter>();
			this.PrepareParams(ref list_param);
			String strSQL;

			strSQL = "Delete from controle  where id=@id";

			return this.ExecNonQuery(strSQL, false, list_param);
		}

		/// <summary>
		/// Removes every CONTROLE row without parameters. InsereNovaVersao calls it first, so the
		/// row it then inserts is the only one left.
		/// </summary>
		public int DeletarTodos()
		{
			String strSQL;

			strSQL = @"Delete from controle ";

			return this.ExecNonQuery(strSQL, false, null);
		}

		public Int32 Inserir()
		{
			List<FbParameter> list_param = new List<FbParameter>();
			this.PrepareParams(ref list_param);
			String strSQL;

			strSQL = "Insert into controle (ID, limite, versao, tipo) values (@ID, @limite, @versao, @tipo)";

			return this.ExecNonQuery(strSQL, false, list_param);
		}

		/// <summary>
		/// Reads the row with the given id, loads it into the properties through FillObj and also
		/// returns the view.
		/// </summary>
		public DataView Selecionar(Int32 ID_Control)
		{
			String strSQL;

            DataView dv = new DataView();

			strSQL = "select *  from controle  where id = " + ID_Control + " order by id";

			dv = this.GetDataView(strSQL, false, null);
			// When no row matches, FillObj does nothing, so the properties keep whatever they held
			// before the call.
			FillObj(dv);
			return dv;
		}

        /// <summary>
        /// Returns every row ordered by id without touching the properties. FillObj is not applied,
        /// so the columns come back without DecryptImg applied.
        /// </summary>
        public DataView Selecionar()
        {
            String strSQL;

            strSQL = "select *  from controle  order by id";

            return this.GetDataView(strSQL, false, null);
        }

        /// <summary>
        /// Startup path. It reads the control row and replaces it with a default for the given
        /// version when it is missing or invalid. Then it checks that all five tables and their
        /// objects exist. Any exception inside the try, or a missing object, sends control to the
        /// catch. There AtualizaBase creates the schema and a default row is written if needed.
        /// Result: the view of the control table on success, or an empty DataView when the repair
        /// fails or no row can be written.
        /// </summary>
        public DataView Selecionar(String versao)
        {
            string strSQL;
            DataView dv = new DataView();

            strSQL = "select *  from controle  order by id";
            try
            {
                // Renames a CONFIG column before any read. Its result is not checked, and an
                // exception here goes straight to the catch block.
                this.ExecNonQuery("ALTER TABLE CONFIG  ALTER COLUMN FATOR_QUALIDADE TO FATOR_QUALIDADE1 ", false, null);
                // When CONTROLE cannot be read, the exception leads to the catch block, which
                // builds the schema.
                dv = this.GetDataView(strSQL, false, null);
                if (dv.Count == 0)
                {
                    // An empty table gets a default row for the given version and is read again,
                    // so the properties reflect what was actually stored. If the insert fails, dv
                    // stays the empty view.
                    if (InsereNovaVersao(versao))
                    {
                        dv = this.GetDataView(strSQL, false, null);
                        FillObj(dv);
                    }
                }
                else
                {
                    FillObj(dv);
                }

                // A row that exists but decrypts to empty fields, or to a limit that does not
                // parse as a date, is replaced the same way. InsereNovaVersao deletes all rows
                // first.
                if (!CheckDados())
                {
                    if (InsereNovaVersao(versao))
                    {
                        dv = this.GetDataView(strSQL, false, null);
                        FillObj(dv);
                    }
                }
                // atualiza becomes true only if all five nested checks below pass.
                bool atualiza = false;
                // Passes, for each table, its column names, trigger names, generator name and
                // constraint names. The nesting stops at the first table that fails. The same
                // chain ends AtualizaBase, so both paths demand exactly the same objects.
                if (CheckDataBaseObjects("CONTROLE", new List<string> { "ID", "LIMITE", "VERSAO", "TIPO" }, new List<string> { "TG_SEQ_ID_CONTROLE" }, "ID_CONTROLE_GEN", new List<string> { "PK_CONTROLE" }))
                {
                    if (CheckDataBaseObjects("LICENCA_HISTORICO", new List<string> { "ID", "DATA", "HISTORICO", "OLD_AUX", "NEW_AUX" }, new List<string> { "TG_SEQ_ID_LICENCA_HISTORICO" }, "ID_LICENCA_HISTORICO_GEN", new List<string> { "PK_LICENCA_HISTORICO" }))
                    {
                        if (CheckDataBaseObjects("LICENCA_IDENTIFICADOR", new List<string> { "ID", "DATA", "DUMP", "AUX" }, new List<string> { "TG_SEQ_ID_LICENCA_IDENTIFICADOR", "TG_LICENCA_IDENTIFICADOR_HIST" }, "ID_LICENCA_IDENTIFICADOR_GEN", new List<string> { "PK_LICENCA_IDENTIFICADOR" }))
                        {
                            if (CheckDataBaseObjects("LICENCA_ITEM", new List<string> { "ID", "ID_LICENCA", "DATA", "COMP_KEY", "EQUIPAMENTO", "OBSERVACAO" }, new List<string> { "TG_SEQ_ID_LICENCA_ITEM" }, "ID_LICENCA_ITEM_GEN", new List<string> { "PK_LICENCA_ITEM", "FK_LICENCA_ITEM_LICENCA", "UNQ1_LICENCA_ITEM" }))
                            {
                                if (CheckDataBaseObjects("LICENCA", new List<string> { "ID", "DATA", "DUMP", "AUX", "OBSERVACAO", "DT_ULT_ATUALIZACAO", "RESP_ULT_ATUALIZACAO", "ID_LICENCA_IDENTIFICADOR" }, new List<string> { "TG_SEQ_ID_LICENCA", "TG_LICENCA_HIST" }, "ID_LICENCA_GEN", new List<string> { "PK_LICENCA", "FK_LICENCA_IDENTIFICADOR_LIC" }))
                                {
                                    atualiza = true;
                                }
                            }
                        }
                    }
                }
                // A missing object is turned into an exception on purpose, so it takes the same
                // repair path as a failed query.
                if (!atualiza)
                    throw new Exception();

                return dv;
            }
            catch 
            {
                // AtualizaBase returns true only when its final object check passes. Otherwise the
                // caller gets an empty view and the properties are left as they were.
                if (!AtualizaBase())
                {
                    return new DataView();
                }

                // Runs the same CONFIG rename again after the schema work; the result is ignored.
                this.ExecNonQuery("ALTER TABLE CONFIG  ALTER COLUMN FATOR_QUALIDADE TO FATOR_QUALIDADE1 ", false, null);
                // Sets the default values before the insert below. Versao comes first because
                // PrepareParams builds the keys for Limite and Tipo from it.
                Versao = versao;
                Tipo = "Warn";
                Limite = new DateTime(2100, 06, 01).ToString("dd/MM/yyyy");
                // ID above zero means a row was loaded earlier in the try, so nothing is inserted
                // and the table is only read again. FillObj then overwrites the defaults just set
                // with the stored row. With ID 0 the insert must report one row before the read
                // happens.
                if (ID > 0 || Inserir() == 1)
                {
                    dv = this.GetDataView(strSQL, false, null);
                    FillObj(dv);
                    return dv;
                }
                else
                {
                    return new DataView();
                }
            }
        }

        /// <summary>
        /// Replaces the whole table with one default row and reports whether exactly one row was
        /// inserted. ID is not reset. A previously loaded id is reused, which is possible because
        /// all rows were just deleted; an ID of 0 lets the trigger assign one.
        /// </summary>
        private Boolean InsereNovaVersao(String versao)
        {
            // Deleting first keeps the table at the single row inserted below.
            this.DeletarTodos();
            Versao = versao;
            Tipo = "Warn";
            // The fixed default limit is 1 June 2100, stored as the text "01/06/2100".
            Limite = new DateTime(2100, 06, 01).ToString("dd/MM/yyyy");
            return (Inserir() == 1);
        }

        /// <summary>
        /// Adiciona objetos do banco novo de controle
        /// </summary>
        private Boolean AtualizaBase()
        {
            // Starts as true so the first block's outcome can gate the later ones. The value
            // returned is decided only by the object check at the end of the try.
            Boolean retorno = true;

            try
            {
                // The three creations short-circuit. A result below -1 from the generator skips
                // the table, and one from the table skips the key. The code counts -1 or more as
                // success. If this condition is false, retorno keeps its initial true and the
                // following blocks still run.
                if (this.ExecNonQuery("CREATE GENERATOR ID_CONTROLE_GEN", false, null) >= -1 &&
                    this.ExecNonQuery("CREATE TABLE CONTROLE ( ID      INTEGER NOT NULL,  LIMITE  VARCHAR(200) NOT NULL COLLATE WIN_PTBR,  VERSAO  VARCHAR(200) NOT NULL COLLATE WIN_PTBR, TIPO    VARCHAR(50) NOT NULL COLLATE WIN_PTBR )", false, null) >= -1 &&
                    this.ExecNonQuery("ALTER TABLE CONTROLE ADD CONSTRAINT PK_CONTROLE PRIMARY KEY (ID)", false, null) >= -1)
                {


                    // POSITION 0 makes this trigger fire before the history triggers at POSITION
                    // 2, so New.id is already set when they log it. It only assigns an id when the
                    // insert supplies none, which is the case for PrepareParams with ID 0.
                    if (this.ExecNonQuery("CREATE OR ALTER TRIGGER TG_SEQ_ID_CONTROLE FOR CONTROLE " +
                        "\r\n ACTIVE BEFORE INSERT POSITION 0 " +
                        "\r\n AS " +
                        "\r\n BEGIN " +
                        "\r\n   IF (NEW.ID IS NULL) THEN NEW.ID = NEXT VALUE FOR ID_CONTROLE_GEN; " +
                        "\r\n END ", false, null) < -1)
                    {
                        retorno = false;
                    }
                    else
                    {
                        retorno = true;
                    }
                }
                // Every remaining block sits inside this test. The nested test just below repeats
                // the same condition.
                if (retorno)
                {
                    // Same CONFIG column rename as in Selecionar; its result is not checked.
                    this.ExecNonQuery("ALTER TABLE CONFIG  ALTER COLUMN FATOR_QUALIDADE TO FATOR_QUALIDADE1 ", false, null);
                if (retorno)
                {
                    // LICENCA_HISTORICO is created before the other licence tables because their
                    // history triggers insert into it. Firebird requires tables named in a trigger
                    // body to exist when the trigger is created.
                    if (this.ExecNonQuery("CREATE GENERATOR ID_LICENCA_HISTORICO_GEN", false, null) >= -1 &&
                        this.ExecNonQuery("CREATE TABLE LICENCA_HISTORICO ( ID        INTEGER NOT NULL,  DATA      TIMESTAMP NOT NULL,  HISTORICO VARCHAR(3000) NOT NULL COLLATE WIN_PTBR,  OLD_AUX     BLOB SUB_TYPE 0 SEGMENT SIZE 128,  NEW_AUX     BLOB SUB_TYPE 0 SEGMENT SIZE 128 )", false, null) >= -1 &&
                        this.ExecNonQuery("ALTER TABLE LICENCA_HISTORICO ADD CONSTRAINT PK_LICENCA_HISTORICO PRIMARY KEY (ID)", false, null) >= -1)
                    {


                        // Only this trigger's result decides retorno for this block. A failure of
                        // the generator, table or key leaves retorno as it was.
                        if (this.ExecNonQuery("CREATE OR ALTER TRIGGER TG_SEQ_ID_LICENCA_HISTORICO FOR LICENCA_HISTORICO " +
                            "\r\n ACTIVE BEFORE INSERT POSITION 0 " +
                            "\r\n AS " +
                            "\r\n BEGIN " +
                            "\r\n   IF (NEW.ID IS NULL) THEN NEW.ID = NEXT VALUE FOR ID_LICENCA_HISTORICO_GEN; " +
                            "\r\n END ", false, null) < -1)
                        {
                            retorno = false;
                        }
                        else
                        {
                            retorno = true;
                        }
                    }
                }
                // Runs only if the previous step did not report a failed trigger.
                if (retorno)
                {
                    // Here the id trigger is part of the short-circuit chain itself, unlike the
                    // two blocks above where it is tested on its own.
                    if (this.ExecNonQuery("CREATE GENERATOR ID_LICENCA_IDENTIFICADOR_GEN", false, null) >= -1 &&
                        this.ExecNonQuery("CREATE TABLE LICENCA_IDENTIFICADOR ( ID        INTEGER NOT NULL,  DATA      TIMESTAMP NOT NULL,  DUMP     VARCHAR(200) NOT NULL COLLATE WIN_PTBR,  AUX     BLOB SUB_TYPE 0 SEGMENT SIZE 128 NOT NULL )", false, null) >= -1 &&
                        this.ExecNonQuery("ALTER TABLE LICENCA_IDENTIFICADOR ADD CONSTRAINT PK_LICENCA_IDENTIFICADOR PRIMARY KEY (ID)", false, null) >= -1 &&
                        this.ExecNonQuery("CREATE OR ALTER TRIGGER TG_SEQ_ID_LICENCA_IDENTIFICADOR FOR LICENCA_IDENTIFICADOR " +
                            "\r\n ACTIVE BEFORE INSERT POSITION 0 " +
                            "\r\n AS " +
                            "\r\n BEGIN " +
                            "\r\n   IF (NEW.ID IS NULL) THEN NEW.ID = NEXT VALUE FOR ID_LICENCA_IDENTIFICADOR_GEN; " +
                            "\r\n END ", false, null) >= -1)
                    {


                        // Fires for insert, update and delete and writes one LICENCA_HISTORICO row
                        // per change, with an XML text built by concatenation. Updates log old and
                        // new values and both aux blobs, inserts only the new ones, deletes only
                        // the old ones. Day and month get 100 added and keep the last two digits:
                        // day 7 gives 107, and "from 2 for 2" yields "07".
                        if (this.ExecNonQuery(" CREATE OR ALTER TRIGGER TG_LICENCA_IDENTIFICADOR_HIST FOR LICENCA_IDENTIFICADOR " +
                            "\r\n ACTIVE BEFORE INSERT OR UPDATE OR DELETE POSITION 2 " +
                            "\r\n AS " +
                            " BEGIN " +
                            "\r\n   if (updating) then " +
                            "\r\n    begin " +
                            "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO, OLD_AUX, NEW_AUX) " +
                            "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                            "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                            "\r\n       ' <Licenca_Identificador>' || " +
                            "\r\n       '    <operacao>Update</operacao>' || " +
                            "\r\n       '    <new_id>' || New.id ||'</new_id>' || " +
                            "\r\n       '    <old_id>' || old.id ||'</old_id>' || " +
                            "\r\n       '    <new_data>' || " +
                            "\r\n              substring(100+extract(day from new.data) from 2 for 2)||'/'|| " +
                            "\r\n              substring(100+extract(month from new.data) from 2 for 2)||'/'|| " +
                            "\r\n              extract(year from new.data) || " +
                            "\r\n           '</new_data>' || " +
                            "\r\n       '    <old_data>' || " +
                            "\r\n              substring(100+extract(day from old.data) from 2 for 2)||'/'|| " +
                            "\r\n              substring(100+extract(month from old.data) from 2 for 2)||'/'|| " +
                            "\r\n              extract(year from old.data) || " +
                            "\r\n           '</old_data>' || " +
                            "\r\n       '    <new_dump>' || new.dump || '</new_dump>' || " +
                            "\r\n       '    <old_dump>' || old.dump || '</old_dump>' || " +
                            "\r\n       ' </Licenca_Identificador>' " +
                            "\r\n , old.aux, new.aux); " +
                            "\r\n end " +
                            "\r\n   if (inserting) then " +
                            "\r\n    begin " +
                            "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO, NEW_AUX) " +
                            "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                            "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                            "\r\n       ' <Licenca_Identificador>' || " +
                            "\r\n       '    <operacao>Insert</operacao>' || " +
                            "\r\n       '    <id>' || New.id ||'</id>' || " +
                            "\r\n       '    <new_data>' || " +
                            "\r\n              substring(100+extract(day from new.data) from 2 for 2)||'/'|| " +
                            "\r\n              substring(100+extract(month from new.data) from 2 for 2)||'/'|| " +
                            "\r\n              extract(year from new.data) || " +
                            "\r\n           '</new_data>' || " +
                            "\r\n       '    <new_dump>' || new.dump || '</new_dump>' || " +
                            "\r\n       ' </Licenca_Identificador>' " +
                            "\r\n , new.aux); " +
                            "\r\n end " +
                            "\r\n   if (deleting) then " +
                            "\r\n    begin " +
                            "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO, OLD_AUX) " +
                            "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                            "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                            "\r\n       ' <Licenca_Identificador>' || " +
                            "\r\n       '    <operacao>Delete</operacao>' || " +
                            "\r\n       '    <id>' || Old.id ||'</id>' || " +
                            "\r\n       '    <old_data>' || " +
                            "\r\n              substring(100+extract(day from old.data) from 2 for 2)||'/'|| " +
                            "\r\n              substring(100+extract(month from old.data) from 2 for 2)||'/'|| " +
                            "\r\n              extract(year from old.data) || " +
                            "\r\n           '</old_data>' || " +
                            "\r\n       '    <old_dump>' || old.dump || '</old_dump>' || " +
                            "\r\n       ' </Licenca_Identificador>' " +
                            "\r\n , old.aux); " +
                            "\r\n end " +
                            "\r\n end ", false, null) < -1)
                        {
                            retorno = false;
                        }
                        else
                        {
                            retorno = true;
                        }
                    }
                }
                // LICENCA comes after LICENCA_IDENTIFICADOR because its foreign key references
                // that table.
                if (retorno)
                {
                    if (this.ExecNonQuery("CREATE GENERATOR ID_LICENCA_GEN", false, null) >= -1)
                    {
                        // Once the generator is created, retorno drops to false. Only a complete
                        // table, key, foreign key and id trigger chain, followed by a successful
                        // history trigger, sets it back to true.
                        retorno = false;
                        // ON DELETE CASCADE means deleting an identifier removes its licences.
                        // LICENCA_ITEM uses the same rule towards LICENCA.
                        if (this.ExecNonQuery("CREATE TABLE LICENCA ( ID            INTEGER NOT NULL,  DATA          TIMESTAMP NOT NULL,  DUMP     VARCHAR(200) NOT NULL COLLATE WIN_PTBR,  AUX     BLOB SUB_TYPE 0 SEGMENT SIZE 128 NOT NULL,  OBSERVACAO     VARCHAR(500) COLLATE WIN_PTBR,  DT_ULT_ATUALIZACAO TIMESTAMP,  RESP_ULT_ATUALIZACAO VARCHAR(10) COLLATE WIN_PTBR,  ID_LICENCA_IDENTIFICADOR INTEGER NOT NULL )", false, null) >= -1 &&
                            this.ExecNonQuery("ALTER TABLE LICENCA ADD CONSTRAINT PK_LICENCA PRIMARY KEY (ID)", false, null) >= -1 &&
                            this.ExecNonQuery("ALTER TABLE LICENCA ADD CONSTRAINT FK_LICENCA_IDENTIFICADOR_LIC  FOREIGN KEY (ID_LICENCA_IDENTIFICADOR) REFERENCES LICENCA_IDENTIFICADOR (ID) ON DELETE CASCADE; ", false, null) >= -1 &&
                            this.ExecNonQuery("CREATE OR ALTER TRIGGER TG_SEQ_ID_LICENCA FOR LICENCA " +
                            "\r\n ACTIVE BEFORE INSERT POSITION 0 " +
                            "\r\n AS " +
                            "\r\n BEGIN " +
                            "\r\n   IF (NEW.ID IS NULL) THEN NEW.ID = NEXT VALUE FOR ID_LICENCA_GEN; " +
                            "\r\n END ", false, null) >= -1)
                        {


                            // Same pattern as the identifier trigger, with more columns.
                            // observacao and resp_ult_atualizacao go through coalesce, so a null
                            // shows as an empty element. The last-update date and the identifier
                            // reference are also written.
                            if (this.ExecNonQuery(" CREATE OR ALTER TRIGGER TG_LICENCA_HIST FOR LICENCA " +
                                "\r\n ACTIVE BEFORE INSERT OR UPDATE OR DELETE POSITION 2 " +
                                "\r\n AS " +
                                " BEGIN " +
                                "\r\n   if (updating) then " +
                                "\r\n    begin " +
                                "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO, OLD_AUX, NEW_AUX) " +
                                "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                                "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                                "\r\n       ' <Licenca>' || " +
                                "\r\n       '    <operacao>Update</operacao>' || " +
                                "\r\n       '    <new_id>' || New.id ||'</new_id>' || " +
                                "\r\n       '    <old_id>' || old.id ||'</old_id>' || " +
                                "\r\n       '    <new_data>' || " +
                                "\r\n              substring(100+extract(day from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from new.data) || " +
                                "\r\n           '</new_data>' || " +
                                "\r\n       '    <old_data>' || " +
                                "\r\n              substring(100+extract(day from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from old.data) || " +
                                "\r\n           '</old_data>' || " +
                                "\r\n       '    <new_dump>' || new.dump || '</new_dump>' || " +
                                "\r\n       '    <old_dump>' || old.dump || '</old_dump>' || " +
                                "\r\n       '    <new_observacao>' || coalesce(new.observacao, '') || '</new_observacao>' || " +
                                "\r\n       '    <old_observacao>' || coalesce(old.observacao, '') || '</old_observacao>' || " +
                                "\r\n       '    <new_dt_ult_atualizacao>' || " +
                                "\r\n              substring(100+extract(day from new.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from new.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from new.dt_ult_atualizacao) || " +
                                "\r\n           '</new_dt_ult_atualizacao>' || " +
                                "\r\n       '    <old_dt_ult_atualizacao>' || " +
                                "\r\n              substring(100+extract(day from old.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from old.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from old.dt_ult_atualizacao) || " +
                                "\r\n           '</old_dt_ult_atualizacao>' || " +
                                "\r\n       '    <new_resp_ult_atualizacao>' || coalesce(new.resp_ult_atualizacao, '') || '</new_resp_ult_atualizacao>' || " +
                                "\r\n       '    <old_resp_ult_atualizacao>' || coalesce(old.resp_ult_atualizacao, '') || '</old_resp_ult_atualizacao>' || " +
                                "\r\n       '    <new_id_licenca_identificador>' || New.id_licenca_identificador || '</new_id_licenca_identificador>' || " +
                                "\r\n       '    <old_id_licenca_identificador>' || old.id_licenca_identificador || '</old_id_licenca_identificador>' || " +
                                "\r\n       ' </Licenca>' " +
                                "\r\n , old.aux, new.aux); " +
                                "\r\n end " +
                                "\r\n   if (inserting) then " +
                                "\r\n    begin " +
                                "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO, NEW_AUX) " +
                                "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                                "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                                "\r\n       ' <Licenca>' || " +
                                "\r\n       '    <operacao>Insert</operacao>' || " +
                                "\r\n       '    <id>' || New.id ||'</id>' || " +
                                "\r\n       '    <new_data>' || " +
                                "\r\n              substring(100+extract(day from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from new.data) || " +
                                "\r\n           '</new_data>' || " +
                                "\r\n       '    <new_dump>' || new.dump || '</new_dump>' || " +
                                "\r\n       '    <new_observacao>' || coalesce(new.observacao, '') || '</new_observacao>' || " +
                                "\r\n       '    <new_dt_ult_atualizacao>' || " +
                                "\r\n              substring(100+extract(day from new.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from new.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from new.dt_ult_atualizacao) || " +
                                "\r\n           '</new_dt_ult_atualizacao>' || " +
                                "\r\n       '    <new_resp_ult_atualizacao>' || coalesce(new.resp_ult_atualizacao, '') || '</new_resp_ult_atualizacao>' || " +
                                "\r\n       '    <new_id_licenca_identificador>' || New.id_licenca_identificador || '</new_id_licenca_identificador>' || " +
                                "\r\n       ' </Licenca>' " +
                                "\r\n , new.aux); " +
                                "\r\n end " +
                                "\r\n   if (deleting) then " +
                                "\r\n    begin " +
                                "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO, OLD_AUX) " +
                                "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                                "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                                "\r\n       ' <Licenca>' || " +
                                "\r\n       '    <operacao>Delete</operacao>' || " +
                                "\r\n       '    <id>' || Old.id ||'</id>' || " +
                                "\r\n       '    <old_data>' || " +
                                "\r\n              substring(100+extract(day from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from old.data) || " +
                                "\r\n           '</old_data>' || " +
                                "\r\n       '    <old_dump>' || old.dump || '</old_dump>' || " +
                                "\r\n       '    <old_observacao>' || coalesce(old.observacao, '') || '</old_observacao>' || " +
                                "\r\n       '    <old_dt_ult_atualizacao>' || " +
                                "\r\n              substring(100+extract(day from old.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from old.dt_ult_atualizacao) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from old.dt_ult_atualizacao) || " +
                                "\r\n           '</old_dt_ult_atualizacao>' || " +
                                "\r\n       '    <old_resp_ult_atualizacao>' || coalesce(old.resp_ult_atualizacao, '') || '</old_resp_ult_atualizacao>' || " +
                                "\r\n       '    <old_id_licenca_identificador>' || old.id_licenca_identificador || '</old_id_licenca_identificador>' || " +
                                "\r\n       ' </Licenca>' " +
                                "\r\n , old.aux); " +
                                "\r\n end " +
                                "\r\n end ", false, null) < -1)
                            {
                                retorno = false;
                            }
                            else
                            {
                                retorno = true;
                            }
                        }
                    }
                }
                    // This block is not gated by retorno, so it runs even after a failed LICENCA
                    // step. If LICENCA is absent, the foreign key step fails and the final check
                    // reports it.
                    if (this.ExecNonQuery("CREATE GENERATOR ID_LICENCA_ITEM_GEN", false, null) >= -1)
                    {
                        // Same reset as in the LICENCA block: only the full chain plus the history
                        // trigger sets retorno back to true.
                        retorno = false;
                        // UNQ1_LICENCA_ITEM allows each comp_key only once per licence id.
                        if (this.ExecNonQuery("CREATE TABLE LICENCA_ITEM ( ID            INTEGER NOT NULL,  ID_LICENCA    INTEGER NOT NULL,  DATA          TIMESTAMP NOT NULL,  COMP_KEY     VARCHAR(500) NOT NULL COLLATE WIN_PTBR,  EQUIPAMENTO     VARCHAR(500) NOT NULL COLLATE WIN_PTBR,  OBSERVACAO     VARCHAR(500) COLLATE WIN_PTBR )", false, null) >= -1 &&
                            this.ExecNonQuery("ALTER TABLE LICENCA_ITEM ADD CONSTRAINT PK_LICENCA_ITEM PRIMARY KEY (ID)", false, null) >= -1 &&
                            this.ExecNonQuery("ALTER TABLE LICENCA_ITEM ADD CONSTRAINT UNQ1_LICENCA_ITEM UNIQUE (ID_LICENCA, COMP_KEY)", false, null) >= -1 &&
                            this.ExecNonQuery("ALTER TABLE LICENCA_ITEM ADD CONSTRAINT FK_LICENCA_ITEM_LICENCA  FOREIGN KEY (ID_LICENCA) REFERENCES LICENCA (ID) ON DELETE CASCADE; ", false, null) >= -1 &&
                            this.ExecNonQuery("CREATE OR ALTER TRIGGER TG_SEQ_ID_LICENCA_ITEM FOR LICENCA_ITEM " +
                                "\r\n ACTIVE BEFORE INSERT POSITION 0 " +
                                "\r\n AS " +
                                "\r\n BEGIN " +
                                "\r\n   IF (NEW.ID IS NULL) THEN NEW.ID = NEXT VALUE FOR ID_LICENCA_ITEM_GEN; " +
                                "\r\n END ", false, null) >= -1)
                        {


                            // Logs item changes without any blob, since LICENCA_ITEM has no aux
                            // column; the row carries only DATA and HISTORICO.
                            if (this.ExecNonQuery(" CREATE OR ALTER TRIGGER TG_LICENCA_ITEM_HIST FOR LICENCA_ITEM " +
                                "\r\n ACTIVE BEFORE INSERT OR UPDATE OR DELETE POSITION 2 " +
                                "\r\n AS " +
                                " BEGIN " +
                                "\r\n if (updating) then " +
                                "\r\n begin " +
                                "\r\n     INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO) " +
                                "\r\n     VALUES    ( CURRENT_TIMESTAMP, " +
                                "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                                "\r\n       ' <Licenca_Item>' || " +
                                "\r\n       '    <operacao>Update</operacao>' || " +
                                "\r\n       '    <new_id>' || New.id ||'</new_id>' || " +
                                "\r\n       '    <old_id>' || old.id ||'</old_id>' || " +
                                "\r\n       '    <new_id_licenca>' || New.id_licenca ||'</new_id_licenca>' || " +
                                "\r\n       '    <old_id_licenca>' || old.id_licenca ||'</old_id_licenca>' || " +
                                "\r\n       '    <new_data>' || " +
                                "\r\n              substring(100+extract(day from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from new.data) || " +
                                "\r\n           '</new_data>' || " +
                                "\r\n       '    <old_data>' || " +
                                "\r\n              substring(100+extract(day from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from old.data) || " +
                                "\r\n           '</old_data>' || " +
                                "\r\n       '    <new_comp_key>' || new.comp_key || '</new_comp_key>' || " +
                                "\r\n       '    <old_comp_key>' || old.comp_key || '</old_comp_key>' || " +
                                "\r\n       '    <new_equipamento>' || new.equipamento || '</new_equipamento>' || " +
                                "\r\n       '    <old_equipamento>' || old.equipamento || '</old_equipamento>' || " +
                                "\r\n       '    <new_observacao>' || coalesce(new.observacao, '') || '</new_observacao>' || " +
                                "\r\n       '    <old_observacao>' || coalesce(old.observacao, '') || '</old_observacao>' || " +
                                "\r\n       ' </Licenca_Item>' " +
                                "\r\n ); " +
                                "\r\n end " +
                                "\r\n   if (inserting) then " +
                                "\r\n    begin " +
                                "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO) " +
                                "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                                "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                                "\r\n       ' <Licenca_Item>' || " +
                                "\r\n       '    <operacao>Insert</operacao>' || " +
                                "\r\n       '    <id>' || New.id ||'</id>' || " +
                                "\r\n       '    <new_id_licenca>' || New.id_licenca ||'</new_id_licenca>' || " +
                                "\r\n       '    <new_data>' || " +
                                "\r\n              substring(100+extract(day from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from new.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from new.data) || " +
                                "\r\n           '</new_data>' || " +
                                "\r\n       '    <new_comp_key>' || new.comp_key || '</new_comp_key>' || " +
                                "\r\n       '    <new_equipamento>' || new.equipamento || '</new_equipamento>' || " +
                                "\r\n       '    <new_observacao>' || coalesce(new.observacao, '') || '</new_observacao>' || " +
                                "\r\n       ' </Licenca_Item>' " +
                                "\r\n ); " +
                                "\r\n end " +
                                "\r\n   if (deleting) then " +
                                "\r\n    begin " +
                                "\r\n       INSERT INTO LICENCA_HISTORICO (DATA, HISTORICO) " +
                                "\r\n       VALUES    ( CURRENT_TIMESTAMP, " +
                                "\r\n       '<?xml version=\"1.0\" encoding=\"UTF-8\"?>' || " +
                                "\r\n       ' <Licenca_Item>' || " +
                                "\r\n       '    <operacao>Delete</operacao>' || " +
                                "\r\n       '    <id>' || old.id ||'</id>' || " +
                                "\r\n       '    <old_id_licenca>' || old.id_licenca ||'</old_id_licenca>' || " +
                                "\r\n       '    <old_data>' || " +
                                "\r\n              substring(100+extract(day from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              substring(100+extract(month from old.data) from 2 for 2)||'/'|| " +
                                "\r\n              extract(year from old.data) || " +
                                "\r\n           '</old_data>' || " +
                                "\r\n       '    <old_comp_key>' || old.comp_key || '</old_comp_key>' || " +
                                "\r\n       '    <old_equipamento>' || old.equipamento || '</old_equipamento>' || " +
                                "\r\n       '    <old_observacao>' || coalesce(old.observacao, '') || '</old_observacao>' || " +
                                "\r\n       ' </Licenca_Item>' " +
                                "\r\n ); " +
                                "\r\n end " +
                                "\r\n end ", false, null) < -1)
                            {
                                retorno = false;
                            }
                            else
                            {
                                retorno = true;
                            }
                        }
                    }
                }
                // Discards every intermediate result. The method returns true only when the check
                // below finds all five tables complete. A DDL step that reported failure does not
                // matter if its object exists afterwards.
                retorno = false;
                // Identical to the check in Selecionar(string), so the repair is judged by the
                // same list of objects.
                if (CheckDataBaseObjects("CONTROLE", new List<string> { "ID", "LIMITE", "VERSAO", "TIPO" }, new List<string> { "TG_SEQ_ID_CONTROLE" }, "ID_CONTROLE_GEN", new List<string> { "PK_CONTROLE" }))
                {
                    if (CheckDataBaseObjects("LICENCA_HISTORICO", new List<string> { "ID", "DATA", "HISTORICO", "OLD_AUX", "NEW_AUX" }, new List<string> { "TG_SEQ_ID_LICENCA_HISTORICO" }, "ID_LICENCA_HISTORICO_GEN", new List<string> { "PK_LICENCA_HISTORICO" }))
                    {
                        if (CheckDataBaseObjects("LICENCA_IDENTIFICADOR", new List<string> { "ID", "DATA", "DUMP", "AUX" }, new List<string> { "TG_SEQ_ID_LICENCA_IDENTIFICADOR", "TG_LICENCA_IDENTIFICADOR_HIST" }, "ID_LICENCA_IDENTIFICADOR_GEN", new List<string> { "PK_LICENCA_IDENTIFICADOR" }))
                        {
                            if (CheckDataBaseObjects("LICENCA_ITEM", new List<string> { "ID", "ID_LICENCA", "DATA", "COMP_KEY", "EQUIPAMENTO", "OBSERVACAO" }, new List<string> { "TG_SEQ_ID_LICENCA_ITEM" }, "ID_LICENCA_ITEM_GEN", new List<string> { "PK_LICENCA_ITEM", "FK_LICENCA_ITEM_LICENCA", "UNQ1_LICENCA_ITEM" }))
                            {
                                if (CheckDataBaseObjects("LICENCA", new List<string> { "ID", "DATA", "DUMP", "AUX", "OBSERVACAO", "DT_ULT_ATUALIZACAO", "RESP_ULT_ATUALIZACAO", "ID_LICENCA_IDENTIFICADOR" }, new List<string> { "TG_SEQ_ID_LICENCA", "TG_LICENCA_HIST" }, "ID_LICENCA_GEN", new List<string> { "PK_LICENCA", "FK_LICENCA_IDENTIFICADOR_LIC" }))
                                {
                                    retorno = true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception from the DDL or the checks makes the method return false.
                retorno = false;
            }
            return retorno;

        }

        /// <summary>
        /// Copies only the first row of the view and ignores the rest. A null id becomes 0 and null
        /// text columns become "". An empty view leaves all properties untouched.
        /// </summary>
        private void FillObj(DataView dv)
        {
            // FIllObj
            if (dv.Count > 0)
            {
                ID = (int)(dv[0]["id"] == DBNull.Value ? 0 : Convert.ToInt32(dv[0]["id"]));
                // Versao is decrypted first because the keys for Limite and Tipo are built from
                // it. Moving these lines would decrypt them with whatever Versao held before.
                Versao = (dv[0]["versao"] == DBNull.Value) ? "" : NorbeNex.General.DecryptImg((dv[0]["versao"].ToString()), "CtlVersao");
                Limite = (dv[0]["limite"] == DBNull.Value) ? "" : NorbeNex.General.DecryptImg((dv[0]["limite"].ToString()), "CtlLim" + Versao);
                Tipo = (dv[0]["tipo"] == DBNull.Value) ? "" : NorbeNex.General.DecryptImg((dv[0]["tipo"].ToString()), "CtlTip" + Versao);
            }
        }

        public int CheckVersion(string strVersaoLida, string strFile)
        {
            int ret = -1;
            // FileVersionInfo.GetVersionInfo throws FileNotFoundException when strFile does not
            // exist.
            FileVersionInfo oFV = FileVersionInfo.GetVersionInfo(strFile);
            if (oFV.FileMajorPart > Convert.ToInt16(strVersaoLida.Split('.')[0])){
                ret = 1;
            }
            else if (Convert.ToInt16(strVersaoLida.Split('.')[0]) == oFV.FileMajorPart)
            {
                if (oFV.FileMinorPart > Convert.ToInt16(strVersaoLida.Split('.')[1]))
                {
                    ret = 1;
                }
                else if (Convert.ToInt16(strVersaoLida.Split('.')[1]) == oFV.FileMinorPart)
                {
                    if (oFV.FileBuildPart > Convert.ToInt16(strVersaoLida.Split('.')[2]))
                    {
                        ret = 1;
                    }
                    else if (Convert.ToInt16(strVersaoLida.Split('.')[2]) == oFV.FileBuildPart)
                    {
                        if (oFV.FilePrivatePart > Convert.ToInt16(strVersaoLida.Split('.')[3]))
                        {
                            ret = 1;
                        }
                        else
                        {
                            if (oFV.FilePrivatePart == Convert.ToInt16(strVersaoLida.Split('.')[3]))
                            {
                                ret = 0;
                            }
                            else
                            {
                                ret = -1;
                            }
                        }
                    }
                    else
                    {
                        ret = -1;
                    }
                }
                else
                {
                    ret = -1;
                }
            }
            else
            {
                ret = -1;
            }
            if (ret == 1)
            {
                if (strVersaoLida.Trim() != oFV.FileMajorPart.ToString() + "." + oFV.FileMinorPart.ToString() + "." + oFV.FileBuildPart.ToString() + "." + oFV.FilePrivatePart.ToString())
                {
                    DeletarTodos();
                    InsereNovaVersao(oFV.FileMajorPart.ToString() + "." + oFV.FileMinorPart.ToString() + "." + oFV.FileBuildPart.ToString() + "." + oFV.FilePrivatePart.ToString());
                }
            }
            return ret;
        }

        /// <summary>
        /// The data counts as valid only when Limite parses as a date and all three fields are
        /// non-empty. DataLimite is read just to trigger its exception; a null Limite also throws
        /// and gives false.
        /// </summary>
        public bool CheckDados()
        {
            try
            {
                DateTime temp = DataLimite;
                return (Limite != "")
                    && (Tipo != "")
                    && (Versao != "");
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Clears the list first, so a reused list never carries stale parameters. The order is
		/// always id, limite, versao, tipo.
		/// </summary>
		private void PrepareParams(ref List<FbParameter> fbParam)
		{
			fbParam.Clear();
			fbParam.Add(new FbParameter("@id", FbDbType.Integer));
			// ID 0 means no id yet. Passing null lets the insert trigger draw the id from the
			// generator instead of storing 0.
			if (this.ID == 0)
				fbParam[fbParam.Count - 1].Value = null;
			else
				fbParam[fbParam.Count - 1].Value = (int)this.ID;

            fbParam.Add(new FbParameter("@limite", FbDbType.VarChar));
            // Limite and Tipo are encrypted with keys that include the current Versao, and Versao
            // with a fixed key. FillObj derives the same keys after decrypting Versao, so Versao
            // must match the value being written when these three are saved.
            fbParam[fbParam.Count - 1].Value = NorbeNex.General.EncryptImg(Limite, "CtlLim" + Versao);

            fbParam.Add(new FbParameter("@versao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = NorbeNex.General.EncryptImg(Versao, "CtlVersao");

            fbParam.Add(new FbParameter("@tipo", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = NorbeNex.General.EncryptImg(Tipo, "CtlTip" + Versao);
		}

	}

}
