/*
 * Holds the EvoComm section of the XML configuration document as typed fields, one per setting,
 * and keeps the two in step. The constructor either reads each key from an existing section or
 * builds the whole section with defaults through CreateXML. When reading, any key that is missing
 * or fails to parse falls back to the sensor default from GetDefaultValues. Every property setter
 * updates its field and immediately writes the string form back into the shared xmlDoc through
 * SetData, so xmlDoc must be assigned before any setter runs. This class only edits the in-memory
 * document.
 */
using System.Xml;

namespace NorbeNex
{
	/// <summary>
	/// Configuração do sensor RetVisor (EVO): seção EvoComm do DMConfig.xml.
	/// Valores iniciais de DMConfigBase.GetDefaultValues(xRayEvo); cada setter grava no documento.
	/// </summary>
	public class DMEvoComm : DMConfigBase
	{
		/// <summary>
		/// The constructor's TryParse calls write these backing fields directly, which bypasses
		/// SetData. Only values that fail to parse go through the setters, so only those are
		/// written back.
		/// </summary>
		private int _timeOut;
		public int TimeOut
		{
			get { return _timeOut; }
			set { _timeOut = value; SetData(xmlDoc, "EvoComm", "TimeOut", value.ToString()); }
		}

		private bool _printDate;
		/// <summary>
		/// Booleans are stored with bool.ToString, giving "True" or "False", which bool.TryParse
		/// reads back regardless of case.
		/// </summary>
		public bool PrintDate
		{
			get { return _printDate; }
			set { _printDate = value; SetData(xmlDoc, "EvoComm", "PrintDate", value.ToString()); }
		}

		private bool _printLogo;
		public bool PrintLogo
		{
			get { return _printLogo; }
			set { _printLogo = value; SetData(xmlDoc, "EvoComm", "PrintLogo", value.ToString()); }
		}

		private int _gamma;
		/// <summary>
		/// Gamma, Brightness, Contrast and Correction carry the ranges quoted in their XML
		/// comments, for example Gamma -60 to 500 with default 100. Neither the setters nor the
		/// constructor clamp them, so any integer in the file is kept as read.
		/// </summary>
		public int Gamma
		{
			get { return _gamma; }
			set { _gamma = value; SetData(xmlDoc, "EvoComm", "Gamma", value.ToString()); }
		}

		private int _brightness;
		public int Brightness
		{
			get { return _brightness; }
			set { _brightness = value; SetData(xmlDoc, "EvoComm", "Brightness", value.ToString()); }
		}

		private int _contrast;
		public int Contrast
		{
			get { return _contrast; }
			set { _contrast = value; SetData(xmlDoc, "EvoComm", "Contrast", value.ToString()); }
		}

		private int _correction;
		public int Correction
		{
			get { return _correction; }
			set { _correction = value; SetData(xmlDoc, "EvoComm", "Correction", value.ToString()); }
		}

		private bool _bining;
		public bool Bining
		{
			get { return _bining; }
			set { _bining = value; SetData(xmlDoc, "EvoComm", "Bining", value.ToString()); }
		}

		private bool _simulator;
		public bool Simulator
		{
			get { return _simulator; }
			set { _simulator = value; SetData(xmlDoc, "EvoComm", "Simulator", value.ToString()); }
		}

		private int _interval;
		public int Interval
		{
			get { return _interval; }
			set { _interval = value; SetData(xmlDoc, "EvoComm", "Interval", value.ToString()); }
		}

		private int _preEqualize;
		/// <summary>
		/// The raw 0–200 setting is rescaled to the 0–65535 range with integer arithmetic. For
		/// example, 200 gives 65535, 100 gives 6553500 / 200 = 32767 after truncation, and 0 gives
		/// 0. The setter takes and stores the raw value, so reading PreEqualize after assigning it
		/// does not return the same number.
		/// </summary>
		public int PreEqualize
		{
			get { return _preEqualize * 65535 / 200; }
			set { _preEqualize = value; SetData(xmlDoc, "EvoComm", "PreEqualize", value.ToString()); }
		}

		/// <summary>
		/// Raw stored value, the same number that is written to and read from the XML, without the
		/// rescaling applied by PreEqualize.
		/// </summary>
		public int PreEqualizeConfig
		{
			get { return _preEqualize; }
		}

		private bool _advSetting;
		public bool AdvSetting
		{
			get { return _advSetting; }
			set { _advSetting = value; SetData(xmlDoc, "EvoComm", "AdvSetting", value.ToString()); }
		}

		private bool _applyFilters;
		public bool ApplyFilters
		{
			get { return _applyFilters; }
			set { _applyFilters = value; SetData(xmlDoc, "EvoComm", "ApplyFilters", value.ToString()); }
		}

		private int _threshold;
		public int Threshold
		{
			get { return _threshold; }
			set { _threshold = value; SetData(xmlDoc, "EvoComm", "Threshold", value.ToString()); }
		}

