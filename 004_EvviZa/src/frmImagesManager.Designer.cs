namespace EvviZa
{
    partial class frmImagesManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImagesManager));
            this.cmnuImagem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grandeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detalhesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pequenoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ladoaLadoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LayoutToolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.selecionarTodasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apagarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tvwPacientes = new System.Windows.Forms.TreeView();
            this.lsvImages = new System.Windows.Forms.ListView();
            this.chDescricao = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chData = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chInfo = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imgListImageLarge = new System.Windows.Forms.ImageList(this.components);
            this.imgListImageSmall = new System.Windows.Forms.ImageList(this.components);
            this.txtImageInfo = new System.Windows.Forms.TextBox();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.pcbStatus = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.cmnuImagem.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // cmnuImagem
            // 
            this.cmnuImagem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ViewToolStripMenuItem,
            this.LayoutToolStripComboBox1,
            this.selecionarTodasToolStripMenuItem,
            this.apagarToolStripMenuItem});
            this.cmnuImagem.Name = "cmnuPaciente";
            resources.ApplyResources(this.cmnuImagem, "cmnuImagem");
            this.cmnuImagem.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuImagem_Opening);
            this.cmnuImagem.Layout += new System.Windows.Forms.LayoutEventHandler(this.cmnuImagem_Layout);
            this.cmnuImagem.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.cmnuImagem_PreviewKeyDown);
            // 
            // ViewToolStripMenuItem
            // 
            this.ViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.grandeToolStripMenuItem,
            this.detalhesToolStripMenuItem,
            this.pequenoToolStripMenuItem,
            this.listaToolStripMenuItem,
            this.ladoaLadoToolStripMenuItem});
            this.ViewToolStripMenuItem.Name = "ViewToolStripMenuItem";
            resources.ApplyResources(this.ViewToolStripMenuItem, "ViewToolStripMenuItem");
            // 
            // grandeToolStripMenuItem
            // 
            this.grandeToolStripMenuItem.Checked = true;
            this.grandeToolStripMenuItem.CheckOnClick = true;
            this.grandeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.grandeToolStripMenuItem.Name = "grandeToolStripMenuItem";
            resources.ApplyResources(this.grandeToolStripMenuItem, "grandeToolStripMenuItem");
            this.grandeToolStripMenuItem.Click += new System.EventHandler(this.grandeToolStripMenuItem_Click);
            // 
            // detalhesToolStripMenuItem
            // 
            this.detalhesToolStripMenuItem.CheckOnClick = true;
            this.detalhesToolStripMenuItem.Name = "detalhesToolStripMenuItem";
            resources.ApplyResources(this.detalhesToolStripMenuItem, "detalhesToolStripMenuItem");
            this.detalhesToolStripMenuItem.Click += new System.EventHandler(this.detalhesToolStripMenuItem_Click);
            // 
            // pequenoToolStripMenuItem
            // 
            this.pequenoToolStripMenuItem.CheckOnClick = true;
            this.pequenoToolStripMenuItem.Name = "pequenoToolStripMenuItem";
            resources.ApplyResources(this.pequenoToolStripMenuItem, "pequenoToolStripMenuItem");
            this.pequenoToolStripMenuItem.Click += new System.EventHandler(this.pequenoToolStripMenuItem_Click);
            // 
            // listaToolStripMenuItem
            // 
            this.listaToolStripMenuItem.CheckOnClick = true;
            this.listaToolStripMenuItem.Name = "listaToolStripMenuItem";
            resources.ApplyResources(this.listaToolStripMenuItem, "listaToolStripMenuItem");
            this.listaToolStripMenuItem.Click += new System.EventHandler(this.listaToolStripMenuItem_Click);
            // 
            // ladoaLadoToolStripMenuItem
            // 
            this.ladoaLadoToolStripMenuItem.CheckOnClick = true;
            this.ladoaLadoToolStripMenuItem.Name = "ladoaLadoToolStripMenuItem";
            resources.ApplyResources(this.ladoaLadoToolStripMenuItem, "ladoaLadoToolStripMenuItem");
            this.ladoaLadoToolStripMenuItem.Click += new System.EventHandler(this.ladoaLadoToolStripMenuItem_Click);
            // 
            // LayoutToolStripComboBox1
            // 
            this.LayoutToolStripComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LayoutToolStripComboBox1.Items.AddRange(new object[] {
            resources.GetString("LayoutToolStripComboBox1.Items"),
            resources.GetString("LayoutToolStripComboBox1.Items1"),
            resources.GetString("LayoutToolStripComboBox1.Items2"),
            resources.GetString("LayoutToolStripComboBox1.Items3"),
            resources.GetString("LayoutToolStripComboBox1.Items4")});
            this.LayoutToolStripComboBox1.Name = "LayoutToolStripComboBox1";
            resources.ApplyResources(this.LayoutToolStripComboBox1, "LayoutToolStripComboBox1");
            // 
            // selecionarTodasToolStripMenuItem
            // 
            this.selecionarTodasToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.selecionarTodasToolStripMenuItem.Name = "selecionarTodasToolStripMenuItem";
            resources.ApplyResources(this.selecionarTodasToolStripMenuItem, "selecionarTodasToolStripMenuItem");
            this.selecionarTodasToolStripMenuItem.Click += new System.EventHandler(this.selecionarTodasToolStripMenuItem_Click);
            // 
            // apagarToolStripMenuItem
            // 
            this.apagarToolStripMenuItem.Name = "apagarToolStripMenuItem";
            resources.ApplyResources(this.apagarToolStripMenuItem, "apagarToolStripMenuItem");
            this.apagarToolStripMenuItem.Click += new System.EventHandler(this.apagarToolStripMenuItem_Click);
            // 
            // tvwPacientes
            // 
            this.tvwPacientes.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.tvwPacientes, "tvwPacientes");
            this.tvwPacientes.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tvwPacientes.HideSelection = false;
            this.tvwPacientes.Name = "tvwPacientes";
            this.tvwPacientes.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvwPacientes.Nodes")))});
            this.tvwPacientes.ShowNodeToolTips = true;
            this.tvwPacientes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwPacientes_AfterSelect);
            // 
            // lsvImages
            // 
            this.lsvImages.AllowColumnReorder = true;
            this.lsvImages.BackColor = System.Drawing.Color.LightGray;
            this.lsvImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDescricao,
            this.chData,
            this.chInfo});
            this.lsvImages.ContextMenuStrip = this.cmnuImagem;
            resources.ApplyResources(this.lsvImages, "lsvImages");
            this.lsvImages.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lsvImages.FullRowSelect = true;
            this.lsvImages.HideSelection = false;
            this.lsvImages.LargeImageList = this.imgListImageLarge;
            this.lsvImages.Name = "lsvImages";
            this.lsvImages.SmallImageList = this.imgListImageSmall;
            this.lsvImages.UseCompatibleStateImageBehavior = false;
            this.lsvImages.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lsvImages_ColumnClick);
            this.lsvImages.SelectedIndexChanged += new System.EventHandler(this.lsvImages_SelectedIndexChanged);
            this.lsvImages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lsvImages_KeyDown);
            this.lsvImages.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lsvImages_KeyUp);
            // 
            // chDescricao
            // 
            resources.ApplyResources(this.chDescricao, "chDescricao");
            // 
            // chData
            // 
            resources.ApplyResources(this.chData, "chData");
            // 
            // chInfo
            // 
            resources.ApplyResources(this.chInfo, "chInfo");
            // 
            // imgListImageLarge
            // 
            this.imgListImageLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imgListImageLarge, "imgListImageLarge");
            this.imgListImageLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imgListImageSmall
            // 
            this.imgListImageSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imgListImageSmall, "imgListImageSmall");
            this.imgListImageSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // txtImageInfo
            // 
            this.txtImageInfo.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.txtImageInfo, "txtImageInfo");
            this.txtImageInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtImageInfo.Name = "txtImageInfo";
            this.txtImageInfo.ReadOnly = true;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.tvwPacientes);
            this.pnlLeft.Controls.Add(this.txtImageInfo);
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.Name = "pnlLeft";
            // 
            // pnlStatus
            // 
            this.pnlStatus.BackColor = System.Drawing.Color.LightGray;
            this.pnlStatus.Controls.Add(this.pcbStatus);
            this.pnlStatus.Controls.Add(this.lblStatus);
            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";
            // 
            // pcbStatus
            // 
            resources.ApplyResources(this.pcbStatus, "pcbStatus");
            this.pcbStatus.Name = "pcbStatus";
            this.pcbStatus.TabStop = false;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // frmImagesManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lsvImages);
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.pnlLeft);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmImagesManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmImagesManager_KeyUp);
            this.cmnuImagem.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.pnlStatus.ResumeLayout(false);
            this.pnlStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatus)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmnuImagem;
        private System.Windows.Forms.TreeView tvwPacientes;
        private System.Windows.Forms.ListView lsvImages;
        private System.Windows.Forms.ImageList imgListImageLarge;
        private System.Windows.Forms.ToolStripMenuItem apagarToolStripMenuItem;
        private System.Windows.Forms.TextBox txtImageInfo;
        private System.Windows.Forms.Panel pnlLeft;
        private DataBase.Paciente paciente;
        private DataBase.ImagemBD imagemBD;
        private DataBase.Video video;
        private System.Windows.Forms.ToolStripMenuItem selecionarTodasToolStripMenuItem;
        private System.Windows.Forms.ImageList imgListImageSmall;
        private System.Windows.Forms.ColumnHeader chDescricao;
        private System.Windows.Forms.ColumnHeader chData;
        private System.Windows.Forms.ColumnHeader chInfo;
        private System.Windows.Forms.ToolStripComboBox LayoutToolStripComboBox1;
        private System.Windows.Forms.ToolStripMenuItem ViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem grandeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detalhesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pequenoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ladoaLadoToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader SortingColumn;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox pcbStatus;

        private int id_paciente;
    }
}
