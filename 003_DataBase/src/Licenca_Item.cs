using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using MultiLang;
using NorbeNex;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Security;

namespace DataBase
{
    /// <summary>
    /// Representa os dados referentes a licença.
    /// </summary>
    public class Licenca_Item : DataBase
    {
        private int _id;

        private int _id_Licenca;
        private DateTime _data;
        private string _comp_Key;
        private string _equipamento;
        private string _observacao;

        /// <summary>
        /// Instancia um objeto da classe <see cref="Licenca_Item" />
        /// </summary>
        public Licenca_Item()
        { 
        }

        /// <summary>
        /// Instancia um objeto da classe <see cref="Licenca_Item" />
        /// </summary>
        /// <param name="id">ID - int</param>
        /// <param name="id_Licenca">ID_Licenca - int</param>
        /// <param name="data">Data - DateTime</param>
        /// <param name="comp_key">Comp_Key - string</param>
        /// <param name="equipamento">Equipamento - string</param>
        /// <param name="observacao">Observacao - string</param>
        public Licenca_Item(int id, int id_Licenca, DateTime data, string comp_key, string equipamento, string observacao)
        {
            this.ID = id;

            this.ID_Licenca = id_Licenca;
            this.Data = data;
            this.Comp_Key = comp_key;
            this.Equipamento = equipamento;
            this.Observacao = observacao;
        }

        /// <summary>
        /// 9-Identificador. 
        /// </summary>
        [ml_Description(9, "Identificador")]
        [ReadOnly(true)]
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 26-Identificador da licença. 
        /// </summary>
        [ReadOnly(true)]
        [ml_Description(26, "Identificador da licença")]
        public int ID_Licenca
        {
            get { return _id_Licenca; }
            set { _id_Licenca = value; }
        }

        /// <summary>
        /// 10-Data do registro. 
        /// </summary>
        [ReadOnly(true)]
        [ml_Description(10, "Data do registro")]
        public DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// 27-Chave identificadora. 
        /// </summary>
        [ReadOnly(true)]
        [ml_Description(27, "Chave identificadora")]
        public string Comp_Key
        {
            get { return _comp_Key; }
            set { _comp_Key = value; }
        }

        /// <summary>
        /// 28-Descrição do computador. 
        /// </summary>
        [ReadOnly(true)]
        [ml_Description(28, "Descrição do computador")]
        public string Equipamento
        {
            get { return _equipamento; }
            set { _equipamento = value; }
        }

        /// <summary>
        /// 29-Observacções gerais. 
        /// </summary>
        [ReadOnly(true)]
        [ml_Description(29, "Observacções gerais")]
        public string Observacao
        {
            get { return _observacao; }
            set { _observacao = value; }
        }

        /// <summary>
        /// Altera os dados 
        /// </summary>
        /// <returns>0 or -1</returns>
        public int Alterar()
        { 
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Update licenca_item set 
                            id_licenca = @id_licenca, data = @data, comp_key = @comp_key, equipamento = @equipamento, observacao = @observacao 
                                    where id=@id", false, fbParam);
        }


