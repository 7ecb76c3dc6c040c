/*
 * Lists license history rows in a read-only grid and, when a row is entered, rebuilds the old and
 * new states stored in that row as objects shown side by side in two property grids. The
 * constructor binds the data and hides the two binary columns. Load then fixes the first two
 * column widths and attaches the RowEnter handler, so that handler is not attached while the
 * constructor binds. Selecting a property in either property grid selects the item with the same
 * label in the other, keeping both views aligned.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MultiLang;

namespace Registro
{
    public partial class frmLicencaHistorico : Form
    {
        #region Attributes

        /// <summary>
        /// Holds the record for the row last entered; initClass and every RowEnter replace it with
        /// a new instance, so nothing carries over between rows.
        /// </summary>
        DataBase.Licenca_Historico lic_Historico = new DataBase.Licenca_Historico();

        #endregion
        #region Constructors        

        public frmLicencaHistorico()
        {
            InitializeComponent();
            initClass();
        }
        #endregion

        #region Methods

        private void initClass()
        {
            lic_Historico = new DataBase.Licenca_Historico();

            //Preenchendo grid
            DataView dv = lic_Historico.Selecionar();
            dgvLicencaHistorico.DataSource = dv;

            //Esconde particularidades da coluna binária
            dgvLicencaHistorico.Columns["new_aux"].Visible = false;
            // Columns are looked up by name, so the view from Selecionar must contain both binary
            // columns; a missing name yields null here and the Visible assignment throws.
            dgvLicencaHistorico.Columns["old_aux"].Visible = false;
        }

        #endregion

        #region Events

        private void dgvLicencaHistorico_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Column names are compared in lower case, and only errors from the two binary columns
            // are marked cancelled; errors from other columns are left as raised.
            if ((sender as DataGridView).Columns[e.ColumnIndex].Name.ToLower() == "new_aux" ||
                (sender as DataGridView).Columns[e.ColumnIndex].Name.ToLower() == "old_aux")
            {
                e.Cancel = true;
            }
        }

        private void dgvLicencaHistorico_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            string operacao = "";
            lic_Historico = new DataBase.Licenca_Historico();
            lic_Historico.Historico = (sender as DataGridView).Rows[e.RowIndex].Cells["historico"].Value.ToString();
            // The ID cell is unboxed straight to int, so the column must hold Int32 values. Each
            // binary side is copied only when it is not DBNull, so a row with a null side leaves
            // the new record's default for that side.
            lic_Historico.ID = (int)(sender as DataGridView).Rows[e.RowIndex].Cells["ID"].Value;
            if ((sender as DataGridView).Rows[e.RowIndex].Cells["old_aux"].Value != DBNull.Value)
            {
                lic_Historico.Old_Aux = (byte[])(sender as DataGridView).Rows[e.RowIndex].Cells["old_aux"].Value;
            }
            if ((sender as DataGridView).Rows[e.RowIndex].Cells["new_aux"].Value != DBNull.Value)
            {
                lic_Historico.New_Aux = (byte[])(sender as DataGridView).Rows[e.RowIndex].Cells["new_aux"].Value;
            }

            //Pegando objetos para pintar nas propertys Grid
            prgOld.SelectedObject = lic_Historico.GetHistorico(false, ref operacao);
            // operacao is passed by ref to both calls, so the label shows whatever the second,
            // new-side call leaves in it.
            prgNew.SelectedObject = lic_Historico.GetHistorico(true, ref operacao);

            //Escrevendo operação
            lblOperacao.Text = LocalizedStrings.ml_string(35,"Operação: ") + operacao;

            // Matching is a case-insensitive substring test. An operation containing "insert"
            // hides the old side and one containing "delete" hides the new side; anything else,
            // such as an update, shows both.
            if (operacao.ToLower().IndexOf("insert") >= 0)
            {
                prgOld.SelectedObject = null;
            }
            else if (operacao.ToLower().IndexOf("delete") >= 0)
            {
                prgNew.SelectedObject = null;
            }

            //Posicionendo no fim e depois no início para a scroolBar ficar no Início
            GridItem gridItem;
            // Selecting the last and then the first item of the current category scrolls the grid
            // back to its top. Each Select raises SelectedGridItemChanged, which also moves the
            // other grid's selection to the same label.
            if (prgNew != null && prgNew.SelectedGridItem != null)
            {
                gridItem = prgNew.SelectedGridItem.Parent;
                gridItem.GridItems[gridItem.GridItems.Count - 1].Select();
                gridItem.GridItems[0].Select();
            }

            if (prgOld != null && prgOld.SelectedGridItem != null)
            {
                gridItem = prgOld.SelectedGridItem.Parent;
                gridItem.GridItems[gridItem.GridItems.Count - 1].Select();
                gridItem.GridItems[0].Select();
            }

            // Must run after both SelectedObject assignments, because visibility is read from
            // them.
            setPnlValues();
        }

        /// <summary>
        /// A lone panel is undocked and centred: form width 800 and panel width 300 give Left 250.
        /// With both panels shown, old docks left and new fills. BringToFront puts new first in
        /// z-order, so it is docked last and takes the remaining space.
        /// </summary>
        private void setPnlValues()
        {
            pnlNew.Visible = (prgNew.SelectedObject != null);
            pnlOld.Visible = (prgOld.SelectedObject != null);

            //ajustando posição do painel
            if (!pnlOld.Visible)
            {
                pnlNew.Dock = DockStyle.None;
                pnlNew.Left = (this.Width - pnlNew.Width) / 2;
                // Mono gives the panel back its own size without laying out its grid again
                pnlNew.PerformLayout();
            }
            if (!pnlNew.Visible)
            {
                pnlOld.Dock = DockStyle.None;
                pnlOld.Left = (this.Width - pnlOld.Width) / 2;
            }
            if (pnlNew.Visible && pnlOld.Visible)
            {
                pnlNew.Dock = DockStyle.Fill;
                pnlOld.Dock = DockStyle.Left;
                pnlNew.BringToFront();
            }
        }

        #endregion

        private void frmLicencaHistorico_Load(object sender, EventArgs e)
        {
            // Columns 0 and 1 get fixed widths of 50 and 100 pixels. Their AutoSizeMode is set to
            // None so the grid-wide Fill mode stops resizing them, and the remaining columns share
            // the rest of the width.
            dgvLicencaHistorico.Columns[0].Width = 50;
            dgvLicencaHistorico.Columns[1].Width = 100;
            dgvLicencaHistorico.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgvLicencaHistorico.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

            dgvLicencaHistorico.RowEnter += new DataGridViewCellEventHandler(dgvLicencaHistorico_RowEnter);

            prgOld.ViewForeColor = Color.FromArgb(1, 0, 0);
            prgNew.ViewForeColor = Color.FromArgb(1, 0, 0);
        }

        private void prgOld_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (prgNew.SelectedGridItem != null && prgOld.SelectedGridItem != null)
            {
                // The string indexer looks up the label in the other grid's current category and
                // returns null when no item has that label. A property found on only one side
                // therefore leaves the other selection unchanged.
                GridItem item = prgNew.SelectedGridItem.Parent.GridItems[prgOld.SelectedGridItem.Label];
                if (item != null)
                    item.Select();
            }
        }

        private void prgNew_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            if (prgNew.SelectedGridItem != null && prgOld.SelectedGridItem != null)
            {
                // Mirror of the old-grid handler, driving the old grid from the new one.
                GridItem item = prgOld.SelectedGridItem.Parent.GridItems[prgNew.SelectedGridItem.Label];
                if (item != null)
                    item.Select();
            }
        }
    }
}
