/*
 * Holds the capture form's handlers for selecting and printing photos, importing and exporting
 * images, switching to X-ray capture, and building and filling print layouts and templates. Photos
 * come from the ucPhoto controls in flwPictures, or from the WPF list in tablet view, and are
 * matched to layout cells by image ID or by their Seq_Controle row. The layout viewer is created
 * lazily by CreateViewerLayout, shaped by LoadLayout from Layout_Item rows, and then filled
 * through Viewer.SetImage. Import and export share backgroundWorker1 and a progress form, and each
 * attaches its own DoWork handler before the worker starts. Most entry points first check the
 * license and close the form when the machine is not activated.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.IO.Ports;
using System.Xml.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Linq;
using ClearCanvas.Dicom;
using DataBase;
using NorbeNex;
using System.Data;
using Vintasoft.Imaging.Annotation;


namespace EvviZa
{
    #region Base frmCaptura
    public partial class frmCapturaBase : Form
    {

        #region Imprimir Seleção
        /// <summary>
        /// Only sets the multi-selection flag, so the single selected photo's own state is left as
        /// it is.
        /// </summary>
        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            //Selecionar as fotos
            foreach (ucPhoto item in flwPictures.Controls)
                item.isMultiSelected = true;
        }

        /// <summary>
        /// Flips the multi-selection of every photo in the flow panel except the one currently
        /// selected; that one keeps its multi-selected flag.
        /// </summary>
        private void mnuInvertSelect_Click(object sender, EventArgs e)
        {
            foreach (ucPhoto item in flwPictures.Controls)
            {
                // With photos A (selected), B (multi-selected) and C, B becomes unselected and C
                // becomes multi-selected, while A is not touched.
                if (!item.isSelected)
                    item.isMultiSelected = !item.isMultiSelected;
            }
        }

        /// <summary>
        /// The COM class registered under progId. Where the runtime cannot activate COM (Mono), the class of the same
        /// name in the WIA assembly beside the program.
        /// </summary>
        protected static Type ComType(string progId)
        {
            try { return Type.GetTypeFromProgID(progId); }
            catch (NotImplementedException) { return Type.GetType(progId + ", WIA"); }
        }

        /// <summary>
        /// Exports the selection to a folder and hands every JPEG in it to the WIA photo printing
        /// wizard through late binding, so no WIA interop reference is needed.
        /// </summary>
        private void imprimirSeleçãoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int countImage = 0;
            // Any failure in this block, including a declined ProgID or a failed export, is
            // rethrown as a new Exception that carries only the localized message.
            try
            {
                //Pegar os itens selecionados
                countImage = SelectedImages().Count;
                // When the ProgID is not registered, GetTypeFromProgID returns null and
                // Activator.CreateInstance then throws, which ends in the catch below.
                Type t = ComType("WIA.CommonDialog");

                //Atribuo o objeto a uma varieval do tipo object,
                object oWIA = Activator.CreateInstance(t);

                //Outro objeto que guarda os endereços das imagens para imprimir
                object oImagesCollection = Activator.CreateInstance
                                            (ComType("WIA.Vector"));
                //Verifica se tem muita imagem para imprimir
                if (countImage > 10)
                {
                    // The confirmation is asked only above 10 images; with 11 selected, answering
                    // No returns before anything is exported.
                    if (MessageBox.Show(MultiLang.ml.ml_string(254,"Você selecionou ") + countImage + MultiLang.ml.ml_string(255," imagens para imprimir, isso pode demorar alguns minutos.") + "\r\n" +
                        MultiLang.ml.ml_string(256,"Você tem certeza que deseja continuar?"),
                        MultiLang.ml.ml_string(33,"Imprimir Seleção"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                }

                // ExportImage(true) returns the folder the images were written to; printing
                // happens only if that folder exists.
                string dirTmp = ExportImage(true);
                if (Directory.Exists(dirTmp))
                {
                    DirectoryInfo dir = new DirectoryInfo(dirTmp);
                    // Only files with the .jpg extension are added to the WIA vector, so other
                    // formats in the folder are not printed.
                    foreach (FileInfo file in dir.GetFiles("*.jpg"))
                    {
                        oImagesCollection.GetType().InvokeMember("Add",
                                                        BindingFlags.InvokeMethod,
                                                        null,
                                                        oImagesCollection,
                                                        new object[] { file.FullName });

                    }

                    //Invoco o método para apresentar a caixa de dialogo para imprimir a foto.
                    t.InvokeMember("ShowPhotoPrintingWizard",
                                    BindingFlags.InvokeMethod,
                                    null,
                                    oWIA,
                                    new object[] { oImagesCollection });
                }
            }
            catch { throw new Exception(MultiLang.ml.ml_string(257,"Erro ao Imprimir")); }
        }
        #endregion

        /// <summary>
        /// Sets the shared button's text to the import label and then clicks the inner button of
        /// the ucTitleButton the context menu was opened from; btnImportImage_Click chooses import
        /// or export from that text.
        /// </summary>
        private void mncbImport_Click(object sender, EventArgs e)
        {
            btnImportImage.Texto = MultiLang.ml.ml_string(34,"Importar");
            btnImportImage.ToolTip = MultiLang.ml.ml_string(258,"Importar / Exportar");
            (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as NorbeNex.ucTitleButton).btnButton.PerformClick();
        }

        /// <summary>
        /// Same route as mncbImport_Click, but with the export label, so the click handler takes
        /// the export branch.
        /// </summary>
        private void mncbExport_Click(object sender, EventArgs e)
        {
            btnImportImage.Texto = MultiLang.ml.ml_string(35,"Exportar");
            btnImportImage.ToolTip = MultiLang.ml.ml_string(258,"Importar / Exportar");
            (((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as NorbeNex.ucTitleButton).btnButton.PerformClick();
        }
        #region Xray
        /// <summary>
        /// Switches the command panel to X-ray (TWAIN) capture; an unactivated license shows an
        /// error and closes the form before any layout change.
        /// </summary>
        private void btnCapturaRaioX_Click(object sender, EventArgs e)
        {
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.none)
            {

                MessageBox.Show(MultiLang.ml.ml_string(173,"Computador não ativado, Favor verificar."),
                                MultiLang.ml.ml_string(174,"Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close(); return;
            }
            // Moves pnlCaptura into pnlCommand and shows only the TWAIN capture and select
            // buttons, the connection label and the X-ray config button, hiding the camera
            // controls.
            setBtnVisualizacao(false);
            btnLoadMode.Visible = false;
            grbAmbienteGeral.Text = MultiLang.ml.ml_string(259,"Conexão Raio X");
            pnlCaptura.Parent = pnlCommand;
            pnlCaptura.Dock = DockStyle.Top;
            pnlCaptura.Visible = true;
            btnCapture.Visible = false;
            btnCapturaCamera.Visible = false;
            btnCapturaRaioX.Visible = false;
            btnTwainCapture.Visible = true;
            btnTwainSelect.Visible = true;
            btnConnect.Visible = false;
            cmbCamera.Visible = false;
            grbConfig.Visible = false;
            btnSDK.Visible = false;
            lblTipoConexao.Visible = true;
            grbConfig.Visible = true;
            btnConfig.Visible = false;
            btnConfigXRay.Visible = true;
            tbcConfigVideoCaptura.Visible = false;
            rdbDiagnostico.Enabled = false;
            ShowButtonsPrincipal(false);
            grbAmbiente.Enabled = true;
            btnSDK.Enabled = true;
            btnTwainSelect.Enabled = true;
            grbTipoCaptura.Visible = false;
            cmbArea.Visible = true;
            cmbSequencia.Visible = true;
            // Fixed sizes for the X-ray arrangement: TWAIN capture at 40, select at 90 and the
            // environment panel at 130 all fit inside a config group 165 high.
            grbAmbienteGeral.Height = 270;
            grbConfig.Height = 165;
            btnTwainCapture.Top = 40;
            pnlAmbiente.Top = 130;
            // Centers the select button horizontally; a group 200 wide and a button 120 wide give
            // Left = (200 - 120) / 2 = 40.
            btnTwainSelect.Left = (grbConfig.Width - btnTwainSelect.Width) / 2;
            btnTwainSelect.Top = 90;
        }
        #endregion

        #region Menu de Acessorios

        /// <summary>
        /// Opens the multi-image viewer with 0 rows and 0 columns after the license check; an
        /// unactivated license closes the form instead.
        /// </summary>
        private void btnMultiView_Clicked(object sender, EventArgs e)
        {
            //Caso a imagseção de licensa estiver sido comprometida
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.none)
            {

                MessageBox.Show(MultiLang.ml.ml_string(173,"Computador não ativado, Favor verificar."),
                                MultiLang.ml.ml_string(174,"Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close(); return;
            }

            MultiViewer(0, 0);
        }

        /// <summary>
        /// The viewer is built from SelectedImages() and shown modally only when its Tag is the
        /// boolean true after construction; otherwise nothing is shown.
        /// </summary>
        protected virtual void MultiViewer(int numRows, int numColumns)
        {

            frmMultiViewer frmMultiView = new frmMultiViewer(numRows, numColumns,SelectedImages());
            // Se existir alguma imagem selecionada
            if (frmMultiView.Tag != null && frmMultiView.Tag is bool && (bool)frmMultiView.Tag)
            {
                //abre o form
                frmMultiView.ShowDialog();
                //limpa a memoria
                frmMultiView.Dispose();
            }
        }
        
        /// <summary>
        /// One button serves both directions: its Texto decides between import of files and export
        /// of the selected photos.
        /// </summary>
        protected virtual void btnImportImage_Click(object sender, EventArgs e)
        {
            //Caso a imagem de licensa estiver sido comprometida
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.none)
            {

                MessageBox.Show(MultiLang.ml.ml_string(173,"Computador não ativado, Favor verificar."),
                                MultiLang.ml.ml_string(174,"Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close(); return;
            }

            #region Import
            // The lowercased button text is compared with the localized import word, so the label
            // set by mncbImport_Click must match it; any other text falls through to export.
            if (btnImportImage.Texto.ToLower().Equals(MultiLang.ml.ml_string(260,"importar")))
            {
                // An access_control of -1 blocks importing entirely.
                if (DataBase.DataBase.access_control == -1) return;
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = MultiLang.ml.ml_string(261,"Arquivos de Imagem | *.jpg; *.tiff; *.tif; *.bmp; *.cmp; *.png; *.gif;|Arquivos DICOM (*.dcm)| *.dcm; | Todos (*.*)| *.*");
                openFileDialog1.Multiselect = true;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Date mode passed to the worker: 0 keeps no image date, 1 uses the file's
                    // creation date and 2 uses its last modification date, according to the two
                    // Yes/No answers.
                    int hasDateTime = 0;

                    if (MessageBox.Show(MultiLang.ml.ml_string(262,"Deseja utilizar a data da imagem para importação?"), 
                        MultiLang.ml.ml_string(263,"Utilizar data da imagem"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (MessageBox.Show(MultiLang.ml.ml_string(264,"Importar data de criação? Selecionar Não para utilizar a data da ultima modificação"), 
                            MultiLang.ml.ml_string(265,"Selecionar data da imagem"), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            hasDateTime = 1;
                        }
                        else
                        {
                            hasDateTime = 2;
                        }
                    }

                    // A running worker means an import or export is already in progress, so the
                    // new request is dropped without a message.
                    if (!backgroundWorker1.IsBusy)
                    {
                        frmProgressTmp = new NorbeNex.frmProgress();
                        frmProgressTmp.allowClose = false;
                        // The worker is shared with export, so ClearBackgroundWorker1_DoWork runs
                        // before this import handler is attached, as ExportImage2 does for its
                        // handler.
                        this.ClearBackgroundWorker1_DoWork();
                        backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker1_DoWork_ImportImage);
                        frmProgressTmp.Canceled += new EventHandler<EventArgs>(buttonCancel_Click);
                        frmProgressTmp.buttonCancel.UseWaitCursor = false;                        
                        frmProgressTmp.buttonCancel.Cursor = Cursors.Default;
                        frmProgressTmp.Show(this);
                        this.Activate();
                        this.Cursor = Cursors.WaitCursor;
                        this.Enabled = false;
                        frmProgressTmp.strHeader = MultiLang.ml.ml_string(232,"Importando imagens...");
                        // The worker gets an object array of the chosen file names and the date
                        // mode, in that order, which the import handler must unpack in the same
                        // order.
                        backgroundWorker1.RunWorkerAsync(new object[] { openFileDialog1.FileNames, hasDateTime });
                    }
                }
            }
            #endregion
            else
            {
                // Any other button text exports the selection to a folder chosen by the user (not
                // the temp folder).
                ExportImage2(false);
            }
        }

        /// <summary>
        /// Exporta Imagens
        /// </summary>
        /// <param name="bTemp">Exporta para temp image? usado no caso de exportar imagens para impressão</param>
        private void ExportImage2(bool bTemp)
        {
            // Nothing is exported, and no dialog appears, when no photo is selected.
            if (SelectedImages().Count == 0)
            {
                return;
            }

            string localToCopy = "";
            // The dialog is disposed at the end of this block, after the worker has been started
            // with it as its argument.
            using (frmExportImage frmExportImg = new frmExportImage(SelectedImages().Count))
            {
                // strDirToUse pre-fills the folder box with the folder left from the previous
                // export.
                if (strDirToUse != "")
                {
                    frmExportImg.txtFolder.Text = strDirToUse;
                }

                // With bTemp the dialog is never shown and the export proceeds as if OK had been
                // pressed.
                if (bTemp || frmExportImg.ShowDialog() == DialogResult.OK)
                {
                    //Endereço das imagens para exportar
                    this.Cursor = Cursors.WaitCursor;
                    _paciente = new Paciente();
                    string HandleClinica;
                    // The patient's clinic handle names the patient folder; if the lookup throws
                    // (for example no row), the patient ID is used instead.
                    try { HandleClinica = _paciente.Selecionar(clsGeneral.id_paciente)[0]["handle"].ToString(); }
                    catch { HandleClinica = clsGeneral.id_paciente.ToString(); }

                    if (bTemp)
                    {
                        // The temp export folder is created on first use and otherwise emptied of
                        // its files, so a print job only sees the images of this export.
                        if (!System.IO.Directory.Exists(System.IO.Path.GetTempPath() + @"\DorvoVioTemp"))
                        {
                            System.IO.Directory.CreateDirectory(System.IO.Path.GetTempPath() + @"\DorvoVioTemp");
                        }
                        else
                        {
                            DirectoryInfo dir = new DirectoryInfo(System.IO.Path.GetTempPath() + @"\DorvoVioTemp");
                            foreach (FileInfo file in dir.GetFiles())
                            {
                                File.Delete(file.FullName);
                            }
                        }
                        // The temp folder becomes the destination for the worker.
                        strDirToUse = System.IO.Path.GetTempPath() + @"\DorvoVioTemp";
                    }
                    else
                    {

                        strDirToUse = frmExportImg.txtFolder.Text;

                        try
                        {
                            // With the patient option, the export goes into a subfolder named
                            // "handle - patient name" under the chosen folder, and localToCopy
                            // keeps the chosen base folder.
                            if (frmExportImg.chkPatient.Checked)
                            {
                                localToCopy = strDirToUse;

                                // An existing patient subfolder is reused rather than created
                                // again.
                                if (Directory.Exists(strDirToUse + @"\" + HandleClinica + " - " + clsGeneral.strNome_Paciente.Trim()))
                                {
                                    strDirToUse = strDirToUse + @"\" + HandleClinica + " - " + clsGeneral.strNome_Paciente.Trim();
                                }
                                else
                                {
                                    // The subfolder is created only when the base folder exists;
                                    // otherwise the export targets the base path as typed, and any
                                    // IO error is ignored by the empty catch.
                                    if (Directory.Exists(strDirToUse))
                                    {
                                        Directory.CreateDirectory(strDirToUse + @"\" + HandleClinica + " - " + clsGeneral.strNome_Paciente.Trim());
                                        strDirToUse = strDirToUse + @"\" + HandleClinica + " - " + clsGeneral.strNome_Paciente.Trim();
                                    }
                                }
                            }
                        }
                        catch { }
                    }

                    // As with import, a busy worker drops the request; the export handler is
                    // attached after clearing the previous one.
                    if (!backgroundWorker1.IsBusy)
                    {
                        frmProgressTmp = new NorbeNex.frmProgress();
                        frmProgressTmp.allowClose = false;
                        this.ClearBackgroundWorker1_DoWork();
                        backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker1_DoWork_ExportImage);
                        frmProgressTmp.Canceled += new EventHandler<EventArgs>(buttonCancel_Click);
                        frmProgressTmp.buttonCancel.UseWaitCursor = false;
                        frmProgressTmp.buttonCancel.Cursor = Cursors.Default;
                        frmProgressTmp.Show(this);
                        this.Activate();
                        this.Cursor = Cursors.WaitCursor;
                        this.Enabled = false;
                        frmProgressTmp.strHeader = MultiLang.ml.ml_string(266,"Exportando imagens...");

                        // The destination travels to the worker in the dialog's Tag and the temp
                        // flag in cmbExtension.Tag, so the worker reads its settings from the form
                        // it receives.
                        frmExportImg.Tag = strDirToUse;
                        frmExportImg.cmbExtension.Tag = bTemp;

                        // The worker gets the dialog itself as its argument.
                        backgroundWorker1.RunWorkerAsync(frmExportImg);
                    }
                    // Restores strDirToUse to the base folder for the next dialog; when the
                    // patient option was off, localToCopy is empty and the folder box is not
                    // pre-filled next time.
                    strDirToUse = localToCopy;
                }
            }

        }
        #endregion

        #region TWAIN
        /// <summary>
        /// Called from the acquisition side with the captured bitmap as sender; anything that is
        /// not a BitmapEx, or a blocked access level, is ignored.
        /// </summary>
        private void Xray_ImageAcquired(object sender, EventArgs e)
        {
            if ((sender is BitmapEx) && (DataBase.DataBase.access_control != -1))
            {
                // Invoke runs both steps on the UI thread in order: first the preview is reset
                // (false is passed as sender), then the bitmap is added to the photo flow.
                this.Invoke(new EventHandler(RenewImagePreview), false);
                this.Invoke(new EventHandler(addPictureEvoFlow), sender);
            }
        }
        #endregion
        #region Template de Layout

        /// <summary>
        /// Shows the template panel in place of the capture panel after the license check, hiding
        /// the camera, X-ray and layout buttons.
        /// </summary>
        private void btnLayoutTemplate_Click(object sender, EventArgs e)
        {
            if (License.newLicense.SetLicencaParams(clsGeneral.dmConfig.dmApplication) == General.eVersion.none)
            {

                MessageBox.Show(MultiLang.ml.ml_string(517,"Computador não ativado, Favor verificar."),
                                MultiLang.ml.ml_string(518,"Erro na ativação"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close(); return;
            }

            // Both template and layout panels are placed in pnlCommand, but only the template
            // panel is shown here; btnNewLayout_Click swaps to the layout panel.
            setBtnVisualizacao(false);
            pnlTemplate.Parent = pnlCommand;
            pnlLayout.Parent = pnlCommand;
            pnlTemplate.Dock = DockStyle.Top;
            pnlCaptura.Visible = false;
            pnlTemplate.Visible = true;
            btnCapturaCamera.Visible = false;
            btnLayoutTemplate.Visible = false;
            btnCapturaRaioX.Visible = false;
            ShowButtonsPrincipal(false);
        }

        /// <summary>
        /// Enters layout editing: the image tabs are disabled so the photo set cannot change while
        /// a layout is edited.
        /// </summary>
        private void btnNewLayout_Click(object sender, EventArgs e)
        {
            pnlTemplate.Visible = false;
            pnlLayout.Visible = true;
            pnlLayout.Dock = DockStyle.Top;
            tbcImages.Enabled = false;
            btnSaveTemplate.Enabled = true;

            // An access_control of -1 disables all template and layout save and delete buttons.
            if (DataBase.DataBase.access_control == -1)
            {
                btnSaveTemplate.Enabled = false;
                btnDeleteTemplate.Enabled = false;
                btnLayoutSave.Enabled = false;
                btnLayoutDelete.Enabled = false;
            }

            // Viewer may not exist yet, so edit mode is set only when it does.
            if (Viewer != null)
                Viewer.EditMode = true;
        }

        /// <summary>
        /// Starts a new layout with one cell a quarter of the image size, centered on the image,
        /// with saving disabled until the layout is saved.
        /// </summary>
        private void btnLayoutNew_Click(object sender, EventArgs e)
        {
            // CreateViewerLayout ensures Viewer exists and is placed before its annotations are
            // cleared.
            CreateViewerLayout();
            
            
            Viewer.Viewer.AnnotationDataCollection.ClearAndDisposeItems();
            Viewer.BorderStyle = BorderStyle.None;
            if (Viewer == null)
                Viewer = new Template.ucViewerLayout();
            List<float> left = new List<float>();
            List<float> top = new List<float>();
            List<float> right = new List<float>();
            List<float> bottom = new List<float>();
            List<int> ID = new List<int>();

            left.Add(0.4f);
            top.Add(0.6f);
            right.Add(0.6f);
            bottom.Add(0.4f);
            ID.Add(0);

            Viewer.EditMode = true;
            btnDraw.Enabled = true;
            Viewer.CanSave = false;
            // Cell size uses integer division, then centering is computed in float; a 1000 x 800
            // image gives a 250 x 200 cell at (375, 300).
            Viewer.CreateNewPosition(new SizeF(Viewer.Viewer.Image.Width / 4, Viewer.Viewer.Image.Height / 4));
            (Viewer.Viewer.AnnotationDataCollection[0] as AnnotationData).Location = new PointF((Viewer.Viewer.Image.Width - (Viewer.Viewer.AnnotationDataCollection[0] as AnnotationData).Size.Width) / 2,
                                                                                                (Viewer.Viewer.Image.Height - (Viewer.Viewer.AnnotationDataCollection[0] as AnnotationData).Size.Height) / 2);
            Viewer.BorderStyle = BorderStyle.FixedSingle;
            Viewer.EditMode = true;
        }

        /// <summary>
        /// Creates the layout viewer on first use, hides the preview and the left panel, and
        /// centers the viewer in the right panel of splitContainer2.
        /// </summary>
        private void CreateViewerLayout()
        {
            
            // The finally block leaves the viewer visible with a single border even if a step in
            // between throws.
            try
            {
                ShowPreview(false);
                if (Viewer == null)
                    Viewer = new Template.ucViewerLayout();
                Viewer.Tag = null;
                Viewer.BorderStyle = BorderStyle.None;
                Viewer.Visible = false;
                SetButtonsTemplaState(true);
                splitContainer2.Panel1Collapsed = true;
                Viewer.Location = new Point(0, 0);
                Viewer.Anchor = AnchorStyles.None;
                // Centering uses integer division; a panel 800 wide with a viewer 600 wide gives
                // Left = 100.
                Viewer.Left = (splitContainer2.Panel2.Width - Viewer.Width) / 2;
                Viewer.Top = (splitContainer2.Panel2.Height - Viewer.Height) / 2;
                Viewer.BorderStyle = BorderStyle.FixedSingle;
                splitContainer2.Panel2.Controls.Add(Viewer);
                // Calling the resize handler directly applies its sizing at once, without waiting
                // for a real resize.
                splitContainer2_Panel2_Resize(null, null);
                pcvView.Visible = false;
            }
            finally
            {
                Viewer.BorderStyle = BorderStyle.FixedSingle;
                Viewer.Visible = true;
            }
        }

        /// <summary>
        /// Enables or disables the template and layout actions together.
        /// </summary>
        private void SetButtonsTemplaState(bool _isVisible)
        {
            btnVisualizacao.Enabled = _isVisible;
            btnSaveTemplate.Enabled = _isVisible;
            // DICOM print and its configuration need both the requested state and
            // clsGeneral.isDICOMPrint.
            btnDicomPrint.Enabled = _isVisible && clsGeneral.isDICOMPrint;
            btnConfigDICOM.Enabled = _isVisible && clsGeneral.isDICOMPrint;
            btnWinPrint.Enabled = _isVisible;
            btnConfigWindows.Enabled = _isVisible;
            btnDesignRun.Enabled = _isVisible;
            btnLayoutSave.Enabled = _isVisible;

            // An access_control of -1 overrides the requested state and keeps save and delete off.
            if (DataBase.DataBase.access_control == -1)
            {
                btnSaveTemplate.Enabled = false;
                btnDeleteTemplate.Enabled = false;
                btnLayoutSave.Enabled = false;
                btnLayoutDelete.Enabled = false;
            }
        }

        /// <summary>
        /// Leaves layout editing: the grid is turned off, the viewer goes back to Author
        /// interaction with drag and drop allowed, and the image tabs are enabled again.
        /// </summary>
        private void btnLayoutBack_Click(object sender, EventArgs e)
        {
            pnlLayout.Visible = false;
            pnlTemplate.Visible = true;
            if (Viewer != null)
            {
                Viewer.Grid = false;
                Viewer.Viewer.AnnotationInteractionMode = Vintasoft.Imaging.Annotation.UI.AnnotationInteractionMode.Author;

                Viewer.Viewer.AllowDrop = true;

                Viewer.EditMode = false;                
            }
            tbcImages.Enabled = true;
        }

        /// <summary>
        /// Hands drawing of a new cell to the viewer.
        /// </summary>
        private void btnDraw_ButtonClicked(object sender, EventArgs e)
        {
            Viewer.Draw();
        }

        /// <summary>
        /// Stops any annotation being drawn, then reassigns Grid and EditMode to their own values
        /// so that their setters run again with the current state.
        /// </summary>
        private void btnDesignRun_ButtonClicked(object sender, EventArgs e)
        {
            if (Viewer != null)
            {
                Viewer.Viewer.CancelAnnotationBuilding();
                Viewer.Grid = Viewer.Grid;
                Viewer.EditMode = Viewer.EditMode;
            }
        }

        /// <summary>
        /// Builds a modal text prompt in code; value pre-fills the box and is overwritten with the
        /// box text whatever button closes the dialog.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            buttonOk.Text = "OK";
            buttonCancel.Text = MultiLang.ml.ml_string(7,"Cancelar");
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // The width is at least 300 and grows to fit the prompt; a label ending at 420 gives a
            // client width of 430.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            // The text is copied back before returning, so callers must check the result to tell
            // OK from Cancel.
            value = textBox.Text;
            return dialogResult;
        }

        /// <summary>
        /// Binds the patient's templates to cmbTemplate and keeps the current selection only if it
        /// matches the template loaded in the viewer.
        /// </summary>
        private void LoadTemplate(int ID_Paciente)
        {
            DataBase.Template tmp = new DataBase.Template();
            System.Data.DataView dv = tmp.SelecionarPaciente(ID_Paciente);
            cmbTemplate.DataSource = dv;
            cmbTemplate.DisplayMember = "Descricao";
            cmbTemplate.ValueMember = "ID";
            // Starts with no selection so a template is chosen only through the match below.
            cmbTemplate.SelectedIndex = -1;
            if (Viewer == null)
            {
                cmbTemplate.SelectedIndex = -1;
                return;
            }
            for (int i = 0; i < cmbTemplate.Items.Count; i++)
            {
                // Viewer.Tag holds the loaded template's ID as an int, or null when none is
                // loaded.
                if (Viewer.Tag != null && (int)Viewer.Tag == (int)((System.Data.DataView)cmbTemplate.DataSource)[i]["id"])
                {
                    cmbTemplate.SelectedIndex = i;
                    break;
                }
            }
            // If the loaded template is not among this patient's templates, the viewer forgets it.
            if (cmbTemplate.SelectedIndex == -1)
            {
                Viewer.Tag = null;
            }
        }

        // (Mono cannot load WPF types: the tablet (WPF) part of btnLoadTemplate_Click stands in its own method so that the handler loads.)
        private void LoadTemplateItemTablet(System.Data.DataView dv, int i)
        {
            // In tablet view the photos live in an ElementHostWrapPanel on the selected tab; the
            // first photo whose image ID matches the template row is placed and the search stops.
            if ((tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items.Count > 0)
            {
                foreach (object item2 in (tbcImages.SelectedTab.Controls[0] as ElementHostWrapPanel).myListBox.Items)
                {
                    if (item2 != null && !(item2 is ucVideoWPF) && (item2 != null && (item2 as ucPhotoWPF).ImgControl != null) && (item2 as ucPhotoWPF).imagemBD.ID_Imagem == (int)dv[i]["ID_Imagem"])
                    {
                        (item2 as ucPhotoWPF).Tag = (item2 as ucPhotoWPF).imagemBD.ID_Imagem;
                        Viewer.Nome_Paciente = tbcImages.SelectedTab.Text;
                        string param = "";
                        // Param is read only when the template rows have that column; otherwise an
                        // empty string is passed.
                        if (dv.Table.Columns.IndexOf("param") >= 0)
                        {
                            param = dv[i]["Param"].ToString();
                        }
                        // The WPF BitmapSource is converted to a bitmap before SetImage places it
                        // in the cell named by Layout_Item_ID.
                        Viewer.SetImage(
                            NorbeNex.General.ConvertToBitmap2((item2 as ucPhotoWPF).ImgControl as System.Windows.Media.Imaging.BitmapSource), 
                            (int)dv[i]["Layout_Item_ID"], (item2 as ucPhotoWPF).imagemBD.ID_Imagem, (item2 as ucPhotoWPF).imagemBD.ID_Paciente, param);
                        break;

                    }
                }
            }
        }

        /// <summary>
        /// Loads the chosen template: its layout is built first, then each template row puts the
        /// photo with the matching image ID into its layout cell.
        /// </summary>
        private void btnLoadTemplate_Click(object sender, EventArgs e)
        {
            if (cmbTemplate.SelectedIndex == -1)
            {
                MessageBox.Show(MultiLang.ml.ml_string(525, "Favor selecionar um template"));
                return;
            }
            MessageBox.Show(MultiLang.ml.ml_string(526, "Favor aguardar o template ser carregado ") +"\r\n"+
                            MultiLang.ml.ml_string(527, "Pressione OK para continuar"));
            this.Cursor = Cursors.WaitCursor;
            // The template row's layout_id builds the viewer's cells; cmbLayout is then set to the
            // same layout.
            LoadLayout((int)((System.Data.DataView)cmbTemplate.DataSource)[cmbTemplate.SelectedIndex]["layout_id"]);
            Viewer.EditMode = false;
            cmbLayout.SelectedValue = (int)((System.Data.DataView)cmbTemplate.DataSource)[cmbTemplate.SelectedIndex]["layout_id"];
            Template_Item tmp = new Template_Item();
            // Template rows are read with the ID of the selected template.
            System.Data.DataView dv = tmp.SelecionarTemplate((int)((System.Data.DataView)cmbTemplate.DataSource)[cmbTemplate.SelectedIndex]["id"]);
            if (dv.Count > 0)
            {
                for (int i = 0; i < dv.Count; i++)
                {
                    // The tablet path runs in its own method; the desktop path below matches
                    // ucPhoto controls instead.
                    if (NorbeNex.General.TabletView)
                        LoadTemplateItemTablet(dv, i);
                    else
                    {
                        foreach (ucPhoto item in flwPictures.Controls)
                        {
                            // Videos and photos with no loaded image are skipped; only an image ID
                            // match places a photo.
                            if (item != null && !(item is ucVideo) && (item != null && item.pcbImagem.Image != null) && item.imagemBD.ID_Imagem == (int)dv[i]["ID_Imagem"])
                            {
                                //atualmente se salva o template pelo id da image
                                item.pcbImagem.Image.Tag = item.imagemBD.ID_Imagem;
                                Viewer.Nome_Paciente = tbcImages.SelectedTab.Text;
                                string param = "";
                                if (dv.Table.Columns.IndexOf("param") >= 0)
                                {
                                    param = dv[i]["Param"].ToString();
                                }
                                Viewer.SetImage(item.pcbImagem.Image, (int)dv[i]["Layout_Item_ID"], item.imagemBD.ID_Imagem, item.imagemBD.ID_Paciente, param);
                                break;

                            }
                        }
                    }
                }
                // The viewer keeps the template ID from the first row, which LoadTemplate uses to
                // restore the selection.
                Viewer.Tag = (int)dv[0]["template_id"];
                SetButtonsTemplaState(true);
                this.Cursor = Cursors.Default;
                Viewer.CanSave = true;
                MessageBox.Show(MultiLang.ml.ml_string(528,"Template carregado com sucesso"));
                return;
            }
            // An empty template ends with an error message and the preview restored.
            this.Cursor = Cursors.Default;
            MessageBox.Show(MultiLang.ml.ml_string(529,"Erro Template vazio"));
            ShowPreview(true);
        }

        /// <summary>
        /// Builds the viewer's cells from the Layout_Item rows of a layout; with no rows, the
        /// viewer is created but gets no cells.
        /// </summary>
        protected void LoadLayout(int Layout_ID)
        {
            CreateViewerLayout();
            Viewer.BorderStyle = BorderStyle.None;

            using (System.Data.DataView dv = new Layout_Item().Selecionar_Layout(Layout_ID))
            {
                if (dv.Count > 0)
                {
                    List<float> left = new List<float>();
                    List<float> top = new List<float>();
                    List<float> right = new List<float>();
                    List<float> bottom = new List<float>();
                    List<int> ID = new List<int>();

                    // The five lists are filled in step, so index n of each describes the same
                    // cell.
                    foreach (System.Data.DataRowView drv in dv)
                    {
                        // Unboxing with (float) needs the column to hold a float; a double value
                        // would throw InvalidCastException.
                        left.Add((float)drv["LeftTopX"]);
                        top.Add((float)drv["LeftTopY"]);
                        right.Add((float)drv["RightBottomX"]);
                        bottom.Add((float)drv["RightBottomY"]);
                        ID.Add((int)drv["ID"]);
                    }
                    if (Viewer == null)
                        Viewer = new Template.ucViewerLayout();
                    // Each cell is given by its left-top and right-bottom corners plus its
                    // Layout_Item ID.
                    Viewer.CreateLayout(left.ToArray(), top.ToArray(), right.ToArray(), bottom.ToArray(), ID.ToArray());
                }
            }
            Viewer.BorderStyle = BorderStyle.FixedSingle;
        }


        /// <summary>
        /// Fills the layout of the current sequence row with the photos in the flow panel, each
        /// going to the cell named by its Seq_Controle row.
        /// </summary>
        private void LayoutMount()
        {
            // Rows with no Layout_ID are left alone.
            if ((bsSequencia.Current as System.Data.DataRowView)["Layout_ID"] != DBNull.Value)
            {
                pnlCaptura.Visible = false;
                pnlTemplate.Visible = true;
                pnlTemplate.Dock = DockStyle.Top;
                pnlTemplate.Invalidate();
                // cmbLayout is set only for a positive Layout_ID, while the layout is loaded for
                // any non-null value.
                if ((int)(bsSequencia.Current as System.Data.DataRowView)["Layout_ID"] > 0)
                {
                    cmbLayout.SelectedValue = (int)(bsSequencia.Current as System.Data.DataRowView)["Layout_ID"];
                }
                if (Viewer == null) Viewer = new Template.ucViewerLayout();
                // LoadLayout recreates the cells before any photo is placed.
                LoadLayout((int)(bsSequencia.Current as System.Data.DataRowView)["Layout_ID"]);
                try
                {
                    if (Viewer != null)
                    {
                        int Layout_Item_ID = -1;
                        int positionOld = -1;
                        // Any exception during placement is caught and ignored, leaving the photos
                        // placed so far.
                        foreach (ucPhoto item in flwPictures.Controls)
                        {
                            if (item.pcbImagem.Image != null)
                            {
                                // Moving bsSeq_Controle's position to the photo's Seq_Controle row
                                // makes Current that row.
                                positionOld = bsSeq_Controle.Find("id", item.imagemBD.Seq_Controle_ID);
                                if (positionOld >= 0)
                                {
                                    bsSeq_Controle.Position = positionOld;
                                    // A null or non-positive Layout_Item_ID maps to 0. The
                                    // tooltip goes to the annotation at that item's position in
                                    // the layout.
                                    Layout_Item_ID = (bsSeq_Controle.Current as System.Data.DataRowView)["Layout_Item_ID"] != DBNull.Value && (int)(bsSeq_Controle.Current as System.Data.DataRowView)["Layout_Item_ID"] > 0 ? (int)(bsSeq_Controle.Current as System.Data.DataRowView)["Layout_Item_ID"] : 0;
                                    item.pcbImagem.Image.Tag = item.imagemBD.ID_Imagem;
                                    Viewer.SetImage(item.pcbImagem.Image, Layout_Item_ID, item.imagemBD.ID_Imagem, item.imagemBD.ID_Paciente);
                                    // A photo whose Layout_Item_ID has no cell gets no tooltip,
                                    // since getCellIndex returns a negative index.
                                    int itemIndex = Viewer.getCellIndex(Layout_Item_ID);
                                    if (itemIndex >= 0)
                                        (Viewer.Viewer.AnnotationViewCollection[itemIndex] as Vintasoft.Imaging.Annotation.UI.AnnotationView).ToolTip = tbcImages.SelectedTab.Text;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Monta as imagens da lista no layout. Na captura automática cada imagem vai à célula do
        /// seu Seq_Controle (o layout da sequência); fora dela o layout escolhido em cmbLayout é
        /// carregado e as imagens ocupam as células na ordem da lista.
        /// </summary>
        private void LayoutMount(List<object> images, bool bAutomatico)
        {
            // Automatic mode needs a layout on the current sequence row and returns otherwise.
            if (bAutomatico && (bsSequencia.Current as System.Data.DataRowView)["Layout_ID"] == DBNull.Value)
                return;
            // Automatic mode takes the layout from the sequence row; manual mode from cmbLayout's
            // selected value.
            int Layout_ID = bAutomatico ? (int)(bsSequencia.Current as System.Data.DataRowView)["Layout_ID"] : (int)cmbLayout.SelectedValue;
            LoadLayout(Layout_ID);
            using (System.Data.DataView dv = new Layout_Item().Selecionar_Layout(Layout_ID))
            {
                // In manual mode cell counts the next free cell in the order of the same query
                // LoadLayout used, so cells follow the layout's row order.
                int cell = 0;
                foreach (object image in images)
                {
                    ucPhoto item = image as ucPhoto;
                    // Videos, null entries and photos with no image are skipped and do not use a
                    // cell.
                    if (item == null || item is ucVideo || item.pcbImagem.Image == null)
                        continue;
                    int Layout_Item_ID = 0;
                    // In automatic mode, a photo whose Seq_Controle row is not found, or has a
                    // null Layout_Item_ID, keeps 0.
                    if (bAutomatico)
                    {
                        int position = bsSeq_Controle.Find("id", item.imagemBD.Seq_Controle_ID);
                        if (position >= 0)
                        {
                            bsSeq_Controle.Position = position;
                            object value = (bsSeq_Controle.Current as System.Data.DataRowView)["Layout_Item_ID"];
                            Layout_Item_ID = value != DBNull.Value ? (int)value : 0;
                        }
                    }
                    else if (cell < dv.Count)
                        Layout_Item_ID = (int)dv[cell++]["ID"];
                    // Photos left without a cell are skipped; with three photos and a two-cell
                    // layout, the third is not placed.
                    if (Layout_Item_ID <= 0)
                        continue;
                    // The image's Tag holds the image ID, as the other placement paths do.
                    item.pcbImagem.Image.Tag = item.imagemBD.ID_Imagem;
                    Viewer.Nome_Paciente = tbcImages.SelectedTab.Text;
                    Viewer.SetImage(item.pcbImagem.Image, Layout_Item_ID, item.imagemBD.ID_Imagem, item.imagemBD.ID_Paciente);
                }
            }
        }

        /// <summary>
        /// Fills both layout combos from one layout query.
        /// </summary>
        private void LoadLayout()
        {
            Layout layout = new Layout();
            System.Data.DataView dv = layout.Selecionar();
            // Both combos share the same DataView.
            cmbLayout.DataSource = dv;
            cmbLayout.DisplayMember = "Descricao";
            cmbLayout.ValueMember = "id";
            cmbSelLayout.DataSource = dv;
            cmbSelLayout.DisplayMember = "Descricao";
            cmbSelLayout.ValueMember = "id";
        }

        /// <summary>
        /// Creates a fresh Receita data object in _receita.
        /// </summary>
        private void LoadReceita()
        {
            _receita = new DataBase.Receita();
        }

        /// <summary>
        /// Shows or hides the viewer's grid when one exists, then calls Teste.
        /// </summary>
        private void chbGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (Viewer != null)
                Viewer.Grid = chbGrid.Checked;
            Teste();
        }
        #endregion

        #region Backup

        #endregion
    }
    
    #endregion
}
