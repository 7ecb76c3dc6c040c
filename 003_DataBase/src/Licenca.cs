/*
 * Stores software licence records in a Firebird table, keeping the quantity, version, responsible
 * person, expiry date and extra text inside one encrypted "dump" column. Saving goes through
 * PrepareParams, which joins those values with semicolons and encrypts them with a fresh random
 * salt that is stored in the "aux" column. Reading goes through the private GetDataView, which
 * decrypts every row and rebuilds a typed table. PreparaDados splits the decrypted text back into
 * fields. checkValidate rejects text whose optional sixth field carries a validity window that has
 * already passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography;

using FirebirdSql.Data.FirebirdClient;

using NorbeNex;
using MultiLang;

namespace DataBase
{
    public class Licenca : DataBase
    {
        /// <summary>
        /// Fixed secret passed to both Encrypt and Decrypt; rows written with one value cannot be
        /// read with another.
        /// </summary>
        private const string SALT = "<LICENSE_SALT>";

        private int _id;
        private DateTime _data;
        private int _quantidade;
        private NorbeNex.General.eVersion _versao;
        private string _responsavel;
        private string _observacao;
        private string _dump;
        private DateTime _dt_ult_atualizacao;
        private string _resp_ult_atualizacao;
        private int _id_licenca_identificador;
        private DateTime _dt_vencto;

        public Licenca()
        {
        }

        /// <summary>
        /// Quantidade, Dt_Vencto and ID_Licenca_Identificador are not set here and keep their
        /// defaults (0, DateTime.MinValue, 0) until assigned.
        /// </summary>
        public Licenca(int id, DateTime data, General.eVersion versao, string responsavel, string observacao, string dump, DateTime dt_ult_atualizacao, string resp_ult_atualizacao)
        {
            this.ID = id;
            this.Data = data;
            this.Versao = versao;
            this.Responsavel = responsavel;
            this.Dump = dump;
            this.Observacao = observacao;
            this.Dt_Ult_Atualizacao = dt_ult_atualizacao;
            this.Resp_Ult_Atualizacao = resp_ult_atualizacao;
        }

        [ml_Description(38, "Identificador")]
        [ReadOnly(true)]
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

        [ml_Description(10, "Data do registro")]
        [ReadOnly(true)]
        public DateTime Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        [ml_Description(11, "Quantidade de licenças")]
        [ReadOnly(true)]
        public int Quantidade
        {
            get
            {
                return _quantidade;
            }
            set
            {
                _quantidade = value;
            }
        }

        [ml_Description(12, "Versão do software")]
        [ReadOnly(true)]
        public General.eVersion Versao
        {
            get
            {
                return _versao;
            }
            set
            {
                _versao = value;
            }
        }

        [ml_Description(13, "Responsável pela liberação")]
        [ReadOnly(true)]
        public string Responsavel
        {
            get
            {
                return _responsavel;
            }
            set
            {
                _responsavel = value;
            }
        }

        [ml_Description(14, "Observações gerais")]
        [ReadOnly(true)]
        public string Observacao
        {
            get
            {
                return _observacao;
            }
            set
            {
                _observacao = value;
            }
        }

        [Description("Dump")]
        [ReadOnly(true)]
        public string Dump
        {
            get
            {
                return _dump;
            }
            set
            {
                _dump = value;
            }
        }


        [ml_Description(15, "Data da ultima atualização do registro")]
        [ReadOnly(true)]
        public DateTime Dt_Ult_Atualizacao
        {
            get
            {
                return _dt_ult_atualizacao;
            }
            set
            {
                _dt_ult_atualizacao = value;
            }
        }

        [ml_Description(16, "Responsável da ultima atualização do registro")]
        [ReadOnly(true)]
        public string Resp_Ult_Atualizacao
        {
            get
            {
                return _resp_ult_atualizacao;
            }
            set
            {
                _resp_ult_atualizacao = value;
            }
        }

        [ml_Description(17, "ID Identificador do Computador")]
        [ReadOnly(true)]
        public int ID_Licenca_Identificador
        {
            get { return _id_licenca_identificador; }
            set { _id_licenca_identificador = value; }
        }

        [ml_Description(18, "Data de Vencimento da Licença")]
        [ReadOnly(true)]
        public DateTime Dt_Vencto
        {
            get { return _dt_vencto; }
            set { _dt_vencto = value; }
        }
        #region Acesso ao banco de dados
        /// <summary>
        /// Stamps the update time and copies Responsavel into the last-update responsible before
        /// building parameters, so the re-encrypted dump and the audit columns are written
        /// together.
        /// </summary>
        public int Alterar()
        {
            this.Dt_Ult_Atualizacao = DateTime.Now;
            this.Resp_Ult_Atualizacao = this.Responsavel;

            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            // Re-encrypting with a new salt means both dump and aux must be updated in the same
            // statement.
            return base.ExecNonQuery("Update licenca set dump = @dump, aux = @aux, observacao = @observacao, dt_ult_atualizacao = @dt_ult_atualizacao, resp_ult_atualizacao = @resp_ult_atualizacao  where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            return base.ExecNonQuery("Delete from licenca  where id=@id", false, fbParam);
        }

        /// <summary>
        /// PrepareParams sends a null ID when ID is 0.
        /// </summary>
        public int Inserir()
        {
            List<FbParameter> fbParam = new List<FbParameter>();
            PrepareParams(ref fbParam);

            int iRetorno = base.ExecNonQuery("Insert into licenca (ID, data, dump, aux, observacao, dt_ult_atualizacao, resp_ult_atualizacao, id_licenca_identificador) values (@ID, @data, @dump, @aux, @observacao, @dt_ult_atualizacao, @resp_ult_atualizacao, @id_licenca_identificador)", false, fbParam);

            if (iRetorno > 0)
            {
                // gen_id with step 0 reads the generator's current value without advancing it.
                // base.GetDataView is called directly because the local override would try to
                // decrypt a "dump" column this query does not have.
                this.ID = Convert.ToInt32(base.GetDataView("select gen_id(id_licenca_gen, 0) from rdb$database", false, null)[0][0]);
            }

            return iRetorno;
        }

        /// <summary>
        /// Fills this instance only when exactly one row comes back; with no match the properties
        /// stay unchanged and an empty view is returned.
        /// </summary>
        public DataView Selecionar(int ID_Licenca)
        {
            // The view read below already holds decrypted values, so Quantidade, Versao,
            // Responsavel and Dt_Vencto come from the dump rather than from plain table columns.
            string strSQL = "select *  from licenca  where id = " + ID_Licenca + " order by id";

            DataView dvLicenca = GetDataView(strSQL, false, null);

            if (dvLicenca.Count == 1)
            {
                this.ID = (int)dvLicenca[0]["id"];
                this.Data = (DateTime)dvLicenca[0]["data"];
                this.Quantidade = (int)dvLicenca[0]["quantidade"];
                this.Versao = (NorbeNex.General.eVersion)dvLicenca[0]["versao"];
                // Dump here holds the fifth field of the decrypted text, not the stored
                // ciphertext.
                this.Dump = dvLicenca[0]["dump"].ToString();
                this.Responsavel = dvLicenca[0]["responsavel"].ToString();
                this.Observacao = dvLicenca[0]["observacao"].ToString();
                this.Dt_Ult_Atualizacao = (DateTime)dvLicenca[0]["dt_ult_atualizacao"];
                this.Resp_Ult_Atualizacao = dvLicenca[0]["resp_ult_atualizacao"].ToString();
                this.Dt_Vencto = (DateTime)dvLicenca[0]["dt_vencto"];
            }

            return dvLicenca;
        }

        public DataView Selecionar()
        {
            string strSQL = "select *  from licenca  order by data";

            return GetDataView(strSQL, false, null);
        }

        public DataView SelecionaLincecaIdentificador()
        {
            string strSQL = "select * from licenca " +
                                " inner join licenca_identificador " +
                                " on licenca.id_licenca_identificador = licenca_identificador.id ";

            return GetDataView(strSQL, false, null);
        }

        /// <summary>
        /// Returns the quantity of the earliest row (ordered by data) whose version flags share any
        /// bit with iVersao; returns 0 when no row matches. Every row is decrypted on the way, so
        /// one unreadable row makes the whole call throw.
        /// </summary>
        public int QuantidadeVersao(NorbeNex.General.eVersion iVersao)
        {
            int iQtd = 0;
            string strSQL = "select *  from licenca  order by data";

            DataView dvLicenca = GetDataView(strSQL, false, null);

            foreach (DataRowView drvLicenca in dvLicenca)
            {
                // Bitwise test, so eVersion is used as a flag set; a combined iVersao matches a
                // row holding any one of its bits.
                if(((NorbeNex.General.eVersion)drvLicenca["versao"] & iVersao) != 0)
                {
                    iQtd = (int)drvLicenca["quantidade"];
                    break;
                }
            }

            return iQtd;

        }
        #endregion
        #region Metodos Auxiliares
        /// <summary>
        /// Hides the base method so that every read in this class returns decrypted, typed rows.
        /// Each stored row needs non-null "dump" and "aux" values, or the casts throw.
        /// </summary>
        private DataView GetDataView(string strSQL, bool bKeepConnected, List<FbParameter> fbParam)
        {
            DataView dvLicenca = base.GetDataView(strSQL, bKeepConnected, fbParam);

            DataTable dtLicenca = new DataTable("Licenca");
            dtLicenca.Columns.Add("ID", typeof(int));
            dtLicenca.Columns.Add("Data", typeof(DateTime));
            dtLicenca.Columns.Add("Quantidade", typeof(int));
            dtLicenca.Columns.Add("Versao", typeof(NorbeNex.General.eVersion));
            dtLicenca.Columns.Add("Responsavel", typeof(string));
            dtLicenca.Columns.Add("Dump", typeof(string));
            dtLicenca.Columns.Add("Observacao", typeof(string));
            dtLicenca.Columns.Add("DT_ULT_ATUALIZACAO", typeof(DateTime));
            dtLicenca.Columns.Add("RESP_ULT_ATUALIZACAO", typeof(string));
            dtLicenca.Columns.Add("Dt_Vencto", typeof(DateTime));

            // An empty result still returns the empty typed table, so callers always see the same
            // columns.
            if (dvLicenca.Count > 0)
            {
                string dump = string.Empty;
                int quantidade = 0;
                NorbeNex.General.eVersion versao = 0;
                string responsavel = string.Empty;
                string observacao = string.Empty;
                DateTime dt_Vencto = new DateTime();

                foreach (DataRowView linha in dvLicenca)
                {
                    dump = NorbeNex.General.Decrypt((string)linha["dump"], SALT, (byte[])linha["aux"]);
                    // Any parse or expiry error raised by PreparaDados stops the loop and
                    // propagates, so no partial view is returned.
                    PreparaDados(dump, out quantidade, out versao, out responsavel, out observacao, out dt_Vencto);

                    // Values are positional: the fifth decrypted field goes into the Dump column,
                    // and the plain observacao column goes into Observacao.
                    dtLicenca.Rows.Add(
                        (int)linha["id"],
                        (DateTime)linha["data"],
                        quantidade,
                        versao,
                        responsavel,
                        observacao,
                        linha["observacao"].ToString(),
                        (DateTime)linha["dt_ult_atualizacao"],
                        linha["resp_ult_atualizacao"].ToString(),
                        dt_Vencto);
                }
            }

            return dtLicenca.DefaultView;
        }

        /// <summary>
        /// Expects at least four semicolon-separated fields:
        /// quantity;version;responsible;expiry[;text[;validity code]]. For example,
        /// "5;2;Ana;20250131;obs" gives quantidade 5, versao 2, responsavel "Ana", dump "obs" and
        /// dt_Vencto 2025-01-31.
        /// </summary>
        public void PreparaDados(string strDump, out int quantidade, out General.eVersion versao, out string responsavel, out string dump, out DateTime dt_Vencto)
        {
            try
            {
                quantidade = Convert.ToInt32(strDump.Split(';')[0]);
                versao = (NorbeNex.General.eVersion)Convert.ToInt32(strDump.Split(';')[1]);
                responsavel = strDump.Split(';')[2];

                // The fifth field is optional; without it dump becomes empty instead of throwing
                // on the index.
                if (strDump.Split(';').Length > 4)
                {
                    dump = strDump.Split(';')[4];
                }
                else
                {
                    dump = "";
                }

                DateTime dt;
                
                // Accepts dd/MM/yyyy first and yyyyMMdd second (the format PrepareParams writes).
                // If both fail, dt keeps DateTime.MinValue without raising an error.
                if (!DateTime.TryParseExact(strDump.Split(';')[3], "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    DateTime.TryParseExact(strDump.Split(';')[3], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                }

                dt_Vencto = dt;

               // Runs after all out values are assigned, so an expiry failure still reaches the
               // catch block, which resets them.
               checkValidate(strDump);
            }
            catch (Exception x)
            {
              
                // When the overloads below pass the instance fields as out arguments, these
                // assignments reset the fields directly, so a failed parse leaves the object
                // zeroed rather than half filled.
                quantidade = 0;
                versao = 0;
                responsavel = string.Empty;
                dump = string.Empty;
                dt_Vencto = new DateTime(); 

                // Exceptions raised inside checkValidate keep their own message, which reaches the
                // caller unchanged. Any other failure, such as a missing field or a non-numeric
                // quantity, is replaced by the generic message.
                if (x.StackTrace.ToLower().IndexOf("checkvalidate") >= 0)
                {
                    throw new Exception(x.Message);   
                }
                else
                {
                    throw new Exception(ml.ml_string(19, "Erro ao preparar os dados"));
                }
            }
        }

        /// <summary>
        /// Validates the optional sixth field, shaped as yyMMdd followed by a day count. For
        /// example, "2405107" gives the date 10/05/24 and 7 days, so the text is rejected once
        /// today is after 2024-05-17.
        /// </summary>
        private void checkValidate(string strDump)
        {
            try
            {
                // An absent or empty sixth field skips the check, so text written by
                // PrepareParams, which has only five fields, never expires here.
                if (strDump.Split(';').Count() > 5 && strDump.Split(';')[5].Length > 0)
                {
                    // Rearranges the yy, MM and dd pairs into "dd/MM/yy" by concatenating the five
                    // array elements in order.
                    string dt_string = new string[5] { strDump.Split(';')[5].Substring(4, 2), "/", strDump.Split(';')[5].Substring(2, 2), "/", strDump.Split(';')[5].Substring(0, 2) }[0] + new string[5] { strDump.Split(';')[5].Substring(4, 2), "/", strDump.Split(';')[5].Substring(2, 2), "/", strDump.Split(';')[5].Substring(0, 2) }[1] + new string[5] { strDump.Split(';')[5].Substring(4, 2), "/", strDump.Split(';')[5].Substring(2, 2), "/", strDump.Split(';')[5].Substring(0, 2) }[2] + new string[5] { strDump.Split(';')[5].Substring(4, 2), "/", strDump.Split(';')[5].Substring(2, 2), "/", strDump.Split(';')[5].Substring(0, 2) }[3] + new string[5] { strDump.Split(';')[5].Substring(4, 2), "/", strDump.Split(';')[5].Substring(2, 2), "/", strDump.Split(';')[5].Substring(0, 2) }[4];

                    DateTime dt;

                    // When the date does not parse, the text is accepted without an expiry check.
                    if (DateTime.TryParseExact(dt_string, "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    {
                        // A field shorter than six characters makes Substring throw earlier; a day
                        // count that is not numeric or does not fit in Int16 throws here. Both
                        // cases end up with the generic message.
                        int dt_val = Convert.ToInt16(strDump.Split(';')[5].Substring(6));

                        if (dt.AddDays(dt_val) < DateTime.Now.Date)
                        {
                            throw new System.IO.InvalidDataException(ml.ml_string(20, "Erro ao preparar os dados (expirados), favor solicitar novo código."));
                        }
                    }
                }
            }
            catch (Exception x)
            {

                // Only the expiry exception keeps its specific text; every other failure is
                // reported with the generic message.
                if (x is System.IO.InvalidDataException)
                {
                    throw new Exception(x.Message);   
                }
                else
                {
                    throw new Exception(ml.ml_string(19, "Erro ao preparar os dados"));
                }
            }
        }

        /// <summary>
        /// Decrypts with the given salt bytes and loads the result straight into this instance's
        /// fields.
        /// </summary>
        public void PreparaDados(string strDump, byte[] bAux)
        {
            PreparaDados(NorbeNex.General.Decrypt(strDump, SALT, bAux), out _quantidade, out _versao, out _responsavel, out _dump, out _dt_vencto);
        }

        /// <summary>
        /// Use this overload when the text is already decrypted; the fields are filled the same
        /// way.
        /// </summary>
        public void PreparaDados(string strDump)
        {
            PreparaDados(strDump, out _quantidade, out _versao, out _responsavel, out _dump, out _dt_vencto);
        }


        /// <summary>
        /// Rebuilds the list from scratch so a reused list never carries parameters from an earlier
        /// call.
        /// </summary>
        private void PrepareParams(ref List<FbParameter> fbParam)
        {
            fbParam.Clear();

            fbParam.Add(new FbParameter("@id", FbDbType.Integer)); if (this.ID == 0) { fbParam[fbParam.Count - 1].Value = null; } else { fbParam[fbParam.Count - 1].Value = this.ID; }
            fbParam.Add(new FbParameter("@data", FbDbType.Date)); fbParam[fbParam.Count - 1].Value = this.Data;

            // A new salt is generated on each call, so the same values produce a different
            // ciphertext on every save, and aux must be stored with it for Decrypt to work.
            byte[] aux = NorbeNex.General.GenerateSalt();
            // Writes five fields, with the expiry date as yyyyMMdd; PreparaDados reads them back
            // in the same order.
            fbParam.Add(new FbParameter("@dump", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = NorbeNex.General.Encrypt((this.Quantidade.ToString() + ";" + (int)this.Versao + ";" + this.Responsavel + ";" + this.Dt_Vencto.ToString("yyyyMMdd") + ";" + this.Dump), SALT, aux); ;
            fbParam.Add(new FbParameter("@aux", FbDbType.Binary)); fbParam[fbParam.Count - 1].Value = aux;
            fbParam.Add(new FbParameter("@observacao", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = this.Observacao;

            fbParam.Add(new FbParameter("@Dt_Ult_Atualizacao", FbDbType.Date)); fbParam[fbParam.Count - 1].Value = this.Dt_Ult_Atualizacao;
            fbParam.Add(new FbParameter("@Resp_Ult_Atualizacao", FbDbType.VarChar)); fbParam[fbParam.Count - 1].Value = this.Resp_Ult_Atualizacao;
            fbParam.Add(new FbParameter("@id_licenca_identificador", FbDbType.Integer));
            // 0 is treated as "no identifier" and stored as null.
            if (ID_Licenca_Identificador == 0) 
            { 
                fbParam[fbParam.Count - 1].Value = null;
            }
            else 
            { 
                fbParam[fbParam.Count - 1].Value = this.ID_Licenca_Identificador; 
            }

            
        }
        #endregion

    }
}
