/*
 * Exports the active viewer's image to a file chosen by the user, with its annotations burned in,
 * and handles the image-processing form's gallery, crop and histogram interactions. For a DICOM
 * export, the image is converted to 24-bit RGB, re-encoded as uncompressed TIFF, and its pixel
 * bytes are copied into a new dataset together with the patient's name from the database. Crop and
 * histogram share one path: rbtCrop_Click installs a composite tool with a rectangular selection
 * and attaches ImageViewer_MouseUp. That handler picks the action from the bool in rbtCrop.Tag or
 * btnHistogram.Tag, then detaches itself and restores the mouse handlers through
 * SetActionDefault(true). Selecting a gallery image replaces _imagemBD, reloads both viewers and
 * their annotations, and stores a clone of the current image in ActiveViewerOriginal.Tag, which a
 * crop also refreshes.
 */
using System;
using System.IO;
using System.Data;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FreeImageAPI;
using System.Linq;
using AForge.Imaging.Filters;

using MultiLang;

using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.Codecs.Decoders;
using Vintasoft.Imaging.Codecs.ImageFiles.Tiff;
using Vintasoft.Imaging.Codecs.ImageFiles.Png;
using Vintasoft.Imaging.Codecs.ImageFiles.Gif;
using Vintasoft.Imaging.Codecs.ImageFiles.Jpeg;
using Vintasoft.Imaging.Codecs.ImageFiles.Bmp;
using Vintasoft.Imaging.ImageColors;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Filters;
using Vintasoft.Imaging.ImageProcessing.FoldPatterns;
using Vintasoft.Imaging.ImageProcessing.Info;
using Vintasoft.Imaging.ImageProcessing.Transforms;
using Vintasoft.Imaging.Palette;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.UI.VisualTools;
using NorbeNex;

using DataBase;
using ClearCanvas.Dicom;

namespace ImageProcess
{
	/// <summary>
	/// Formulário que exibe as imagens para a área de Processamento
	/// </summary>
	public partial class frmImageProcess : Form
	{
		#region Métodos Publicos 

