/*
 * Keeps license identifiers in the licenca_identificador table, storing the client identifier and
 * the person responsible only in encrypted form. PrepareParams joins Identificador and Responsavel
 * as "identifier;responsible;", encrypts that with SALT and new bytes from General.GenerateSalt,
 * and writes the ciphertext as dump and those bytes as aux. On read, the private GetDataView takes
 * the place of the base method for this class's own calls. It decrypts each row, parses it with
 * PreparaDados and returns a new table with ID, DATA, IDENTIFICADOR and RESPONSAVEL columns in
 * place of the raw ones. PreparaDados also checks an optional expiry field in the decrypted text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using NorbeNex;
using MultiLang;
namespace DataBase
{
    public class Licenca_Identificador: DataBase
    {
        private const string SALT = "SALT_PLACEHOLDER";
        private int _id;
        private DateTime _data;
        private int _identificador;
        private string _responsavel;
        public Licenca_Identificador()
        {}

        public Licenca_Identificador(int id, DateTime data, int identificador, string responsavel)
        {
            this.ID = id;
            this.Data = data;
            this.Identificador = identificador;
            this.Responsavel = responsavel;
        }

        /// <summary>
        /// ReadOnly(true) marks the property as non-editable in property grids and designers; the
        /// setter can still be called from code.
        /// </summary>
        [ml_Description(24, "Identificador unico")]
        [System.ComponentModel.ReadOnly(true)]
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
        [System.ComponentModel.ReadOnly(true)]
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
        [ml_Description(13, "Responsável pela liberação")]
        [System.ComponentModel.ReadOnly(true)]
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
        [ml_Description(25, "Identificador do cliente")]
        [System.ComponentModel.ReadOnly(true)]
        public int Identificador
        {
            get
            {
                return _identificador;
            }
            set
            {
                _identificador = value;
            }
        }

        public int Alterar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            // Each update re-encrypts Identificador and Responsavel with new aux bytes, so dump
            // and aux are always written together.
            return base.ExecNonQuery("Update licenca_identificador set data = @data, dump = @dump, aux = @aux  where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            return base.ExecNonQuery("Delete from licenca_identificador  where id=@id", false, fbParam);
        }

        public int DeletarTodos()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            // Removes every row in the table.
            return base.ExecNonQuery("Delete from licenca_identificador ", false, fbParam);
        }

        public int Inserir()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();

            PrepareParams(ref fbParam);

            // The ID is written explicitly, as NULL when it is 0; afterwards gen_id(..., 0) reads
            // the generator's current value without incrementing it, and that value is stored as
            // this object's ID.
            int res = base.ExecNonQuery("Insert into licenca_identificador (ID, data, dump, aux) values (@ID, @data, @dump, @aux)", false, fbParam);

            if (res > 0)
            {
                //Recupera o ID
                this.ID = Convert.ToInt32(base.GetDataView("select gen_id(id_licenca_identificador_gen, 0) from rdb$database", false, null)[0][0]);
            }
            return res;
        }
        public DataView Selecionar(int ID_Licenca_Identificador)
        {
            string Query = "select *  from licenca_identificador  where id = " + ID_Licenca_Identificador + " order by id";

            return GetDataView(Query, false, null);
        }

        public DataView Selecionar()
        {
            string Query = "select *  from licenca_identificador  order by data";

            return GetDataView(Query, false, null);
        }


        /// <summary>
        /// Because this has the same signature, unqualified GetDataView calls in this class resolve
        /// here. Each row's dump is decrypted with SALT and that row's own aux bytes, and a parse
        /// failure in PreparaDados throws and stops the whole read.
        /// </summary>
        private DataView GetDataView(string strSQL, bool bKeepConnected, List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            DataView v = base.GetDataView(strSQL, bKeepConnected, fbParam);
            DataTable t = new DataTable("Licenca_Identificador");
            t.Columns.Add("ID", typeof(int));
            t.Columns.Add("DATA", typeof(DateTime));
            t.Columns.Add("IDENTIFICADOR", typeof(int));
            t.Columns.Add("RESPONSAVEL", typeof(string));

            if (v.Count > 0)
            {
                string s = string.Empty;
                string r = string.Empty;
                int i = 0;

                foreach (DataRowView row in v)
                {
                    s = General.Decrypt((string)row["dump"], SALT, (byte[])row["aux"]);
                    PreparaDados(s, out i, out r);
                    // DATA comes straight from the column; IDENTIFICADOR and RESPONSAVEL come only
                    // from the decrypted text.
                    t.Rows.Add(new object[] { (int)row["id"], (DateTime)row["data"], i, r});
                }

            }
            return t.DefaultView;
        }

        /// <summary>
        /// Expects "identifier;responsible" with an optional third field made of six date digits in
        /// yy MM dd order followed by a day count. For example, "aabbcc0030" is rearranged to
        /// "cc/bb/aa" for dd/MM/yy, and Substring(6) gives 30 days, so the data is rejected once
        /// that date plus 30 days falls before today. If the date fails to parse, no expiry check
        /// is made; a day count above Int16 range throws and ends in the generic error.
        /// </summary>
        public void PreparaDados(string strDump, out int identificador, out string responsavel)
        {

            try
            {
                identificador = Convert.ToInt32(strDump.Split(';')[0]);
                responsavel = strDump.Split(';')[1];

                if (strDump.Split(';').Count() >= 3)
                {
                    if (strDump.Split(';')[2].Length > 0)
                    {
                        string sTemp = strDump.Split(';')[2].Substring(4, 2) + "/" + strDump.Split(';')[2].Substring(2, 2) + "/" + strDump.Split(';')[2].Substring(0, 2);

                        DateTime data;
                        if (DateTime.TryParseExact(sTemp, "dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                        {
                            int dias = Convert.ToInt16(strDump.Split(';')[2].Substring(6));
                            if (data.AddDays(dias) < DateTime.Now.Date)
                                throw new InvalidDataException(ml.ml_string(20, "Erro ao preparar os dados (expirados), favor solicitar novo código."));
                        }

                    }
                }

            }
            catch (Exception e)
            {
                // The out parameters are assigned before rethrowing. Expiry errors keep their
                // message, and any other failure, such as a missing ';' or a non-numeric
                // identifier, becomes the generic error.
                identificador = 0;
                responsavel = string.Empty;
                if (e is InvalidDataException) throw new Exception(e.Message);
                else throw new Exception(ml.ml_string(19, "Erro ao preparar os dados"));
            }
        }
        /// <summary>
        /// Decrypts with SALT and the given aux bytes and writes the parsed values straight into
        /// the backing fields.
        /// </summary>
        public void PreparaDados(string strDump, byte[] bAux)
        {
            this.PreparaDados(General.Decrypt(strDump, SALT, bAux), out this._identificador, out this._responsavel);
        }

        public void PreparaDados(string strDump)
        {
            this.PreparaDados(strDump, out this._identificador, out this._responsavel);
        }


        private void PrepareParams(ref  List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            if (this.ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@data", FirebirdSql.Data.FirebirdClient.FbDbType.Date));
            fbParam[fbParam.Count - 1].Value = this.Data;
            // These bytes are stored next to dump as aux because decrypting needs the same bytes
            // later.
            byte[] aux = General.GenerateSalt();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@dump", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            // The trailing ';' leaves an empty third field, so PreparaDados finds no expiry in
            // data saved here.
            fbParam[fbParam.Count - 1].Value = General.Encrypt(this.Identificador.ToString() + ";" + this.Responsavel + ";", SALT, aux);
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@aux", FirebirdSql.Data.FirebirdClient.FbDbType.Binary));
            fbParam[fbParam.Count - 1].Value = aux;

        }
    }

}
