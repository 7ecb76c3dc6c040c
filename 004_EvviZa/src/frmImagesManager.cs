/*
 * Lets the user browse the stored image and video thumbnails of each patient and delete them.
 * initClass fills the patient tree, and picking a patient node reloads the list view:
 * RefreshVideos clears the list and both image lists, then RefreshImages appends the image rows
 * after the videos. lsvImages.Tag holds the id of the patient on show, and each item's Tag holds
 * its description, info and an "id_imagem: N" or "id_video: N" marker. Deletion parses those
 * markers, either in one SQL condition on the UI thread (Ctrl+Shift "direct" mode) or item by item
 * on backgroundWorker1 behind a progress window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using NorbeNex;
using System.Threading;
using System.ComponentModel;

namespace EvviZa
{
    public partial class frmImagesManager : Form
    {
        /// <summary>
        /// Progress window for the current background deletion; a new one is created for each run
        /// and closed by the cancel handler or by RunWorkerCompleted.
        /// </summary>
        private NorbeNex.frmProgress frmProgressTmp;

        /// <summary>
        /// Single worker shared by every background deletion; its ProgressChanged and
        /// RunWorkerCompleted handlers are attached once in initClass, while DoWork is re-attached
        /// before each run.
        /// </summary>
        private BackgroundWorker backgroundWorker1 = new BackgroundWorker();

        /// <summary>
        /// Builds the form for the patient whose id is iID_paciente, which initClass uses to
        /// preselect that patient's node.
        /// </summary>
        public frmImagesManager(int iID_paciente)
        {
            // The designer controls must exist before initClass fills them.
            InitializeComponent();
            // Must be stored before initClass, which compares every patient row against it.
            id_paciente = iID_paciente;
            initClass();
        }

        // <summary>
        // inicia formulario
        // </summary>
        private void initClass()
        {
            // Loads every patient row; each becomes a child of a single root node.
            paciente = new DataBase.Paciente();
            DataView dvPaciente = paciente.Selecionar();

            tvwPacientes.Nodes.Clear();
            tvwPacientes.Nodes.Add(MultiLang.ml.ml_string(77, "Pacientes"));

            // Child nodes are added in the same order as the rows, so child index i matches row i
            // when the node is preselected below.
            for (int i = 0; i < dvPaciente.Count; i++)
            {
                tvwPacientes.Nodes[0].Nodes.Add(dvPaciente[i]["nome"].ToString());
                // The node keeps its DataRowView; column 0 of that row is read later as the
                // patient id.
                tvwPacientes.Nodes[0].Nodes[tvwPacientes.Nodes[0].Nodes.Count - 1].Tag = dvPaciente[i];
                tvwPacientes.Nodes[0].Nodes[tvwPacientes.Nodes[0].Nodes.Count - 1].ToolTipText = "Código: " + dvPaciente[i]["handle"] + "\r\n" +
                                                                                                    "Nome: " + dvPaciente[i]["nome"];
                if ((int)dvPaciente[i]["id_paciente"] == id_paciente)
                {
                    // Remembers the node of the requested patient; if no row matches, the first
                    // child is chosen below.
                    tvwPacientes.SelectedNode = tvwPacientes.Nodes[0].Nodes[i];
                }
            }
            tvwPacientes.ExpandAll();
            if (tvwPacientes.SelectedNode == null)
            {
                tvwPacientes.SelectedNode = tvwPacientes.Nodes[0].FirstNode;
            }
            // Selecting a node in code before the handler runs does not load the list by itself,
            // so the handler is called directly with the tree as sender.
            tvwPacientes_AfterSelect(tvwPacientes, null);

            // Starts in large-icon view to match the "grande" menu item, which the designer leaves
            // checked.
            lsvImages.View = View.LargeIcon;

            // The handler is attached only after this assignment, so this starting index does not
            // change the view chosen above.
            LayoutToolStripComboBox1.SelectedIndex = 1;
            LayoutToolStripComboBox1.SelectedIndexChanged += new EventHandler(LayoutToolStripComboBox1_SelectedIndexChanged);

            // The header label goes before the designer items (View submenu, layout combo, select
            // all, delete), shifting each of them down by one.
            cmnuImagem.Items.Insert(0, new ToolStripLabel(MultiLang.ml.ml_string(90, "Visualização")));
            cmnuImagem.Items[0].Font = new System.Drawing.Font(cmnuImagem.Font.FontFamily, cmnuImagem.Font.Size, FontStyle.Bold);
            cmnuImagem.Items.Insert(1, new ToolStripSeparator());

            // Three empty labels placed after the View submenu (index 2) space it from the
            // "Opções" block; the indexes count the items already inserted, so this order must be
            // kept.
            cmnuImagem.Items.Insert(3, new ToolStripLabel());
            cmnuImagem.Items.Insert(4, new ToolStripLabel());
            cmnuImagem.Items.Insert(5, new ToolStripLabel());

            // After the spacers the layout combo sits at index 6, so this header and the separator
            // below end up above the combo, select all and delete.
            cmnuImagem.Items.Insert(6, new ToolStripLabel(MultiLang.ml.ml_string(45, "Opções")));
            cmnuImagem.Items[6].Font = new System.Drawing.Font(cmnuImagem.Font.FontFamily, cmnuImagem.Font.Size, FontStyle.Bold);
            cmnuImagem.Items.Insert(7, new ToolStripSeparator());

            // Shows the item count for the patient loaded above.
            SetlblStatus();

            //Background worker para excluir imagens em bulk
            backgroundWorker1.WorkerReportsProgress = true;
            // Needed for the cancel button of the progress window to call CancelAsync.
            backgroundWorker1.WorkerSupportsCancellation = true;
            
            // Attached once here; DoWork is attached per run in apagarToolStripMenuItem_Click
            // instead.
            backgroundWorker1.ProgressChanged +=
              new ProgressChangedEventHandler(
                  backgroundWorker1_ProgressChanged);
            backgroundWorker1.RunWorkerCompleted +=
              new RunWorkerCompletedEventHandler(
                  backgroundWorker1_RunWorkerCompleted);

        }

        // <summary>
        // evento de trocar paciente
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void tvwPacientes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignores calls where the sender is not the tree or the selected node has no row, such
            // as the root node.
            if (sender is TreeView && (sender as TreeView).SelectedNode.Tag != null)
            {
                // Reloads only when the chosen patient differs from the one whose id is stored in
                // lsvImages.Tag.
                if (lsvImages.Tag == null || (int)((sender as TreeView).SelectedNode.Tag as DataRowView)[0] !=
                                             (int)lsvImages.Tag)
                {
                    // Videos must load first because RefreshVideos clears the list and both image
                    // lists, and RefreshImages only appends.
                    RefreshVideos(sender);
                    RefreshImages(sender);
                    SetlblStatus();
                }
            }
        }

        // <summary>
        // atualiza as imagens mostradas
        // </summary>
        // <param name="sender"></param>
        private void RefreshImages(object sender)
        {
            // Stores the patient id so the other handlers and the delete SQL know which patient is
            // on show.
            lsvImages.Tag = (int)((sender as TreeView).SelectedNode.Tag as DataRowView)[0];
            imagemBD = new DataBase.ImagemBD();
            DataView dvImageBD = new DataView();
            dvImageBD = imagemBD.SelecionarAmostra((int)lsvImages.Tag);
            ListViewItem itemLsv;
            MemoryStream md = new MemoryStream();
            // Image rows are appended after the video thumbnails, so their image index is offset
            // by the count already loaded; with 3 videos the first image uses index 3.
            int imageIndex = imgListImageLarge.Images.Count;
            // With no rows the list keeps only the videos already loaded.
            if (dvImageBD.Count > 0)
            {
                for (int i = 0; i < dvImageBD.Count; i++)
                {
                    md.Close();
                    // The previous row's stream is closed before a new one is built from the
                    // thumbnail bytes of the current row.
                    md = new MemoryStream((byte[])dvImageBD[i]["amostra"]);
                    // Each thumbnail goes into both image lists at the same index, so ImageIndex
                    // serves the large and small views alike.
                    imgListImageLarge.Images.Add(BitmapStretch(Bitmap.FromStream(md), imgListImageLarge.ImageSize.Width));
                    imgListImageSmall.Images.Add(BitmapStretch(Bitmap.FromStream(md), imgListImageSmall.ImageSize.Width));
                    itemLsv = new ListViewItem();
                    // The caption is "Imagem_" plus the id, then the date in a fixed dd/MM/yyyy
                    // pattern.
                    itemLsv.Text = "Imagem_" + dvImageBD[i]["id_imagem"].ToString() + " - " + ((DateTime)dvImageBD[i]["data"]).ToString("dd/MM/yyyy");
                    itemLsv.ImageIndex = i + imageIndex;
                    itemLsv.SubItems.Add(dvImageBD[i]["Descricao"].ToString());
                    itemLsv.SubItems.Add(dvImageBD[i]["Info"].ToString());
                    // The tag always ends with "id_imagem: " and the id; the selection handler
                    // shows the text before that marker and the delete code parses the number
                    // after it.
                    itemLsv.Tag = dvImageBD[i]["Descricao"] + "\r\n" + dvImageBD[i]["Info"] +
                                    "\r\nid_imagem: " + dvImageBD[i]["id_imagem"];
                    lsvImages.Items.Add(itemLsv);
                }
            }
            md.Close();
            md.Dispose();
            SetlblStatus();
        }

        // <summary>
        // para resize
        // </summary>
        // <param name="img">imagem para Stretch</param>
        // <param name="maxSize">tamanho maximo</param>
        // <returns>retorna imagem em algum formato</returns>
        private Bitmap BitmapStretch(Image img, int maxSize)
        {
            // Scales the longer side to maxSize and keeps the aspect ratio; for 400x200 and
            // maxSize 64 the size is 64x32, and a square image becomes 64x64.
            int newWidth = (img.Width > img.Height) ? maxSize : maxSize * img.Width / img.Height;
            int newHeight = (img.Height > img.Width) ? maxSize : maxSize * img.Height / img.Width;

            // Centers the shorter side in the square; for the 64x32 example left is 0 and top is
            // (64 - 32) / 2 = 16.
            int left = (newWidth > newHeight) ? 0 : (maxSize - newWidth) / 2;
            int top = (newHeight > newWidth) ? 0 : (maxSize - newHeight) / 2;

            // The result is always maxSize by maxSize, so thumbnails of any shape fit the image
            // list's square cells.
            Bitmap bmp = new Bitmap(maxSize, maxSize);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(img, left, top, newWidth, newHeight);
            }

            return bmp;
        }

        // <summary>
        // atualiza os videos mostradas
        // </summary>
        // <param name="sender"></param>
        private void RefreshVideos(object sender)
        {
            lsvImages.Tag = (int)((sender as TreeView).SelectedNode.Tag as DataRowView)[0];
            video = new DataBase.Video();
            DataView dvVideo = new DataView();
            dvVideo = video.SelecionarAmostra((int)lsvImages.Tag);
            // Clearing the list also removes its columns, so the three columns are added again
            // with their localized titles and widths.
            lsvImages.Clear();
            lsvImages.Columns.Add(MultiLang.ml.ml_string(68, "Descrição"), 200);
            lsvImages.Columns.Add(MultiLang.ml.ml_string(277, "Tipo / Data"), 250);
            lsvImages.Columns.Add(MultiLang.ml.ml_string(69, "Informações"), 300);
            ListViewItem itemLsv;
            MemoryStream md = new MemoryStream();
            // Both image lists are emptied here, which is why videos take indexes from 0 and
            // images are loaded after them.
            imgListImageLarge.Images.Clear();
            imgListImageSmall.Images.Clear();
            if (dvVideo.Count > 0)
            {
                for (int i = 0; i < dvVideo.Count; i++)
                {
                    md.Close();
                    md = new MemoryStream((byte[])dvVideo[i]["amostra"]);
                    imgListImageLarge.Images.Add(BitmapStretch(Bitmap.FromStream(md), imgListImageLarge.ImageSize.Width));
                    imgListImageSmall.Images.Add(BitmapStretch(Bitmap.FromStream(md), imgListImageSmall.ImageSize.Width));
                    itemLsv = new ListViewItem();
                    // Unlike the images, the video date pattern comes from the localized string
                    // table.
                    itemLsv.Text = "Video_" + dvVideo[i]["id_video"].ToString() + " - " +
                        ((DateTime)dvVideo[i]["data"]).ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));
                    // Videos are loaded first into empty image lists, so the row index is also the
                    // image index.
                    itemLsv.ImageIndex = i;
                    itemLsv.SubItems.Add(dvVideo[i]["Descricao"].ToString());
                    itemLsv.SubItems.Add(dvVideo[i]["Info"].ToString());
                    // Same layout as the image tags but with an "id_video: " marker, which is how
                    // later code tells videos from images.
                    itemLsv.Tag = dvVideo[i]["Descricao"] + "\r\n" + dvVideo[i]["Info"] +
                                    "\r\nid_video: " + dvVideo[i]["id_video"];
                    lsvImages.Items.Add(itemLsv);
                }
            }
            md.Close();
            md.Dispose();
            SetlblStatus();
        }

        // <summary>
        // evento de troca de imagem ou video selecionado
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void lsvImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Info is shown only when exactly one item is selected; none or many selections clear
            // the box.
            if (lsvImages.SelectedItems.Count == 1 && lsvImages.SelectedItems[0].Tag is string)
            {
                // The tag starts with the description and a line break, so a present marker is
                // found past index 0 and a result above 0 means an image.
                if (lsvImages.SelectedItems[0].Tag.ToString().IndexOf("id_imagem") > 0)
                {
                    // Shows the description and info lines, cutting the tag just before the id
                    // marker.
                    txtImageInfo.Text = MultiLang.ml.ml_string(278, "Informações:") + "\r\n" +
                                lsvImages.SelectedItems[0].Tag.ToString().Substring(0, lsvImages.SelectedItems[0].Tag.ToString().IndexOf("id_imagem"));
                }
                else
                {
                    txtImageInfo.Text = MultiLang.ml.ml_string(278, "Informações:") + "\r\n" +
                                lsvImages.SelectedItems[0].Tag.ToString().Substring(0, lsvImages.SelectedItems[0].Tag.ToString().IndexOf("id_video"));
                }
            }
            else
            {
                txtImageInfo.Text = "";
            }
            SetlblStatus();
        }

        // <summary>
        // seleciona todas as imagens
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void selecionarTodasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Selects every item one by one; with an empty list nothing happens.
            for (int i = 0; i < lsvImages.Items.Count; i++)
            {
                lsvImages.Items[i].Selected = true;
            }
        }

        // <summary>
        // evento de teclas pressionadas
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void lsvImages_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A without Shift turns on multi-select and selects every item.
            if (e.KeyCode == Keys.A && e.Control && !e.Shift)
            {
                lsvImages.MultiSelect = true;
                foreach (ListViewItem item in lsvImages.Items)
                    item.Selected = true;
            }
        }

        // <summary>
        // evento de apagar imagens e videos selecionados
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void apagarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Direct mode is armed only when the Tag is true, which cmnuImagem_PreviewKeyDown sets
            // on Ctrl+Shift.
            if ((sender as ToolStripMenuItem).Tag != null && (sender as ToolStripMenuItem).Tag is bool && (bool)(sender as ToolStripMenuItem).Tag)
            {
                if (MessageBox.Show(MultiLang.ml.ml_string(586, "Deseja apagar diretamente as fotos/videos selecionadas?") + "\r\n" +
                    MultiLang.ml.ml_string(587, "Essa ação é irreversivel e não pode ser cancelada."),
                                                                    MultiLang.ml.ml_string(280, "Apagar fotos / Videos"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        string sqlText="";
                        string sqlVideo="";
                        this.Cursor = Cursors.WaitCursor;
                        int i;
                        // Builds one OR condition per kind from the selected tags; for images 5
                        // and 9 it becomes " (  ID_IMAGEM= 5 or  ID_IMAGEM= 9 ) and ID_Paciente= "
                        // plus the patient id.
                        for (int li = 0; li < lsvImages.SelectedItems.Count; li++)
                        {
                            if (lsvImages.SelectedItems[li].Tag.ToString().IndexOf("id_imagem") > 0)
                            {
                                // The offset of 11 skips "id_imagem: " (the 9-letter marker, a
                                // colon and a space) to reach the number; a tag that does not
                                // parse is left out.
                                if (Int32.TryParse(lsvImages.SelectedItems[li].Tag.ToString().Substring(lsvImages.SelectedItems[li].Tag.ToString().
                                      IndexOf("id_imagem") + 11), out i))
                                {
                                    sqlText = sqlText.Length == 0 ? " ( ": sqlText + " or ";
                                    sqlText = sqlText + " ID_IMAGEM= " + i.ToString();
                                }
                            }
                            else
                            {
                                // The offset of 10 skips "id_video: " in the same way.
                                if (Int32.TryParse(lsvImages.SelectedItems[li].Tag.ToString().
                                   Substring(lsvImages.SelectedItems[li].Tag.ToString().IndexOf("id_video") + 10), out i))
                                {
                                    sqlVideo = sqlVideo.Length == 0 ? " ( " : sqlVideo + " or ";
                                    sqlVideo = sqlVideo + " ID_VIDEO= " + i.ToString();
                                }
                            }
                        }
                        // The closing parenthesis and the patient filter are added only when at
                        // least one id was collected; an empty string means that kind is skipped.
                        sqlText = sqlText.Length > 0 ? sqlText + " ) and ID_Paciente= " + ((int)lsvImages.Tag).ToString() : sqlText;
                        sqlVideo = sqlVideo.Length > 0 ? sqlVideo + " ) and ID_Paciente= " + ((int)lsvImages.Tag).ToString() : sqlVideo;
                        if (sqlText.Length>0)
                        {
                            imagemBD = new DataBase.ImagemBD();
                            imagemBD.ID_Paciente = (int)lsvImages.Tag;
                            imagemBD.Deletar(sqlText);
                        }
                        if (sqlVideo.Length > 0)
                        {
                            video = new DataBase.Video();
                            video.ID_Paciente = (int)lsvImages.Tag;
                            video.Deletar(sqlVideo);
                        }
                    }
                    catch
                    {
                        // On any failure the message is shown and the method returns before the
                        // list is refreshed; the cursor is still restored by finally.
                        MessageBox.Show(MultiLang.ml.ml_string(282, "Erro ao apagar imagem/video"));
                        return;
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }                    
                    // Videos first, since RefreshVideos clears the list that RefreshImages appends
                    // to.
                    RefreshVideos(tvwPacientes);
                    RefreshImages(tvwPacientes);
                    MessageBox.Show(MultiLang.ml.ml_string(283, "Imagens/Videos apagadas com sucesso"));
                }
            }
            else
            {
                if (MessageBox.Show(MultiLang.ml.ml_string(279, "Deseja apagar as fotos/videos selecionadas?"),
                                MultiLang.ml.ml_string(280, "Apagar fotos / Videos"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // A second request while the worker is running does nothing.
                    if (backgroundWorker1.IsBusy != true)
                    {
                        frmProgressTmp = new NorbeNex.frmProgress();
                        // Keeps the user from closing the progress window except through its
                        // cancel button.
                        frmProgressTmp.allowClose = false;
                        // Removes the DoWork handler before adding it, so repeated deletions keep
                        // exactly one subscription and each item is not deleted twice.
                        this.ClearBackgroundWorker1_DoWork();
                        backgroundWorker1.DoWork +=
                          new DoWorkEventHandler(bgWorker1_DoWork_DeleteImages);
                        frmProgressTmp.Canceled += new EventHandler<System.EventArgs>(buttonCancel_Click);
                        frmProgressTmp.buttonCancel.UseWaitCursor = false;
                        frmProgressTmp.buttonCancel.Cursor = Cursors.Default;
                        frmProgressTmp.Show(this);
                        // Brings focus back to this form after showing the progress window, then
                        // disables it so the selection stays fixed while the worker reads it.
                        Activate();
                        this.Cursor = Cursors.WaitCursor;
                        this.Enabled = false;
                        frmProgressTmp.strHeader = MultiLang.ml.ml_string(281, "Deletando imagens...");
                        // Start the asynchronous operation.
                        backgroundWorker1.RunWorkerAsync();

                    }
                    // Returns before the Tag reset below; the reset only runs for the direct path
                    // or when the user answers No.
                    return;
                }
            }
            (sender as ToolStripMenuItem).Tag = null;
        }

        // <summary>
        // ordena pelas colunas
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void lsvImages_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the same column flips the order, any other column starts ascending, and the
            // header text carries the "> " or "< " marker.
            ColumnHeader new_sorting_column = lsvImages.Columns[e.Column];
            
            // Figure out the new sorting order.
            System.Windows.Forms.SortOrder sort_order;
            // On the first click there is no previous marker to strip.
            if (SortingColumn == null)
            {
                // New column. Sort ascending.
                sort_order = SortOrder.Ascending;
            }
            else
            {
                // See if this is the same column.
                if (new_sorting_column == SortingColumn)
                {
                    // Same column. Switch the sort order.
                    if (SortingColumn.Text.StartsWith("> "))
                        sort_order = SortOrder.Descending;
                    else
                        sort_order = SortOrder.Ascending;
                }
                else
                {
                    // New column. Sort ascending.
                    sort_order = SortOrder.Ascending;
                }

                // Remove the old sort indicator.
                SortingColumn.Text = SortingColumn.Text.Substring(2);
            }

            // Display the new sort order.
            SortingColumn = new_sorting_column;
            // "> " marks ascending and "< " descending; a later click on the same column reads
            // this prefix to choose the opposite order.
            if (sort_order == SortOrder.Ascending)
                SortingColumn.Text = "> " + SortingColumn.Text;
            else
                SortingColumn.Text = "< " + SortingColumn.Text;

            // Create a comparer.
            lsvImages.ListViewItemSorter =
                new ListViewComparer(e.Column, sort_order);

            // Sort.
            lsvImages.Sort();
        }

        // <summary>
        // seleciona forma de exibição das imagens
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void LayoutToolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indexes follow the combo items in order: large icons, details, small icons, list,
            // tile; any other index falls back to large icons.
            switch (LayoutToolStripComboBox1.SelectedIndex)
            {
                case 0:
                    lsvImages.View = View.LargeIcon;
                    break;
                case 1:
                    lsvImages.View = View.Details;
                    break;
                case 2:
                    lsvImages.View = View.SmallIcon;
                    break;
                case 3:
                    lsvImages.View = View.List;
                    break;
                case 4:
                    lsvImages.View = View.Tile;
                    break;
                default:
                    lsvImages.View = View.LargeIcon;
                    break;
            }
        }

        /// <summary>
        /// Each view handler unchecks the other four items, since CheckOnClick alone would let
        /// several stay checked.
        /// </summary>
        private void grandeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lsvImages.View = View.LargeIcon;
            detalhesToolStripMenuItem.Checked = false;
            pequenoToolStripMenuItem.Checked = false;
            listaToolStripMenuItem.Checked = false;
            ladoaLadoToolStripMenuItem.Checked = false;
        }

        private void detalhesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lsvImages.View = View.Details;
            grandeToolStripMenuItem.Checked = false;
            pequenoToolStripMenuItem.Checked = false;
            listaToolStripMenuItem.Checked = false;
            ladoaLadoToolStripMenuItem.Checked = false;
        }

        private void pequenoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lsvImages.View = View.SmallIcon;
            detalhesToolStripMenuItem.Checked = false;
            grandeToolStripMenuItem.Checked = false;
            listaToolStripMenuItem.Checked = false;
            ladoaLadoToolStripMenuItem.Checked = false;
        }

        private void listaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lsvImages.Columns[0].Width = lsvImages.Columns[0].Width;
            lsvImages.View = View.List;
            detalhesToolStripMenuItem.Checked = false;
            pequenoToolStripMenuItem.Checked = false;
            grandeToolStripMenuItem.Checked = false;
            ladoaLadoToolStripMenuItem.Checked = false;
        }

        private void ladoaLadoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lsvImages.View = View.Tile;
            detalhesToolStripMenuItem.Checked = false;
            pequenoToolStripMenuItem.Checked = false;
            listaToolStripMenuItem.Checked = false;
            grandeToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Re-checks which items are enabled at every layout of the menu and resets the delete
        /// caption unless direct mode is armed.
        /// </summary>
        private void cmnuImagem_Layout(object sender, LayoutEventArgs e)
        {
            // Delete needs a selection and an access_control value other than -1.
            apagarToolStripMenuItem.Enabled = lsvImages.SelectedItems.Count > 0 && DataBase.DataBase.access_control != -1;
            // Select all is enabled only while some item is still unselected; an empty list leaves
            // it disabled.
            selecionarTodasToolStripMenuItem.Enabled = (lsvImages.SelectedItems.Count == 0 && lsvImages.Items.Count > 0) ||
                                                       (lsvImages.SelectedItems.Count < lsvImages.Items.Count);
            // When bit 8 of App_NewVersion is set, delete stays disabled whatever the selection.
            if (((int)clsGeneral.App_NewVersion & 8) == 8)
            {
                apagarToolStripMenuItem.Enabled = false;
            }
            if (apagarToolStripMenuItem.Tag == null)
            {
                apagarToolStripMenuItem.Text = MultiLang.ml.ml_string(66, "Apagar");
            }
        }

        /// <summary>
        /// Applies the same enabling rules as cmnuImagem_Layout when the menu opens, without
        /// touching the caption.
        /// </summary>
        private void cmnuImagem_Opening(object sender, CancelEventArgs e)
        {
            apagarToolStripMenuItem.Enabled = lsvImages.SelectedItems.Count > 0 && DataBase.DataBase.access_control != -1;
            selecionarTodasToolStripMenuItem.Enabled = (lsvImages.SelectedItems.Count == 0 && lsvImages.Items.Count > 0) ||
                                                       (lsvImages.SelectedItems.Count < lsvImages.Items.Count);
            if (((int)clsGeneral.App_NewVersion & 8) == 8)
            {
                apagarToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Updates the status picture and count text from the current selection.
        /// </summary>
        private void SetlblStatus()
        {
            if (lsvImages.SelectedItems.Count == 1)
            {
                // A single selection shows its own small thumbnail, found through the shared image
                // index.
                pcbStatus.Image = imgListImageSmall.Images[lsvImages.SelectedItems[0].ImageIndex];
                lblStatus.Text = lsvImages.SelectedItems.Count.ToString() + MultiLang.ml.ml_string(284, " item selecionado");
            }
            else if (lsvImages.SelectedItems.Count > 1)
            {
                // Two to ten selected items show a stacked preview; above ten the previous picture
                // is left in place.
                if (lsvImages.SelectedItems.Count <= 10)
                    pcbStatus.Image = MergeSelect();
                lblStatus.Text = lsvImages.SelectedItems.Count.ToString() + MultiLang.ml.ml_string(285, " 'itens selecionados");
            }
            else
            {
                // With nothing selected the total count is shown, singular for exactly one item.
                if (lsvImages.Items.Count == 1)
                {
                    pcbStatus.Image = Properties.Resources.select_twain_2;
                    lblStatus.Text = lsvImages.Items.Count.ToString() + MultiLang.ml.ml_string(286, " item");
                }
                else
                {
                    pcbStatus.Image = Properties.Resources.select_twain_2;
                    lblStatus.Text = lsvImages.Items.Count.ToString() + MultiLang.ml.ml_string(287, " itens");
                }
            }
        }

        private Bitmap MergeSelect()
        {
            if (lsvImages.SelectedItems.Count > 1)
            {
                // Each thumbnail is shrunk by twice the selection count, capped at 10 pixels; 3
                // items give 6, so each is drawn 6 pixels smaller at offsets 0, 2 and 4, forming a
                // cascade.
                int tamanho = 2 * lsvImages.SelectedItems.Count;

                tamanho = tamanho > 10 ? 10 : tamanho;

                Bitmap bmp = new Bitmap(pcbStatus.Width, pcbStatus.Height);

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    for (int i = 0; i < lsvImages.SelectedItems.Count; i++)
                    {
                        g.DrawImage(imgListImageSmall.Images[lsvImages.SelectedItems[i].ImageIndex], i * 2, i * 2, pcbStatus.Width - tamanho, pcbStatus.Height - tamanho);
                    }
                }

                return bmp;
            }
            else
            {
                // Fewer than two selected items get the same default picture as an empty
                // selection.
                return Properties.Resources.select_twain_2;
            }
        }

        /// <summary>
        /// Limpar o eventhandler do backgroundWorker
        /// </summary>
        private void ClearBackgroundWorker1_DoWork()
        {
            // Removing a delegate that is not attached has no effect, so this is harmless before
            // the first run.
            backgroundWorker1.DoWork -=
            new DoWorkEventHandler(bgWorker1_DoWork_DeleteImages);
            backgroundWorker1.DoWork -=
            new DoWorkEventHandler(bgWorker1_DoWork_DeleteImages);
        }

        // Backgroundworker  deletar imagens
        private void bgWorker1_DoWork_DeleteImages(object sender, DoWorkEventArgs e)
        {
            // The sender is the BackgroundWorker object we need it to
            // report progress and check for cancellation.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Get culture info from DataBase
            Thread.CurrentThread.CurrentCulture = new CultureInfo(DataBase.DataBase.strIdioma);
            // The worker thread takes its culture from DataBase.strIdioma, as the other threads of
            // the program are not shared with it.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(DataBase.DataBase.strIdioma);

            // The count is read once through Invoke, because the list belongs to the UI thread;
            // with zero items the loop is skipped.
            int iTotal = 0;
            // get copy of selected items count
            this.Invoke((System.Action)(() => iTotal = lsvImages.SelectedItems.Count));

            try
            {
                int idx;
                Action action = null; 
                
                // The selection stays fixed during the run because the form is disabled and the
                // list is refreshed only after completion.
                for (int i = 0; i < iTotal; i++)
                {
                    // Check for cancellation
                    if (worker.CancellationPending)
                    {
                        // Cancellation is checked between items, so the item being deleted when
                        // cancel is pressed still finishes.
                        e.Cancel = true;
                        return;
                    }

                    //PROCESS!

                    if (action == null)
                    {
                        // Built once but reads the current i on each call, since a for loop's
                        // variable is a single variable shared by the closure.
                        action = new Action(() =>
                        {
                            // Runs on the UI thread through Invoke, so it may read the list and
                            // its tags; the id markers are parsed as in the direct path.
                            if (lsvImages.SelectedItems[i].Tag.ToString().IndexOf("id_imagem") > 0)
                            {
                                if (Int32.TryParse(lsvImages.SelectedItems[i].Tag.ToString().
                                                  Substring(lsvImages.SelectedItems[i].Tag.ToString().IndexOf("id_imagem") + 11), out idx))
                                {
                                    imagemBD = new DataBase.ImagemBD();
                                    imagemBD.ID_Imagem = idx;
                                    imagemBD.ID_Paciente = (int)lsvImages.Tag;
                                    // Deletes one image of the current patient, identified by
                                    // ID_Imagem and ID_Paciente.
                                    imagemBD.Deletar();
                                }
                            }
                            else
                            {
                                if (Int32.TryParse(lsvImages.SelectedItems[i].Tag.ToString().
                                           Substring(lsvImages.SelectedItems[i].Tag.ToString().IndexOf("id_video") + 10), out idx))
                                {
                                    video = new DataBase.Video();
                                    video.ID_Paciente = (int)lsvImages.Tag;
                                    video.ID_Video = idx;
                                    video.Deletar();
                                }
                            }
                        });
                    }
                    // Invoke blocks until the UI thread has finished the deletion, so deletions
                    // run one at a time and in order.
                    this.Invoke(action);

                    // Report progress as a percentage of the total task.
                    worker.ReportProgress((((i + 1) * 100) / iTotal));

                    // Pauses between items so progress updates and a cancel click can be handled.
                    Thread.Sleep(200);
                }

                // RunWorkerCompleted shows this text when the run ends without error or cancel.
                e.Result = MultiLang.ml.ml_string(283, "Imagens/Videos apagadas com sucesso");
            }
            catch
            {
                // The thrown exception reaches RunWorkerCompleted as e.Error, whose message is
                // shown to the user.
                throw new Exception(MultiLang.ml.ml_string(282, "Erro ao apagar imagem/video"));
            }
        }

        /// <summary>
        /// Requests cancellation and closes the progress window at once; the worker stops at its
        /// next check and RunWorkerCompleted then runs.
        /// </summary>
        void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Always true here, since initClass enables cancellation.
            if (backgroundWorker1.WorkerSupportsCancellation)
            {
                backgroundWorker1.CancelAsync();
                frmProgressTmp.allowClose = true;
                frmProgressTmp.Close();
            }
        }

        // Display the progress
        private void backgroundWorker1_ProgressChanged(
          object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread; with 4 items the steps are 25, 50, 75 and 100 percent.
            frmProgressTmp.strProgressText = MultiLang.ml.ml_string(170, "Em progresso, favor aguardar... ") + e.ProgressPercentage.ToString() + "%";
            frmProgressTmp.ProgressValue = e.ProgressPercentage;
        }

        private void backgroundWorker1_RunWorkerCompleted(
          object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after every outcome; the progress window may already be closed
            // by the cancel handler.
            frmProgressTmp.allowClose = true;
            frmProgressTmp.Close();
            this.Cursor = Cursors.Default;
            // Reloads the patient's list so deleted items disappear before the result is shown.
            RefreshVideos(tvwPacientes);
            RefreshImages(tvwPacientes);

            if (e.Cancelled)
            {
                // Items deleted before the cancel stay deleted, so the message says some were
                // removed.
                MessageBox.Show(MultiLang.ml.ml_string(288, "Processo cancelado pelo usuário, algumas imagens foram apagadas."));
            }
            else if (e.Error != null)
            {
                MessageBox.Show(MultiLang.ml.ml_string(172, "Erro: ") + e.Error.Message);
            }
            else
            {
                MessageBox.Show((string)e.Result);
            }
            
            // Re-enables the form disabled when the run started and brings it back to the front.
            this.Enabled = true;
            Activate();
            
        }

        /// <summary>
        /// Holding Ctrl+Shift while the menu has focus arms direct deletion by setting the delete
        /// item's Tag to true and changing its caption; any other key disarms it.
        /// </summary>
        private void cmnuImagem_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.Shift)
            {
                apagarToolStripMenuItem.Tag = true;
                apagarToolStripMenuItem.Text = MultiLang.ml.ml_string(588, "Apagar Direto");
            }
            else
            {
                apagarToolStripMenuItem.Tag = null;
                apagarToolStripMenuItem.Text = MultiLang.ml.ml_string(66, "Apagar");
            }
        }

        /// <summary>
        /// Any key release on the form disarms direct deletion; KeyPreview lets the form see keys
        /// before its controls.
        /// </summary>
        private void frmImagesManager_KeyUp(object sender, KeyEventArgs e)
        {
            apagarToolStripMenuItem.Tag = null;
            apagarToolStripMenuItem.Text = MultiLang.ml.ml_string(66, "Apagar");
        }

        /// <summary>
        /// Disarms direct deletion on key release in the list as well.
        /// </summary>
        private void lsvImages_KeyUp(object sender, KeyEventArgs e)
        {
            apagarToolStripMenuItem.Tag = null;
            apagarToolStripMenuItem.Text = MultiLang.ml.ml_string(66, "Apagar");
        }
    }

}
