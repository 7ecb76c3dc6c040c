/*
 * Keeps Windows print options in a WinPrint section of the shared XmlDocument: eight boolean
 * switches for annotations, black background, header, marker, saving, printing, save confirmation
 * and IDNomeFile, plus a save folder path. Setters store the field and write the value through
 * SetData, with booleans as True or False. When a WinPrint element exists, the constructor reads
 * every key through the setters with no per-key fallback. Otherwise CreateXML adds the section
 * holding the field initial values.
 */
using System.Windows.Forms;
using System.Xml;

namespace NorbeNex
{
    public class DMWinPrint : DMConfigBase
    {
        /// <summary>
        /// Annotations, BackGroundBlack, Header, Marker and PrintFile start true, and
        /// SavePrintFile, ConfirmSaveFile and IDNomeFile start false; these are the values a newly
        /// built section stores.
        /// </summary>
        private bool _annotations = true;
        private bool _backGroundBlack = true;
        private bool _header = true;
        private bool _marker = true;
        private bool _savePrintFile;
        private bool _PrintFile = true;
        private string _saveFolder = "";
        private bool _confirmSaveFile;
        private bool _idNomeFile;

        #region Attributes

        /// <summary>
        /// Determines if dentition hand is plotted on Print.
        /// </summary>
        public bool Annotations
        {
            get { return _annotations; }
            set
            {
                _annotations = value;
                // bool.ToString writes True or False; that is the text the constructor later hands
                // to StringToBool for this key.
                this.SetData(this.xmlDoc, "WinPrint", "Annotations", value.ToString());
            }
        }

        /// <summary>
        /// Determines if image backGround is black.
        /// </summary>
        public bool BackGroundBlack
        {
            get 
            { 
                return _backGroundBlack; 
            }
            set
            {
                _backGroundBlack = value;
                this.SetData(this.xmlDoc, "WinPrint", "BackGroundBlack", value.ToString());
            }
        }

        /// <summary>
        /// Determines if header is plotted on Print.
        /// </summary>
        public bool Header
        {
            get { return _header; }
            set
            {
                _header = value;
                this.SetData(this.xmlDoc, "WinPrint", "Header", value.ToString());
            }
        }

        /// <summary>
        /// Determines if black marker is plotted on Print.
        /// </summary>
        public bool Marker
        {
            get { return _marker; }
            set
            {
                _marker = value;
                this.SetData(this.xmlDoc, "WinPrint", "Marker", value.ToString());
            }
        }

        /// <summary>
        /// Determines if image is saved to file after print.
        /// </summary>
        public bool SavePrintFile
        {
            get { return _savePrintFile; }
            set
            {
                _savePrintFile = value;
                this.SetData(this.xmlDoc, "WinPrint", "SavePrintFile", value.ToString());
            }
        }
        /// <summary>
        /// Determines if image is printed or only saved to file
        /// </summary>
        public bool PrintFile
        {
            get { return _PrintFile; }
            set
            {
                _PrintFile = value;
                this.SetData(this.xmlDoc, "WinPrint", "PrintFile", value.ToString());
            }
        }
        /// <summary>
        /// Confirm to saving the file.
        /// </summary>
        public bool ConfirmSaveFile
        {
            get { return _confirmSaveFile; }
            set
            {
                _confirmSaveFile = value;
                this.SetData(this.xmlDoc, "WinPrint", "ConfirmSaveFile", value.ToString());
            }
        }

        public string SaveFolder
        {
            get { return _saveFolder; }
            set
            {
                _saveFolder = value;
                // Stored as given, with no check on the path. A null assignment throws at
                // value.ToString() after the field is set.
                this.SetData(this.xmlDoc, "WinPrint", "SaveFolder", value.ToString());
            }
        }

        public bool IDNomeFile
        {
            get { return _idNomeFile; }
            set
            {
                _idNomeFile = value;
                this.SetData(this.xmlDoc, "WinPrint", "IDNomeFile", value.ToString());
            }
        }
        #endregion Attributes

        #region Methods
        public DMWinPrint(XmlDocument xmlDoc)
        {
            // Assigned first because each setter used below writes through xmlDoc.
            this.xmlDoc = xmlDoc;

            if (xmlDoc.GetElementsByTagName("WinPrint").Count > 0)
            {
                // Each value passes straight from StringToBool into its setter, so the node is
                // rewritten as True or False. Unexpected text does not fall back to the field
                // default; the result is whatever StringToBool returns.
                this.Annotations = StringToBool(GetData(xmlDoc, "WinPrint", "Annotations"));
                this.BackGroundBlack = StringToBool(GetData(xmlDoc, "WinPrint", "BackGroundBlack"));
                this.Header = StringToBool(GetData(xmlDoc, "WinPrint", "Header"));
                this.Marker = StringToBool(GetData(xmlDoc, "WinPrint", "Marker"));
                this.SavePrintFile = StringToBool(GetData(xmlDoc, "WinPrint", "SavePrintFile"));
                this.PrintFile = StringToBool(GetData(xmlDoc, "WinPrint", "PrintFile"));
                this.ConfirmSaveFile = StringToBool(GetData(xmlDoc, "WinPrint", "ConfirmSaveFile"));
                // The folder text is taken as stored, with no default applied.
                this.SaveFolder = GetData(xmlDoc, "WinPrint", "SaveFolder");
                this.IDNomeFile = StringToBool(GetData(xmlDoc, "WinPrint", "IDNomeFile"));

            }
            else
            {
                CreateXML(ref xmlDoc);
            }
        }

        /// <summary>
        /// Builds the WinPrint node and its nine children from the current values. Unlike the
        /// capture section, no defaults are reassigned afterwards, so the field initializers are
        /// what a new section holds.
        /// </summary>
        public void CreateXML(ref XmlDocument xmlDoc)
        {
            XmlNode xmlNode = this.CreateType(ref xmlDoc, "WinPrint");

            this.CreateNode(ref xmlDoc, xmlNode, "Annotations", this.Annotations.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "BackGroundBlack", this.BackGroundBlack.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "Header", this.Header.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "Marker", this.Marker.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "SavePrintFile", this.SavePrintFile.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "PrintFile", this.PrintFile.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "ConfirmSaveFile", this.ConfirmSaveFile.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "SaveFolder", this.SaveFolder);
            this.CreateNode(ref xmlDoc, xmlNode, "IDNomeFile", this.IDNomeFile.ToString());
        }

        #endregion Methods
    }
}
