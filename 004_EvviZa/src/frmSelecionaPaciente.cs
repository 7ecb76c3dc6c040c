/*
 * Shows a dialog for picking a patient. On load, the grid is bound to the result of
 * SelecionarBusca. The find button then narrows the list by name or by code through the view's
 * RowFilter. Confirming writes the chosen row's id_paciente into clsGeneral.id_paciente. OK, a
 * double click and Enter all go through btnOk_Click, which keeps the form open when the grid is
 * empty; Escape closes with Cancel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using NorbeNex;

namespace EvviZa
{
    public partial class frmSelecionaPaciente : Form
    {
        DataBase.Paciente _paciente = new DataBase.Paciente();

        public frmSelecionaPaciente()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The OK button's DialogResult has already been applied to the form when this runs, so
        /// setting None here cancels the close and an empty grid never returns OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (dgvPaciente.RowCount > 0)
            {
                clsGeneral.id_paciente = (int)dgvPaciente.SelectedRows[0].Cells["id_paciente"].Value;
            }
            else
            {
                DialogResult = DialogResult.None;
            }
        }

        private void frmSelecionaPaciente_Load(object sender, EventArgs e)
        {
            dgvPaciente.DataSource = this._paciente.SelecionarBusca();
            dgvPaciente.Columns[0].Visible = false;
            dgvPaciente.Columns[1].HeaderText = MultiLang.ml.ml_string(121, "Código");
            dgvPaciente.Columns[1].Width = 60;
            // Column 0 is hidden and the name column fills the rest of the form width: a 400-pixel
            // form gives 400 - 60 = 340.
            dgvPaciente.Columns[2].Width = this.Width - dgvPaciente.Columns[1].Width;
            dgvPaciente.Columns[2].HeaderText = MultiLang.ml.ml_string(310, "Nome do Paciente");
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            try
            {
                // Single quotes are doubled for the filter syntax, so it's becomes it''s. Nome
                // matches the text anywhere; with chkCode checked, Handle must start with it. Any
                // exception while filtering is caught and ignored.
                if (chkCode.Checked == false)
                    (dgvPaciente.DataSource as DataView).RowFilter = "Nome LIKE '%" + txtNome.Text.Replace("'", "''") + "%'";
                else
                    (dgvPaciente.DataSource as DataView).RowFilter = "Handle LIKE '" + txtNome.Text.Replace("'", "''") + "%'";
            }
            catch { }
        }

        private void txtNome_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                btnFind_Click(null, null);
        }

        private void dgvPaciente_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // DialogResult is set before calling btnOk_Click so that handler can reset it to None
            // on an empty grid.
            this.DialogResult = DialogResult.OK;
            btnOk_Click(sender, null);
        }

        private void dgvPaciente_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DialogResult = DialogResult.OK;
                btnOk_Click(sender, null);
            }
            else if (e.KeyCode == Keys.Escape)
                this.DialogResult = DialogResult.Cancel;
        }

        private void chkCode_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCode.Checked == true)
                lblNome.Text = MultiLang.ml.ml_string(311, "Código:");
            else lblNome.Text = MultiLang.ml.ml_string(120, "Nome:");
        }
    }
}