        /// <summary>
        /// Método para exportação de Imagem
        /// </summary>
        private void ExportImage2()
        {
            // Works on a temporary copy of image 0 at index 1 of the viewer, so the displayed
            // image and its editable annotations are untouched; the copy is removed once the file
            // is written.
            SaveFileDialog dialog = new SaveFileDialog();
            // The order of this filter string fixes the 1-based FilterIndex values the switch
            // below relies on: 1 TIFF, 2 JPEG (the default), 3 PNG, 4 BMP, 5 GIF, 6 DICOM.
            // Reordering entries requires changing the cases to match.
            dialog.Filter = "TIFF Image|*.tif;| JPeg Image|*.jpg; |PNG Image|*.png; |BMP Image|*.bmp; |GIF Image|*.gif; |DICOM Image|*.dcm;";
            dialog.Title = MultiLang.ml.ml_string(179, "Exportação de imagem");
            dialog.FilterIndex = 2;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The copy is inserted at position Images.Count, after the existing images;
                    // every branch below and the RemoveAt(1) afterwards assume the viewer held
                    // exactly one image, so the copy sits at index 1.
                    this.ActiveViewer.AnnotationDataController.CloneImageWithAnnotations(0, this.ActiveViewer.Images.Count);
                    // Burns the annotations into the pixels of the copy only (index 1), leaving
                    // the shown image at index 0 with its annotations still as separate objects.
                    this.ActiveViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(1);
                    switch (dialog.FilterIndex)
                    {
                        case 2: this.ActiveViewer.Images[1].Save(dialog.FileName, new JpegEncoder());
                            break;
                        case 3: this.ActiveViewer.Images[1].Save(dialog.FileName, new PngEncoder());
                            break;
                        case 1: this.ActiveViewer.Images[1].Save(dialog.FileName, new TiffEncoder());
                            break;
                        case 4: this.ActiveViewer.Images[1].Save(dialog.FileName, new BmpEncoder());
                            break;
                        case 5: this.ActiveViewer.Images[1].Save(dialog.FileName, new GifEncoder());
                            break;
                        case 6: //DICOM
                            // Only the patient's name is used from this lookup, and only when
                            // exactly one row is returned.
                            DataView dv = new Paciente().SelecionarSimples(_imagemBD.ID_Paciente);

                            // No compression keeps the TIFF strip data as raw pixel bytes, which
                            // the BlockCopy further down reads directly.
                            var enc = new TiffEncoder();
                            enc.Settings.Compression = TiffCompression.None;
                            enc.Settings.JpegQuality = 100;

                            using (MemoryStream ms = new MemoryStream())
                            {
                                // Round trip: the viewer image is written as PNG, loaded as a
                                // System.Drawing image, redrawn into a 24bpp bitmap, saved as
                                // JPEG, reloaded, and finally written as uncompressed TIFF into
                                // the same stream.
                                this.ActiveViewer.Images[1].Save(ms, new PngEncoder());
                                ms.Position = 0;

                                Image img = Image.FromStream(ms);

                                // Drawing into a Format24bppRgb bitmap converts any source pixel
                                // format, such as 8-bit grey or 32-bit ARGB, into three 8-bit
                                // samples per pixel, matching SamplesPerPixel 3 set below.
                                Bitmap bitmap = new Bitmap(img.Width, img.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                Graphics graphics = Graphics.FromImage(bitmap);
                                graphics.DrawImage(img, 0, 0, img.Width, img.Height);

                                MemoryStream ms2 = new MemoryStream();
                                bitmap.Save(ms2, System.Drawing.Imaging.ImageFormat.Jpeg);

                                // Empties the first stream so it can receive the TIFF output; ms2
                                // holds the JPEG bytes that are read from here on.
                                ms.SetLength(0);
                                ms2.Position = 0;
                                VintasoftImage vimg = new VintasoftImage(ms2);
                                vimg.Save(ms, enc);

                                ms.Position = 0;
                                ClearCanvas.Dicom.DicomFile file = new ClearCanvas.Dicom.DicomFile();

                                // The same Digital X-Ray For Presentation UID is written both as
                                // the file meta media storage class and as the dataset SOP class,
                                // with uncompressed explicit VR little endian transfer syntax.
                                file.MediaStorageSopClassUid = SopClass.DigitalXRayImageStorageForPresentation.Uid;
                                file.DataSet[DicomTags.SopClassUid].SetStringValue(SopClass.DigitalXRayImageStorageForPresentation.Uid);
                                file.TransferSyntax = TransferSyntax.ExplicitVrLittleEndian;

                                //Dados do Paciente
                                file.DataSet[DicomTags.ImageType].SetStringValue(@"ORIGINAL\PRIMARY");
                                // Falls back to an empty name when the query returns zero rows or
                                // more than one row.
                                file.DataSet[DicomTags.PatientsName].SetStringValue(dv.Count == 1 ? dv[0]["Nome"].ToString() : "");

                                //Dados da Imagem
                                file.DataSet[DicomTags.Columns].SetInt32(0, this.ActiveViewer.Images[1].Width);
                                file.DataSet[DicomTags.Rows].SetInt32(0, this.ActiveViewer.Images[1].Height);
                                // Describes 8-bit unsigned samples (high bit 7, range 0 to 255),
                                // three per pixel, interleaved R,G,B per pixel because planar
                                // configuration is 0.
                                file.DataSet[DicomTags.BitsStored].SetInt16(0, 8);
                                file.DataSet[DicomTags.BitsAllocated].SetInt16(0, 8);
                                file.DataSet[DicomTags.HighBit].SetInt16(0, 7);
                                file.DataSet[DicomTags.PhotometricInterpretation].SetStringValue("RGB");
                                file.DataSet[DicomTags.SamplesPerPixel].SetUInt16(0, 3);
                                file.DataSet[DicomTags.LargestImagePixelValue].SetUInt16(0, 255);
                                file.DataSet[DicomTags.PixelRepresentation].SetUInt16(0, 0);
                                file.DataSet[DicomTags.PlanarConfiguration].SetUInt16(0, 0);
                                file.DataSet[DicomTags.SmallestImagePixelValue].SetUInt16(0, 0);
                                file.DataSet[DicomTags.WindowCenter].SetUInt16(0, 255);

                                // One byte per sample, three samples per pixel; for example, a
                                // 1000 x 800 image needs 1000 * 800 * 3 = 2,400,000 bytes. Width
                                // and height come from Images[1], while the bytes come from the
                                // re-encoded TIFF.
                                byte[] row = new byte[this.ActiveViewer.Images[1].Width * this.ActiveViewer.Images[1].Height * 3];
                                // Skips the 8-byte TIFF header (byte order, magic number, first
                                // IFD offset). This relies on the encoder writing the pixel data
                                // contiguously right after the header with no row padding.
                                // BlockCopy throws if the stream holds fewer than 8 + row.Length
                                // bytes.
                                System.Buffer.BlockCopy(ms.ToArray(), 8, row, 0, row.Length);

                                file.DataSet[DicomTags.PixelData].Values = row;

                                file.Save(dialog.FileName);
                            }
                            break;
                    }
                    // Drops the temporary copy so the viewer is back to its single image before
                    // the success message is shown.
                    this.ActiveViewer.Images.RemoveAt(1);
                    MessageBox.Show(MultiLang.ml.ml_string(180, "Imagem Exportada com sucesso"), MultiLang.ml.ml_string(181, "Exportar imagem"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                catch (Exception ex)
                {
                    // Shows the full exception text, including the stack trace.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// A button's tooltip text is the key linking it to a command: a button stays visible only
        /// if some entry in the selected CommandNamespace's Properties converts to exactly that
        /// text. Every control in flwBasic is cast to Button, so a child of another type throws
        /// InvalidCastException.
        /// </summary>
        private void cmbBasic_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandNamespace item = (CommandNamespace)cmbBasic.SelectedItem;
            foreach (Button bt in flwBasic.Controls)
                if (item.Properties.Count(i => i.ToString() == toolTip1.GetToolTip(bt)) > 0)
                    bt.Visible = true;
                else
                    bt.Visible = false;
        }

        /// <summary>
        /// Applies the same tooltip-matching rule to both the WinForms ucTitleButton controls and
        /// the WPF buttons hosted in the ElementHost named "ehBasic". On the WPF side, hidden
        /// buttons are Collapsed, so they take no room in the wrap panel.
        /// </summary>
        private void cmbBasicTabletViewer_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandNamespace item = (CommandNamespace)cmbBasicTabletViewer.SelectedItem;
            foreach (ucTitleButton bt in flwBasicTabletViewer.Controls)
            {
                if (item.Properties.Count(i => i.ToString() == toolTip1.GetToolTip(bt)) > 0)
                    bt.Visible = true;
                else
                    bt.Visible = false;
            }

            foreach (ucTitleButtonWPF bt in ((tbpBasicTabletViewer.Controls["ehBasic"] as ElementHost).Child as ucWrapPanelWPF).wrapPanel.Children)
            {
                if (item.Properties.Count(i => i.ToString() == bt.ucToolTip) > 0)
                    bt.Visibility = System.Windows.Visibility.Visible;
                else
                    bt.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #region - SetActionDefault(bool isBrightnessContrastGamma) -       
        /// <summary>
        /// Verifica se as ferramentas devem estar ativadas ou não
        /// Verdadeiro: a ferramenta vai estar desativadas(Brilho, Contraste e Gamma) 
        /// Falso: Para desativar as ferramentas para recortar, girar a imagem, e calcular a calibração
        /// </summary>
        /// <param name="isBrightnessContrastGamma"></param>
        private void SetActionDefault(bool isBrightnessContrastGamma)
        {

            // Removing each handler before adding it keeps exactly one subscription per event,
            // however many times true is passed; removing a handler that is not attached has no
            // effect.
            if (isBrightnessContrastGamma)
            {
                ActiveViewer.MouseDown -= new MouseEventHandler(ActiveViewer_MouseDown);
                ActiveViewer.MouseUp -= new MouseEventHandler(ActiveViewer_MouseUp);
                ActiveViewer.MouseMove -= new MouseEventHandler(ActiveViewer_MouseMove);
                ActiveViewer.MouseDown += new MouseEventHandler(ActiveViewer_MouseDown);
                ActiveViewer.MouseUp += new MouseEventHandler(ActiveViewer_MouseUp);
                ActiveViewer.MouseMove += new MouseEventHandler(ActiveViewer_MouseMove);
            }
            else
            {
                // With false, any annotation being drawn is cancelled and the three mouse handlers
                // are detached, so drags go only to the selection tool installed next.
                ActiveViewer.CancelAnnotationBuilding();
                ActiveViewer.MouseDown -= new MouseEventHandler(ActiveViewer_MouseDown);
                ActiveViewer.MouseUp -= new MouseEventHandler(ActiveViewer_MouseUp);
                ActiveViewer.MouseMove -= new MouseEventHandler(ActiveViewer_MouseMove);
            }
        }
        #endregion 

        #region - btnResetRotate_Click(object sender, EventArgs e) -    
        private void btnResetRotate_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region - Buttons_Tip_MouseDown(object sender, MouseEventArgs e) -
        /// <summary>
        /// Exibe o Tooltip
        /// </summary>
        private void Buttons_Tip_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the tooltip on a right click, for 1000 ms, but only for controls that have
            // one.
            if (e.Button == MouseButtons.Right && toolTip1.GetToolTip(sender as Control) != "")
            {
                toolTip1.Show(toolTip1.GetToolTip(sender as Control), sender as Control, 1000);
            }
        }
        #endregion

        #region - button1_Click(object sender, EventArgs e) -
        private void button1_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region - rotação90ToolStripMenuItem_Click(object sender, EventArgs e) -
        private void rotação90ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region - rotação90ToolStripMenuItem1_Click(object sender, EventArgs e) -
        private void rotação90ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region - espelhoVerticalToolStripMenuItem_Click(object sender, EventArgs e) -
        private void espelhoVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region - espelhoHorizontalToolStripMenuItem_Click(object sender, EventArgs e) -
        private void espelhoHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion       
        
        #region - Calibration_Value(Int32 size) -
        public Int32 CalibrationValue(Int32 size)
        {
      
            return 0;
        }
        #endregion

        #region - ExecutaGamma(object pMousePosition) -
        public void ExecutaGamma(object pMousePosition)
        {

        }
        #endregion

        #region - ExecutaGammaValue(object value) -
        public void ExecutaGammaValue(object value)
        {
        }
        #endregion

        #region - imgGamma(object sender, EventArgs e) -
        private void imgGamma(object sender, EventArgs e)
        {
           
        }
        #endregion

        #region - ExecutaBrilhoContrasteValue(object value) -
        public void ExecutaBrilhoContrasteValue(object value)
        {
 
        }
        #endregion

        #region - ExecutaBrilhoContraste(object pMousePosition) -
        public void ExecutaBrilhoContraste(object pMousePosition)
        {

        }
        #endregion

        #region - imgBrilhoContraste(object sender, EventArgs e) -       
        private void imgBrilhoContraste(object sender, EventArgs e)
        {

        }
        #endregion

        #region - rbtCrop_Click(object sender, EventArgs e) -
        private void rbtCrop_Click(object sender, EventArgs e)
        {
            // Takes an undo snapshot (a clone of the image plus the annotations serialized to a
            // stream) before anything is changed, so a crop can be undone.
            SetActionDefault(false);
            addUndo((Vintasoft.Imaging.VintasoftImage)ActiveViewer.Image.Clone(), AnnotationToStream((AnnotationDataCollection)ActiveViewer.AnnotationDataCollection.Clone()));
            ActiveViewer.VisualTool = null;
            // The rectangular selection must be the second element of the composite, since
            // ImageViewer_MouseUp reads it with ElementAt(1).
            ActiveViewer.VisualTool = new CompositeVisualTool(ActiveViewer.AnnotationVisualTool, new RectangularSelectionTool());

            ((VisualTool)ActiveViewer.AnnotationVisualTool).ImageViewer.MouseUp -= new MouseEventHandler(ImageViewer_MouseUp);
            ((VisualTool)ActiveViewer.AnnotationVisualTool).ImageViewer.MouseUp += new MouseEventHandler(ImageViewer_MouseUp);

            // The Tag flags choose the action on mouse-up: a true rbtCrop.Tag selects cropping,
            // and clearing btnHistogram.Tag keeps the histogram branch from running. The crop
            // branch is checked first.
            btnHistogram.Tag = null;
            rbtCrop.Tag = true;
        }
        #endregion

        #region - ImageViewer_MouseUp(object sender, MouseEventArgs e) -
        private void ImageViewer_MouseUp(object sender, MouseEventArgs e)
        {
            // Acts only while the composite tool installed by rbtCrop_Click (or an equivalent one)
            // is active.
            if (ActiveViewer.VisualTool is CompositeVisualTool && ((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) is RectangularSelectionTool))
            {
                int width = ((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool).Rectangle.Width;
                int height = ((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool).Rectangle.Height;
                // A click with no drag gives a 0 x 0 rectangle and does nothing, but a strip such
                // as 0 x 50 still passes this check.
                if ((width + height) > 0)
                {
                    if (rbtCrop.Tag is bool && (bool)rbtCrop.Tag) //Recortar Imagem
                    {
                        // Burning the annotations first puts them into the pixels, so they are cut
                        // together with the image.
                        if (ActiveViewer.AnnotationDataCollection.Count > 0)
                            ActiveViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(0);
                        CropCommand c = new CropCommand(((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool).Rectangle);
                        // ExecuteInPlace changes the viewer's own image; its clone then becomes
                        // the new reference copy in ActiveViewerOriginal.Tag.
                        c.ExecuteInPlace(ActiveViewer.Image);
                        (ActiveViewerOriginal).Tag = ActiveViewer.Image.Clone();

                        // Replacing the bool with a string ends crop mode; a later mouse-up will
                        // not crop again until rbtCrop_Click sets the flag.
                        rbtCrop.Tag = "";
                        rbtCrop.Checked = false;                      
                    }
                    else if (btnHistogram.Tag is bool && (bool)btnHistogram.Tag) //Histograma
                    {
                        try
                        {
                            if (((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool) != null)
                            {
                                Rectangle rect = ((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool).Rectangle;

                                if (!rect.IsEmpty)
                                {
                                    // Execute, unlike ExecuteInPlace, returns a new image of the
                                    // region and leaves the viewer image unchanged. The histogram
                                    // form opens 10% in from the form's corner: a 1000 x 800 form
                                    // at (100, 50) gives (200, 130).
                                    VintasoftImage imgRegion = new CropCommand(((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool).Rectangle).Execute(ActiveViewer.Image);
                                    using (GetHistogramForm f = new GetHistogramForm(imgRegion))
                                    {
                                        f.Location = new Point((int)(this.Left + this.Width * 0.1), (int)(this.Top + this.Height * 0.1));
                                        f.ShowDialog();
                                    }

                                    ((ActiveViewer.VisualTool as CompositeVisualTool).ElementAt(1) as RectangularSelectionTool).Rectangle = new Rectangle();
                                    // The rectangle is emptied and the flag cleared so the next
                                    // mouse-up does not reopen the histogram.
                                    btnHistogram.Tag = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Shows the localized "Erro: " prefix followed by the exception
                            // message only.
                            MessageBox.Show(ml.ml_string(157, "Erro: ") + ex.Message);
                        }
                    }
                }
            }

            ((VisualTool)ActiveViewer.AnnotationVisualTool).ImageViewer.MouseUp -= new MouseEventHandler(ImageViewer_MouseUp);
            // Runs after every mouse-up, whatever branch was taken: the handler detaches itself
            // and re-attaches the default mouse handlers, so a single mouse-up always ends crop or
            // histogram mode.
            SetActionDefault(true);
        }

        #region - crop_BuildingFinished(object sender, EventArgs e) -
        /// <summary>
        /// The sender must be a CropSelectionTool, otherwise the cast gives null and Crop throws.
        /// Annotations are burned into the pixels before the crop.
        /// </summary>
        void crop_BuildingFinished(object sender, EventArgs e)
        {
            if (ActiveViewer.AnnotationDataCollection.Count > 0)
                ActiveViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(0);

            (sender as CropSelectionTool).Crop();
            // The annotations are already burned into the pixels, so clearing them keeps them from
            // being drawn twice.
            ActiveViewer.AnnotationDataCollection.ClearAndDisposeItems();
            
            try
            {
                ActiveViewer.VisualTool = null;
                ActiveViewer.VisualTool = new CompositeVisualTool(ActiveViewer.AnnotationVisualTool, ActiveViewer.AnnotationSelectionTool);           
            }

            catch { }
        }
        #endregion 
        #endregion
        
        #region - splitImage_Panel1_SizeChanged(object sender, EventArgs e) -       
        private void splitImage_Panel1_SizeChanged(object sender, EventArgs e)
        {
            // Panel1.Tag holds a width limit in pixels; whenever the panel grows past it, the
            // splitter is set back to that value. With a Tag of 300 and a panel that widens to
            // 420, SplitterDistance becomes 300.
            if (splitImage.Panel1.Tag != null && splitImage.Panel1.Tag is int && splitImage.Panel1.Width > (int)splitImage.Panel1.Tag)
                splitImage.SplitterDistance = (int)splitImage.Panel1.Tag;
        }
        #endregion

        #region - frmImageProcess_Load(object sender, EventArgs e) -        
        private void frmImageProcess_Load(object sender, EventArgs e)
        {

            // Only when the original-image panel is enabled is the form's resize handler attached,
            // and the width limit is also applied once at load.
            if (dmConfig.dmImageProcess.ShowImageOriginal)
            {
                this.SizeChanged += new EventHandler(frmImageProcess_SizeChanged);
                splitImage_Panel1_SizeChanged(splitImage.Panel1, e);
            }

            pnlGallery.Focus();

        }
        #endregion

        #region - frmImageProcess_SizeChanged(object sender, EventArgs e) -
        private void frmImageProcess_SizeChanged(object sender, EventArgs e)
        {
            splitImage_Panel1_SizeChanged(splitImage.Panel1, e);

        }
        #endregion

        #region - btnImage_Click(object sender, EventArgs e) -
        private void btnImage_Click(object sender, EventArgs e)
        {
            // The image id is the Tag of a WinForms button; in tablet view it is the Tag of the
            // WPF image button behind the sender; otherwise it is null.
            object ImgId = sender is Button ? (sender as Button).Tag : NorbeNex.General.TabletView ? GetImageIdTablet(sender) : null;
          
            if (NorbeNex.General.TabletView)
            {
                wrapPanel_CleanSelection();
                SelectTablet(sender);
            }
            else
            {
                flpGallery_CleanSelection();
                ((ImgButton)sender).Selected = true;

            }
            

            // The patient id is read before _imagemBD is replaced, because the new instance no
            // longer carries it.
            int ID_Paciente = _imagemBD.ID_Paciente;

            _imagemBD = new ImagemBD();
              
            // Only a boxed int loads an image; any other id skips loading but still refreshes the
            // viewer info at the end.
            if (ImgId != null && ImgId is int)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    //Carrega do Banco de Dados

                if (_imagemBD.GetImagemBD(ID_Paciente, (int)ImgId))
                {

                    // The panel is hidden and layout suspended while the images are swapped, so it
                    // is not redrawn halfway through the load.
                    splitImage.Panel2.Controls[0].Visible = false;
                    ActiveViewer.SuspendLayout();
                    _mvImgProcessed.SuspendLayout();
                  
                    // imgOriginal is the image that btnShowOriginal_Click later uses to size its
                    // window.
                    imgOriginal = _imagemBD.ImagemEx.GetVImage();
                    _anotacao = new Anotacao();
                    _anotacao.SelecionarImagem(ID_Paciente, (int)ImgId);
                    
                    // The previous images are disposed before the processed image is added, so the
                    // viewer holds only the newly loaded one.
                    if (ActiveViewer.Images.Count > 0)
                        ActiveViewer.Images.ClearAndDisposeItems();

                    ActiveViewer.Images.Add(_imagemBD.Imagem_Processada, false);
                    // The original goes to the second viewer and a FreeImage copy to fImgAtual,
                    // while the processed image stays in ActiveViewer.
                    ActiveViewerOriginal.Image = _imagemBD.ImagemEx.GetVImage();
                    fImgAtual = _imagemBD.ImagemEx.GetFreeImage();
                    LoadAnnotation(_anotacao.Anotacao_File, this.ActiveViewer);

                    (ActiveViewerOriginal).Tag = ActiveViewer.Image.Clone();

                    _mvImgProcessed.ResumeLayout();
                    ActiveViewer.ResumeLayout();

                    splitImage.Panel2.Controls[0].Visible = true;
                    
                }
                else
                    MessageBox.Show(ml.ml_string(149, "Erro ao abrir imagens"));
                }
                finally
                {
                    // Runs even if loading throws, so the wait cursor is always removed; any
                    // exception still reaches the caller.
                    this.Cursor = Cursors.Default;
                }
            }
            ActiveViewerUpdateInfo();

            
    }
        #endregion

        // The tablet gallery (WPF) parts of btnImage_Click, kept apart so that the desktop path runs where WPF
        // cannot be loaded.
        private object GetImageIdTablet(object sender)
        {
            // Works only for a WPF button: it finds the wrapping image button in the host
            // "ehwGallery" and returns that button's Tag.
            return sender is System.Windows.Controls.Button ? (((ElementHostWrapPanel)pnlGallery.Controls["ehwGallery"]).GetImageButtonWPFfromButton(sender) as System.Windows.FrameworkElement).Tag : null;
        }

        private void SelectTablet(object sender)
        {
            // Marks the button as selected only when the host can find the image button behind the
            // sender.
            if (((ElementHostWrapPanel)pnlGallery.Controls["ehwGallery"]).GetImageButtonWPFfromButton(sender) != null)
            {
                ((ElementHostWrapPanel)pnlGallery.Controls["ehwGallery"]).setSelected(sender, true);
            }
        }

        #region - btnImage_Leave(object sender, EventArgs e) -
        /// <summary>
        /// Restores the plain 1-pixel black border when the button loses focus.
        /// </summary>
        private void btnImage_Leave(object sender, EventArgs e)
        {
            ((Button)sender).FlatAppearance.BorderColor = Color.Black;
            ((Button)sender).FlatAppearance.BorderSize = 1;

        }
        #endregion

        #region - btnShowOriginal_Click(object sender, EventArgs e) -
        private void btnShowOriginal_Click(object sender, EventArgs e)
        {
            Form frmShowOriginal = new Form();
            try
            {
                // Size is the image dimension times the truncated value of 70% of InitZoom,
                // divided by 100. With a 2000-pixel width and InitZoom 50: (int)35, so 2000 * 35 /
                // 100 = 700. The window is kept at least 290 x 220.
                frmShowOriginal.Width = imgOriginal.Width * (int)(dmConfig.dmImageProcess.InitZoom * 0.7) / 100;
                frmShowOriginal.Height = imgOriginal.Height * (int)(dmConfig.dmImageProcess.InitZoom * 0.7) / 100;
                if (frmShowOriginal.Width < 290)
                    frmShowOriginal.Width = 290;
                if (frmShowOriginal.Height < 220)
                    frmShowOriginal.Height = 220;
            }
            catch
            {
                // Any failure while sizing, for example no original image loaded, falls back to
                // the 290 x 220 minimum.
                frmShowOriginal.Width = 290;
                frmShowOriginal.Height = 220;
            }
            // Zoom layout scales the image to fit while keeping its aspect ratio; the window is
            // shown as a modal dialog.
            frmShowOriginal.BackgroundImage = _imagemBD.ImagemEx.GetImage();
            frmShowOriginal.BackgroundImageLayout = ImageLayout.Zoom;
            frmShowOriginal.StartPosition = FormStartPosition.CenterScreen;
            frmShowOriginal.ShowIcon = false;
            frmShowOriginal.MaximizeBox = false;
            frmShowOriginal.MinimizeBox = false;
            frmShowOriginal.ShowDialog();
        }
        #endregion

        #region - flpGallery_Leave(object sender, EventArgs e) -
        private void flpGallery_Leave(object sender, EventArgs e)
        {           
            SetflptUpdate(true);
        }
        #endregion

        #region - flpGallery_CleanSelection() -
        /// <summary>
        /// Clears the undo and redo stacks and then walks the gallery. For a selected button with
        /// edits, the user is asked whether to save: Yes saves and refreshes the reference copy; No
        /// resets gamma, contrast and brightness and returns false at once, leaving the remaining
        /// buttons' flags untouched. It returns true after all buttons are deselected.
        /// </summary>
        private bool flpGallery_CleanSelection()
        {
            //Limpa a pilha de imagens Undo e Redo
            lstRedoImage.Clear();
            lstUndoImage.Clear();
            btnUndo.Enabled = false;
            btnRedo.Enabled = false;

            // Every control in flpGallery is cast to ImgButton, so a child of any other type
            // throws InvalidCastException.
            foreach (ImgButton b in flpGallery.Controls)
            { 
                if (b.Selected && b.Edit)
                {
                    if (MessageBox.Show(ml.ml_string(182, "Deseja salvar as alterações?"), ml.ml_string(183, "Gravar alterações"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        btnSave_Click(null, null);
                    }
                    else
                    {
                        ResetGammaContrastBrightness();
                        return false;
                    }

                    (ActiveViewerOriginal).Tag = ActiveViewer.Image.Clone();
                }
                // Runs for every button that is reached, so after a full pass no gallery image is
                // left selected or marked as edited.
                b.Selected = false;
                b.Edit = false;
            }
            return true;
        }
        #endregion 
        #endregion
    }
}
