/*
 * Holds the HamaComm section of the shared XML settings document: each property keeps a cached
 * field, and its setter hands the new value to SetData under the "HamaComm" key of the same name.
 * The constructor either reads an existing section or calls CreateXML to build one. When reading,
 * it parses numbers straight into the fields and falls back to defaults from GetDefaultValues for
 * the xRayEvoH sensor. Enabled and AdvSetting are stored as encrypted text ending in a date stamp.
 * Each of them loads its own array into the shared IVa field before every Encrypt or Decrypt call.
 */
using System;
using System.Xml;

namespace NorbeNex
{
	public class DMHamaComm : DMConfigBase
	{
		/// <summary>
		/// Holds the encrypted text as read from or written to the document, not a bool; an empty
		/// string means no value has been stored yet.
		/// </summary>
		private string _enabled = "";
		///<summary>
		///Generated this Key for activate dynamic and multi sensors
		///<para />Default value is True
		///</summary>
		public bool Enabled
		{
			get
			{
				// IVa is base-class state that AdvSetting also sets, with a different array, so it
				// is reloaded right before Decrypt; otherwise the array left by the last
				// AdvSetting call would be used.
				IVa = new byte[] { 6, 186, 50, 69, 239, 224, 81, 208, 162, 59, 33, 196, 14 };
				string result = Decrypt(_enabled, "<encryption-password>");
				DateTime date;
				// The decrypted text must be the bool word followed by a ten-character dd/MM/yyyy
				// stamp: for "True" plus a stamp the length is 14, the last 10 characters parse as
				// a date and the first 4 as true. Text of 10 characters or fewer, or with a bad
				// stamp, yields false.
				if (result.Length > 10 && DateTime.TryParseExact(result.Substring(result.Length - 10), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
				{
					bool ret;
					// A prefix other than True or False (case-insensitive) also gives false, so
					// every malformed value reads as false.
					if (bool.TryParse(result.Substring(0, result.Length - 10), out ret)) return ret;
					else return false;
				}
				else return false;
			}
			set
			{
				IVa = new byte[] { 6, 186, 50, 69, 239, 224, 81, 208, 162, 59, 33, 196, 14 };
				// Appends today's date in invariant culture so the stamp has exactly the format
				// the getter parses back. The ciphertext, not the word True or False, goes both
				// into _enabled and to SetData.
				_enabled = Encrypt(value.ToString() + DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), "<encryption-password>");
				SetData(xmlDoc, "HamaComm", "Enabled", _enabled);
			}
		}

		///<summary>
		///Connection timeout in seconds
		///<para />Default value is 5, this is 5s. It must be between 1 and 60.
		///</summary>
		private int _timeOut = 5;
		public int TimeOut
		{
			get { return _timeOut; }
			set { _timeOut = value; SetData(xmlDoc, "HamaComm", "TimeOut", value.ToString()); }
		}

		private bool _printDate = false;
		public bool PrintDate
		{
			get { return _printDate; }
			set { _printDate = value; SetData(xmlDoc, "HamaComm", "PrintDate", value.ToString()); }
		}

		private bool _printLogo = false;
		public bool PrintLogo
		{
			get { return _printLogo; }
			set { _printLogo = value; SetData(xmlDoc, "HamaComm", "PrintLogo", value.ToString()); }
		}

		///<summary>
		///Effects the image intensity curve
		///<para />Default value is 100 / values between -60 and 500
		///</summary>
		private int _gamma = 0;
		public int Gamma
		{
			get { return _gamma; }
			set { _gamma = value; SetData(xmlDoc, "HamaComm", "Gamma", value.ToString()); }
		}

		///<summary>
		///Brightness - Values between -255 and 255 / default = 0
		///<para />Default value is 0 / values between -255 and 255
		///</summary>
		private int _brightness = 0;
		public int Brightness
		{
			get { return _brightness; }
			set { _brightness = value; SetData(xmlDoc, "HamaComm", "Brightness", value.ToString()); }
		}

		///<summary>
		///Contrast - Values between -100 and 100 / default = 0
		///<para />Default value is 0 / values between -100 and 100
		///</summary>
		private int _contrast = 0;
		public int Contrast
		{
			get { return _contrast; }
			set { _contrast = value; SetData(xmlDoc, "HamaComm", "Contrast", value.ToString()); }
		}

		///<summary>
		///The correction of the detector sensitivity
		///<para />Default value is 100 / values between 1 and 100
		///</summary>
		private int _correction = 0;
		public int Correction
		{
			get { return _correction; }
			set { _correction = value; SetData(xmlDoc, "HamaComm", "Correction", value.ToString()); }
		}

		///<summary>
		///Simulates a X-ray Exposure
		///<para />Default value is false / values between false = Simulation turned off, true = With simulation turned on we do no longer need to put the cable into the Acquistion Box
		///</summary>
		private bool _simulator = false;
		public bool Simulator
		{
			get { return _simulator; }
			set { _simulator = value; SetData(xmlDoc, "HamaComm", "Simulator", value.ToString()); }
		}

		///<summary>
		///Images per second
		///<para />Default value is 7 / values between 3 = 3 Images per second, 4 = 4 Viewpoints per second, 5 = 5 Viewpoints per second, 6 = 6 Viewpoints per second, 7 = 7 Viewpoints per second, 10 = 10 Viewpoints per second, 15 = 15 Viewpoints per second
		///</summary>
		private int _interval = 0;
		public int Interval
		{
			get { return _interval; }
			set { _interval = value; SetData(xmlDoc, "HamaComm", "Interval", value.ToString()); }
		}

		///<summary>
		///Remap Intensity before filters - Values between 0 and 200 / default = 100
		///<para />Default value is 100 / values between 0 and 200
		///</summary>
		private int _preEqualize = 0;
		public int PreEqualize
		{
			// Scales the stored 0–200 setting to 0–65535 with integer division: 100 gives 6553500
			// / 200 = 32767, and 200 gives 65535. The multiplication stays within int only for
			// stored values up to 32768.
			get { return _preEqualize * 65535 / 200; }
			set { _preEqualize = value; SetData(xmlDoc, "HamaComm", "PreEqualize", value.ToString()); }
		}

		/// <summary>
		/// Returns the unscaled 0–200 figure as kept in the document, for callers that need the
		/// setting rather than the scaled value.
		/// </summary>
		public int PreEqualizeConfig
		{
			get { return _preEqualize; }
		}

		///<summary>
		///Apply Advanced settings
		///<para />Default value is False / Values between False / True
		///</summary>
		private string _advSetting = "";
		/// <summary>
		/// Works like Enabled: the document holds encrypted text with a date stamp that is decoded
		/// on every read, using this property's own IVa array.
		/// </summary>
		public bool AdvSetting
		{
			get
			{
				IVa = new byte[] { 1, 190, 20, 50, 171, 250, 172, 2, 37, 241, 21, 18, 65 };
				string result = Decrypt(_advSetting, "<encryption-password>");
				DateTime date;
				if (result.Length > 10 && DateTime.TryParseExact(result.Substring(result.Length - 10), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
				{
					bool ret;
					if (bool.TryParse(result.Substring(0, result.Length - 10), out ret)) return ret;
					else return false;
				}
				else return false;
			}
			set
			{
				IVa = new byte[] { 1, 190, 20, 50, 171, 250, 172, 2, 37, 241, 21, 18, 65 };
				_advSetting = Encrypt(value.ToString() + DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), "<encryption-password>");
				SetData(xmlDoc, "HamaComm", "AdvSetting", _advSetting);
			}
		}

		///<summary>
		///Apply filters or not
		///<para />Default value is False / Values between False / True
		///</summary>
		private bool _applyFilters = false;
		public bool ApplyFilters
		{
			get { return _applyFilters; }
			set { _applyFilters = value; SetData(xmlDoc, "HamaComm", "ApplyFilters", value.ToString()); }
		}

		///<summary>
		///Start Threshold of a valid X-ray exposure
		///<para />Default value is 15 / values between 1 and 1024
		///</summary>
		private int _startThreshold = 0;
		public int StartThreshold
		{
			get
			{
				// Values of 0 or less, and of 1024 or more, are replaced by the xRayEvoH default.
				// Only the field changes here, with no SetData call, so the document keeps its
				// stored text. For example, a stored 1024 reads back as the default, while 1023 is
				// returned as is.
				if (_startThreshold <= 0 || _startThreshold >= 1024) _startThreshold = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropStartThreshold);
				return _startThreshold;
			}
			set { _startThreshold = value; SetData(xmlDoc, "HamaComm", "StartThreshold", value.ToString()); }
		}

		///<summary>
		///End Threshold of a valid X-ray exposure
		///<para />Default value is 25 / values between 1 and 1024
		///</summary>
		private int _endThreshold = 0;
		public int EndThreshold
		{
			get
			{
				// Same range repair as StartThreshold, using the end-threshold default.
				if (_endThreshold <= 0 || _endThreshold >= 1024) _endThreshold = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropEndThreshold);
				return _endThreshold;
			}
			set { _endThreshold = value; SetData(xmlDoc, "HamaComm", "EndThreshold", value.ToString()); }
		}

