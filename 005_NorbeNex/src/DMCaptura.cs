/*
 * Mirrors the CAPTURA section of a shared XmlDocument as typed properties for video size, frame
 * rate and quality, X-ray sensor and emitter, image filter values and extra joystick buttons.
 * Every setter updates its field and then writes the new value back through the base SetData, so
 * the object and the document stay in step after any assignment. The constructor either loads the
 * section, parsing each value and falling back to a fixed default when parsing fails, or, when no
 * CAPTURA element exists, builds the section with CreateXML and then assigns defaults.
 * GetJoyButtonValue and the unsharp helpers turn stored numbers into a joystick button bit and
 * into filter parameters.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace NorbeNex
{
    /// <summary>
    /// Uses the base class's xmlDoc field and its GetData, SetData, CreateType, CreateNode and
    /// StringToBool helpers; xmlDoc has to be assigned before any setter runs, because every setter
    /// writes through it.
    /// </summary>
    public class DMCaptura : DMConfigBase
    {
        #region Atributos

        /// <summary>
        /// Contrast and brightness have no initializer, so they start at 0, the same default that
        /// the constructor fallback and CreateXML apply.
        /// </summary>
        private int _contrast;

        private int _brightness;

        /// <summary>
        /// Apart from Gamma, Contrast and Brightness, setters do no range checks: whatever is
        /// assigned is stored and written to its CAPTURA node as text.
        /// </summary>
        public int ImgMaxSize
        {
            get { return _imgMaxSize; }
            set
            {
                _imgMaxSize = value;
                this.SetData(this.xmlDoc, "CAPTURA", "ImgMaxSize", value.ToString());
            }
        }

        public string LastCamera
        {
            get { return _lastCamera; }
            // Assigning null stores null in the field and then throws NullReferenceException at
            // value.ToString(), before SetData is reached.
            set
            {
                _lastCamera = value;
                this.SetData(this.xmlDoc, "CAPTURA", "LastCamera", value.ToString());
            }
        }

        public string PrefDevice
        {
            get { return _prefDevice; }
            set
            {
                _prefDevice = value;
                this.SetData(this.xmlDoc, "CAPTURA", "PrefDevice", value.ToString());
            }
        }

        public int VideoWidth
        {
            get { return _videoWidth; }
            set
            {
                _videoWidth = value;
                this.SetData(this.xmlDoc, "CAPTURA", "VideoWidth", value.ToString());
            }
        }

        public int VideoHeight
        {
            get { return _videoHeight; }
            set
            {
                _videoHeight = value;
                this.SetData(this.xmlDoc, "CAPTURA", "VideoHeight", value.ToString());
            }
        }

        public int VideoFrameRate
        {
            get { return _videoFrameRate; }
            set
            {
                _videoFrameRate = value;
                this.SetData(this.xmlDoc, "CAPTURA", "VideoFrameRate", value.ToString());
            }
        }

        public int VideoQuality
        {
            get { return _videoQuality; }
            set
            {
                _videoQuality = value;
                this.SetData(this.xmlDoc, "CAPTURA", "VideoQuality", value.ToString());
            }
        }

        public int VideoDuration
        {
            get { return _videoDuration; }
            set
            {
                _videoDuration = value;
                this.SetData(this.xmlDoc, "CAPTURA", "VideoDuration", value.ToString());
            }
        }

        public eXRaySensor XRaySensor
        {
            get { return _xraySensor; }
            set
            {
                _xraySensor = value;
                // The sensor is written as its underlying number rather than the member name;
                // CreateXML writes the name instead, and the constructor's Enum.TryParse accepts
                // either form.
                this.SetData(this.xmlDoc, "CAPTURA", "XRaySensor", ((byte)value).ToString());
            }
        }

        public bool XRayFilterEnable
        {
            get { return _xRayFilterEnable; }
            set
            {
                _xRayFilterEnable = value;
                this.SetData(this.xmlDoc, "CAPTURA", "XRayFilterEnable", value.ToString());
            }
        }

        public int Gamma
        {
            get { return _gamma; }
            set
            {
                // Clamps to -60..500 before storing, so assigning 600 stores and writes 500, and
                // -80 stores -60; a successful parse in the constructor writes to _gamma directly
                // and skips this clamp.
                value = (value <= -60) ? -60 : (value >= 500) ? 500 : value;
                _gamma = value;
                this.SetData(this.xmlDoc, "CAPTURA", "Gamma", value.ToString());
            }
        }

        public int Contrast
        {
            get { return _contrast; }
            set
            {
                // Clamps to -100..100, so 150 becomes 100 and -130 becomes -100 before being
                // stored and written.
                value = (value <= -100) ? -100 : (value >= 100) ? 100 : value;
                _contrast = value;
                this.SetData(this.xmlDoc, "CAPTURA", "Contrast", value.ToString());
            }
        }

        public int Brightness
        {
            get { return _brightness; }
            set
            {
                // Clamps to -255..255, so -300 is stored and written as -255.
                value = (value <= -255) ? -255 : (value >= 255) ? 255 : value;
                _brightness = value;
                this.SetData(this.xmlDoc, "CAPTURA", "Brightness", value.ToString());
            }
        }

        public int MaxImage
        {
            get { return _maxImage; }
            set
            {
                _maxImage = value;
                this.SetData(this.xmlDoc, "CAPTURA", "MaxImage", value.ToString());
            }
        }

        public eXRayEmissor XRayEmissor
        {
            get { return _xrayEmissor; }
            set
            {
                _xrayEmissor = value;
                // Written as its underlying number, like XRaySensor, while CreateXML writes the
                // member name.
                this.SetData(this.xmlDoc, "CAPTURA", "XRayEmissor", ((byte)value).ToString());
            }
        }
        public int IntegrationTime
        {
            get { return _integrationTime; }
            set
            {
                _integrationTime = value;
                this.SetData(this.xmlDoc, "CAPTURA", "IntegrationTime", value.ToString());
            }
        }
        public int Gain
        {
            get { return _gain; }
            set
            {
                _gain = value;
                this.SetData(this.xmlDoc, "CAPTURA", "Gain", value.ToString());
            }
        }
        public int UnSharpRadius
        {
            get { return _unSharpRadius; }
            set
            {
                _unSharpRadius = value;
                this.SetData(this.xmlDoc, "CAPTURA", "UnSharpRadius", value.ToString());
            }
        }
        public int UnSharpIntensity
        {
            get { return _unSharpIntensity; }
            set
            {
                _unSharpIntensity = value;
                this.SetData(this.xmlDoc, "CAPTURA", "UnSharpIntensity", value.ToString());
            }
        }
        public bool AutoEqualize
        {
            get { return _autoEqualize; }
            set
            {
                _autoEqualize = value;
                this.SetData(this.xmlDoc, "CAPTURA", "AutoEqualize", value.ToString());
            }
        }
        public bool ShowOriginal
        {
            get { return _showOriginal; }
            set
            {
                _showOriginal = value;
                this.SetData(this.xmlDoc, "CAPTURA", "ShowOriginal", value.ToString());
            }
        }
        /// <summary>
        /// Holds a button number, not a JoyButtons bit; GetJoyButtonValue converts it, and no range
        /// is enforced when it is set.
        /// </summary>
        public int JoyButtonExtra1
        {
            get { return _joyButtonExtra1; }
            set
            {
                _joyButtonExtra1 = value;
                this.SetData(this.xmlDoc, "CAPTURA", "JoyButtonExtra1", value.ToString());
            }
        }
        public int JoyButtonExtra2
        {
            get { return _joyButtonExtra2; }
            set
            {
                _joyButtonExtra2 = value;
                this.SetData(this.xmlDoc, "CAPTURA", "JoyButtonExtra2", value.ToString());
            }
        }

        /// <summary>
        /// These initial values are what CreateXML's CreateNode calls read when building a new
        /// section; CreateXML then assigns its own defaults, which differ for IntegrationTime
        /// (800), Gain (2) and AutoEqualize (true).
        /// </summary>
        private int _imgMaxSize = 840;
        private string _lastCamera = "";
        private string _prefDevice = "";
        private int _videoWidth = 320;
        private int _videoHeight = 240;
        private int _videoFrameRate = 10;
        private int _videoQuality = 100;
        private int _videoDuration = 20;
        /// <summary>
        /// If the sensor returned by General.GetDefaultSensor has the numeric value 0, xRayFit is
        /// used instead; the same rule is repeated in the constructor fallback and in CreateXML.
        /// </summary>
        private eXRaySensor _xraySensor = (byte)General.GetDefaultSensor() == 0 ? eXRaySensor.xRayFit : General.GetDefaultSensor();
        private bool _xRayFilterEnable = true;
        private int _gamma = 100;
        private int _maxImage = 250;
        /// <summary>
        /// Fields from here on without an initializer start at 0 or false until the constructor or
        /// CreateXML sets them.
        /// </summary>
        private eXRayEmissor _xrayEmissor;
        private int _integrationTime;
        private int _gain;
        private int _unSharpRadius;
        private int _unSharpIntensity;
        private bool _autoEqualize; // Auto Equalization flag
        private bool _showOriginal; //Show original image
        private int _joyButtonExtra1 = 5;
        private int _joyButtonExtra2 = 6;

        #endregion Atributos

        #region Methods

        /// <summary>
        /// A CAPTURA element anywhere in the document selects the load path; otherwise the section
        /// is created and filled with defaults.
        /// </summary>
        public DMCaptura(XmlDocument xmlDoc)
        {
            this.xmlDoc = xmlDoc;
            if (xmlDoc.GetElementsByTagName("CAPTURA").Count > 0)
            {
                // TryParse writes straight into the field, so a valid value is kept without being
                // written back; on failure the field is 0 and the setter stores the default and
                // rewrites the node, so a node holding "abc" ends up as 840.
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "ImgMaxSize"), out _imgMaxSize))
                    this.ImgMaxSize = 840;

                // Strings go through their setters with no default, so each one is written back to
                // its node unchanged.
                LastCamera = GetData(xmlDoc, "CAPTURA", "LastCamera");
                PrefDevice = GetData(xmlDoc, "CAPTURA", "PrefDevice");

                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "VideoWidth"), out _videoWidth))
                    VideoWidth = 320;

                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "VideoHeight"), out _videoHeight))
                    VideoHeight = 240;

                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "VideoFrameRate"), out _videoFrameRate))
                    VideoFrameRate = 10;

                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "VideoQuality"), out _videoQuality))
                    VideoQuality = 100;

                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "VideoDuration"), out _videoDuration))
                    VideoDuration = 20;

                // Enum.TryParse accepts both the member name written by CreateXML and the number
                // written by the XRaySensor setter; on failure the field is left at 0 and the
                // fallback applies the default-sensor rule.
                if (!Enum.TryParse(GetData(xmlDoc, "CAPTURA", "XRaySensor"), out _xraySensor))
                {
                    XRaySensor = (byte)General.GetDefaultSensor() == 0 ? eXRaySensor.xRayFit : General.GetDefaultSensor();
                }
                // Runs whether the value was parsed or came from the fallback: any sensor whose
                // numeric value is 0 at this point, including a stored "0", is replaced by
                // xRayEvo.
                if ((byte)XRaySensor == 0)
                    XRaySensor = eXRaySensor.xRayEvo;
                
                // Booleans have no fallback here; the result is whatever StringToBool returns for
                // the stored text.
                XRayFilterEnable = StringToBool(GetData(xmlDoc, "CAPTURA", "XRayFilterEnable"));

                // The fourth GetData argument is the same descriptive text CreateXML attaches to
                // the node. A parsed value goes into _gamma without the setter's clamp, so a
                // stored 900 stays 900 until Gamma is assigned again; the same holds for Contrast
                // and Brightness.
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "Gamma", "Gamma - Values between -60 and 500 / default = 100"), out _gamma))
                    Gamma = 100;
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "Contrast", "Contrast - Values between -100 and 100 / default = 0"), out _contrast))
                    Contrast = 0;
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "Brightness", "Brightness - Values between -255 and 255 / default = 0"), out _brightness))
                    Brightness = 0;
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "MaxImage"), out _maxImage))
                    MaxImage = 250;

                // On failure the emitter falls back to xRayEmissorAC, the value CreateXML also
                // assigns.
                if (!Enum.TryParse(GetData(xmlDoc, "CAPTURA", "XRayEmissor"), out _xrayEmissor))
                    XRayEmissor = eXRayEmissor.xRayEmissorAC;

                // The fallbacks for integration time and gain (800 and 2) match what CreateXML
                // assigns.
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "IntegrationTime"), out _integrationTime))
                    IntegrationTime = 800;
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "Gain"), out _gain))
                    Gain = 2;             

                // The parse fallbacks here are 30 and 50, while CreateXML assigns 0 to both. A
                // section with unreadable values and a newly built section therefore end with
                // different filter settings.
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "UnSharpRadius", "UnSharp Radius - Values between 1 and 100 / default = 80 / no action = 1"), out _unSharpRadius))
                    UnSharpRadius = 30;
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "UnSharpIntensity", "UnSharp Intensity - Values between 0 and 500 / default = 50 / no action = 0"), out _unSharpIntensity))
                    UnSharpIntensity = 50;

                AutoEqualize = StringToBool(GetData(xmlDoc, "CAPTURA", "AutoEqualize"));
                ShowOriginal = StringToBool(GetData(xmlDoc, "CAPTURA", "ShowOriginal"));
                
                // The descriptive text says 3 to 16, but the value is only parsed, not
                // range-checked; GetJoyButtonValue maps anything outside 1..16 to Button5.
                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "JoyButtonExtra1", "Botões extras para uso do Joystick-  Values between 3 and 16 / default = 5"), out _joyButtonExtra1))
                    JoyButtonExtra1 = 5;

                if (!int.TryParse(GetData(xmlDoc, "CAPTURA", "JoyButtonExtra2", "Botões extras para uso do Joystick-  Values between 3 and 16 / default = 6"), out _joyButtonExtra2))
                    JoyButtonExtra2 = 6;
            }
            else
            {
                // Reached only when the document has no CAPTURA element at all.
                CreateXML(ref xmlDoc);
            }
        }

        /// <summary>
        /// Each member is a single bit, Button n being 1 shifted left by n-1, so Button5 is 0x10
        /// (16) and Button16 is 0x8000; values can be combined or tested as a bit mask.
        /// </summary>
        public enum JoyButtons
        {
            Button1 = 0x00000001,
            Button2 = 0x00000002,
            Button3 = 0x00000004,
            Button4 = 0x00000008,
            Button5 = 0x00000010,
            Button6 = 0x00000020,
            Button7 = 0x00000040,
            Button8 = 0x00000080,
            Button9 = 0x00000100,
            Button10 = 0x00000200,
            Button11 = 0x00000400,
            Button12 = 0x00000800,
            Button13 = 0x00001000,
            Button14 = 0x00002000,
            Button15 = 0x00004000,
            Button16 = 0x00008000
        };

        /// <summary>
        /// Maps a 1-based button number to its bit. For example, 6 gives Button6 (0x20), while 0,
        /// 17 or a negative number keeps the preset Button5.
        /// </summary>
        public JoyButtons GetJoyButtonValue(int joyButtonExtra)
        {
            JoyButtons value = JoyButtons.Button5; // Pre-Set Default

            switch (joyButtonExtra)
            {
                case 1:
                    value = JoyButtons.Button1;
                    break;
                case 2:
                    value = JoyButtons.Button2;
                    break;
                case 3:
                    value = JoyButtons.Button3;
                    break;
                case 4:
                    value = JoyButtons.Button4;
                    break;
                case 5:
                    value = JoyButtons.Button5;
                    break;
                case 6:
                    value = JoyButtons.Button6;
                    break;
                case 7:
                    value = JoyButtons.Button7;
                    break;
                case 8:
                    value = JoyButtons.Button8;
                    break;
                case 9:
                    value = JoyButtons.Button9;
                    break;
                case 10:
                    value = JoyButtons.Button10;
                    break;
                case 11:
                    value = JoyButtons.Button11;
                    break;
                case 12:
                    value = JoyButtons.Button12;
                    break;
                case 13:
                    value = JoyButtons.Button13;
                    break;
                case 14:
                    value = JoyButtons.Button14;
                    break;
                case 15:
                    value = JoyButtons.Button15;
                    break;
                case 16:
                    value = JoyButtons.Button16;
                    break;
            }
            return value;
        }

        /// <summary>
        /// The scale is read back from UnSharpIntensity alone, because SetUnsharpValue stores the
        /// scale there unchanged.
        /// </summary>
        public int GetUnsharpScale()
        {
            return UnSharpIntensity;
        }

        /// <summary>
        /// Returns UnsharpScale as passed; RadiusValue does not change the result.
        /// </summary>
        public int GetUnsharpValue(bool RadiusValue, int UnsharpScale)
        {
            return UnsharpScale;
        }

        /// <summary>
        /// Stores the scale as intensity and maps it linearly onto a radius running from 80 at
        /// scale 0 to 120 at scale 100; both assignments go through setters and so reach the XML.
        /// </summary>
        public void SetUnsharpValue(int UnsharpScale)
        {
            // Convert Scale to UnSharp Filter Parameters
            int RangeMin = 80;
            int RangeMax = 120;
            UnSharpIntensity = UnsharpScale;
            // 40 * scale is computed as an int before dividing by 100f, then rounded. Scale 50
            // gives 2000 / 100 = 20, radius 100; scale 33 gives 13.2, radius 93. For whole scales
            // the fraction is a multiple of 0.4, so no .5 tie occurs. Scales outside 0..100 are
            // not clamped, so -50 gives 60.
            UnSharpRadius = (int)Math.Round((double)((RangeMax - RangeMin) * UnsharpScale / 100f)) + RangeMin;
        }

        /// <summary>
        /// Builds the CAPTURA section from the current property values, which on the constructor's
        /// else path are the field initializers. It then assigns defaults through the setters,
        /// whose SetData calls write into the nodes just created.
        /// </summary>
        public void CreateXML(ref XmlDocument xmlDoc)
        {
            XmlNode xmlNode = this.CreateType(ref xmlDoc, "CAPTURA");

            this.CreateNode(ref xmlDoc, xmlNode, "ImgMaxSize", this.ImgMaxSize.ToString());
            // LastCamera and PrefDevice start as empty text whatever the fields hold.
            this.CreateNode(ref xmlDoc, xmlNode, "LastCamera", "");
            this.CreateNode(ref xmlDoc, xmlNode, "PrefDevice", "");
            this.CreateNode(ref xmlDoc, xmlNode, "VideoWidth", this.VideoWidth.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "VideoHeight", this.VideoHeight.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "VideoFrameRate", this.VideoFrameRate.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "VideoQuality", this.VideoQuality.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "VideoDuration", this.VideoDuration.ToString());
            // The sensor and emitter nodes are written by member name here; their setters below
            // rewrite them as numbers.
            this.CreateNode(ref xmlDoc, xmlNode, "XRaySensor", this.XRaySensor.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "XRayFilterEnable", this.XRayFilterEnable.ToString());
            // The ref overload with a fifth argument attaches the descriptive text that the
            // constructor passes to GetData for the same key.
            this.CreateNode(ref xmlDoc, ref xmlNode, "Gamma", this.Gamma.ToString(), "Gamma - Values between -60 and 500 / default = 100");
            this.CreateNode(ref xmlDoc, ref xmlNode, "Contrast", this.Contrast.ToString(), "Contrast - Values between -100 and 100 / default = 0");
            this.CreateNode(ref xmlDoc, ref xmlNode, "Brightness", this.Brightness.ToString(), "Brightness - Values between -255 and 255 / default = 0");

            this.CreateNode(ref xmlDoc, xmlNode, "MaxImage", this.MaxImage.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "XRayEmissor", this.XRayEmissor.ToString());

            this.CreateNode(ref xmlDoc, xmlNode, "IntegrationTime", this.MaxImage.ToString());
            this.CreateNode(ref xmlDoc, ref xmlNode, "Gain", this.Gain.ToString(), "Gain : 1 (Val=0) / 1.2 (Val=1) / 1.5 (Val=2) / 2.0 (Val=3) / 4.0 (Val=4) / 6.0 (Val=5)");
            this.CreateNode(ref xmlDoc, ref xmlNode, "UnSharpRadius", this.UnSharpRadius.ToString(), "UnSharp Radius - Values between 1 and 100 / default = 80 / no action = 1");
            this.CreateNode(ref xmlDoc, ref xmlNode, "UnSharpIntensity", this.UnSharpIntensity.ToString(), "UnSharp Intensity - Values between 0 and 500 / default = 50 / no action = 0");
            this.CreateNode(ref xmlDoc, xmlNode, "AutoEqualize", this.AutoEqualize.ToString());
            this.CreateNode(ref xmlDoc, xmlNode, "ShowOriginal", this.ShowOriginal.ToString());
            this.CreateNode(ref xmlDoc, ref xmlNode, "JoyButtonExtra1", this.JoyButtonExtra1.ToString(), "Botões extras para uso do Joystick-  Values between 3 and 16 / default = 5");
            this.CreateNode(ref xmlDoc, ref xmlNode, "JoyButtonExtra2", this.JoyButtonExtra2.ToString(), "Botões extras para uso do Joystick-  Values between 3 and 16 / default = 6");

            // From here on every default goes through a setter, replacing both the field and the
            // node value written above.
            this.ImgMaxSize = 840;
            this.VideoWidth = 320;
            this.VideoHeight = 240;
            this.VideoFrameRate = 10;
            this.VideoQuality = 100;
            this.VideoDuration = 20;
            this.XRaySensor = (byte)General.GetDefaultSensor() == 0 ? eXRaySensor.xRayFit : General.GetDefaultSensor();
            this.XRayFilterEnable = true;
            this.Gamma = 100;
            this.Contrast = 0;
            this.Brightness = 0;
            this.MaxImage = 250;
            this.XRayEmissor = eXRayEmissor.xRayEmissorAC;
            this.IntegrationTime = 800;
            this.Gain = 2;
            // The unsharp values are set to 0 here, unlike the 30 and 50 the constructor uses when
            // parsing fails.
            this.UnSharpRadius = 0;
            this.UnSharpIntensity = 0;
            this.AutoEqualize = true;
            this.ShowOriginal = false;
            this.JoyButtonExtra1 = 5;
            this.JoyButtonExtra2 = 6;
        }

        #endregion Methods
    }
}
