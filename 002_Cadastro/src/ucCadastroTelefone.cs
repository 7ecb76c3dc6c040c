/*
 * Builds the phone form in code, loads the type list and an existing phone through SetLoad, and
 * writes the fields back through a Telefone object on save. The constructor only lays out
 * controls. SetLoad must run before save, because it creates the telefone object that
 * btnSave_Click fills. The two ids fixed at construction decide what SetLoad loads and whether
 * save inserts or updates.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataBase;

namespace Cadastro
{
    /// <summary>
    /// Edits one phone of a patient in the borderless dialog that ucCadastroPaciente opens: id 0
    /// adds a phone, any other id changes that phone. Save and close both close the dialog, whose
    /// closing reloads the patient's phone grid.
    /// </summary>
    [ToolboxItem(false)]
    public class ucCadastroTelefone : UserControl
    {
        private readonly int idTelefone;
        private readonly int idPaciente;
        private Telefone telefone;
        private GroupBox grbTelefone;
        private TextBox txtPessoa, txtDDD, txtNumero, txtRamal, txtObservacao;
        private ComboBox cmbTipo;
        private Button btnSave, btnFechar;

        public ucCadastroTelefone(int idTelefone, int idPaciente)
        {
            this.idTelefone = idTelefone;
            this.idPaciente = idPaciente;

            grbTelefone = new GroupBox { Text = Localizer.ml_string(98, "Cadastro de Telefone"), Location = new Point(6, 4), Size = new Size(328, 196) };
            txtPessoa = NewField("Pessoa:", 0, new TextBox { Width = 200 });
            cmbTipo = NewField("Tipo:", 1, new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList });
            txtDDD = NewField("DDD:", 2, new TextBox { Width = 50 });
            txtNumero = NewField("Número:", 3, new TextBox { Width = 120 });
            txtRamal = NewField("Ramal:", 4, new TextBox { Width = 60 });
            txtObservacao = NewField("Observação:", 5, new TextBox { Width = 200 });

            btnSave = new Button { Image = Properties.Resources.salvar, Text = "OK", Location = new Point(250, 206), Size = new Size(40, 36) };
            btnFechar = new Button { Image = Properties.Resources.fechar1, Text = "X", Location = new Point(294, 206), Size = new Size(40, 36) };
            btnSave.Click += new EventHandler(btnSave_Click);
            btnFechar.Click += new EventHandler(btnFechar_Click);

            BackColor = Color.FromArgb(193, 229, 245);
            Size = new Size(340, 248);
            Controls.Add(grbTelefone);
            Controls.Add(btnSave);
            Controls.Add(btnFechar);
        }

        /// <summary>
        /// Adds a label and its field on one row of the group box, 28 pixels per row, with the
        /// field two pixels above the label's top. Row 5 puts the label at y 164 and the field at y
        /// 162, inside the 196-pixel group.
        /// </summary>
        private T NewField<T>(string label, int row, T field) where T : Control
        {
            grbTelefone.Controls.Add(new Label { Text = label, Location = new Point(10, 24 + 28 * row), Size = new Size(95, 20) });
            field.Location = new Point(110, 22 + 28 * row);
            grbTelefone.Controls.Add(field);
            return field;
        }

        /// <summary>
        /// Fills the phone types and, when a phone id was given, the fields from that phone's row
        /// among the patient's phones.
        /// </summary>
        public void SetLoad()
        {
            telefone = new Telefone();

            // DataSource, DisplayMember and ValueMember are set before any SelectedValue is
            // assigned below, so the stored id_tipo_fone can be matched against the list's
            // id_tipo_fone column.
            cmbTipo.DataSource = new Tipo_Fone().Selecionar();
            cmbTipo.DisplayMember = "nome";
            cmbTipo.ValueMember = "id_tipo_fone";

            if (idTelefone != 0)
            {
                // Reads all of the patient's phones and copies the row whose id matches. If none
                // matches, the fields stay empty and save still runs an update with this id.
                foreach (DataRowView linha in telefone.Selecionar(idPaciente))
                {
                    if ((int)linha["id_telefone"] == idTelefone)
                    {
                        txtPessoa.Text = linha["pessoa"].ToString();
                        cmbTipo.SelectedValue = linha["id_tipo_fone"];
                        txtDDD.Text = linha["ddd"].ToString();
                        txtNumero.Text = linha["numero"].ToString();
                        txtRamal.Text = linha["ramal"].ToString();
                        txtObservacao.Text = linha["observacao"].ToString();
                    }
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            telefone.ID_Telefone = idTelefone;
            telefone.ID_Paciente = idPaciente;
            // No selected type gives 0, which Telefone.PrepareParams sends to the database as
            // null.
            telefone.ID_Tipo_Fone = cmbTipo.SelectedValue == null ? 0 : (int)cmbTipo.SelectedValue;
            telefone.Pessoa = txtPessoa.Text;
            telefone.DDD = txtDDD.Text;
            telefone.Numero = txtNumero.Text;
            telefone.Ramal = txtRamal.Text;
            telefone.Observacao = txtObservacao.Text;

            try
            {
                // A result above 0 closes the dialog through the close handler. A result of 0 or
                // less, such as an update whose phone and patient ids match no row, shows the
                // check-data message instead.
                if ((idTelefone == 0 ? telefone.Inserir() : telefone.Alterar()) > 0)
                    btnFechar_Click(sender, e);
                else
                    MessageBox.Show(Localizer.ml_string(103, "Favor verificar os dados."));
            }
            catch (Exception ex)
            {
                // Errors show the same message with the exception text on a second line, and the
                // dialog stays open.
                MessageBox.Show(Localizer.ml_string(103, "Favor verificar os dados.") + "\r\n" + ex.Message);
            }
        }

        private void btnFechar_Click(object sender, EventArgs e)
        {
            // Closes only when the control sits directly on a Form; hosted anywhere else, the
            // click does nothing.
            if (this.Parent is Form)
                (this.Parent as Form).Close();
        }
    }
}
