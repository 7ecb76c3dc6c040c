/*
 * Builds a settings dialog that previews gamma, contrast and brightness filters on an image and
 * stores the chosen values for each X-ray sensor in clsGeneral.dmConfig. The constructor copies
 * the supplied image (or a bundled sample), reads preset tables from SDKWizard.xml, sets the radio
 * buttons from the stored configuration and renders a first preview. Presets are indexed by
 * sensor, emitter and level. Choosing a sensor, emitter or level radio copies a preset into the
 * three track bars, while the customize check box lets the user move the bars by hand. Every
 * preview is rebuilt from the unfiltered image kept in pnlPreview.Tag, never from the previous
 * result. Save and OK copy the track bar values back into the configuration section of the
 * selected sensor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using NorbeNex;
using System.Xml;

namespace EvviZa
{
    public partial class frmSdkWizard : Form
    {
        #region Propriedades

        /// <summary>
        /// Setting this to true forces the default preset state: manual mode off, level 3 selected
        /// and filters on. Each assignment raises its control's CheckedChanged handler, so a preset
        /// may be applied and the preview redrawn here. Setting it to false changes nothing else.
        /// CleanRadioSelection also reads it to reselect level 3 and DC after clearing.
        /// </summary>
        public bool isFromConnect
        {
            get
            {
                return _isFromConnect;
            }
            set
            {
                _isFromConnect = value;
                if (isFromConnect)
                {
                    chkCustomize.Checked = false;
                    rdbLevel3.Checked = true;
                    chkApplyFilters1.Checked = true;
                }
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Unfiltered working copy of the image passed to the constructor (or of the sample).
        /// Press-and-hold comparison and reset restore the preview from it.
        /// </summary>
        System.Drawing.Bitmap bmpBuff;
        bool _isFromConnect;

        /// <summary>
        /// Holds the preview image stashed on mouse-down so that mouse-up can put the filtered view
        /// back. It starts as a copy of the sample and is replaced in initClass.
        /// </summary>
        System.Drawing.Image imgBuff = (System.Drawing.Image)Properties.Resources.Sample.Clone();

        /// <summary>
        /// Only read in initClass. While true the wizard panel is filled; otherwise the panel is
        /// hidden and the form is resized. Nothing in this class changes it after initialization.
        /// </summary>
        bool WizardActive = true;

        /// <summary>
        /// Preset tables indexed [emitter, level]. The first index is an eEmissor value (0..2) and
        /// the second is the level 0..4, matching rdbLevel1..rdbLevel5. Entries stay zero when
        /// SDKWizard.xml lacks them or fails to load.
        /// </summary>
        FilterValues[,] EvoEWizard = new FilterValues[3, 5];
        /// <summary>
        /// Serves both the rdbSensorEvoS1 and rdbSensorFit1 buttons, whose Tags are both FitSensor.
        /// </summary>
        FilterValues[,] FitWizard = new FilterValues[3, 5];
        FilterValues[,] EvoHWizard = new FilterValues[3, 5];

        /// <summary>
        /// Member names are used as XML tag names, and the numeric values give the position of the
        /// matching emitter element in the document. Renaming or reordering members therefore
        /// changes what GetXml reads. The values are also stored in the sensor radio Tags.
        /// </summary>
        private enum eSensor
        {
            EvoESensor = 0,
            FitSensor = 1,
            EvoHSensor = 2
        }

        /// <summary>
        /// Names are XML tag names. Values are the first index of the preset tables and are stored
        /// in the emitter radio Tags. The order DC, AC70, AC60 is also the search order in
        /// CheckLevelEmissor.
        /// </summary>
        private enum eEmissor
        {
            DCValues = 0,
            AC70Values = 1,
            AC60Values = 2
        }

        /// <summary>
        /// One preset row. PreEqualize is loaded from XML but is neither applied to the track bars
        /// nor compared when matching presets.
        /// </summary>
        private struct FilterValues
        {
            public int PreEqualize;
            public int Gamma;
            public int Brightness;
            public int Contrast;
        }

        #endregion

        #region Contruction
        /// <summary>
        /// sender is the image to preview; null falls back to the bundled sample.
        /// </summary>
        public frmSdkWizard(System.Drawing.Image sender)
        {
            // Must run first: initClass reads and binds the designer-created controls, and the
            // radio events raised while it sets them need those controls to exist.
            InitializeComponent();

            initClass(sender);
        }

        /// <summary>
        /// Fills the three preset tables from SDKWizard.xml in the application folder, one GetXml
        /// call per sensor/emitter pair.
        /// </summary>
        private void FillWizardValues()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the document's DTDs and external entities are not fetched.
                xmlDoc.XmlResolver = null;
                // ReadAllText throws when the file is missing, and LoadXml throws when it is not
                // well-formed; both land in the catch below.
                xmlDoc.LoadXml(System.IO.File.ReadAllText(Application.StartupPath + "\\SDKWizard.xml"));
                // A failure in any call stops the remaining ones, leaving those tables partly or
                // wholly zero.
                GetXml(xmlDoc, eSensor.EvoESensor, eEmissor.DCValues);
                GetXml(xmlDoc, eSensor.EvoESensor, eEmissor.AC70Values);
                GetXml(xmlDoc, eSensor.EvoESensor, eEmissor.AC60Values);
                GetXml(xmlDoc, eSensor.FitSensor, eEmissor.DCValues);
                GetXml(xmlDoc, eSensor.FitSensor, eEmissor.AC70Values);
                GetXml(xmlDoc, eSensor.FitSensor, eEmissor.AC60Values);
                GetXml(xmlDoc, eSensor.EvoHSensor, eEmissor.DCValues);
                GetXml(xmlDoc, eSensor.EvoHSensor, eEmissor.AC70Values);
                GetXml(xmlDoc, eSensor.EvoHSensor, eEmissor.AC60Values);
            }
            catch
            {
                // Any failure switches the dialog to manual mode for good: customize is forced on
                // and locked, and the level and emitter presets are disabled.
                chkCustomize.Checked = true;
                chkCustomize.Enabled = false;
                pnlLevel.Enabled = false;
                pnlEmissor.Enabled = false;
            }
        }

        /// <summary>
        /// Reads the five level rows for one sensor/emitter pair. The emitter tag (for example
        /// DCValues) is looked up across the whole document, and the element at position
        /// (int)sensor is taken, so the file must list the emitter elements for EvoE, Fit and EvoH
        /// in that order. Each of that element's first five child nodes is one level. Each
        /// grandchild is a field named PreEqualize, Gamma, Brightness or Contrast, and its first
        /// child's text is parsed as an integer.
        /// </summary>
        private void GetXml(XmlDocument xmlDoc, eSensor sensor, eEmissor emissor)
        {
            string strWizardElement = "";
            int intWizardValue = 0;
            // Both tags must appear somewhere, but the sensor tag's contents are never read. Fewer
            // than five level nodes, a field without text or a non-numeric value throws, which
            // FillWizardValues catches.
            if (xmlDoc.GetElementsByTagName(sensor.ToString()).Count > 0 && xmlDoc.GetElementsByTagName(emissor.ToString()).Count > 0)
            {
                for (int intX = 0; intX < 5; intX++)
                {
                    for (int intY = 0; intY < xmlDoc.GetElementsByTagName(emissor.ToString())[(int)sensor].ChildNodes[intX].ChildNodes.Count; intY++)
                    {
                        strWizardElement = xmlDoc.GetElementsByTagName(emissor.ToString())[(int)sensor].ChildNodes[intX].ChildNodes[intY].Name;
                        // Convert.ToInt32 accepts only integers: "120" parses, while "1.2" throws
                        // FormatException.
                        intWizardValue = System.Convert.ToInt32(xmlDoc.GetElementsByTagName(emissor.ToString())[(int)sensor].ChildNodes[intX].ChildNodes[intY].FirstChild.InnerText);
                        // Unknown field names match no branch and are ignored, so extra child
                        // elements do no harm.
                        switch (sensor)
                        {
                            case eSensor.EvoESensor:
                                if (strWizardElement == "PreEqualize")
                                    EvoEWizard[(int)emissor, intX].PreEqualize = intWizardValue;
                                else if (strWizardElement == "Gamma")
                                    EvoEWizard[(int)emissor, intX].Gamma = intWizardValue;
                                else if (strWizardElement == "Brightness")
                                    EvoEWizard[(int)emissor, intX].Brightness = intWizardValue;
                                else if (strWizardElement == "Contrast")
                                    EvoEWizard[(int)emissor, intX].Contrast = intWizardValue;
                                break;
                            case eSensor.FitSensor:
                                if (strWizardElement == "PreEqualize")
                                    FitWizard[(int)emissor, intX].PreEqualize = intWizardValue;
                                else if (strWizardElement == "Gamma")
                                    FitWizard[(int)emissor, intX].Gamma = intWizardValue;
                                else if (strWizardElement == "Brightness")
                                    FitWizard[(int)emissor, intX].Brightness = intWizardValue;
                                else if (strWizardElement == "Contrast")
                                    FitWizard[(int)emissor, intX].Contrast = intWizardValue;
                                break;
                            case eSensor.EvoHSensor:
                                if (strWizardElement == "PreEqualize")
                                    EvoHWizard[(int)emissor, intX].PreEqualize = intWizardValue;
                                else if (strWizardElement == "Gamma")
                                    EvoHWizard[(int)emissor, intX].Gamma = intWizardValue;
                                else if (strWizardElement == "Brightness")
                                    EvoHWizard[(int)emissor, intX].Brightness = intWizardValue;
                                else if (strWizardElement == "Contrast")
                                    EvoHWizard[(int)emissor, intX].Contrast = intWizardValue;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Class Initialize
        /// <summary>
        /// Sets the initial state, and the order matters. The sensor radio is set from config
        /// before the radio Tags exist, so the CheckedChanged handlers raised meanwhile find no
        /// Tags and SetWizardValue falls back to GetValues. The preset tables are only consulted
        /// after FillWizardValues and the Tag assignments.
        /// </summary>
        private void initClass(System.Drawing.Image sender)
        {
            if (sender != null && sender != null)
            {
                // new Bitmap(Image) copies the pixels, so later filtering never touches the
                // caller's image.
                bmpBuff = new System.Drawing.Bitmap(sender);
            }
            else
            {
                bmpBuff = (System.Drawing.Bitmap)Properties.Resources.Sample.Clone();
            }

            // imgBuff starts as an unfiltered copy, so a mouse-up before any mouse-down restores
            // the plain image.
            imgBuff = (System.Drawing.Image)bmpBuff.Clone();
            // First load of the track bars, using whichever sensor radio the designer left checked
            // (rdbSensorEvoH1). It is repeated below after the real sensor is selected.
            GetValues();

            if (WizardActive)
            {
                // BackgroundImage is what is shown, while Tag keeps a separate unfiltered copy
                // that every filter pass starts from.
                pnlPreview.BackgroundImage = (System.Drawing.Image)bmpBuff.Clone();
                pnlPreview.Tag = (System.Drawing.Image)bmpBuff.Clone();

                #region "Wizard e Default"

                // The value labels follow the track bars through data binding, so no handler
                // updates them.
                lblGammaValue1.DataBindings.Add("Text", trbGamma1, "Value");
                lblContrastValue1.DataBindings.Add("Text", trbContrast1, "Value");
                lblBrightnessValue1.DataBindings.Add("Text", trbBrightness1, "Value");

                // At most one of these becomes true, and each true assignment raises
                // rdbSensorEmissor_CheckedChanged. If the stored sensor is none of the four, all
                // stay false and GetValues falls through to the dmEvoComm settings.
                rdbSensorEvo1.Checked = (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EvoESensor);
                rdbSensorEvoS1.Checked = (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.FitSensor);
                rdbSensorEvoH1.Checked = (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EvoHSensor);
                rdbSensorFit1.Checked = (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.FitSensor_USB);

                // Each optional sensor's radio is enabled only while its enable box is checked;
                // the box is then set from the stored flag.
                rdbSensorEvoS1.DataBindings.Add("Enabled", chkEnabledEvoS1, "Checked");
                chkEnabledEvoS1.Checked = clsGeneral.dmConfig.dmFitComm.Enabled;

                rdbSensorEvoH1.DataBindings.Add("Enabled", chkEnabledEvoH1, "Checked");
                chkEnabledEvoH1.Checked = clsGeneral.dmConfig.dmHamaComm.Enabled;

                // The manual track bars and the default button work only in customize mode, and
                // the whole control group works only while filters are on.
                pnlTracks.DataBindings.Add("Enabled", chkCustomize, "Checked");
                btnDefault1.DataBindings.Add("Enabled", chkCustomize, "Checked");
                grbControls1.DataBindings.Add("Enabled", chkApplyFilters1, "Checked");

                pnlWizard.Dock = DockStyle.Fill;
                pnlWizard.BringToFront();

                // Must run before GetLevel, which compares the bars against these tables.
                FillWizardValues();

                // Tags link controls to table indices: levels get 0..4, and sensors and emitters
                // get boxed enum values, which GetTagNumber and SetLevelEmissor unbox as int.
                // Until these are set, the level and emitter handlers skip or fall back.
                rdbLevel1.Tag = 0; pnlLevel1.Tag = 0;
                rdbLevel2.Tag = 1; pnlLevel2.Tag = 1;
                rdbLevel3.Tag = 2; pnlLevel3.Tag = 2;
                rdbLevel4.Tag = 3; pnlLevel4.Tag = 3;
                rdbLevel5.Tag = 4; pnlLevel5.Tag = 4;
                rdbSensorEvo1.Tag = eSensor.EvoESensor;
                rdbSensorEvoS1.Tag = eSensor.FitSensor;
                rdbSensorFit1.Tag = eSensor.FitSensor;
                rdbSensorEvoH1.Tag = eSensor.EvoHSensor;
                rdbDC.Tag = eEmissor.DCValues;
                rdbAC70.Tag = eEmissor.AC70Values;
                rdbAC60.Tag = eEmissor.AC60Values;

                // Reloads the track bars now that the real sensor radio is checked, then finds
                // which preset, if any, they equal.
                GetValues();
                GetLevel();
                #endregion
            }
            else
            {
                // Hides the wizard and sets a fixed size. The final redraw below then finds no Tag
                // image and does nothing.
                pnlWizard.Visible = false;
                this.Width = 581;
                this.Height = 490;
            }
            // Draws the first filtered preview from the Tag image.
            Tracks1_ValueChanged(trbBrightness1, null);
        }

        /// <summary>
        /// Copies the stored gamma, contrast, brightness and apply flag of the selected sensor into
        /// the controls: EvoS and Fit share dmFitComm, EvoH uses dmHamaComm, and anything else uses
        /// dmEvoComm. A stored value outside a bar's range (gamma -60..500, contrast -100..100,
        /// brightness -255..255) makes the TrackBar throw ArgumentOutOfRangeException. Each
        /// assignment raises ValueChanged while the handler is attached, which redraws the preview.
        /// </summary>
        private void GetValues()
        {
            if (rdbSensorEvoS1.Checked || rdbSensorFit1.Checked)
            {
                trbGamma1.Value = clsGeneral.dmConfig.dmFitComm.Gamma;
                trbContrast1.Value = clsGeneral.dmConfig.dmFitComm.Contrast;
                trbBrightness1.Value = clsGeneral.dmConfig.dmFitComm.Brightness;
                chkApplyFilters1.Checked = clsGeneral.dmConfig.dmFitComm.ApplyFilters;
            }
            else if (rdbSensorEvoH1.Checked)
            {
                trbGamma1.Value = clsGeneral.dmConfig.dmHamaComm.Gamma;
                trbContrast1.Value = clsGeneral.dmConfig.dmHamaComm.Contrast;
                trbBrightness1.Value = clsGeneral.dmConfig.dmHamaComm.Brightness;
                chkApplyFilters1.Checked = clsGeneral.dmConfig.dmHamaComm.ApplyFilters;
            }
            else
            {
                trbGamma1.Value = clsGeneral.dmConfig.dmEvoComm.Gamma;
                trbContrast1.Value = clsGeneral.dmConfig.dmEvoComm.Contrast;
                trbBrightness1.Value = clsGeneral.dmConfig.dmEvoComm.Brightness;
                chkApplyFilters1.Checked = clsGeneral.dmConfig.dmEvoComm.ApplyFilters;
            }
        }
        #endregion

        #region "Init Filters"

        /// <summary>
        /// Inverse of GetValues: records the selected sensor, then stores the bars and apply flag
        /// in that sensor's section, again with EvoS and Fit sharing dmFitComm. The enable flags
        /// are written whatever the sensor. The method only assigns to clsGeneral.dmConfig and
        /// writes no file itself.
        /// </summary>
        private void SaveAll1()
        {
            if (rdbSensorEvo1.Checked)
            {
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.EvoESensor;
            }
            else if (rdbSensorEvoS1.Checked)
            {
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.FitSensor;
            }
            else if (rdbSensorEvoH1.Checked)
            {
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.EvoHSensor;
            }
            else if (rdbSensorFit1.Checked)
            {
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.FitSensor_USB;
            }

            if (rdbSensorEvo1.Checked)
            {
                clsGeneral.dmConfig.dmEvoComm.Gamma = trbGamma1.Value;
                clsGeneral.dmConfig.dmEvoComm.Contrast = trbContrast1.Value;
                clsGeneral.dmConfig.dmEvoComm.Brightness = trbBrightness1.Value;
                clsGeneral.dmConfig.dmEvoComm.ApplyFilters = chkApplyFilters1.Checked;
            }
            else if (rdbSensorEvoS1.Checked || rdbSensorFit1.Checked)
            {
                clsGeneral.dmConfig.dmFitComm.Gamma = trbGamma1.Value;
                clsGeneral.dmConfig.dmFitComm.Contrast = trbContrast1.Value;
                clsGeneral.dmConfig.dmFitComm.Brightness = trbBrightness1.Value;
                clsGeneral.dmConfig.dmFitComm.ApplyFilters = chkApplyFilters1.Checked;
            }
            else if (rdbSensorEvoH1.Checked)
            {
                clsGeneral.dmConfig.dmHamaComm.Gamma = trbGamma1.Value;
                clsGeneral.dmConfig.dmHamaComm.Contrast = trbContrast1.Value;
                clsGeneral.dmConfig.dmHamaComm.Brightness = trbBrightness1.Value;
                clsGeneral.dmConfig.dmHamaComm.ApplyFilters = chkApplyFilters1.Checked;
            }

            clsGeneral.dmConfig.dmHamaComm.Enabled = chkEnabledEvoH1.Checked;
            clsGeneral.dmConfig.dmFitComm.Enabled = chkEnabledEvoS1.Checked;
        }

        /// <summary>
        /// Restores the unfiltered image and the neutral values gamma 100, contrast 0 and
        /// brightness 0, for which ApplyFilters1 leaves the image untouched. Unlike
        /// btnDefault1_Click, it ignores the example check box.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            pnlPreview.BackgroundImage = (System.Drawing.Image)bmpBuff.Clone();
            pnlPreview.Tag = (System.Drawing.Image)bmpBuff.Clone();
            trbGamma1.Value = 100;
            trbContrast1.Value = 0;
            trbBrightness1.Value = 0;
            Tracks1_ValueChanged(trbBrightness1, null);
            pnlPreview.Refresh();
        }

        #region Filters

        /// <summary>
        /// 16-bit images go through DMFilters.ContrastAdjust on a FreeImage copy, and a new bitmap
        /// is returned. Any other depth is changed in place by BrightnessFilter1, and the same
        /// object b is returned. BrightnessFilter1's false result is discarded, so an out-of-range
        /// value returns b unchanged.
        /// </summary>
        private System.Drawing.Bitmap BrightnessFilter(System.Drawing.Bitmap b, int nBrightness)
        {
            FreeImageAPI.FreeImageBitmap img = new FreeImageAPI.FreeImageBitmap(b);

            if (img.ColorDepth == 16)
            {
                img = new FreeImageAPI.FreeImageBitmap(InternalDefault.DMFilters.ContrastAdjust(img, nBrightness));
                return img.ToBitmap();
            }
            else
            {
                EvviZa.frmSdkWizard.BrightnessFilter1(b, nBrightness);
            }
            return b;
        }

        /// <summary>
        /// Adds nBrightness to every byte of every channel in place and clamps to 0..255: 250 + 10
        /// gives 255, and 5 - 10 gives 0. Outside -255..255 it returns false without changes, and
        /// for 0 it returns true without work. The project must allow unsafe code.
        /// </summary>
        public static bool BrightnessFilter1(System.Drawing.Bitmap b, int nBrightness)
        {
            if (nBrightness < -255 || 255 < nBrightness)
            {
                return false;
            }

            if (nBrightness == 0)
            {
                return true;
            }

            // Locking as 24bpp gives three bytes per pixel however the bitmap is stored;
            // UnlockBits writes the changes back.
            System.Drawing.Imaging.BitmapData bmData = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            System.IntPtr Scan0 = bmData.Scan0;

            int nVal = 0;

            unsafe
            {
                byte* p = (byte*)(void*)Scan0;

                // Rows are padded to Stride bytes. With width 10 there are 30 pixel bytes and a
                // stride of 32, so 2 bytes are skipped after each row.
                int nOffset = stride - b.Width * 3;
                int nWidth = b.Width * 3;

                for (int y = 0; y < b.Height; ++y)
                {
                    // Loops over bytes, not pixels, so all three channels get the same shift.
                    for (int x = 0; x < nWidth; ++x)
                    {
                        nVal = (int)(p[0] + nBrightness);

                        if (nVal < 0) nVal = 0;
                        if (nVal > 255) nVal = 255;

                        p[0] = (byte)nVal;

                        ++p;
                    }
                    p += nOffset;
                }
            }

            b.UnlockBits(bmData);

            return true;
        }

        /// <summary>
        /// Same split as BrightnessFilter: 16-bit images go through DMFilters.ContrastAdjust into a
        /// new bitmap, and others are modified in place by ContrastFilter1 with its result
        /// discarded.
        /// </summary>
        private System.Drawing.Bitmap ContrastFilter(System.Drawing.Bitmap b, sbyte nContrast)
        {
            FreeImageAPI.FreeImageBitmap img = new FreeImageAPI.FreeImageBitmap(b);

            if (img.ColorDepth == 16)
            {
                img = new FreeImageAPI.FreeImageBitmap(InternalDefault.DMFilters.ContrastAdjust(img, nContrast));
                return img.ToBitmap();
            }
            else
            {
                EvviZa.frmSdkWizard.ContrastFilter1(b, nContrast);
            }
            return b;
        }

        /// <summary>
        /// Stretches each channel away from mid-grey in place. The factor is ((100 + nContrast) /
        /// 100) squared, so 50 gives 2.25 and -100 gives 0, which turns every channel into 127.
        /// With 50, a value of 140 becomes ((140/255 - 0.5) * 2.25 + 0.5) * 255 = 155.6, truncated
        /// to 155, and 191 gives 270, clamped to 255. Outside -100..100 it returns false untouched,
        /// and 0 returns true without work.
        /// </summary>
        public static unsafe bool ContrastFilter1(System.Drawing.Bitmap b, sbyte nContrast)
        {
            if (nContrast < -100) return false;
            if (nContrast > 100) return false;
            if (nContrast == 0) return true;

            double pixel = 0, contrast = (100.0 + nContrast) / 100.0;

            contrast *= contrast;

            int R, G, B;

            System.Drawing.Imaging.BitmapData bmData = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            System.IntPtr Scan0 = bmData.Scan0;

            byte* p = (byte*)(void*)Scan0;

            int nOffset = stride - b.Width * 3;

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < b.Width; ++x)
                {
                    R = p[0];
                    G = p[1];
                    B = p[2];

                    // All three channels use the same formula, and each writes back to the byte it
                    // was read from.
                    pixel = (double)(B / 255.0);
                    pixel -= (double)0.5;
                    pixel *= contrast;
                    pixel += (double)0.5;
                    pixel *= 255;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    p[2] = (byte)pixel;

                    pixel = (double)(G / 255.0);
                    pixel -= (double)0.5;
                    pixel *= contrast;
                    pixel += (double)0.5;
                    pixel *= 255;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    p[1] = (byte)pixel;

                    pixel = (double)(R / 255.0);
                    pixel -= (double)0.5;
                    pixel *= contrast;
                    pixel += (double)0.5;
                    pixel *= 255;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    p[0] = (byte)pixel;

                    // Advances one 24-bit pixel; nOffset then skips the row padding.
                    p += 3;
                }
                p += nOffset;
            }
            b.UnlockBits(bmData);

            return true;
        }

        /// <summary>
        /// Maps a gamma bar position g to a FreeImage gamma factor, with 100 as neutral, and
        /// returns a new bitmap; null returns null. With the bar maximum at 500, g below 100 gives
        /// (501 - 4g) / 100: 50 gives 3.01, 0 gives 5.01 and -60 gives 7.41. Above 100 it gives
        /// (101 - (g - 100) / 4) / 100: 300 gives 0.51 and 500 gives 0.01. The maximum is read from
        /// trbGamma1 at run time.
        /// </summary>
        private System.Drawing.Bitmap GammaFilter(System.Drawing.Bitmap b, double gamma)
        {
            if (b != null)
            {
                double nGamma = 0;
                FreeImageAPI.FreeImageBitmap img = new FreeImageAPI.FreeImageBitmap(b);

                if (gamma < 100)
                {
                    nGamma = ((trbGamma1.Maximum - 100) * gamma) / 100 + 100;
                    nGamma = trbGamma1.Maximum - nGamma + 1 + 100;
                }
                else if (gamma > 100)
                {
                    nGamma = ((gamma - 100) * 100) / (trbGamma1.Maximum - 100);
                    nGamma = 100 - nGamma + 1;
                }

                // At exactly 100, nGamma is unused and the copy is returned unfiltered.
                if (gamma != 100)
                {
                    nGamma = nGamma / 100.0;
                    img = new FreeImageAPI.FreeImageBitmap(InternalDefault.DMFilters.GammaCorrection(img, nGamma));
                }
                return img.ToBitmap();
            }
            return null;
        }

        /// <summary>
        /// Static per-channel variant that works in place. Each channel gets a 256-entry table of
        /// 255 * (i/255)^(1/gamma), rounded, so gamma 2 maps 64 to 128. Factors must be within
        /// 0..5, otherwise false is returned with the image untouched, and all three equal to 1
        /// returns true without work. Factors above 1 brighten mid tones, and factors below 1
        /// darken them.
        /// </summary>
        public static unsafe bool GammaFilter(System.Drawing.Bitmap b, double red, double green, double blue)
        {
            if (red < 0 || 5 < red)
            {
                return false;
            }
            if (green < 0 || 5 < green)
            {
                return false;
            }
            if (blue < 0 || 5 < blue)
            {
                return false;
            }

            if (red == 1 && green == 1 && blue == 1)
            {
                return true;
            }

            // The tables are built once, so the pixel loop is only lookups.
            byte[] redGamma = new byte[256];
            byte[] greenGamma = new byte[256];
            byte[] blueGamma = new byte[256];

            for (int i = 0; i < 256; ++i)
            {
                redGamma[i] = (byte)System.Math.Min(255, (int)((255.0 * System.Math.Pow(i / 255.0, 1.0 / red)) + 0.5));
                greenGamma[i] = (byte)System.Math.Min(255, (int)((255.0 * System.Math.Pow(i / 255.0, 1.0 / green)) + 0.5));
                blueGamma[i] = (byte)System.Math.Min(255, (int)((255.0 * System.Math.Pow(i / 255.0, 1.0 / blue)) + 0.5));
            }

            System.Drawing.Imaging.BitmapData bmData = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            System.IntPtr Scan0 = bmData.Scan0;

            unsafe
            {
                byte* p = (byte*)(void*)Scan0;

                int nOffset = stride - b.Width * 3;

                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < b.Width; ++x)
                    {
                        // Indexes 2, 1 and 0 take the red, green and blue tables, since 24bpp
                        // memory stores each pixel as blue, green, red.
                        p[2] = redGamma[p[2]];
                        p[1] = greenGamma[p[1]];
                        p[0] = blueGamma[p[0]];

                        p += 3;
                    }
                    p += nOffset;
                }
            }

            b.UnlockBits(bmData);

            return true;
        }

        #endregion

        /// <summary>
        /// Restores the view stashed by pnlSample_MouseDown.
        /// </summary>
        private void pnlSample_MouseUp(object sender, MouseEventArgs e)
        {
            pnlPreview.BackgroundImage = (System.Drawing.Image)imgBuff.Clone();
            pnlPreview.Refresh();
        }

        /// <summary>
        /// Redraws the preview from the unfiltered image in pnlPreview.Tag, never from the last
        /// result, so repeated moves do not compound. The using block disposes the working copy,
        /// which is why the filtered result is cloned before being shown: when no filter runs,
        /// ApplyFilters1 returns that same copy.
        /// </summary>
        private void Tracks1_ValueChanged(object sender, EventArgs e)
        {
            if (pnlPreview.Tag != null && pnlPreview.Tag is System.Drawing.Image)
            {
                using (System.Drawing.Image b = new System.Drawing.Bitmap(pnlPreview.Tag as System.Drawing.Image))
                {
                    pnlPreview.BackgroundImage = (System.Drawing.Image)ApplyFilters1(b).Clone();
                    pnlPreview.Refresh();
                }
            }
        }

        /// <summary>
        /// Returns the input unchanged when filters are off or all three bars are neutral (gamma
        /// 100, brightness 0, contrast 0). Otherwise it passes the raw bar values to
        /// DMFilters.GammaContrastBrightness and returns its result.
        /// </summary>
        public System.Drawing.Image ApplyFilters1(System.Drawing.Image m_Bitmap)
        {
            if (chkApplyFilters1.Checked)
            {
                if (trbGamma1.Value != 100 || trbBrightness1.Value != 0 || trbContrast1.Value != 0)
                {
                    m_Bitmap = InternalDefault.DMFilters.GammaContrastBrightness(m_Bitmap, trbGamma1.Value, trbBrightness1.Value, trbContrast1.Value);
                }
            }
            return m_Bitmap;
        }

        /// <summary>
        /// Pairs with trbEnhanced1_MouseDown: the redraw is detached while the thumb is dragged,
        /// runs once here on release, and is then reattached. Each release adds one subscription,
        /// so it relies on the preceding mouse-down having removed one. Keyboard changes redraw
        /// directly.
        /// </summary>
        private void trbFilters1_MouseUp(object sender, MouseEventArgs e)
        {
            Tracks1_ValueChanged(sender,e);
            (sender as TrackBar).ValueChanged += Tracks1_ValueChanged;
        }

        /// <summary>
        /// Detaches the redraw for the duration of a drag; -= does nothing if the handler is not
        /// subscribed.
        /// </summary>
        private void trbEnhanced1_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as TrackBar).ValueChanged -= Tracks1_ValueChanged;
        }

        /// <summary>
        /// Reloads the bars from the configuration of the newly chosen sensor.
        /// </summary>
        private void rdbSensors_CheckedChanged(object sender, EventArgs e)
        {
            GetValues();
        }

        /// <summary>
        /// Stores the current selections through SaveAll1.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            SaveAll1();
        }

        /// <summary>
        /// Stashes the current, possibly filtered, view in imgBuff and shows the unfiltered
        /// bmpBuff. Exceptions such as those from a missing background image are swallowed.
        /// </summary>
        private void pnlSample_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                imgBuff = (System.Drawing.Image)pnlPreview.BackgroundImage.Clone();
                pnlPreview.BackgroundImage = (System.Drawing.Image)bmpBuff.Clone();
                pnlPreview.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the enable flag to the configuration immediately, before any save. When an
        /// optional sensor is disabled while selected, the selection moves to rdbSensorEvo1, which
        /// raises its own CheckedChanged handler.
        /// </summary>
        private void chkEnabledEvo_CheckedChanged(object sender, EventArgs e)
        {
            if (sender == chkEnabledEvoS1)
            {
                clsGeneral.dmConfig.dmFitComm.Enabled = chkEnabledEvoS1.Checked;
                if (!chkEnabledEvoS1.Checked && rdbSensorEvoS1.Checked)
                {
                    rdbSensorEvo1.Checked = true;
                }
            }
            else if (sender == chkEnabledEvoH1)
            {
                clsGeneral.dmConfig.dmHamaComm.Enabled = chkEnabledEvoH1.Checked;
                if (!chkEnabledEvoH1.Checked && rdbSensorEvoH1.Checked)
                {
                    rdbSensorEvo1.Checked = true;
                }
            }
        }

        /// <summary>
        /// Stores the current selections through SaveAll1.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveAll1();
        }
        #endregion

        #region "WizardFilters"
        /// <summary>
        /// Shared by the five level radios. CheckedChanged also fires for the radio losing the
        /// check, so only the newly checked one with a Tag applies a preset. If no emitter is
        /// chosen, DC is picked first, and that check raises rdbSensorEmissor_CheckedChanged, so
        /// the preset may be applied twice.
        /// </summary>
        private void rdbLevel_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsRadioButtonSelected(pnlEmissor))
            {
                rdbDC.Checked = true;
            }
            if (sender is RadioButton && (sender as RadioButton).Checked && (sender as RadioButton).Tag != null)
            {
                SetWizardValue();
            }
        }

        /// <summary>
        /// True when any direct child radio of a Panel is checked; a control that is not a Panel
        /// always gives false.
        /// </summary>
        private bool IsRadioButtonSelected(Control pnlControl)
        {
            bool Selected = false;
            if (pnlControl is Panel)
            {
                foreach (Control ctlChild in pnlControl.Controls)
                {
                    if (ctlChild is RadioButton && (ctlChild as RadioButton).Checked)
                    {
                        Selected = true;
                        break;
                    }
                }
            }
            return Selected;
        }

        /// <summary>
        /// Copies the preset for the selected sensor, emitter and level into the three bars. The
        /// redraw handler is detached first so the three assignments do not each filter the image,
        /// then reattached and run once. When the level or emitter has no tagged selection, it
        /// falls back to the stored configuration. An untagged sensor (-1) matches no case and
        /// leaves the bars as they are. A preset value outside a bar's range throws from the
        /// TrackBar.
        /// </summary>
        private void SetWizardValue()
        {
            trbGamma1.ValueChanged -= new EventHandler(Tracks1_ValueChanged);
            trbBrightness1.ValueChanged -= new EventHandler(Tracks1_ValueChanged);
            trbContrast1.ValueChanged -= new EventHandler(Tracks1_ValueChanged);

            // rdbLevel1, rdbDC and rdbSensorEvo1 only supply the control type to GetTagNumber.
            int idxLevel = GetTagNumber(rdbLevel1, pnlLevel);
            int idxEmissor = GetTagNumber(rdbDC, pnlEmissor);
            eSensor sensor = (eSensor)GetTagNumber(rdbSensorEvo1, pnlSensor);

            if (idxLevel > -1 && idxEmissor > -1)
            {
                switch (sensor)
                {
                    case eSensor.EvoESensor:
                        trbGamma1.Value = EvoEWizard[idxEmissor, idxLevel].Gamma;
                        trbBrightness1.Value = EvoEWizard[idxEmissor, idxLevel].Brightness;
                        trbContrast1.Value = EvoEWizard[idxEmissor, idxLevel].Contrast;
                        break;
                    case eSensor.FitSensor:
                        trbGamma1.Value = FitWizard[idxEmissor, idxLevel].Gamma;
                        trbBrightness1.Value = FitWizard[idxEmissor, idxLevel].Brightness;
                        trbContrast1.Value = FitWizard[idxEmissor, idxLevel].Contrast;
                        break;
                    case eSensor.EvoHSensor:
                        trbGamma1.Value = EvoHWizard[idxEmissor, idxLevel].Gamma;
                        trbBrightness1.Value = EvoHWizard[idxEmissor, idxLevel].Brightness;
                        trbContrast1.Value = EvoHWizard[idxEmissor, idxLevel].Contrast;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                GetValues();
            }

            trbGamma1.ValueChanged += new EventHandler(Tracks1_ValueChanged);
            trbBrightness1.ValueChanged += new EventHandler(Tracks1_ValueChanged);
            trbContrast1.ValueChanged += new EventHandler(Tracks1_ValueChanged);

            Tracks1_ValueChanged(trbGamma1, null);
        }

        /// <summary>
        /// Shows which preset the current bars correspond to, for the selected sensor.
        /// </summary>
        private void GetLevel()
        {
            eSensor sensor = (eSensor)GetTagNumber(rdbSensorEvo1, pnlSensor);

            CheckLevelEmissor(sensor);
        }

        /// <summary>
        /// Clears the level and emitter radios, then scans emitters in the order DC, AC70, AC60 and
        /// levels 1..5 for the first preset whose gamma, brightness and contrast equal the bars,
        /// and selects it. Checking those radios raises their handlers, which reapply the same
        /// preset. With no match, customize mode is turned on unless a level radio is still
        /// checked, which happens when isFromConnect makes CleanRadioSelection reselect level 3. If
        /// the tables are all zero, only bars at 0, 0, 0 match, giving DC level 1.
        /// </summary>
        private void CheckLevelEmissor(eSensor sensor)
        {
            CleanRadioSelection(pnlLevel);
            CleanRadioSelection(pnlEmissor);

            // Enum.GetNames gives 3, matching the first dimension of the tables.
            for (int idxEmissor = 0; idxEmissor < Enum.GetNames(typeof(eEmissor)).Length; idxEmissor++)
            {
                for (int idxLevel = 0; idxLevel < 5; idxLevel++)
                {
                    switch (sensor)
                    {
                        case eSensor.EvoESensor:
                            if (trbGamma1.Value == EvoEWizard[idxEmissor, idxLevel].Gamma && trbBrightness1.Value == EvoEWizard[idxEmissor, idxLevel].Brightness && trbContrast1.Value == EvoEWizard[idxEmissor, idxLevel].Contrast)
                            {
                                SetLevelEmissor(idxEmissor, idxLevel);
                                return;
                            }
                            break;
                        case eSensor.FitSensor:
                            if (trbGamma1.Value == FitWizard[idxEmissor, idxLevel].Gamma && trbBrightness1.Value == FitWizard[idxEmissor, idxLevel].Brightness && trbContrast1.Value == FitWizard[idxEmissor, idxLevel].Contrast)
                            {
                                SetLevelEmissor(idxEmissor, idxLevel);
                                return;
                            }
                            break;
                        case eSensor.EvoHSensor:
                            if (trbGamma1.Value == EvoHWizard[idxEmissor, idxLevel].Gamma && trbBrightness1.Value == EvoHWizard[idxEmissor, idxLevel].Brightness && trbContrast1.Value == EvoHWizard[idxEmissor, idxLevel].Contrast)
                            {
                                SetLevelEmissor(idxEmissor, idxLevel);
                                return;
                            }
                            break;
                    }
                }
            }

            bool Checked = false;

            foreach (Control ctlChild in pnlLevel.Controls)
            {
                if (ctlChild is RadioButton && (ctlChild as RadioButton).Checked)
                {
                    Checked = true;
                    break;
                }
            }

            // Turning customize on here raises chkCustomize_CheckedChanged, which clears the
            // panels again and disables them.
            chkCustomize.Checked = !Checked;
        }

        /// <summary>
        /// Unchecks every direct radio child of a Panel. When isFromConnect is set, it then checks
        /// level 3 and DC again on every call, whichever panel was passed.
        /// </summary>
        private void CleanRadioSelection(Control pnlControl)
        {
            if (pnlControl is Panel)
            {
                foreach (Control ctlChild in pnlControl.Controls)
                {
                    if (ctlChild is RadioButton)
                    {
                        (ctlChild as RadioButton).Checked = false;
                    }
                }
            }
            if (isFromConnect)
            {
                rdbLevel3.Checked = true;
                rdbDC.Checked = true;
            }
        }

        /// <summary>
        /// Checks the emitter and level radios whose Tag equals the indices. The emitter Tags hold
        /// boxed eEmissor values, which the runtime unboxes to int. The level panel is re-enabled
        /// only if filters are on and customize is not locked by a failed XML load.
        /// </summary>
        private void SetLevelEmissor(int idxEmissor, int idxLevel)
        {
            foreach (Control ctlChild in pnlEmissor.Controls)
            {
                if (ctlChild is RadioButton && ctlChild.Tag != null && (int)ctlChild.Tag == idxEmissor)
                {
                    (ctlChild as RadioButton).Checked = true;
                    break;
                }
            }

            foreach (Control ctlChild in pnlLevel.Controls)
            {
                if (ctlChild is RadioButton && ctlChild.Tag != null && (int)ctlChild.Tag == idxLevel)
                {
                    (ctlChild as RadioButton).Checked = true;
                    if (chkApplyFilters1.Checked && chkCustomize.Enabled)
                    {
                        pnlLevel.Enabled = true;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the Tag, as int, of the checked child of ownerControl whose type equals sender's
        /// type. It returns -1 when none is checked or the checked one has no Tag. Only direct
        /// children are searched, and if several qualify the last one wins; sender is used only for
        /// its type.
        /// </summary>
        private int GetTagNumber(object sender, object ownerControl)
        {
            int intVal = -1;
            if (ownerControl is Control)
            {
                foreach (Control ctlChild in (ownerControl as Control).Controls)
                {
                    if (ctlChild.GetType() == sender.GetType() && (ctlChild as RadioButton).Checked && ctlChild.Tag != null)
                    {
                        intVal = (int)ctlChild.Tag;
                    }
                }
            }
            return intVal;
        }

        /// <summary>
        /// Clicking a level thumbnail checks the matching radio, which runs
        /// rdbLevel_CheckedChanged.
        /// </summary>
        private void pnlLevel_Click(object sender, EventArgs e)
        {
            if (sender is Panel && (sender as Control).Tag != null)
            {
                switch ((int)(sender as Control).Tag)
                {
                    case 0:
                        rdbLevel1.Checked = true;
                        break;
                    case 1:
                        rdbLevel2.Checked = true;
                        break;
                    case 2:
                        rdbLevel3.Checked = true;
                        break;
                    case 3:
                        rdbLevel4.Checked = true;
                        break;
                    case 4:
                        rdbLevel5.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by the sensor and emitter radios, and acts only on the newly checked one. Makes
        /// sure a level is chosen, defaulting to level 3, then applies the preset.
        /// </summary>
        private void rdbSensorEmissor_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton && (sender as RadioButton).Checked)
            {
                if (!IsRadioButtonSelected(pnlLevel))
                {
                    rdbLevel3.Checked = true;
                }
                SetWizardValue();
            }
        }

        /// <summary>
        /// Turning customize on clears the preset selection. The level and emitter panels are
        /// enabled exactly when customize is off, the opposite of pnlTracks, which is bound to the
        /// check box.
        /// </summary>
        private void chkCustomize_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCustomize.Checked)
            {
                CleanRadioSelection(pnlLevel);
                CleanRadioSelection(pnlEmissor);
            }
            pnlEmissor.Enabled = pnlLevel.Enabled = !chkCustomize.Checked;
        }

        /// <summary>
        /// Handles three states. Filters on without customize enables the presets and locks the
        /// bars; filters on with customize does the reverse; filters off disables the presets, and
        /// the whole control group is already disabled through its binding.
        /// </summary>
        private void chkApplyFilters1_CheckedChanged(object sender, EventArgs e)
        {
            if (chkApplyFilters1.Checked && !chkCustomize.Checked)
            {
                pnlEmissor.Enabled = pnlLevel.Enabled = true;
                pnlTracks.Enabled = false;
            }
            else if (chkApplyFilters1.Checked && chkCustomize.Checked)
            {
                pnlEmissor.Enabled = pnlLevel.Enabled = false;
                pnlTracks.Enabled = true;
            }
            else
            {
                pnlLevel.Enabled = pnlEmissor.Enabled = false;
            }

            // When off, shows the unfiltered image via pnlPreview_MouseDown, which also stashes
            // the current view in imgBuff. When on, redraws the filtered preview.
            if (!chkApplyFilters1.Checked)
            {
                pnlPreview_MouseDown(sender, null);
            }
            else
            {
                Tracks1_ValueChanged(sender, null);
            }
        }

        /// <summary>
        /// Switches the preview source between the bundled sample and the caller's image; Tag
        /// receives the unfiltered copy the filters start from. With filters off, the plain source
        /// stays on screen.
        /// </summary>
        private void chkShowExample_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShowExample.Checked)
            {
                pnlPreview.BackgroundImage = (System.Drawing.Image)Properties.Resources.Sample.Clone();
                pnlPreview.Tag = (System.Drawing.Image)Properties.Resources.Sample.Clone();
                imgBuff = (System.Drawing.Image)Properties.Resources.Sample.Clone();
            }
            else
            {
                pnlPreview.BackgroundImage = (System.Drawing.Image)bmpBuff.Clone();
                pnlPreview.Tag = (System.Drawing.Image)bmpBuff.Clone();
            }

            if (chkApplyFilters1.Checked)
            {
                Tracks1_ValueChanged(sender, null);
            }
        }

        /// <summary>
        /// Press-and-hold comparison: stores the shown, possibly filtered, image in imgBuff and
        /// shows the unfiltered source until mouse-up. It is also called with e null from
        /// chkApplyFilters1_CheckedChanged, and e is not read. Errors such as a null background are
        /// swallowed.
        /// </summary>
        private void pnlPreview_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                imgBuff = (System.Drawing.Image)pnlPreview.BackgroundImage.Clone();
                if (chkShowExample.Checked)
                {
                    pnlPreview.BackgroundImage = (System.Drawing.Image)Properties.Resources.Sample.Clone();
                }
                else
                {
                    pnlPreview.BackgroundImage = (System.Drawing.Image)bmpBuff.Clone();
                }
                pnlPreview.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Puts back the image stashed on mouse-down.
        /// </summary>
        private void pnlPreview_MouseUp(object sender, MouseEventArgs e)
        {
            pnlPreview.BackgroundImage = (System.Drawing.Image)imgBuff.Clone();
            pnlPreview.Refresh();
        }

        /// <summary>
        /// Resets to the neutral values gamma 100, contrast 0 and brightness 0, and to the
        /// unfiltered source that matches the example check box. Each bar assignment that changes a
        /// value raises a redraw, and the explicit call draws once more. With neutral values,
        /// ApplyFilters1 leaves the image as it is.
        /// </summary>
        private void btnDefault1_Click(object sender, EventArgs e)
        {
            if (chkShowExample.Checked)
            {
                pnlPreview.BackgroundImage = (System.Drawing.Image)Properties.Resources.Sample;
                pnlPreview.Tag = Properties.Resources.Sample;
            }
            else
            {
                pnlPreview.BackgroundImage = (System.Drawing.Image)bmpBuff.Clone();
                pnlPreview.Tag = (System.Drawing.Image)bmpBuff.Clone();
            }
            trbGamma1.Value = 100;
            trbContrast1.Value = 0;
            trbBrightness1.Value = 0;
            Tracks1_ValueChanged(sender, null);
            pnlPreview.Refresh();
        }

        /// <summary>
        /// Stores the current selections without closing the dialog.
        /// </summary>
        private void btnSave1_Click(object sender, EventArgs e)
        {
            SaveAll1();
        }

        /// <summary>
        /// btnOk1 carries DialogResult.OK, so when the form is shown with ShowDialog it closes
        /// after this handler has saved.
        /// </summary>
        private void btnOk1_Click(object sender, EventArgs e)
        {
            SaveAll1();
        }
        #endregion

        #region Other Functions
        /// <summary>
        /// Returns the inner text of the first child of the first strType element whose name
        /// matches strName, ignoring case. It returns an empty string when the element or the child
        /// is absent.
        /// </summary>
        protected string GetData(XmlDocument xmlDoc, string strType, string strName)
        {
            string strVal = "";

            if (xmlDoc.GetElementsByTagName(strType).Count > 0)
            {

                for (int nI = 0; nI < xmlDoc.GetElementsByTagName(strType)[0].ChildNodes.Count; nI++)
                {
                    if (xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[nI].Name.ToLower().Equals(strName.ToLower()))
                    {
                        strVal = xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[nI].InnerText;
                        break;
                    }
                }
            }

            return strVal;
        }
        #endregion
    }
}
