using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;
using System.Drawing.Printing;
using FreeImageAPI;
using NorbeNex;
using System.Drawing.Imaging;
using TwainDotNet;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Media;
using System.Windows.Media;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        /// <summary>
        /// Designer layout: every control is created first, then layout is suspended so the many
        /// property sets below don't each trigger a relayout, and it is resumed at the end.
        /// ApplyResources runs after some explicit property sets, so a value for the same property
        /// in the localized resource file can override them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCapturaBase));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlVideo = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pnlLayout = new System.Windows.Forms.Panel();
            this.grbLayout = new System.Windows.Forms.GroupBox();
            this.chbGrid = new System.Windows.Forms.CheckBox();
            this.btnLayoutBack = new NorbeNex.ucTitleButton();
            this.btnDesignRun = new NorbeNex.ucTitleButton();
            this.btnDraw = new NorbeNex.ucTitleButton();
            this.btnLayoutSave = new NorbeNex.ucTitleButton();
            this.btnLayoutNew = new NorbeNex.ucTitleButton();
            this.btnLayoutDelete = new NorbeNex.ucTitleButton();
            this.btnLayoutLoad = new NorbeNex.ucTitleButton();
            this.btnImportLayout = new System.Windows.Forms.Button();
            this.cmbLayout = new System.Windows.Forms.ComboBox();
            this.btnSaveAll = new System.Windows.Forms.Button();
            this.pnlTemplate = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDicomPrint = new NorbeNex.ucTitleButton();
            this.btnWinPrint = new NorbeNex.ucTitleButton();
            this.btnConfigDICOM = new NorbeNex.ucTitleButton();
            this.btnConfigWindows = new NorbeNex.ucTitleButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnNewLayout = new NorbeNex.ucTitleButton();
            this.btnPacientes = new NorbeNex.ucTitleButton();
            this.grbTemplate = new System.Windows.Forms.GroupBox();
            this.btnSaveTemplate = new NorbeNex.ucTitleButton();
            this.btnDeleteTemplate = new NorbeNex.ucTitleButton();
            this.cmbSelLayout = new System.Windows.Forms.ComboBox();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.btnTemplate_LoadLayout = new NorbeNex.ucTitleButton();
            this.btnLoadTemplate = new NorbeNex.ucTitleButton();
            this.lblTemplateLayout = new System.Windows.Forms.Label();
            this.cmbTemplate = new System.Windows.Forms.ComboBox();
            this.pnlVideoInfo = new System.Windows.Forms.Panel();
            this.lblVideoInfo = new System.Windows.Forms.Label();
            this.pcbFreeze = new System.Windows.Forms.PictureBox();
            this.pnlCaptura = new System.Windows.Forms.Panel();
            this.grbConfig = new System.Windows.Forms.GroupBox();
            this.tbcConfigVideoCaptura = new System.Windows.Forms.TabControl();
            this.tbpConfVideo = new System.Windows.Forms.TabPage();
            this.button10 = new System.Windows.Forms.Button();
            this.tbpConfCaptura = new System.Windows.Forms.TabPage();
            this.btnConfigCaptura = new System.Windows.Forms.Button();
            this.btnTwainSelect = new NorbeNex.ucTitleButton();
            this.btnConfigXRay = new NorbeNex.ucTitleButton();
            this.btnConfig = new NorbeNex.ucTitleButton();
            this.grbAmbienteGeral = new System.Windows.Forms.GroupBox();
            this.lblTipoConexao = new System.Windows.Forms.Label();
            this.btnSDK = new NorbeNex.ucTitleButton();
            this.btnTwainCapture = new NorbeNex.ucTitleButton();
            this.btnCapture = new NorbeNex.ucTitleButton();
            this.btnConnect = new NorbeNex.ucTitleButton();
            this.btnLoadMode = new NorbeNex.ucTitleButton();
            this.button6 = new System.Windows.Forms.Button();
            this.cmbCamera = new System.Windows.Forms.ComboBox();
            this.pnlAmbiente = new System.Windows.Forms.Panel();
            this.grbTipoCaptura = new System.Windows.Forms.GroupBox();
            this.rdbVideo = new System.Windows.Forms.RadioButton();
            this.rdbImagem = new System.Windows.Forms.RadioButton();
            this.grbAmbiente = new System.Windows.Forms.GroupBox();
            this.rdbDiagnostico = new System.Windows.Forms.RadioButton();
            this.rdbAutomatico = new System.Windows.Forms.RadioButton();
            this.rdbManual = new System.Windows.Forms.RadioButton();
            this.cmbSequencia = new System.Windows.Forms.ComboBox();
            this.cmbArea = new System.Windows.Forms.ComboBox();
            this.btnVideoForm = new System.Windows.Forms.Button();
            this.pcvView = new ucPictureView();
            this.tbcImages = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.flwPictures = new System.Windows.Forms.FlowLayoutPanel();
            this.cmnuImageMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuClassificar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLocalizacao = new System.Windows.Forms.ToolStripMenuItem();
            this.informacaoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApaga = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInvertSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.imprimirSeleçãoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmnuImportExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mncbImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mncbExport = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.txtPaciente = new System.Windows.Forms.TextBox();
            this.lblPaciente = new System.Windows.Forms.Label();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.btnLayoutTemplate = new NorbeNex.ucTitleButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnCapturaRaioX = new NorbeNex.ucTitleButton();
            this.btnCapturaCamera = new NorbeNex.ucTitleButton();
            this.lblDtFim = new System.Windows.Forms.Label();
            this.lblDtIni = new System.Windows.Forms.Label();
            this.dtpDtFim = new System.Windows.Forms.DateTimePicker();
            this.dtpDtIni = new System.Windows.Forms.DateTimePicker();
            this.grbGeral = new System.Windows.Forms.GroupBox();
            this.btnVisualizacao = new NorbeNex.ucTitleButton();
            this.btnMultiView = new NorbeNex.ucTitleButton();
            this.btnImportImage = new NorbeNex.ucTitleButton();
            this.btnImageEdit = new NorbeNex.ucTitleButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.pnlLayout.SuspendLayout();
            this.grbLayout.SuspendLayout();
            this.pnlTemplate.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grbTemplate.SuspendLayout();
            this.pnlVideoInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFreeze)).BeginInit();
            this.pnlCaptura.SuspendLayout();
            this.grbConfig.SuspendLayout();
            this.tbcConfigVideoCaptura.SuspendLayout();
            this.tbpConfVideo.SuspendLayout();
            this.tbpConfCaptura.SuspendLayout();
            this.grbAmbienteGeral.SuspendLayout();
            this.pnlAmbiente.SuspendLayout();
            this.grbTipoCaptura.SuspendLayout();
            this.grbAmbiente.SuspendLayout();
            this.tbcImages.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.cmnuImageMenu.SuspendLayout();
            this.cmnuImportExport.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlCommand.SuspendLayout();
            this.grbGeral.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.pnlVideo);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tbcImages);
            // 
            // pnlVideo
            // 
            this.pnlVideo.BackColor = System.Drawing.Color.Black;
            this.pnlVideo.Controls.Add(this.splitContainer2);
            resources.ApplyResources(this.pnlVideo, "pnlVideo");
            this.pnlVideo.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlVideo.Name = "pnlVideo";
            // 
            // splitContainer2
            // 
            this.splitContainer2.BackColor = System.Drawing.Color.Black;
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Controls.Add(this.pnlLayout);
            this.splitContainer2.Panel1.Controls.Add(this.pnlTemplate);
            this.splitContainer2.Panel1.Controls.Add(this.pnlVideoInfo);
            this.splitContainer2.Panel1.Controls.Add(this.pcbFreeze);
            this.splitContainer2.Panel1.Controls.Add(this.pnlCaptura);
            this.splitContainer2.Panel1.Controls.Add(this.btnVideoForm);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.BackColor = System.Drawing.Color.Black;
            this.splitContainer2.Panel2.Controls.Add(this.pcvView);
            this.splitContainer2.Panel2.Resize += new System.EventHandler(this.splitContainer2_Panel2_Resize);
            // 
            // pnlLayout
            // 
            this.pnlLayout.BackColor = System.Drawing.Color.Transparent;
            this.pnlLayout.Controls.Add(this.grbLayout);
            resources.ApplyResources(this.pnlLayout, "pnlLayout");
            this.pnlLayout.Name = "pnlLayout";
            // 
            // grbLayout
            // 
            this.grbLayout.BackColor = System.Drawing.Color.Transparent;
            this.grbLayout.Controls.Add(this.chbGrid);
            this.grbLayout.Controls.Add(this.btnLayoutBack);
            this.grbLayout.Controls.Add(this.btnDesignRun);
            this.grbLayout.Controls.Add(this.btnDraw);
            this.grbLayout.Controls.Add(this.btnLayoutSave);
            this.grbLayout.Controls.Add(this.btnLayoutNew);
            this.grbLayout.Controls.Add(this.btnLayoutDelete);
            this.grbLayout.Controls.Add(this.btnLayoutLoad);
            this.grbLayout.Controls.Add(this.btnImportLayout);
            this.grbLayout.Controls.Add(this.cmbLayout);
            this.grbLayout.Controls.Add(this.btnSaveAll);
            resources.ApplyResources(this.grbLayout, "grbLayout");
            this.grbLayout.ForeColor = System.Drawing.Color.White;
            this.grbLayout.Name = "grbLayout";
            this.grbLayout.TabStop = false;
            // 
            // chbGrid
            // 
            resources.ApplyResources(this.chbGrid, "chbGrid");
            this.chbGrid.Checked = true;
            this.chbGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbGrid.Name = "chbGrid";
            this.chbGrid.UseVisualStyleBackColor = true;
            this.chbGrid.CheckedChanged += new System.EventHandler(this.chbGrid_CheckedChanged);
            // 
            // btnLayoutBack
            // 
            this.btnLayoutBack.BackColor = System.Drawing.Color.Transparent;
            this.btnLayoutBack.ButtonImage = global::EvviZa.Properties.Resources.voltar;
            this.btnLayoutBack.ButtonName = "btnButton";
            this.btnLayoutBack.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnLayoutBack, "btnLayoutBack");
            this.btnLayoutBack.Name = "btnLayoutBack";
            this.btnLayoutBack.Texto = "Voltar";
            this.btnLayoutBack.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLayoutBack.ToolTip = "";
            this.btnLayoutBack.ButtonClicked += new System.EventHandler(this.btnLayoutBack_Click);
            // 
            // btnDesignRun
            // 
            this.btnDesignRun.BackColor = System.Drawing.Color.Transparent;
            this.btnDesignRun.ButtonImage = global::EvviZa.Properties.Resources.design;
            this.btnDesignRun.ButtonName = "btnSaveTemplate";
            this.btnDesignRun.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnDesignRun, "btnDesignRun");
            this.btnDesignRun.Name = "btnDesignRun";
            this.btnDesignRun.Texto = "Seleção";
            this.btnDesignRun.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDesignRun.ToolTip = "";
            this.btnDesignRun.ButtonClicked += new System.EventHandler(this.btnDesignRun_ButtonClicked);
            // 
            // btnDraw
            // 
            this.btnDraw.BackColor = System.Drawing.Color.Transparent;
            this.btnDraw.ButtonImage = global::EvviZa.Properties.Resources.desenhar;
            this.btnDraw.ButtonName = "btnButton";
            this.btnDraw.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnDraw, "btnDraw");
            this.btnDraw.Name = "btnDraw";
            this.btnDraw.Texto = "Desenhar";
            this.btnDraw.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDraw.ToolTip = "";
            this.btnDraw.ButtonClicked += new System.EventHandler(this.btnDraw_ButtonClicked);
            // 
            // btnLayoutSave
            // 
            this.btnLayoutSave.BackColor = System.Drawing.Color.Transparent;
            this.btnLayoutSave.ButtonImage = global::EvviZa.Properties.Resources.save;
            this.btnLayoutSave.ButtonName = "btnSaveTemplate";
            this.btnLayoutSave.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnLayoutSave, "btnLayoutSave");
            this.btnLayoutSave.Name = "btnLayoutSave";
            this.btnLayoutSave.Texto = "Salvar";
            this.btnLayoutSave.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLayoutSave.ToolTip = "";
            this.btnLayoutSave.ButtonClicked += new System.EventHandler(this.btnLayoutSave_ButtonClicked);
            // 
            // btnLayoutNew
            // 
            this.btnLayoutNew.BackColor = System.Drawing.Color.Transparent;
            this.btnLayoutNew.ButtonImage = global::EvviZa.Properties.Resources.novo;
            this.btnLayoutNew.ButtonName = "btnLoadTemplate";
            this.btnLayoutNew.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnLayoutNew, "btnLayoutNew");
            this.btnLayoutNew.Name = "btnLayoutNew";
            this.btnLayoutNew.Texto = "Novo";
            this.btnLayoutNew.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLayoutNew.ToolTip = "";
            this.btnLayoutNew.ButtonClicked += new System.EventHandler(this.btnLayoutNew_Click);
            // 
            // btnLayoutDelete
            // 
            this.btnLayoutDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnLayoutDelete.ButtonImage = global::EvviZa.Properties.Resources.delete;
            this.btnLayoutDelete.ButtonName = "btnButton";
            this.btnLayoutDelete.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnLayoutDelete, "btnLayoutDelete");
            this.btnLayoutDelete.Name = "btnLayoutDelete";
            this.btnLayoutDelete.Texto = "Apagar";
            this.btnLayoutDelete.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLayoutDelete.ToolTip = "";
            this.btnLayoutDelete.ButtonClicked += new System.EventHandler(this.btnLayoutDelete_ButtonClicked);
            // 
            // btnLayoutLoad
            // 
            this.btnLayoutLoad.BackColor = System.Drawing.Color.Transparent;
            this.btnLayoutLoad.ButtonImage = global::EvviZa.Properties.Resources.carregar;
            this.btnLayoutLoad.ButtonName = "btnLoadTemplate";
            this.btnLayoutLoad.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnLayoutLoad, "btnLayoutLoad");
            this.btnLayoutLoad.Name = "btnLayoutLoad";
            this.btnLayoutLoad.Texto = "Carregar";
            this.btnLayoutLoad.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLayoutLoad.ToolTip = "";
            this.btnLayoutLoad.ButtonClicked += new System.EventHandler(this.btnLayoutLoad_ButtonClicked);
            // 
            // btnImportLayout
            // 
            this.btnImportLayout.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.btnImportLayout, "btnImportLayout");
            this.btnImportLayout.Name = "btnImportLayout";
            this.btnImportLayout.UseVisualStyleBackColor = true;
            // 
            // cmbLayout
            // 
            this.cmbLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLayout.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmbLayout.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLayout, "cmbLayout");
            this.cmbLayout.Name = "cmbLayout";
            // 
            // btnSaveAll
            // 
            this.btnSaveAll.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.btnSaveAll, "btnSaveAll");
            this.btnSaveAll.Name = "btnSaveAll";
            this.btnSaveAll.UseVisualStyleBackColor = true;
            // 
            // pnlTemplate
            // 
            this.pnlTemplate.BackColor = System.Drawing.Color.Transparent;
            this.pnlTemplate.Controls.Add(this.groupBox2);
            this.pnlTemplate.Controls.Add(this.groupBox3);
            this.pnlTemplate.Controls.Add(this.grbTemplate);
            resources.ApplyResources(this.pnlTemplate, "pnlTemplate");
            this.pnlTemplate.Name = "pnlTemplate";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btnDicomPrint);
            this.groupBox2.Controls.Add(this.btnWinPrint);
            this.groupBox2.Controls.Add(this.btnConfigDICOM);
            this.groupBox2.Controls.Add(this.btnConfigWindows);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.ForeColor = System.Drawing.Color.White;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnDicomPrint
            // 
            this.btnDicomPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnDicomPrint.ButtonImage = global::EvviZa.Properties.Resources.dicom_printer;
            this.btnDicomPrint.ButtonName = "btnButton";
            this.btnDicomPrint.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnDicomPrint, "btnDicomPrint");
            this.btnDicomPrint.Name = "btnDicomPrint";
            this.btnDicomPrint.Texto = "DICOM";
            this.btnDicomPrint.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDicomPrint.ToolTip = "";
            this.btnDicomPrint.ButtonClicked += new System.EventHandler(this.btnDicomPrint_ButtonClicked);
            // 
            // btnWinPrint
            // 
            this.btnWinPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnWinPrint.ButtonImage = global::EvviZa.Properties.Resources.windows;
            this.btnWinPrint.ButtonName = "btnButton";
            this.btnWinPrint.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnWinPrint, "btnWinPrint");
            this.btnWinPrint.Name = "btnWinPrint";
            this.btnWinPrint.Texto = "Windows";
            this.btnWinPrint.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnWinPrint.ToolTip = "";
            this.btnWinPrint.ButtonClicked += new System.EventHandler(this.btnWinPrint_ButtonClicked);
            // 
            // btnConfigDICOM
            // 
            this.btnConfigDICOM.BackColor = System.Drawing.Color.Transparent;
            this.btnConfigDICOM.ButtonImage = global::EvviZa.Properties.Resources.dicom_config;
            this.btnConfigDICOM.ButtonName = "btnButton";
            this.btnConfigDICOM.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnConfigDICOM, "btnConfigDICOM");
            this.btnConfigDICOM.Name = "btnConfigDICOM";
            this.btnConfigDICOM.Texto = "";
            this.btnConfigDICOM.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnConfigDICOM.ToolTip = "";
            this.btnConfigDICOM.ButtonClicked += new System.EventHandler(this.btnConfigDICOM_ButtonClicked);
            // 
            // btnConfigWindows
            // 
            this.btnConfigWindows.BackColor = System.Drawing.Color.Transparent;
            this.btnConfigWindows.ButtonImage = global::EvviZa.Properties.Resources.win_config;
            this.btnConfigWindows.ButtonName = "btnButton";
            this.btnConfigWindows.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnConfigWindows, "btnConfigWindows");
            this.btnConfigWindows.Name = "btnConfigWindows";
            this.btnConfigWindows.Texto = "";
            this.btnConfigWindows.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnConfigWindows.ToolTip = "";
            this.btnConfigWindows.ButtonClicked += new System.EventHandler(this.btnConfigWindows_ButtonClicked);
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.btnNewLayout);
            this.groupBox3.Controls.Add(this.btnPacientes);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.ForeColor = System.Drawing.Color.White;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnNewLayout
            // 
            this.btnNewLayout.BackColor = System.Drawing.Color.Transparent;
            this.btnNewLayout.ButtonImage = global::EvviZa.Properties.Resources.novo_layout;
            this.btnNewLayout.ButtonName = "btnButton";
            this.btnNewLayout.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnNewLayout, "btnNewLayout");
            this.btnNewLayout.Name = "btnNewLayout";
            this.btnNewLayout.Texto = "Novo Layout";
            this.btnNewLayout.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnNewLayout.ToolTip = "";
            this.btnNewLayout.ButtonClicked += new System.EventHandler(this.btnNewLayout_Click);
            // 
            // btnPacientes
            // 
            this.btnPacientes.BackColor = System.Drawing.Color.Transparent;
            this.btnPacientes.ButtonImage = global::EvviZa.Properties.Resources.multiplos_pacientes;
            this.btnPacientes.ButtonName = "btnButton";
            this.btnPacientes.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnPacientes, "btnPacientes");
            this.btnPacientes.Name = "btnPacientes";
            this.btnPacientes.Texto = "Multiplos Pacientes";
            this.btnPacientes.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnPacientes.ToolTip = "";
            this.btnPacientes.ButtonClicked += new System.EventHandler(this.btnPacientes_ButtonClicked);
            // 
            // grbTemplate
            // 
            this.grbTemplate.BackColor = System.Drawing.Color.Transparent;
            this.grbTemplate.Controls.Add(this.btnSaveTemplate);
            this.grbTemplate.Controls.Add(this.btnDeleteTemplate);
            this.grbTemplate.Controls.Add(this.cmbSelLayout);
            this.grbTemplate.Controls.Add(this.lblTemplate);
            this.grbTemplate.Controls.Add(this.btnTemplate_LoadLayout);
            this.grbTemplate.Controls.Add(this.btnLoadTemplate);
            this.grbTemplate.Controls.Add(this.lblTemplateLayout);
            this.grbTemplate.Controls.Add(this.cmbTemplate);
            resources.ApplyResources(this.grbTemplate, "grbTemplate");
            this.grbTemplate.ForeColor = System.Drawing.Color.White;
            this.grbTemplate.Name = "grbTemplate";
            this.grbTemplate.TabStop = false;
            // 
            // btnSaveTemplate
            // 
            this.btnSaveTemplate.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveTemplate.ButtonImage = global::EvviZa.Properties.Resources.save;
            this.btnSaveTemplate.ButtonName = "btnSaveTemplate";
            this.btnSaveTemplate.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnSaveTemplate, "btnSaveTemplate");
            this.btnSaveTemplate.Name = "btnSaveTemplate";
            this.btnSaveTemplate.Texto = "Salvar";
            this.btnSaveTemplate.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnSaveTemplate.ToolTip = "";
            this.btnSaveTemplate.ButtonClicked += new System.EventHandler(this.btnSaveTemplate_ButtonClicked);
            // 
            // btnDeleteTemplate
            // 
            this.btnDeleteTemplate.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteTemplate.ButtonImage = global::EvviZa.Properties.Resources.delete;
            this.btnDeleteTemplate.ButtonName = "btnButton";
            this.btnDeleteTemplate.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnDeleteTemplate, "btnDeleteTemplate");
            this.btnDeleteTemplate.Name = "btnDeleteTemplate";
            this.btnDeleteTemplate.Texto = "Apagar";
            this.btnDeleteTemplate.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDeleteTemplate.ToolTip = "";
            this.btnDeleteTemplate.ButtonClicked += new System.EventHandler(this.btnDeleteTemplate_ButtonClicked);
            // 
            // cmbSelLayout
            // 
            this.cmbSelLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelLayout.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmbSelLayout.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSelLayout, "cmbSelLayout");
            this.cmbSelLayout.Name = "cmbSelLayout";
            // 
            // lblTemplate
            // 
            resources.ApplyResources(this.lblTemplate, "lblTemplate");
            this.lblTemplate.Name = "lblTemplate";
            // 
            // btnTemplate_LoadLayout
            // 
            this.btnTemplate_LoadLayout.BackColor = System.Drawing.Color.Transparent;
            this.btnTemplate_LoadLayout.ButtonImage = global::EvviZa.Properties.Resources.load_layout;
            this.btnTemplate_LoadLayout.ButtonName = "btnButton";
            this.btnTemplate_LoadLayout.ButtonSize = new System.Drawing.Size(70, 29);
            resources.ApplyResources(this.btnTemplate_LoadLayout, "btnTemplate_LoadLayout");
            this.btnTemplate_LoadLayout.Name = "btnTemplate_LoadLayout";
            this.btnTemplate_LoadLayout.Texto = "Carregar Layout";
            this.btnTemplate_LoadLayout.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnTemplate_LoadLayout.ToolTip = "";
            this.btnTemplate_LoadLayout.ButtonClicked += new System.EventHandler(this.btnTemplate_LoadLayout_ButtonClicked);
            // 
            // btnLoadTemplate
            // 
            this.btnLoadTemplate.BackColor = System.Drawing.Color.Transparent;
            this.btnLoadTemplate.ButtonImage = global::EvviZa.Properties.Resources.carregar;
            this.btnLoadTemplate.ButtonName = "btnLoadTemplate";
            this.btnLoadTemplate.ButtonSize = new System.Drawing.Size(51, 50);
            resources.ApplyResources(this.btnLoadTemplate, "btnLoadTemplate");
            this.btnLoadTemplate.Name = "btnLoadTemplate";
            this.btnLoadTemplate.Texto = "Carregar";
            this.btnLoadTemplate.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLoadTemplate.ToolTip = "";
            this.btnLoadTemplate.ButtonClicked += new System.EventHandler(this.btnLoadTemplate_Click);
            // 
            // lblTemplateLayout
            // 
            resources.ApplyResources(this.lblTemplateLayout, "lblTemplateLayout");
            this.lblTemplateLayout.Name = "lblTemplateLayout";
            // 
            // cmbTemplate
            // 
            this.cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmbTemplate.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTemplate, "cmbTemplate");
            this.cmbTemplate.Name = "cmbTemplate";
            // 
            // pnlVideoInfo
            // 
            this.pnlVideoInfo.Controls.Add(this.lblVideoInfo);
            resources.ApplyResources(this.pnlVideoInfo, "pnlVideoInfo");
            this.pnlVideoInfo.Name = "pnlVideoInfo";
            // 
            // lblVideoInfo
            // 
            resources.ApplyResources(this.lblVideoInfo, "lblVideoInfo");
            this.lblVideoInfo.ForeColor = System.Drawing.Color.White;
            this.lblVideoInfo.Name = "lblVideoInfo";
            // 
            // pcbFreeze
            // 
            resources.ApplyResources(this.pcbFreeze, "pcbFreeze");
            this.pcbFreeze.Name = "pcbFreeze";
            this.pcbFreeze.TabStop = false;
            // 
            // pnlCaptura
            // 
            this.pnlCaptura.BackColor = System.Drawing.Color.Transparent;
            this.pnlCaptura.Controls.Add(this.grbConfig);
            this.pnlCaptura.Controls.Add(this.grbAmbienteGeral);
            resources.ApplyResources(this.pnlCaptura, "pnlCaptura");
            this.pnlCaptura.Name = "pnlCaptura";
            // 
            // grbConfig
            // 
            this.grbConfig.BackColor = System.Drawing.Color.Transparent;
            this.grbConfig.Controls.Add(this.tbcConfigVideoCaptura);
            this.grbConfig.Controls.Add(this.btnTwainSelect);
            this.grbConfig.Controls.Add(this.btnConfigXRay);
            this.grbConfig.Controls.Add(this.btnConfig);
            resources.ApplyResources(this.grbConfig, "grbConfig");
            this.grbConfig.ForeColor = System.Drawing.Color.White;
            this.grbConfig.Name = "grbConfig";
            this.grbConfig.TabStop = false;
            // 
            // tbcConfigVideoCaptura
            // 
            this.tbcConfigVideoCaptura.Controls.Add(this.tbpConfVideo);
            this.tbcConfigVideoCaptura.Controls.Add(this.tbpConfCaptura);
            resources.ApplyResources(this.tbcConfigVideoCaptura, "tbcConfigVideoCaptura");
            this.tbcConfigVideoCaptura.Name = "tbcConfigVideoCaptura";
            this.tbcConfigVideoCaptura.SelectedIndex = 0;
            // 
            // tbpConfVideo
            // 
            this.tbpConfVideo.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            this.tbpConfVideo.Controls.Add(this.button10);
            resources.ApplyResources(this.tbpConfVideo, "tbpConfVideo");
            this.tbpConfVideo.Name = "tbpConfVideo";
            // 
            // button10
            // 
            this.button10.BackgroundImage = global::EvviZa.Properties.Resources.configuracao_video;
            resources.ApplyResources(this.button10, "button10");
            this.button10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button10.Name = "button10";
            this.toolTip1.SetToolTip(this.button10, resources.GetString("button10.ToolTip"));
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // tbpConfCaptura
            // 
            this.tbpConfCaptura.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            this.tbpConfCaptura.Controls.Add(this.btnConfigCaptura);
            resources.ApplyResources(this.tbpConfCaptura, "tbpConfCaptura");
            this.tbpConfCaptura.Name = "tbpConfCaptura";
            // 
            // btnConfigCaptura
            // 
            this.btnConfigCaptura.BackgroundImage = global::EvviZa.Properties.Resources.Config_Tools;
            resources.ApplyResources(this.btnConfigCaptura, "btnConfigCaptura");
            this.btnConfigCaptura.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnConfigCaptura.Name = "btnConfigCaptura";
            this.toolTip1.SetToolTip(this.btnConfigCaptura, resources.GetString("btnConfigCaptura.ToolTip"));
            this.btnConfigCaptura.UseVisualStyleBackColor = true;
            this.btnConfigCaptura.Click += new System.EventHandler(this.btnConfigCaptura_Click);
            // 
            // btnTwainSelect
            // 
            resources.ApplyResources(this.btnTwainSelect, "btnTwainSelect");
            this.btnTwainSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnTwainSelect.ButtonImage = global::EvviZa.Properties.Resources.select_twain_2;
            this.btnTwainSelect.ButtonName = "btnButton";
            this.btnTwainSelect.ButtonSize = new System.Drawing.Size(73, 53);
            this.btnTwainSelect.Name = "btnTwainSelect";
            this.btnTwainSelect.Texto = "Twain";
            this.btnTwainSelect.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnTwainSelect.ToolTip = "";
            this.btnTwainSelect.ButtonClicked += new System.EventHandler(this.btnTwainSelect_Click);
            this.btnTwainSelect.VisibleChanged += new System.EventHandler(this.btnTwainSelect_VisibleChanged);
            // 
            // btnConfigXRay
            // 
            this.btnConfigXRay.BackColor = System.Drawing.Color.Transparent;
            this.btnConfigXRay.ButtonImage = global::EvviZa.Properties.Resources.configuracao_video;
            this.btnConfigXRay.ButtonName = "btnButton";
            this.btnConfigXRay.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnConfigXRay, "btnConfigXRay");
            this.btnConfigXRay.Name = "btnConfigXRay";
            this.btnConfigXRay.Texto = "Configurações de Raio X";
            this.btnConfigXRay.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnConfigXRay.ToolTip = "";
            this.btnConfigXRay.ButtonClicked += new System.EventHandler(this.btnConfigXRay_ButtonClicked);
            // 
            // btnConfig
            // 
            this.btnConfig.BackColor = System.Drawing.Color.Transparent;
            this.btnConfig.ButtonImage = null;
            this.btnConfig.ButtonName = "btnButton";
            this.btnConfig.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnConfig, "btnConfig");
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Texto = "Configurações de Vídeo";
            this.btnConfig.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnConfig.ToolTip = "";
            this.btnConfig.ButtonClicked += new System.EventHandler(this.btnConfig_Click);
            // 
            // grbAmbienteGeral
            // 
            this.grbAmbienteGeral.BackColor = System.Drawing.Color.Transparent;
            this.grbAmbienteGeral.Controls.Add(this.lblTipoConexao);
            this.grbAmbienteGeral.Controls.Add(this.btnSDK);
            this.grbAmbienteGeral.Controls.Add(this.btnTwainCapture);
            this.grbAmbienteGeral.Controls.Add(this.btnCapture);
            this.grbAmbienteGeral.Controls.Add(this.btnConnect);
            this.grbAmbienteGeral.Controls.Add(this.btnLoadMode);
            this.grbAmbienteGeral.Controls.Add(this.button6);
            this.grbAmbienteGeral.Controls.Add(this.cmbCamera);
            this.grbAmbienteGeral.Controls.Add(this.pnlAmbiente);
            resources.ApplyResources(this.grbAmbienteGeral, "grbAmbienteGeral");
            this.grbAmbienteGeral.ForeColor = System.Drawing.Color.White;
            this.grbAmbienteGeral.Name = "grbAmbienteGeral";
            this.grbAmbienteGeral.TabStop = false;
            // 
            // lblTipoConexao
            // 
            resources.ApplyResources(this.lblTipoConexao, "lblTipoConexao");
            this.lblTipoConexao.Name = "lblTipoConexao";
            // 
            // btnSDK
            // 
            resources.ApplyResources(this.btnSDK, "btnSDK");
            this.btnSDK.BackColor = System.Drawing.Color.Transparent;
            this.btnSDK.ButtonImage = global::EvviZa.Properties.Resources.evo;
            this.btnSDK.ButtonName = "btnButton";
            this.btnSDK.ButtonSize = new System.Drawing.Size(60, 40);
            this.btnSDK.Name = "btnSDK";
            this.btnSDK.Texto = "EVO";
            this.btnSDK.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnSDK.ToolTip = "";
            this.btnSDK.ButtonClicked += new System.EventHandler(this.btnEvo_ButtonClicked);
            // 
            // btnTwainCapture
            // 
            resources.ApplyResources(this.btnTwainCapture, "btnTwainCapture");
            this.btnTwainCapture.BackColor = System.Drawing.Color.Transparent;
            this.btnTwainCapture.ButtonImage = global::EvviZa.Properties.Resources.conectar_iniciar;
            this.btnTwainCapture.ButtonName = "btnTwainCapture";
            this.btnTwainCapture.ButtonSize = new System.Drawing.Size(73, 53);
            this.btnTwainCapture.Name = "btnTwainCapture";
            this.btnTwainCapture.Texto = "Conectar";
            this.btnTwainCapture.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnTwainCapture.ToolTip = "";
            this.btnTwainCapture.ButtonClicked += new System.EventHandler(this.btnTwainCapture_Click);
            // 
            // btnCapture
            // 
            resources.ApplyResources(this.btnCapture, "btnCapture");
            this.btnCapture.BackColor = System.Drawing.Color.Transparent;
            this.btnCapture.ButtonImage = global::EvviZa.Properties.Resources.captura_botao;
            this.btnCapture.ButtonName = "btnCapture";
            this.btnCapture.ButtonSize = new System.Drawing.Size(73, 53);
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Texto = "Capturar";
            this.btnCapture.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCapture.ToolTip = "";
            this.btnCapture.ButtonClicked += new System.EventHandler(this.btnCapture_Click);
            this.btnCapture.ButtonMouseDown += new System.Windows.Forms.MouseEventHandler(this.btnCapture_MouseDown);
            this.btnCapture.ButtonMouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCapture_MouseUp);
            this.btnCapture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnCapture_MouseDown);
            this.btnCapture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCapture_MouseUp);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.BackColor = System.Drawing.Color.Transparent;
            this.btnConnect.ButtonImage = global::EvviZa.Properties.Resources.conectar_iniciar;
            this.btnConnect.ButtonName = "btnConnect";
            this.btnConnect.ButtonSize = new System.Drawing.Size(73, 53);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Texto = "Conectar";
            this.btnConnect.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnConnect.ToolTip = "";
            this.btnConnect.ButtonClicked += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnLoadMode
            // 
            resources.ApplyResources(this.btnLoadMode, "btnLoadMode");
            this.btnLoadMode.BackColor = System.Drawing.Color.Transparent;
            this.btnLoadMode.ButtonImage = null;
            this.btnLoadMode.ButtonName = "btnButton";
            this.btnLoadMode.ButtonSize = new System.Drawing.Size(73, 53);
            this.btnLoadMode.Name = "btnLoadMode";
            this.btnLoadMode.Texto = "Iniciar";
            this.btnLoadMode.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLoadMode.ToolTip = "";
            this.btnLoadMode.ButtonClicked += new System.EventHandler(this.btnLoadMode_Click);
            // 
            // button6
            // 
            this.button6.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // cmbCamera
            // 
            this.cmbCamera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCamera.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCamera, "cmbCamera");
            this.cmbCamera.Name = "cmbCamera";
            this.cmbCamera.SelectedIndexChanged += new System.EventHandler(this.cbCamera_SelectedIndexChanged);
            // 
            // pnlAmbiente
            // 
            resources.ApplyResources(this.pnlAmbiente, "pnlAmbiente");
            this.pnlAmbiente.Controls.Add(this.grbTipoCaptura);
            this.pnlAmbiente.Controls.Add(this.grbAmbiente);
            this.pnlAmbiente.Controls.Add(this.cmbSequencia);
            this.pnlAmbiente.Controls.Add(this.cmbArea);
            this.pnlAmbiente.Name = "pnlAmbiente";
            // 
            // grbTipoCaptura
            // 
            this.grbTipoCaptura.Controls.Add(this.rdbVideo);
            this.grbTipoCaptura.Controls.Add(this.rdbImagem);
            this.grbTipoCaptura.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.grbTipoCaptura.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.grbTipoCaptura, "grbTipoCaptura");
            this.grbTipoCaptura.Name = "grbTipoCaptura";
            this.grbTipoCaptura.TabStop = false;
            // 
            // rdbVideo
            // 
            resources.ApplyResources(this.rdbVideo, "rdbVideo");
            this.rdbVideo.Name = "rdbVideo";
            this.rdbVideo.UseVisualStyleBackColor = true;
            // 
            // rdbImagem
            // 
            resources.ApplyResources(this.rdbImagem, "rdbImagem");
            this.rdbImagem.Checked = true;
            this.rdbImagem.Name = "rdbImagem";
            this.rdbImagem.TabStop = true;
            this.rdbImagem.UseVisualStyleBackColor = true;
            // 
            // grbAmbiente
            // 
            this.grbAmbiente.Controls.Add(this.rdbDiagnostico);
            this.grbAmbiente.Controls.Add(this.rdbAutomatico);
            this.grbAmbiente.Controls.Add(this.rdbManual);
            this.grbAmbiente.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.grbAmbiente.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.grbAmbiente, "grbAmbiente");
            this.grbAmbiente.Name = "grbAmbiente";
            this.grbAmbiente.TabStop = false;
            // 
            // rdbDiagnostico
            // 
            resources.ApplyResources(this.rdbDiagnostico, "rdbDiagnostico");
            this.rdbDiagnostico.Name = "rdbDiagnostico";
            this.rdbDiagnostico.UseVisualStyleBackColor = true;
            this.rdbDiagnostico.CheckedChanged += new System.EventHandler(this.rdbDiagnostico_CheckedChanged);
            // 
            // rdbAutomatico
            // 
            resources.ApplyResources(this.rdbAutomatico, "rdbAutomatico");
            this.rdbAutomatico.Name = "rdbAutomatico";
            this.rdbAutomatico.UseVisualStyleBackColor = true;
            this.rdbAutomatico.CheckedChanged += new System.EventHandler(this.rdbManualAutomatico_CheckedChanged);
            // 
            // rdbManual
            // 
            resources.ApplyResources(this.rdbManual, "rdbManual");
            this.rdbManual.Checked = true;
            this.rdbManual.Name = "rdbManual";
            this.rdbManual.TabStop = true;
            this.rdbManual.UseVisualStyleBackColor = true;
            this.rdbManual.CheckedChanged += new System.EventHandler(this.rdbManualAutomatico_CheckedChanged);
            // 
            // cmbSequencia
            // 
            this.cmbSequencia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSequencia, "cmbSequencia");
            this.cmbSequencia.FormattingEnabled = true;
            this.cmbSequencia.Name = "cmbSequencia";
            // 
            // cmbArea
            // 
            this.cmbArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbArea, "cmbArea");
            this.cmbArea.FormattingEnabled = true;
            this.cmbArea.Name = "cmbArea";
            // 
            // btnVideoForm
            // 
            resources.ApplyResources(this.btnVideoForm, "btnVideoForm");
            this.btnVideoForm.Name = "btnVideoForm";
            this.toolTip1.SetToolTip(this.btnVideoForm, resources.GetString("btnVideoForm.ToolTip"));
            this.btnVideoForm.UseVisualStyleBackColor = true;
            this.btnVideoForm.Click += new System.EventHandler(this.btnVideoForm_Click);
            // 
            // pcvView
            // 
            this.pcvView.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pcvView, "pcvView");
            this.pcvView.Name = "pcvView";
            this.pcvView.Teeth = new TeethPosition[32];
            // 
            // tbcImages
            // 
            this.tbcImages.Controls.Add(this.tabPage1);
            resources.ApplyResources(this.tbcImages, "tbcImages");
            this.tbcImages.Name = "tbcImages";
            this.tbcImages.SelectedIndex = 0;
            this.tbcImages.SelectedIndexChanged += new System.EventHandler(this.tbcImages_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.flwPictures);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // flwPictures
            // 
            resources.ApplyResources(this.flwPictures, "flwPictures");
            this.flwPictures.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            this.flwPictures.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flwPictures.Name = "flwPictures";
            this.flwPictures.Scroll += new System.Windows.Forms.ScrollEventHandler(this.flwPictures_Scroll);
            this.flwPictures.Resize += new System.EventHandler(this.flwPictures_Resize);
            // 
            // cmnuImageMenu
            // 
            this.cmnuImageMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClassificar,
            this.toolStripSeparator1,
            this.mnuLocalizacao,
            this.informacaoToolStripMenuItem,
            this.mnuApaga,
            this.toolStripMenuItem1,
            this.mnuSelectAll,
            this.mnuInvertSelect,
            this.toolStripSeparator2,
            this.imprimirSeleçãoToolStripMenuItem});
            this.cmnuImageMenu.Name = "cmnuImageMenu";
            resources.ApplyResources(this.cmnuImageMenu, "cmnuImageMenu");
            this.cmnuImageMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.cmnuImageMenu_Closed);
            this.cmnuImageMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuImageMenu_Opening);
            this.cmnuImageMenu.Layout += new System.Windows.Forms.LayoutEventHandler(this.cmnuImageMenu_Layout);
            // 
            // mnuClassificar
            // 
            this.mnuClassificar.Name = "mnuClassificar";
            resources.ApplyResources(this.mnuClassificar, "mnuClassificar");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // mnuLocalizacao
            // 
            this.mnuLocalizacao.Name = "mnuLocalizacao";
            resources.ApplyResources(this.mnuLocalizacao, "mnuLocalizacao");
            // 
            // informacaoToolStripMenuItem
            // 
            this.informacaoToolStripMenuItem.Name = "informacaoToolStripMenuItem";
            resources.ApplyResources(this.informacaoToolStripMenuItem, "informacaoToolStripMenuItem");
            this.informacaoToolStripMenuItem.Click += new System.EventHandler(this.informacaoToolStripMenuItem_Click);
            // 
            // mnuApaga
            // 
            this.mnuApaga.Name = "mnuApaga";
            resources.ApplyResources(this.mnuApaga, "mnuApaga");
            this.mnuApaga.Click += new System.EventHandler(this.mnuApaga_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // mnuSelectAll
            // 
            this.mnuSelectAll.Name = "mnuSelectAll";
            resources.ApplyResources(this.mnuSelectAll, "mnuSelectAll");
            this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
            // 
            // mnuInvertSelect
            // 
            this.mnuInvertSelect.Name = "mnuInvertSelect";
            resources.ApplyResources(this.mnuInvertSelect, "mnuInvertSelect");
            this.mnuInvertSelect.Click += new System.EventHandler(this.mnuInvertSelect_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // imprimirSeleçãoToolStripMenuItem
            // 
            this.imprimirSeleçãoToolStripMenuItem.Name = "imprimirSeleçãoToolStripMenuItem";
            resources.ApplyResources(this.imprimirSeleçãoToolStripMenuItem, "imprimirSeleçãoToolStripMenuItem");
            this.imprimirSeleçãoToolStripMenuItem.Click += new System.EventHandler(this.imprimirSeleçãoToolStripMenuItem_Click);
            // 
            // cmnuImportExport
            // 
            this.cmnuImportExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mncbImport,
            this.mncbExport});
            this.cmnuImportExport.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cmnuImportExport, "cmnuImportExport");
            // 
            // mncbImport
            // 
            this.mncbImport.Name = "mncbImport";
            resources.ApplyResources(this.mncbImport, "mncbImport");
            this.mncbImport.Click += new System.EventHandler(this.mncbImport_Click);
            // 
            // mncbExport
            // 
            this.mncbExport.Name = "mncbExport";
            resources.ApplyResources(this.mncbExport, "mncbExport");
            this.mncbExport.Click += new System.EventHandler(this.mncbExport_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            this.pnlBody.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.pnlBody, "pnlBody");
            this.pnlBody.Name = "pnlBody";
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.txtPaciente);
            this.pnlHeader.Controls.Add(this.lblPaciente);
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Name = "pnlHeader";
            // 
            // txtPaciente
            // 
            resources.ApplyResources(this.txtPaciente, "txtPaciente");
            this.txtPaciente.Name = "txtPaciente";
            // 
            // lblPaciente
            // 
            resources.ApplyResources(this.lblPaciente, "lblPaciente");
            this.lblPaciente.Name = "lblPaciente";
            // 
            // pnlCommand
            // 
            this.pnlCommand.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            resources.ApplyResources(this.pnlCommand, "pnlCommand");
            this.pnlCommand.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlCommand.Controls.Add(this.btnLayoutTemplate);
            this.pnlCommand.Controls.Add(this.textBox1);
            this.pnlCommand.Controls.Add(this.btnCapturaRaioX);
            this.pnlCommand.Controls.Add(this.btnCapturaCamera);
            this.pnlCommand.Controls.Add(this.lblDtFim);
            this.pnlCommand.Controls.Add(this.lblDtIni);
            this.pnlCommand.Controls.Add(this.dtpDtFim);
            this.pnlCommand.Controls.Add(this.dtpDtIni);
            this.pnlCommand.Controls.Add(this.grbGeral);
            this.pnlCommand.Name = "pnlCommand";
            // 
            // btnLayoutTemplate
            // 
            this.btnLayoutTemplate.BackColor = System.Drawing.Color.Transparent;
            this.btnLayoutTemplate.ButtonImage = global::EvviZa.Properties.Resources.layout_template;
            this.btnLayoutTemplate.ButtonName = "btnButton";
            this.btnLayoutTemplate.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnLayoutTemplate, "btnLayoutTemplate");
            this.btnLayoutTemplate.Name = "btnLayoutTemplate";
            this.btnLayoutTemplate.Texto = "Layout / Template";
            this.btnLayoutTemplate.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLayoutTemplate.ToolTip = "";
            this.btnLayoutTemplate.ButtonClicked += new System.EventHandler(this.btnLayoutTemplate_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // btnCapturaRaioX
            // 
            this.btnCapturaRaioX.BackColor = System.Drawing.Color.Transparent;
            this.btnCapturaRaioX.ButtonImage = global::EvviZa.Properties.Resources.captura_raiox;
            this.btnCapturaRaioX.ButtonName = "btnButton";
            this.btnCapturaRaioX.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnCapturaRaioX, "btnCapturaRaioX");
            this.btnCapturaRaioX.Name = "btnCapturaRaioX";
            this.btnCapturaRaioX.Texto = "Captura Raio X";
            this.btnCapturaRaioX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCapturaRaioX.ToolTip = "";
            this.btnCapturaRaioX.ButtonClicked += new System.EventHandler(this.btnCapturaRaioX_Click);
            // 
            // btnCapturaCamera
            // 
            this.btnCapturaCamera.BackColor = System.Drawing.Color.Transparent;
            this.btnCapturaCamera.ButtonImage = global::EvviZa.Properties.Resources.captura_botao;
            this.btnCapturaCamera.ButtonName = "btnButton";
            this.btnCapturaCamera.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnCapturaCamera, "btnCapturaCamera");
            this.btnCapturaCamera.Name = "btnCapturaCamera";
            this.btnCapturaCamera.Texto = "Captura Camera Intra Oral";
            this.btnCapturaCamera.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCapturaCamera.ToolTip = "";
            this.btnCapturaCamera.ButtonClicked += new System.EventHandler(this.btnCapturaCamera_Click);
            // 
            // lblDtFim
            // 
            resources.ApplyResources(this.lblDtFim, "lblDtFim");
            this.lblDtFim.BackColor = System.Drawing.Color.Transparent;
            this.lblDtFim.ForeColor = System.Drawing.Color.White;
            this.lblDtFim.Name = "lblDtFim";
            // 
            // lblDtIni
            // 
            resources.ApplyResources(this.lblDtIni, "lblDtIni");
            this.lblDtIni.BackColor = System.Drawing.Color.Transparent;
            this.lblDtIni.ForeColor = System.Drawing.Color.White;
            this.lblDtIni.Name = "lblDtIni";
            // 
            // dtpDtFim
            // 
            resources.ApplyResources(this.dtpDtFim, "dtpDtFim");
            this.dtpDtFim.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDtFim.Name = "dtpDtFim";
            // 
            // dtpDtIni
            // 
            resources.ApplyResources(this.dtpDtIni, "dtpDtIni");
            this.dtpDtIni.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDtIni.Name = "dtpDtIni";
            // 
            // grbGeral
            // 
            this.grbGeral.BackColor = System.Drawing.Color.Transparent;
            this.grbGeral.Controls.Add(this.btnVisualizacao);
            this.grbGeral.Controls.Add(this.btnMultiView);
            this.grbGeral.Controls.Add(this.btnImportImage);
            this.grbGeral.Controls.Add(this.btnImageEdit);
            resources.ApplyResources(this.grbGeral, "grbGeral");
            this.grbGeral.Name = "grbGeral";
            this.grbGeral.TabStop = false;
            // 
            // btnVisualizacao
            // 
            this.btnVisualizacao.BackColor = System.Drawing.Color.Transparent;
            this.btnVisualizacao.ButtonImage = global::EvviZa.Properties.Resources.tela_inicial;
            this.btnVisualizacao.ButtonName = "btnButton";
            this.btnVisualizacao.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnVisualizacao, "btnVisualizacao");
            this.btnVisualizacao.Name = "btnVisualizacao";
            this.btnVisualizacao.Texto = "Visualizador";
            this.btnVisualizacao.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnVisualizacao.ToolTip = "";
            this.btnVisualizacao.ButtonClicked += new System.EventHandler(this.btnVisualizacao_Click);
            // 
            // btnMultiView
            // 
            this.btnMultiView.BackColor = System.Drawing.Color.Transparent;
            this.btnMultiView.ButtonImage = global::EvviZa.Properties.Resources.visualizacao_multipla;
            this.btnMultiView.ButtonName = "btnButton";
            this.btnMultiView.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnMultiView, "btnMultiView");
            this.btnMultiView.Name = "btnMultiView";
            this.btnMultiView.Texto = "Multipla Visualização";
            this.btnMultiView.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnMultiView.ToolTip = "";
            this.btnMultiView.ButtonClicked += new System.EventHandler(this.btnMultiView_Clicked);
            // 
            // btnImportImage
            // 
            this.btnImportImage.BackColor = System.Drawing.Color.Transparent;
            this.btnImportImage.ButtonImage = global::EvviZa.Properties.Resources.importar1;
            this.btnImportImage.ButtonName = "btnButton";
            this.btnImportImage.ButtonSize = new System.Drawing.Size(73, 53);
            this.btnImportImage.ContextMenuStrip = this.cmnuImportExport;
            resources.ApplyResources(this.btnImportImage, "btnImportImage");
            this.btnImportImage.Name = "btnImportImage";
            this.btnImportImage.Texto = "Importar";
            this.btnImportImage.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnImportImage.ToolTip = "";
            this.btnImportImage.ButtonClicked += new System.EventHandler(this.btnImportImage_Click);
            // 
            // btnImageEdit
            // 
            this.btnImageEdit.BackColor = System.Drawing.Color.Transparent;
            this.btnImageEdit.ButtonImage = global::EvviZa.Properties.Resources.editar;
            this.btnImageEdit.ButtonName = "btnButton";
            this.btnImageEdit.ButtonSize = new System.Drawing.Size(73, 53);
            resources.ApplyResources(this.btnImageEdit, "btnImageEdit");
            this.btnImageEdit.Name = "btnImageEdit";
            this.btnImageEdit.Texto = "Editar";
            this.btnImageEdit.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnImageEdit.ToolTip = "";
            this.btnImageEdit.ButtonClicked += new System.EventHandler(this.btnImageEdit_Click);
            // 
            // frmCapturaBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlCommand);
            this.Controls.Add(this.pnlHeader);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "frmCapturaBase";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCaptura_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlVideo.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.pnlLayout.ResumeLayout(false);
            this.grbLayout.ResumeLayout(false);
            this.grbLayout.PerformLayout();
            this.pnlTemplate.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.grbTemplate.ResumeLayout(false);
            this.grbTemplate.PerformLayout();
            this.pnlVideoInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbFreeze)).EndInit();
            this.pnlCaptura.ResumeLayout(false);
            this.grbConfig.ResumeLayout(false);
            this.tbcConfigVideoCaptura.ResumeLayout(false);
            this.tbpConfVideo.ResumeLayout(false);
            this.tbpConfCaptura.ResumeLayout(false);
            this.grbAmbienteGeral.ResumeLayout(false);
            this.pnlAmbiente.ResumeLayout(false);
            this.grbTipoCaptura.ResumeLayout(false);
            this.grbTipoCaptura.PerformLayout();
            this.grbAmbiente.ResumeLayout(false);
            this.grbAmbiente.PerformLayout();
            this.tbcImages.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.cmnuImageMenu.ResumeLayout(false);
            this.cmnuImportExport.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlCommand.ResumeLayout(false);
            this.pnlCommand.PerformLayout();
            this.grbGeral.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
