using System;
using System.Windows.Forms;
using DataBase;
using MultiLang;


namespace Admin
{
    /// <summary>
    /// Controle de acesso (ctrl + shift + r no frmAdmin): grava CONFIG.access_control, que o EvviZa
    /// lê ao abrir; 0 libera a edição e -1 deixa o EvviZa somente para consulta.
    /// </summary>
    public partial class frmAccessControl : Form
    {
        ConfigImg oConfig = new ConfigImg();

        public frmAccessControl()
        {
            InitializeComponent();
        }

        private void frmAccessControl_Load(object sender, EventArgs e)
        {
            try
            {
                // o mesmo registro que o EvviZa lê (id_config 1)
                oConfig.Selecionar(1);
                rdbSomenteLeitura.Checked = oConfig.Access_Control == -1;
                rdbAcessoTotal.Checked = !rdbSomenteLeitura.Checked;
            }
            catch
            {
                MessageBox.Show(ml.ml_string(5, "Erro ao conectar ao Banco de Dados"));
                Close();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                oConfig.Access_Control = rdbSomenteLeitura.Checked ? -1 : 0;
                oConfig.Alterar();
                Close();
            }
            catch
            {
                MessageBox.Show(ml.ml_string(5, "Erro ao conectar ao Banco de Dados"));
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
