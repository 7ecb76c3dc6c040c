using System.Xml;

namespace NorbeNex
{
    /// <summary>
    /// Seção DataBase do DMConfig.xml: servidor Firebird, porta, pasta (ou alias) dos bancos e o
    /// restante da string de conexão. Cada setter grava no documento (e o DMConfig salva o arquivo).
    /// </summary>
    public class DMDataBase : DMConfigBase
    {
        private string _server = "localhost";
        public string Server
        {
            get { return _server; }
            set { _server = value; SetData(xmlDoc, "DataBase", "Server", value); }
        }

        private int _port = 3050;
        public int Port
        {
            get { return _port; }
            set { _port = value; SetData(xmlDoc, "DataBase", "Port", value.ToString()); }
        }

        ///<summary>
        ///Pasta dos bancos (imagem.fdb, DM.fdb, Video.fdb) ou o alias do banco principal
        ///<para />Default value is Constants.DBAliasDefault
        ///</summary>
        private string _rootDB = Constants.DBAliasDefault;
        public string RootDB
        {
            get { return _rootDB; }
            set { _rootDB = value; SetData(xmlDoc, "DataBase", "RootDB", value); }
        }

        private string _connectionString = "User ID=sysdba;Password=masterkey;Dialect=3;Charset=WIN1252;";
        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; SetData(xmlDoc, "DataBase", "ConnectionString", value); }
        }

        /// <summary>
        /// RootDB sem "\" é um alias do servidor (Constants); com "\" é a pasta dos arquivos .fdb.
        /// </summary>
        public bool RootDBisAlias()
        {
            return RootDB.IndexOf("\\") < 0;
        }

        public void CreateXML(ref XmlDocument xmlDoc, string rootDir)
        {
            XmlNode el = CreateType(ref xmlDoc, "DataBase");
            CreateNode(ref xmlDoc, el, "Server", Server);
            CreateNode(ref xmlDoc, el, "Port", Port.ToString());
            CreateNode(ref xmlDoc, el, "RootDB", RootDB);
            CreateNode(ref xmlDoc, el, "ConnectionString", ConnectionString);
        }

        public DMDataBase(XmlDocument xmlDoc, string rootDir)
        {
            this.xmlDoc = xmlDoc;
            if (xmlDoc.GetElementsByTagName("DataBase").Count > 0)
            {
                string value = GetData(xmlDoc, "DataBase", "Server");
                if (value == "") Server = "localhost"; else _server = value;
                if (!int.TryParse(GetData(xmlDoc, "DataBase", "Port"), out _port)) Port = 3050;
                value = GetData(xmlDoc, "DataBase", "RootDB");
                if (value == "") RootDB = Constants.DBAliasDefault; else _rootDB = value;
                value = GetData(xmlDoc, "DataBase", "ConnectionString");
                if (value == "") ConnectionString = "User ID=sysdba;Password=masterkey;Dialect=3;Charset=WIN1252;"; else _connectionString = value;
            }
            else
            {
                CreateXML(ref xmlDoc, rootDir);
            }
        }
    }
}
