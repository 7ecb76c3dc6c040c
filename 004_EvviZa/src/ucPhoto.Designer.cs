namespace EvviZa
{
    partial class ucPhoto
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPhoto));
            this.pcbImagem = new System.Windows.Forms.PictureBox();
            this.pnlLabel = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlGeral = new System.Windows.Forms.Panel();
            this.btnPlay = new System.Windows.Forms.Button();
            this.chkMultiSelect = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pcbImagem)).BeginInit();
            this.pnlLabel.SuspendLayout();
            this.pnlGeral.SuspendLayout();
            this.SuspendLayout();
            // 
            // pcbImagem
            // 
            this.pcbImagem.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            resources.ApplyResources(this.pcbImagem, "pcbImagem");
            this.pcbImagem.Name = "pcbImagem";
            this.pcbImagem.TabStop = false;
            this.pcbImagem.Click += new System.EventHandler(this.pcbImagem_Click);
            this.pcbImagem.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pcbImagem_MouseClick);
            this.pcbImagem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ucPhoto_MouseDown);
            this.pcbImagem.MouseEnter += new System.EventHandler(this.pcbImagem_MouseEnter);
            this.pcbImagem.MouseLeave += new System.EventHandler(this.ucPhoto_MouseLeave);
            // 
            // pnlLabel
            // 
            this.pnlLabel.BackColor = System.Drawing.Color.Silver;
            this.pnlLabel.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlLabel, "pnlLabel");
            this.pnlLabel.Name = "pnlLabel";
            this.pnlLabel.Click += new System.EventHandler(this.pcbImagem_Click);
            this.pnlLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pcbImagem_MouseClick);
            this.pnlLabel.MouseEnter += new System.EventHandler(this.pcbImagem_MouseEnter);
            this.pnlLabel.MouseLeave += new System.EventHandler(this.ucPhoto_MouseLeave);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.Color.Black;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TextChanged += new System.EventHandler(this.lblTitle_TextChanged);
            this.lblTitle.Click += new System.EventHandler(this.pcbImagem_Click);
            this.lblTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pcbImagem_MouseClick);
            this.lblTitle.MouseEnter += new System.EventHandler(this.pcbImagem_MouseEnter);
            this.lblTitle.MouseLeave += new System.EventHandler(this.ucPhoto_MouseLeave);
            // 
            // pnlGeral
            // 
            this.pnlGeral.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            resources.ApplyResources(this.pnlGeral, "pnlGeral");
            this.pnlGeral.Controls.Add(this.btnPlay);
            this.pnlGeral.Controls.Add(this.chkMultiSelect);
            this.pnlGeral.Controls.Add(this.pcbImagem);
            this.pnlGeral.Name = "pnlGeral";
            this.pnlGeral.Click += new System.EventHandler(this.pcbImagem_Click);
            this.pnlGeral.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pcbImagem_MouseClick);
            this.pnlGeral.MouseEnter += new System.EventHandler(this.pcbImagem_MouseEnter);
            this.pnlGeral.MouseLeave += new System.EventHandler(this.ucPhoto_MouseLeave);
            // 
            // btnPlay
            // 
            this.btnPlay.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gray;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.UseVisualStyleBackColor = false;
            // 
            // chkMultiSelect
            // 
            this.chkMultiSelect.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            this.chkMultiSelect.ForeColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.chkMultiSelect, "chkMultiSelect");
            this.chkMultiSelect.Name = "chkMultiSelect";
            this.chkMultiSelect.UseVisualStyleBackColor = false;
            this.chkMultiSelect.CheckedChanged += new System.EventHandler(this.chkMultiSelect_CheckedChanged);
            // 
            // ucPhoto
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            this.Controls.Add(this.pnlLabel);
            this.Controls.Add(this.pnlGeral);
            this.Name = "ucPhoto";
            ((System.ComponentModel.ISupportInitialize)(this.pcbImagem)).EndInit();
            this.pnlLabel.ResumeLayout(false);
            this.pnlGeral.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.Panel pnlLabel;
        private System.Windows.Forms.Panel pnlGeral;
        public System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.PictureBox pcbImagem;
        private System.Windows.Forms.CheckBox chkMultiSelect;
        public System.Windows.Forms.Button btnPlay;
    }
}
