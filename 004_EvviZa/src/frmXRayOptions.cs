/*
 * Settings dialog for X-ray capture. It loads values from the shared clsGeneral.dmConfig object
 * and lets the user pick the sensor, size calibration, TWAIN options and image filters, then
 * writes them back when OK is clicked. Filter and sensor controls all lead to
 * trbPreEqualize_ValueChanged, which rebuilds the preview in pnlSample from an untouched copy of
 * the source image. It first applies the gamma/contrast/brightness stored for the configured
 * sensor's SDK, then, if enabled, the user's equalize, sharpen and gamma/contrast/brightness chain
 * in ApplyFilters. pnlSample.Tag keeps the SDK-stage image and BackgroundImage keeps the final
 * one, while track bars detach their ValueChanged handler during a drag so the preview is rebuilt
 * once on release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorbeNex;

using AForge.Imaging.Filters;
using FreeImageAPI;
using AForge.Video.DirectShow;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Fft.Filters;
using Vintasoft.Imaging.ImageProcessing.Fft.Filtering;
using Vintasoft.Imaging;

namespace EvviZa
{
    public partial class frmXRayOptions : Form
    {
        /// <summary>
        /// Unprocessed source image; each preview render starts from a fresh clone of it, and
        /// press-and-hold on the preview shows it directly.
        /// </summary>
        private Bitmap bmpBuff;
        /// <summary>
        /// Holds the processed preview while the mouse is held down on pnlSample, so it can be put
        /// back on release; the constructor replaces this initial sample copy.
        /// </summary>
        private Image imgBuff = (Image)EvviZa.Properties.Resources.Sample.Clone();
        /// <summary>
        /// Mirrors trbUnsharp.Value; it is loaded from the stored radius, which may lie outside the
        /// track bar's range, and reset to 30 by btnDefault.
        /// </summary>
        private int UnsharpRadius = 1;
        private int UnsharpIntensity;

        /// <summary>
        /// new Bitmap(sender) draws a separate copy, so filtering never alters the caller's image;
        /// with no image the built-in sample is used instead.
        /// </summary>
        public frmXRayOptions(Image sender)
        {
            
            InitializeComponent();
            
            if (sender != null)
                bmpBuff = new Bitmap(sender);
            else
                bmpBuff = (Bitmap)EvviZa.Properties.Resources.Sample.Clone();
            this.imgBuff = (Image)bmpBuff.Clone();

            // The background shows the filtered preview and the Tag the SDK-stage image; both
            // start as separate clones so disposing either later never touches bmpBuff.
            this.pnlSample.BackgroundImage = (Image)bmpBuff.Clone();
            this.pnlSample.Tag = (Image)this.bmpBuff.Clone();

            // Each Binding keeps a value label showing its track bar's current Value as it moves.
            this.lblGammaValue.DataBindings.Add(new Binding("Text", this.trbGamma, "Value"));
            this.lblContrastValue.DataBindings.Add(new Binding("Text", this.trbContrast, "Value"));
            this.lblBrightnessValue.DataBindings.Add(new Binding("Text", this.trbBrightness, "Value"));
            this.lblUnsharpValue.DataBindings.Add(new Binding("Text", this.trbUnsharp, "Value"));
            // GetValues loads the configuration and ends with a full preview render, so the dialog
            // opens with the stored settings already applied.
            GetValues();
        }
        /// <summary>
        /// Copies clsGeneral.dmConfig into the controls, lays out the sensor radios according to
        /// which comm modules are enabled, and renders the preview; it runs again after the SDK
        /// wizard closes.
        /// </summary>
        private void GetValues()
        {
            // Default layout for when both optional sensors are shown; the branches below move the
            // radios when one or both are hidden.
            rdbSensorEvo.Top = 20;
            rdbSensorEvoS.Top = 44;
            rdbSensorEvoH.Top = 68;
            rdbSensorFit.Top = 90;

            chkKeepOpen.Checked = clsGeneral.dmConfig.dmTwain.TwainKeepOpen;
            chkTwainApplyFilters.Checked = clsGeneral.dmConfig.dmTwain.TwainApplyFilters;
            // A stored calibration of 30 selects the T1 radio and 36 the T2 radio; any other value
            // selects Custom. Checking a preset radio fires rdbSensor_CheckedChanged, which writes
            // the preset into nudCalibration.
            if (Convert.ToSingle(clsGeneral.dmConfig.dmImageProcess.Calibration) == 30)
                rdbSensorT1.Checked = true;
            else if (Convert.ToSingle(clsGeneral.dmConfig.dmImageProcess.Calibration) == 36)
                rdbSensorT2.Checked = true;
            else
                rdbCustom.Checked = true;
            // Written after the radio so the stored value wins over any preset the handler wrote.
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its 0 to 1000
            // range.
            this.nudCalibration.Value = Convert.ToDecimal(clsGeneral.dmConfig.dmImageProcess.Calibration);


            // At most one of these four comparisons is true; if the stored sensor is none of them,
            // such as NoSensor, all four end up unchecked here and the branches below may pick
            // one.
            rdbSensorEvo.Checked = clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVO;
            rdbSensorEvoS.Checked = clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOs;
            rdbSensorEvoH.Checked = clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOh;
            rdbSensorFit.Checked = clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.FIT;

            this.chbFilterEnable.Checked = clsGeneral.dmConfig.dmCaptura.XRayFilterEnable;
            // TrackBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // stored values must lie in -60..500 for gamma, -100..100 for contrast and -255..255
            // for brightness.
            trbGamma.Value = clsGeneral.dmConfig.dmCaptura.Gamma;
            trbContrast.Value = clsGeneral.dmConfig.dmCaptura.Contrast;
            trbBrightness.Value = clsGeneral.dmConfig.dmCaptura.Brightness;
            // Clamps the stored radius into the track bar's range instead of letting the setter
            // throw: with Maximum 100 a stored 150 becomes 100, and a value below the default
            // Minimum of 0 becomes 0.
            trbUnsharp.Value = clsGeneral.dmConfig.dmCaptura.UnSharpRadius <= trbUnsharp.Maximum && clsGeneral.dmConfig.dmCaptura.UnSharpRadius >= trbUnsharp.Minimum ? clsGeneral.dmConfig.dmCaptura.UnSharpRadius : clsGeneral.dmConfig.dmCaptura.UnSharpRadius > trbUnsharp.Maximum ? trbUnsharp.Maximum : trbUnsharp.Minimum;
            // Keeps the stored radius as it is, without the clamp applied to the track bar.
            UnsharpRadius = clsGeneral.dmConfig.dmCaptura.UnSharpRadius;
            UnsharpIntensity = clsGeneral.dmConfig.dmCaptura.UnSharpIntensity;

            // The EvoS option is offered only when dmFitComm is enabled and EvoH only when
            // dmHamaComm is enabled.
            rdbSensorEvoS.Enabled = clsGeneral.dmConfig.dmFitComm.Enabled;
            rdbSensorEvoS.Visible = clsGeneral.dmConfig.dmFitComm.Enabled;

            rdbSensorEvoH.Enabled = clsGeneral.dmConfig.dmHamaComm.Enabled;
            rdbSensorEvoH.Visible = clsGeneral.dmConfig.dmHamaComm.Enabled;

            if (!clsGeneral.dmConfig.dmHamaComm.Enabled && !clsGeneral.dmConfig.dmFitComm.Enabled)
            {
                // Neither optional sensor is shown, so Evo and Fit are centred as a pair with a
                // 20-pixel gap. With a 120-pixel group and 24-pixel radios, Evo goes to (120 - 68)
                // / 2 = 26 and Fit to 26 + 24 + 20 = 70. A stored EVOh or EVOs falls back to Evo
                // because its radio is hidden.
                rdbSensorEvo.Top = (grbSensor.Height - ((rdbSensorEvoS.Height * 2) + 20)) / 2;
                rdbSensorFit.Top = rdbSensorEvo.Top + rdbSensorEvo.Height + 20;
                if (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOh | clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOs)
                    rdbSensorEvo.Checked = true;
            }
            else if (!clsGeneral.dmConfig.dmHamaComm.Enabled | !clsGeneral.dmConfig.dmFitComm.Enabled)
            {
                
                // Exactly one optional sensor is enabled here, since the both-disabled case was
                // taken above; EvoS and EvoH share the middle slot at 57 because only one of them
                // is visible. The stored choice is restored only for the visible one, otherwise
                // Evo is chosen unless FIT was stored.
                rdbSensorEvo.Top = 28;
                rdbSensorEvoS.Top = 57;
                rdbSensorEvoH.Top = 57;
                rdbSensorFit.Top = 86;

                if (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOh && clsGeneral.dmConfig.dmHamaComm.Enabled)
                    rdbSensorEvoH.Checked = true;
                else if (clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOs && clsGeneral.dmConfig.dmFitComm.Enabled)
                    rdbSensorEvoS.Checked = true;
                else if (clsGeneral.dmConfig.dmCaptura.XRaySensor != NorbeNex.DMConfigBase.eXRaySensor.FIT)
                    rdbSensorEvo.Checked = true;
                else
                    rdbSensorFit.Checked = true;
            }
            chkEqualizeAutomatic.Checked = clsGeneral.dmConfig.dmCaptura.AutoEqualize;
            chkShowOriginal.Checked = clsGeneral.dmConfig.dmCaptura.ShowOriginal;
            // The SDK label follows the stored sensor until a sensor radio changes.
            lblSDKData.Text = GetSDKValues(clsGeneral.dmConfig.dmCaptura.XRaySensor);
            // Renders the preview with everything just loaded; null arguments are fine because the
            // handler reads no event data.
            trbPreEqualize_ValueChanged(null, null);
        }
        /// <summary>
        /// Builds the multi-line SDK summary for a sensor from its comm settings: a header line,
        /// then gamma, brightness and contrast lines, or a single disabled line when that comm's
        /// ApplyFilters is off. EVOs reads dmFitComm, the same settings as FIT, and any other
        /// sensor value yields an empty string.
        /// </summary>
        private string GetSDKValues(NorbeNex.DMConfigBase.eXRaySensor Sensor)
        {
            string sResult = "";
            switch (Sensor)
            {
                case NorbeNex.DMConfigBase.eXRaySensor.EVO:
                    sResult = MultiLang.ml.ml_string(312, "SDK Sensor Driver e") + "\r\n";
                    if (clsGeneral.dmConfig.dmEvoComm.ApplyFilters)
                    {
                        sResult += MultiLang.ml.ml_string(314, "Gamma = ") + clsGeneral.dmConfig.dmEvoComm.Gamma.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(315, "Brilho = ") + clsGeneral.dmConfig.dmEvoComm.Brightness.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(316, "Contraste = ") + clsGeneral.dmConfig.dmEvoComm.Contrast.ToString();
                    }
                    else
                        sResult += MultiLang.ml.ml_string(236, "Filtros desabilitados");
                    break;
                case NorbeNex.DMConfigBase.eXRaySensor.FIT:
                    sResult = MultiLang.ml.ml_string(317, "SDK Sensor Driver f") + "\r\n";
                    if (clsGeneral.dmConfig.dmFitComm.ApplyFilters)
                    {
                        sResult += MultiLang.ml.ml_string(314, "Gamma = ") + clsGeneral.dmConfig.dmFitComm.Gamma.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(315, "Brilho = ") + clsGeneral.dmConfig.dmFitComm.Brightness.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(316, "Contraste = ") + clsGeneral.dmConfig.dmFitComm.Contrast.ToString();
                    }
                    else
                        sResult += MultiLang.ml.ml_string(236, "Filtros desabilitados");
                    break;
                case NorbeNex.DMConfigBase.eXRaySensor.EVOs:
                    // Unlike EVO and FIT, the EVOs and EVOh headers are fixed text rather than
                    // MultiLang entries.
                    sResult = "SDK Sensor Driver s" + "\r\n";
                    if (clsGeneral.dmConfig.dmFitComm.ApplyFilters)
                    {
                        sResult += MultiLang.ml.ml_string(314, "Gamma = ") + clsGeneral.dmConfig.dmFitComm.Gamma.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(315, "Brilho = ") + clsGeneral.dmConfig.dmFitComm.Brightness.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(316, "Contraste = ") + clsGeneral.dmConfig.dmFitComm.Contrast.ToString();
                    }
                    else
                        sResult += MultiLang.ml.ml_string(236, "Filtros desabilitados");
                    break;
                case NorbeNex.DMConfigBase.eXRaySensor.EVOh:
                    sResult = "SDK Sensor Driver h" + "\r\n";
                    if (clsGeneral.dmConfig.dmHamaComm.ApplyFilters)
                    {
                        sResult += MultiLang.ml.ml_string(314, "Gamma = ") + clsGeneral.dmConfig.dmHamaComm.Gamma.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(315, "Brilho = ") + clsGeneral.dmConfig.dmHamaComm.Brightness.ToString() + "\r\n" +
                            MultiLang.ml.ml_string(316, "Contraste = ") + clsGeneral.dmConfig.dmHamaComm.Contrast.ToString();
                    }
                    else
                        sResult += MultiLang.ml.ml_string(236, "Filtros desabilitados");
                    break;
            }
            return sResult;
        }
        /// <summary>
        /// Shared by the three size radios and called both for the radio being cleared and for the
        /// one being set. Picking T1 or T2 writes the preset 30 or 36 into nudCalibration; Custom
        /// enables the box and leaves its value as is.
        /// </summary>
        private void rdbSensor_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbCustom.Checked)
                nudCalibration.Enabled = true;
            else if (rdbSensorT1.Checked)
                nudCalibration.Value = 30;

            else if (rdbSensorT2.Checked)
                nudCalibration.Value = 36;
        }

        /// <summary>
        /// Copies the controls back into clsGeneral.dmConfig. The button's DialogResult is OK, so
        /// the dialog closes after this handler when the button is clicked; the Ctrl+Shift+S path
        /// calls it directly and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            clsGeneral.dmConfig.dmImageProcess.Calibration = Convert.ToSingle(this.nudCalibration.Value);
            clsGeneral.dmConfig.dmTwain.TwainKeepOpen = chkKeepOpen.Checked;
            clsGeneral.dmConfig.dmTwain.TwainApplyFilters = chkTwainApplyFilters.Checked;
            // If no sensor radio is checked, the stored sensor is left unchanged.
            if (rdbSensorEvo.Checked)
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.EVO;
            else if (rdbSensorEvoS.Checked)
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.EVOs;
            else if (rdbSensorEvoH.Checked)
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.EVOh;
            else if (rdbSensorFit.Checked)
                clsGeneral.dmConfig.dmCaptura.XRaySensor = NorbeNex.DMConfigBase.eXRaySensor.FIT;

            clsGeneral.dmConfig.dmCaptura.XRayFilterEnable = chbFilterEnable.Checked;
            clsGeneral.dmConfig.dmCaptura.Gamma = trbGamma.Value;
            clsGeneral.dmConfig.dmCaptura.Contrast = trbContrast.Value;
            clsGeneral.dmConfig.dmCaptura.Brightness = trbBrightness.Value;
            clsGeneral.dmConfig.dmCaptura.AutoEqualize = chkEqualizeAutomatic.Checked;
            clsGeneral.dmConfig.dmCaptura.ShowOriginal = chkShowOriginal.Checked;
            // The radius is saved from the track bar, so after saving it is within 0..100.
            clsGeneral.dmConfig.dmCaptura.UnSharpRadius = trbUnsharp.Value;
        }
        /// <summary>
        /// Enables or disables the user filter controls together and re-renders; with the box
        /// cleared, trbPreEqualize_ValueChanged skips ApplyFilters, so the preview shows only the
        /// SDK-stage result.
        /// </summary>
        private void chbFilterEnable_CheckedChanged(object sender, EventArgs e)
        {
            trbGamma.Enabled = trbContrast.Enabled = trbBrightness.Enabled = chbFilterEnable.Checked;
            lblGammaValue.Enabled = lblContrastValue.Enabled = lblBrightnessValue.Enabled = chbFilterEnable.Checked;
            lblGamma.Enabled = lblContrast.Enabled = lblBrightness.Enabled = chbFilterEnable.Checked;
            btnDefault.Enabled = chbFilterEnable.Checked;
            grbEnhanced.Enabled = chbFilterEnable.Checked;
            chkEqualizeAutomatic.Enabled = chbFilterEnable.Checked;
            trbPreEqualize_ValueChanged(null, null);
            pnlSample.Refresh();
        }
        /// <summary>
        /// Restores the default filter settings: sharpen 30, gamma 100, contrast 0, brightness 0,
        /// auto-equalize on. Each track bar assignment can itself fire Tracks_ValueChanged and
        /// re-render, and the explicit call afterwards makes sure one render runs with all the
        /// final values.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            pnlSample.BackgroundImage = (Image)bmpBuff.Clone();
            pnlSample.Tag = (Image)bmpBuff.Clone();
            trbUnsharp.Value = 30;
            UnsharpRadius = 30;
            UnsharpIntensity = 0;
            trbGamma.Value = 100;
            trbContrast.Value = 0;
            trbBrightness.Value = 0;
            chkEqualizeAutomatic.Checked = true;
            trbPreEqualize_ValueChanged(null, null);
            chkEqualizeAutomatic.Checked = true;

            pnlSample.Refresh();
        }
                
        /// <summary>
        /// Runs the user filter chain in order: optional histogram equalization, optional
        /// sharpening, then gamma/contrast/brightness. The argument is cast to Bitmap along the
        /// way, so it must be a Bitmap, and the returned image may be a new object rather than the
        /// one passed in.
        /// </summary>
        public Image ApplyFilters(Image m_Bitmap)
        {

            if (chkEqualizeAutomatic.Checked)
            {
                // Equalization runs through InternalDefault.DMFilters on a FreeImage copy of the
                // input.
                FreeImageAPI.FreeImageBitmap imageBitmap = new FreeImageAPI.FreeImageBitmap(m_Bitmap);
                try
                {
                    imageBitmap = InternalDefault.DMFilters.Equalize(imageBitmap);
                }
                catch
                {
                    // If that call throws, AForge's HistogramEqualization is run in place on the
                    // input bitmap.
                    HistogramEqualization histogramEqualization = new HistogramEqualization();
                    histogramEqualization.ApplyInPlace(m_Bitmap as Bitmap);
                }
                m_Bitmap = imageBitmap.ToBitmap();
            }

            // A slider value of 0 skips sharpening entirely.
            if (trbUnsharp.Value != 0)
            {
                // Sharpening runs as a Vintasoft command chain: convert to 8-bit grayscale, then a
                // high-pass ImageSharpeningCommand blended by Multiply at full overlay.
                VintasoftImage Vi = new VintasoftImage((Bitmap)m_Bitmap,false);
                CompositeCommand cc;
                ImageSharpeningCommand ConvoluteInstantCommand = new ImageSharpeningCommand();
                ConvoluteInstantCommand.BlendingMode = BlendingMode.Multiply;
                ConvoluteInstantCommand.Filter = FrequencyFilterType.HighPass;
                ConvoluteInstantCommand.OverlayAlpha = 1f;
                // The radius is capped at 50 per pass and a second pass takes the rest, so a
                // slider value of 80 gives passes of radius 50 and 30, and 100 gives two passes of
                // 50.
                ConvoluteInstantCommand.Radius = Convert.ToSingle(trbUnsharp.Value > 50 ? 50 : trbUnsharp.Value);

                if (trbUnsharp.Value > 50)
                {
                    ImageSharpeningCommand ConvoluteInstantCommand1 = new ImageSharpeningCommand();
                    ConvoluteInstantCommand1.BlendingMode = ConvoluteInstantCommand.BlendingMode;
                    ConvoluteInstantCommand1.Filter = ConvoluteInstantCommand.Filter;
                    ConvoluteInstantCommand1.OverlayAlpha = 1f;
                    ConvoluteInstantCommand1.Radius = Convert.ToSingle(trbUnsharp.Value - 50);
                    cc = new CompositeCommand(new ProcessingCommandBase[] {
                                        new ChangePixelFormatCommand(PixelFormat.Grayscale8),
                                        ConvoluteInstantCommand,
                                        ConvoluteInstantCommand1});
                }
                else
                    cc = new CompositeCommand(new ProcessingCommandBase[] {
                                                new ChangePixelFormatCommand(PixelFormat.Grayscale8),
                                                ConvoluteInstantCommand});

                // The chain alters Vi in place, and the result is read back out as a bitmap.
                cc.ExecuteInPlace(Vi);
                m_Bitmap = (Bitmap)Vi.GetAsBitmap();

            }

            // Always called, but ApplyGammaContrastBrightness returns the input untouched when all
            // three settings are neutral.
            m_Bitmap = ApplyGammaContrastBrightness((Bitmap)m_Bitmap, trbGamma.Value, trbContrast.Value, trbBrightness.Value);
            
            return m_Bitmap;
        }

        /// <summary>
        /// At a FreeImage colour depth of 16 the adjustment goes through DMFilters and a new bitmap
        /// is returned; otherwise the 24-bit routine edits b in place and returns b itself.
        /// </summary>
        private Bitmap BrightnessFilter(Bitmap b, int nBrightness)
        {
            FreeImageAPI.FreeImageBitmap B = new FreeImageAPI.FreeImageBitmap(b);
                
            if (B.ColorDepth == 16)
            {
                B = new FreeImageAPI.FreeImageBitmap(InternalDefault.DMFilters.BrightnessAdjust(B,Convert.ToDouble(nBrightness)));
                return B.ToBitmap();
            }
            else
            {
            BrightnessFilter1(b, nBrightness);
            return b;
            }
           

        }
        /// <summary>
        /// Adds nBrightness to every byte of a 24bpp lock and clamps to 0..255, so 200 + 100 gives
        /// 255 and 30 - 50 gives 0. Out-of-range amounts return false without touching the image,
        /// and 0 returns true without touching it.
        /// </summary>
        public static unsafe  bool BrightnessFilter1(Bitmap b, int nBrightness)
        {
            if (nBrightness < -255 || nBrightness > 255)
                return false;
            if (nBrightness == 0)
                return true;

            // Locking as Format24bppRgb gives three bytes per pixel, with each row padded out to
            // Stride.
            System.Drawing.Imaging.BitmapData dataBitmap = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),
                                               System.Drawing.Imaging.ImageLockMode.ReadWrite,
                                                System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int nStride = dataBitmap.Stride;
            IntPtr nPtrFirstPixel = dataBitmap.Scan0;

            int nVal = 0;

            byte* CurPos = (byte*)(void*)nPtrFirstPixel;
            // Bytes to skip at each row end: width 10 gives 30 data bytes, and with a stride of 32
            // the offset is 2.
            int nOffset = nStride - b.Width * 3;
            // The inner loop walks bytes, not pixels, so all three channels get the same shift.
            int nWidth = b.Width * 3;

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < nWidth; ++x)
                {
                    nVal = (int)(*CurPos) + nBrightness;

                    if (nVal < 0) nVal = 0;
                    if (nVal > 255) nVal = 255;

                    *CurPos = (byte)nVal;

                    ++CurPos;
                }
                CurPos += nOffset;
            }
            

            b.UnlockBits(dataBitmap);
            return true;
        }

        /// <summary>
        /// Same split as BrightnessFilter: a 16-bit depth goes through DMFilters into a new bitmap,
        /// otherwise ContrastFilter1 works in place.
        /// </summary>
        private Bitmap ContrastFilter(Bitmap b, sbyte nContrast)
        {

            FreeImageAPI.FreeImageBitmap B = new FreeImageAPI.FreeImageBitmap(b);

            if (B.ColorDepth == 16)
            {
                B = new FreeImageAPI.FreeImageBitmap(InternalDefault.DMFilters.ContrastAdjust(B, Convert.ToDouble(nContrast)));
                return B.ToBitmap();
            }
            else
            {
            ContrastFilter1(b, nContrast);
            return b;
            }
        }

        /// <summary>
        /// Contrast stretch about mid-grey: each channel is scaled to 0..1, shifted by -0.5,
        /// multiplied by ((100 + n) / 100) squared, shifted back and clamped. Values outside
        /// -100..100, and 0, return b untouched.
        /// </summary>
        public unsafe Bitmap ContrastFilter1(Bitmap b, sbyte nContrast)
        {
            if (nContrast < -100) return b;
            if (nContrast > 100) return b;
            if (nContrast == 0) return b;

            // With n = 50 the factor is 1.5 squared = 2.25, so a channel value of 160 becomes
            // (160/255 - 0.5) × 2.25 + 0.5 = 0.787, times 255 = 200.6, stored as 200 by
            // truncation. With n = -100 the factor is 0 and every channel becomes 127.
            double pixel = 0, contrast = (100.0 + nContrast) / 100.0;

            contrast *= contrast;
            int Red, Green, Blue;

            //pointer start
            System.Drawing.Imaging.BitmapData srcData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            //stride controls the number of used pixels per line, including padding
            int strideSrc = srcData.Stride;
            // use a pointer to iterate through pixels
            IntPtr Scan0Src = srcData.Scan0;
            byte* pixelSrc = (byte*)(void*)Scan0Src;

            // Padding bytes skipped after each row, as in BrightnessFilter1.
            int nOffset = strideSrc - b.Width * 3;
            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < b.Width; ++x)
                {
                    // Apply the filter to each RGB pixel value starting at the upper left corner - each byte represents one color

                    Blue = pixelSrc[0];
                    // 24bpp pixels sit in memory as blue, green, red, so index 0 is blue and index
                    // 2 is red.
                    Green = pixelSrc[1];
                    Red = pixelSrc[2];


                    pixel = (double)(Red) / 255.0;
                    pixel -= 0.5;
                    pixel *= contrast;
                    pixel += 0.5;
                    pixel *= 255;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    pixelSrc[2] = (byte)pixel;

                    pixel = (double)(Green) / 255.0;
                    pixel -= 0.5;
                    pixel *= contrast;
                    pixel += 0.5;
                    pixel *= 255;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    pixelSrc[1] = (byte)pixel;

                    pixel = (double)(Blue) / 255.0;
                    pixel -= 0.5;
                    pixel *= contrast;
                    pixel += 0.5;
                    pixel *= 255;
                    if (pixel < 0) pixel = 0;
                    if (pixel > 255) pixel = 255;
                    pixelSrc[0] = (byte)pixel;

                    pixelSrc += 3;
                }
                pixelSrc += nOffset;
            }

            b.UnlockBits(srcData);
            return b;
        }

        /// <summary>
        /// Whole-image gamma through DMFilters on a FreeImage copy; it returns a new bitmap, or
        /// null for null input.
        /// </summary>
        private Bitmap GammaFilter(Bitmap b, double value)
        {
            if (b != null)
            {
                FreeImageAPI.FreeImageBitmap B= new FreeImageAPI.FreeImageBitmap(b);
                B = new FreeImageAPI.FreeImageBitmap(InternalDefault.DMFilters.GammaCorrection(B, value));
                return B.ToBitmap();
            }

            return null;
        }
        /// <summary>
        /// Per-channel gamma through 256-entry lookup tables applied in place to a 24bpp lock. Each
        /// exponent must be in 0..5 or false is returned with the image untouched; all three equal
        /// to 1 is a no-op that returns true.
        /// </summary>
        public static unsafe bool GammaFilter(Bitmap b, double red, double green, double blue)
        {
            if (red < 0 || red > 5) return false;
            if (green < 0 || green > 5) return false;
            if (blue < 0 || blue > 5) return false;
            if (red == 1 && green == 1 && blue == 1) return true;

            byte[] redGamma = new byte[256];
            byte[] greenGamma = new byte[256];
            byte[] blueGamma = new byte[256];

            for (int i = 0; i < 256; ++i)
            {
                // Entry i is 255 × (i/255)^(1/g), rounded: with g = 2, i = 64 gives 255 × 0.501 +
                // 0.5 = 128.25, stored as 128. Math.Min keeps the result within a byte.
                redGamma[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / red)) + 0.5));
                greenGamma[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / green)) + 0.5));
                blueGamma[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / blue)) + 0.5));
            }
            System.Drawing.Imaging.BitmapData bmData
             = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int stride = bmData.Stride;
            IntPtr Scan0 = bmData.Scan0;

            byte* p = (byte*)(void*)Scan0;

            int nOffset = stride - b.Width * 3;

            for (int y = 0; y < b.Height; ++y)
            {
                for (int x = 0; x < b.Width; ++x)
                {
                    // Indexes 2, 1 and 0 are red, green and blue in 24bpp memory order.
                    p[2] = redGamma[p[2]];
                    p[1] = greenGamma[p[1]];
                    p[0] = blueGamma[p[0]];

                    p += 3;
                }
                p += nOffset;
            }
            b.UnlockBits(bmData);

            return true;
        }
        
        /// <summary>
        /// Shared ValueChanged handler for the filter track bars and the auto-equalize box; it
        /// syncs UnsharpRadius and rebuilds the preview.
        /// </summary>
        private void Tracks_ValueChanged(object sender, EventArgs e)
        {
            using (Bitmap Temp = new Bitmap(this.pnlSample.Tag as Image))
            {
                UnsharpRadius = trbUnsharp.Value;
                trbPreEqualize_ValueChanged(sender,e);
                pnlSample.Refresh();
            }
        }

        /// <summary>
        /// Press-and-hold comparison: saves the current processed preview to imgBuff and shows the
        /// unprocessed source. Any exception, such as with no background image, is ignored.
        /// </summary>
        private void pnlSample_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                
                imgBuff = (Image)pnlSample.BackgroundImage.Clone();
                pnlSample.BackgroundImage = (Image)bmpBuff.Clone();
                pnlSample.Refresh();
            }
            catch { }
        }

        /// <summary>
        /// On release, a clone of the saved processed preview is put back.
        /// </summary>
        private void pnlSample_MouseUp(object sender, MouseEventArgs e)
        {
            pnlSample.BackgroundImage = (Image)this.imgBuff.Clone();
            pnlSample.Refresh();
        }

        /// <summary>
        /// Rebuilds the preview; the event data is not used.
        /// </summary>
        private void trbPreEqualize_MouseUp(object sender, MouseEventArgs e)
        {
            trbPreEqualize_ValueChanged(null, null);
        }
        /// <summary>
        /// Skips the call when gamma is 100 and contrast and brightness are 0, returning the same
        /// object, and callers compare references to tell whether a new image was made. The
        /// DMFilters call takes brightness before contrast, unlike this method's parameter order.
        /// </summary>
        private Bitmap ApplyGammaContrastBrightness(Bitmap img, int gamma, int contrast, int brightness)
        {
            if (gamma != 100 || brightness != 0 || contrast != 0)
                img = (Bitmap)InternalDefault.DMFilters.GammaContrastBrightness(img, gamma, brightness, contrast);
            return img;
        }

        /// <summary>
        /// Per-channel path: gamma is divided by 100, so 150 becomes an exponent of 1.5, then
        /// contrast and brightness run in that order on img.
        /// </summary>
        private void ApplyGammaContrastBrightness1(Bitmap img, int gamma, int contrast, int brightness)
        {
            GammaFilter(img, gamma / 100.0, gamma / 100.0, gamma / 100.0);
            ContrastFilter(img, (sbyte)contrast);
            BrightnessFilter(img, brightness);
        }

        /// <summary>
        /// Shared by the sensor radios that have this handler attached; it updates the SDK label
        /// for whichever is checked, defaulting to EVO, then re-renders. The preview's SDK stage
        /// still reads the sensor stored in clsGeneral.dmConfig, not the radio.
        /// </summary>
        private void rdbSensors_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSensorEvoH.Checked)
                lblSDKData.Text = GetSDKValues(NorbeNex.DMConfigBase.eXRaySensor.EVOh);
            else if (rdbSensorFit.Checked)
                lblSDKData.Text = GetSDKValues(NorbeNex.DMConfigBase.eXRaySensor.FIT);
            else if (rdbSensorEvoS.Checked)
                lblSDKData.Text = GetSDKValues(NorbeNex.DMConfigBase.eXRaySensor.EVOs);
            else
                lblSDKData.Text = GetSDKValues(NorbeNex.DMConfigBase.eXRaySensor.EVO);
            trbPreEqualize_ValueChanged(sender, e);
        }

        /// <summary>
        /// Paired with trbEnhanced_MouseDown: after a drag the preview is rebuilt once and the
        /// ValueChanged handler removed on press is attached again.
        /// </summary>
        private void trbEnhanced_MouseUp(object sender, MouseEventArgs e)
        {
            Tracks_ValueChanged(sender, e);
            ((TrackBar)sender).ValueChanged += new EventHandler(Tracks_ValueChanged);
        }

        /// <summary>
        /// Same as trbEnhanced_MouseUp, used by the brightness, contrast and gamma bars.
        /// </summary>
        private void trbFilters_MouseUp(object sender, MouseEventArgs e)
        {
            Tracks_ValueChanged(sender, e);
            ((TrackBar)sender).ValueChanged += new EventHandler(Tracks_ValueChanged);
        }

        /// <summary>
        /// Detaches ValueChanged while a track bar is dragged so intermediate values do not each
        /// trigger a full render; keyboard changes still fire it.
        /// </summary>
        private void trbEnhanced_MouseDown(object sender, MouseEventArgs e)
        {
            ((TrackBar)sender).ValueChanged -= Tracks_ValueChanged;
        }

        /// <summary>
        /// Core preview render. It starts from a clone of bmpBuff and applies the stored sensor's
        /// SDK gamma/contrast/brightness when that sensor's comm has ApplyFilters on, saving that
        /// stage to pnlSample.Tag. It then runs ApplyFilters when chbFilterEnable is checked and
        /// shows the result as the background, disposing each replaced Tag, background and
        /// intermediate image.
        /// </summary>
        private void trbPreEqualize_ValueChanged(object sender, EventArgs e)
        {
            Image imgEF = (Image)bmpBuff.Clone();
            Image imgSrc = imgEF;
            // FIT and EVOs both read dmFitComm; NoSensor or any other value means no SDK stage.
            bool bApplyFilters =
                clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVO ? clsGeneral.dmConfig.dmEvoComm.ApplyFilters :
                clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.FIT || clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOs ? clsGeneral.dmConfig.dmFitComm.ApplyFilters :
                clsGeneral.dmConfig.dmCaptura.XRaySensor == NorbeNex.DMConfigBase.eXRaySensor.EVOh ? clsGeneral.dmConfig.dmHamaComm.ApplyFilters : false;
            
            if (bApplyFilters)
                switch (clsGeneral.dmConfig.dmCaptura.XRaySensor)
                {
                    case NorbeNex.DMConfigBase.eXRaySensor.NoSensor:
                        break;
                    case NorbeNex.DMConfigBase.eXRaySensor.EVO:
                        imgEF = (Image) ApplyGammaContrastBrightness((Bitmap)imgEF, clsGeneral.dmConfig.dmEvoComm.Gamma, clsGeneral.dmConfig.dmEvoComm.Contrast, clsGeneral.dmConfig.dmEvoComm.Brightness);
                        break;
                    case NorbeNex.DMConfigBase.eXRaySensor.FIT:
                    case NorbeNex.DMConfigBase.eXRaySensor.EVOs:
                        imgEF = (Image)ApplyGammaContrastBrightness((Bitmap)imgEF, clsGeneral.dmConfig.dmFitComm.Gamma, clsGeneral.dmConfig.dmFitComm.Contrast, clsGeneral.dmConfig.dmFitComm.Brightness);
                        break;
                    case NorbeNex.DMConfigBase.eXRaySensor.EVOh:
                        imgEF = (Image) ApplyGammaContrastBrightness((Bitmap)imgEF, clsGeneral.dmConfig.dmHamaComm.Gamma, clsGeneral.dmConfig.dmHamaComm.Contrast, clsGeneral.dmConfig.dmHamaComm.Brightness);
                        break;
                    default:
                        break;
                }
            else
                imgEF = (Image)bmpBuff.Clone();
            // ApplyGammaContrastBrightness returns its input when the settings are neutral, so the
            // source is disposed only when a different image came back.
            if (!ReferenceEquals(imgSrc, imgEF))
                imgSrc.Dispose();
            Image oldTag = pnlSample.Tag as Image;
            // The Tag holds its own clone so that disposing imgEF later leaves it intact; the old
            // Tag is disposed only after the new one is set.
            pnlSample.Tag = (Image)imgEF.Clone();
            if (oldTag != null)
                oldTag.Dispose();

            if (chbFilterEnable.Checked)
            {
                imgSrc = imgEF;
                imgEF = ApplyFilters(imgEF);
                if (!ReferenceEquals(imgSrc, imgEF))
                    imgSrc.Dispose();
            }

            Image oldBack = pnlSample.BackgroundImage;
            // Same swap for the background: a clone is set first and the old image disposed
            // afterwards, so the panel is never left holding a disposed image.
            pnlSample.BackgroundImage = (Image)imgEF.Clone();
            if (oldBack != null)
                oldBack.Dispose();
            pnlSample.Refresh();
            // imgEF is only a working copy; the panel keeps its own clones.
            imgEF.Dispose();
        }

        /// <summary>
        /// KeyPreview is on, so Ctrl+Shift+S reaches this handler from any control.
        /// </summary>
        private void frmXRayOptions_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Shift && e.KeyCode == Keys.S)
            {
                // Saves the current settings first so the wizard starts from them, shows it
                // modally over the unprocessed source image, then reloads every control from the
                // configuration.
                btnOK_Click(sender, e);
                frmSdkWizard frmCalibration = new frmSdkWizard(bmpBuff);
                frmCalibration.ShowDialog();
                GetValues();
            }
        }
    }
}
