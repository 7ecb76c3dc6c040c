namespace Admin
{
    partial class frmAdmin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdmin));
            this.pnlLocalRemoto = new System.Windows.Forms.Panel();
            this.rdbRemote = new System.Windows.Forms.RadioButton();
            this.rdbLocal = new System.Windows.Forms.RadioButton();
            this.lblServidor = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.txtRootDB = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.lblPorta = new System.Windows.Forms.Label();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblRootDB = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnFindServer = new System.Windows.Forms.Button();
            this.mnuAdmin = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sobreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlLocalRemoto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.panel1.SuspendLayout();
            this.mnuAdmin.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLocalRemoto
            // 
            this.pnlLocalRemoto.BackColor = System.Drawing.Color.Transparent;
            this.pnlLocalRemoto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLocalRemoto.Controls.Add(this.rdbRemote);
            this.pnlLocalRemoto.Controls.Add(this.rdbLocal);
            resources.ApplyResources(this.pnlLocalRemoto, "pnlLocalRemoto");
            this.pnlLocalRemoto.Name = "pnlLocalRemoto";
            // 
            // rdbRemote
            // 
            resources.ApplyResources(this.rdbRemote, "rdbRemote");
            this.rdbRemote.Name = "rdbRemote";
            this.rdbRemote.UseVisualStyleBackColor = true;
            this.rdbRemote.CheckedChanged += new System.EventHandler(this.rdbRemote_CheckedChanged);
            // 
            // rdbLocal
            // 
            resources.ApplyResources(this.rdbLocal, "rdbLocal");
            this.rdbLocal.Checked = true;
            this.rdbLocal.Name = "rdbLocal";
            this.rdbLocal.TabStop = true;
            this.rdbLocal.UseVisualStyleBackColor = true;
            this.rdbLocal.CheckedChanged += new System.EventHandler(this.rdbLocal_CheckedChanged);
            // 
            // lblServidor
            // 
            resources.ApplyResources(this.lblServidor, "lblServidor");
            this.lblServidor.BackColor = System.Drawing.Color.Transparent;
            this.lblServidor.Name = "lblServidor";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            // 
            // txtRootDB
            // 
            resources.ApplyResources(this.txtRootDB, "txtRootDB");
            this.txtRootDB.Name = "txtRootDB";
            // 
            // btnFind
            // 
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // nudPort
            // 
            resources.ApplyResources(this.nudPort, "nudPort");
            this.nudPort.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.nudPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPort.Name = "nudPort";
            this.nudPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblPorta
            // 
            resources.ApplyResources(this.lblPorta, "lblPorta");
            this.lblPorta.BackColor = System.Drawing.Color.Transparent;
            this.lblPorta.Name = "lblPorta";
            // 
            // btnTest
            // 
            this.btnTest.Image = global::Admin.Properties.Resources.Accept_database;
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnOk
            // 
            this.btnOk.Image = global::Admin.Properties.Resources.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.toolTip1.SetToolTip(this.btnOk, resources.GetString("btnOk.ToolTip"));
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::Admin.Properties.Resources.btn_cancelar;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblRootDB
            // 
            resources.ApplyResources(this.lblRootDB, "lblRootDB");
            this.lblRootDB.BackColor = System.Drawing.Color.Transparent;
            this.lblRootDB.Name = "lblRootDB";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnFindServer);
            this.panel1.Controls.Add(this.lblRootDB);
            this.panel1.Controls.Add(this.lblPorta);
            this.panel1.Controls.Add(this.nudPort);
            this.panel1.Controls.Add(this.btnFind);
            this.panel1.Controls.Add(this.txtRootDB);
            this.panel1.Controls.Add(this.txtServer);
            this.panel1.Controls.Add(this.lblServidor);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnFindServer
            // 
            resources.ApplyResources(this.btnFindServer, "btnFindServer");
            this.btnFindServer.Name = "btnFindServer";
            this.btnFindServer.UseVisualStyleBackColor = true;
            this.btnFindServer.Click += new System.EventHandler(this.btnFindServer_Click);
            // 
            // mnuAdmin
            // 
            this.mnuAdmin.BackColor = System.Drawing.Color.Transparent;
            this.mnuAdmin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.mnuAdmin, "mnuAdmin");
            this.mnuAdmin.Name = "mnuAdmin";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sobreToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // sobreToolStripMenuItem
            // 
            this.sobreToolStripMenuItem.Name = "sobreToolStripMenuItem";
            resources.ApplyResources(this.sobreToolStripMenuItem, "sobreToolStripMenuItem");
            this.sobreToolStripMenuItem.Click += new System.EventHandler(this.sobreToolStripMenuItem_Click);
            // 
            // frmAdmin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Admin.Properties.Resources.fundo_tela;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.pnlLocalRemoto);
            this.Controls.Add(this.mnuAdmin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MainMenuStrip = this.mnuAdmin;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdmin";
            this.ShowIcon = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAdmin_KeyDown);
            this.pnlLocalRemoto.ResumeLayout(false);
            this.pnlLocalRemoto.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mnuAdmin.ResumeLayout(false);
            this.mnuAdmin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlLocalRemoto;
        private System.Windows.Forms.RadioButton rdbRemote;
        private System.Windows.Forms.RadioButton rdbLocal;
        private System.Windows.Forms.Label lblServidor;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.TextBox txtRootDB;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.NumericUpDown nudPort;
        private System.Windows.Forms.Label lblPorta;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblRootDB;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip mnuAdmin;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sobreToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnFindServer;
    }
}
