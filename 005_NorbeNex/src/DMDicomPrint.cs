/*
 * Keeps DICOM print settings in a DMPrint section of the shared XmlDocument: server address and
 * port, calling and called AE titles, film size, display format and orientation. Each setter
 * stores its field and writes the value back with SetData. When a DMPrint element exists, the
 * constructor loads the section, taking strings as stored and falling back to port 104 when the
 * port does not parse. Otherwise CreateXML adds the section holding the field initial values.
 */
using System.Windows.Forms;
using System.Xml;

namespace NorbeNex
{
    public class DMDicomPrint : DMConfigBase
    {
        private string _address = "";
        private string _callingAE = "";
        private string _calledAE = "";
        private string _filmSize = "8INX10IN";
        /// <summary>
        /// The doubled backslash is a C# escape, so the stored text contains a single backslash:
        /// STANDARD\1,1.
        /// </summary>
        private string _format = "STANDARD\\1,1";
        private string _orientation = "LANDSCAPE";
        /// <summary>
        /// 104 is the well-known DICOM port and is also the constructor's parse fallback.
        /// </summary>
        private int _port = 104;
        
        #region Attributes

        /// <summary>
        /// No validation: any string is stored and written. Assigning null throws at
        /// value.ToString() after the field has already changed.
        /// </summary>
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                this.SetData(this.xmlDoc, "DMPrint", "Address", value.ToString());
            }
        }
        /// <summary>
        /// Application Entity (AE) title of the SCU
        /// </summary>
        public string CallingAE
        {
            get { return _callingAE; }
            set
            {
                _callingAE = value;
                this.SetData(this.xmlDoc, "DMPrint", "CallingAE", value.ToString());
            }
        }
        /// <summary>
        /// Application Entity (AE) title of the SCP
        /// </summary>
        public string CalledAE
        {
            get { return _calledAE; }
            set
            {
                _calledAE = value;
                this.SetData(this.xmlDoc, "DMPrint", "CalledAE", value.ToString());
            }
        }
        /// <summary>
        /// Film size: 8INX10IN, 10INX12IN, 11INX14IN, 14INX14IN, 14INX17IN, 24CMX24CM or 24CMX30CM
        /// </summary>
        public string FilmSize
        {
            get { return _filmSize; }
            set
            {
                _filmSize = value;
                this.SetData(this.xmlDoc, "DMPrint", "FilmSize", value.ToString());
            }
        }
        /// <summary>
        /// Image Display Format: STANDARD\1,1 - image without annotations
        //                        STANDARD\2,2 - image with annotations
        /// </summary>
        public string Format
        {
            get { return _format; }
            set 
            { 
                _format = value;
                this.SetData(this.xmlDoc, "DMPrint", "Format", value.ToString());
            }
        }
        /// <summary>
        /// Film orientation: PORTRAIT or LANDSCAPE
        /// </summary>
        public string Orientation
        {
            get { return _orientation; }
            set 
            { 
                _orientation = value;
                this.SetData(this.xmlDoc, "DMPrint", "Orientation", value.ToString());
            }
        }
        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                this.SetData(this.xmlDoc, "DMPrint", "Port", value.ToString());
            }
        }

        #endregion Attributes
        #region Methods

        public DMDicomPrint(XmlDocument xmlDoc)
        {
            // Set before the setters below run, since each of them writes through xmlDoc.
            this.xmlDoc = xmlDoc;

            if (xmlDoc.GetElementsByTagName("DMPrint").Count > 0)
            {
                // String values are taken as stored, with no defaults, and each setter writes its
                // value back to the node unchanged.
                this.Address = GetData(xmlDoc, "DMPrint", "Address");
                this.CalledAE = GetData(xmlDoc, "DMPrint", "CalledAE");
                this.CallingAE = GetData(xmlDoc, "DMPrint", "CallingAE");
                this.FilmSize = GetData(xmlDoc, "DMPrint", "FilmSize");
                this.Format = GetData(xmlDoc, "DMPrint", "Format");
                this.Orientation = GetData(xmlDoc, "DMPrint", "Orientation");
                // A valid port goes straight into the field without a write-back; text that is not
                // an integer leaves 0, and the setter replaces it with 104.
                if (!int.TryParse(GetData(xmlDoc, "DMPrint", "Port"), out _port))
                    Port = 104;
            }
            else
            {
                CreateXML(ref xmlDoc);
            }
        }

        /// <summary>
        /// Creates the DMPrint node and one child per setting from the current values. On the
        /// constructor's else path these are the field initializers, so the port is written as 104
        /// and the film size as 8INX10IN. Nothing is reassigned afterwards.
        /// </summary>
        public void CreateXML(ref XmlDocument xmlDoc)
        {
            XmlNode xmlNode = this.CreateType(ref xmlDoc, "DMPrint");

            this.CreateNode(ref xmlDoc, xmlNode, "Address", this.Address);
            this.CreateNode(ref xmlDoc, xmlNode, "CallingAE", this.CallingAE);
            this.CreateNode(ref xmlDoc, xmlNode, "CalledAE", this.CalledAE);
            this.CreateNode(ref xmlDoc, xmlNode, "FilmSize", this.FilmSize);
            this.CreateNode(ref xmlDoc, xmlNode, "Format", this.Format);
            this.CreateNode(ref xmlDoc, xmlNode, "Orientation", this.Orientation);
            this.CreateNode(ref xmlDoc, xmlNode, "Port", this.Port.ToString());
        }

        #endregion Methods
    }
}