        /// <summary>
        /// Deleta os dados
        /// </summary>
        /// <returns>0 or -1</returns>
        public int Deletar()
        {
            List<FbParameter> fbParam = new List<FbParameter>();

            PrepareParams(ref fbParam);

            return ExecNonQuery(@"Delete from licenca_item 
                                                 where id=@id", false, fbParam);
        }

        /// <summary>
        /// Inseri novo objeto Licenca_Item.
        /// </summary>
        /// <returns></returns>
        public int Inserir()
        {
            // verifica se existe licença disponivel
            if (getLicenseAvailable() <= 0)
            {
                // Refused before any parameter is built, so a full license raises without touching
                // licenca_item.
                throw new Exception(MultiLang.ml.ml_string(30, "Atingido numero maximo de ativações."));
            }

            List<FbParameter> fbParam = new List<FbParameter>();

            // prepara os parametros a serem inseridos
            PrepareParams(ref fbParam);

            // With ID 0, @ID is bound as null so the database can assign the key.
            int total = ExecNonQuery(@"Insert into licenca_item (ID, id_licenca, data, comp_key, equipamento, observacao) values (@ID, @id_licenca, @data, @comp_key, @equipamento, @observacao)", false, fbParam);
            if (total > 0)
            {
                // busca o objeto inserido
                DataView dv = base.GetDataView("select gen_id(id_licenca_item_gen, 0) from rdb$database", false, null);
                // Reads the current value of id_licenca_item_gen rather than the inserted row;
                // another insert between the two statements would hand this object someone else's
                // id.
                this.ID = Convert.ToInt32(dv[0][0]);
            }


            return total;
        }

        /// <summary>
        /// Calcula quantas licenças ainda estão disponiveis.
        /// </summary> 
        /// <returns></returns>
        public int getLicenseAvailable()
        {
            Licenca l = new Licenca();

            DataView dv2 = l.Selecionar(this.ID_Licenca);
            if (dv2.Count > 0)
            {
                // Remaining activations = licensed quantity minus items already recorded, e.g. 5
                // allowed and 3 items gives 2; zero or less blocks Inserir.
                return (int)dv2[0]["quantidade"] - GetID_LicencaCount((int)dv2[0]["id"]);
            }
            else
            {
                // A missing license row is treated as an activation error, not as zero available.
                throw new Exception(MultiLang.ml.ml_string(31, "Erro ao ativar computador."));
            }
        }

        /// <summary>
        /// Seleciona o arquivo fornecido.
        /// </summary>
        /// <param name="ID_Item">ID do arquivo.</param>
        /// <returns></returns>
        public DataView Selecionar(int ID_Item)
        {
            string strSQL = @"select *
                                     from licenca_item item 
                               inner join LICENCA lic 
                                    on item.id_licenca = lic.ID 
                                 where item.id = " + ID_Item + @"
                                 order by item.id_licenca, item.data";

            DataView dv = GetDataView(strSQL, false, null);

            if (dv.Count > 0)
            {
                // Only the first row fills this object; the view still returns every matching row.
                PopulaObjeto(dv[0]);
            }

            return dv;
        }

        /// <summary>
        /// Seleciona todos os itens.
        /// </summary>
        /// <returns></returns>
        public DataView Selecionar()
        {
            string strSQL = @"select *
                                     from licenca_item item 
                               inner join LICENCA lic 
                                    on item.id_licenca = lic.ID 
                                order by item.id_licenca, item.data";

            return GetDataView(strSQL, false, null);
        }

        /// <summary>
        /// Seleciona os itens de acordo com CompKey.
        /// </summary>
        /// <param name="CompKey">Informe a CompKey</param>
        /// <returns></returns>
        public DataView Selecionar(string CompKey)
        {
            string strSQL = @"select *
                                     from licenca_item item 
                               inner join LICENCA lic 
                                    on item.id_licenca = lic.ID 
                                 where item.comp_key = @comp_key 
                                 order by item.id_licenca, item.data";

            List<FbParameter> fbParam = new List<FbParameter>();
            fbParam.Add(new FbParameter("@comp_key", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = CompKey;

            DataView dv = GetDataView(strSQL, false, fbParam);

            if (dv.Count > 0)
            {
                // Several items can share a comp key; this object takes the one with the lowest
                // id_licenca and then earliest date.
                PopulaObjeto(dv[0]);
            }

            return dv;
        }

        /// <summary>
        /// Captura a CompKey
        /// </summary>
        /// <returns>CompKey</returns>
        public string GetCompKey()
        {
            return HardCheck.Value(1);
        }


        /// <summary>
        /// Captura as informações do computador
        /// </summary>
        /// <returns>Informações do computador</returns>
        public string GetComputerInfo()
        {
            return HardCheck.GetOSInformation() + ", \r\n" 
                + HardCheck.GetProcessorInformation() + ", \r\n" 
                + HardCheck.GetPhysicalMemory() + ", \r\n" 
                + HardCheck.GetComputerName() + "\r\nCPU = " 
                + HardCheck.ProcessorInfo + ", \r\nMotherBoard = " 
                + HardCheck.MotherBoardInfo + ", \r\nBios Serial Number = " 
                + HardCheck.GetBIOSserNo() + ", \r\nInstallHash = " 
                + HardCheck.InstallHash + ", \r\nOsHardInfo = " 
                + HardCheck.OsHardInfo;
        }

        public int GetID_LicencaCount(int ID_Licenca)
        {
            // Consulta quantos itens existem na licença
            string strSQL = @"Select count(*)
                                from licenca_item
                               where id_licenca = " + ID_Licenca;

            DataView temp = base.GetDataView(strSQL, false, null);

            // count(*) comes back as a single row (BIGINT in Firebird 3).
            return Convert.ToInt32(temp[0][0]);
        }


        #region " Metodos Privados "

        /// <summary>
        /// Pega o resultado da consulta no banco e cria uma tabela no padrao da Classe Licenca.
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="bKeepConnected"></param>
        /// <param name="fbParam"></param>
        /// <returns></returns>
        private DataView GetDataView(string strSQL, bool bKeepConnected, List<FbParameter> fbParam)
        { 
            // executa um select normal e recupera os dados da consulta
            DataView dvPqrsa = base.GetDataView(strSQL, bKeepConnected, fbParam);

            // Cria um layout conforme a classe Licenca para decodificar o DUMP
            DataTable dt = new DataTable("Licenca");
            dt.Columns.Add(@"ID", typeof(System.Int32));
            dt.Columns.Add(@"ID_Licenca", typeof(System.Int32));
            dt.Columns.Add(@"Data", typeof(System.DateTime));
            dt.Columns.Add(@"Versao", typeof(NorbeNex.General.eVersion));
            dt.Columns.Add(@"Comp_Key", typeof(System.String));
            dt.Columns.Add(@"Equipamento", typeof(System.String));
            dt.Columns.Add(@"Observacao", typeof(System.String));

            if (dvPqrsa.Count > 0)
            {
                Licenca l = new Licenca();

                // Decodifica o arquivo LICENÇA (DUMP) e insere uma linha na tabela temporaria para cada item do select
                foreach (DataRowView drvPq in dvPqrsa)
                {
                    l = new Licenca();
                    // Each row needs non-null dump and aux columns from the joined license; a null
                    // in either throws on the cast.
                    l.PreparaDados((string)drvPq["dump"], (byte[])drvPq["aux"]);
                    // Null Comp_Key, Equipamento or Observacao become empty strings here.
                    dt.Rows.Add((int)drvPq["id"], (int)drvPq["id_licenca"], (DateTime)drvPq["data"], l.Versao, drvPq["Comp_Key"].ToString(), drvPq["Equipamento"].ToString(), drvPq["Observacao"].ToString());
                }
            }

            // retorn um DataView com o conteúdo da tabela temporaria
            return dt.DefaultView;
        }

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

            // Define ID_Licenca
            fbParam.Add(new FbParameter("@id_licenca", FbDbType.Integer));
            // A license id of zero is bound as null, which the inner joins used by the selects
            // will not match.
            if (ID_Licenca == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = ID_Licenca;

            // Define Data
            fbParam.Add(new FbParameter("@data", FbDbType.Date));
            fbParam[fbParam.Count - 1].Value = Data;

            // Define Comp_Key
            fbParam.Add(new FbParameter("@comp_key", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Comp_Key;

            // Define Equipamento
            fbParam.Add(new FbParameter("@equipamento", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Equipamento;

            // Define Observacao
            fbParam.Add(new FbParameter("@observacao", FbDbType.VarChar));
            fbParam[fbParam.Count - 1].Value = Observacao;

        }

        /// <summary>
        /// Popula os dados da Licene_Item
        /// </summary>
        /// <param name="item"></param>
        private void PopulaObjeto(DataRowView item)
        {
            // A null row leaves every property unchanged.
            if (item != null)
            {
                this.ID = (int)item["id"];
                this.ID_Licenca  = (int)item["id_licenca"];
                this.Data = (item["data"].Equals(System.DBNull.Value) ? System.DateTime.MinValue : (DateTime)item["data"]);
                this.Equipamento = (item["equipamento"].Equals(System.DBNull.Value) ? "" : (string)item["equipamento"]);
                this.Observacao = (item["observacao"].Equals(System.DBNull.Value) ? "" : (string)item["observacao"]);
                this.Comp_Key = (item["comp_key"].Equals(System.DBNull.Value) ? "" : (string)item["comp_key"]);
            }
        }

        #endregion
    }
}
