namespace EvviZa
{
    partial class frmXRayOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmXRayOptions));
            this.chkKeepOpen = new System.Windows.Forms.CheckBox();
            this.lblTwain = new System.Windows.Forms.Label();
            this.pnlTwain = new System.Windows.Forms.Panel();
            this.chkTwainApplyFilters = new System.Windows.Forms.CheckBox();
            this.rdbSensorT2 = new System.Windows.Forms.RadioButton();
            this.rdbSensorT1 = new System.Windows.Forms.RadioButton();
            this.rdbCustom = new System.Windows.Forms.RadioButton();
            this.nudCalibration = new System.Windows.Forms.NumericUpDown();
            this.pnlXRay = new System.Windows.Forms.Panel();
            this.chkShowOriginal = new System.Windows.Forms.CheckBox();
            this.grbSensor = new System.Windows.Forms.GroupBox();
            this.rdbSensorFit = new System.Windows.Forms.RadioButton();
            this.rdbSensorEvoS = new System.Windows.Forms.RadioButton();
            this.rdbSensorEvoH = new System.Windows.Forms.RadioButton();
            this.rdbSensorEvo = new System.Windows.Forms.RadioButton();
            this.grbSize = new System.Windows.Forms.GroupBox();
            this.lblXRay = new System.Windows.Forms.Label();
            this.grbFilters = new System.Windows.Forms.GroupBox();
            this.chkEqualizeAutomatic = new System.Windows.Forms.CheckBox();
            this.grbEnhanced = new System.Windows.Forms.GroupBox();
            this.lblUnsharpValue = new System.Windows.Forms.Label();
            this.trbUnsharp = new System.Windows.Forms.TrackBar();
            this.btnDefault = new System.Windows.Forms.Button();
            this.lblBrightnessValue = new System.Windows.Forms.Label();
            this.lblContrastValue = new System.Windows.Forms.Label();
            this.lblGammaValue = new System.Windows.Forms.Label();
            this.chbFilterEnable = new System.Windows.Forms.CheckBox();
            this.trbBrightness = new System.Windows.Forms.TrackBar();
            this.trbContrast = new System.Windows.Forms.TrackBar();
            this.trbGamma = new System.Windows.Forms.TrackBar();
            this.lblBrightness = new System.Windows.Forms.Label();
            this.lblContrast = new System.Windows.Forms.Label();
            this.lblGamma = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlFilters = new System.Windows.Forms.Panel();
            this.pnlSample = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblSDKData = new System.Windows.Forms.Label();
            this.pnlTwain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibration)).BeginInit();
            this.pnlXRay.SuspendLayout();
            this.grbSensor.SuspendLayout();
            this.grbSize.SuspendLayout();
            this.grbFilters.SuspendLayout();
            this.grbEnhanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbUnsharp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbGamma)).BeginInit();
            this.pnlFilters.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkKeepOpen
            // 
            resources.ApplyResources(this.chkKeepOpen, "chkKeepOpen");
            this.chkKeepOpen.Name = "chkKeepOpen";
            this.chkKeepOpen.UseVisualStyleBackColor = true;
            // 
            // lblTwain
            // 
            resources.ApplyResources(this.lblTwain, "lblTwain");
            this.lblTwain.Name = "lblTwain";
            // 
            // pnlTwain
            // 
            this.pnlTwain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTwain.Controls.Add(this.chkTwainApplyFilters);
            this.pnlTwain.Controls.Add(this.lblTwain);
            this.pnlTwain.Controls.Add(this.chkKeepOpen);
            resources.ApplyResources(this.pnlTwain, "pnlTwain");
            this.pnlTwain.Name = "pnlTwain";
            // 
            // chkTwainApplyFilters
            // 
            resources.ApplyResources(this.chkTwainApplyFilters, "chkTwainApplyFilters");
            this.chkTwainApplyFilters.Name = "chkTwainApplyFilters";
            this.chkTwainApplyFilters.UseVisualStyleBackColor = true;
            // 
            // rdbSensorT2
            // 
            resources.ApplyResources(this.rdbSensorT2, "rdbSensorT2");
            this.rdbSensorT2.Name = "rdbSensorT2";
            this.rdbSensorT2.UseVisualStyleBackColor = true;
            this.rdbSensorT2.CheckedChanged += new System.EventHandler(this.rdbSensor_CheckedChanged);
            // 
            // rdbSensorT1
            // 
            resources.ApplyResources(this.rdbSensorT1, "rdbSensorT1");
            this.rdbSensorT1.Checked = true;
            this.rdbSensorT1.Name = "rdbSensorT1";
            this.rdbSensorT1.TabStop = true;
            this.rdbSensorT1.UseVisualStyleBackColor = true;
            this.rdbSensorT1.CheckedChanged += new System.EventHandler(this.rdbSensor_CheckedChanged);
            // 
            // rdbCustom
            // 
            resources.ApplyResources(this.rdbCustom, "rdbCustom");
            this.rdbCustom.Name = "rdbCustom";
            this.rdbCustom.UseVisualStyleBackColor = true;
            this.rdbCustom.CheckedChanged += new System.EventHandler(this.rdbSensor_CheckedChanged);
            // 
            // nudCalibration
            // 
            this.nudCalibration.DecimalPlaces = 2;
            resources.ApplyResources(this.nudCalibration, "nudCalibration");
            this.nudCalibration.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudCalibration.Name = "nudCalibration";
            // 
            // pnlXRay
            // 
            this.pnlXRay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlXRay.Controls.Add(this.chkShowOriginal);
            this.pnlXRay.Controls.Add(this.grbSensor);
            this.pnlXRay.Controls.Add(this.grbSize);
            this.pnlXRay.Controls.Add(this.lblXRay);
            resources.ApplyResources(this.pnlXRay, "pnlXRay");
            this.pnlXRay.Name = "pnlXRay";
            // 
            // chkShowOriginal
            // 
            resources.ApplyResources(this.chkShowOriginal, "chkShowOriginal");
            this.chkShowOriginal.Name = "chkShowOriginal";
            this.chkShowOriginal.UseVisualStyleBackColor = true;
            // 
            // grbSensor
            // 
            this.grbSensor.Controls.Add(this.rdbSensorFit);
            this.grbSensor.Controls.Add(this.rdbSensorEvoS);
            this.grbSensor.Controls.Add(this.rdbSensorEvoH);
            this.grbSensor.Controls.Add(this.rdbSensorEvo);
            resources.ApplyResources(this.grbSensor, "grbSensor");
            this.grbSensor.Name = "grbSensor";
            this.grbSensor.TabStop = false;
            // 
            // rdbSensorFit
            // 
            resources.ApplyResources(this.rdbSensorFit, "rdbSensorFit");
            this.rdbSensorFit.Name = "rdbSensorFit";
            this.rdbSensorFit.UseVisualStyleBackColor = true;
            // 
            // rdbSensorEvoS
            // 
            resources.ApplyResources(this.rdbSensorEvoS, "rdbSensorEvoS");
            this.rdbSensorEvoS.Name = "rdbSensorEvoS";
            this.rdbSensorEvoS.UseVisualStyleBackColor = true;
            this.rdbSensorEvoS.CheckedChanged += new System.EventHandler(this.rdbSensors_CheckedChanged);
            // 
            // rdbSensorEvoH
            // 
            resources.ApplyResources(this.rdbSensorEvoH, "rdbSensorEvoH");
            this.rdbSensorEvoH.Name = "rdbSensorEvoH";
            this.rdbSensorEvoH.UseVisualStyleBackColor = true;
            this.rdbSensorEvoH.CheckedChanged += new System.EventHandler(this.rdbSensors_CheckedChanged);
            // 
            // rdbSensorEvo
            // 
            resources.ApplyResources(this.rdbSensorEvo, "rdbSensorEvo");
            this.rdbSensorEvo.Checked = true;
            this.rdbSensorEvo.Name = "rdbSensorEvo";
            this.rdbSensorEvo.TabStop = true;
            this.rdbSensorEvo.UseVisualStyleBackColor = true;
            this.rdbSensorEvo.CheckedChanged += new System.EventHandler(this.rdbSensors_CheckedChanged);
            // 
            // grbSize
            // 
            this.grbSize.Controls.Add(this.rdbSensorT2);
            this.grbSize.Controls.Add(this.rdbCustom);
            this.grbSize.Controls.Add(this.nudCalibration);
            this.grbSize.Controls.Add(this.rdbSensorT1);
            resources.ApplyResources(this.grbSize, "grbSize");
            this.grbSize.Name = "grbSize";
            this.grbSize.TabStop = false;
            // 
            // lblXRay
            // 
            resources.ApplyResources(this.lblXRay, "lblXRay");
            this.lblXRay.Name = "lblXRay";
            // 
            // grbFilters
            // 
            this.grbFilters.Controls.Add(this.chkEqualizeAutomatic);
            this.grbFilters.Controls.Add(this.grbEnhanced);
            this.grbFilters.Controls.Add(this.btnDefault);
            this.grbFilters.Controls.Add(this.lblBrightnessValue);
            this.grbFilters.Controls.Add(this.lblContrastValue);
            this.grbFilters.Controls.Add(this.lblGammaValue);
            this.grbFilters.Controls.Add(this.chbFilterEnable);
            this.grbFilters.Controls.Add(this.trbBrightness);
            this.grbFilters.Controls.Add(this.trbContrast);
            this.grbFilters.Controls.Add(this.trbGamma);
            this.grbFilters.Controls.Add(this.lblBrightness);
            this.grbFilters.Controls.Add(this.lblContrast);
            this.grbFilters.Controls.Add(this.lblGamma);
            resources.ApplyResources(this.grbFilters, "grbFilters");
            this.grbFilters.Name = "grbFilters";
            this.grbFilters.TabStop = false;
            // 
            // chkEqualizeAutomatic
            // 
            resources.ApplyResources(this.chkEqualizeAutomatic, "chkEqualizeAutomatic");
            this.chkEqualizeAutomatic.Checked = true;
            this.chkEqualizeAutomatic.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEqualizeAutomatic.Name = "chkEqualizeAutomatic";
            this.chkEqualizeAutomatic.UseVisualStyleBackColor = true;
            this.chkEqualizeAutomatic.CheckedChanged += new System.EventHandler(this.Tracks_ValueChanged);
            // 
            // grbEnhanced
            // 
            this.grbEnhanced.Controls.Add(this.lblUnsharpValue);
            this.grbEnhanced.Controls.Add(this.trbUnsharp);
            resources.ApplyResources(this.grbEnhanced, "grbEnhanced");
            this.grbEnhanced.Name = "grbEnhanced";
            this.grbEnhanced.TabStop = false;
            // 
            // lblUnsharpValue
            // 
            resources.ApplyResources(this.lblUnsharpValue, "lblUnsharpValue");
            this.lblUnsharpValue.Name = "lblUnsharpValue";
            // 
            // trbUnsharp
            // 
            resources.ApplyResources(this.trbUnsharp, "trbUnsharp");
            this.trbUnsharp.Maximum = 100;
            this.trbUnsharp.Name = "trbUnsharp";
            this.trbUnsharp.SmallChange = 10;
            this.trbUnsharp.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbUnsharp.ValueChanged += new System.EventHandler(this.Tracks_ValueChanged);
            this.trbUnsharp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced_MouseDown);
            this.trbUnsharp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced_MouseUp);
            // 
            // btnDefault
            // 
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // lblBrightnessValue
            // 
            resources.ApplyResources(this.lblBrightnessValue, "lblBrightnessValue");
            this.lblBrightnessValue.Name = "lblBrightnessValue";
            // 
            // lblContrastValue
            // 
            resources.ApplyResources(this.lblContrastValue, "lblContrastValue");
            this.lblContrastValue.Name = "lblContrastValue";
            // 
            // lblGammaValue
            // 
            resources.ApplyResources(this.lblGammaValue, "lblGammaValue");
            this.lblGammaValue.Name = "lblGammaValue";
            // 
            // chbFilterEnable
            // 
            resources.ApplyResources(this.chbFilterEnable, "chbFilterEnable");
            this.chbFilterEnable.Checked = true;
            this.chbFilterEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbFilterEnable.Name = "chbFilterEnable";
            this.chbFilterEnable.UseVisualStyleBackColor = true;
            this.chbFilterEnable.CheckedChanged += new System.EventHandler(this.chbFilterEnable_CheckedChanged);
            // 
            // trbBrightness
            // 
            resources.ApplyResources(this.trbBrightness, "trbBrightness");
            this.trbBrightness.Maximum = 255;
            this.trbBrightness.Minimum = -255;
            this.trbBrightness.Name = "trbBrightness";
            this.trbBrightness.TickFrequency = 30;
            this.trbBrightness.ValueChanged += new System.EventHandler(this.Tracks_ValueChanged);
            this.trbBrightness.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced_MouseDown);
            this.trbBrightness.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbFilters_MouseUp);
            // 
            // trbContrast
            // 
            resources.ApplyResources(this.trbContrast, "trbContrast");
            this.trbContrast.Maximum = 100;
            this.trbContrast.Minimum = -100;
            this.trbContrast.Name = "trbContrast";
            this.trbContrast.TickFrequency = 10;
            this.trbContrast.ValueChanged += new System.EventHandler(this.Tracks_ValueChanged);
            this.trbContrast.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced_MouseDown);
            this.trbContrast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbFilters_MouseUp);
            // 
            // trbGamma
            // 
            resources.ApplyResources(this.trbGamma, "trbGamma");
            this.trbGamma.Maximum = 500;
            this.trbGamma.Minimum = -60;
            this.trbGamma.Name = "trbGamma";
            this.trbGamma.SmallChange = 10;
            this.trbGamma.TickFrequency = 10;
            this.trbGamma.Value = 100;
            this.trbGamma.ValueChanged += new System.EventHandler(this.Tracks_ValueChanged);
            this.trbGamma.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced_MouseDown);
            this.trbGamma.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbFilters_MouseUp);
            // 
            // lblBrightness
            // 
            resources.ApplyResources(this.lblBrightness, "lblBrightness");
            this.lblBrightness.Name = "lblBrightness";
            // 
            // lblContrast
            // 
            resources.ApplyResources(this.lblContrast, "lblContrast");
            this.lblContrast.Name = "lblContrast";
            // 
            // lblGamma
            // 
            resources.ApplyResources(this.lblGamma, "lblGamma");
            this.lblGamma.Name = "lblGamma";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlFilters
            // 
            this.pnlFilters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFilters.Controls.Add(this.grbFilters);
            resources.ApplyResources(this.pnlFilters, "pnlFilters");
            this.pnlFilters.Name = "pnlFilters";
            // 
            // pnlSample
            // 
            this.pnlSample.BackgroundImage = EvviZa.Properties.Resources.Sample;
            resources.ApplyResources(this.pnlSample, "pnlSample");
            this.pnlSample.Name = "pnlSample";
            this.toolTip1.SetToolTip(this.pnlSample, resources.GetString("pnlSample.ToolTip"));
            this.pnlSample.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlSample_MouseDown);
            this.pnlSample.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlSample_MouseUp);
            // 
            // lblSDKData
            // 
            resources.ApplyResources(this.lblSDKData, "lblSDKData");
            this.lblSDKData.Name = "lblSDKData";
            // 
            // frmXRayOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSDKData);
            this.Controls.Add(this.pnlSample);
            this.Controls.Add(this.pnlFilters);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pnlXRay);
            this.Controls.Add(this.pnlTwain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmXRayOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmXRayOptions_KeyDown);
            this.pnlTwain.ResumeLayout(false);
            this.pnlTwain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibration)).EndInit();
            this.pnlXRay.ResumeLayout(false);
            this.pnlXRay.PerformLayout();
            this.grbSensor.ResumeLayout(false);
            this.grbSensor.PerformLayout();
            this.grbSize.ResumeLayout(false);
            this.grbSize.PerformLayout();
            this.grbFilters.ResumeLayout(false);
            this.grbFilters.PerformLayout();
            this.grbEnhanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trbUnsharp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbGamma)).EndInit();
            this.pnlFilters.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkKeepOpen;
        private System.Windows.Forms.Label lblTwain;
        private System.Windows.Forms.Panel pnlTwain;
        private System.Windows.Forms.NumericUpDown nudCalibration;
        private System.Windows.Forms.RadioButton rdbCustom;
        private System.Windows.Forms.RadioButton rdbSensorT1;
        private System.Windows.Forms.RadioButton rdbSensorT2;
        private System.Windows.Forms.Panel pnlXRay;
        private System.Windows.Forms.Label lblXRay;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grbSensor;
        private System.Windows.Forms.RadioButton rdbSensorEvoS;
        private System.Windows.Forms.RadioButton rdbSensorEvo;
        private System.Windows.Forms.GroupBox grbSize;
        private System.Windows.Forms.GroupBox grbFilters;
        private System.Windows.Forms.CheckBox chbFilterEnable;
        private System.Windows.Forms.TrackBar trbBrightness;
        private System.Windows.Forms.TrackBar trbContrast;
        private System.Windows.Forms.TrackBar trbGamma;
        private System.Windows.Forms.Label lblBrightness;
        private System.Windows.Forms.Label lblContrast;
        private System.Windows.Forms.Label lblGamma;
        private System.Windows.Forms.Label lblBrightnessValue;
        private System.Windows.Forms.Label lblContrastValue;
        private System.Windows.Forms.Label lblGammaValue;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Panel pnlFilters;
        private System.Windows.Forms.Panel pnlSample;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grbEnhanced;
        private System.Windows.Forms.RadioButton rdbSensorEvoH;
        private System.Windows.Forms.RadioButton rdbSensorFit;
        private System.Windows.Forms.CheckBox chkEqualizeAutomatic;
        private System.Windows.Forms.CheckBox chkShowOriginal;
        private System.Windows.Forms.CheckBox chkTwainApplyFilters;
        private System.Windows.Forms.Label lblUnsharpValue;
        private System.Windows.Forms.TrackBar trbUnsharp;
        private System.Windows.Forms.Label lblSDKData;
    }
}