		///<summary>
		///Configuration used in Dynamic Sensor
		///<para />It can be 0 if Evo is installed and 1 if Evo H is installed
		///</summary>
		private int _configuration = 0;
		public int Configuration
		{
			get { return _configuration; }
			set { _configuration = value; SetData(xmlDoc, "HamaComm", "Configuration", value.ToString()); }
		}

		/// <summary>
		/// Writes every key with its default as text first, then assigns the same defaults through
		/// the properties so the fields match the new nodes.
		/// </summary>
		public void CreateXML(ref XmlDocument xmlDoc)
		{
			XmlNode el = CreateType(ref xmlDoc, "HamaComm");
			// Written as plain "True" here; the Enabled assignment further down passes the
			// encrypted form to SetData for this key.
			CreateNode(ref xmlDoc, el, "Enabled", "True");
			CreateNode(ref xmlDoc, el, "TimeOut", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropTimeout).ToString());
			CreateNode(ref xmlDoc, el, "PrintDate", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPrintDate).ToString());
			CreateNode(ref xmlDoc, el, "PrintLogo", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPrintLogo).ToString());
			// Keys written with this overload carry a description string; the constructor passes
			// the identical string to GetData when reading them.
			CreateNode(ref xmlDoc, ref el, "Gamma", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropGamma).ToString(), "Gamma - Values between -60 and 500 / default = 100");
			CreateNode(ref xmlDoc, ref el, "Brightness", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropBrightness).ToString(), "Brightness - Values between -255 and 255 / default = 0");
			CreateNode(ref xmlDoc, ref el, "Contrast", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropContrast).ToString(), "Contrast - Values between -100 and 100 / default = 0");
			CreateNode(ref xmlDoc, ref el, "Correction", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropCorrection).ToString(), "% Factor Correction - Values between 1 and 100 / default = 100");
			CreateNode(ref xmlDoc, el, "Simulator", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropSimulator).ToString());
			CreateNode(ref xmlDoc, el, "Interval", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropInterval).ToString());
			CreateNode(ref xmlDoc, ref el, "PreEqualize", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPreEqualize).ToString(), "Remap Intensity before filters - Values between 0 and 200 / default = 100");
			// Written as the plain default here; the AdvSetting assignment below passes encrypted
			// text to SetData for this key.
			CreateNode(ref xmlDoc, el, "AdvSetting", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropAdvSetting).ToString());
			CreateNode(ref xmlDoc, el, "ApplyFilters", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropApplyFilters).ToString());
			CreateNode(ref xmlDoc, el, "StartThreshold", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropStartThreshold).ToString());
			CreateNode(ref xmlDoc, el, "EndThreshold", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropEndThreshold).ToString());
			CreateNode(ref xmlDoc, el, "Configuration", DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropConfiguration).ToString());
			// Each assignment goes through its setter, so SetData is called again for every key.
			TimeOut = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropTimeout);
			PrintDate = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPrintDate);
			PrintLogo = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPrintLogo);
			Gamma = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropGamma);
			Brightness = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropBrightness);
			Contrast = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropContrast);
			Correction = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropCorrection);
			Enabled = true;
			Simulator = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropSimulator);
			Interval = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropInterval);
			PreEqualize = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPreEqualize);
			AdvSetting = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropAdvSetting);
			ApplyFilters = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropApplyFilters);
			StartThreshold = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropStartThreshold);
			EndThreshold = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropEndThreshold);
			// Assigned to the field directly, so no SetData call follows; the node written above
			// already holds this default.
			_configuration = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropConfiguration);
		}

		public DMHamaComm(XmlDocument xmlDoc)
		{
			// Stored first because every setter called below passes this.xmlDoc to SetData.
			this.xmlDoc = xmlDoc;
			if (xmlDoc.GetElementsByTagName("HamaComm").Count > 0)
			{
				// Copies the stored ciphertext without decrypting it. Only an empty string
				// triggers Enabled = true, which writes a freshly encrypted value.
				_enabled = GetData(xmlDoc, "HamaComm", "Enabled");
				if (_enabled == "") Enabled = true;

				// int.TryParse writes straight into the field, so a readable number is kept
				// without calling SetData. On failure the field is 0, and the setter stores the
				// default and writes it back. The same pattern repeats for each numeric key below.
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "TimeOut"), out _timeOut)) TimeOut = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropTimeout);
				// Boolean keys go through their setters, so each is written back to the document
				// even when it is unchanged.
				PrintDate = StringToBool(GetData(xmlDoc, "HamaComm", "PrintDate"));
				PrintLogo = StringToBool(GetData(xmlDoc, "HamaComm", "PrintLogo"));
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "Gamma", "Gamma - Values between -60 and 500 / default = 100"), out _gamma)) Gamma = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropGamma);
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "Brightness", "Brightness - Values between -255 and 255 / default = 0"), out _brightness)) Brightness = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropBrightness);
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "Contrast", "Contrast - Values between -100 and 100 / default = 0"), out _contrast)) Contrast = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropContrast);
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "Correction", "% Factor Correction - Values between 1 and 100 / default = 100"), out _correction)) Correction = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropCorrection);
				Simulator = StringToBool(GetData(xmlDoc, "HamaComm", "Simulator"));
                if (!int.TryParse(GetData(xmlDoc, "HamaComm", "Interval"), out _interval)) Interval = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropInterval);
				// The raw 0–200 figure lands in _preEqualize; scaling happens only when the
				// PreEqualize getter is read.
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "PreEqualize"), out _preEqualize)) PreEqualize = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropPreEqualize);
				// Same handling as Enabled: ciphertext is copied as is, and only an empty value is
				// replaced by the encrypted default.
				_advSetting = GetData(xmlDoc, "HamaComm", "AdvSetting");
				if (_advSetting == "") AdvSetting = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropAdvSetting);
                // Empty ApplyFilters text takes the default, whereas PrintDate, PrintLogo and
                // Simulator pass empty text straight to StringToBool.
                if (GetData(xmlDoc, "HamaComm", "ApplyFilters") == "") ApplyFilters = (bool)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropApplyFilters);
				else ApplyFilters = StringToBool(GetData(xmlDoc, "HamaComm", "ApplyFilters"));
				// Any parsed value outside 1–1023 is still replaced with the default later, when
				// the StartThreshold or EndThreshold getter runs.
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "StartThreshold"), out _startThreshold)) StartThreshold = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropStartThreshold);
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "EndThreshold"), out _endThreshold)) EndThreshold = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropEndThreshold);
				if (!int.TryParse(GetData(xmlDoc, "HamaComm", "Configuration"), out _configuration)) Configuration = (int)DMConfigBase.GetDefaultValues(DMConfigBase.eXRaySensor.xRayEvoH, eXRayProp.xRayPropConfiguration);
            }
			else
			{
				// No HamaComm element exists anywhere in the document, so the section is created
				// with defaults.
				CreateXML(ref xmlDoc);
			}
		}
	}
}
