/*
 * Keeps print layout settings in a Layout section of the shared XmlDocument: whether the logo,
 * address and patient data are printed, the logo file and width, the address text, two PointF
 * positions and an exam-number flag. Setters store the field and write the value back through
 * SetData, and points are saved as PointF.ToString text. When a Layout element exists, the
 * constructor loads every key, with a parse fallback only for LogoWidth. Otherwise CreateXML adds
 * the section holding the field initial values.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NorbeNex
{
    public class DMLayout : DMConfigBase
    {
        private bool _printLogo = true;
        private string _logoImg = "";
        /// <summary>
        /// The default positions, (600,140) for the logo and (1400,140) for the patient data, are
        /// what a newly built section stores.
        /// </summary>
        private PointF _logoPosition = new PointF(600, 140);
        private int _logoWidth = 317;
        private bool _printAddress = true;
        private string _address = "";
        private bool _printPatientData = true;
        private PointF _patientDataPosition = new PointF(1400, 140);
        private bool _exameNumber;
       
        #region Atributos

        public bool PrintLogo
        {
            get { return _printLogo; }
            set
            {
                _printLogo = value;
                this.SetData(this.xmlDoc, "Layout", "PrintLogo", value.ToString());
            }
        }
        public string LogoImg
        {
            get { return _logoImg; }
            set
            {
                _logoImg = value;
                this.SetData(this.xmlDoc, "Layout", "LogoImg", value.ToString());
            }
        }
        public PointF LogoPosition
        {
            get { return _logoPosition; }
            set
            {
                _logoPosition = value;
                // PointF.ToString produces text of the form {X=600, Y=140}, which is what the node
                // holds after a set and after CreateXML.
                this.SetData(this.xmlDoc, "Layout", "LogoPosition", value.ToString());
            }
        }
        public int LogoWidth
        {
            get { return _logoWidth; }
            set
            {
                _logoWidth = value;
                this.SetData(this.xmlDoc, "Layout", "LogoWidth", value.ToString());
            }
        }
        public bool PrintAddress
        {
            get { return _printAddress; }
            set
            {
                _printAddress = value;
                this.SetData(this.xmlDoc, "Layout", "PrintAddress", value.ToString());
            }
        }
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                this.SetData(this.xmlDoc, "Layout", "Address", value.ToString());
            }
        }
        public bool PrintPatientData
        {
            get { return _printPatientData; }
            set
            {
                _printPatientData = value;
                this.SetData(this.xmlDoc, "Layout", "PrintPatientData", value.ToString());
            }
        }
        public PointF PatientDataPosition
        {
            get { return _patientDataPosition; }
            set
            {
                _patientDataPosition = value;
                this.SetData(this.xmlDoc, "Layout", "PatientDataPosition", value.ToString());
            }
        }
        /// <summary>
        /// Se verdadeiro mostra o último exame realizado no paciente.
        /// </summary>
        public bool ExameNumber
        {
            get { return _exameNumber; }
            set
            {
                _exameNumber = value;
                this.SetData(this.xmlDoc, "Layout", "ExameNumber", value.ToString());
            }
        }

        #endregion Atributos

        #region Methods

        public DMLayout(XmlDocument xmlDoc)
        {
            // Assigned first because every setter called below writes through xmlDoc.
            this.xmlDoc = xmlDoc;

            if (xmlDoc.GetElementsByTagName("Layout").Count > 0)
            {
                // Except for LogoWidth, values go through their setters with no fallback, so each
                // is written straight back in the setter's form; a position read through
                // StringToPoint is stored again as PointF text.
                this.Address = GetData(xmlDoc, "Layout", "Address");
                this.LogoImg = GetData(xmlDoc, "Layout", "LogoImg");
                this.LogoPosition = StringToPoint(GetData(xmlDoc, "Layout", "LogoPosition"));
                // A valid width bypasses the setter; text that does not parse leaves 0, and the
                // setter then writes 317.
                if(!int.TryParse(GetData(xmlDoc, "Layout", "LogoWidth"), out _logoWidth))
                    LogoWidth = 317;
                this.PatientDataPosition = StringToPoint(GetData(xmlDoc, "Layout", "PatientDataPosition"));
                this.PrintAddress = StringToBool(GetData(xmlDoc, "Layout", "PrintAddress"));
                this.PrintLogo = StringToBool(GetData(xmlDoc, "Layout", "PrintLogo"));
                this.PrintPatientData = StringToBool(GetData(xmlDoc, "Layout", "PrintPatientData"));
                this.ExameNumber = StringToBool(GetData(xmlDoc, "Layout", "ExameNumber"));
            }
            else
            {
                CreateXML(ref xmlDoc);
            }
        }

        /// <summary>
        /// Writes one child per setting from the current values, booleans as True or False and
        /// points as PointF text. On the constructor's else path these are the field initializers,
        /// so PrintLogo, PrintAddress and PrintPatientData start true and ExameNumber starts false.
        /// </summary>
        public void CreateXML(ref XmlDocument xmlDoc)
        {
            XmlNode xmlNode = this.CreateType(ref xmlDoc, "Layout");

            this.CreateNode(ref xmlDoc, xmlNode, "PrintLogo", this.PrintLogo.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "LogoImg", this.LogoImg);
            this.CreateNode(ref xmlDoc, xmlNode, "LogoPosition", this.LogoPosition.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "LogoWidth", this.LogoWidth.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "PrintAddress", this.PrintAddress.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "Address", this.Address);
            this.CreateNode(ref xmlDoc, xmlNode, "PrintPatientData", this.PrintPatientData.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "PatientDataPosition", this.PatientDataPosition.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "ExameNumber", this.ExameNumber.ToString());
        }

        #endregion Methods
    }
}
