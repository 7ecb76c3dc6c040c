/*
 * Provides a small SQL console over three Firebird database files chosen in a combo box. Changing
 * the selection lists that database's user tables. The execute button, or F5 from any control,
 * runs the whole text or, with the checkbox set and text selected, only the selection. Text that
 * looks like a modification goes to ExecNonQuery after a Yes/No confirmation, and anything else
 * goes to GetDataView with the result bound to the grid. A new instance of the matching data class
 * is created for every call.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DataBase;
using MultiLang;

namespace Registro
{
    public partial class frmSQL : Form
    {
        #region Atributos

        /// <summary>
        /// Holds the last view loaded, either the table list or a query result. After a run, a
        /// non-null value means the query returned rows to show.
        /// </summary>
        private DataView dvDados = null;

        /// <summary>
        /// Inicializa o formulário e
        /// seleciona o banco de dados padrão
        /// </summary>
        public frmSQL()
        {
            InitializeComponent();
            // Changing the index from its initial -1 raises SelectedIndexChanged, so the table
            // list is filled as the form is built.
            cmbDataBase.SelectedIndex = 1;
        }

        /// <summary>
        /// Preenche lista com todas as tabelas do banco de dados selecionado
        /// </summary>
        private void FillLstTable()
        {
            // Rows that have a view BLR are views, and a system flag other than null or 0 marks
            // system tables, so only user base tables remain. The alias Tabela is the
            // DisplayMember set below.
            string strSQLTable = "select rdb$relation_name Tabela " +
                "from rdb$relations " +
                " where rdb$view_blr is null " +
                 " and (rdb$system_flag is null or rdb$system_flag = 0) " +
                 " order by tabela; ";
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The database is chosen by the displayed text. Text matching none of the three
                // names leaves dvDados as it was, and the list is rebound to whatever it already
                // holds.
                if (cmbDataBase.Text == "DM.fdb")
                {
                    dvDados = (new Paciente()).GetDataView(strSQLTable);
                }
                else if (cmbDataBase.Text == "Imagem.fdb")
                {
                    dvDados = new ImagemBD().GetDataView(strSQLTable);
                }
                else if (cmbDataBase.Text == "Video.fdb")
                {
                    dvDados = new Video().GetDataView(strSQLTable);
                }
                lstTable.DataSource = dvDados;
                lstTable.DisplayMember = "Tabela";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro: " + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the wait cursor never remains.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Executará as instruções SQL informadas na caixa de texto.
        /// </summary>
        private void btnExecSQL_Click(object sender, EventArgs e)
        {
            // Empty text does nothing. The text is not trimmed, so whitespace alone still runs.
            if (txtSQL.Text.Length > 0)
            {
                dvDados = null;
                // The selection is used only when the checkbox is set and the selection is
                // non-empty. HideSelection is false, so the selection stays visible while the
                // button has focus.
                string sql = ((chkSelected.Checked && txtSQL.SelectedText.Length > 0) ? txtSQL.SelectedText : txtSQL.Text);

                // Matching is by substring on the upper-cased text, with line breaks and tabs read
                // as spaces, so any of these words followed by whitespace, even inside a literal or
                // a SELECT, sends the whole text to ExecNonQuery after confirmation.
                string sqlUpper = sql.ToUpper().Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
                // Other statements, such as CREATE, are not in this list and go to GetDataView.
                bool hasModification = sqlUpper.Contains("INSERT ") ||
                     sqlUpper.Contains("DELETE ") ||
                     sqlUpper.Contains("UPDATE ") ||
                     sqlUpper.Contains("ALTER ") ||
                     sqlUpper.Contains("DROP ");

                // Stays 0 on the GetDataView path and when the combo text matches no database.
                int affectedRows = 0;
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (cmbDataBase.Text == "DM.fdb")
                    {
                        if (hasModification)
                        {
                            // Button2 makes No the default, so pressing Enter cancels. Choosing No
                            // returns before the result handling, and finally still restores the
                            // cursor.
                            if (MessageBox.Show(LocalizedStrings.ml_string(99, "Confirmação de execução de SQL"),
                                LocalizedStrings.ml_string(100, "As alterações não poderão ser restauradas, ") + "\r\n" +
                                LocalizedStrings.ml_string(101, "Deseja prosseguir?"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                affectedRows = (new Paciente()).ExecNonQuery(sql);                            
                            }
                            else
                            {
                                MessageBox.Show(LocalizedStrings.ml_string(102, "Operação cancelada"));
                                return;
                            }
                        }
                        else
                        {
                            dvDados = (new Paciente()).GetDataView(sql);                            
                        }
                    }
                    else if (cmbDataBase.Text == "Imagem.fdb")
                    {
                        if (hasModification)
                        {
                            if (MessageBox.Show(LocalizedStrings.ml_string(99, "Confirmação de execução de SQL"),
                                LocalizedStrings.ml_string(100, "As alterações não poderão ser restauradas, ") + "\r\n" +
                                LocalizedStrings.ml_string(101, "Deseja prosseguir?"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                affectedRows = new ImagemBD().ExecNonQuery(sql);
                            }
                            else
                            {
                                MessageBox.Show(LocalizedStrings.ml_string(102, "Operação cancelada"));
                                return;
                            }
                        }
                        else
                        {
                            dvDados = new ImagemBD().GetDataView(sql);
                        }
                    }
                    else if (cmbDataBase.Text == "Video.fdb")
                    {
                        if (hasModification)
                        {
                            if (MessageBox.Show(LocalizedStrings.ml_string(99, "Confirmação de execução de SQL"),
                                LocalizedStrings.ml_string(100, "As alterações não poderão ser restauradas, ") + "\r\n" +
                                LocalizedStrings.ml_string(101, "Deseja prosseguir?"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                affectedRows = new Video().ExecNonQuery(sql);
                            }
                            else
                            {
                                MessageBox.Show(LocalizedStrings.ml_string(102, "Operação cancelada"));
                                return;
                            }
                        }
                        else
                        {
                            dvDados = new Video().GetDataView(sql);
                        }
                    }

                    //A instrução Drop table retorna inteiro e não enviei esse return, fica como modificação
                    if (dvDados != null)
                    {
                        // After a modification, dvDados stays null from its reset above, so the
                        // grid keeps showing the previous results.
                        dgvDados.DataSource = dvDados;                        
                    }
                    else if ((!sql.ToUpper().Contains("ALTER TABLE") && affectedRows < 0) ||
                        (sql.ToUpper().Contains("ALTER TABLE") && affectedRows >= 0))
                    {
                        // For ALTER TABLE the test is inverted: UPDATE returning 3 succeeds and -1
                        // fails, while ALTER TABLE returning 0 is an error and -1 succeeds. Here
                        // the upper-cased text is searched without the whitespace replacement, so
                        // ALTER and TABLE must be separated by one space.
                        MessageBox.Show(LocalizedStrings.ml_string(103, "Erro ao executar SQL."));
                    }
                    else
                    {
                        MessageBox.Show(LocalizedStrings.ml_string(104, "SQL executada com sucesso."));
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the data classes, such as SQL errors, are shown by message
                    // and leave the grid unchanged.
                    MessageBox.Show("Erro: " + ex.Message);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }            
        }

        private void cmbDataBase_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every selection change queries the newly chosen database again.
            FillLstTable();
        }

        private void dgvDados_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Every data error is cancelled, and ShowCellErrors and ShowRowErrors are off, so bad
            // cell values are not flagged.
            e.Cancel = true;
        }

        private void frmSQL_KeyUp(object sender, KeyEventArgs e)
        {
            //Atalho para pressionar o botão Exec
            if (e.KeyCode == Keys.F5)
            {
                // KeyPreview lets the form see F5 before the focused control. The shortcut fires
                // on key release.
                btnExecSQL_Click(btnExecSQL, e);
            }
        }

        #endregion
    }
}
