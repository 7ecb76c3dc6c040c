using System;
using System.Data;
using System.Globalization;
using System.Xml;

namespace DataBase
{
    /// <summary>
    /// Histórico das licenças: cada linha de LICENCA_HISTORICO é gravada pelas triggers TG_LICENCA_HIST,
    /// TG_LICENCA_IDENTIFICADOR_HIST e TG_LICENCA_ITEM_HIST (Controle.AtualizaBase) com um XML da operação
    /// e o aux (salt) antigo e novo do dump.
    /// </summary>
    public class Licenca_Historico : DataBase
    {
        private int _id;
        private string _historico;
        private byte[] _old_aux;
        private byte[] _new_aux;

        public Licenca_Historico()
        {
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Historico
        {
            get { return _historico; }
            set { _historico = value; }
        }

        public byte[] Old_Aux
        {
            get { return _old_aux; }
            set { _old_aux = value; }
        }

        public byte[] New_Aux
        {
            get { return _new_aux; }
            set { _new_aux = value; }
        }

        public DataView Selecionar()
        {
            DataView dv = GetDataView("select id, data, historico, old_aux, new_aux from licenca_historico order by id", false, null);
            // the grid of frmLicencaHistorico reads the columns as "old_aux"/"new_aux" and needs a column for each:
            // typed object, since a grid makes no column of its own for byte[] under Mono
            DataTable dt = dv.Table.Clone();
            foreach (string aux in new[] { "old_aux", "new_aux" })
            {
                dt.Columns[aux].DataType = typeof(object);
                dt.Columns[aux].ColumnName = aux;
            }
            foreach (DataRow r in dv.Table.Rows) dt.ImportRow(r);
            return dt.DefaultView;
        }

        /// <summary>
        /// Monta o objeto (Licenca, Licenca_Identificador ou Licenca_Item) com os valores novos (isNew) ou antigos do
        /// XML de Historico; operacao recebe o texto de &lt;operacao&gt; (Insert, Update ou Delete).
        /// </summary>
        public object GetHistorico(bool isNew, ref string operacao)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(Historico);
            XmlElement raiz = xml.DocumentElement;
            operacao = Valor(raiz, "operacao", "");
            string prefixo = isNew ? "new_" : "old_";
            byte[] aux = isNew ? New_Aux : Old_Aux;

            switch (raiz.Name)
            {
                case "Licenca":
                    Licenca licenca = new Licenca();
                    licenca.ID = Inteiro(Valor(raiz, "id", prefixo));
                    licenca.Data = Data(Valor(raiz, "data", prefixo));
                    licenca.Observacao = Valor(raiz, "observacao", prefixo);
                    licenca.Dt_Ult_Atualizacao = Data(Valor(raiz, "dt_ult_atualizacao", prefixo));
                    licenca.Resp_Ult_Atualizacao = Valor(raiz, "resp_ult_atualizacao", prefixo);
                    licenca.ID_Licenca_Identificador = Inteiro(Valor(raiz, "id_licenca_identificador", prefixo));
                    if (aux != null && Valor(raiz, "dump", prefixo) != "")
                        licenca.PreparaDados(Valor(raiz, "dump", prefixo), aux);
                    return licenca;
                case "Licenca_Identificador":
                    Licenca_Identificador identificador = new Licenca_Identificador();
                    identificador.ID = Inteiro(Valor(raiz, "id", prefixo));
                    identificador.Data = Data(Valor(raiz, "data", prefixo));
                    if (aux != null && Valor(raiz, "dump", prefixo) != "")
                        identificador.PreparaDados(Valor(raiz, "dump", prefixo), aux);
                    return identificador;
                case "Licenca_Item":
                    Licenca_Item item = new Licenca_Item();
                    item.ID = Inteiro(Valor(raiz, "id", prefixo));
                    item.ID_Licenca = Inteiro(Valor(raiz, "id_licenca", prefixo));
                    item.Data = Data(Valor(raiz, "data", prefixo));
                    item.Comp_Key = Valor(raiz, "comp_key", prefixo);
                    item.Equipamento = Valor(raiz, "equipamento", prefixo);
                    item.Observacao = Valor(raiz, "observacao", prefixo);
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Valor do elemento prefixo + nome; o id de Insert e Delete vem sem prefixo (&lt;id&gt;).
        /// </summary>
        private static string Valor(XmlElement raiz, string nome, string prefixo)
        {
            XmlNode no = raiz.SelectSingleNode(prefixo + nome) ?? raiz.SelectSingleNode(nome);
            return no == null ? "" : no.InnerText;
        }

        private static int Inteiro(string valor)
        {
            int i;
            int.TryParse(valor, out i);
            return i;
        }

        /// <summary>
        /// As triggers gravam as datas como dd/MM/yyyy.
        /// </summary>
        private static DateTime Data(string valor)
        {
            DateTime dt;
            DateTime.TryParseExact(valor, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            return dt;
        }
    }
}
