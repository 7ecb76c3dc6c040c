/*
 * Sets up two annotation viewers side by side and the tool handlers that edit the right-hand one.
 * The left viewer shows the stored source image; the right one shows the processed image, which
 * the user annotates, measures, zooms, flips and rotates. Each tool radio button starts a build
 * through SetActionDefault(false) and BuildAnnotation with a tool name. When a build finishes,
 * ReCallAnnotationButton starts the same tool again, and canceling or clicking off the image
 * resets the buttons. Operations that change pixels or orientation store a clone of the active
 * image in ActiveViewerOriginal.Tag, and addUndo keeps at most ten undo steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataBase;
using FreeImageAPI;
using NorbeNex;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Codecs;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.Colors;
using Vintasoft.Imaging.FileSystem;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Transforms;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.UIActions;
using Vintasoft.Imaging.Utils;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Annotation.UI.VisualTools;
using Vintasoft.Imaging.Codecs.Decoders;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using MultiLang;
using System.Windows.Forms.Integration;

namespace ImageProcess
{
    public partial class frmImageProcess : Form
    {
        #region Métodos de Inicialização / Carregamento

        /// <summary>
        /// Gives the four tool tabs their icons. Any exception is ignored, so a failure partway
        /// through leaves the remaining tabs without icons.
        /// </summary>
        private void LoadImages()
        {
            try
            {
                imageList1.Images.Add(ImageProcess.Properties.Resources.aba_anotacoes);
                imageList1.Images.Add(ImageProcess.Properties.Resources.aba_medicao);
                imageList1.Images.Add(ImageProcess.Properties.Resources.aba_lupa);
                imageList1.Images.Add(ImageProcess.Properties.Resources.aba_geral);

                // Indexes 0 to 3 match the four Add calls above only when imageList1 starts empty.
                imageList1.Images.SetKeyName(0, "aba_anotacoes");
                imageList1.Images.SetKeyName(1, "aba_medicao");
                imageList1.Images.SetKeyName(2, "aba_lupa");
                imageList1.Images.SetKeyName(3, "aba_geral");

                tbpAnnotation.ImageKey = "aba_anotacoes";
                tbpRule.ImageKey = "aba_medicao";
                tbpZoom.ImageKey = "aba_lupa";
                tbpGeral.ImageKey = "aba_geral";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates both viewers and loads their images. It also captures the starting visual tool,
        /// applies the scale and builds the FreeImage copy of the processed image. Handlers that
        /// use ActiveViewer or visualToolIni depend on this having run first.
        /// </summary>
        private void LoadViewers()
        {
            _mvImgOriginal = new AnnotationViewer();
            splitImage.Panel1.Controls.Add(_mvImgOriginal);
            splitImage.Panel1.BackColor = Color.Black;

            _mvImgOriginal.BringToFront();
            _mvImgOriginal.Dock = DockStyle.Fill;
            _mvImgOriginal.Image = _imagemBD.ImagemEx.GetVImage();

            // Both viewers share one delete handler, which finds its viewer through the sender.
            _mvImgOriginal.DeleteKeyPressed += _mvImgProcessed_DeleteKeyPressed;

            _mvImgProcessed = new AnnotationViewer();
            // The processed viewer starts in View mode; the tool handlers switch it into building
            // as needed.
            _mvImgProcessed.AnnotationInteractionMode = AnnotationInteractionMode.View;
            _mvImgProcessed.AnnotationBuildingFinished += _mvImgProcessed_AnnotationBuildingFinished;
            _mvImgProcessed.AnnotationBuildingStarted += _mvImgProcessed_AnnotationBuildingStarted;
            _mvImgProcessed.FocusedAnnotationViewChanged += new EventHandler<AnnotationViewChangedEventArgs>(annotationViewer1_FocusedAnnotationViewChanged);

            _mvImgProcessed.AnnotationBuildingCanceled += _mvImgProcessed_AnnotationBuildingCanceled;

            // Stores the viewer's initial visual tool in visualToolIni.
            visualToolIni = _mvImgProcessed.VisualTool;

            _mvImgProcessed.DeleteKeyPressed += _mvImgProcessed_DeleteKeyPressed;
            _mvImgProcessed.MouseDown += _mvImgProcessed_MouseDown;

            splitImage.Panel2.Controls.Add(_mvImgProcessed);
            splitImage.Panel2.BackColor = Color.Black;
            _mvImgProcessed.CenterImage = true;
            _mvImgProcessed.AutoScroll = false;
            _mvImgProcessed.SizeMode = ImageSizeMode.Zoom;
            _mvImgProcessed.Zoom = 30;
            _mvImgProcessed.Dock = DockStyle.Fill;
            _mvImgProcessed.BringToFront();
            _mvImgProcessed.BringToFront();

            // The right pane shows _imagemBD.Imagem_Processada, while the left pane shows the
            // image from ImagemEx.
            _mvImgProcessed.Image = new VintasoftImage(_imagemBD.Imagem_Processada, false);
            _mvImgProcessed.SizeMode = ImageSizeMode.Zoom;
            // Keeps a clone of the current image in the Tag as a snapshot; each flip or rotate
            // handler below refreshes it.
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();

            SetScale();

            // Encodes the processed image as TIFF in memory so FreeImage can decode it into
            // fImgAtual.
            using (MemoryStream stream = new MemoryStream())
            {
                _mvImgProcessed.Image.Save(stream, new TiffEncoder());
                // Save leaves the stream positioned at its end; without rewinding, FreeImageBitmap
                // would read no data.
                stream.Position = 0;
                fImgAtual = new FreeImageBitmap(stream);
            }

            // Default text style for new annotations: 20-pixel Arial in yellow, until
            // btnColor_Click changes the color.
            DefaultFontCell = new AnnotationFont("Arial", 20, true, false, false, false, AnnotationFontUnit.Pixel);
            DefaultFontCellColor = Color.Yellow;
        }

        /// <summary>
        /// Cancels an annotation build when the user clicks outside the image area. Clicks on the
        /// image, or clicks made while nothing is being built, are left to the viewer.
        /// </summary>
        private void _mvImgProcessed_MouseDown(object sender, MouseEventArgs e)
        {
            if (_mvImgProcessed.IsPointOnImage(e.Location))
                return;

            if (!_mvImgProcessed.IsAnnotationBuilding)
                return;

            _mvImgProcessed.CancelAnnotationBuilding();

            // Afterwards the tool buttons are returned to their "none" choice for the current tab:
            // radioButton1 on tbpRule, rbtAnnNone on tbpAnnotation. The return keeps the second
            // test from running.
            if (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpRule"))
            {
                radioButton1.Checked = true;
                return;
            }

            if (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation"))
                rbtAnnNone.Checked = true;

        }

        /// <summary>
        /// Deletes the selected annotations only when no build is in progress. The deletion goes
        /// through ActiveViewer's DeleteAction, not through the sender.
        /// </summary>
        private void _mvImgProcessed_DeleteKeyPressed(object sender, KeyEventArgs e)
        {
            AnnotationViewer annViewer = (sender as AnnotationViewer);

            if (!annViewer.IsAnnotationBuilding)
            {
                if (annViewer.SelectedAnnotations.Count > 0)
                {
                    annViewer.CancelAnnotationBuilding();
                    ActiveViewer.AnnotationVisualTool.DeleteAction.Execute();
                }
            }

            // Set in every case, so the Delete key never reaches the viewer control itself.
            e.SuppressKeyPress = true;
        }

        private void _mvImgProcessed_VisualToolChanged(object sender, VisualToolChangedEventArgs e)
        {

        }

        /// <summary>
        /// Offers null as the new visual tool, but subscribers of VisualToolChanging may replace
        /// args.NewValue. The viewer receives whatever value args holds after the event, which may
        /// still be null.
        /// </summary>
        private void ResetVisualTool()
        {
            VisualTool oldValue = ActiveViewer.VisualTool;
            VisualTool newValue = null;
            VisualToolChangingEventArgs args = new VisualToolChangingEventArgs(oldValue, newValue);

            OnVisualToolChanging(args);

            newValue = args.NewValue;
            ActiveViewer.VisualTool = newValue;
        }

        /// <summary>
        /// Visual tool is changing.
        /// </summary>
        [Browsable(true)]
        public event EventHandler<VisualToolChangingEventArgs> VisualToolChanging;
        void OnVisualToolChanging(VisualToolChangingEventArgs e)
        {
            // Raises the event only when there are subscribers, avoiding a null delegate call.
            if (VisualToolChanging != null)
                // call VisualToolChanging event handlers
                VisualToolChanging(this, e);
        }

        void _mvImgProcessed_AnnotationBuildingStarted(object sender, Vintasoft.Imaging.Annotation.UI.VisualTools.AnnotationViewEventArgs e)
        {
            // Applies the default width, font and color to the last item in the data collection.
            // When the collection holds exactly one item, nothing is restyled.
            if (ActiveViewer.AnnotationDataCollection.Count > 1)
            {
                SetDefaultCell(ActiveViewer.AnnotationDataCollection[ActiveViewer.AnnotationDataCollection.Count - 1]);
            }
        }

        /// <summary>
        /// Handles the AnnotationBuildingCanceled event of the _mvImgProcessed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Vintasoft.Imaging.Annotation.UI.VisualTools.AnnotationViewEventArgs"/> instance containing the event data.</param>
        private void _mvImgProcessed_AnnotationBuildingCanceled(object sender, Vintasoft.Imaging.Annotation.UI.VisualTools.AnnotationViewEventArgs e)
        {
            // Unchecks all thirteen shape and measurement buttons after a cancel. The two text
            // buttons are not in this list.
            rbtAnnRuler.Checked = false;
            rbtAnnPolyRuler.Checked = false;
            rbtAnnAngle.Checked = false;
            rbtAnnLine.Checked = false;
            rbtAnnRectangle.Checked = false;
            rbtAnnPolyline.Checked = false;
            rbtAnnPolygon.Checked = false;
            rbtAnnCircle.Checked = false;
            rbtAnnCurve.Checked = false;
            rbtAnnClosedCurve.Checked = false;
            rbtAnnFreeHand.Checked = false;
            rbtAnnArrow.Checked = false;
            rbtAnnHilite.Checked = false;
        }

        void _mvImgProcessed_AnnotationBuildingFinished(object sender, Vintasoft.Imaging.Annotation.UI.VisualTools.AnnotationViewEventArgs e)
        {
            // Clears out degenerate annotations before the finished one is handed to its
            // transformer.
            CleanZeroAnnotations();

            // The finished annotation's view now uses its transformer as the interaction
            // controller, instead of the builder.
            e.AnnotationView.InteractionController = e.AnnotationView.Transformer;

            // Restarts the same tool so the user can draw another shape without clicking the
            // button again.
            ReCallAnnotationButton();
        }

        /// <summary>
        /// Checks each tool in a fixed order. The first button that is checked and belongs to the
        /// selected tab gets its CheckedChanged handler called directly, with the button as sender
        /// and null args, which starts a new build. Measurement tools restart only on tbpRule and
        /// drawing tools only on tbpAnnotation. Example: rbtAnnRuler is checked while tbpAnnotation
        /// is selected, so it is skipped and the remaining tests run.
        /// </summary>
        private void ReCallAnnotationButton()
        {
            if (rbtAnnRuler.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpRule")))
            {
                rbtRuler_CheckedChanged(rbtAnnRuler, null);
                return;
            }

            if (rbtAnnPolyRuler.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpRule")))
            {
                rbtAnnPolyRuler_CheckedChanged(rbtAnnPolyRuler, null);
                return;
            }

            if (rbtAnnAngle.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpRule")))
            {
                rbtAngle_CheckedChanged(rbtAnnAngle, null);
                return;
            }

            if (rbtAnnLine.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtLine_CheckedChanged(rbtAnnLine, null);
                return;
            }

            if (rbtAnnRectangle.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtRectangle_CheckedChanged(rbtAnnRectangle, null);
                return;
            }

            if (rbtAnnPolyline.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtPolyline_CheckedChanged(rbtAnnPolyline, null);
                return;
            }

            if (rbtAnnPolygon.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtPolygon_CheckedChanged(rbtAnnPolygon, null);
                return;
            }

            if (rbtAnnCircle.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtCircle_CheckedChanged(rbtAnnCircle, null);
                return;
            }

            if (rbtAnnCurve.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtCurve_CheckedChanged(rbtAnnCurve, null);
                return;
            }

            if (rbtAnnClosedCurve.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtClosedCurve_CheckedChanged(rbtAnnClosedCurve, null);
                return;
            }

            if (rbtAnnFreeHand.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtFreeHand_CheckedChanged(rbtAnnFreeHand, null);
                return;
            }

            if (rbtAnnArrow.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtArrow_CheckedChanged(rbtAnnArrow, null);
                return;
            }

            if (rbtAnnHilite.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtHilite_CheckedChanged(rbtAnnHilite, null);
                return;
            }

            // Text tools do not repeat: after one text annotation the choice goes back to
            // rbtAnnNone.
            if (rbtAnnText.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtAnnText.Checked = false;
                rbtAnnNone.Checked = true;
                return;
            }

            if (rbtAnnTextPointer.Checked && (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation")))
            {
                rbtAnnTextPointer.Checked = false;
                rbtAnnNone.Checked = true;
            }
        }

        #endregion

        #region Métodos de Evento

        /// <summary>
        /// Opens the size menu below rbtAnnCurve, or above it when it would run past the primary
        /// screen's working area. Example: a screen point at Y 900 plus a menu height of 200 gives
        /// 1100; with a working area 1040 high, the menu opens at offset (0, -200).
        /// </summary>
        private void radioButton7_Click(object sender, EventArgs e)
        {
            if ((rbtAnnCurve.PointToScreen(new Point(rbtAnnCurve.Left, rbtAnnCurve.Bottom))).Y + cmnuMagGlassSizeZoom.Size.Height > Screen.PrimaryScreen.WorkingArea.Height)
                cmnuMagGlassSizeZoom.Show(rbtAnnCurve, new Point(0, -cmnuMagGlassSizeZoom.Size.Height));
            else
                cmnuMagGlassSizeZoom.Show(rbtAnnCurve, new Point(0, rbtAnnCurve.Height));
        }

        /// <summary>
        /// Every tool handler acts only when the sender is a RadioButton that is now checked. This
        /// way the uncheck event of the previously chosen button starts no build.
        /// SetActionDefault(false) runs before each BuildAnnotation.
        /// </summary>
        private void rbtLine_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(LineName);
            }
        }

        private void rbtFreeHand_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(FreehandLinesName);
            }

        }

        private void rbtCircle_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(EllipseButtonName);
            }
        }

        private void rbtRectangle_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(RectangleButtonName);
            }
        }

        private void rbtArrow_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(ArrowName);
            }
        }

        /// <summary>
        /// Text builds started here are not repeated; ReCallAnnotationButton turns this button off
        /// after one annotation.
        /// </summary>
        private void rbtText_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(TextName);
            }
        }

        private void btnHistogram_Click(object sender, EventArgs e)
        {
            // Opens the histogram menu at the center of the clicked control, since the offset is
            // half its width and half its height.
            cmnuHistogram.Show(sender as Control, new Point((sender as Control).Width / 2, (sender as Control).Height / 2));
        }

        /// <summary>
        /// Records a new undo step and clears the redo list, because a fresh edit makes any redo
        /// step invalid. The list is capped at ten by dropping the oldest entry: adding an eleventh
        /// entry raises the count to 11, then index 0 is removed, leaving 10.
        /// </summary>
        private void addUndo(VintasoftImage img, MemoryStream mStrAnnotation)
        {
            lstUndoImage.Add(new UndoRedo(img, mStrAnnotation));
            lstRedoImage.Clear();
            btnRedo.Enabled = false;
            if (lstUndoImage.Count > 10)
            {
                lstUndoImage.RemoveAt(0);
            }
            btnUndo.Enabled = true;
        }

        /// <summary>
        /// After confirmation, discards all edits. It resets gamma, contrast and brightness,
        /// reloads the image from ImagemEx and empties both history lists with their buttons
        /// disabled.
        /// </summary>
        private void btnLoadOriginal_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(MultiLang.ml.ml_string(156, "Deseja carregar a imagem original?") + "\r\n" + MultiLang.ml.ml_string(159, "As alterações serão perdidas."),
                MultiLang.ml.ml_string(160, "Carregar imagem original"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ResetGammaContrastBrightness();
                _mvImgProcessed.Image = _imagemBD.ImagemEx.GetVImage();
                ActiveViewerOriginal.Tag = ActiveViewerOriginal.Image.Clone();
                lstRedoImage.Clear();
                lstUndoImage.Clear();
                btnUndo.Enabled = false;
                btnRedo.Enabled = false;
                ActiveViewerUpdateInfo();
                // Sets bOriginal on the image record.
                if (_imagemBD != null)
                    _imagemBD.bOriginal = true;
                ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
            }
        }

        private void rbtHilite_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(HighlightName);
            }
        }

        private void rbtPolyline_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(LinesName);
            }
        }

        private void rbtPolygon_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(PolygonName);
            }
        }

        private void rbtCurve_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(LinesWithInterpolationName);
            }
        }

        private void rbtClosedCurve_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(PolygonWithInterpolationName);
            }
        }

        private void rbtTextPointer_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(FreeTextName);
            }
        }

        /// <summary>
        /// Values above 25 are ignored completely, so DefaultWidthLineCell keeps its previous
        /// value. For smaller values the color swatch takes the line width as its height and is
        /// centered in a 25-pixel band just below the control. Example: value 10 gives Height 10
        /// and Top = nud.Top + nud.Height + 1 + 7, since (25 - 10) / 2 = 7 in integer division.
        /// </summary>
        private void nudLargura_ValueChanged(object sender, EventArgs e)
        {
            if (((int)(sender as NumericUpDown).Value) <= 25)
            {
                pnlAnnColor.Height = (int)(sender as NumericUpDown).Value;
                pnlAnnColor.Top = (sender as NumericUpDown).Top + (sender as NumericUpDown).Height + 1 + (25 - pnlAnnColor.Height) / 2;
                if (pnlAnnColor.Height > 25)
                {
                    pnlAnnColor.Height = 25;
                    pnlAnnColor.Top = (sender as NumericUpDown).Top + (sender as NumericUpDown).Height + 1;
                }
                DefaultWidthLineCell = (int)(sender as NumericUpDown).Value;
                pnlAnnColor.Refresh();
                // An annotation under construction picks up the new width at once.
                if (ActiveViewer.IsAnnotationBuilding)
                    SetDefaultCell(ActiveViewer.FocusedAnnotationData);
            }
        }

        /// <summary>
        /// Applies one chosen color to both swatches, both color buttons and the default annotation
        /// color. The focused annotation is then restyled.
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            ColorDialog cdlg = new ColorDialog();
            if (cdlg.ShowDialog() == DialogResult.OK)
            {
                pnlAnnColor.BackColor = cdlg.Color;
                pnlColorRuler.BackColor = cdlg.Color;
                btnAnnColor.BackColor = cdlg.Color;
                btnColorRuler.BackColor = cdlg.Color;
                DefaultFontCellColor = cdlg.Color;
                SetDefaultCell(ActiveViewer.FocusedAnnotationData);
            }
        }

        /// <summary>
        /// Runs on every change, check and uncheck alike, because there is no Checked test. It
        /// cancels any build and adds the last annotation view to the selection.
        /// </summary>
        private void rbtNone_CheckedChanged(object sender, EventArgs e)
        {
            ActiveViewer.CancelAnnotationBuilding();
            if (ActiveViewer.AnnotationViewCollection.Count > 0)
            {
                ActiveViewer.SelectedAnnotations.Add(ActiveViewer.AnnotationViewCollection[ActiveViewer.AnnotationViewCollection.Count - 1]);
            }
            ActiveViewer.Focus();
        }

        private void btnHorizFlip_Click(object sender, EventArgs e)
        {
            // Burns annotations into image 0 first so they become pixels and flip with the image.
            // Otherwise they would keep their old positions over a mirrored picture.
            if (ActiveViewer.AnnotationDataCollection.Count > 0)
                ActiveViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(0);
            ActiveViewer.Image.Flip(ImageRotateFlipType.Horizontal);
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }

        private void btnVertFlip_Click(object sender, EventArgs e)
        {
            if (ActiveViewer.AnnotationDataCollection.Count > 0)
                ActiveViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(0);
            ActiveViewer.Image.Flip(ImageRotateFlipType.Vertical);
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }

        private void btnRotate90acw_Click(object sender, EventArgs e)
        {
            // Rotates image and annotations together, so nothing is burned here. New corner areas
            // are filled as transparent. The -90 and 90 values set the direction for the
            // anticlockwise and clockwise buttons.
            ActiveViewer.AnnotationDataController.RotateImageWithAnnotations(ActiveViewer.Image, -90, BorderColorType.Transparent);
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }

        private void btnRotate90cw_Click(object sender, EventArgs e)
        {
            ActiveViewer.AnnotationDataController.RotateImageWithAnnotations(ActiveViewer.Image, 90, BorderColorType.Transparent);
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }

        private void btnRotate180acw_Click(object sender, EventArgs e)
        {
            ActiveViewer.AnnotationDataController.RotateImageWithAnnotations(ActiveViewer.Image, -180, BorderColorType.Transparent);
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            // Steps zoom by 10; neither zoom handler applies a limit.
            ActiveViewer.Zoom += 10;
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            ActiveViewer.Zoom -= 10;
        }

        private void btnZoomFullScreen_Click(object sender, EventArgs e)
        {
            // Works on a copy of image 0 with its annotations: the copy is burned, taken out of
            // the collection and shown. The annotations on the viewer's own image stay editable.
            ActiveViewer.AnnotationDataController.CloneImageWithAnnotations(0, 0);
            ActiveViewer.AnnotationViewController.BurnAnnotationCollectionOnImage(0);
            VintasoftImage img = ActiveViewer.Images[0];
            ActiveViewer.Images.RemoveAt(0);

            // The bitmap copy and the full-screen form are both disposed once the modal dialog
            // closes.
            using (Bitmap bmp = new Bitmap(img.GetAsBitmap()))
            {
                using (Form frm = new Form())
                {
                    frm.BackColor = Color.Black;
                    frm.BackgroundImage = bmp;
                    frm.BackgroundImageLayout = ImageLayout.Zoom;
                    frm.MinimizeBox = false;
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.WindowState = FormWindowState.Maximized;
                    frm.ShowIcon = false;
                    frm.ShowDialog(this);
                }
            }
        }

        private void btnZoomReset_Click(object sender, EventArgs e)
        {
            // Returns to the zoom value defined in dmImageProcess.InitZoom.
            ActiveViewer.Zoom = dmImageProcess.InitZoom;
        }

        private void btnZoomRect_Click(object sender, EventArgs e)
        {
            SetActionDefault(false);
            ZoomSelectionTool zoomSelectionTool = new ZoomSelectionTool();
            zoomSelectionTool.BuildingFinished += new EventHandler(zoom_BuildingFinished);

            ActiveViewer.VisualTool = null;
            // Combines the annotation tool, rectangle zoom and annotation selection into one
            // composite tool. Annotations stay usable while the user drags a zoom area.
            ActiveViewer.VisualTool = new CompositeVisualTool(new VisualTool[] { ActiveViewer.AnnotationVisualTool, zoomSelectionTool, ActiveViewer.AnnotationSelectionTool });
        }

        /// <summary>
        /// Zooms to the dragged rectangle. AutoScroll is then switched off again, matching the
        /// setting applied in LoadViewers.
        /// </summary>
        private void zoom_BuildingFinished(object sender, EventArgs e)
        {
            (sender as ZoomSelectionTool).Zoom();
            (sender as ZoomSelectionTool).ImageViewer.AutoScroll = false;
        }

        private void rbtRuler_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(RulerName);
            }
        }

        private void rbtAngle_CheckedChanged(object sender, EventArgs e)
        {
            // Runs before the Checked test, so it also runs when the angle button is unchecked.
            CleanZeroAnnotations();
            if ((sender is RadioButton) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(AngleName);
            }
        }

        /// <summary>
        /// Opens calibration for the focused ruler, multi-ruler or angle annotation. If a build is
        /// in progress, it is canceled first and the last view is focused, so a measurement just
        /// drawn is the one calibrated.
        /// </summary>
        private void btnCalibrateRuler_Click(object sender, EventArgs e)
        {
            if (ActiveViewer.IsAnnotationBuilding)
            {
                ActiveViewer.CancelAnnotationBuilding();
                if (ActiveViewer.AnnotationViewCollection.Count > 0)
                {
                    ActiveViewer.FocusedAnnotationView = ActiveViewer.AnnotationViewCollection[ActiveViewer.AnnotationViewCollection.Count - 1];
                }
            }

            if (ActiveViewer.FocusedAnnotationData != null)
            {
                if ((ActiveViewer.FocusedAnnotationData is Vintasoft.Imaging.Annotation.RulerAnnotationData) ||
                   (ActiveViewer.FocusedAnnotationData is Vintasoft.Imaging.Annotation.RulersAnnotationData) ||
                   (ActiveViewer.FocusedAnnotationData is Vintasoft.Imaging.Annotation.AngleAnnotationData))
                    ShowViewerDialogs(new CalibrateRulerDialog(this));

            }
            // Checked in every case. If the ruler button was not already checked, its
            // CheckedChanged handler starts a new ruler build.
            rbtAnnRuler.Checked = true;
        }

        #endregion
    }
}
