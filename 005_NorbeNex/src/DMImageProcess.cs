/*
 * Keeps the ImageProcess section of the shared XML settings: each setter updates its field and
 * hands the value to SetData. The constructor reads the section back or, when no ImageProcess
 * element exists, calls CreateXML to write defaults.
 */
using System.Xml;

namespace NorbeNex
{
    public class DMImageProcess : DMConfigBase
    {
        private float _calibration = 30; //30 pixel equal to 1 mm 
        public float Calibration
        {
            get { return _calibration; }
            set { _calibration = value; SetData(xmlDoc, "ImageProcess", "Calibration", value.ToString()); }
        }
        private int _initZoom; 
        public int InitZoom
        {
            get
            {
                // A zoom of 0 or less, including the unset field, is replaced by 50 through the
                // setter, so merely reading InitZoom can write to the document.
                if (_initZoom <= 0) InitZoom = 50;
                return _initZoom;
            }
            set { _initZoom = value; SetData(xmlDoc, "ImageProcess", "InitZoom", value.ToString()); }
        }
        private bool _showImageOriginal;
        public bool ShowImageOriginal
        {
            get { return _showImageOriginal; }
            set 
            {
                _showImageOriginal = value;
                SetData(xmlDoc, "ImageProcess", "ShowImageOriginal", value.ToString());
            }
        }
        private bool _showImageGallery = true;
        public bool ShowImageGallery
        {
            get { return _showImageGallery; }
            set { _showImageGallery = value; SetData(xmlDoc, "ImageProcess", "ShowImageGallery", value.ToString()); }
        }
        public void CreateXML(ref XmlDocument xmlDoc)
        {
            XmlNode el = CreateType(ref xmlDoc, "ImageProcess");
            CreateNode(ref xmlDoc, el, "Calibration", Calibration.ToString());
            // On a fresh instance Calibration gives 30 and the InitZoom getter gives 50, so these
            // nodes receive those defaults.
            CreateNode(ref xmlDoc, el, "InitZoom", InitZoom.ToString());
            CreateNode(ref xmlDoc, el, "ShowImageOriginal", bool.FalseString);
            CreateNode(ref xmlDoc, el, "ShowImageGallery", bool.TrueString);
            ShowImageOriginal = false;
            ShowImageGallery = true;
        }
        public DMImageProcess(XmlDocument xmlDoc)
        {
            this.xmlDoc = xmlDoc;
            if (xmlDoc.GetElementsByTagName("ImageProcess").Count > 0)
            {
                // On success TryParse fills the field directly; on failure the setter stores 30
                // and writes it back. Both the parsing and the setter's ToString use the current
                // culture.
                if(!float.TryParse(GetData(xmlDoc, "ImageProcess", "Calibration"), out _calibration)) Calibration = 30;
                if (!int.TryParse(GetData(xmlDoc, "ImageProcess", "InitZoom"), out _initZoom)) InitZoom = 50;
                
                ShowImageOriginal = StringToBool(GetData(xmlDoc, "ImageProcess", "ShowImageOriginal"));
                // bool.TryParse accepts only True or False, ignoring case; anything else,
                // including an empty value, falls back to true.
                if(!bool.TryParse(GetData(xmlDoc, "ImageProcess", "ShowImageGallery"), out _showImageGallery)) ShowImageGallery = true;
            }
            else
            {
                CreateXML(ref xmlDoc);
            }
        }
    }
}