		/// <summary>
		/// Builds the EvoComm element with one child per setting, each holding its default. The
		/// five nodes created with ref el also get a descriptive text giving the accepted range.
		/// </summary>
		public void CreateXML(ref XmlDocument xmlDoc)
		{
			XmlNode el = CreateType(ref xmlDoc, "EvoComm");
			CreateNode(ref xmlDoc, el, "TimeOut", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropTimeout).ToString());
			CreateNode(ref xmlDoc, el, "PrintDate", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintDate).ToString());
			CreateNode(ref xmlDoc, el, "PrintLogo", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintLogo).ToString());
			CreateNode(ref xmlDoc, ref el, "Gamma", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropGamma).ToString(), "Gamma - Values between -60 and 500 / default = 100");
			CreateNode(ref xmlDoc, ref el, "Brightness", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBrightness).ToString(), "Brightness - Values between -255 and 255 / default = 0");
			CreateNode(ref xmlDoc, ref el, "Contrast", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropContrast).ToString(), "Contrast - Values between -100 and 100 / default = 0");
			CreateNode(ref xmlDoc, ref el, "Correction", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropCorrection).ToString(), "% Factor Correction - Values between 1 and 100 / default = 100");
			CreateNode(ref xmlDoc, el, "Bining", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBining).ToString());
			CreateNode(ref xmlDoc, el, "Simulator", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropSimulator).ToString());
			CreateNode(ref xmlDoc, el, "Interval", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropInterval).ToString());
			CreateNode(ref xmlDoc, ref el, "PreEqualize", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPreEqualize).ToString(), "Remap Intensity before filters - Values between 0 and 200 / default = 100");
			CreateNode(ref xmlDoc, el, "AdvSetting", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropAdvSetting).ToString());
			CreateNode(ref xmlDoc, el, "ApplyFilters", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropApplyFilters).ToString());
			CreateNode(ref xmlDoc, el, "Threshold", GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropThreshold).ToString());
			// After the nodes exist, the same defaults are assigned through the setters so the
			// fields match the document. Each setter also calls SetData, so the value is written a
			// second time.
			TimeOut = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropTimeout);
			PrintDate = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintDate);
			PrintLogo = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintLogo);
			Gamma = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropGamma);
			Brightness = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBrightness);
			Contrast = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropContrast);
			Correction = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropCorrection);
			Bining = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBining);
			Simulator = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropSimulator);
			Interval = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropInterval);
			// PreEqualize receives the raw default here, so the field holds the 0–200 form and the
			// getter rescales it.
			PreEqualize = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPreEqualize);
			AdvSetting = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropAdvSetting);
			ApplyFilters = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropApplyFilters);
			Threshold = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropThreshold);
		}

		/// <summary>
		/// Expects a loaded document. The field is set first because the fallback setters and
		/// CreateXML both write through xmlDoc.
		/// </summary>
		public DMEvoComm(XmlDocument xmlDoc)
		{
			this.xmlDoc = xmlDoc;
			// Any EvoComm element anywhere in the document counts as present. Each key is then
			// read separately, so a file missing only some keys keeps its other values and gets
			// defaults for the rest.
			if (xmlDoc.GetElementsByTagName("EvoComm").Count > 0)
			{
				// On a failed parse, TryParse leaves 0 or false in the field, and the setter then
				// replaces it with the default and writes that to the document. For example, an
				// empty or "abc" TimeOut ends up as the default timeout.
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "TimeOut"), out _timeOut)) TimeOut = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropTimeout);
				if (!bool.TryParse(GetData(xmlDoc, "EvoComm", "PrintDate"), out _printDate)) PrintDate = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintDate);
				if (!bool.TryParse(GetData(xmlDoc, "EvoComm", "PrintLogo"), out _printLogo)) PrintLogo = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintLogo);
				// These reads pass the same descriptive text that CreateXML attaches to the node.
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "Gamma", "Gamma - Values between -60 and 500 / default = 100"), out _gamma)) Gamma = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropGamma);
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "Brightness", "Brightness - Values between -255 and 255 / default = 0"), out _brightness)) Brightness = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBrightness);
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "Contrast", "Contrast - Values between -100 and 100 / default = 0"), out _contrast)) Contrast = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropContrast);
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "Correction", "% Factor Correction - Values between 1 and 100 / default = 100"), out _correction)) Correction = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropCorrection);
				if (!bool.TryParse(GetData(xmlDoc, "EvoComm", "Bining"), out _bining)) Bining = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBining);
				if (!bool.TryParse(GetData(xmlDoc, "EvoComm", "Simulator"), out _simulator)) Simulator = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropSimulator);
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "Interval"), out _interval)) Interval = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropInterval);
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "PreEqualize", "Remap Intensity before filters - Values between 0 and 200 / default = 100"), out _preEqualize)) PreEqualize = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPreEqualize);
				if (!bool.TryParse(GetData(xmlDoc, "EvoComm", "AdvSetting"), out _advSetting)) AdvSetting = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropAdvSetting);
				if (!bool.TryParse(GetData(xmlDoc, "EvoComm", "ApplyFilters"), out _applyFilters)) ApplyFilters = (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropApplyFilters);
				if (!int.TryParse(GetData(xmlDoc, "EvoComm", "Threshold"), out _threshold)) Threshold = (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropThreshold);
			}
			else
			{
				// No section at all: it is created from defaults, which also fills every field
				// through the setters.
				CreateXML(ref xmlDoc);
			}
		}
	}
}
