/*
 * Holds the application-level settings kept as children of the APPLICATION element in a shared
 * configuration XmlDocument. Each property setter updates its backing field and then writes the
 * same value through the base SetData, which raises DataChanged when the matching child exists.
 * The constructor reads stored values back through GetData when an APPLICATION element is present;
 * otherwise CreateXML builds the element and its children. DataBaseComp is the only value stored
 * encrypted, as a boolean word followed by the date it was set.
 */
using System.Xml;
using System;
using System.Windows.Forms;
using MultiLang;
using System.Globalization;

namespace NorbeNex
{
    public class DMApplication : DMConfigBase
    {
        /// <summary>
        /// Starts as the process working directory; the constructor assigns it again and may then
        /// replace it with the stored RootDir.
        /// </summary>
        private string _rootDir = Environment.CurrentDirectory;
        private int _lastCode = 1;
        /// <summary>
        /// -1 is the value used when no stored App_Version text parses as an integer.
        /// </summary>
        private int _app_version = -1;
        private string _language;
        private string _lastRemove = "";
        private string _localReadOnly = "";
        private bool _isDICOMPrint = false;
        /// <summary>
        /// Holds the encrypted Base64 text exactly as stored in the XML; only the DataBaseComp
        /// property decrypts it.
        /// </summary>
        private string _dataBaseComp;

        public string RootDir
        {
            get { return _rootDir; }
            set
            {
                _rootDir = value;
                // SetData only changes an existing RootDir child, so while the APPLICATION element
                // or that child is missing, only the field changes.
                SetData(xmlDoc, "APPLICATION", "RootDir", value.ToString());
            }
        }

        public int LastCode
        {
            get { return _lastCode; }
            set
            {
                _lastCode = value;
                SetData(xmlDoc, "APPLICATION", "LastCode", value.ToString());
            }
        }

        public string Language
        {
            get { return _language; }
            set
            {
                _language = value;
                SetData(xmlDoc, "APPLICATION", "Language", value);
            }
        }

        public bool isDICOMPrint
        {
            get
            {
                return _isDICOMPrint;
            }
            set
            {
                _isDICOMPrint = value;

                //Sempre que for true o APP_Version passa a ser 4
                if (value) App_Version = 4;

                SetData(xmlDoc, "APPLICATION", "isDICOMPrint", value.ToString());
            }
        }

        public int App_Version
        {
            get { return _app_version; }
            set
            {
                // Any other value, including -1, is stored and written unchanged.
                if (value == 16) //Se APP_Version for 16 atualizar para 4;
                {
                    _app_version = 4;
                    SetData(xmlDoc, "APPLICATION", "App_Version", "4");
                }
                else
                { 
                    _app_version = value;
                    SetData(xmlDoc, "APPLICATION", "App_Version", value.ToString()); 
                }
            }
        }

        public string LastRemove
        {
            get { return _lastRemove; }
            set
            {
                _lastRemove = value;
                SetData(xmlDoc, "APPLICATION", "LastRemove", value);
            }
        }

        public string LocalReadOnly
        {
            get { return _localReadOnly; }
            set
            {
                _localReadOnly = value;
                SetData(xmlDoc, "APPLICATION", "LocalReadOnly", value);
            }
        }

        public bool DataBaseComp
        {
            get
            {
                // Encrypt and Decrypt derive their key from the current content of IVa, so the
                // getter and the setter must both assign this same table before calling them.
                IVa = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                // Decrypt returns an empty string on any failure, such as an empty or non-Base64
                // field, which then fails the length test and yields false.
                var data = Decrypt(_dataBaseComp, "DMApplication");
                DateTime dateTime;
                // The plain text must be a boolean word followed by a ten-character dd/MM/yyyy
                // date; the length test keeps a non-empty prefix, and if either part fails to
                // parse the result is false.
                if (data.Length > 10 && DateTime.TryParseExact(data.Substring(data.Length - 10), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    bool value;
                    if(bool.TryParse(data.Substring(0, data.Length - 10), out value))
                        return value;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                IVa = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                // Today's date is appended in invariant dd/MM/yyyy form so the getter can strip
                // and check that ten-character suffix; if encryption fails, an empty string is
                // stored and written.
                _dataBaseComp = Encrypt(value.ToString() + DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "DMApplication");

                SetData(xmlDoc, "APPLICATION", "DataBaseComp", _dataBaseComp);
            }
        }

        public void CreateXML(ref XmlDocument xmlDoc, string strPath)
        {
            try
            {
                XmlNode _nodeType = CreateType(ref xmlDoc, "APPLICATION");
                // RootDir is written from the current directory, not from _rootDir.
                CreateNode(ref xmlDoc, _nodeType, "RootDir", Environment.CurrentDirectory);
                CreateNode(ref xmlDoc, _nodeType, "LastCode", LastCode.ToString());
                CreateNode(ref xmlDoc, _nodeType, "Language", ml.ml_string(7, "pt-BR"));
                CreateNode(ref xmlDoc, _nodeType, "isDICOMPrint", isDICOMPrint.ToString());
                CreateNode(ref xmlDoc, _nodeType, "App_Version", App_Version.ToString());
                CreateNode(ref xmlDoc, _nodeType, "LastRemove", LastRemove);
                CreateNode(ref xmlDoc, _nodeType, "LocalReadOnly", LocalReadOnly);
                // The node is created with plain text first because the DataBaseComp setter on the
                // next line only updates an existing child; it then replaces this text with the
                // encrypted form.
                CreateNode(ref xmlDoc, _nodeType, "DataBaseComp", bool.FalseString);
                DataBaseComp = false;
            }
            catch
            {
            }
        }
        public DMApplication(XmlDocument xmlDoc, string strPath)
        {
            try
            {
                _rootDir = Environment.CurrentDirectory;
                this.xmlDoc = xmlDoc;
                // Language is set before any XML is read and is not read back from the APPLICATION
                // element here; if that element does not exist yet, SetData finds nothing and only
                // the field changes.
                Language = ml.ml_string(7, "pt-BR");

                if (xmlDoc.GetElementsByTagName("APPLICATION").Count > 0)
                {
                    RootDir = GetData(xmlDoc, "APPLICATION", "RootDir");
                    // TryParse writes straight into the field without calling the setter; on
                    // failure the field holds 0, and the setter then resets it to 1 and writes
                    // that back. A missing child is created empty by GetData.
                    if (!int.TryParse(GetData(xmlDoc, "APPLICATION", "LastCode"), out _lastCode))
                        LastCode = 1;
                    if (!int.TryParse(GetData(xmlDoc, "APPLICATION", "App_Version"), out _app_version))
                        App_Version = -1;
                    // When the stored flag is true, the isDICOMPrint setter rewrites App_Version
                    // to 4 right after it was loaded.
                    isDICOMPrint = StringToBool(GetData(xmlDoc, "APPLICATION", "isDICOMPrint"));
                    LastRemove = GetData(xmlDoc, "APPLICATION", "LastRemove");
                    LocalReadOnly = GetData(xmlDoc, "APPLICATION", "LocalReadOnly");
                    // Assigned to the field directly, so stored encrypted text is kept as it is;
                    // only an empty value, including a child just created by GetData, is replaced
                    // with freshly encrypted false.
                    _dataBaseComp = GetData(xmlDoc, "APPLICATION", "DataBaseComp");
                    if (_dataBaseComp == "")
                        DataBaseComp = false;
                }
                else
                {
                    // this.xmlDoc and the ref argument refer to the same object, so nodes added
                    // here are visible through the field as well.
                    CreateXML(ref xmlDoc, strPath);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
