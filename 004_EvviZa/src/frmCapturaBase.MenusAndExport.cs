/*
 * Builds the capture form's data-driven menus and exports the selected images and videos to disk.
 * PrepareDataBase loads six lookup tables into dsDados once, and then DBSetting links them with
 * DataRelations and chains the binding sources and combos master to detail. MontaMenuClassificar
 * and MontaMenuLocalizacao turn those tables into nested menu items whose Tag holds the id that
 * the click handlers write to the image in the current "foto" slot. Export runs on
 * backgroundWorker1, which gathers the selected photos on the UI thread, writes videos directly,
 * renders each image through SaveImage2, and reports progress.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using AForge.Imaging;
using DataBase;
using System.IO;
using System.Collections.Generic;
using NorbeNex;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using ClearCanvas.Dicom;
using HamaComm;


namespace EvviZa


{
    public partial class frmCapturaBase : System.Windows.Forms.Form
    {
        #region [ protected methods ]

        /// <summary>
        /// Needs every table loaded by PrepareDataBase, because each relation looks up its columns
        /// by table name. Each relation is added to dsDados before any binding source names it as a
        /// DataMember, since a DataMember that names a relation must already exist in the DataSet.
        /// </summary>
        private void DBSetting()
        {
            DataRelation dataRelation;
            
            // The last argument, false, creates no constraints, so Seq_Controle.Localizacao_ID
            // does not have to be unique and no foreign-key check runs on Localizacao. In this
            // relation Seq_Controle is the parent: from the current Seq_Controle row it yields the
            // Localizacao rows whose id matches.
            dataRelation = new DataRelation("Localizacao_Seq_Controle", dsDados.Tables["Seq_Controle"].Columns["Localizacao_ID"], dsDados.Tables["Localizacao"].Columns["id"], false);
            dsDados.Relations.Add(dataRelation);

            dataRelation = new DataRelation("Area_Sequencia", dsDados.Tables["Area"].Columns["id"], dsDados.Tables["Sequencia"].Columns["Area_ID"]);
            dsDados.Relations.Add(dataRelation);

            dataRelation = new DataRelation("Sequencia_Seq_Controle", dsDados.Tables["Sequencia"].Columns["id"], dsDados.Tables["Seq_Controle"].Columns["Sequencia_ID"]);
            dsDados.Relations.Add(dataRelation);

            // Here too the constraints are off, and the parent is Localizacao.Imagem_Seq_ID. From
            // a location row the relation finds its Imagem_Seq row by id.
            dataRelation = new DataRelation("Imagem_Localizacao", dsDados.Tables["Localizacao"].Columns["Imagem_Seq_ID"], dsDados.Tables["Imagem_Seq"].Columns["id"], false);
            dsDados.Relations.Add(dataRelation);

            dataRelation = new DataRelation("Imagem_Teeth_Position", dsDados.Tables["Imagem_Seq"].Columns["id"], dsDados.Tables["Teeth_Position"].Columns["Imagem_Seq_ID"]);
            dsDados.Relations.Add(dataRelation);

            // Chains the binding sources Area → Sequencia → Seq_Controle → Localizacao → Imagem →
            // Teeth_Position. Moving Current on one source refilters every source below it to the
            // child rows of the new current row, and MontaMenuLocalizacao walks the menus through
            // this.
            bsMasterArea.DataSource = dsDados;
            bsMasterArea.DataMember = "Area";

            bsSequencia.DataSource = bsMasterArea;
            bsSequencia.DataMember = "Area_Sequencia";

            bsSeq_Controle.DataSource = bsSequencia;
            bsSeq_Controle.DataMember = "Sequencia_Seq_Controle";

            bsLocalizacao.DataSource = bsSeq_Controle;
            bsLocalizacao.DataMember = "Localizacao_Seq_Controle";

            bsImagem.DataSource = bsLocalizacao;
            bsImagem.DataMember = "Imagem_Localizacao";

            bsTeethPosition.DataSource = bsImagem;
            bsTeethPosition.DataMember = "Imagem_Teeth_Position";                       

            cmbArea.DataSource = bsMasterArea;
            cmbArea.DisplayMember = "descricao";
            cmbArea.ValueMember = "id";

            cmbSequencia.DataSource = bsSequencia;
            cmbSequencia.DisplayMember = "descricao";
            cmbSequencia.ValueMember = "id";            
        }

        /// <summary>
        /// The _area null check makes the load happen once, because adding a table with the same
        /// name to dsDados a second time throws.
        /// </summary>
        private void PrepareDataBase()
        {
            if (_area == null)
            {                
                DataView dataView;         
				
                _area = new DataBase.Area();
                dataView = _area.Selecionar();
                // The table is renamed before Copy(), so the copy added to dsDados carries the
                // name that DBSetting and the binding sources use. Copy gives dsDados a table of
                // its own, separate from the one the view came from.
                dataView.Table.TableName = "Area";
                dsDados.Tables.Add(dataView.Table.Copy());

                DataBase.Sequencia _sequencia = new DataBase.Sequencia();
                // Empties the previous source table, whose copy is already in dsDados, before the
                // view is replaced by the next query.
                dataView.Table.Clear();
                dataView = _sequencia.Selecionar();
                dataView.Table.TableName = "Sequencia";
                dsDados.Tables.Add(dataView.Table.Copy());

                DataBase.Imagem_Seq _imagem_seq = new DataBase.Imagem_Seq();
                dataView.Table.Clear();
                dataView = _imagem_seq.Selecionar();
                dataView.Table.TableName = "Imagem_Seq";
                dsDados.Tables.Add(dataView.Table.Copy());

                DataBase.Localizacao _localizacao = new DataBase.Localizacao();
                dataView.Table.Clear();
                dataView = _localizacao.Selecionar();
                dataView.Table.TableName = "Localizacao";
                dsDados.Tables.Add(dataView.Table.Copy());

                DataBase.Teeth_Position _teeth_position = new DataBase.Teeth_Position();
                dataView.Table.Clear();
                dataView = _teeth_position.Selecionar();
                dataView.Table.TableName = "Teeth_Position";
                dsDados.Tables.Add(dataView.Table.Copy());

                DataBase.Seq_Controle _seq_controle = new DataBase.Seq_Controle();
                dataView.Table.Clear();
                dataView = _seq_controle.Selecionar();
                dataView.Table.TableName = "Seq_Controle";
                dsDados.Tables.Add(dataView.Table.Copy());

                // Runs only after all six tables exist, since the relations refer to columns in
                // every one of them.
                DBSetting();
            }
        }

        /// <summary>
        /// Builds a two-level menu of services grouped by specialty, read fresh from the DM
        /// database on every call. A service item's Tag holds its id_servico, which
        /// frmCaptura_DropDownItemClicked hands to AtualizarServico.
        /// </summary>
        protected virtual void MontaMenuClassificar()
        {
            DataBase.DataBase _dataBase;
            DataView _especialidade;
            DataView _servico;

            _dataBase = new DataBase.DataBase();

            // When RootDBisAlias() is true, the connection string uses the dbImagedDM alias.
            // Otherwise it builds a path to DM.fdb under strConnection[0]; strConnection[2] is
            // added in both cases.
            if (clsGeneral.dmConfig.dmDataBase.RootDBisAlias())
                _dataBase.conecta("DataBase = dbImagedDM; " + clsGeneral.strConnection[2]);
            else
                _dataBase.conecta(clsGeneral.strConnection[0] + "\\DM.fdb; " + clsGeneral.strConnection[2]);

            // Specialties are ordered by name, and services by specialty and then by name, so the
            // filtered service view keeps alphabetical order inside each specialty.
            _especialidade = _dataBase.GetDataView("Select * from especialidade order by especialidade", true, null);
            _servico = _dataBase.GetDataView("Select * from servico order by id_especialidade, servico", false, null);            

            //Monta as principais categorias de classificação

            mnuClassificar.DropDownItems.Clear();

            // Adds the specialty item and then reads it back by taking the last index, because
            // Add(string) places the new item at the end.
            foreach (DataRowView row in _especialidade)
            {
                mnuClassificar.DropDownItems.Add(row["Especialidade"].ToString());
                // The RowFilter narrows _servico to this specialty's services. For example,
                // ID_Especialidade 3 gives "id_Especialidade = 3", so the inner loop sees only
                // services that carry that id.
                _servico.RowFilter = "id_Especialidade = " + row["ID_Especialidade"].ToString();

                ToolStripDropDownItem speciality = mnuClassificar.DropDownItems[mnuClassificar.DropDownItems.Count - 1] as ToolStripDropDownItem;

                foreach (DataRowView serv in _servico)
                {
                    speciality.DropDownItems.Add(serv["Servico"].ToString());
                    speciality.DropDownItems[speciality.DropDownItems.Count - 1].Tag = serv["id_servico"];
                    speciality.DropDownItems[speciality.DropDownItems.Count - 1].Click += new EventHandler(frmCaptura_DropDownItemClicked);

                    // When bit 0x8 of App_Version is set, each service item is still added, with
                    // its handler, but disabled.
                    if ((clsGeneral.dmConfig.dmApplication.App_Version & 0x8) == 0x8)
                        speciality.DropDownItems[speciality.DropDownItems.Count - 1].Enabled = false;
                }
            }
            
            
            // The closing "Não Classificada" item starts checked. The click handler recognizes it
            // by its localized text, not by a Tag.
            mnuClassificar.DropDownItems.Add(MultiLang.ml.ml_string(213, "Não Classificada"));
            ((ToolStripMenuItem)mnuClassificar.DropDownItems[mnuClassificar.DropDownItems.Count - 1]).Checked = true;
            mnuClassificar.DropDownItems[mnuClassificar.DropDownItems.Count - 1].Click += new EventHandler(frmCaptura_DropDownItemClicked);

            cmbArea.DataSource = bsMasterArea;
            cmbSequencia.DataSource = bsSequencia;
        }

        /// <summary>
        /// Builds an Area → Sequencia → Localizacao menu by moving Current through the chained
        /// binding sources, and then puts the combos back as they were. A leaf shows the
        /// Localizacao description, and its Tag holds the Seq_Controle id that
        /// frmCaptura_mnItemLocalizacaoClicked stores on the image.
        /// </summary>
        protected virtual void MontaMenuLocalizacao()
        {
            // The selected indexes are saved here because the combos are detached from their
            // sources below and re-bound at the end, and the selection is restored by index
            // afterwards.
            int iAreaAnterior = cmbArea.SelectedIndex;
            int iSequenciaAnterior = cmbSequencia.SelectedIndex;

            // Unbinding the combos keeps them from following the Current moves made during the
            // walk.
            cmbArea.DataSource = null;
            cmbSequencia.DataSource = null;

            mnuLocalizacao.DropDownItems.Clear();

            // Resets the area source to its first row before walking it with MoveFirst/MoveNext.
            // Each move on bsMasterArea refilters bsSequencia to that area's sequences.
            bsMasterArea.MoveFirst();

            for (int i = 0; i < bsMasterArea.Count; i++)
            {
                mnuLocalizacao.DropDownItems.Add((bsMasterArea.Current as DataRowView)["Descricao"].ToString());
                ToolStripDropDownItem toolStripAreaItem = mnuLocalizacao.DropDownItems[mnuLocalizacao.DropDownItems.Count - 1] as ToolStripDropDownItem;

                // Rewinds the sequence source for each area, so the inner loop starts at the first
                // child of the current area.
                bsSequencia.MoveFirst();

                for (int j = 0; j < bsSequencia.Count; j++)
                {
                    toolStripAreaItem.DropDownItems.Add((bsSequencia.Current as DataRowView)["Descricao"].ToString());
                    ToolStripDropDownItem toolStripSequenciaItem = toolStripAreaItem.DropDownItems[toolStripAreaItem.DropDownItems.Count - 1] as ToolStripDropDownItem;

                    bsSeq_Controle.MoveFirst();

                    for (int k = 0; k < bsSeq_Controle.Count; k++)
                    {
                        // The text comes from bsLocalizacao.Current, the location row related to
                        // the current Seq_Controle row. If no such row exists, Current is null and
                        // this line throws.
                        toolStripSequenciaItem.DropDownItems.Add((bsLocalizacao.Current as DataRowView)["Descricao"].ToString());

                        // The Tag is the Seq_Controle id, not the Localizacao id, so a click
                        // assigns a specific slot in the sequence.
                        toolStripSequenciaItem.DropDownItems[toolStripSequenciaItem.DropDownItems.Count - 1].Tag = (bsSeq_Controle.Current as DataRowView)["id"];
                        toolStripSequenciaItem.DropDownItems[toolStripSequenciaItem.DropDownItems.Count - 1].Click += new EventHandler(frmCaptura_mnItemLocalizacaoClicked);

                        // The item added above is still the last one after this move, so the
                        // enable check that follows still targets it.
                        bsSeq_Controle.MoveNext();

                        if ((clsGeneral.dmConfig.dmApplication.App_Version & 0x8) == 0x8)
                            toolStripSequenciaItem.DropDownItems[toolStripSequenciaItem.DropDownItems.Count - 1].Enabled = false;
                    }

                    bsSequencia.MoveNext();
                }

                bsMasterArea.MoveNext();
            }
            
            
            mnuLocalizacao.DropDownItems.Add(MultiLang.ml.ml_string(214, "Não Localizada"));
            ((ToolStripMenuItem)mnuLocalizacao.DropDownItems[mnuLocalizacao.DropDownItems.Count - 1]).Checked = true;
            mnuLocalizacao.DropDownItems[mnuLocalizacao.DropDownItems.Count - 1].Click += new EventHandler(frmCaptura_mnItemLocalizacaoClicked);

            // Leaves the area source back on its first row before the combos are re-bound to it.
            bsMasterArea.MoveFirst();

            cmbArea.DataSource = bsMasterArea;
            cmbArea.DisplayMember = "descricao";
            cmbArea.ValueMember = "id";

            cmbSequencia.DataSource = bsSequencia;
            cmbSequencia.DisplayMember = "descricao";
            cmbSequencia.ValueMember = "id";

            // Restores the indexes saved at the start. Because the sources were rebuilt, an index
            // refers to a position, not to a row id.
            cmbArea.SelectedIndex = iAreaAnterior;
            cmbSequencia.SelectedIndex = iSequenciaAnterior;

            // In English, the first area named "whole mouth" and the first sequence named "12 in
            // 2" (compared without case) replace the restored selection when they exist.
            if (DataBase.DataBase.strIdioma.ToLower() == "en")
            {
                for (int i = 0; i < cmbArea.Items.Count; i++)
                    if ((cmbArea.Items[i] as DataRowView)["descricao"].ToString().ToLower() == "whole mouth")
                    {
                        cmbArea.SelectedIndex = i;
                        break;
                    }

                for (int i = 0; i < cmbSequencia.Items.Count; i++)
                    if ((cmbSequencia.Items[i] as DataRowView)["descricao"].ToString().ToLower() == "12 in 2")
                    {
                        cmbSequencia.SelectedIndex = i;
                        break;
                    }
            }
        }

        private void frmCaptura_mnItemLocalizacaoClicked(object sender, EventArgs e)
        {
            try
            {
                // Clears every check first, so only the path of the new choice ends up checked.
                LimpaSelecaoMenuLocalizacao();				

                // The "not located" item is recognized by comparing its text with the same
                // localized string used to create it.
                if ((sender as ToolStripMenuItem).Text.Equals(MultiLang.ml.ml_string(214, "Não Localizada")))
                {
                    // AtualizarLocalizacao(0) clears the location. Only a return of 1 changes the
                    // title, which falls back to "Img_" plus the image id and the formatted date.
                    if ((flwPictures.Controls["foto" + iFoto] is ucPhoto) && ((flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.AtualizarLocalizacao(0) == 1))                    
                        (flwPictures.Controls["foto" + iFoto] as ucPhoto).lblTitle.Text = "Img_" + (flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.ID_Imagem + "\r\n" +
                            (flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.Data.ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));                   

                    (sender as ToolStripMenuItem).Checked = true;
                }
                else
                {                    
                    (sender as ToolStripMenuItem).Checked = true;
                    ((sender as ToolStripDropDownItem).OwnerItem as ToolStripMenuItem).Checked = true;
                    // A leaf sits two levels down, under sequence and then area, so its owner and
                    // its owner's owner are checked to show the full path.
                    var tmp = (sender as ToolStripDropDownItem).OwnerItem as ToolStripMenuItem;
                    (tmp.OwnerItem as ToolStripMenuItem).Checked = true;

                    // The Tag is the boxed Int32 Seq_Controle id set in MontaMenuLocalizacao. When
                    // the update returns 1, the title becomes the text from
                    // SelecionaMenuLocalizacao(id, false) followed by the date.
                    if ((flwPictures.Controls["foto" + iFoto] is ucPhoto) && ((flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.AtualizarLocalizacao((Int32)(sender as ToolStripDropDownItem).Tag) == 1))
                        (flwPictures.Controls["foto" + iFoto] as ucPhoto).lblTitle.Text = SelecionaMenuLocalizacao((Int32)(sender as ToolStripDropDownItem).Tag, false) + "\r\n" +
                            (flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.Data.ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));                    

                    (mnuLocalizacao.DropDownItems[mnuLocalizacao.DropDownItems.Count - 1] as ToolStripMenuItem).Checked = false;
                }

                // Re-selects the menu from the id stored on the image, so the checks follow what
                // the image now holds.
                SelecionaMenuLocalizacao((flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.Seq_Controle_ID, true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles a click in the classification menu in the same way, for services. It has no
        /// try/catch, and each use of the slot is guarded by an is ucPhoto test.
        /// </summary>
        private void frmCaptura_DropDownItemClicked(object sender, EventArgs e)
        {
            // Clears the checks before applying the new one, as the location handler does.
            LimpaSelecaoMenuCategoria();

            // The "Não Classificada" item sets the service to 0. A service item passes the
            // id_servico kept in its Tag.
            if ((sender as ToolStripMenuItem).Text.Equals(MultiLang.ml.ml_string(213, "Não Classificada")))			
            {
                if (flwPictures.Controls["foto" + iFoto] is ucPhoto)
                {
                    (flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.AtualizarServico(0);
                }
                (sender as ToolStripMenuItem).Checked = true;
            }
            else
            {                
                (sender as ToolStripMenuItem).Checked = true;
                ((sender as ToolStripDropDownItem).OwnerItem as ToolStripMenuItem).Checked = true;

                // Service items are only one level deep, so only the specialty owner is checked
                // above, not a grandparent.
                if (flwPictures.Controls["foto" + iFoto] is ucPhoto) 
                {

                    (flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.AtualizarServico((Int32)(sender as ToolStripDropDownItem).Tag);
                }                

                (mnuClassificar.DropDownItems[mnuClassificar.DropDownItems.Count - 1] as ToolStripMenuItem).Checked = false;
            }

            // Re-syncs the checks from the service id now stored on the image.
            if (flwPictures.Controls["foto" + iFoto] is ucPhoto)
                SelecionaMenuCategoria((flwPictures.Controls["foto" + iFoto] as ucPhoto).imagemBD.ID_Servico);
        }

        /// <summary>
        /// Each -= removes just one subscription of that handler, so two removals per handler
        /// detach it even if it was attached twice. This prepares backgroundWorker1 to be given a
        /// single new DoWork handler.
        /// </summary>
        private void ClearBackgroundWorker1_DoWork()
        {
            backgroundWorker1.DoWork -= bgWorker1_DoWork_ExportImage;
            backgroundWorker1.DoWork -= bgWorker1_DoWork_ExportImage;
            backgroundWorker1.DoWork -= bgWorker1_DoWork_ImportImage;
            backgroundWorker1.DoWork -= bgWorker1_DoWork_ImportImage;
            backgroundWorker1.DoWork -= bgWorker1_DoWork_LoadImagesVideos;            
            backgroundWorker1.DoWork -= bgWorker1_DoWork_LoadImagesVideos;
        }

        /// <summary>
        /// Runs on the worker thread with a frmExportImage as its argument. The form's Tag is the
        /// destination folder, and cmbExtension.Tag is a bool mode flag: when it is true, every
        /// image goes out as a numbered JPEG. The result message goes to e.Result, and a failure is
        /// rethrown only when the flag is false.
        /// </summary>
        protected virtual void bgWorker1_DoWork_ExportImage(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Sets both cultures from strIdioma on the worker thread, so formats and localized
            // strings there match the chosen language.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(DataBase.DataBase.strIdioma);

            frmExportImage frmExport = e.Argument as frmExportImage;
            bool _modoExp = (bool)(frmExport.cmbExtension.Tag);
            string _destino = (string)(frmExport.Tag);

            try
            {
                int iCount = 1;
                List<string> lstFileNames = new List<string>();
                List<object> lstSelectedImages = null;

                // The selection is read through Invoke because it comes from WinForms controls,
                // which must be touched on the UI thread.
                Invoke((Action)(() =>
                {
                    lstSelectedImages = SelectedImages();
                }));                
                
                foreach (ucPhoto uPhoto in lstSelectedImages)
                {
                    // Cancellation is checked once per item, so a request takes effect before the
                    // next file, not in the middle of one.
                    if (worker.CancellationPending)
                    {

                        e.Cancel = true;
                        return;
                    }

                    if (uPhoto.isMultiSelected || uPhoto.isSelected)
                    {
                        // A video is written straight from its database blob. The file is named
                        // after the first line of the title, the text before the line break, plus
                        // ".avi", and an existing file of that name is overwritten.
                        if (uPhoto is ucVideo)
                        {
                            using (DataView _video = new DataBase.Video().Selecionar((uPhoto as ucVideo).video.ID_Paciente, (uPhoto as ucVideo).video.ID_Video))
                            {
                                if ((_video.Count > 0) && (_video[0]["filme"] != System.DBNull.Value))
                                {
                                    using (MemoryStream stream = new MemoryStream((Byte[])_video[0]["filme"]))
                                    using (FileStream file = new FileStream(_destino + "\\" + uPhoto.lblTitle.Text.Substring(0, uPhoto.lblTitle.Text.IndexOf("\r\n")) + ".avi", FileMode.Create))
                                    {
                                        stream.CopyTo(file);
                                        lstFileNames.Add(file.Name);
                                    }
                                    try
                                    {
                                        // The creation time is set to the video's date. Any
                                        // failure here is ignored so that it does not stop the
                                        // export.
                                        File.SetCreationTime((_destino + "\\" + uPhoto.lblTitle.Text.Substring(0, uPhoto.lblTitle.Text.IndexOf("\r\n")) + ".avi"), (uPhoto as ucVideo).video.Data);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            // SaveImage2 creates an AnnotationViewer control, so it runs on the UI
                            // thread through Invoke while this thread waits.
                            Invoke((Action)(() =>
                            {
                                SaveImage2(uPhoto.imagemBD, uPhoto.lblTitle.Text, ref lstFileNames, frmExport, ref iCount);
                            }));
                        }
                    }
                    
                    // Progress is files written over items selected, capped at 90 so that email
                    // and completion can use the rest. For example, 3 files out of 4 items gives
                    // 300/4 = 75, and 4 out of 4 gives 100, which is reported as 90.
                    if ((((lstFileNames.Count * 100) / lstSelectedImages.Count) >= 90))
                        worker.ReportProgress(90);
                    else
                        worker.ReportProgress((lstFileNames.Count * 100) / lstSelectedImages.Count);

                    Thread.Sleep(2);
                }
                                
                // When email is chosen, the progress header changes on the UI thread and the
                // written file paths go to SendEmail.
                if (frmExport.chkEmail.Checked)
                {
                    Invoke((Action)(() =>
                    {
                        frmProgressTmp.strHeader = MultiLang.ml.ml_string(215, "Preparando imagens para envio de email");
                    }));
                    
                    worker.ReportProgress(90);
                    SendEmail(lstFileNames);
                }

                worker.ReportProgress(100);
                Thread.Sleep(500);

                e.Result = MultiLang.ml.ml_string(216, "Exportação realizada com sucesso...");
            }
            catch
            {
                // When the mode flag is true, the exception is swallowed and e.Result stays unset.
                if (_modoExp == false)                                
                    throw new Exception(MultiLang.ml.ml_string(217, "Ocorreram problemas na exportação..."));
                                
            }
        }

        /// <summary>
        /// Renders one stored image with its annotations burned in and saves it in the format
        /// chosen in the export form. The full path is appended to lstFileNames, and iCount
        /// advances only in numbered mode.
        /// </summary>
        protected void SaveImage2(ImagemBD imagemBD, string strTitulo, ref List<string> lstFileNames, frmExportImage frmExport, ref int iCount)
        {
            bool _modoExp = (bool)(frmExport.cmbExtension.Tag);
            string _destino = (string)(frmExport.Tag);
            ImagemBD imgBD = new DataBase.ImagemBD();                

            // An offscreen 640×480 viewer set to ActualSize holds the image while
            // GetAnotacoes_Imagem loads its annotations.
            AnnotationViewer viewer = new AnnotationViewer();
            viewer.Size = new Size(640, 480);
            viewer.SizeMode = Vintasoft.Imaging.UI.ImageSizeMode.ActualSize;
            viewer.BorderStyle = BorderStyle.None;
            viewer.AnnotationInteractionMode = AnnotationInteractionMode.Author;
                                    
                   
            foreach (System.Drawing.Image _imagem in imgBD.GetImagemBD(imagemBD.ID_Paciente, new List<int> { imagemBD.ID_Imagem },  ImagemBD.eImage.imgOriginal ))
            {               
                // Each image from GetImagemBD replaces the previous one in the viewer, so only the
                // current image gets annotations and is burned.
                viewer.Images.ClearAndDisposeItems();
                viewer.Images.Add(new Vintasoft.Imaging.VintasoftImage(_imagem, true));

                GetAnotacoes_Imagem(imagemBD.ID_Imagem, imagemBD.ID_Paciente, viewer);

                // Burns the annotations into the last image in the viewer, the one just added, so
                // the saved pixels include them.
                viewer.AnnotationViewController.BurnAnnotationCollectionOnImage(viewer.Images.Count - 1);
                                
                int iFileCount = 0;
                string Destino = "";


                // Finds a free file name. The extension comes from the combo text: for an item
                // "Imagem (*.jpg)", "(*." is at index 7, and 7 + 2 = 9 starts ".jpg", four
                // characters long. The base is the first line of the title, for example "Img_12".
                // If Img_12.jpg exists, the loop tries Img_12_1.jpg, then Img_12_2.jpg, and so on.
                while (File.Exists(_destino + "\\" + strTitulo.Substring(0, strTitulo.IndexOf("\r\n")) + (iFileCount == 0 ? "" : "_" + iFileCount.ToString()) + frmExport.cmbExtension.SelectedItem.ToString().Substring(frmExport.cmbExtension.SelectedItem.ToString().IndexOf("(*.") + 2, 4)))
                    iFileCount++;

                Destino = _destino + "\\" + strTitulo.Substring(0, strTitulo.IndexOf("\r\n")) + (iFileCount == 0 ? "" : "_" + iFileCount.ToString()) + frmExport.cmbExtension.SelectedItem.ToString().Substring(frmExport.cmbExtension.SelectedItem.ToString().IndexOf("(*.") + 2, 4);

                // In normal mode the encoder is chosen by a substring of the selected item's text.
                if (_modoExp == false)
                {
                    if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("jpg") >= 0)
                    {
                        viewer.Image.Save(Destino, new Vintasoft.Imaging.Codecs.Encoders.JpegEncoder());
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("tif") >= 0)
                    {
                        viewer.Image.Save(Destino, new Vintasoft.Imaging.Codecs.Encoders.TiffEncoder());
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("bmp") >= 0)
                    {
                        viewer.Image.Save(Destino, new Vintasoft.Imaging.Codecs.Encoders.BmpEncoder());
                        lstFileNames.Add(Destino);
                    }
                    
                    if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("png") >= 0)
                    {
                        viewer.Image.Save(Destino, new Vintasoft.Imaging.Codecs.Encoders.PngEncoder());
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("gif") >= 0)
                    {
                        viewer.Image.Save(Destino, new Vintasoft.Imaging.Codecs.Encoders.GifEncoder());
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("dcm") >= 0)
                    {
                        // A DICOM file is written by DicomFileSave instead of an encoder.
                        DicomFileSave(viewer.Image, Destino);
                        lstFileNames.Add(Destino);
                    }
                    
                    try
                    {
                        // The creation time is set to the image's date, and a failure is ignored.
                        File.SetCreationTime(Destino, imagemBD.Data);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // In numbered mode the name is the counter padded to four digits. For example,
                    // iCount 7 gives "0007.jpg", and a file of that name is overwritten.
                    viewer.Image.Save(_destino + "\\" + iCount.ToString("0000") + ".jpg", new Vintasoft.Imaging.Codecs.Encoders.JpegEncoder());
                    lstFileNames.Add(_destino + "\\" + iCount.ToString("0000") + ".jpg");
                    try
                    {
                        File.SetCreationTime(_destino + "\\" + iCount.ToString("0000") + ".jpg", imagemBD.Data);
                    }
                    catch
                    {
                    }
                    iCount++;
                }
            }   
        }

        /// <summary>
        /// Saves the first original image from GetImagemBD through System.Drawing, with no
        /// annotation rendering. It uses the same naming, mode and lstFileNames/iCount handling as
        /// SaveImage2. Choosing DCM throws a localized exception.
        /// </summary>
        protected void SaveImage(ImagemBD imagemBD, string strTitulo, ref List<string> lstFileNames, frmExportImage frmExport, ref int iCount)
        {            
            bool _modoExp = (bool)(frmExport.cmbExtension.Tag);
            string _destino = (string)(frmExport.Tag);
            ImagemBD imgBD = new DataBase.ImagemBD();                           
            
            // The Bitmap is copied from the first image in the returned list, so at least one
            // image must come back or the index throws.
            using (Bitmap bBTmp = new Bitmap(new Bitmap(imgBD.GetImagemBD(imagemBD.ID_Paciente, new List<int> { imagemBD.ID_Imagem }, ImagemBD.eImage.imgOriginal)[0])))
            {                                                
                new Anotacao();
                int iFileCount = 0;
                string Destino = "";

                // Uses the same free-name search as SaveImage2: the first line of the title, then
                // "_n" if that name is taken, then four characters of extension taken from the
                // combo text.
                while (File.Exists(_destino + "\\" + strTitulo.Substring(0, strTitulo.IndexOf("\r\n")) + (iFileCount == 0 ? "" : "_" + iFileCount.ToString()) + frmExport.cmbExtension.SelectedItem.ToString().Substring(frmExport.cmbExtension.SelectedItem.ToString().IndexOf("(*.") + 2, 4)))
                    iFileCount++;                

                Destino = _destino + "\\" + strTitulo.Substring(0, strTitulo.IndexOf("\r\n")) + (iFileCount == 0 ? "" : "_" + iFileCount.ToString()) + frmExport.cmbExtension.SelectedItem.ToString().Substring(frmExport.cmbExtension.SelectedItem.ToString().IndexOf("(*.") + 2, 4);

                if (_modoExp == false)
                {
                    if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("jpg") >= 0)
                    {
                        bBTmp.Save(Destino, System.Drawing.Imaging.ImageFormat.Jpeg);
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("tif") >= 0)
                    {
                        bBTmp.Save(Destino, System.Drawing.Imaging.ImageFormat.Tiff);
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("bmp") >= 0)
                    {
                        bBTmp.Save(Destino, System.Drawing.Imaging.ImageFormat.Bmp);
                        lstFileNames.Add(Destino);
                    }

                    if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("png") >= 0)
                    {
                        bBTmp.Save(Destino, System.Drawing.Imaging.ImageFormat.Png);
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("gif") >= 0)
                    {
                        bBTmp.Save(Destino, System.Drawing.Imaging.ImageFormat.Gif);
                        lstFileNames.Add(Destino);
                    }
                    else if (frmExport.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("dcm") >= 0)
                    {
                        // The localized exception is thrown before SetCreationTime is reached.
                        throw new Exception(MultiLang.ml.ml_string(219, "DCM files are not implemented yet"));
                    }                    
                    
                    try
                    {
                        File.SetCreationTime(Destino, imagemBD.Data);
                    }
                    catch
                    {
                    }       
                }
                else
                {
                    // Numbered mode works as in SaveImage2: "0000"-padded names, and the counter
                    // is shared through ref.
                    bBTmp.Save(_destino + "\\" + iCount.ToString("0000") + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                    lstFileNames.Add(_destino + "\\" + iCount.ToString("0000") + ".jpg");
                    try
                    {
                        File.SetCreationTime(_destino + "\\" + iCount.ToString("0000") + ".jpg", imagemBD.Data);
                    }
                    catch
                    {                        
                    }
                    iCount++;
                }
            }
        }

        /// <summary>
        /// Returns the ucPhoto controls that are selected or multi-selected in the first child
        /// control of the active tab. The foreach casts each child to ucPhoto, so any child of
        /// another type throws InvalidCastException.
        /// </summary>
        protected virtual List<object> SelectedImages()
        {
            List<object> lstUCPhoto = new List<object>();
            foreach (ucPhoto uPhoto in tbcImages.SelectedTab.Controls[0].Controls)
            {
                if (uPhoto.isMultiSelected || uPhoto.isSelected)
                    lstUCPhoto.Add(uPhoto);
            }
            return lstUCPhoto;
        }

        #endregion
    }
}
