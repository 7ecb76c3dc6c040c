using System.Xml;

namespace NorbeNex
{
    /// <summary>
    /// Settings of the Twain section. Each setter also writes the value to the XML.
    /// </summary>
    public class DMTwain : DMConfigBase
    {
        ///<summary>
        ///True when the user wants to open twain internal ui
        ///<para />Default value is true
        ///</summary>
        private bool _twainShow = true;
        public bool TwainShow
        {
            get { return _twainShow; }
            set { _twainShow = value; SetData(xmlDoc, "Twain", "TwainShow", value.ToString()); }
        }

        private bool _twainModal = true;
        public bool TwainModal
        {
            get { return _twainModal; }
            set { _twainModal = value; SetData(xmlDoc, "Twain", "TwainModal", value.ToString()); }
        }
        ///<summary>
        ///True when the user wants to keep the driver open
        ///<para />Default value is false
        ///</summary>
        private bool _twainKeepOpen = false;
        public bool TwainKeepOpen
        {
            get { return _twainKeepOpen; }
            set { _twainKeepOpen = value; SetData(xmlDoc, "Twain", "TwainKeepOpen", value.ToString()); }
        }

        ///<summary>
        ///True when the user wants to preview the image in Twain internal ui
        ///<para />Default value is false
        ///</summary>
        private bool _twainApplyFilters = false;
        public bool TwainApplyFilters
        {
            get { return _twainApplyFilters; }
            set { _twainApplyFilters = value; SetData(xmlDoc, "Twain", "TwainApplyFilters", value.ToString()); }
        }

        ///<summary>
        ///True when the user wants to connect to a twain api instead of twain, false the twain connect to a twain 32 driver
        ///<para />Default value is false
        ///</summary>
        private bool _twainApi = false;
        public bool TwainApi
        {
            get { return _twainApi; }
            set { _twainApi = value; SetData(xmlDoc, "Twain", "TwainApi", value.ToString()); }
        }

        /// <summary>
        /// Writes the current field values, which at construction are the field initializers. The
        /// setters are not called, so no SetData runs here.
        /// </summary>
        public void CreateXML(ref XmlDocument xmlDoc)
        {
            XmlNode el = CreateType(ref xmlDoc, "Twain");
            CreateNode(ref xmlDoc, el, "TwainShow", TwainShow.ToString());
            CreateNode(ref xmlDoc, el, "TwainModal", TwainModal.ToString());
            CreateNode(ref xmlDoc, el, "TwainKeepOpen", TwainKeepOpen.ToString());
            CreateNode(ref xmlDoc, el, "TwainApplyFilters", TwainApplyFilters.ToString());
            CreateNode(ref xmlDoc, el, "TwainApi", TwainApi.ToString());
        }
        public DMTwain(XmlDocument xmlDoc)
        {
            this.xmlDoc = xmlDoc;
            // When the section exists, every value is read through StringToBool and rewritten by
            // its setter. The field initializers act as defaults only when the section is created.
            if (xmlDoc.GetElementsByTagName("Twain").Count > 0)
            {
                TwainShow = StringToBool(GetData(xmlDoc, "Twain", "TwainShow"));
                TwainModal = StringToBool(GetData(xmlDoc, "Twain", "TwainModal"));
                TwainKeepOpen = StringToBool(GetData(xmlDoc, "Twain", "TwainKeepOpen"));
                TwainApplyFilters = StringToBool(GetData(xmlDoc, "Twain", "TwainApplyFilters"));
                TwainApi = StringToBool(GetData(xmlDoc, "Twain", "TwainApi"));
            }
            else
            {
                // Only reached when the document has no Twain element.
                CreateXML(ref xmlDoc);
            }
        }
    }
}
