namespace Admin
{
    partial class frmAccessControl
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
            this.pnlAcesso = new System.Windows.Forms.Panel();
            this.rdbSomenteLeitura = new System.Windows.Forms.RadioButton();
            this.rdbAcessoTotal = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlAcesso.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAcesso
            // 
            this.pnlAcesso.BackColor = System.Drawing.Color.Transparent;
            this.pnlAcesso.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAcesso.Controls.Add(this.rdbSomenteLeitura);
            this.pnlAcesso.Controls.Add(this.rdbAcessoTotal);
            this.pnlAcesso.Location = new System.Drawing.Point(12, 12);
            this.pnlAcesso.Name = "pnlAcesso";
            this.pnlAcesso.Size = new System.Drawing.Size(260, 64);
            // 
            // rdbAcessoTotal
            // 
            this.rdbAcessoTotal.AutoSize = true;
            this.rdbAcessoTotal.Checked = true;
            this.rdbAcessoTotal.Location = new System.Drawing.Point(12, 10);
            this.rdbAcessoTotal.Name = "rdbAcessoTotal";
            this.rdbAcessoTotal.Size = new System.Drawing.Size(90, 17);
            this.rdbAcessoTotal.TabStop = true;
            this.rdbAcessoTotal.Text = "Acesso total";
            this.rdbAcessoTotal.UseVisualStyleBackColor = true;
            // 
            // rdbSomenteLeitura
            // 
            this.rdbSomenteLeitura.AutoSize = true;
            this.rdbSomenteLeitura.Location = new System.Drawing.Point(12, 36);
            this.rdbSomenteLeitura.Name = "rdbSomenteLeitura";
            this.rdbSomenteLeitura.Size = new System.Drawing.Size(180, 17);
            this.rdbSomenteLeitura.Text = "Somente consulta (sem edição)";
            this.rdbSomenteLeitura.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(116, 86);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(197, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Text = "Cancelar";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmAccessControl
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Admin.Properties.Resources.fundo_tela;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 122);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pnlAcesso);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAccessControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Controle de acesso";
            this.Load += new System.EventHandler(this.frmAccessControl_Load);
            this.pnlAcesso.ResumeLayout(false);
            this.pnlAcesso.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlAcesso;
        private System.Windows.Forms.RadioButton rdbAcessoTotal;
        private System.Windows.Forms.RadioButton rdbSomenteLeitura;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
