/*
 * Maps one row of the Firebird paciente table onto a Paciente object, and keeps a reduced copy of
 * each patient (id and name) in a second database reached through a connection built from the same
 * settings. The read methods query the main database, load the first returned row into the private
 * fields through RefreshData, and add derived first-name and last-name columns to the returned
 * view. Alterar, Inserir and Deletar turn the fields into Firebird parameters through
 * PrepareParams, where most values equal to their default (0, "" or 1753-01-01) become nulls, and
 * then repeat the name change or deletion on the second connection. Before reading or inserting,
 * UpdateData checks that the relacionamento column exists, adds it if needed and caches the
 * outcome per instance in bUpdated. Duplicate handles and names are refused before writes by the
 * GetHandle and CheckNome count queries, which leave out the patient's own id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Drawing;
using System.IO;

namespace DataBase
{
    /// <summary>
    /// The inherited DataBase members (strConnection, GetDataView, ExecNonQuery, SetValueDefault,
    /// conecta) carry all database access; this class only builds SQL and parameters and moves
    /// column values in and out of its own fields.
    /// </summary>
    public class Paciente : DataBase
    {
        /// <summary>
        /// Holds the declared length of the OBSERVACOES column as read by SetObsSize. It stays 0
        /// until Selecionar(int) has run and the catalog query has returned a row.
        /// </summary>
        public int ObsSize;
        #region VARIÁVEIS PRIVADAS DE ACESSO ÀS COLUNAS DA TABELA
        /// <summary>
        /// A value of 0 or less means the patient is not stored yet: Inserir then draws a new id
        /// from the generator, and GetHandle and CheckNome stop excluding a row by id.
        /// </summary>
        private int _id_paciente;
        private string _nome;
        private int _id_tabela;
        private DateTime _nascimento;
        /// <summary>
        /// These four flags start as "S" or "N" for a new patient. PrepareParams compares them with
        /// "" rather than with these starting values, so "S" and "N" are written as they are and
        /// only an empty string is sent as null.
        /// </summary>
        private string _masculino = "S";
        private string _tem_filhos = "N";
        private string _titular = "S";
        private string _estcivil;
        private string _ativo = "S";
        private string _rg;
        private string _cpf;
        private string _responsavel;
        private DateTime _data_de_retorno;
        private string _endereco;
        private string _bairro;
        private string _cidade;
        private string _estado;
        private string _cep;
        private string _telefone1;
        private string _profissao;
        private string _empresa;
        private string _endereco_comercial;
        private string _bairro_comercial;
        private string _cidade_comercial;
        private string _estado_comercial;
        private string _cep_comercial;
        private string _telefone2;
        private string _indicacao;
        private string _observacoes;
        /// <summary>
        /// A per-patient code kept apart from the numeric id. GetHandle treats it as unique, and
        /// Inserir fills it with the id as text when it is left empty.
        /// </summary>
        private string _handle;
        private Image _foto;
        private int _id_dentista;
        private int _hd_archive;
        private DateTime _inicio_tratamento;
        private string _email;
        private string _carteira_convenio;
        private string _endereco_resp;
        private string _bairro_resp;
        private string _cidade_resp;
        private string _estado_resp;
        private string _cep_resp;
        private string _rg_resp;
        private string _cpf_resp;
        private string _pai;
        private string _mae;
        private string _relacionamento;
        #endregion

        #region MÉTODOS CONSTRUTORES DA CLASSE
        /// <summary>
        /// Builds the main connection string from strConnection. Worked example: strConnection[0] =
        /// "C:\Dados" contains a backslash, so the string is "C:\Dados\DM.fdb; " followed by
        /// strConnection[2]. Without a backslash the fixed "DataBase = dbImagedDM; " entry is used
        /// instead of the folder path.
        /// </summary>
        public Paciente()
            : base (((strConnection[0].IndexOf("\\") < 0) ? "DataBase = dbImagedDM; " : string.Concat(strConnection[0], "\\DM.fdb; "))
                + strConnection[2])
        {
        }
        /// <summary>
        /// This constructor has no initializer, so it runs DataBase's parameterless constructor
        /// rather than Paciente(). The connection string built above is therefore not passed to the
        /// base here.
        /// </summary>
        public Paciente(string nome)
        {
            this.Nome = nome;
        }
        /// <summary>
        /// Chains to Paciente(string), so the name is set first and the id second; the base setup
        /// matches that constructor.
        /// </summary>
        public Paciente(int id_paciente, string nome)
            : this(nome)
        {
            this.ID_Paciente = id_paciente;
        }
        #endregion

        #region RETORNO DAS VARIÁVEIS PRIVADAS - CAMPOS DA TABELA
        public int ID_Paciente
        {
            get { return _id_paciente; }
            set { _id_paciente = value; }
        }
        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }
        public int ID_Tabela
        {
            get { return _id_tabela; }
            set { _id_tabela = value; }
        }
        public string Masculino
        {
            get { return _masculino; }
            set { _masculino = value; }
        }
        public string Ativo
        {
            get { return _ativo; }
            set { _ativo = value; }
        }
        /// <summary>
        /// The getter converts the unset DateTime value 0001-01-01 to 1753-01-01. PrepareParams
        /// turns that date into a null parameter, so a birth date that was never set is stored as
        /// null.
        /// </summary>
        public DateTime Nascimento
        {
            get 
            {
                // Worked example: a new Paciente has _nascimento = 0001-01-01, the getter returns
                // 1753-01-01, and SetValueParam compares that with its 1753-01-01 default and
                // sends null.
                if (_nascimento == new DateTime(1, 1,1))
                    return new DateTime(1753, 1,1);
                return _nascimento; 
            }
            set { _nascimento = value; }
        }
        public string Tem_Filhos
        {
            get { return _tem_filhos; }
            set { _tem_filhos = value; }
        }
        public string Titular
        {
            get { return _titular; }
            set { _titular = value; }
        }
        public string Estcivil
        {
            get { return _estcivil; }
            set { _estcivil = value; }
        }
        public string RG
        {
            get { return _rg; }
            set { _rg = value; }
        }
        public string CPF
        {
            get { return _cpf; }
            set { _cpf = value; }
        }
        public string Responsavel
        {
            get { return _responsavel; }
            set { _responsavel = value; }
        }
        public DateTime Data_de_Retorno
        {
            get { return _data_de_retorno; }
            set { _data_de_retorno = value; }
        }
        public string Endereco
        {
            get { return _endereco; }
            set { _endereco = value; }
        }
        public string Bairro
        {
            get { return _bairro; }
            set { _bairro = value; }
        }
        public string Cidade
        {
            get { return _cidade; }
            set { _cidade = value; }
        }
        public string Estado
        {
            get { return _estado; }
            set { _estado = value; }
        }
        public string Cep
        {
            get { return _cep; }
            set { _cep = value; }
        }
        public string Telefone1
        {
            get { return _telefone1; }
            set { _telefone1 = value; }
        }
        public string Profissao
        {
            get { return _profissao; }
            set { _profissao = value; }
        }
        public string Empresa
        {
            get { return _empresa; }
            set { _empresa = value; }
        }
        public string Endereco_Comercial
        {
            get { return _endereco_comercial; }
            set { _endereco_comercial = value; }
        }
        public string Bairro_Comercial
        {
            get { return _bairro_comercial; }
            set { _bairro_comercial = value; }
        }
        public string Cidade_Comercial
        {
            get { return _cidade_comercial; }
            set { _cidade_comercial = value; }
        }
        public string Estado_Comercial
        {
            get { return _estado_comercial; }
            set { _estado_comercial = value; }
        }
        public string Cep_Comercial
        {
            get { return _cep_comercial; }
            set { _cep_comercial = value; }
        }
        public string Telefone2
        {
            get { return _telefone2; }
            set { _telefone2 = value; }
        }
        public string Indicacao
        {
            get { return _indicacao; }
            set { _indicacao = value; }
        }
        public string Observacoes
        {
            get { return _observacoes; }
            set { _observacoes = value; }
        }
        public string Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }
        public Image Foto
        {
            get { return _foto; }
            set { _foto = value; }
        }
        public int ID_Dentista
        {
            get { return _id_dentista; }
            set { _id_dentista = value; }
        }
        public int HD_Archive
        {
            get { return _hd_archive; }
            set { _hd_archive = value; }
        }
        public DateTime Inicio_Tratamento
        {
            get { return _inicio_tratamento; }
            set { _inicio_tratamento = value; }
        }
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }
        public string Carteira_Convenio
        {
            get { return _carteira_convenio; }
            set { _carteira_convenio = value; }
        }
        public string Endereco_Resp
        {
            get { return _endereco_resp; }
            set { _endereco_resp = value; }
        }
        public string Bairro_Resp
        {
            get { return _bairro_resp; }
            set { _bairro_resp = value; }
        }
        public string Cidade_Resp
        {
            get { return _cidade_resp; }
            set { _cidade_resp = value; }
        }
        public string Estado_Resp
        {
            get { return _estado_resp; }
            set { _estado_resp = value; }
        }
        public string Cep_Resp
        {
            get { return _cep_resp; }
            set { _cep_resp = value; }
        }
        public string RG_Resp
        {
            get { return _rg_resp; }
            set { _rg_resp = value; }
        }
        public string CPF_Resp
        {
            get { return _cpf_resp; }
            set { _cpf_resp = value; }
        }
        public string Pai
        {
            get { return _pai; }
            set { _pai = value; }
        }
        public string Mae
        {
            get { return _mae; }
            set { _mae = value; }
        }
        public string Relacionamento
        {
            get { return _relacionamento; }
            set { _relacionamento = value; }
        }
        #endregion

        #region ALTERAÇÃO DE DADOS
        /// <summary>
        /// Altera os dados de uma determinada Paciente, identificada pelo seu codigo
        /// </summary>
        /// <returns>
        /// O número de registros alterados
        /// </returns>
        public int Alterar()
        {
            // Both duplicate checks read the current Handle, Nome and ID_Paciente. The object must
            // therefore hold the edited values and its own id before the call, otherwise the
            // patient's own row would count as a duplicate.
            if (GetHandle())
                throw new Exception(MultiLang.ml.ml_string(39, "Código do paciente já existente.") + " #" + Handle); 
            if (CheckNome())
                throw new Exception(MultiLang.ml.ml_string(33, "Nome do paciente já existente.") + " #" + Handle); 
            // Every column, including the id, goes through PrepareParams. A field left at its
            // default is therefore written as null, not kept at its stored value.
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);
            // id_paciente appears in the SET list as well as in the WHERE clause. With a matching
            // @id_paciente parameter the row keeps its id. The WHERE clause concatenates the int
            // property directly, so it is always a plain number.
            string sqlAlterar = @"Update paciente set " +
                @"ativo = @ativo, " +
                @"bairro = @bairro, " +
                @"bairro_comercial = @bairro_comercial, " +
                @"bairro_resp = @bairro_resp, " +
                @"carteira_convenio = @carteira_convenio,  " +
                @"cep = @cep, " +
                @"cep_comercial = @cep_comercial, " +
                @"cep_resp = @cep_resp, " +
                @"cidade = @cidade, " +
                @"cidade_comercial = @cidade_comercial, " +
                @"cidade_resp = @cidade_resp, " +
                @"cpf = @cpf, " +
                @"cpf_resp = @cpf_resp, " +
                @"data_de_retorno = @data_de_retorno, " +
                @"email = @email, " +
                @"empresa = @empresa, " +
                @"endereco = @endereco, " +
                @"endereco_comercial = @endereco_comercial,  " +
                @"endereco_resp = @endereco_resp, " +
                @"estado = @estado, " +
                @"estado_comercial = @estado_comercial, " +
                @"estado_resp = @estado_resp, " +
                @"estcivil = @estcivil, " +
                @"foto = @foto, " +
                @"handle = @handle,  " +
                @"hd_archive = @hd_archive, " +
                @"id_dentista = @id_dentista, " +
                @"id_paciente = @id_paciente, " +
                @"id_tabela = @id_tabela, " +
                @"indicacao = @indicacao, " +
                @"inicio_tratamento = @inicio_tratamento,  " +
                @"mae = @mae, " +
                @"masculino = @masculino, " +
                @"nascimento = @nascimento, " +
                @"nome = @nome, " +
                @"observacoes = @observacoes, " +
                @"pai = @pai, " +
                @"profissao = @profissao, " +
                @"responsavel = @responsavel,  " +
                @"rg = @rg, " +
                @"rg_resp = @rg_resp, " +
                @"telefone1 = @telefone1, " +
                @"telefone2 = @telefone2, " +
                @"tem_filhos = @tem_filhos, " +
                @"titular = @titular, " +
                @"relacionamento = @relacionamento " +
                @" where id_paciente = " + ID_Paciente;

            // retorno is taken from the main database alone. The mirror update below cannot change
            // it.
            int retorno = ExecNonQuery(sqlAlterar, false, fbParam);
            try
            {
                // The mirror copy is touched only when the main update changed at least one row,
                // so an id with no patient leaves the second database alone.
                if (retorno > 0)
                {
                    DataBase dbImg = new DataBase();
                    // Worked example: strConnection[0] = "C:\Dados" gives "C:\Dados\Imagem.fdb; "
                    // plus strConnection[2]. Without a backslash, strConnection[0] is used as it
                    // stands, followed by "; ".
                    dbImg.conecta(strConnection[0] + ((strConnection[0].IndexOf("\\") < 0) ? "; " : "\\Imagem.fdb; ") + strConnection[2]);
                    List<FbParameter> fbParamImg = new List<FbParameter>();
                    fbParamImg.Add(new FbParameter("@nome", FbDbType.VarChar));
                    // A null name is sent as "" so the mirror row never receives a null parameter
                    // from this update.
                    fbParamImg[fbParamImg.Count - 1].Value = Nome ?? "";
                    dbImg.ExecNonQuery("Update paciente set nome = @nome where id_paciente = " + ID_Paciente, false, fbParamImg);
                }
            }
            catch
            {
            }

            // Any exception from the mirror update is swallowed by the empty catch, so callers see
            // success as soon as the main table changed, even if the two databases now disagree on
            // the name.
            return retorno;
        }
        #endregion

        #region EXCLUSÃO DE DADOS
        /// <summary>
        /// Exclui os dados de uma Paciente, identificado por seu codigo
        /// </summary>
        /// <returns>
        /// O número de registros excluídos
        /// </returns>
        public int Deletar()
        {
            // Image rows are removed before the patient row, one at a time through the same
            // ImagemBD object. Each pass sets ID_Imagem and ID_Paciente before calling Deletar.
            ImagemBD qb = new ImagemBD();
            // The 0 passed as the second argument of Selecionar is handed to ImagemBD unchanged;
            // its meaning is defined there.
            DataView dv = qb.Selecionar(this.ID_Paciente, 0);
            foreach (DataRowView dr in dv)
            {
                qb.ID_Imagem = (int)dr["id_imagem"];
                qb.ID_Paciente = (int)dr["id_paciente"];
                qb.Deletar();
            }
            List<FbParameter> fbParam = new List<FbParameter>();
            // The full parameter list is built even though the DELETE only refers to @ID_Paciente.
            // An id of 0 becomes a null parameter, and no row matches it.
            PrepareParams(ref fbParam);
            string sqlDeletar ="Delete from paciente "
            +" where ID_Paciente=@ID_Paciente";
            // The image deletions above are not undone if this statement affects no rows.
            int retorno = ExecNonQuery(sqlDeletar, false, fbParam);
            try
            {
                // The mirror row is deleted only after the main row is gone. As in Alterar, a
                // failure here is ignored by the empty catch.
                if (retorno > 0)
                {
                    DataBase dbImg = new DataBase();
                    dbImg.conecta(strConnection[0] + ((strConnection[0].IndexOf("\\") < 0) ? "; " : "\\Imagem.fdb; ") + strConnection[2]);
                    dbImg.ExecNonQuery("Delete from paciente where id_paciente = " + ID_Paciente, false, null);
                }
            }
            catch
            {
            }

            return retorno;
        }
        #endregion

        #region INSERÇÃO DE DADOS
        /// <summary>
        /// Insere os dados de uma Paciente
        /// </summary>
        /// <returns>
        /// O número de registros inseridos, ou -1 se a base não pôde ser atualizada
        /// </returns>
        public int Inserir()
        {
            // Runs the schema check first so the INSERT below can name the relacionamento column.
            // A false result is reported as -1 before any duplicate check or write.
            if (!UpdateData(null))
                return -1;

            // Suffix for the error messages below. A null Handle also passes this test, so its
            // message ends in " #" with nothing after it.
            string sMsgHandle = "";            
            if (Handle != "")
                sMsgHandle = " #" + Handle;
            // Empty or null handles and names skip the duplicate checks. An empty handle is filled
            // in after the insert instead.
            if (Handle != null && Handle != "" && GetHandle())
                throw new Exception(MultiLang.ml.ml_string(32, "Código do paciente já existente.") + sMsgHandle);
            if (Nome != null && Nome != "" && CheckNome())
                throw new Exception(MultiLang.ml.ml_string(33, "Nome do paciente já existente.") + sMsgHandle); 
            // The first PrepareParams call runs before a new id exists. With ID_Paciente 0 it
            // gives a null id parameter, which is why the list is rebuilt inside the branch below.
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            // retorno keeps -1 only if ExecNonQuery is never reached; past this point it holds the
            // INSERT's own result.
            string sqlInserir = "";
            int retorno = -1;
            // A positive id is inserted explicitly. Otherwise a new id is first taken from the
            // generator and then inserted explicitly as well.
            if (ID_Paciente <= 0)
            {
                // gen_id with step 1 advances the generator and reserves a new id before the
                // insert, so no other connection can be given the same id.
                using (DataView dv = GetDataView("select gen_id(id_paciente_gen, 1) from rdb$database", false, null))
                {
                    // If the generator query returns no row, ID_Paciente stays at its old value of
                    // 0 or less.
                    if (dv.Count > 0)
                        ID_Paciente = Convert.ToInt32(dv[0]["gen_id"]);
                }
                // PrepareParams clears the list before refilling it. Calling it again is therefore
                // safe, and this call carries the generated id in @id_Paciente.
                PrepareParams(ref fbParam);
            }
            // The column list and the values list must keep the same order. Adding a field means
            // adding it to both, to the UPDATE in Alterar and to PrepareParams.
            sqlInserir = "Insert into paciente (id_paciente, " +
               @"ativo, " +
               @"bairro, " +
               @"bairro_comercial, " +
               @"bairro_resp, " +
               @"carteira_convenio, " +
               @"cep,  " +
               @"cep_comercial, " +
               @"cep_resp, " +
               @"cidade, " +
               @"cidade_comercial, " +
               @"cidade_resp, " +
               @"cpf,  " +
               @"cpf_resp, " +
               @"data_de_retorno, " +
               @"email, " +
               @"empresa, " +
               @"endereco, " +
               @"endereco_comercial,  " +
               @"endereco_resp, " +
               @"estado, " +
               @"estado_comercial, " +
               @"estado_resp, " +
               @"estcivil, " +
               @"foto,  " +
               @"handle, " +
               @"hd_archive, " +
               @"id_dentista, " +
               @"id_tabela, " +
               @"indicacao,  " +
               @"inicio_tratamento, " +
               @"mae, " +
               @"masculino, " +
               @"nascimento, " +
               @"nome, " +
               @"observacoes, " +
               @"pai,  " +
               @"profissao, " +
               @"responsavel, " +
               @"rg, " +
               @"rg_resp, " +
               @"telefone1, " +
               @"telefone2, " +
               @"tem_filhos, " +
               @"titular, " +
               @"relacionamento) " +
               @" values (@id_paciente, " +
                @"@ativo, " +
                @"@bairro, " +
                @"@bairro_comercial, " +
                @"@bairro_resp, " +
                @"@carteira_convenio,  " +
                @"@cep, " +
                @"@cep_comercial, " +
                @"@cep_resp, " +
                @"@cidade, " +
                @"@cidade_comercial, " +
                @"@cidade_resp,  " +
                @"@cpf, " +
                @"@cpf_resp, " +
                @"@data_de_retorno, " +
                @"@email, " +
                @"@empresa, " +
                @"@endereco, " +
                @"@endereco_comercial,  " +
                @"@endereco_resp, " +
                @"@estado, " +
                @"@estado_comercial, " +
                @"@estado_resp, " +
                @"@estcivil,  " +
                @"@foto, " +
                @"@handle, " +
                @"@hd_archive, " +
                @"@id_dentista, " +
                @"@id_tabela,  " +
                @"@indicacao, " +
                @"@inicio_tratamento, " +
                @"@mae, " +
                @"@masculino, " +
                @"@nascimento, " +
                @"@nome,  " +
                @"@observacoes, " +
                @"@pai, " +
                @"@profissao, " +
                @"@responsavel, " +
                @"@rg, " +
                @"@rg_resp, " +
                @"@telefone1,  " +
                @"@telefone2, " +
                @"@tem_filhos, " +
                @"@titular, " +
                @"@relacionamento)";

            // The insert runs even when ID_Paciente came from the caller, so a caller-supplied id
            // that already exists in the table is passed to the database as it stands.
            retorno = ExecNonQuery(sqlInserir, false, fbParam);
            // A patient saved without a handle gets its own id as handle. Example: a new patient
            // given id 57 gets Handle "57", provided no other row already uses "57".
            if ((Handle == null  || Handle == ""))
            {
                // GetHandle now runs with a non-zero id, so it excludes this patient's own row and
                // finds only true conflicts.
                Handle = ID_Paciente.ToString();
                // Alterar writes the new handle back, repeats the name check and updates the
                // mirror copy. If another patient already uses the id text as handle, the field is
                // reset to "" and the stored handle stays null.
                if (!GetHandle())
                    Alterar();
                else
                    Handle = "";
            }

            // Returns the INSERT's result only. The value returned by the Alterar call above is
            // ignored.
            return retorno;
        }
        #endregion

        #region SINCRONIZAÇÃO DE DADOS
        /// <summary>
        /// Sincroniza os dados de uma Paciente
        /// </summary>
        public void SincPaciente()
        {
            // Only this instance's bUpdated is checked here. The schema check repeats in every new
            // Paciente.
            if (!bUpdated)
            {
                // Reads the whole table only to inspect its column list. UpdateData is given the
                // view so it does not run the same query again.
                DataView dv = GetDataView("select * from paciente", false, null);
                if (dv.Table.Columns.IndexOf("relacionamento") < 0)
                    UpdateData(dv);
            }
            // A separate Paciente instance runs Selecionar, so the schema check and the loading of
            // the first row land on that temporary object and this object's fields are left
            // unchanged.
            using (DataView dv = (new Paciente()).Selecionar())
            {
                if (dv.Count > 0)
                {
                    // One mirror connection serves the whole loop. It is opened only when the main
                    // table has at least one patient.
                    DataBase dbImg = new DataBase();
                    dbImg.conecta(strConnection[0] + ((strConnection[0].IndexOf("\\") < 0) ? "; " : "\\Imagem.fdb; ") + strConnection[2]);

                    DataView dvImg = new DataView();
                    foreach (DataRowView dr in dv)
                    {
                        // One lookup per patient: n patients cost n queries against the mirror
                        // database plus one insert for each missing row.
                        dvImg = dbImg.GetDataView("Select * from paciente where id_paciente = " + dr["id_paciente"].ToString(), false, null);
                        // Only missing mirror rows are added. Names in rows that already exist in
                        // the mirror are not refreshed here.
                        if (dvImg.Count == 0)
                        {
                            List<FbParameter> fbParam = new List<FbParameter>();

                            fbParam.Add(new FbParameter("@ID_Paciente", FbDbType.Integer));
                            // The id and name are copied straight from the main row; a null name
                            // in the main table stays null in the mirror.
                            fbParam[fbParam.Count - 1].Value = dr["id_paciente"];
                            fbParam.Add(new FbParameter("@nome", FbDbType.VarChar));
                            fbParam[fbParam.Count - 1].Value = dr["nome"];

                            dbImg.ExecNonQuery("Insert into paciente ( id_paciente, nome ) values ( @ID_Paciente, @nome )", false, fbParam);
                        }
                    }
                    dvImg.Dispose();
                    // The string "DISPOSE" is passed to conecta once every row has been handled.
                    dbImg.conecta("DISPOSE");
                }
            }
        }
        #endregion

        #region LEITURA DE DADOS
        /// <summary>
        /// Informa todos os pacientes
        /// </summary>
        /// <returns>
        /// Um DataView com as informacoes dos pacientes
        /// </returns>
        public DataView Selecionar()
        {
            // Every patient is returned sorted by name, and RefreshData loads the first row of
            // that order into this object.
            string sql = "select *  from paciente  order by nome";

            DataView dv = GetDataView(sql, false, null);
            // The first query may come from a table without the relacionamento column. After
            // UpdateData adds the column, the query runs again so the view and RefreshData can see
            // it.
            if (!bUpdated)
            {
                if (!UpdateData(dv))
                    throw new Exception(MultiLang.ml.ml_string(34, "Erro ao atualizar a base de dados."));
                dv = GetDataView(sql, false, null);
            }
            // RefreshData runs before the name columns are added here; Selecionar(int) calls them
            // in the reverse order. Neither reads the other's columns, so the results are the
            // same.
            RefreshData(dv);
            LastFirstNameColumnsAdd(dv);
            return dv;
        }
        /// <summary>
        /// The parameter shadows the ID_Paciente property. The query uses the argument, and the
        /// property is overwritten only when a row is found.
        /// </summary>
        public DataView SelecionarSimples(int ID_Paciente)
        {
            string sql = "select ID_Paciente, nome  from paciente  where ID_Paciente = " + ID_Paciente;

            // UpdateData is called with null, so on an instance that has not checked the schema
            // yet it reads the whole table before this narrow query runs. When bUpdated is already
            // true it returns true at once.
            if (!UpdateData(null))
                throw new Exception(MultiLang.ml.ml_string(34, "Erro ao atualizar a base de dados."));

            DataView dv = GetDataView(sql, false, null);
            if (dv.Count > 0)
            {
                // Only id and name are loaded. Every other field keeps whatever value this object
                // already held.
                this.ID_Paciente = (int)SetValueDefault(dv[0]["id_paciente"], 0);
                this.Nome = (string)SetValueDefault(dv[0]["nome"], "");
            }
            // The view has no responsavel column, so only LastName and FirstName are added.
            LastFirstNameColumnsAdd(dv);
            return dv;
        }
        /// <summary>
        /// Informa todos os dados da Paciente
        /// </summary>
        /// <returns>
        /// Um DataView com os dados da consulta
        /// </returns>
        public DataView Selecionar(int iID_Paciente)
        {
            // The id is concatenated as an int. An id with no row gives an empty view and leaves
            // every field unchanged.
            string sql = "select *  from paciente  where ID_Paciente = " + iID_Paciente;

            DataView dv = GetDataView(sql, false, null);
            if (!bUpdated)
            {
                if (!UpdateData(dv))
                    throw new Exception(MultiLang.ml.ml_string(34, "Erro ao atualizar a base de dados."));
                dv = GetDataView(sql, false, null);
            }
            LastFirstNameColumnsAdd(dv);
            RefreshData(dv);
            // Also refreshes ObsSize, so the caller can limit the observacoes text to the column's
            // declared length.
            SetObsSize();
            return dv;
        }
        /// <summary>
        /// Adds computed columns to the view's underlying DataTable. Adding a column name that
        /// already exists throws, so each table can pass through here only once.
        /// </summary>
        private void LastFirstNameColumnsAdd(DataView dvDados)
        {
            dvDados.Table.Columns.Add(new DataColumn("LastName", Type.GetType("System.String")));
            dvDados.Table.Columns.Add(new DataColumn("FirstName", Type.GetType("System.String")));
            // The responsible-person columns are added only when the query selected responsavel,
            // as the select * queries do and SelecionarSimples does not.
            if (dvDados.Table.Columns.Contains("responsavel"))
            {
                dvDados.Table.Columns.Add(new DataColumn("LastNameResp", Type.GetType("System.String")));
                dvDados.Table.Columns.Add(new DataColumn("FirstNameResp", Type.GetType("System.String")));
            }

            foreach (DataRowView dr in dvDados)
            {
                // A DBNull name becomes "" through ToString, so both columns are empty for that
                // row. Worked example: "A B C" gives LastName "C" and FirstName "A B".
                dr["LastName"] = FirstLastName(dr["nome"].ToString(), true);
                dr["FirstName"] = FirstLastName(dr["nome"].ToString(), false);
                if (dvDados.Table.Columns.Contains("responsavel"))
                {
                    dr["LastNameResp"] = FirstLastName(dr["responsavel"].ToString(), true);
                    dr["FirstNameResp"] = FirstLastName(dr["responsavel"].ToString(), false);
                }
            }
        }
        /// <summary>
        /// Only the first row of the view is loaded. A view with several patients leaves this
        /// object describing the first one in the query's order.
        /// </summary>
        private void RefreshData(DataView dvDados)
        {
            if (dvDados.Count > 0)
            {
                this.ID_Paciente = (int)SetValueDefault(dvDados[0]["id_paciente"], 0);
                // Every string column is cast straight from SetValueDefault's result, so the value
                // returned for each column must be a string or null.
                this.Handle = (string)SetValueDefault(dvDados[0]["handle"], "");
                this.Nome = (string)SetValueDefault(dvDados[0]["nome"], "");
                this.RG = (string)SetValueDefault(dvDados[0]["rg"], "");
                this.CPF = (string)SetValueDefault(dvDados[0]["cpf"], "");
                // email is turned into text with ToString before the default check, so a DBNull
                // email arrives as "" rather than as DBNull.
                this.Email = (string)SetValueDefault(dvDados[0]["email"].ToString(), "");
                this.Nascimento = (DateTime)SetValueDefault(dvDados[0]["Nascimento"], new DateTime(1753, 1, 1));
                // The birth date is written back through the Nascimento getter, so a stored
                // 0001-01-01 appears in the row as 1753-01-01, the same value the object holds.
                dvDados[0]["Nascimento"] = Nascimento;
                this.Estcivil = (string)SetValueDefault(dvDados[0]["estcivil"], "");
                this.Titular = (string)SetValueDefault(dvDados[0]["titular"], "");
                this.Tem_Filhos = (string)SetValueDefault(dvDados[0]["tem_filhos"], "");
                this.Ativo = (string)SetValueDefault(dvDados[0]["ativo"], "");
                this.Masculino = (string)SetValueDefault(dvDados[0]["masculino"], "");
                this.ID_Dentista = (int)SetValueDefault(dvDados[0]["id_dentista"], 0);
                this.Indicacao = (string)SetValueDefault(dvDados[0]["indicacao"], "");
                this.ID_Tabela = (int)SetValueDefault(dvDados[0]["id_tabela"], 0);
                this.Carteira_Convenio = (string)SetValueDefault(dvDados[0]["carteira_convenio"], "");
                this.Inicio_Tratamento = (DateTime)SetValueDefault(dvDados[0]["inicio_tratamento"], new DateTime(1753, 1, 1));
                this.Data_de_Retorno = (DateTime)SetValueDefault(dvDados[0]["data_de_retorno"], new DateTime(1753, 1, 1));
                // The two treatment dates are written back to the row as well, keeping the view
                // and the object's fields equal after the load.
                dvDados[0]["inicio_tratamento"] = Inicio_Tratamento;
                dvDados[0]["data_de_retorno"] = Data_de_Retorno;
                this.Pai = (string)SetValueDefault(dvDados[0]["pai"], "");
                this.Mae = (string)SetValueDefault(dvDados[0]["mae"], "");
                this.Observacoes = (string)SetValueDefault(dvDados[0]["observacoes"], "");
                this.Endereco = (string)SetValueDefault(dvDados[0]["endereco"], "");
                this.Bairro = (string)SetValueDefault(dvDados[0]["bairro"], "");
                this.Cidade = (string)SetValueDefault(dvDados[0]["cidade"], "");
                this.Estado = (string)SetValueDefault(dvDados[0]["estado"], "");
                this.Cep = (string)SetValueDefault(dvDados[0]["cep"], "");
                this.Profissao = (string)SetValueDefault(dvDados[0]["profissao"], "");
                this.Empresa = (string)SetValueDefault(dvDados[0]["empresa"], "");
                this.Endereco_Comercial = (string)SetValueDefault(dvDados[0]["endereco_comercial"], "");
                this.Bairro_Comercial = (string)SetValueDefault(dvDados[0]["bairro_comercial"], "");
                this.Cidade_Comercial = (string)SetValueDefault(dvDados[0]["cidade_comercial"], "");
                this.Estado_Comercial = (string)SetValueDefault(dvDados[0]["estado_comercial"], "");
                this.Cep_Comercial = (string)SetValueDefault(dvDados[0]["cep_comercial"], "");
                this.Responsavel = (string)SetValueDefault(dvDados[0]["responsavel"], "");
                this.RG_Resp = (string)SetValueDefault(dvDados[0]["rg_resp"], "");
                this.CPF_Resp = (string)SetValueDefault(dvDados[0]["cpf_resp"], "");
                this.Endereco_Resp = (string)SetValueDefault(dvDados[0]["endereco_resp"], "");
                this.Bairro_Resp = (string)SetValueDefault(dvDados[0]["bairro_resp"], "");
                this.Cidade_Resp = (string)SetValueDefault(dvDados[0]["cidade_resp"], "");
                this.Estado_Resp = (string)SetValueDefault(dvDados[0]["estado_resp"], "");
                this.Cep_Resp = (string)SetValueDefault(dvDados[0]["cep_resp"], "");
                // relacionamento is read without a column check. This relies on the schema update
                // done before the view was loaded.
                this.Relacionamento = (string)SetValueDefault(dvDados[0]["relacionamento"], "");
                this.Telefone1 = (string)SetValueDefault(dvDados[0]["telefone1"], "");
                this.Telefone2 = (string)SetValueDefault(dvDados[0]["telefone2"], "");
                this.HD_Archive = (int)SetValueDefault(dvDados[0]["hd_archive"], 0);
                // Any value that is not a byte array, DBNull included, leaves Foto as null. The
                // bytes are decoded through a MemoryStream that is kept alive with the Image.
                this.Foto = (dvDados[0]["foto"] is byte[]) ? Image.FromStream(new MemoryStream((byte[])dvDados[0]["foto"])) : null;
            }
        }

        /// <summary>
        /// Verifica o máximo handle da paciente
        /// </summary>
        /// <returns>
        /// O máximo handle do paciente
        /// </returns>
        public string GetMaxHandle()
        {
            // The handles are cast to INTEGER so the maximum is numeric: handles "7" and "12" give
            // 12, where a text maximum would pick "7". Every handle must convert to an integer for
            // the query to succeed.
            string sql = @"select Max(Cast(Handle as INTEGER)) MaxHandle "
                +" from paciente ";

            using (DataView dv = GetDataView(sql, false, null))
            {
                // MAX over an empty table, or over only null handles, returns null, which is
                // reported as "0".
                if (dv.Count > 0 && dv[0]["MaxHandle"] != DBNull.Value)
                    return dv[0]["MaxHandle"].ToString();
                else
                    return "0";
            }
        }

        /// <summary>
        /// Verifica se o handle da paciente já existe
        /// </summary>
        /// <returns>
        /// True caso o handle seja uma duplicata
        /// </returns>
        public bool GetHandle()
        {
            // Counts other patients that have the same handle. The result is true whenever that
            // count is above zero.
            string sql = @"select count(*) total from paciente "
                +" where Handle = @handle";
            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@handle", FbDbType.VarChar));
            // A null Handle is searched as "", so it matches rows whose handle is an empty string
            // but not rows whose handle is null.
            fbParam[fbParam.Count - 1].Value = Handle ?? "";
            // For a stored patient its own row is excluded, so saving an unchanged handle does not
            // count as a duplicate. With id 0 every row is counted.
            if (ID_Paciente != 0)
                sql += " and id_paciente <> " + ID_Paciente;

            using (DataView dv = GetDataView(sql, false, fbParam))
            {
                if (dv.Count > 0 && dv[0]["total"] != DBNull.Value)
                    return Convert.ToInt32(dv[0]["total"]) > 0;
                else
                    return false;
            }
        }
        /// <summary>
        /// Verifica se o nome da paciente já existe
        /// </summary>
        /// <returns>
        /// True caso o nome seja uma duplicata
        /// </returns>
        public bool CheckNome()
        {
            string sql = @"select count(*) total from paciente "
                + " where nome = @nome";
            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@nome", FbDbType.VarChar));
            // A null Nome is sent as a null parameter. "nome = null" never matches in SQL, so the
            // count is 0 and the method returns false.
            fbParam[fbParam.Count - 1].Value = this.Nome;

            // The match is on the whole name only. Names that differ in any way the column's
            // collation distinguishes count as distinct.
            if (ID_Paciente != 0)
                sql +=" and id_paciente <> " + ID_Paciente;

            using (DataView dv = GetDataView(sql, false, fbParam))
            {
                if (dv.Count > 0 && dv[0]["total"] != DBNull.Value)
                    return Convert.ToInt32(dv[0]["total"]) > 0;
                else
                    return false;
            }
        }
        /// <summary>
        /// Verifica se o dentista esta sendo usado em algum paciente
        /// </summary>
        /// <returns>
        /// True caso o dentista esta sendo usado em algum paciente
        /// </returns>
        public bool CheckID_Dentista(int ID_Dentista)
        {
            // The argument shadows the ID_Dentista property, so the count uses the value passed in
            // and not this patient's own dentist.
            string sql = @"select count(*) total from paciente "
                + " where id_dentista = " + ID_Dentista;

            using (DataView dv = GetDataView(sql, false, null))
            {
                if (dv.Count > 0 && dv[0]["total"] != DBNull.Value)
                    return Convert.ToInt32(dv[0]["total"]) > 0;
                else
                    return false;
            }
        }
        #endregion

        #region DEMAIS METODOS PRIVADOS

        #region PrepareParams
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            // The list is cleared first, so the same list can be filled more than once, as Inserir
            // does after taking a new id.
            fbParam.Clear();
            fbParam.Add(new FbParameter("@id_Paciente", FbDbType.Integer));
            // With ID_Paciente 0 this parameter is null. That is why Inserir takes an id from the
            // generator before it inserts a new patient.
            fbParam[fbParam.Count - 1].Value = SetValueParam(ID_Paciente, fbParam[fbParam.Count - 1].Value, 0);
            fbParam.Add(new FbParameter("@nome", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Nome, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@id_tabela", FbDbType.Integer));
            // ID_Tabela is assigned directly and not through SetValueParam, so 0 is stored as 0
            // rather than null. hd_archive below follows the same rule.
            fbParam[fbParam.Count - 1].Value = ID_Tabela;
            fbParam.Add(new FbParameter("@nascimento", FbDbType.Date));
            // Nascimento already maps an unset date to 1753-01-01 in its getter, so both an unset
            // date and an explicit 1753-01-01 become null here.
            fbParam[fbParam.Count - 1].Value = SetValueParam(Nascimento, fbParam[fbParam.Count - 1].Value, new DateTime(1753, 1, 1));
            fbParam.Add(new FbParameter("@masculino", FbDbType.VarChar));
            // The default compared here is "", so the "S" and "N" starting values are sent as they
            // are and an empty string is sent as null.
            fbParam[fbParam.Count - 1].Value = SetValueParam(Masculino, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@titular", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Titular, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@tem_filhos", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Tem_Filhos, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@ativo", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Ativo, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@estcivil", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Estcivil, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@rg", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(RG, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cpf", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(CPF, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@responsavel", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Responsavel, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@data_de_retorno", FbDbType.Date));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Data_de_Retorno, fbParam[fbParam.Count - 1].Value, new DateTime(1753, 1, 1));
            fbParam.Add(new FbParameter("@endereco", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Endereco, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@bairro", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Bairro, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cidade", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Cidade, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@estado", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Estado, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cep", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Cep, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@telefone1", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Telefone1, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@profissao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Profissao, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@empresa", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Empresa, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@endereco_comercial", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Endereco_Comercial, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@bairro_comercial", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Bairro_Comercial, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cidade_comercial", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Cidade_Comercial, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@estado_comercial", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Estado_Comercial, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cep_comercial", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Cep_Comercial, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@telefone2", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Telefone2, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@indicacao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Indicacao, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@observacoes", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Observacoes, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@handle", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Handle, fbParam[fbParam.Count - 1].Value, "");
            // The image goes as its encoded bytes, without going through SetValueParam, so a null
            // Foto is passed straight through.
            fbParam.Add(new FbParameter("@foto", FbDbType.Binary));
            fbParam[fbParam.Count - 1].Value = Foto == null ? null : new ImageConverter().ConvertTo(Foto, typeof(byte[]));
            fbParam.Add(new FbParameter("@id_dentista", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = SetValueParam(ID_Dentista, fbParam[fbParam.Count - 1].Value, 0);
            fbParam.Add(new FbParameter("@hd_archive", FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = HD_Archive;
            fbParam.Add(new FbParameter("@inicio_tratamento", FbDbType.Date));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Inicio_Tratamento, fbParam[fbParam.Count - 1].Value, new DateTime(1753, 1, 1));
            fbParam.Add(new FbParameter("@email", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Email, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@carteira_convenio", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Carteira_Convenio, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@endereco_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Endereco_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@bairro_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Bairro_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cidade_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Cidade_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@estado_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Estado_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cep_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Cep_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@rg_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(RG_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@cpf_resp", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(CPF_Resp, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@pai", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Pai, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@mae", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Mae, fbParam[fbParam.Count - 1].Value, "");
            fbParam.Add(new FbParameter("@relacionamento", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = SetValueParam(Relacionamento, fbParam[fbParam.Count - 1].Value, "");
        }
        /// <summary>
        /// Returns null when the value equals the default and the value itself otherwise; the
        /// incoming Controle value is always overwritten. Example: an int 0 compared with a boxed 0
        /// gives null, while 5 passes through. Equals also checks the type, so a value of another
        /// type is never treated as the default.
        /// </summary>
        private object SetValueParam(object atualValue, object Controle, object defaultValue)
        {
            if (atualValue != null)
                Controle = (atualValue.Equals(defaultValue) ? null : atualValue);
            else
                Controle = atualValue;
            return Controle;
        }
        /// <summary>
        /// Gives the default for DBNull and the value itself otherwise.
        /// </summary>
        private object SetValueDefault2(object atualValue, object defaultValue)
        {
            if (atualValue.Equals(null) || atualValue.Equals(DBNull.Value))
                return defaultValue;
            else
                return atualValue;
        }
        #endregion

        #region SelecionarBusca
        /// <summary>
        /// A lightweight list for searches: only id, handle and name, sorted by name. There is no
        /// schema check, no field loading and no derived name columns.
        /// </summary>
        public DataView SelecionarBusca()
        {
            string sql = "select id_paciente, handle, nome from paciente  order by nome";

            DataView dv = GetDataView(sql, false, null);
            return dv;
        }
        #endregion
        #region Aniversariantes
        /// <summary>
        /// Informa todos os pacientes, com a data de nascimento
        /// </summary>
        /// <returns>
        /// Um DataView com as informacoes dos pacientes
        /// </returns>
        public DataView SelecionaComAniversario()
        {
            // Nascimento is returned as stored, without the 1753-01-01 mapping that RefreshData
            // applies.
            string sql = "select id_paciente, handle, nome, Nascimento "+
                " from paciente  order by nome";

            DataView dv = GetDataView(sql, false, null);
            return dv;
        }
        #endregion
        #region FirstLastName
        /// <summary>
        /// Splits at the last space. Worked example: for "A B C", getLast gives "C" and otherwise
        /// "A B". Without a space, getLast gives the whole string and otherwise "". A trailing
        /// space, as in "A ", gives last "" and first "A".
        /// </summary>
        private string FirstLastName(string strNome, bool getLast)
        {
            if (strNome.LastIndexOf(" ") < 0)
            {
                if (getLast)
                    return strNome;
            }

            if (strNome.LastIndexOf(" ") < 0 && !getLast)
                return "";

            if (getLast)
                return strNome.Substring(strNome.LastIndexOf(" ")+1);
            else
                return strNome.Substring(0, strNome.LastIndexOf(" "));
        }
        #endregion
        #region UpdateData
        /// <summary>
        /// Per-instance cache of a successful schema check. Each new Paciente checks the table
        /// again the first time it needs to.
        /// </summary>
        private bool bUpdated = false;
        private bool UpdateData(DataView dvDados)
        {
            // Stays false only when the ALTER's result falls below -1. In that case bUpdated also
            // stays false, so the next call tries again.
            bool bRetorno = false;
            if (!bUpdated)
            {
                // A null view makes this method read the whole table just to see its columns.
                // Callers that already hold such a view pass it in to avoid the extra query.
                if (dvDados == null)
                    dvDados = GetDataView("select * from paciente", false, null);
                if (dvDados.Table.Columns.IndexOf("relacionamento") < 0)
                {
                    // Any result of -1 or above counts as success, so a statement that reports -1
                    // as its affected-row count is accepted.
                    if (ExecNonQuery("ALTER TABLE paciente ADD relacionamento "
                        + "varchar(50) CHARACTER SET WIN1252 COLLATE WIN_PTBR", false, null) >= -1)
                    {
                        bRetorno = true;
                        bUpdated = true;
                    }
                }
                else
                {
                    // The column already exists, so the check is only recorded and nothing is
                    // changed.
                    bRetorno = true;
                    bUpdated = true;
                }
            }
            else
            {
                bRetorno = true;
            }
            return bRetorno;
        }
        #endregion

        #region SetObsSize
        private void SetObsSize()
        {
            // Reads the column's declared length from Firebird's system tables. The table and
            // column names are matched in upper case, the form in which the catalog stores
            // unquoted names.
            string sql = @"SELECT
B.RDB$RELATION_NAME Tabela,
B.RDB$FIELD_NAME Nome,
A.RDB$FIELD_LENGTH Tamanho
FROM RDB$FIELDS A,
RDB$RELATION_FIELDS B
WHERE
RDB$RELATION_NAME = 'PACIENTE'
and b.rdb$field_name = 'OBSERVACOES' 
AND A.RDB$FIELD_NAME = B.RDB$FIELD_SOURCE
ORDER BY 1, B.RDB$FIELD_POSITION;";

            using (DataView dv = GetDataView(sql, false, null))
            {
                // If the catalog returns no row, ObsSize keeps its previous value, which is 0 on a
                // new object.
                if (dv.Count > 0)
                    ObsSize = Convert.ToInt32(dv[0]["Tamanho"]);
            }
        }
        #endregion

        #region CheckCountPatient
        /// <summary>
        /// True only when the table has more than 20 patients: 21 gives true and 20 gives false.
        /// </summary>
        public bool CheckCountPatient()
        {
            try
            {
                using (DataView dv = GetDataView("Select Count(*) from paciente", false, null))
                {
                    if (Convert.ToInt32(dv[0][0]) > 20)
                        return true;
                    else
                        return false;
                }
            }
            catch
            {
                // Any failure, whether a query error or an empty result, is reported as false, the
                // same answer as for a table with 20 or fewer patients.
                return false;
            }
        }
        #endregion
        #endregion
    }
}
