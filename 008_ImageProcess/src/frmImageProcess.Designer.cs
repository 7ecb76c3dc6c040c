namespace ImageProcess
{
    partial class frmImageProcess
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Código gerado pelo Windows Form Designer

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmnuMagGlassSizeZoom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mncbMagGlassSize = new System.Windows.Forms.ToolStripComboBox();
            this.mncbMagGlassZoom = new System.Windows.Forms.ToolStripComboBox();
            this.cmnuHistogram = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmnHistComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmnHistRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuColorize = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.flpCommands = new System.Windows.Forms.FlowLayoutPanel();
            this.btnUndo = new System.Windows.Forms.Button();
            this.btnRedo = new System.Windows.Forms.Button();
            this.btnLoadOriginal = new System.Windows.Forms.Button();
            this.btnShowOriginal = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.pnlGallery = new System.Windows.Forms.Panel();
            this.flpGallery = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.cmbBasic = new System.Windows.Forms.ComboBox();
            this.chkOptionsBasic = new System.Windows.Forms.CheckBox();
            this.chkTitles = new System.Windows.Forms.CheckBox();
            this.flwBasic = new System.Windows.Forms.FlowLayoutPanel();
            this.chkOptionsSpecial = new System.Windows.Forms.CheckBox();
            this.chkTitlesSpecial = new System.Windows.Forms.CheckBox();
            this.flwSpecial = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlFiltersTabletViewer = new System.Windows.Forms.Panel();
            this.cmbBasicTabletViewer = new System.Windows.Forms.ComboBox();
            this.chkOptionsBasicTabletViewer = new System.Windows.Forms.CheckBox();
            this.chkOptionsSpecialTabletViewer = new System.Windows.Forms.CheckBox();
            this.flwBasicTabletViewer = new System.Windows.Forms.FlowLayoutPanel();
            this.tbcFiltersTabletViewer = new System.Windows.Forms.TabControl();
            this.tbpBasicTabletViewer = new System.Windows.Forms.TabPage();
            this.pnlGeral = new System.Windows.Forms.Panel();
            this.pcbContrast = new System.Windows.Forms.PictureBox();
            this.lblBrightness = new System.Windows.Forms.Label();
            this.hscrBrightness = new System.Windows.Forms.HScrollBar();
            this.nudBrightness = new System.Windows.Forms.NumericUpDown();
            this.lblContrast = new System.Windows.Forms.Label();
            this.hscrContrast = new System.Windows.Forms.HScrollBar();
            this.nudContrast = new System.Windows.Forms.NumericUpDown();
            this.lblGamma = new System.Windows.Forms.Label();
            this.hscrGamma = new System.Windows.Forms.HScrollBar();
            this.nudGamma = new System.Windows.Forms.NumericUpDown();
            this.lblFineAdjust = new System.Windows.Forms.Label();
            this.tbTools = new System.Windows.Forms.TabControl();
            this.tbpAnnotation = new System.Windows.Forms.TabPage();
            this.tbpRule = new System.Windows.Forms.TabPage();
            this.tbpZoom = new System.Windows.Forms.TabPage();
            this.tbpGeral = new System.Windows.Forms.TabPage();
            this.rbtAnnNone = new System.Windows.Forms.RadioButton();
            this.rbtAnnLine = new System.Windows.Forms.RadioButton();
            this.rbtAnnRectangle = new System.Windows.Forms.RadioButton();
            this.rbtAnnCircle = new System.Windows.Forms.RadioButton();
            this.rbtAnnPolyline = new System.Windows.Forms.RadioButton();
            this.rbtAnnPolygon = new System.Windows.Forms.RadioButton();
            this.rbtAnnCurve = new System.Windows.Forms.RadioButton();
            this.rbtAnnClosedCurve = new System.Windows.Forms.RadioButton();
            this.rbtAnnFreeHand = new System.Windows.Forms.RadioButton();
            this.rbtAnnArrow = new System.Windows.Forms.RadioButton();
            this.rbtAnnHilite = new System.Windows.Forms.RadioButton();
            this.rbtAnnText = new System.Windows.Forms.RadioButton();
            this.rbtAnnTextPointer = new System.Windows.Forms.RadioButton();
            this.nudLargura = new System.Windows.Forms.NumericUpDown();
            this.pnlAnnColor = new System.Windows.Forms.Panel();
            this.btnAnnColor = new System.Windows.Forms.Button();
            this.btnAnnFont = new System.Windows.Forms.Button();
            this.btnShowHideAnn = new System.Windows.Forms.Button();
            this.btnUndoLastAnn = new System.Windows.Forms.Button();
            this.btnUndoAllAnn = new System.Windows.Forms.Button();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rbtAnnRuler = new System.Windows.Forms.RadioButton();
            this.rbtAnnPolyRuler = new System.Windows.Forms.RadioButton();
            this.rbtAnnAngle = new System.Windows.Forms.RadioButton();
            this.nudLarguraRuler = new System.Windows.Forms.NumericUpDown();
            this.pnlColorRuler = new System.Windows.Forms.Panel();
            this.btnColorRuler = new System.Windows.Forms.Button();
            this.btnCalibrateRuler = new System.Windows.Forms.Button();
            this.btnShowHideRuler = new System.Windows.Forms.Button();
            this.btnUndoLastRuler = new System.Windows.Forms.Button();
            this.btnUndoAllRuler = new System.Windows.Forms.Button();
            this.pnlMagGlassShape = new System.Windows.Forms.Panel();
            this.rbtMagGlassCircle = new System.Windows.Forms.RadioButton();
            this.rbtMagGlassRect = new System.Windows.Forms.RadioButton();
            this.pnlMagGlassEffect = new System.Windows.Forms.Panel();
            this.rbtMagGlassNormal = new System.Windows.Forms.RadioButton();
            this.rbtMagGlassInvert = new System.Windows.Forms.RadioButton();
            this.rbtMagGlassHighContrast = new System.Windows.Forms.RadioButton();
            this.rbtMagGlassColorize = new System.Windows.Forms.RadioButton();
            this.rbtMagGlassSpot = new System.Windows.Forms.RadioButton();
            this.btnMagGlassSize = new System.Windows.Forms.Button();
            this.btnMagGlassZoom = new System.Windows.Forms.Button();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.btnZoomReset = new System.Windows.Forms.Button();
            this.btnZoomRect = new System.Windows.Forms.Button();
            this.btnZoomFullScreen = new System.Windows.Forms.Button();
            this.btnHorizFlip = new System.Windows.Forms.Button();
            this.btnVertFlip = new System.Windows.Forms.Button();
            this.btnRotate90acw = new System.Windows.Forms.Button();
            this.btnRotate90cw = new System.Windows.Forms.Button();
            this.btnRotate180acw = new System.Windows.Forms.Button();
            this.rbtCrop = new System.Windows.Forms.RadioButton();
            this.btnHistogram = new System.Windows.Forms.Button();
            this.splitImage = new System.Windows.Forms.SplitContainer();
            this.cmnuMagGlassSizeZoom.SuspendLayout();
            this.cmnuHistogram.SuspendLayout();
            this.flpCommands.SuspendLayout();
            this.pnlGallery.SuspendLayout();
            this.pnlControl.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            this.pnlFiltersTabletViewer.SuspendLayout();
            this.tbcFiltersTabletViewer.SuspendLayout();
            this.pnlGeral.SuspendLayout();
            this.tbTools.SuspendLayout();
            this.tbpAnnotation.SuspendLayout();
            this.tbpRule.SuspendLayout();
            this.tbpZoom.SuspendLayout();
            this.tbpGeral.SuspendLayout();
            this.pnlMagGlassShape.SuspendLayout();
            this.pnlMagGlassEffect.SuspendLayout();
            this.splitImage.Panel1.SuspendLayout();
            this.splitImage.Panel2.SuspendLayout();
            this.splitImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTip1
            // 
            // 
            // cmnuMagGlassSizeZoom
            // 
            this.cmnuMagGlassSizeZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mncbMagGlassSize,
            this.mncbMagGlassZoom});
            this.cmnuMagGlassSizeZoom.Name = "cmnuMagGlassSizeZoom";
            // 
            // mncbMagGlassSize
            // 
            this.mncbMagGlassSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mncbMagGlassSize.Items.AddRange(new object[] {
            "100",
            "150",
            "200",
            "300"});
            this.mncbMagGlassSize.Name = "mncbMagGlassSize";
            // 
            // mncbMagGlassZoom
            // 
            this.mncbMagGlassZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mncbMagGlassZoom.Items.AddRange(new object[] {
            "150",
            "200",
            "300",
            "400"});
            this.mncbMagGlassZoom.Name = "mncbMagGlassZoom";
            // 
            // cmnuHistogram
            // 
            this.cmnuHistogram.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnHistComplete,
            this.tsmnHistRegion});
            this.cmnuHistogram.Name = "cmnuHistogram";
            // 
            // tsmnHistComplete
            // 
            this.tsmnHistComplete.Text = "Imagem completa";
            this.tsmnHistComplete.Click += new System.EventHandler(this.tsmnHistComplete_Click);
            this.tsmnHistComplete.Name = "tsmnHistComplete";
            // 
            // tsmnHistRegion
            // 
            this.tsmnHistRegion.Text = "Região";
            this.tsmnHistRegion.Click += new System.EventHandler(this.tsmnHistRegion_Click);
            this.tsmnHistRegion.Name = "tsmnHistRegion";
            // 
            // cmnuColorize
            // 
            this.cmnuColorize.Name = "cmnuColorize";
            // 
            // flpCommands
            // 
            this.flpCommands.Controls.Add(this.btnUndo);
            this.flpCommands.Controls.Add(this.btnRedo);
            this.flpCommands.Controls.Add(this.btnLoadOriginal);
            this.flpCommands.Controls.Add(this.btnShowOriginal);
            this.flpCommands.Controls.Add(this.btnSave);
            this.flpCommands.Controls.Add(this.btnExport);
            this.flpCommands.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpCommands.Size = new System.Drawing.Size(1280, 34);
            this.flpCommands.Name = "flpCommands";
            // 
            // btnUndo
            // 
            this.btnUndo.Location = new System.Drawing.Point(0, 0);
            this.btnUndo.Size = new System.Drawing.Size(75, 28);
            this.btnUndo.Text = "Desfazer";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Enabled = false;
            this.btnUndo.ForeColor = System.Drawing.Color.White;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.Location = new System.Drawing.Point(0, 0);
            this.btnRedo.Size = new System.Drawing.Size(75, 28);
            this.btnRedo.Text = "Refazer";
            this.btnRedo.UseVisualStyleBackColor = true;
            this.btnRedo.Enabled = false;
            this.btnRedo.ForeColor = System.Drawing.Color.White;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // btnLoadOriginal
            // 
            this.btnLoadOriginal.Location = new System.Drawing.Point(0, 0);
            this.btnLoadOriginal.Size = new System.Drawing.Size(90, 28);
            this.btnLoadOriginal.Text = "Original";
            this.btnLoadOriginal.UseVisualStyleBackColor = true;
            this.btnLoadOriginal.ForeColor = System.Drawing.Color.White;
            this.btnLoadOriginal.Name = "btnLoadOriginal";
            this.btnLoadOriginal.Click += new System.EventHandler(this.btnLoadOriginal_Click);
            // 
            // btnShowOriginal
            // 
            this.btnShowOriginal.Location = new System.Drawing.Point(0, 0);
            this.btnShowOriginal.Size = new System.Drawing.Size(90, 28);
            this.btnShowOriginal.Text = "Ver original";
            this.btnShowOriginal.UseVisualStyleBackColor = true;
            this.btnShowOriginal.ForeColor = System.Drawing.Color.White;
            this.btnShowOriginal.Name = "btnShowOriginal";
            this.btnShowOriginal.Click += new System.EventHandler(this.btnShowOriginal_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(0, 0);
            this.btnSave.Size = new System.Drawing.Size(75, 28);
            this.btnSave.Text = "Salvar";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(0, 0);
            this.btnExport.Size = new System.Drawing.Size(75, 28);
            this.btnExport.Text = "Exportar";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.ForeColor = System.Drawing.Color.White;
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // pnlGallery
            // 
            this.pnlGallery.Controls.Add(this.flpGallery);
            this.pnlGallery.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlGallery.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.pnlGallery.Size = new System.Drawing.Size(160, 600);
            this.pnlGallery.Name = "pnlGallery";
            // 
            // flpGallery
            // 
            this.flpGallery.AutoScroll = true;
            this.flpGallery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpGallery.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpGallery.WrapContents = false;
            this.flpGallery.Name = "flpGallery";
            this.flpGallery.Leave += new System.EventHandler(this.flpGallery_Leave);
            // 
            // pnlControl
            // 
            this.pnlControl.Controls.Add(this.pnlFilter);
            this.pnlControl.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlControl.Size = new System.Drawing.Size(300, 600);
            this.pnlControl.Name = "pnlControl";
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.cmbBasic);
            this.pnlFilter.Controls.Add(this.chkOptionsBasic);
            this.pnlFilter.Controls.Add(this.chkTitles);
            this.pnlFilter.Controls.Add(this.flwBasic);
            this.pnlFilter.Controls.Add(this.chkOptionsSpecial);
            this.pnlFilter.Controls.Add(this.chkTitlesSpecial);
            this.pnlFilter.Controls.Add(this.flwSpecial);
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFilter.Name = "pnlFilter";
            // 
            // cmbBasic
            // 
            this.cmbBasic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBasic.Location = new System.Drawing.Point(5, 5);
            this.cmbBasic.Size = new System.Drawing.Size(180, 21);
            this.cmbBasic.Name = "cmbBasic";
            this.cmbBasic.SelectedIndexChanged += new System.EventHandler(this.cmbBasic_SelectedIndexChanged);
            // 
            // chkOptionsBasic
            // 
            this.chkOptionsBasic.AutoSize = true;
            this.chkOptionsBasic.ForeColor = System.Drawing.Color.White;
            this.chkOptionsBasic.Location = new System.Drawing.Point(190, 7);
            this.chkOptionsBasic.Text = "Opções";
            this.chkOptionsBasic.Name = "chkOptionsBasic";
            // 
            // chkTitles
            // 
            this.chkTitles.AutoSize = true;
            this.chkTitles.ForeColor = System.Drawing.Color.White;
            this.chkTitles.Location = new System.Drawing.Point(5, 30);
            this.chkTitles.Text = "Títulos";
            this.chkTitles.Name = "chkTitles";
            this.chkTitles.CheckedChanged += new System.EventHandler(this.chkTitle_CheckedChanged);
            // 
            // flwBasic
            // 
            this.flwBasic.AutoScroll = true;
            this.flwBasic.BackColor = System.Drawing.Color.Black;
            this.flwBasic.Location = new System.Drawing.Point(5, 52);
            this.flwBasic.Size = new System.Drawing.Size(290, 250);
            this.flwBasic.Name = "flwBasic";
            this.flwBasic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flwBasic_MouseDownUp);
            // 
            // chkOptionsSpecial
            // 
            this.chkOptionsSpecial.AutoSize = true;
            this.chkOptionsSpecial.ForeColor = System.Drawing.Color.White;
            this.chkOptionsSpecial.Location = new System.Drawing.Point(190, 308);
            this.chkOptionsSpecial.Text = "Opções";
            this.chkOptionsSpecial.Name = "chkOptionsSpecial";
            // 
            // chkTitlesSpecial
            // 
            this.chkTitlesSpecial.AutoSize = true;
            this.chkTitlesSpecial.ForeColor = System.Drawing.Color.White;
            this.chkTitlesSpecial.Location = new System.Drawing.Point(5, 308);
            this.chkTitlesSpecial.Text = "Receitas";
            this.chkTitlesSpecial.Name = "chkTitlesSpecial";
            this.chkTitlesSpecial.CheckedChanged += new System.EventHandler(this.chkTitlesSpecial_CheckedChanged);
            // 
            // flwSpecial
            // 
            this.flwSpecial.AutoScroll = true;
            this.flwSpecial.BackColor = System.Drawing.Color.Black;
            this.flwSpecial.Location = new System.Drawing.Point(5, 330);
            this.flwSpecial.Size = new System.Drawing.Size(290, 180);
            this.flwSpecial.Name = "flwSpecial";
            this.flwSpecial.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flwSpecial_MouseDownUp);
            // 
            // pnlFiltersTabletViewer
            // 
            this.pnlFiltersTabletViewer.Controls.Add(this.cmbBasicTabletViewer);
            this.pnlFiltersTabletViewer.Controls.Add(this.chkOptionsBasicTabletViewer);
            this.pnlFiltersTabletViewer.Controls.Add(this.chkOptionsSpecialTabletViewer);
            this.pnlFiltersTabletViewer.Controls.Add(this.flwBasicTabletViewer);
            this.pnlFiltersTabletViewer.Controls.Add(this.tbcFiltersTabletViewer);
            this.pnlFiltersTabletViewer.Size = new System.Drawing.Size(300, 600);
            this.pnlFiltersTabletViewer.Visible = false;
            this.pnlFiltersTabletViewer.Name = "pnlFiltersTabletViewer";
            // 
            // cmbBasicTabletViewer
            // 
            this.cmbBasicTabletViewer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBasicTabletViewer.Location = new System.Drawing.Point(5, 5);
            this.cmbBasicTabletViewer.Size = new System.Drawing.Size(180, 21);
            this.cmbBasicTabletViewer.Name = "cmbBasicTabletViewer";
            this.cmbBasicTabletViewer.SelectedIndexChanged += new System.EventHandler(this.cmbBasicTabletViewer_SelectedIndexChanged);
            // 
            // chkOptionsBasicTabletViewer
            // 
            this.chkOptionsBasicTabletViewer.AutoSize = true;
            this.chkOptionsBasicTabletViewer.Location = new System.Drawing.Point(190, 7);
            this.chkOptionsBasicTabletViewer.Text = "Opções";
            this.chkOptionsBasicTabletViewer.Name = "chkOptionsBasicTabletViewer";
            // 
            // chkOptionsSpecialTabletViewer
            // 
            this.chkOptionsSpecialTabletViewer.AutoSize = true;
            this.chkOptionsSpecialTabletViewer.Location = new System.Drawing.Point(190, 308);
            this.chkOptionsSpecialTabletViewer.Text = "Opções";
            this.chkOptionsSpecialTabletViewer.Name = "chkOptionsSpecialTabletViewer";
            // 
            // flwBasicTabletViewer
            // 
            this.flwBasicTabletViewer.AutoScroll = true;
            this.flwBasicTabletViewer.Location = new System.Drawing.Point(5, 30);
            this.flwBasicTabletViewer.Size = new System.Drawing.Size(290, 100);
            this.flwBasicTabletViewer.Name = "flwBasicTabletViewer";
            // 
            // tbcFiltersTabletViewer
            // 
            this.tbcFiltersTabletViewer.Controls.Add(this.tbpBasicTabletViewer);
            this.tbcFiltersTabletViewer.Location = new System.Drawing.Point(5, 135);
            this.tbcFiltersTabletViewer.Size = new System.Drawing.Size(290, 170);
            this.tbcFiltersTabletViewer.Name = "tbcFiltersTabletViewer";
            // 
            // tbpBasicTabletViewer
            // 
            this.tbpBasicTabletViewer.Text = "Filtros";
            this.tbpBasicTabletViewer.Name = "tbpBasicTabletViewer";
            // 
            // pnlGeral
            // 
            this.pnlGeral.Controls.Add(this.pcbContrast);
            this.pnlGeral.Controls.Add(this.lblBrightness);
            this.pnlGeral.Controls.Add(this.hscrBrightness);
            this.pnlGeral.Controls.Add(this.nudBrightness);
            this.pnlGeral.Controls.Add(this.lblContrast);
            this.pnlGeral.Controls.Add(this.hscrContrast);
            this.pnlGeral.Controls.Add(this.nudContrast);
            this.pnlGeral.Controls.Add(this.lblGamma);
            this.pnlGeral.Controls.Add(this.hscrGamma);
            this.pnlGeral.Controls.Add(this.nudGamma);
            this.pnlGeral.Controls.Add(this.lblFineAdjust);
            this.pnlGeral.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlGeral.Size = new System.Drawing.Size(820, 90);
            this.pnlGeral.Name = "pnlGeral";
            // 
            // pcbContrast
            // 
            this.pcbContrast.Location = new System.Drawing.Point(41, 5);
            this.pcbContrast.Size = new System.Drawing.Size(24, 24);
            this.pcbContrast.Name = "pcbContrast";
            // 
            // lblBrightness
            // 
            this.lblBrightness.AutoSize = true;
            this.lblBrightness.ForeColor = System.Drawing.Color.White;
            this.lblBrightness.Location = new System.Drawing.Point(70, 9);
            this.lblBrightness.Text = "Brilho";
            this.lblBrightness.Name = "lblBrightness";
            // 
            // hscrBrightness
            // 
            this.hscrBrightness.LargeChange = 1;
            this.hscrBrightness.Location = new System.Drawing.Point(150, 5);
            this.hscrBrightness.Maximum = 100;
            this.hscrBrightness.Minimum = -100;
            this.hscrBrightness.Size = new System.Drawing.Size(300, 20);
            this.hscrBrightness.Value = 0;
            this.hscrBrightness.Name = "hscrBrightness";
            this.hscrBrightness.ValueChanged += new System.EventHandler(this.hscrBrightness_ValueChanged);
            this.hscrBrightness.Click += new System.EventHandler(this.hscrContrastIntensityGamma_Click);
            // 
            // nudBrightness
            // 
            this.nudBrightness.Location = new System.Drawing.Point(460, 5);
            this.nudBrightness.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudBrightness.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.nudBrightness.Size = new System.Drawing.Size(60, 20);
            this.nudBrightness.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudBrightness.Name = "nudBrightness";
            this.nudBrightness.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            // 
            // lblContrast
            // 
            this.lblContrast.AutoSize = true;
            this.lblContrast.ForeColor = System.Drawing.Color.White;
            this.lblContrast.Location = new System.Drawing.Point(70, 36);
            this.lblContrast.Text = "Contraste";
            this.lblContrast.Name = "lblContrast";
            // 
            // hscrContrast
            // 
            this.hscrContrast.LargeChange = 1;
            this.hscrContrast.Location = new System.Drawing.Point(150, 32);
            this.hscrContrast.Maximum = 100;
            this.hscrContrast.Minimum = -100;
            this.hscrContrast.Size = new System.Drawing.Size(300, 20);
            this.hscrContrast.Value = 0;
            this.hscrContrast.Name = "hscrContrast";
            this.hscrContrast.ValueChanged += new System.EventHandler(this.hscrContrast_ValueChanged);
            this.hscrContrast.Click += new System.EventHandler(this.hscrContrastIntensityGamma_Click);
            // 
            // nudContrast
            // 
            this.nudContrast.Location = new System.Drawing.Point(460, 32);
            this.nudContrast.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudContrast.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.nudContrast.Size = new System.Drawing.Size(60, 20);
            this.nudContrast.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudContrast.Name = "nudContrast";
            this.nudContrast.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            // 
            // lblGamma
            // 
            this.lblGamma.AutoSize = true;
            this.lblGamma.ForeColor = System.Drawing.Color.White;
            this.lblGamma.Location = new System.Drawing.Point(70, 63);
            this.lblGamma.Text = "Gamma";
            this.lblGamma.Name = "lblGamma";
            // 
            // hscrGamma
            // 
            this.hscrGamma.LargeChange = 1;
            this.hscrGamma.Location = new System.Drawing.Point(150, 59);
            this.hscrGamma.Maximum = 200;
            this.hscrGamma.Minimum = 1;
            this.hscrGamma.Size = new System.Drawing.Size(300, 20);
            this.hscrGamma.Value = 100;
            this.hscrGamma.Name = "hscrGamma";
            this.hscrGamma.ValueChanged += new System.EventHandler(this.hscrGamma_ValueChanged);
            this.hscrGamma.Click += new System.EventHandler(this.hscrContrastIntensityGamma_Click);
            // 
            // nudGamma
            // 
            this.nudGamma.Location = new System.Drawing.Point(460, 59);
            this.nudGamma.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.nudGamma.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGamma.Size = new System.Drawing.Size(60, 20);
            this.nudGamma.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudGamma.Name = "nudGamma";
            this.nudGamma.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            // 
            // lblFineAdjust
            // 
            this.lblFineAdjust.AutoSize = true;
            this.lblFineAdjust.ForeColor = System.Drawing.Color.White;
            this.lblFineAdjust.Location = new System.Drawing.Point(540, 9);
            this.lblFineAdjust.Text = "Ajuste fino";
            this.lblFineAdjust.Name = "lblFineAdjust";
            // 
            // tbTools
            // 
            this.tbTools.Controls.Add(this.tbpAnnotation);
            this.tbTools.Controls.Add(this.tbpRule);
            this.tbTools.Controls.Add(this.tbpZoom);
            this.tbTools.Controls.Add(this.tbpGeral);
            this.tbTools.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbTools.ImageList = this.imageList1;
            this.tbTools.Size = new System.Drawing.Size(820, 128);
            this.tbTools.Name = "tbTools";
            this.tbTools.SelectedIndexChanged += new System.EventHandler(this.tbTools_TabIndexChanged);
            // 
            // tbpAnnotation
            // 
            this.tbpAnnotation.Controls.Add(this.rbtAnnNone);
            this.tbpAnnotation.Controls.Add(this.rbtAnnLine);
            this.tbpAnnotation.Controls.Add(this.rbtAnnRectangle);
            this.tbpAnnotation.Controls.Add(this.rbtAnnCircle);
            this.tbpAnnotation.Controls.Add(this.rbtAnnPolyline);
            this.tbpAnnotation.Controls.Add(this.rbtAnnPolygon);
            this.tbpAnnotation.Controls.Add(this.rbtAnnCurve);
            this.tbpAnnotation.Controls.Add(this.rbtAnnClosedCurve);
            this.tbpAnnotation.Controls.Add(this.rbtAnnFreeHand);
            this.tbpAnnotation.Controls.Add(this.rbtAnnArrow);
            this.tbpAnnotation.Controls.Add(this.rbtAnnHilite);
            this.tbpAnnotation.Controls.Add(this.rbtAnnText);
            this.tbpAnnotation.Controls.Add(this.rbtAnnTextPointer);
            this.tbpAnnotation.Controls.Add(this.nudLargura);
            this.tbpAnnotation.Controls.Add(this.pnlAnnColor);
            this.tbpAnnotation.Controls.Add(this.btnAnnColor);
            this.tbpAnnotation.Controls.Add(this.btnAnnFont);
            this.tbpAnnotation.Controls.Add(this.btnShowHideAnn);
            this.tbpAnnotation.Controls.Add(this.btnUndoLastAnn);
            this.tbpAnnotation.Controls.Add(this.btnUndoAllAnn);
            this.tbpAnnotation.Text = "Anotações";
            this.tbpAnnotation.UseVisualStyleBackColor = true;
            this.tbpAnnotation.Name = "tbpAnnotation";
            // 
            // tbpRule
            // 
            this.tbpRule.Controls.Add(this.radioButton1);
            this.tbpRule.Controls.Add(this.rbtAnnRuler);
            this.tbpRule.Controls.Add(this.rbtAnnPolyRuler);
            this.tbpRule.Controls.Add(this.rbtAnnAngle);
            this.tbpRule.Controls.Add(this.nudLarguraRuler);
            this.tbpRule.Controls.Add(this.pnlColorRuler);
            this.tbpRule.Controls.Add(this.btnColorRuler);
            this.tbpRule.Controls.Add(this.btnCalibrateRuler);
            this.tbpRule.Controls.Add(this.btnShowHideRuler);
            this.tbpRule.Controls.Add(this.btnUndoLastRuler);
            this.tbpRule.Controls.Add(this.btnUndoAllRuler);
            this.tbpRule.Text = "Medição";
            this.tbpRule.UseVisualStyleBackColor = true;
            this.tbpRule.Name = "tbpRule";
            // 
            // tbpZoom
            // 
            this.tbpZoom.Controls.Add(this.pnlMagGlassShape);
            this.tbpZoom.Controls.Add(this.pnlMagGlassEffect);
            this.tbpZoom.Controls.Add(this.btnMagGlassSize);
            this.tbpZoom.Controls.Add(this.btnMagGlassZoom);
            this.tbpZoom.Text = "Lupa";
            this.tbpZoom.UseVisualStyleBackColor = true;
            this.tbpZoom.Name = "tbpZoom";
            // 
            // tbpGeral
            // 
            this.tbpGeral.Controls.Add(this.btnZoomIn);
            this.tbpGeral.Controls.Add(this.btnZoomOut);
            this.tbpGeral.Controls.Add(this.btnZoomReset);
            this.tbpGeral.Controls.Add(this.btnZoomRect);
            this.tbpGeral.Controls.Add(this.btnZoomFullScreen);
            this.tbpGeral.Controls.Add(this.btnHorizFlip);
            this.tbpGeral.Controls.Add(this.btnVertFlip);
            this.tbpGeral.Controls.Add(this.btnRotate90acw);
            this.tbpGeral.Controls.Add(this.btnRotate90cw);
            this.tbpGeral.Controls.Add(this.btnRotate180acw);
            this.tbpGeral.Controls.Add(this.rbtCrop);
            this.tbpGeral.Controls.Add(this.btnHistogram);
            this.tbpGeral.Text = "Geral";
            this.tbpGeral.UseVisualStyleBackColor = true;
            this.tbpGeral.Name = "tbpGeral";
            // 
            // rbtAnnNone
            // 
            this.rbtAnnNone.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnNone.Location = new System.Drawing.Point(5, 5);
            this.rbtAnnNone.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnNone.Text = "Nenhum";
            this.rbtAnnNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnNone.UseVisualStyleBackColor = true;
            this.rbtAnnNone.Name = "rbtAnnNone";
            this.rbtAnnNone.CheckedChanged += new System.EventHandler(this.rbtNone_CheckedChanged);
            // 
            // rbtAnnLine
            // 
            this.rbtAnnLine.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnLine.Location = new System.Drawing.Point(97, 5);
            this.rbtAnnLine.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnLine.Text = "Linha";
            this.rbtAnnLine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnLine.UseVisualStyleBackColor = true;
            this.rbtAnnLine.Name = "rbtAnnLine";
            this.rbtAnnLine.CheckedChanged += new System.EventHandler(this.rbtLine_CheckedChanged);
            // 
            // rbtAnnRectangle
            // 
            this.rbtAnnRectangle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnRectangle.Location = new System.Drawing.Point(189, 5);
            this.rbtAnnRectangle.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnRectangle.Text = "Retângulo";
            this.rbtAnnRectangle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnRectangle.UseVisualStyleBackColor = true;
            this.rbtAnnRectangle.Name = "rbtAnnRectangle";
            this.rbtAnnRectangle.CheckedChanged += new System.EventHandler(this.rbtRectangle_CheckedChanged);
            // 
            // rbtAnnCircle
            // 
            this.rbtAnnCircle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnCircle.Location = new System.Drawing.Point(281, 5);
            this.rbtAnnCircle.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnCircle.Text = "Círculo";
            this.rbtAnnCircle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnCircle.UseVisualStyleBackColor = true;
            this.rbtAnnCircle.Name = "rbtAnnCircle";
            this.rbtAnnCircle.CheckedChanged += new System.EventHandler(this.rbtCircle_CheckedChanged);
            // 
            // rbtAnnPolyline
            // 
            this.rbtAnnPolyline.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnPolyline.Location = new System.Drawing.Point(373, 5);
            this.rbtAnnPolyline.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnPolyline.Text = "Polilinha";
            this.rbtAnnPolyline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnPolyline.UseVisualStyleBackColor = true;
            this.rbtAnnPolyline.Name = "rbtAnnPolyline";
            this.rbtAnnPolyline.CheckedChanged += new System.EventHandler(this.rbtPolyline_CheckedChanged);
            // 
            // rbtAnnPolygon
            // 
            this.rbtAnnPolygon.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnPolygon.Location = new System.Drawing.Point(465, 5);
            this.rbtAnnPolygon.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnPolygon.Text = "Polígono";
            this.rbtAnnPolygon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnPolygon.UseVisualStyleBackColor = true;
            this.rbtAnnPolygon.Name = "rbtAnnPolygon";
            this.rbtAnnPolygon.CheckedChanged += new System.EventHandler(this.rbtPolygon_CheckedChanged);
            // 
            // rbtAnnCurve
            // 
            this.rbtAnnCurve.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnCurve.Location = new System.Drawing.Point(557, 5);
            this.rbtAnnCurve.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnCurve.Text = "Curva";
            this.rbtAnnCurve.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnCurve.UseVisualStyleBackColor = true;
            this.rbtAnnCurve.Name = "rbtAnnCurve";
            this.rbtAnnCurve.CheckedChanged += new System.EventHandler(this.rbtCurve_CheckedChanged);
            // 
            // rbtAnnClosedCurve
            // 
            this.rbtAnnClosedCurve.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnClosedCurve.Location = new System.Drawing.Point(5, 35);
            this.rbtAnnClosedCurve.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnClosedCurve.Text = "Curva fechada";
            this.rbtAnnClosedCurve.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnClosedCurve.UseVisualStyleBackColor = true;
            this.rbtAnnClosedCurve.Name = "rbtAnnClosedCurve";
            this.rbtAnnClosedCurve.CheckedChanged += new System.EventHandler(this.rbtClosedCurve_CheckedChanged);
            // 
            // rbtAnnFreeHand
            // 
            this.rbtAnnFreeHand.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnFreeHand.Location = new System.Drawing.Point(97, 35);
            this.rbtAnnFreeHand.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnFreeHand.Text = "Mão livre";
            this.rbtAnnFreeHand.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnFreeHand.UseVisualStyleBackColor = true;
            this.rbtAnnFreeHand.Name = "rbtAnnFreeHand";
            this.rbtAnnFreeHand.CheckedChanged += new System.EventHandler(this.rbtFreeHand_CheckedChanged);
            // 
            // rbtAnnArrow
            // 
            this.rbtAnnArrow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnArrow.Location = new System.Drawing.Point(189, 35);
            this.rbtAnnArrow.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnArrow.Text = "Seta";
            this.rbtAnnArrow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnArrow.UseVisualStyleBackColor = true;
            this.rbtAnnArrow.Name = "rbtAnnArrow";
            this.rbtAnnArrow.CheckedChanged += new System.EventHandler(this.rbtArrow_CheckedChanged);
            // 
            // rbtAnnHilite
            // 
            this.rbtAnnHilite.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnHilite.Location = new System.Drawing.Point(281, 35);
            this.rbtAnnHilite.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnHilite.Text = "Destaque";
            this.rbtAnnHilite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnHilite.UseVisualStyleBackColor = true;
            this.rbtAnnHilite.Name = "rbtAnnHilite";
            this.rbtAnnHilite.CheckedChanged += new System.EventHandler(this.rbtHilite_CheckedChanged);
            // 
            // rbtAnnText
            // 
            this.rbtAnnText.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnText.Location = new System.Drawing.Point(373, 35);
            this.rbtAnnText.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnText.Text = "Texto";
            this.rbtAnnText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnText.UseVisualStyleBackColor = true;
            this.rbtAnnText.Name = "rbtAnnText";
            this.rbtAnnText.CheckedChanged += new System.EventHandler(this.rbtText_CheckedChanged);
            // 
            // rbtAnnTextPointer
            // 
            this.rbtAnnTextPointer.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnTextPointer.Location = new System.Drawing.Point(465, 35);
            this.rbtAnnTextPointer.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnTextPointer.Text = "Texto c/ seta";
            this.rbtAnnTextPointer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnTextPointer.UseVisualStyleBackColor = true;
            this.rbtAnnTextPointer.Name = "rbtAnnTextPointer";
            this.rbtAnnTextPointer.CheckedChanged += new System.EventHandler(this.rbtTextPointer_CheckedChanged);
            // 
            // nudLargura
            // 
            this.nudLargura.Location = new System.Drawing.Point(660, 5);
            this.nudLargura.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudLargura.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLargura.Size = new System.Drawing.Size(50, 20);
            this.nudLargura.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudLargura.Name = "nudLargura";
            this.nudLargura.ValueChanged += new System.EventHandler(this.nudLargura_ValueChanged);
            this.nudLargura.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            // 
            // pnlAnnColor
            // 
            this.pnlAnnColor.BackColor = System.Drawing.Color.Yellow;
            this.pnlAnnColor.Location = new System.Drawing.Point(660, 37);
            this.pnlAnnColor.Size = new System.Drawing.Size(50, 3);
            this.pnlAnnColor.Name = "pnlAnnColor";
            // 
            // btnAnnColor
            // 
            this.btnAnnColor.Location = new System.Drawing.Point(715, 3);
            this.btnAnnColor.Size = new System.Drawing.Size(45, 28);
            this.btnAnnColor.Text = "Cor";
            this.btnAnnColor.UseVisualStyleBackColor = true;
            this.btnAnnColor.BackColor = System.Drawing.Color.Yellow;
            this.btnAnnColor.Name = "btnAnnColor";
            this.btnAnnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnAnnFont
            // 
            this.btnAnnFont.Location = new System.Drawing.Point(715, 33);
            this.btnAnnFont.Size = new System.Drawing.Size(45, 28);
            this.btnAnnFont.Text = "Fonte";
            this.btnAnnFont.UseVisualStyleBackColor = true;
            this.btnAnnFont.Name = "btnAnnFont";
            this.btnAnnFont.Click += new System.EventHandler(this.btnAnnFont_Click);
            // 
            // btnShowHideAnn
            // 
            this.btnShowHideAnn.Location = new System.Drawing.Point(5, 63);
            this.btnShowHideAnn.Size = new System.Drawing.Size(90, 28);
            this.btnShowHideAnn.Text = "Mostrar";
            this.btnShowHideAnn.UseVisualStyleBackColor = true;
            this.btnShowHideAnn.Name = "btnShowHideAnn";
            this.btnShowHideAnn.Click += new System.EventHandler(this.btnShowHideAnn_Click);
            // 
            // btnUndoLastAnn
            // 
            this.btnUndoLastAnn.Location = new System.Drawing.Point(97, 63);
            this.btnUndoLastAnn.Size = new System.Drawing.Size(110, 28);
            this.btnUndoLastAnn.Text = "Desfazer última";
            this.btnUndoLastAnn.UseVisualStyleBackColor = true;
            this.btnUndoLastAnn.Name = "btnUndoLastAnn";
            this.btnUndoLastAnn.Click += new System.EventHandler(this.btnUndoLastAnn_Click);
            // 
            // btnUndoAllAnn
            // 
            this.btnUndoAllAnn.Location = new System.Drawing.Point(209, 63);
            this.btnUndoAllAnn.Size = new System.Drawing.Size(110, 28);
            this.btnUndoAllAnn.Text = "Desfazer todas";
            this.btnUndoAllAnn.UseVisualStyleBackColor = true;
            this.btnUndoAllAnn.Name = "btnUndoAllAnn";
            this.btnUndoAllAnn.Click += new System.EventHandler(this.btnUndoAllAnn_Click);
            // 
            // radioButton1
            // 
            this.radioButton1.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton1.Location = new System.Drawing.Point(5, 5);
            this.radioButton1.Size = new System.Drawing.Size(90, 26);
            this.radioButton1.Text = "Nenhum";
            this.radioButton1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rbtAnnRuler
            // 
            this.rbtAnnRuler.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnRuler.Location = new System.Drawing.Point(97, 5);
            this.rbtAnnRuler.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnRuler.Text = "Régua";
            this.rbtAnnRuler.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnRuler.UseVisualStyleBackColor = true;
            this.rbtAnnRuler.Name = "rbtAnnRuler";
            this.rbtAnnRuler.CheckedChanged += new System.EventHandler(this.rbtRuler_CheckedChanged);
            // 
            // rbtAnnPolyRuler
            // 
            this.rbtAnnPolyRuler.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnPolyRuler.Location = new System.Drawing.Point(189, 5);
            this.rbtAnnPolyRuler.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnPolyRuler.Text = "Multi-régua";
            this.rbtAnnPolyRuler.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnPolyRuler.UseVisualStyleBackColor = true;
            this.rbtAnnPolyRuler.Name = "rbtAnnPolyRuler";
            this.rbtAnnPolyRuler.CheckedChanged += new System.EventHandler(this.rbtAnnPolyRuler_CheckedChanged);
            // 
            // rbtAnnAngle
            // 
            this.rbtAnnAngle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtAnnAngle.Location = new System.Drawing.Point(281, 5);
            this.rbtAnnAngle.Size = new System.Drawing.Size(90, 26);
            this.rbtAnnAngle.Text = "Ângulo";
            this.rbtAnnAngle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtAnnAngle.UseVisualStyleBackColor = true;
            this.rbtAnnAngle.Name = "rbtAnnAngle";
            this.rbtAnnAngle.CheckedChanged += new System.EventHandler(this.rbtAngle_CheckedChanged);
            // 
            // nudLarguraRuler
            // 
            this.nudLarguraRuler.Location = new System.Drawing.Point(380, 5);
            this.nudLarguraRuler.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudLarguraRuler.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLarguraRuler.Size = new System.Drawing.Size(50, 20);
            this.nudLarguraRuler.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudLarguraRuler.Name = "nudLarguraRuler";
            this.nudLarguraRuler.ValueChanged += new System.EventHandler(this.nudLarguraRuler_ValueChanged);
            this.nudLarguraRuler.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            // 
            // pnlColorRuler
            // 
            this.pnlColorRuler.BackColor = System.Drawing.Color.Yellow;
            this.pnlColorRuler.Location = new System.Drawing.Point(380, 37);
            this.pnlColorRuler.Size = new System.Drawing.Size(50, 3);
            this.pnlColorRuler.Name = "pnlColorRuler";
            // 
            // btnColorRuler
            // 
            this.btnColorRuler.Location = new System.Drawing.Point(435, 3);
            this.btnColorRuler.Size = new System.Drawing.Size(45, 28);
            this.btnColorRuler.Text = "Cor";
            this.btnColorRuler.UseVisualStyleBackColor = true;
            this.btnColorRuler.BackColor = System.Drawing.Color.Yellow;
            this.btnColorRuler.Name = "btnColorRuler";
            this.btnColorRuler.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnCalibrateRuler
            // 
            this.btnCalibrateRuler.Location = new System.Drawing.Point(485, 3);
            this.btnCalibrateRuler.Size = new System.Drawing.Size(75, 28);
            this.btnCalibrateRuler.Text = "Calibrar";
            this.btnCalibrateRuler.UseVisualStyleBackColor = true;
            this.btnCalibrateRuler.Name = "btnCalibrateRuler";
            this.btnCalibrateRuler.Click += new System.EventHandler(this.btnCalibrateRuler_Click);
            // 
            // btnShowHideRuler
            // 
            this.btnShowHideRuler.Location = new System.Drawing.Point(5, 63);
            this.btnShowHideRuler.Size = new System.Drawing.Size(90, 28);
            this.btnShowHideRuler.Text = "Mostrar";
            this.btnShowHideRuler.UseVisualStyleBackColor = true;
            this.btnShowHideRuler.Name = "btnShowHideRuler";
            this.btnShowHideRuler.Click += new System.EventHandler(this.btnShowHideRuler_Click);
            // 
            // btnUndoLastRuler
            // 
            this.btnUndoLastRuler.Location = new System.Drawing.Point(97, 63);
            this.btnUndoLastRuler.Size = new System.Drawing.Size(110, 28);
            this.btnUndoLastRuler.Text = "Desfazer última";
            this.btnUndoLastRuler.UseVisualStyleBackColor = true;
            this.btnUndoLastRuler.Name = "btnUndoLastRuler";
            this.btnUndoLastRuler.Click += new System.EventHandler(this.btnUndoLastRuler_Click);
            // 
            // btnUndoAllRuler
            // 
            this.btnUndoAllRuler.Location = new System.Drawing.Point(209, 63);
            this.btnUndoAllRuler.Size = new System.Drawing.Size(110, 28);
            this.btnUndoAllRuler.Text = "Desfazer todas";
            this.btnUndoAllRuler.UseVisualStyleBackColor = true;
            this.btnUndoAllRuler.Name = "btnUndoAllRuler";
            this.btnUndoAllRuler.Click += new System.EventHandler(this.btnUndoAllRuler_Click);
            // 
            // pnlMagGlassShape
            // 
            this.pnlMagGlassShape.Controls.Add(this.rbtMagGlassCircle);
            this.pnlMagGlassShape.Controls.Add(this.rbtMagGlassRect);
            this.pnlMagGlassShape.Location = new System.Drawing.Point(5, 3);
            this.pnlMagGlassShape.Size = new System.Drawing.Size(184, 28);
            this.pnlMagGlassShape.Name = "pnlMagGlassShape";
            // 
            // rbtMagGlassCircle
            // 
            this.rbtMagGlassCircle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassCircle.Location = new System.Drawing.Point(0, 0);
            this.rbtMagGlassCircle.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassCircle.Text = "Redonda";
            this.rbtMagGlassCircle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassCircle.UseVisualStyleBackColor = true;
            this.rbtMagGlassCircle.Name = "rbtMagGlassCircle";
            this.rbtMagGlassCircle.CheckedChanged += new System.EventHandler(this.rbtMagGlassCircle_CheckedChanged);
            // 
            // rbtMagGlassRect
            // 
            this.rbtMagGlassRect.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassRect.Location = new System.Drawing.Point(92, 0);
            this.rbtMagGlassRect.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassRect.Text = "Retangular";
            this.rbtMagGlassRect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassRect.UseVisualStyleBackColor = true;
            this.rbtMagGlassRect.Name = "rbtMagGlassRect";
            this.rbtMagGlassRect.CheckedChanged += new System.EventHandler(this.rbtMagGlassRect_CheckedChanged);
            // 
            // pnlMagGlassEffect
            // 
            this.pnlMagGlassEffect.Controls.Add(this.rbtMagGlassNormal);
            this.pnlMagGlassEffect.Controls.Add(this.rbtMagGlassInvert);
            this.pnlMagGlassEffect.Controls.Add(this.rbtMagGlassHighContrast);
            this.pnlMagGlassEffect.Controls.Add(this.rbtMagGlassColorize);
            this.pnlMagGlassEffect.Controls.Add(this.rbtMagGlassSpot);
            this.pnlMagGlassEffect.Location = new System.Drawing.Point(5, 35);
            this.pnlMagGlassEffect.Size = new System.Drawing.Size(460, 28);
            this.pnlMagGlassEffect.Name = "pnlMagGlassEffect";
            // 
            // rbtMagGlassNormal
            // 
            this.rbtMagGlassNormal.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassNormal.Location = new System.Drawing.Point(0, 0);
            this.rbtMagGlassNormal.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassNormal.Text = "Normal";
            this.rbtMagGlassNormal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassNormal.UseVisualStyleBackColor = true;
            this.rbtMagGlassNormal.Name = "rbtMagGlassNormal";
            this.rbtMagGlassNormal.CheckedChanged += new System.EventHandler(this.rbtMagGlassNormal_CheckedChanged);
            // 
            // rbtMagGlassInvert
            // 
            this.rbtMagGlassInvert.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassInvert.Location = new System.Drawing.Point(92, 0);
            this.rbtMagGlassInvert.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassInvert.Text = "Invertida";
            this.rbtMagGlassInvert.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassInvert.UseVisualStyleBackColor = true;
            this.rbtMagGlassInvert.Name = "rbtMagGlassInvert";
            this.rbtMagGlassInvert.CheckedChanged += new System.EventHandler(this.rbtMagGlassInvert_CheckedChanged);
            // 
            // rbtMagGlassHighContrast
            // 
            this.rbtMagGlassHighContrast.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassHighContrast.Location = new System.Drawing.Point(184, 0);
            this.rbtMagGlassHighContrast.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassHighContrast.Text = "Alto contraste";
            this.rbtMagGlassHighContrast.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassHighContrast.UseVisualStyleBackColor = true;
            this.rbtMagGlassHighContrast.Name = "rbtMagGlassHighContrast";
            this.rbtMagGlassHighContrast.CheckedChanged += new System.EventHandler(this.rbtMagGlassHighContrast_CheckedChanged);
            // 
            // rbtMagGlassColorize
            // 
            this.rbtMagGlassColorize.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassColorize.Location = new System.Drawing.Point(276, 0);
            this.rbtMagGlassColorize.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassColorize.Text = "Colorida";
            this.rbtMagGlassColorize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassColorize.UseVisualStyleBackColor = true;
            this.rbtMagGlassColorize.Name = "rbtMagGlassColorize";
            this.rbtMagGlassColorize.CheckedChanged += new System.EventHandler(this.rbtMagGlassColorize_CheckedChanged);
            // 
            // rbtMagGlassSpot
            // 
            this.rbtMagGlassSpot.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtMagGlassSpot.Location = new System.Drawing.Point(368, 0);
            this.rbtMagGlassSpot.Size = new System.Drawing.Size(90, 26);
            this.rbtMagGlassSpot.Text = "Luz";
            this.rbtMagGlassSpot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtMagGlassSpot.UseVisualStyleBackColor = true;
            this.rbtMagGlassSpot.Name = "rbtMagGlassSpot";
            this.rbtMagGlassSpot.CheckedChanged += new System.EventHandler(this.rbtMagGlassSpot_CheckedChanged);
            // 
            // btnMagGlassSize
            // 
            this.btnMagGlassSize.Location = new System.Drawing.Point(190, 3);
            this.btnMagGlassSize.Size = new System.Drawing.Size(75, 28);
            this.btnMagGlassSize.Text = "Tamanho";
            this.btnMagGlassSize.UseVisualStyleBackColor = true;
            this.btnMagGlassSize.Name = "btnMagGlassSize";
            this.btnMagGlassSize.Click += new System.EventHandler(this.btnMagGlassSizeZoom_Click);
            // 
            // btnMagGlassZoom
            // 
            this.btnMagGlassZoom.Location = new System.Drawing.Point(270, 3);
            this.btnMagGlassZoom.Size = new System.Drawing.Size(75, 28);
            this.btnMagGlassZoom.Text = "Zoom";
            this.btnMagGlassZoom.UseVisualStyleBackColor = true;
            this.btnMagGlassZoom.Name = "btnMagGlassZoom";
            this.btnMagGlassZoom.Click += new System.EventHandler(this.btnMagGlassSizeZoom_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Location = new System.Drawing.Point(5, 3);
            this.btnZoomIn.Size = new System.Drawing.Size(75, 28);
            this.btnZoomIn.Text = "Zoom +";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Location = new System.Drawing.Point(85, 3);
            this.btnZoomOut.Size = new System.Drawing.Size(75, 28);
            this.btnZoomOut.Text = "Zoom -";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomReset
            // 
            this.btnZoomReset.Location = new System.Drawing.Point(165, 3);
            this.btnZoomReset.Size = new System.Drawing.Size(75, 28);
            this.btnZoomReset.Text = "Zoom 100%";
            this.btnZoomReset.UseVisualStyleBackColor = true;
            this.btnZoomReset.Name = "btnZoomReset";
            this.btnZoomReset.Click += new System.EventHandler(this.btnZoomReset_Click);
            // 
            // btnZoomRect
            // 
            this.btnZoomRect.Location = new System.Drawing.Point(245, 3);
            this.btnZoomRect.Size = new System.Drawing.Size(75, 28);
            this.btnZoomRect.Text = "Zoom área";
            this.btnZoomRect.UseVisualStyleBackColor = true;
            this.btnZoomRect.Name = "btnZoomRect";
            this.btnZoomRect.Click += new System.EventHandler(this.btnZoomRect_Click);
            // 
            // btnZoomFullScreen
            // 
            this.btnZoomFullScreen.Location = new System.Drawing.Point(325, 3);
            this.btnZoomFullScreen.Size = new System.Drawing.Size(75, 28);
            this.btnZoomFullScreen.Text = "Tela cheia";
            this.btnZoomFullScreen.UseVisualStyleBackColor = true;
            this.btnZoomFullScreen.Name = "btnZoomFullScreen";
            this.btnZoomFullScreen.Click += new System.EventHandler(this.btnZoomFullScreen_Click);
            // 
            // btnHorizFlip
            // 
            this.btnHorizFlip.Location = new System.Drawing.Point(5, 33);
            this.btnHorizFlip.Size = new System.Drawing.Size(75, 28);
            this.btnHorizFlip.Text = "Espelho H";
            this.btnHorizFlip.UseVisualStyleBackColor = true;
            this.btnHorizFlip.Name = "btnHorizFlip";
            this.btnHorizFlip.Click += new System.EventHandler(this.btnHorizFlip_Click);
            // 
            // btnVertFlip
            // 
            this.btnVertFlip.Location = new System.Drawing.Point(85, 33);
            this.btnVertFlip.Size = new System.Drawing.Size(75, 28);
            this.btnVertFlip.Text = "Espelho V";
            this.btnVertFlip.UseVisualStyleBackColor = true;
            this.btnVertFlip.Name = "btnVertFlip";
            this.btnVertFlip.Click += new System.EventHandler(this.btnVertFlip_Click);
            // 
            // btnRotate90acw
            // 
            this.btnRotate90acw.Location = new System.Drawing.Point(165, 33);
            this.btnRotate90acw.Size = new System.Drawing.Size(75, 28);
            this.btnRotate90acw.Text = "-90°";
            this.btnRotate90acw.UseVisualStyleBackColor = true;
            this.btnRotate90acw.Name = "btnRotate90acw";
            this.btnRotate90acw.Click += new System.EventHandler(this.btnRotate90acw_Click);
            // 
            // btnRotate90cw
            // 
            this.btnRotate90cw.Location = new System.Drawing.Point(245, 33);
            this.btnRotate90cw.Size = new System.Drawing.Size(75, 28);
            this.btnRotate90cw.Text = "90°";
            this.btnRotate90cw.UseVisualStyleBackColor = true;
            this.btnRotate90cw.Name = "btnRotate90cw";
            this.btnRotate90cw.Click += new System.EventHandler(this.btnRotate90cw_Click);
            // 
            // btnRotate180acw
            // 
            this.btnRotate180acw.Location = new System.Drawing.Point(325, 33);
            this.btnRotate180acw.Size = new System.Drawing.Size(75, 28);
            this.btnRotate180acw.Text = "180°";
            this.btnRotate180acw.UseVisualStyleBackColor = true;
            this.btnRotate180acw.Name = "btnRotate180acw";
            this.btnRotate180acw.Click += new System.EventHandler(this.btnRotate180acw_Click);
            // 
            // rbtCrop
            // 
            this.rbtCrop.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbtCrop.Location = new System.Drawing.Point(405, 3);
            this.rbtCrop.Size = new System.Drawing.Size(75, 26);
            this.rbtCrop.Text = "Recortar";
            this.rbtCrop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbtCrop.UseVisualStyleBackColor = true;
            this.rbtCrop.Name = "rbtCrop";
            this.rbtCrop.Click += new System.EventHandler(this.rbtCrop_Click);
            // 
            // btnHistogram
            // 
            this.btnHistogram.Location = new System.Drawing.Point(405, 33);
            this.btnHistogram.Size = new System.Drawing.Size(75, 28);
            this.btnHistogram.Text = "Histograma";
            this.btnHistogram.UseVisualStyleBackColor = true;
            this.btnHistogram.Name = "btnHistogram";
            this.btnHistogram.Click += new System.EventHandler(this.btnHistogram_Click);
            // 
            // splitImage
            // 
            this.splitImage.Panel1.BackColor = System.Drawing.Color.Black;
            this.splitImage.Panel1.SizeChanged += new System.EventHandler(this.splitImage_Panel1_SizeChanged);
            this.splitImage.Panel2.BackColor = System.Drawing.Color.Black;
            this.splitImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitImage.SplitterDistance = 300;
            this.splitImage.Name = "splitImage";
            this.splitImage.Resize += new System.EventHandler(this.splitImage_Resize);
            // 
            // frmImageProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.splitImage);
            this.Controls.Add(this.tbTools);
            this.Controls.Add(this.pnlGeral);
            this.Controls.Add(this.pnlFiltersTabletViewer);
            this.Controls.Add(this.pnlControl);
            this.Controls.Add(this.pnlGallery);
            this.Controls.Add(this.flpCommands);
            this.KeyPreview = true;
            this.Name = "frmImageProcess";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Processamento de imagem";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmImageProcess_FormClosing);
            this.Load += new System.EventHandler(this.frmImageProcess_Load);
            this.Resize += new System.EventHandler(this.frmImageProcess_Resize);
            this.cmnuMagGlassSizeZoom.ResumeLayout(false);
            this.cmnuHistogram.ResumeLayout(false);
            this.flpCommands.ResumeLayout(false);
            this.flpCommands.PerformLayout();
            this.pnlGallery.ResumeLayout(false);
            this.pnlGallery.PerformLayout();
            this.pnlControl.ResumeLayout(false);
            this.pnlControl.PerformLayout();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.pnlFiltersTabletViewer.ResumeLayout(false);
            this.pnlFiltersTabletViewer.PerformLayout();
            this.tbcFiltersTabletViewer.ResumeLayout(false);
            this.tbcFiltersTabletViewer.PerformLayout();
            this.pnlGeral.ResumeLayout(false);
            this.pnlGeral.PerformLayout();
            this.tbTools.ResumeLayout(false);
            this.tbTools.PerformLayout();
            this.tbpAnnotation.ResumeLayout(false);
            this.tbpAnnotation.PerformLayout();
            this.tbpRule.ResumeLayout(false);
            this.tbpRule.PerformLayout();
            this.tbpZoom.ResumeLayout(false);
            this.tbpZoom.PerformLayout();
            this.tbpGeral.ResumeLayout(false);
            this.tbpGeral.PerformLayout();
            this.pnlMagGlassShape.ResumeLayout(false);
            this.pnlMagGlassShape.PerformLayout();
            this.pnlMagGlassEffect.ResumeLayout(false);
            this.pnlMagGlassEffect.PerformLayout();
            this.splitImage.Panel1.ResumeLayout(false);
            this.splitImage.Panel2.ResumeLayout(false);
            this.splitImage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip cmnuMagGlassSizeZoom;
        private System.Windows.Forms.ToolStripComboBox mncbMagGlassSize;
        private System.Windows.Forms.ToolStripComboBox mncbMagGlassZoom;
        private System.Windows.Forms.ContextMenuStrip cmnuHistogram;
        private System.Windows.Forms.ToolStripMenuItem tsmnHistComplete;
        private System.Windows.Forms.ToolStripMenuItem tsmnHistRegion;
        private System.Windows.Forms.ContextMenuStrip cmnuColorize;
        private System.Windows.Forms.FlowLayoutPanel flpCommands;
        private System.Windows.Forms.Button btnUndo;
        private System.Windows.Forms.Button btnRedo;
        private System.Windows.Forms.Button btnLoadOriginal;
        private System.Windows.Forms.Button btnShowOriginal;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Panel pnlGallery;
        private System.Windows.Forms.FlowLayoutPanel flpGallery;
        private System.Windows.Forms.Panel pnlControl;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.ComboBox cmbBasic;
        private System.Windows.Forms.CheckBox chkOptionsBasic;
        private System.Windows.Forms.CheckBox chkTitles;
        private System.Windows.Forms.FlowLayoutPanel flwBasic;
        private System.Windows.Forms.CheckBox chkOptionsSpecial;
        private System.Windows.Forms.CheckBox chkTitlesSpecial;
        private System.Windows.Forms.FlowLayoutPanel flwSpecial;
        private System.Windows.Forms.Panel pnlFiltersTabletViewer;
        private System.Windows.Forms.ComboBox cmbBasicTabletViewer;
        private System.Windows.Forms.CheckBox chkOptionsBasicTabletViewer;
        private System.Windows.Forms.CheckBox chkOptionsSpecialTabletViewer;
        private System.Windows.Forms.FlowLayoutPanel flwBasicTabletViewer;
        private System.Windows.Forms.TabControl tbcFiltersTabletViewer;
        private System.Windows.Forms.TabPage tbpBasicTabletViewer;
        private System.Windows.Forms.Panel pnlGeral;
        private System.Windows.Forms.PictureBox pcbContrast;
        private System.Windows.Forms.Label lblBrightness;
        private System.Windows.Forms.HScrollBar hscrBrightness;
        private System.Windows.Forms.NumericUpDown nudBrightness;
        private System.Windows.Forms.Label lblContrast;
        private System.Windows.Forms.HScrollBar hscrContrast;
        private System.Windows.Forms.NumericUpDown nudContrast;
        private System.Windows.Forms.Label lblGamma;
        private System.Windows.Forms.HScrollBar hscrGamma;
        private System.Windows.Forms.NumericUpDown nudGamma;
        private System.Windows.Forms.Label lblFineAdjust;
        private System.Windows.Forms.TabControl tbTools;
        private System.Windows.Forms.TabPage tbpAnnotation;
        private System.Windows.Forms.TabPage tbpRule;
        private System.Windows.Forms.TabPage tbpZoom;
        private System.Windows.Forms.TabPage tbpGeral;
        private System.Windows.Forms.RadioButton rbtAnnNone;
        private System.Windows.Forms.RadioButton rbtAnnLine;
        private System.Windows.Forms.RadioButton rbtAnnRectangle;
        private System.Windows.Forms.RadioButton rbtAnnCircle;
        private System.Windows.Forms.RadioButton rbtAnnPolyline;
        private System.Windows.Forms.RadioButton rbtAnnPolygon;
        private System.Windows.Forms.RadioButton rbtAnnCurve;
        private System.Windows.Forms.RadioButton rbtAnnClosedCurve;
        private System.Windows.Forms.RadioButton rbtAnnFreeHand;
        private System.Windows.Forms.RadioButton rbtAnnArrow;
        private System.Windows.Forms.RadioButton rbtAnnHilite;
        private System.Windows.Forms.RadioButton rbtAnnText;
        private System.Windows.Forms.RadioButton rbtAnnTextPointer;
        private System.Windows.Forms.NumericUpDown nudLargura;
        private System.Windows.Forms.Panel pnlAnnColor;
        private System.Windows.Forms.Button btnAnnColor;
        private System.Windows.Forms.Button btnAnnFont;
        private System.Windows.Forms.Button btnShowHideAnn;
        private System.Windows.Forms.Button btnUndoLastAnn;
        private System.Windows.Forms.Button btnUndoAllAnn;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton rbtAnnRuler;
        private System.Windows.Forms.RadioButton rbtAnnPolyRuler;
        private System.Windows.Forms.RadioButton rbtAnnAngle;
        private System.Windows.Forms.NumericUpDown nudLarguraRuler;
        private System.Windows.Forms.Panel pnlColorRuler;
        private System.Windows.Forms.Button btnColorRuler;
        private System.Windows.Forms.Button btnCalibrateRuler;
        private System.Windows.Forms.Button btnShowHideRuler;
        private System.Windows.Forms.Button btnUndoLastRuler;
        private System.Windows.Forms.Button btnUndoAllRuler;
        private System.Windows.Forms.Panel pnlMagGlassShape;
        private System.Windows.Forms.RadioButton rbtMagGlassCircle;
        private System.Windows.Forms.RadioButton rbtMagGlassRect;
        private System.Windows.Forms.Panel pnlMagGlassEffect;
        private System.Windows.Forms.RadioButton rbtMagGlassNormal;
        private System.Windows.Forms.RadioButton rbtMagGlassInvert;
        private System.Windows.Forms.RadioButton rbtMagGlassHighContrast;
        private System.Windows.Forms.RadioButton rbtMagGlassColorize;
        private System.Windows.Forms.RadioButton rbtMagGlassSpot;
        private System.Windows.Forms.Button btnMagGlassSize;
        private System.Windows.Forms.Button btnMagGlassZoom;
        private System.Windows.Forms.Button btnZoomIn;
        private System.Windows.Forms.Button btnZoomOut;
        private System.Windows.Forms.Button btnZoomReset;
        private System.Windows.Forms.Button btnZoomRect;
        private System.Windows.Forms.Button btnZoomFullScreen;
        private System.Windows.Forms.Button btnHorizFlip;
        private System.Windows.Forms.Button btnVertFlip;
        private System.Windows.Forms.Button btnRotate90acw;
        private System.Windows.Forms.Button btnRotate90cw;
        private System.Windows.Forms.Button btnRotate180acw;
        private System.Windows.Forms.RadioButton rbtCrop;
        private System.Windows.Forms.Button btnHistogram;
        private System.Windows.Forms.SplitContainer splitImage;
    }
}
