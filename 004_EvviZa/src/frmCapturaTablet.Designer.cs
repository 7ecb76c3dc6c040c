namespace EvviZa
{
    partial class frmCapturaTablet
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tbcCameraCaptura;
        private System.Windows.Forms.TabPage tbpCameraCaptura;
        private System.Windows.Forms.TabPage tbpCameraConfig;
        private System.Windows.Forms.TabControl tbcTemplate;
        private System.Windows.Forms.TabPage tbpTemplate;
        private System.Windows.Forms.TabPage tbpTemplateOptions;
        private System.Windows.Forms.GroupBox grbTemplatePrint;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCapturaTablet));
            this.tbcCameraCaptura = new System.Windows.Forms.TabControl();
            this.tbpCameraCaptura = new System.Windows.Forms.TabPage();
            this.tbpCameraConfig = new System.Windows.Forms.TabPage();
            this.tbcTemplate = new System.Windows.Forms.TabControl();
            this.tbpTemplate = new System.Windows.Forms.TabPage();
            this.grbTemplatePrint = new System.Windows.Forms.GroupBox();
            this.tbpTemplateOptions = new System.Windows.Forms.TabPage();
            this.grbAmbienteGeral.SuspendLayout();
            this.grbConfig.SuspendLayout();
            this.pnlCaptura.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.grbAmbiente.SuspendLayout();
            this.pnlAmbiente.SuspendLayout();
            this.grbTipoCaptura.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFreeze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcvImagem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsDados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsDadosCache)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsMasterArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsSequencia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsSeq_Controle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsLocalizacao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsImagem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTeethPosition)).BeginInit();
            this.tbcCameraCaptura.SuspendLayout();
            this.tbpCameraCaptura.SuspendLayout();
            this.tbpCameraConfig.SuspendLayout();
            this.tbcTemplate.SuspendLayout();
            this.tbpTemplate.SuspendLayout();
            this.grbTemplatePrint.SuspendLayout();
            this.tbpTemplateOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbAmbienteGeral
            // 
            resources.ApplyResources(this.grbAmbienteGeral, "grbAmbienteGeral");
            // 
            // grbConfig
            // 
            resources.ApplyResources(this.grbConfig, "grbConfig");
            // 
            // pnlCaptura
            // 
            this.pnlCaptura.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(70)))), ((int)(((byte)(126)))));
            this.pnlCaptura.Controls.Add(this.tbcCameraCaptura);
            resources.ApplyResources(this.pnlCaptura, "pnlCaptura");
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Resize += new System.EventHandler(this.splitContainer2_Panel1_Resize);
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            // 
            // btnTwainCapture
            // 
            resources.ApplyResources(this.btnTwainCapture, "btnTwainCapture");
            // 
            // btnCapture
            // 
            resources.ApplyResources(this.btnCapture, "btnCapture");
            // 
            // pnlAmbiente
            // 
            resources.ApplyResources(this.pnlAmbiente, "pnlAmbiente");
            // 
            // btnTwainSelect
            // 
            resources.ApplyResources(this.btnTwainSelect, "btnTwainSelect");
            // 
            // btnSDK
            // 
            resources.ApplyResources(this.btnSDK, "btnSDK");
            this.btnSDK.ButtonClicked += new System.EventHandler(this.btnSDK_ButtonClicked);
            // 
            // btnVideoForm
            // 
            resources.ApplyResources(this.btnVideoForm, "btnVideoForm");
            // 
            // cmbSequencia
            // 
            resources.ApplyResources(this.cmbSequencia, "cmbSequencia");
            // 
            // cmbArea
            // 
            resources.ApplyResources(this.cmbArea, "cmbArea");
            // 
            // btnCapturaCamera
            // 
            this.btnCapturaCamera.ButtonClicked += new System.EventHandler(this.btnCapturaCamera_ButtonClicked);
            // 
            // btnCapturaRaioX
            // 
            this.btnCapturaRaioX.ButtonClicked += new System.EventHandler(this.btnCapturaRaioX_ButtonClicked);
            // 
            // btnVisualizacao
            // 
            this.btnVisualizacao.ButtonClicked += new System.EventHandler(this.btnVisualizacao_ButtonClicked);
            // 
            // btnLoadMode
            // 
            resources.ApplyResources(this.btnLoadMode, "btnLoadMode");
            // 
            // btnConfigXRay
            // 
            resources.ApplyResources(this.btnConfigXRay, "btnConfigXRay");
            // 
            // cmbCamera
            // 
            resources.ApplyResources(this.cmbCamera, "cmbCamera");
            // 
            // tbcConfigVideoCaptura
            // 
            resources.ApplyResources(this.tbcConfigVideoCaptura, "tbcConfigVideoCaptura");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            // 
            // pcvView
            // 
            resources.ApplyResources(this.pcvView, "pcvView");
            // 
            // tbcImages
            // 
            resources.ApplyResources(this.tbcImages, "tbcImages");
            // 
            // dtpDtFim
            // 
            resources.ApplyResources(this.dtpDtFim, "dtpDtFim");
            // 
            // dtpDtIni
            // 
            resources.ApplyResources(this.dtpDtIni, "dtpDtIni");
            // 
            // lblDtIni
            // 
            resources.ApplyResources(this.lblDtIni, "lblDtIni");
            // 
            // lblDtFim
            // 
            resources.ApplyResources(this.lblDtFim, "lblDtFim");
            // 
            // tbcCameraCaptura
            // 
            this.tbcCameraCaptura.Controls.Add(this.tbpCameraCaptura);
            this.tbcCameraCaptura.Controls.Add(this.tbpCameraConfig);
            resources.ApplyResources(this.tbcCameraCaptura, "tbcCameraCaptura");
            this.tbcCameraCaptura.Name = "tbcCameraCaptura";
            this.tbcCameraCaptura.SelectedIndex = 0;
            // 
            // tbpCameraCaptura
            // 
            this.tbpCameraCaptura.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(70)))), ((int)(((byte)(126)))));
            this.tbpCameraCaptura.Controls.Add(this.grbAmbienteGeral);
            resources.ApplyResources(this.tbpCameraCaptura, "tbpCameraCaptura");
            this.tbpCameraCaptura.Name = "tbpCameraCaptura";
            // 
            // tbpCameraConfig
            // 
            this.tbpCameraConfig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(70)))), ((int)(((byte)(126)))));
            this.tbpCameraConfig.Controls.Add(this.grbConfig);
            resources.ApplyResources(this.tbpCameraConfig, "tbpCameraConfig");
            this.tbpCameraConfig.Name = "tbpCameraConfig";
            // 
            // frmCapturaTablet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "frmCapturaTablet";
            this.Load += new System.EventHandler(this.frmCapturaTablet_Load);
            this.SizeChanged += new System.EventHandler(this.frmCapturaTablet_SizeChanged);
            this.grbAmbienteGeral.ResumeLayout(false);
            this.grbConfig.ResumeLayout(false);
            this.pnlCaptura.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.grbAmbiente.ResumeLayout(false);
            this.grbAmbiente.PerformLayout();
            this.pnlAmbiente.ResumeLayout(false);
            this.grbTipoCaptura.ResumeLayout(false);
            this.grbTipoCaptura.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbFreeze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcvImagem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsDados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsDadosCache)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsMasterArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsSequencia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsSeq_Controle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsLocalizacao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsImagem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTeethPosition)).EndInit();
            this.tbcCameraCaptura.ResumeLayout(false);
            this.tbpCameraCaptura.ResumeLayout(false);
            this.tbpCameraConfig.ResumeLayout(false);
            this.tbcTemplate.ResumeLayout(false);
            this.tbpTemplate.ResumeLayout(false);
            this.grbTemplatePrint.ResumeLayout(false);
            this.tbpTemplateOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ElementHostWrapPanel ehwImages = new ElementHostWrapPanel();
        private System.Windows.Controls.ContextMenu cmnuImageMenu = new System.Windows.Controls.ContextMenu();
        private System.Windows.Controls.MenuItem mnuClassificar = new System.Windows.Controls.MenuItem() { Header = MultiLang.ml.ml_string(27, "Classificar") };
        private System.Windows.Controls.MenuItem mnuLocalizacao = new System.Windows.Controls.MenuItem() { Header = MultiLang.ml.ml_string(28, "Localização") };
        private System.Windows.Controls.MenuItem mnuApaga = new System.Windows.Controls.MenuItem() { Header = MultiLang.ml.ml_string(30, "Apagar Imagem") };
        private System.Windows.Forms.ContextMenu cmnuCaptura = new System.Windows.Forms.ContextMenu();

    }
}
