/*
 * Holds the FitComm settings of a shared XmlDocument as typed fields and keeps each one mirrored
 * in that document. The constructor takes one of two paths. If a FitComm section exists, it parses
 * each child into its backing field. If not, it calls CreateXML to build the section from the
 * xRayFit values of GetDefaultValues. Every property setter updates its field and then writes the
 * value back through SetData, so field and document stay in step after any assignment.
 */
using System.Xml;

namespace NorbeNex
{
	/// <summary>
	/// Configuração do sensor RetVisorS (FIT): seção FitComm do DMConfig.xml.
	/// Valores iniciais de DMConfigBase.GetDefaultValues(xRayFit); cada setter grava no documento.
	/// </summary>
	public class DMFitComm : DMConfigBase
	{
		/// <summary>
		/// Each property below follows one pattern: the getter returns the cached field without
		/// reading the document, and the setter writes value.ToString(), so bools are stored as
		/// "True"/"False", which bool.TryParse reads back in the constructor.
		/// </summary>
		private bool _enabled = true;
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; SetData(xmlDoc, "FitComm", "Enabled", value.ToString()); }
		}

		private int _timeOut;
		public int TimeOut
		{
			get { return _timeOut; }
			set { _timeOut = value; SetData(xmlDoc, "FitComm", "TimeOut", value.ToString()); }
		}

		private bool _printDate;
		public bool PrintDate
		{
			get { return _printDate; }
			set { _printDate = value; SetData(xmlDoc, "FitComm", "PrintDate", value.ToString()); }
		}

		private bool _printLogo;
		public bool PrintLogo
		{
			get { return _printLogo; }
			set { _printLogo = value; SetData(xmlDoc, "FitComm", "PrintLogo", value.ToString()); }
		}

		private int _gamma;
		public int Gamma
		{
			get { return _gamma; }
			set { _gamma = value; SetData(xmlDoc, "FitComm", "Gamma", value.ToString()); }
		}

		private int _brightness;
		public int Brightness
		{
			get { return _brightness; }
			set { _brightness = value; SetData(xmlDoc, "FitComm", "Brightness", value.ToString()); }
		}

		private int _contrast;
		public int Contrast
		{
			get { return _contrast; }
			set { _contrast = value; SetData(xmlDoc, "FitComm", "Contrast", value.ToString()); }
		}

		private int _correction;
		public int Correction
		{
			get { return _correction; }
			set { _correction = value; SetData(xmlDoc, "FitComm", "Correction", value.ToString()); }
		}

		private bool _simulator;
		public bool Simulator
		{
			get { return _simulator; }
			set { _simulator = value; SetData(xmlDoc, "FitComm", "Simulator", value.ToString()); }
		}

		private int _interval;
		public int Interval
		{
			get { return _interval; }
			set { _interval = value; SetData(xmlDoc, "FitComm", "Interval", value.ToString()); }
		}

		private int _preEqualize;
		public int PreEqualize
		{
			// Rescales the stored 0 to 200 setting onto 0 to 65535 with integer arithmetic: 100
			// gives 6553500 / 200 = 32767 (the half is dropped), 200 gives 65535 and 0 gives 0.
			// The setter takes the unscaled value, so getter and setter are not inverses.
			get { return _preEqualize * 65535 / 200; }
			set { _preEqualize = value; SetData(xmlDoc, "FitComm", "PreEqualize", value.ToString()); }
		}

		/// <summary>
		/// Returns the value as stored in the document, e.g. 100 rather than the 32767 that
		/// PreEqualize reports.
		/// </summary>
		public int PreEqualizeConfig
		{
			get { return _preEqualize; }
		}

		private bool _advSetting;
		public bool AdvSetting
		{
			get { return _advSetting; }
			set { _advSetting = value; SetData(xmlDoc, "FitComm", "AdvSetting", value.ToString()); }
		}

		private bool _applyFilters;
		public bool ApplyFilters
		{
			get { return _applyFilters; }
			set { _applyFilters = value; SetData(xmlDoc, "FitComm", "ApplyFilters", value.ToString()); }
		}

		private int _threshold;
		public int Threshold
		{
			get { return _threshold; }
			set { _threshold = value; SetData(xmlDoc, "FitComm", "Threshold", value.ToString()); }
		}

		/// <summary>
		/// Builds the FitComm element with one child per setting, then assigns every property, so
		/// the backing fields hold the defaults and each node is written again through SetData.
		/// Enabled is written as bool.TrueString and set to true directly rather than taken from
		/// GetDefaultValues. The parameter shadows the inherited xmlDoc field: CreateType and
		/// CreateNode write into the passed document while the setters write through the field, and
		/// the constructor makes both the same object.
		/// </summary>
		public void CreateXML(ref XmlDocument xmlDoc)
		{
			XmlNode el = CreateType(ref xmlDoc, "FitComm");
			CreateNode(ref xmlDoc, el, "Enabled", bool.TrueString);
			CreateNode(ref xmlDoc, el, "TimeOut", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropTimeout).ToString());
			CreateNode(ref xmlDoc, el, "PrintDate", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintDate).ToString());
			CreateNode(ref xmlDoc, el, "PrintLogo", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintLogo).ToString());
			// Gamma, Brightness, Contrast, Correction and PreEqualize use the CreateNode overload
			// that also takes a text giving the accepted range and default; the constructor passes
			// the identical text to GetData for these keys.
			CreateNode(ref xmlDoc, ref el, "Gamma", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropGamma).ToString(), "Gamma - Values between -60 and 500 / default = 100");
			CreateNode(ref xmlDoc, ref el, "Brightness", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropBrightness).ToString(), "Brightness - Values between -255 and 255 / default = 0");
			CreateNode(ref xmlDoc, ref el, "Contrast", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropContrast).ToString(), "Contrast - Values between -100 and 100 / default = 0");
			CreateNode(ref xmlDoc, ref el, "Correction", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropCorrection).ToString(), "% Factor Correction - Values between 1 and 100 / default = 100");
			CreateNode(ref xmlDoc, el, "Simulator", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropSimulator).ToString());
			CreateNode(ref xmlDoc, el, "Interval", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropInterval).ToString());
			CreateNode(ref xmlDoc, ref el, "PreEqualize", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPreEqualize).ToString(), "Remap Intensity before filters - Values between 0 and 200 / default = 100");
			CreateNode(ref xmlDoc, el, "AdvSetting", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropAdvSetting).ToString());
			CreateNode(ref xmlDoc, el, "ApplyFilters", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropApplyFilters).ToString());
			CreateNode(ref xmlDoc, el, "Threshold", GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropThreshold).ToString());
			Enabled = true;
			// The defaults come back as object and are cast to each property's type; they are the
			// same lookups whose string form was written to the nodes above.
			TimeOut = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropTimeout);
			PrintDate = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintDate);
			PrintLogo = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintLogo);
			Gamma = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropGamma);
			Brightness = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropBrightness);
			Contrast = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropContrast);
			Correction = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropCorrection);
			Simulator = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropSimulator);
			Interval = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropInterval);
			PreEqualize = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPreEqualize);
			AdvSetting = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropAdvSetting);
			ApplyFilters = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropApplyFilters);
			Threshold = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropThreshold);
		}

		public DMFitComm(XmlDocument xmlDoc)
		{
			// Stored first because every setter writes through this field, including the fallback
			// assignments below and those inside CreateXML.
			this.xmlDoc = xmlDoc;
			// Counts FitComm elements anywhere in the document; one or more means the section is
			// read, none means it is created with defaults.
			if (xmlDoc.GetElementsByTagName("FitComm").Count > 0)
			{
				// Each key is parsed straight into its backing field, so a successful read does
				// not write to the document. Only when the text does not parse does the fallback
				// go through the setter, which overwrites the 0 or false that TryParse left and
				// writes the default back. For example, a TimeOut of "abc" leaves _timeOut at 0,
				// then TimeOut is assigned the xRayFit default and the node is rewritten.
				if (!bool.TryParse(GetData(xmlDoc, "FitComm", "Enabled"), out _enabled)) Enabled = true;
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "TimeOut"), out _timeOut)) TimeOut = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropTimeout);
				if (!bool.TryParse(GetData(xmlDoc, "FitComm", "PrintDate"), out _printDate)) PrintDate = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintDate);
				if (!bool.TryParse(GetData(xmlDoc, "FitComm", "PrintLogo"), out _printLogo)) PrintLogo = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintLogo);
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "Gamma", "Gamma - Values between -60 and 500 / default = 100"), out _gamma)) Gamma = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropGamma);
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "Brightness", "Brightness - Values between -255 and 255 / default = 0"), out _brightness)) Brightness = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropBrightness);
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "Contrast", "Contrast - Values between -100 and 100 / default = 0"), out _contrast)) Contrast = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropContrast);
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "Correction", "% Factor Correction - Values between 1 and 100 / default = 100"), out _correction)) Correction = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropCorrection);
				if (!bool.TryParse(GetData(xmlDoc, "FitComm", "Simulator"), out _simulator)) Simulator = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropSimulator);
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "Interval"), out _interval)) Interval = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropInterval);
				// The unscaled 0 to 200 value is kept here; scaling happens only in the
				// PreEqualize getter.
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "PreEqualize", "Remap Intensity before filters - Values between 0 and 200 / default = 100"), out _preEqualize)) PreEqualize = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPreEqualize);
				if (!bool.TryParse(GetData(xmlDoc, "FitComm", "AdvSetting"), out _advSetting)) AdvSetting = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropAdvSetting);
				if (!bool.TryParse(GetData(xmlDoc, "FitComm", "ApplyFilters"), out _applyFilters)) ApplyFilters = (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropApplyFilters);
				if (!int.TryParse(GetData(xmlDoc, "FitComm", "Threshold"), out _threshold)) Threshold = (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropThreshold);
			}
			else
			{
				// With no FitComm section, every field comes from defaults and the section is
				// added to the passed document.
				CreateXML(ref xmlDoc);
			}
		}
	}
}
