/*
 * Dialog for the camera settings: the user picks a preferred joystick from the devices AForge
 * reports and picks one of four fixed video capture presets on a track bar. On load it reads the
 * shared dmConfig.dmCaptura object and selects the device whose name matches PrefDevice. It places
 * the track bar on the preset whose five video values all match, or flags the values as
 * non-standard. Only btnOK_Click writes back to dmConfig.dmCaptura, so Cancel leaves the settings
 * as they were. Another button opens the system game controller panel and waits until it closes.
 */
namespace EvviZa
{
    using static NorbeNex.clsGeneral;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    public class frmCameraSettings : Form
    {
        #region Declarações
        private IContainer components;
        private ComboBox cmbJoystick;
        private Label lblPreferencial;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grbJoystick;
        private GroupBox grbVideo;
        private TrackBar tkbQuality;
        private Label lblTexto;
        private Button btnJoystick;
        #endregion

        #region Construtores
        public frmCameraSettings()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Propriedades Methods

        private void frmCameraSettings_Load(object sender, EventArgs e)
        {

            // Clearing first keeps the list equal to the devices found now; with no devices the
            // combo stays empty and nothing is selected.
            this.cmbJoystick.Items.Clear();
            foreach (AForge.Controls.Joystick.DeviceInfo device in new AForge.Controls.Joystick().GetAvailableDevices())
                this.cmbJoystick.Items.Add(device.Name);

            if (this.cmbJoystick.Items.Count > 0)
            {
                // A saved name that matches no current device leaves the combo unselected, and OK
                // then keeps PrefDevice unchanged because SelectedItem is null.
                if (dmConfig.dmCaptura.PrefDevice != "")
                {
                    foreach (string s in this.cmbJoystick.Items)
                    {
                        // The comparison ignores case; if several items match, the last one stays
                        // selected.
                        if (s.ToLower() == dmConfig.dmCaptura.PrefDevice.ToLower())
                            this.cmbJoystick.SelectedItem = s;
                    }
                }
                else
                {
                    this.cmbJoystick.SelectedIndex = 0;
                }
            }

            // Set when the saved values match no preset; the track bar then keeps the value it
            // already had.
            bool alterado = false;
            // A preset matches only if all five values are equal: 640x480, quality 500, 15 fps, 20
            // s selects position 2, but the same values at 10 fps match nothing.
            if (dmConfig.dmCaptura.VideoWidth == 320 &&
                dmConfig.dmCaptura.VideoHeight == 240 &&
                dmConfig.dmCaptura.VideoQuality == 100 &&
                dmConfig.dmCaptura.VideoFrameRate == 10 &&
                dmConfig.dmCaptura.VideoDuration == 20)
            {
                this.tkbQuality.Value = 0;
            } 
            else if (dmConfig.dmCaptura.VideoWidth == 320 &&
                dmConfig.dmCaptura.VideoHeight == 240 &&
                dmConfig.dmCaptura.VideoQuality == 300 &&
                dmConfig.dmCaptura.VideoFrameRate == 10 &&
                dmConfig.dmCaptura.VideoDuration == 20)
            {
                this.tkbQuality.Value = 1;
            }
            else if (dmConfig.dmCaptura.VideoWidth == 640 &&
                dmConfig.dmCaptura.VideoHeight == 480 &&
                dmConfig.dmCaptura.VideoQuality == 500 &&
                dmConfig.dmCaptura.VideoFrameRate == 15 &&
                dmConfig.dmCaptura.VideoDuration == 20)
            {
                this.tkbQuality.Value = 2;
            }
            else if (dmConfig.dmCaptura.VideoWidth == 720 &&
                dmConfig.dmCaptura.VideoHeight == 576 &&
                dmConfig.dmCaptura.VideoQuality == 1000 &&
                dmConfig.dmCaptura.VideoFrameRate == 15 &&
                dmConfig.dmCaptura.VideoDuration == 20)
            {
                this.tkbQuality.Value = 3;
            }
            else
            {
                alterado = true;
            }
            // Scroll fires only on user action, so the handler is called directly to fill the
            // label for the chosen position.
            this.tkbQuality_Scroll(sender, e);
            // This must run after the call above, or the preset text would overwrite the
            // non-standard notice.
            if (alterado)
                this.lblTexto.Text = MultiLang.ml.ml_string(152, "Configurações fora do padrão");


        }

        /// <summary>
        /// btnOK has DialogResult OK, so the form closes after this handler runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.cmbJoystick.SelectedItem != null)
            {
                dmConfig.dmCaptura.PrefDevice = (string)this.cmbJoystick.SelectedItem;
                
            }

            // These four cases must stay in step with the checks in frmCameraSettings_Load and the
            // texts in tkbQuality_Scroll. Pressing OK without moving the bar writes the preset at
            // the current position, which replaces any non-standard values.
            switch (this.tkbQuality.Value)
            {
                case 0: //Qualidade moderada / 20 sec. aprox. 376K
                    dmConfig.dmCaptura.VideoWidth = 320;
                    dmConfig.dmCaptura.VideoHeight = 240;
                    dmConfig.dmCaptura.VideoQuality = 100;
                    dmConfig.dmCaptura.VideoFrameRate = 10;
                    dmConfig.dmCaptura.VideoDuration = 20;
                    break;
                case 1: //Qualidade média / 20 sec. aprox. 1.000K
                    dmConfig.dmCaptura.VideoWidth = 320;
                    dmConfig.dmCaptura.VideoHeight = 240;
                    dmConfig.dmCaptura.VideoQuality = 300;
                    dmConfig.dmCaptura.VideoFrameRate = 10;
                    dmConfig.dmCaptura.VideoDuration = 20;
                    break;
                case 2: //Boa qualidade / 20 sec. aprox. 1.500K
                    dmConfig.dmCaptura.VideoWidth = 640;
                    dmConfig.dmCaptura.VideoHeight = 480;
                    dmConfig.dmCaptura.VideoQuality = 500;
                    dmConfig.dmCaptura.VideoFrameRate = 15;
                    dmConfig.dmCaptura.VideoDuration = 20;
                    break;
                case 3: //Ótima qualidade / 20 sec. aprox. 2.667K
                    dmConfig.dmCaptura.VideoWidth = 720;
                    dmConfig.dmCaptura.VideoHeight = 576;
                    dmConfig.dmCaptura.VideoQuality = 1000;
                    dmConfig.dmCaptura.VideoFrameRate = 15;
                    dmConfig.dmCaptura.VideoDuration = 20;
                    break;
            }
        }

