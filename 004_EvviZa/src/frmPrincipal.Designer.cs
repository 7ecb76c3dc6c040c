namespace EvviZa
{
    partial class frmPrincipal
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrincipal));
            this.pnlPaciente = new System.Windows.Forms.Panel();
            this.btnCadastroConvenio = new System.Windows.Forms.Button();
            this.btnCadastroDentista = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.ucCadastroPaciente1 = new Cadastro.ucCadastroPaciente();
            this.btnImages = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.pnlHelp = new System.Windows.Forms.Panel();
            this.cmnuHelp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.vizualicaoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabletToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tmnuManual = new System.Windows.Forms.ToolStripMenuItem();
            this.tmnuRemoteAccess = new System.Windows.Forms.ToolStripMenuItem();
            this.tmnuSuporte = new System.Windows.Forms.ToolStripMenuItem();
            this.tmnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlPaciente.SuspendLayout();
            this.cmnuHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPaciente
            // 
            this.pnlPaciente.BackColor = System.Drawing.Color.Transparent;
            this.pnlPaciente.Controls.Add(this.btnCadastroConvenio);
            this.pnlPaciente.Controls.Add(this.btnCadastroDentista);
            this.pnlPaciente.Controls.Add(this.btnFind);
            this.pnlPaciente.Controls.Add(this.ucCadastroPaciente1);
            resources.ApplyResources(this.pnlPaciente, "pnlPaciente");
            this.pnlPaciente.Name = "pnlPaciente";
            // 
            // btnCadastroConvenio
            // 
            this.btnCadastroConvenio.Image = global::EvviZa.Properties.Resources.money;
            resources.ApplyResources(this.btnCadastroConvenio, "btnCadastroConvenio");
            this.btnCadastroConvenio.Name = "btnCadastroConvenio";
            this.toolTip1.SetToolTip(this.btnCadastroConvenio, resources.GetString("btnCadastroConvenio.ToolTip"));
            this.btnCadastroConvenio.UseVisualStyleBackColor = true;
            this.btnCadastroConvenio.Click += new System.EventHandler(this.btnCadastroConvenio_Click);
            // 
            // btnCadastroDentista
            // 
            this.btnCadastroDentista.Image = global::EvviZa.Properties.Resources.Dentista;
            resources.ApplyResources(this.btnCadastroDentista, "btnCadastroDentista");
            this.btnCadastroDentista.Name = "btnCadastroDentista";
            this.toolTip1.SetToolTip(this.btnCadastroDentista, resources.GetString("btnCadastroDentista.ToolTip"));
            this.btnCadastroDentista.UseVisualStyleBackColor = true;
            this.btnCadastroDentista.Click += new System.EventHandler(this.btnCadastroDentista_Click);
            // 
            // btnFind
            // 
            this.btnFind.Image = global::EvviZa.Properties.Resources.localizar;
            resources.ApplyResources(this.btnFind, "btnFind");
            this.btnFind.Name = "btnFind";
            this.toolTip1.SetToolTip(this.btnFind, resources.GetString("btnFind.ToolTip"));
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // ucCadastroPaciente1
            // 
            this.ucCadastroPaciente1.BackColor = System.Drawing.Color.LightBlue;
            resources.ApplyResources(this.ucCadastroPaciente1, "ucCadastroPaciente1");
            this.ucCadastroPaciente1.Id_Paciente = 0;
            this.ucCadastroPaciente1.Name = "ucCadastroPaciente1";
            // 
            // btnImages
            // 
            this.btnImages.BackgroundImage = global::EvviZa.Properties.Resources.ir_para_captura;
            resources.ApplyResources(this.btnImages, "btnImages");
            this.btnImages.Name = "btnImages";
            this.toolTip1.SetToolTip(this.btnImages, resources.GetString("btnImages.ToolTip"));
            this.btnImages.UseVisualStyleBackColor = true;
            this.btnImages.Click += new System.EventHandler(this.button1_Click);
            // 
            // button1
            // 
            this.button1.Image = global::EvviZa.Properties.Resources.localizar;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Image = global::EvviZa.Properties.Resources.localizar;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.toolTip1.SetToolTip(this.button2, resources.GetString("button2.ToolTip"));
            this.button2.UseVisualStyleBackColor = true;
            // 
            // pnlHelp
            // 
            this.pnlHelp.BackColor = System.Drawing.Color.Transparent;
            this.pnlHelp.BackgroundImage = global::EvviZa.Properties.Resources.question;
            resources.ApplyResources(this.pnlHelp, "pnlHelp");
            this.pnlHelp.ContextMenuStrip = this.cmnuHelp;
            this.pnlHelp.Name = "pnlHelp";
            this.toolTip1.SetToolTip(this.pnlHelp, resources.GetString("pnlHelp.ToolTip"));
            this.pnlHelp.Click += new System.EventHandler(this.pnlHelp_Click);
            // 
            // cmnuHelp
            // 
            this.cmnuHelp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmnuHelp,
            this.toolStripSeparator1,
            this.vizualicaoToolStripMenuItem,
            this.tmnuManual,
            this.tmnuRemoteAccess,
            this.tmnuSuporte,
            this.tmnuAbout});
            this.cmnuHelp.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cmnuHelp, "cmnuHelp");
            // 
            // tmnuHelp
            // 
            this.tmnuHelp.Name = "tmnuHelp";
            resources.ApplyResources(this.tmnuHelp, "tmnuHelp");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // vizualicaoToolStripMenuItem
            // 
            this.vizualicaoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.normalToolStripMenuItem,
            this.tabletToolStripMenuItem});
            this.vizualicaoToolStripMenuItem.Image = global::EvviZa.Properties.Resources.Viewer;
            this.vizualicaoToolStripMenuItem.Name = "vizualicaoToolStripMenuItem";
            resources.ApplyResources(this.vizualicaoToolStripMenuItem, "vizualicaoToolStripMenuItem");
            // 
            // normalToolStripMenuItem
            // 
            this.normalToolStripMenuItem.Checked = true;
            this.normalToolStripMenuItem.CheckOnClick = true;
            this.normalToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.normalToolStripMenuItem.Image = global::EvviZa.Properties.Resources.monitor;
            this.normalToolStripMenuItem.Name = "normalToolStripMenuItem";
            resources.ApplyResources(this.normalToolStripMenuItem, "normalToolStripMenuItem");
            this.normalToolStripMenuItem.Click += new System.EventHandler(this.NormalTabletToolStripMenuItem_Click);
            // 
            // tabletToolStripMenuItem
            // 
            this.tabletToolStripMenuItem.CheckOnClick = true;
            this.tabletToolStripMenuItem.Image = global::EvviZa.Properties.Resources.Tablet;
            this.tabletToolStripMenuItem.Name = "tabletToolStripMenuItem";
            resources.ApplyResources(this.tabletToolStripMenuItem, "tabletToolStripMenuItem");
            this.tabletToolStripMenuItem.Click += new System.EventHandler(this.NormalTabletToolStripMenuItem_Click);
            // 
            // tmnuManual
            // 
            resources.ApplyResources(this.tmnuManual, "tmnuManual");
            this.tmnuManual.Name = "tmnuManual";
            this.tmnuManual.Click += new System.EventHandler(this.tmnuManual_Click);
            // 
            // tmnuRemoteAccess
            // 
            this.tmnuRemoteAccess.Image = global::EvviZa.Properties.Resources.TeamViewer;
            this.tmnuRemoteAccess.Name = "tmnuRemoteAccess";
            resources.ApplyResources(this.tmnuRemoteAccess, "tmnuRemoteAccess");
            this.tmnuRemoteAccess.Click += new System.EventHandler(this.tmnuRemoteAccess_Click);
            // 
            // tmnuSuporte
            // 
            resources.ApplyResources(this.tmnuSuporte, "tmnuSuporte");
            this.tmnuSuporte.ForeColor = System.Drawing.Color.Blue;
            this.tmnuSuporte.Image = global::EvviZa.Properties.Resources.web;
            this.tmnuSuporte.Name = "tmnuSuporte";
            this.tmnuSuporte.Click += new System.EventHandler(this.tmnuSuporte_Click);
            this.tmnuSuporte.MouseEnter += new System.EventHandler(this.tmnuSuporte_MouseEnter);
            this.tmnuSuporte.MouseLeave += new System.EventHandler(this.tmnuSuporte_MouseLeave);
            // 
            // tmnuAbout
            // 
            this.tmnuAbout.Image = global::EvviZa.Properties.Resources.about;
            this.tmnuAbout.Name = "tmnuAbout";
            resources.ApplyResources(this.tmnuAbout, "tmnuAbout");
            this.tmnuAbout.Click += new System.EventHandler(this.tmnuAbout_Click);
            // 
            // frmPrincipal
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::EvviZa.Properties.Resources.background;
            this.Controls.Add(this.pnlHelp);
            this.Controls.Add(this.btnImages);
            this.Controls.Add(this.pnlPaciente);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "frmPrincipal";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrincipal_FormClosing);
            this.Load += new System.EventHandler(this.frmPrincipal_Load);
            this.pnlPaciente.ResumeLayout(false);
            this.cmnuHelp.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlPaciente;
        private System.Windows.Forms.Button btnImages;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnCadastroConvenio;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnCadastroDentista;
        private System.Windows.Forms.Panel pnlHelp;
        private System.Windows.Forms.ContextMenuStrip cmnuHelp;
        private System.Windows.Forms.ToolStripMenuItem tmnuRemoteAccess;
        private System.Windows.Forms.ToolStripMenuItem tmnuHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tmnuAbout;
        private System.Windows.Forms.ToolStripMenuItem tmnuSuporte;
        private System.Windows.Forms.ToolStripMenuItem tmnuManual;
        private Cadastro.ucCadastroPaciente ucCadastroPaciente1;
        private System.Windows.Forms.ToolStripMenuItem vizualicaoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem normalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tabletToolStripMenuItem;

    }
}
