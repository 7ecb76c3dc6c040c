using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Cadastro
{
    /// <summary>
    /// Base of a register control over one DataView (ucCadastroDentista): the field group, the
    /// footer with insert, update, delete, save and close/cancel, and the switch of those buttons
    /// between browse and edit mode. The subclass binds its fields to dvDados and handles insert,
    /// save, delete and close/cancel; update only needs the switch made here.
    /// </summary>
    [ToolboxItem(false)]
    public class ucCadastroDefault : UserControl
    {
        protected DataView dvDados = new DataView();
        protected GroupBox grbFields;
        protected Panel pnlFooter;
        protected Button btnInsert;
        protected Button btnUpdate;
        protected Button btnDelete;
        protected Button btnSave;
        protected Button btnFecharCancelar;
        protected ToolTip toolTip1;
        private IContainer components;

        public ucCadastroDefault()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            grbFields = new GroupBox { Dock = DockStyle.Fill };
            pnlFooter = new Panel { Dock = DockStyle.Bottom, Height = 44 };
            btnInsert = NewButton(0, Properties.Resources.incluir);
            btnUpdate = NewButton(1, Properties.Resources.alterar);
            btnDelete = NewButton(2, Properties.Resources.apagar);
            btnSave = NewButton(3, Properties.Resources.salvar);
            btnFecharCancelar = NewButton(4, Properties.Resources.fechar1);
            btnUpdate.Click += new EventHandler(btnUpdate_Click);
            // Docking runs from the last control added, so the footer takes the bottom first.
            Controls.Add(grbFields);
            Controls.Add(pnlFooter);
        }

        private Button NewButton(int index, Image image)
        {
            Button button = new Button { Image = image, Location = new Point(8 + 44 * index, 4), Size = new Size(40, 36) };
            pnlFooter.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// true is browse mode and false is edit mode. The close button turns into cancel while
        /// editing, and the tags that tell save an insert from an update are cleared on return to
        /// browse mode. A single record cannot be deleted.
        /// </summary>
        protected void SetButtons(bool firstStatus)
        {
            btnInsert.Enabled = firstStatus;
            btnUpdate.Enabled = firstStatus;
            btnDelete.Enabled = firstStatus && dvDados.Count != 1;
            btnSave.Enabled = !firstStatus;

            if (firstStatus)
            {
                btnFecharCancelar.Image = Properties.Resources.fechar1;
                toolTip1.SetToolTip(btnFecharCancelar, Localizer.ml_string(21, "Fechar"));
                btnUpdate.Tag = null;
                btnInsert.Tag = null;
            }
            else
            {
                btnFecharCancelar.Image = Properties.Resources.cancelar1;
                toolTip1.SetToolTip(btnFecharCancelar, Localizer.ml_string(62, "Cancelar"));
            }
        }

        /// <summary>
        /// Starts a new record at the end of dvDados. The subclass calls it when its table is
        /// empty; its own insert button handler does the same with its defaults.
        /// </summary>
        protected void btnInsert_Click(object sender, EventArgs e)
        {
            SetButtons(false);
            dvDados.AddNew();
            BindingContext[dvDados].Position = BindingContext[dvDados].Count - 1;
            btnInsert.Tag = true;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            SetButtons(false);
            btnUpdate.Tag = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