        /// <summary>
        /// Shows the size estimate for each track bar position, which runs from 0 to 3 (Maximum is
        /// 3).
        /// </summary>
        private void tkbQuality_Scroll(object sender, EventArgs e)
        {
            switch (this.tkbQuality.Value)
            {
                case 0: //Qualidade moderada / 20 sec. aprox. 376K
                    this.lblTexto.Text = MultiLang.ml.ml_string(153, "Qualidade moderada / 20 seg. de vídeo aprox. 376 KB");
                    break;
                case 1: //Qualidade média / 20 sec. aprox. 1.000K
                    this.lblTexto.Text = MultiLang.ml.ml_string(154, "Qualidade média / 20 seg. de vídeo aprox. 1.000 KB");
                    break;
                case 2: //Boa qualidade / 20 sec. aprox. 1.500K
                    this.lblTexto.Text = MultiLang.ml.ml_string(155, "Boa qualidade / 20 seg. de vídeo aprox. 1.500 KB");
                    break;
                case 3: //Ótima qualidade / 20 sec. aprox. 2.667K
                    this.lblTexto.Text = MultiLang.ml.ml_string(156, "Ótima qualidade / 20 seg. de vídeo aprox. 2.667 KB");
                    break;
            }
        }

        /// <summary>
        /// rundll32 opens the game controllers panel from joy.cpl. WaitForExit blocks the UI thread
        /// until the panel closes. The joystick list here is not reloaded afterwards.
        /// </summary>
        private void btnJoystick_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = "rundll32.exe";
            process.StartInfo.Arguments = @"shell32.dll,Control_RunDLL joy.cpl,,1";
            process.Start();
            process.WaitForExit();
            MessageBox.Show(MultiLang.ml.ml_string(157, "Favor reiniciar o programa para que as alterações tenham efeito"));
        }
        #endregion

        #region Dispose Method
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent

        /// <summary>
        /// tkbQuality has Maximum 3 and LargeChange 1, giving four positions, one per preset. Only
        /// btnOK has a Click handler that writes settings.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCameraSettings));
            this.cmbJoystick = new System.Windows.Forms.ComboBox();
            this.lblPreferencial = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grbJoystick = new System.Windows.Forms.GroupBox();
            this.btnJoystick = new System.Windows.Forms.Button();
            this.grbVideo = new System.Windows.Forms.GroupBox();
            this.lblTexto = new System.Windows.Forms.Label();
            this.tkbQuality = new System.Windows.Forms.TrackBar();
            this.grbJoystick.SuspendLayout();
            this.grbVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tkbQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbJoystick
            // 
            this.cmbJoystick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJoystick.FormattingEnabled = true;
            resources.ApplyResources(this.cmbJoystick, "cmbJoystick");
            this.cmbJoystick.Name = "cmbJoystick";
            // 
            // lblPreferencial
            // 
            resources.ApplyResources(this.lblPreferencial, "lblPreferencial");
            this.lblPreferencial.Name = "lblPreferencial";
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
            // grbJoystick
            // 
            this.grbJoystick.Controls.Add(this.btnJoystick);
            this.grbJoystick.Controls.Add(this.lblPreferencial);
            this.grbJoystick.Controls.Add(this.cmbJoystick);
            resources.ApplyResources(this.grbJoystick, "grbJoystick");
            this.grbJoystick.Name = "grbJoystick";
            this.grbJoystick.TabStop = false;
            // 
            // btnJoystick
            // 
            resources.ApplyResources(this.btnJoystick, "btnJoystick");
            this.btnJoystick.Name = "btnJoystick";
            this.btnJoystick.UseVisualStyleBackColor = true;
            this.btnJoystick.Click += new System.EventHandler(this.btnJoystick_Click);
            // 
            // grbVideo
            // 
            this.grbVideo.Controls.Add(this.lblTexto);
            this.grbVideo.Controls.Add(this.tkbQuality);
            resources.ApplyResources(this.grbVideo, "grbVideo");
            this.grbVideo.Name = "grbVideo";
            this.grbVideo.TabStop = false;
            // 
            // lblTexto
            // 
            resources.ApplyResources(this.lblTexto, "lblTexto");
            this.lblTexto.Name = "lblTexto";
            // 
            // tkbQuality
            // 
            this.tkbQuality.LargeChange = 1;
            resources.ApplyResources(this.tkbQuality, "tkbQuality");
            this.tkbQuality.Maximum = 3;
            this.tkbQuality.Name = "tkbQuality";
            this.tkbQuality.Scroll += new System.EventHandler(this.tkbQuality_Scroll);
            // 
            // frmCameraSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbVideo);
            this.Controls.Add(this.grbJoystick);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCameraSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmCameraSettings_Load);
            this.grbJoystick.ResumeLayout(false);
            this.grbJoystick.PerformLayout();
            this.grbVideo.ResumeLayout(false);
            this.grbVideo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tkbQuality)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
