namespace EvviZa
{
    partial class frmSdkWizard
    {
        private System.ComponentModel.IContainer components = null;

        /// Verifique se algum recurso está sendo usado.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Designer do Windows Forms

        /// Método necessário para suporte ao Designer - não modifique
        /// o conteúdo deste método com o editor de código.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSdkWizard));
            this.pnlWizard = new System.Windows.Forms.Panel();
            this.pnlLevel = new System.Windows.Forms.Panel();
            this.rdbLevel5 = new System.Windows.Forms.RadioButton();
            this.rdbLevel4 = new System.Windows.Forms.RadioButton();
            this.rdbLevel3 = new System.Windows.Forms.RadioButton();
            this.rdbLevel2 = new System.Windows.Forms.RadioButton();
            this.rdbLevel1 = new System.Windows.Forms.RadioButton();
            this.pnlLevel5 = new System.Windows.Forms.Panel();
            this.pnlLevel4 = new System.Windows.Forms.Panel();
            this.pnlLevel3 = new System.Windows.Forms.Panel();
            this.pnlLevel2 = new System.Windows.Forms.Panel();
            this.pnlLevel1 = new System.Windows.Forms.Panel();
            this.chkShowExample = new System.Windows.Forms.CheckBox();
            this.grbEmissor = new System.Windows.Forms.GroupBox();
            this.pnlEmissor = new System.Windows.Forms.Panel();
            this.rdbAC70 = new System.Windows.Forms.RadioButton();
            this.rdbAC60 = new System.Windows.Forms.RadioButton();
            this.rdbDC = new System.Windows.Forms.RadioButton();
            this.lblPreview = new System.Windows.Forms.Label();
            this.btnSave1 = new System.Windows.Forms.Button();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.btnCancel1 = new System.Windows.Forms.Button();
            this.btnOk1 = new System.Windows.Forms.Button();
            this.grbSensor1 = new System.Windows.Forms.GroupBox();
            this.chkApplyFilters1 = new System.Windows.Forms.CheckBox();
            this.pnlSensor = new System.Windows.Forms.Panel();
            this.chkEnabledFit1 = new System.Windows.Forms.CheckBox();
            this.chkEnabledEvoH1 = new System.Windows.Forms.CheckBox();
            this.chkEnabledEvoS1 = new System.Windows.Forms.CheckBox();
            this.chkEnabledEvoE1 = new System.Windows.Forms.CheckBox();
            this.rdbSensorFit1 = new System.Windows.Forms.RadioButton();
            this.rdbSensorEvoS1 = new System.Windows.Forms.RadioButton();
            this.rdbSensorEvoH1 = new System.Windows.Forms.RadioButton();
            this.rdbSensorEvo1 = new System.Windows.Forms.RadioButton();
            this.grbControls1 = new System.Windows.Forms.GroupBox();
            this.pnlTracks = new System.Windows.Forms.Panel();
            this.trbGamma1 = new System.Windows.Forms.TrackBar();
            this.trbContrast1 = new System.Windows.Forms.TrackBar();
            this.trbBrightness1 = new System.Windows.Forms.TrackBar();
            this.chkCustomize = new System.Windows.Forms.CheckBox();
            this.lblBrightnessValue1 = new System.Windows.Forms.Label();
            this.lblContrastValue1 = new System.Windows.Forms.Label();
            this.lblGammaValue1 = new System.Windows.Forms.Label();
            this.lblBrightness1 = new System.Windows.Forms.Label();
            this.lblContrast1 = new System.Windows.Forms.Label();
            this.lblGamma1 = new System.Windows.Forms.Label();
            this.btnDefault1 = new System.Windows.Forms.Button();
            this.pnlWizard.SuspendLayout();
            this.pnlLevel.SuspendLayout();
            this.grbEmissor.SuspendLayout();
            this.pnlEmissor.SuspendLayout();
            this.grbSensor1.SuspendLayout();
            this.pnlSensor.SuspendLayout();
            this.grbControls1.SuspendLayout();
            this.pnlTracks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbGamma1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbContrast1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbBrightness1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlWizard
            // 
            this.pnlWizard.Controls.Add(this.pnlLevel);
            this.pnlWizard.Controls.Add(this.chkShowExample);
            this.pnlWizard.Controls.Add(this.grbEmissor);
            this.pnlWizard.Controls.Add(this.lblPreview);
            this.pnlWizard.Controls.Add(this.btnSave1);
            this.pnlWizard.Controls.Add(this.pnlPreview);
            this.pnlWizard.Controls.Add(this.btnCancel1);
            this.pnlWizard.Controls.Add(this.btnOk1);
            this.pnlWizard.Controls.Add(this.grbSensor1);
            this.pnlWizard.Controls.Add(this.grbControls1);
            resources.ApplyResources(this.pnlWizard, "pnlWizard");
            this.pnlWizard.Name = "pnlWizard";
            // 
            // pnlLevel
            // 
            this.pnlLevel.Controls.Add(this.rdbLevel5);
            this.pnlLevel.Controls.Add(this.rdbLevel4);
            this.pnlLevel.Controls.Add(this.rdbLevel3);
            this.pnlLevel.Controls.Add(this.rdbLevel2);
            this.pnlLevel.Controls.Add(this.rdbLevel1);
            this.pnlLevel.Controls.Add(this.pnlLevel5);
            this.pnlLevel.Controls.Add(this.pnlLevel4);
            this.pnlLevel.Controls.Add(this.pnlLevel3);
            this.pnlLevel.Controls.Add(this.pnlLevel2);
            this.pnlLevel.Controls.Add(this.pnlLevel1);
            resources.ApplyResources(this.pnlLevel, "pnlLevel");
            this.pnlLevel.Name = "pnlLevel";
            // 
            // rdbLevel5
            // 
            resources.ApplyResources(this.rdbLevel5, "rdbLevel5");
            this.rdbLevel5.Name = "rdbLevel5";
            this.rdbLevel5.UseVisualStyleBackColor = true;
            this.rdbLevel5.CheckedChanged += new System.EventHandler(this.rdbLevel_CheckedChanged);
            // 
            // rdbLevel4
            // 
            resources.ApplyResources(this.rdbLevel4, "rdbLevel4");
            this.rdbLevel4.Name = "rdbLevel4";
            this.rdbLevel4.UseVisualStyleBackColor = true;
            this.rdbLevel4.CheckedChanged += new System.EventHandler(this.rdbLevel_CheckedChanged);
            // 
            // rdbLevel3
            // 
            resources.ApplyResources(this.rdbLevel3, "rdbLevel3");
            this.rdbLevel3.Checked = true;
            this.rdbLevel3.Name = "rdbLevel3";
            this.rdbLevel3.TabStop = true;
            this.rdbLevel3.UseVisualStyleBackColor = true;
            this.rdbLevel3.CheckedChanged += new System.EventHandler(this.rdbLevel_CheckedChanged);
            // 
            // rdbLevel2
            // 
            resources.ApplyResources(this.rdbLevel2, "rdbLevel2");
            this.rdbLevel2.Name = "rdbLevel2";
            this.rdbLevel2.UseVisualStyleBackColor = true;
            this.rdbLevel2.CheckedChanged += new System.EventHandler(this.rdbLevel_CheckedChanged);
            // 
            // rdbLevel1
            // 
            resources.ApplyResources(this.rdbLevel1, "rdbLevel1");
            this.rdbLevel1.Name = "rdbLevel1";
            this.rdbLevel1.UseVisualStyleBackColor = true;
            this.rdbLevel1.CheckedChanged += new System.EventHandler(this.rdbLevel_CheckedChanged);
            // 
            // pnlLevel5
            // 
            this.pnlLevel5.BackgroundImage = global::EvviZa.Properties.Resources.Sample5;
            resources.ApplyResources(this.pnlLevel5, "pnlLevel5");
            this.pnlLevel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLevel5.Name = "pnlLevel5";
            this.pnlLevel5.Click += new System.EventHandler(this.pnlLevel_Click);
            // 
            // pnlLevel4
            // 
            this.pnlLevel4.BackgroundImage = global::EvviZa.Properties.Resources.Sample4;
            resources.ApplyResources(this.pnlLevel4, "pnlLevel4");
            this.pnlLevel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLevel4.Name = "pnlLevel4";
            this.pnlLevel4.Click += new System.EventHandler(this.pnlLevel_Click);
            // 
            // pnlLevel3
            // 
            this.pnlLevel3.BackgroundImage = global::EvviZa.Properties.Resources.Sample3;
            resources.ApplyResources(this.pnlLevel3, "pnlLevel3");
            this.pnlLevel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLevel3.Name = "pnlLevel3";
            this.pnlLevel3.Click += new System.EventHandler(this.pnlLevel_Click);
            // 
            // pnlLevel2
            // 
            this.pnlLevel2.BackgroundImage = global::EvviZa.Properties.Resources.Sample2;
            resources.ApplyResources(this.pnlLevel2, "pnlLevel2");
            this.pnlLevel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLevel2.Name = "pnlLevel2";
            this.pnlLevel2.Click += new System.EventHandler(this.pnlLevel_Click);
            // 
            // pnlLevel1
            // 
            this.pnlLevel1.BackgroundImage = global::EvviZa.Properties.Resources.Sample1;
            resources.ApplyResources(this.pnlLevel1, "pnlLevel1");
            this.pnlLevel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLevel1.Name = "pnlLevel1";
            this.pnlLevel1.Click += new System.EventHandler(this.pnlLevel_Click);
            // 
            // chkShowExample
            // 
            resources.ApplyResources(this.chkShowExample, "chkShowExample");
            this.chkShowExample.Name = "chkShowExample";
            this.chkShowExample.UseVisualStyleBackColor = true;
            this.chkShowExample.CheckedChanged += new System.EventHandler(this.chkShowExample_CheckedChanged);
            // 
            // grbEmissor
            // 
            this.grbEmissor.Controls.Add(this.pnlEmissor);
            resources.ApplyResources(this.grbEmissor, "grbEmissor");
            this.grbEmissor.Name = "grbEmissor";
            this.grbEmissor.TabStop = false;
            // 
            // pnlEmissor
            // 
            this.pnlEmissor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlEmissor.Controls.Add(this.rdbAC70);
            this.pnlEmissor.Controls.Add(this.rdbAC60);
            this.pnlEmissor.Controls.Add(this.rdbDC);
            resources.ApplyResources(this.pnlEmissor, "pnlEmissor");
            this.pnlEmissor.Name = "pnlEmissor";
            // 
            // rdbAC70
            // 
            resources.ApplyResources(this.rdbAC70, "rdbAC70");
            this.rdbAC70.Name = "rdbAC70";
            this.rdbAC70.UseVisualStyleBackColor = true;
            this.rdbAC70.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // rdbAC60
            // 
            resources.ApplyResources(this.rdbAC60, "rdbAC60");
            this.rdbAC60.Checked = true;
            this.rdbAC60.Name = "rdbAC60";
            this.rdbAC60.TabStop = true;
            this.rdbAC60.UseVisualStyleBackColor = true;
            this.rdbAC60.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // rdbDC
            // 
            resources.ApplyResources(this.rdbDC, "rdbDC");
            this.rdbDC.Name = "rdbDC";
            this.rdbDC.UseVisualStyleBackColor = true;
            this.rdbDC.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.lblPreview.Name = "lblPreview";
            // 
            // btnSave1
            // 
            resources.ApplyResources(this.btnSave1, "btnSave1");
            this.btnSave1.Name = "btnSave1";
            this.btnSave1.UseVisualStyleBackColor = true;
            this.btnSave1.Click += new System.EventHandler(this.btnSave1_Click);
            // 
            // pnlPreview
            // 
            this.pnlPreview.BackgroundImage = global::EvviZa.Properties.Resources.Sample;
            resources.ApplyResources(this.pnlPreview, "pnlPreview");
            this.pnlPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlPreview_MouseDown);
            this.pnlPreview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlPreview_MouseUp);
            // 
            // btnCancel1
            // 
            resources.ApplyResources(this.btnCancel1, "btnCancel1");
            this.btnCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel1.Name = "btnCancel1";
            this.btnCancel1.UseVisualStyleBackColor = true;
            // 
            // btnOk1
            // 
            resources.ApplyResources(this.btnOk1, "btnOk1");
            this.btnOk1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk1.Name = "btnOk1";
            this.btnOk1.UseVisualStyleBackColor = true;
            this.btnOk1.Click += new System.EventHandler(this.btnOk1_Click);
            // 
            // grbSensor1
            // 
            this.grbSensor1.Controls.Add(this.chkApplyFilters1);
            this.grbSensor1.Controls.Add(this.pnlSensor);
            resources.ApplyResources(this.grbSensor1, "grbSensor1");
            this.grbSensor1.Name = "grbSensor1";
            this.grbSensor1.TabStop = false;
            // 
            // chkApplyFilters1
            // 
            resources.ApplyResources(this.chkApplyFilters1, "chkApplyFilters1");
            this.chkApplyFilters1.Checked = true;
            this.chkApplyFilters1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyFilters1.Name = "chkApplyFilters1";
            this.chkApplyFilters1.UseVisualStyleBackColor = true;
            this.chkApplyFilters1.CheckedChanged += new System.EventHandler(this.chkApplyFilters1_CheckedChanged);
            // 
            // pnlSensor
            // 
            this.pnlSensor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSensor.Controls.Add(this.chkEnabledFit1);
            this.pnlSensor.Controls.Add(this.chkEnabledEvoH1);
            this.pnlSensor.Controls.Add(this.chkEnabledEvoS1);
            this.pnlSensor.Controls.Add(this.chkEnabledEvoE1);
            this.pnlSensor.Controls.Add(this.rdbSensorFit1);
            this.pnlSensor.Controls.Add(this.rdbSensorEvoS1);
            this.pnlSensor.Controls.Add(this.rdbSensorEvoH1);
            this.pnlSensor.Controls.Add(this.rdbSensorEvo1);
            resources.ApplyResources(this.pnlSensor, "pnlSensor");
            this.pnlSensor.Name = "pnlSensor";
            // 
            // chkEnabledFit1
            // 
            resources.ApplyResources(this.chkEnabledFit1, "chkEnabledFit1");
            this.chkEnabledFit1.Checked = true;
            this.chkEnabledFit1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnabledFit1.Name = "chkEnabledFit1";
            this.chkEnabledFit1.UseVisualStyleBackColor = true;
            // 
            // chkEnabledEvoH1
            // 
            resources.ApplyResources(this.chkEnabledEvoH1, "chkEnabledEvoH1");
            this.chkEnabledEvoH1.Checked = true;
            this.chkEnabledEvoH1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnabledEvoH1.Name = "chkEnabledEvoH1";
            this.chkEnabledEvoH1.UseVisualStyleBackColor = true;
            // 
            // chkEnabledEvoS1
            // 
            resources.ApplyResources(this.chkEnabledEvoS1, "chkEnabledEvoS1");
            this.chkEnabledEvoS1.Checked = true;
            this.chkEnabledEvoS1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnabledEvoS1.Name = "chkEnabledEvoS1";
            this.chkEnabledEvoS1.UseVisualStyleBackColor = true;
            // 
            // chkEnabledEvoE1
            // 
            resources.ApplyResources(this.chkEnabledEvoE1, "chkEnabledEvoE1");
            this.chkEnabledEvoE1.Checked = true;
            this.chkEnabledEvoE1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnabledEvoE1.Name = "chkEnabledEvoE1";
            this.chkEnabledEvoE1.UseVisualStyleBackColor = true;
            // 
            // rdbSensorFit1
            // 
            resources.ApplyResources(this.rdbSensorFit1, "rdbSensorFit1");
            this.rdbSensorFit1.Name = "rdbSensorFit1";
            this.rdbSensorFit1.UseVisualStyleBackColor = true;
            this.rdbSensorFit1.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // rdbSensorEvoS1
            // 
            resources.ApplyResources(this.rdbSensorEvoS1, "rdbSensorEvoS1");
            this.rdbSensorEvoS1.Name = "rdbSensorEvoS1";
            this.rdbSensorEvoS1.UseVisualStyleBackColor = true;
            this.rdbSensorEvoS1.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // rdbSensorEvoH1
            // 
            resources.ApplyResources(this.rdbSensorEvoH1, "rdbSensorEvoH1");
            this.rdbSensorEvoH1.Checked = true;
            this.rdbSensorEvoH1.Name = "rdbSensorEvoH1";
            this.rdbSensorEvoH1.TabStop = true;
            this.rdbSensorEvoH1.UseVisualStyleBackColor = true;
            this.rdbSensorEvoH1.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // rdbSensorEvo1
            // 
            resources.ApplyResources(this.rdbSensorEvo1, "rdbSensorEvo1");
            this.rdbSensorEvo1.Name = "rdbSensorEvo1";
            this.rdbSensorEvo1.UseVisualStyleBackColor = true;
            this.rdbSensorEvo1.CheckedChanged += new System.EventHandler(this.rdbSensorEmissor_CheckedChanged);
            // 
            // grbControls1
            // 
            this.grbControls1.Controls.Add(this.pnlTracks);
            this.grbControls1.Controls.Add(this.chkCustomize);
            this.grbControls1.Controls.Add(this.lblBrightnessValue1);
            this.grbControls1.Controls.Add(this.lblContrastValue1);
            this.grbControls1.Controls.Add(this.lblGammaValue1);
            this.grbControls1.Controls.Add(this.lblBrightness1);
            this.grbControls1.Controls.Add(this.lblContrast1);
            this.grbControls1.Controls.Add(this.lblGamma1);
            this.grbControls1.Controls.Add(this.btnDefault1);
            resources.ApplyResources(this.grbControls1, "grbControls1");
            this.grbControls1.Name = "grbControls1";
            this.grbControls1.TabStop = false;
            // 
            // pnlTracks
            // 
            this.pnlTracks.Controls.Add(this.trbGamma1);
            this.pnlTracks.Controls.Add(this.trbContrast1);
            this.pnlTracks.Controls.Add(this.trbBrightness1);
            resources.ApplyResources(this.pnlTracks, "pnlTracks");
            this.pnlTracks.Name = "pnlTracks";
            // 
            // trbGamma1
            // 
            resources.ApplyResources(this.trbGamma1, "trbGamma1");
            this.trbGamma1.Maximum = 500;
            this.trbGamma1.Minimum = -60;
            this.trbGamma1.Name = "trbGamma1";
            this.trbGamma1.SmallChange = 10;
            this.trbGamma1.TickFrequency = 10;
            this.trbGamma1.Value = 100;
            this.trbGamma1.ValueChanged += new System.EventHandler(this.Tracks1_ValueChanged);
            this.trbGamma1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced1_MouseDown);
            this.trbGamma1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbFilters1_MouseUp);
            // 
            // trbContrast1
            // 
            resources.ApplyResources(this.trbContrast1, "trbContrast1");
            this.trbContrast1.Maximum = 100;
            this.trbContrast1.Minimum = -100;
            this.trbContrast1.Name = "trbContrast1";
            this.trbContrast1.TickFrequency = 10;
            this.trbContrast1.ValueChanged += new System.EventHandler(this.Tracks1_ValueChanged);
            this.trbContrast1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced1_MouseDown);
            this.trbContrast1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbFilters1_MouseUp);
            // 
            // trbBrightness1
            // 
            resources.ApplyResources(this.trbBrightness1, "trbBrightness1");
            this.trbBrightness1.Maximum = 255;
            this.trbBrightness1.Minimum = -255;
            this.trbBrightness1.Name = "trbBrightness1";
            this.trbBrightness1.TickFrequency = 30;
            this.trbBrightness1.ValueChanged += new System.EventHandler(this.Tracks1_ValueChanged);
            this.trbBrightness1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbEnhanced1_MouseDown);
            this.trbBrightness1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbFilters1_MouseUp);
            // 
            // chkCustomize
            // 
            resources.ApplyResources(this.chkCustomize, "chkCustomize");
            this.chkCustomize.Name = "chkCustomize";
            this.chkCustomize.UseVisualStyleBackColor = true;
            this.chkCustomize.CheckedChanged += new System.EventHandler(this.chkCustomize_CheckedChanged);
            // 
            // lblBrightnessValue1
            // 
            resources.ApplyResources(this.lblBrightnessValue1, "lblBrightnessValue1");
            this.lblBrightnessValue1.Name = "lblBrightnessValue1";
            // 
            // lblContrastValue1
            // 
            resources.ApplyResources(this.lblContrastValue1, "lblContrastValue1");
            this.lblContrastValue1.Name = "lblContrastValue1";
            // 
            // lblGammaValue1
            // 
            resources.ApplyResources(this.lblGammaValue1, "lblGammaValue1");
            this.lblGammaValue1.Name = "lblGammaValue1";
            // 
            // lblBrightness1
            // 
            resources.ApplyResources(this.lblBrightness1, "lblBrightness1");
            this.lblBrightness1.Name = "lblBrightness1";
            // 
            // lblContrast1
            // 
            resources.ApplyResources(this.lblContrast1, "lblContrast1");
            this.lblContrast1.Name = "lblContrast1";
            // 
            // lblGamma1
            // 
            resources.ApplyResources(this.lblGamma1, "lblGamma1");
            this.lblGamma1.Name = "lblGamma1";
            // 
            // btnDefault1
            // 
            resources.ApplyResources(this.btnDefault1, "btnDefault1");
            this.btnDefault1.Name = "btnDefault1";
            this.btnDefault1.UseVisualStyleBackColor = true;
            this.btnDefault1.Click += new System.EventHandler(this.btnDefault1_Click);
            // 
            // frmSdkWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlWizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSdkWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlWizard.ResumeLayout(false);
            this.pnlWizard.PerformLayout();
            this.pnlLevel.ResumeLayout(false);
            this.pnlLevel.PerformLayout();
            this.grbEmissor.ResumeLayout(false);
            this.pnlEmissor.ResumeLayout(false);
            this.pnlEmissor.PerformLayout();
            this.grbSensor1.ResumeLayout(false);
            this.grbSensor1.PerformLayout();
            this.pnlSensor.ResumeLayout(false);
            this.pnlSensor.PerformLayout();
            this.grbControls1.ResumeLayout(false);
            this.grbControls1.PerformLayout();
            this.pnlTracks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trbGamma1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbContrast1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbBrightness1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlWizard;
        private System.Windows.Forms.GroupBox grbSensor1;
        private System.Windows.Forms.CheckBox chkApplyFilters1;
        private System.Windows.Forms.Panel pnlSensor;
        private System.Windows.Forms.CheckBox chkEnabledFit1;
        private System.Windows.Forms.CheckBox chkEnabledEvoH1;
        private System.Windows.Forms.CheckBox chkEnabledEvoS1;
        private System.Windows.Forms.CheckBox chkEnabledEvoE1;
        private System.Windows.Forms.RadioButton rdbSensorFit1;
        private System.Windows.Forms.RadioButton rdbSensorEvoS1;
        private System.Windows.Forms.RadioButton rdbSensorEvoH1;
        private System.Windows.Forms.RadioButton rdbSensorEvo1;
        private System.Windows.Forms.GroupBox grbControls1;
        private System.Windows.Forms.Label lblBrightnessValue1;
        private System.Windows.Forms.Label lblContrastValue1;
        private System.Windows.Forms.Label lblGammaValue1;
        private System.Windows.Forms.TrackBar trbBrightness1;
        private System.Windows.Forms.TrackBar trbContrast1;
        private System.Windows.Forms.TrackBar trbGamma1;
        private System.Windows.Forms.Label lblBrightness1;
        private System.Windows.Forms.Label lblContrast1;
        private System.Windows.Forms.Label lblGamma1;
        private System.Windows.Forms.GroupBox grbEmissor;
        private System.Windows.Forms.Panel pnlEmissor;
        private System.Windows.Forms.RadioButton rdbAC70;
        private System.Windows.Forms.RadioButton rdbAC60;
        private System.Windows.Forms.RadioButton rdbDC;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.RadioButton rdbLevel5;
        private System.Windows.Forms.RadioButton rdbLevel4;
        private System.Windows.Forms.RadioButton rdbLevel3;
        private System.Windows.Forms.RadioButton rdbLevel2;
        private System.Windows.Forms.RadioButton rdbLevel1;
        private System.Windows.Forms.Panel pnlLevel5;
        private System.Windows.Forms.Panel pnlLevel4;
        private System.Windows.Forms.Panel pnlLevel3;
        private System.Windows.Forms.Panel pnlLevel2;
        private System.Windows.Forms.Panel pnlLevel1;
        private System.Windows.Forms.Button btnSave1;
        private System.Windows.Forms.Button btnDefault1;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.Button btnCancel1;
        private System.Windows.Forms.Button btnOk1;
        private System.Windows.Forms.CheckBox chkCustomize;
        private System.Windows.Forms.CheckBox chkShowExample;
        private System.Windows.Forms.Panel pnlLevel;
        private System.Windows.Forms.Panel pnlTracks;
    }
}
