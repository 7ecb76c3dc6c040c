/*
 * Handles the image-editing form's toolbar events: switching button panels between icons and
 * captions, undo/redo of image-plus-annotation snapshots, showing, hiding and removing ordinary
 * annotations separately from ruler, rulers and angle measurements, live gamma/contrast/brightness
 * adjustment, and saving annotations and the processed image to the database. Undo and redo keep
 * snapshots in lstUndoImage and lstRedoImage, each capped near ten entries. Slider adjustments
 * always start from the base image kept in ActiveViewerOriginal.Tag, not from what is on screen.
 * Undo, redo and save each replace that base with the newly shown image and reset the sliders, so
 * later adjustments build on the result.
 */
using DataBase;
using DMComponents;
using NorbeNex;
using FreeImageAPI;
using InternalDefault;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.Formatters;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Color;

namespace ImageProcess
{
    public partial class frmImageProcess : Form
    {
        #region EVENTOS
        #region TOOLTIP
        /// <summary>
        /// When the box is checked, every control in the panel loses its icon and shows its tooltip
        /// text with a white one-pixel border. When unchecked, the icon is reloaded from resources
        /// by a name taken from the control's Tag. For the special panel the Tag is a ReceitaButton
        /// (Icone); for other panels it is a CommandProperties (IconName). In the unchecked branch,
        /// any exception for a control is swallowed and that control is left as it was when the
        /// exception occurred.
        /// </summary>
        private void chkTitles_CheckeChanged(FlowLayoutPanel flwPanel, CheckBox chkTitles)
        {
            // Icons are looked up by resource name in the executing assembly's embedded resources.
            ResourceManager rm = new ResourceManager("ImageProcess.Properties.Resources", Assembly.GetExecutingAssembly());
            foreach (Control ctrl in flwPanel.Controls)
            {
                if (chkTitles.Checked)
                {
                    ctrl.BackgroundImage = null;
                    ctrl.Text = toolTip1.GetToolTip(ctrl);
                    (ctrl as Button).FlatAppearance.BorderSize = 1;
                    (ctrl as Button).FlatAppearance.BorderColor = Color.White;
                    (ctrl as Button).ForeColor = Color.White;
                }
                else
                {
                    try
                    {
                        if (chkTitles == chkTitlesSpecial)
                        {
                            ctrl.BackgroundImage = (Bitmap)rm.GetObject(((ReceitaButton)ctrl.Tag).Icone);
                        }
                        else
                        {
                            CommandProperties cmd = (CommandProperties)ctrl.Tag;
                            ctrl.BackgroundImage = (Bitmap)rm.GetObject(cmd.IconName);
                        }
                        ctrl.Text = "";
                        (ctrl as Button).FlatAppearance.BorderSize = 0;
                    }
                    catch { }
                }
            }
            // Repaints the panel once, after all buttons have been changed.
            flwPanel.Invalidate();
        }
        #endregion
        private void flwBasic_MouseDownUp(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// A right click flips the special panel between captions and icons, then passes the same
        /// event on to Buttons_Tip_MouseDown.
        /// </summary>
        private void flwSpecial_MouseDownUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                chkTitlesSpecial.Checked = !chkTitlesSpecial.Checked;
                Buttons_Tip_MouseDown(sender, e);
            }
        }
        /// <summary>
        /// The current image and annotations are pushed onto the redo list before the last undo
        /// entry is restored. Order matters here: Last() below must still refer to the entry being
        /// restored.
        /// </summary>
        private void btnUndo_Click(object sender, EventArgs e)
        {

            lstRedoImage.Add(new UndoRedo(ActiveViewer.Image, AnnotationToStream((AnnotationDataCollection)ActiveViewer.AnnotationDataCollection)));
            btnRedo.Enabled = true;
            // The stored image is cloned, so later edits in the viewer do not change the snapshot.
            ActiveViewer.Image = (VintasoftImage)(lstUndoImage.Last().Imagem.Clone() as VintasoftImage);
            // AnnotationToStream writes nothing for an empty collection, so a zero-length stream
            // means the snapshot had no annotations to add. The image resolution is passed so
            // annotation coordinates match the restored image.
            if (lstUndoImage.Last().mStrAnnotation.Length > 0)
            {
                ActiveViewer.AnnotationDataCollection.AddFromStream(lstUndoImage.Last().mStrAnnotation, ActiveViewer.Image.Resolution);
            }
            // The restored entry is removed only after it has been used.
            lstUndoImage.RemoveAt(lstUndoImage.Count - 1);
            if (lstUndoImage.Count <= 0)
            {
                btnUndo.Enabled = false;
            }
            // Caps the redo list by dropping its oldest entry. Only one entry is removed per call:
            // 11 entries become 10.
            if (lstRedoImage.Count > 10)
            {
                lstRedoImage.RemoveAt(0);
            }
            // Resets the sliders so the next adjustment starts from neutral on the restored image.
            ResetGammaContrastBrightness();
 
            ActiveViewerUpdateInfo();
            // The restored image becomes the base that GammaContrastBrightness2 clones from.
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }
        /// <summary>
        /// Mirrors btnUndo_Click with the two lists swapped. The current state goes onto undo, the
        /// last redo entry is restored, and the undo list is capped by dropping its oldest entry
        /// once it exceeds 10.
        /// </summary>
        private void btnRedo_Click(object sender, EventArgs e)
        {
            lstUndoImage.Add(new UndoRedo(ActiveViewer.Image, AnnotationToStream((AnnotationDataCollection)ActiveViewer.AnnotationDataCollection)));
            btnUndo.Enabled = true;
            ActiveViewer.Image = (VintasoftImage)(lstRedoImage.Last().Imagem.Clone() as VintasoftImage);
            if (lstRedoImage.Last().mStrAnnotation.Length > 0)
            {
                ActiveViewer.AnnotationDataCollection.AddFromStream(lstRedoImage.Last().mStrAnnotation, ActiveViewer.Image.Resolution);
            }
            lstRedoImage.RemoveAt(lstRedoImage.Count - 1);
            if (lstRedoImage.Count <= 0)
            {
                btnRedo.Enabled = false;
            }
            if (lstUndoImage.Count > 10)
            {
                lstUndoImage.RemoveAt(0);
            }
            ResetGammaContrastBrightness();

            ActiveViewerUpdateInfo();
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
        }
        /// <summary>
        /// All three sliders share one handler, which reapplies every setting together from the
        /// base image.
        /// </summary>
        private void hscrContrast_ValueChanged(object sender, EventArgs e)
        {
            GammaContrastBrightness2();
        }
        private void hscrBrightness_ValueChanged(object sender, EventArgs e)
        {
            GammaContrastBrightness2();
        }
        private void hscrGamma_ValueChanged(object sender, EventArgs e)
        {
            GammaContrastBrightness2();
        }
        /// <summary>
        /// Selects all of the text on entry, so typing replaces the value instead of adding to it.
        /// </summary>
        private void NumericUpDown_Enter(object sender, EventArgs e)
        {
            if (sender is NumericUpDown)
            {
                (sender as NumericUpDown).Select(0, (sender as NumericUpDown).Text.Length);
            }
        }
        /// <summary>
        /// The button's Tag holds the visibility to apply on the next click. Without a bool Tag it
        /// counts as false, so the first click hides. The Tag is then inverted, making the button a
        /// toggle. Rulers, multi-rulers and angles are left alone here; btnShowHideRuler_Click
        /// handles only those.
        /// </summary>
        private void btnShowHideAnn_Click(object sender, EventArgs e)
        {
            // Any annotation still being drawn is cancelled first, so it is not caught half-built
            // by the change.
            ActiveViewer.CancelAnnotationBuilding();
            bool b = ((sender as Button).Tag is bool ? (bool)(sender as Button).Tag : false);
            for (int i = 0; i < ActiveViewer.AnnotationDataCollection.Count; i++)
            {
                if (!(ActiveViewer.AnnotationDataCollection[i] is RulerAnnotationData)
                    && !(ActiveViewer.AnnotationDataCollection[i] is RulersAnnotationData)
                    && !(ActiveViewer.AnnotationDataCollection[i] is AngleAnnotationData))
                {
                    ActiveViewer.AnnotationDataCollection[i].IsVisible = b;
                }
            }
            (sender as Button).Tag = !b;
        }
        /// <summary>
        /// Same toggle as btnShowHideAnn_Click, but applied only to ruler, multi-ruler and angle
        /// annotations. Each button keeps its own Tag state.
        /// </summary>
        private void btnShowHideRuler_Click(object sender, EventArgs e)
        {
            ActiveViewer.CancelAnnotationBuilding();
            bool b = ((sender as Button).Tag is bool ? (bool)(sender as Button).Tag : false);
            for (int i = 0; i < ActiveViewer.AnnotationDataCollection.Count; i++)
            {
                if (ActiveViewer.AnnotationDataCollection[i] is RulerAnnotationData
                    || ActiveViewer.AnnotationDataCollection[i] is RulersAnnotationData
                    || ActiveViewer.AnnotationDataCollection[i] is AngleAnnotationData)
                {
                    ActiveViewer.AnnotationDataCollection[i].IsVisible = b;
                }
            }
            (sender as Button).Tag = !b;
        }
        /// <summary>
        /// Scans from the end and removes just the most recent annotation that is not a
        /// measurement. The break stops after one removal.
        /// </summary>
        private void btnUndoLastAnn_Click(object sender, EventArgs e)
        {
            ActiveViewer.CancelAnnotationBuilding();
            if (ActiveViewer.AnnotationDataCollection.Count > 0)
            {
                for (int i = ActiveViewer.AnnotationDataCollection.Count - 1; i >= 0; i--)
                {
                    if (!(ActiveViewer.AnnotationDataCollection[i] is RulerAnnotationData)
                        && !(ActiveViewer.AnnotationDataCollection[i] is RulersAnnotationData)
                        && !(ActiveViewer.AnnotationDataCollection[i] is AngleAnnotationData))
                    {
                        ActiveViewer.AnnotationDataCollection.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Removes every non-measurement annotation. Matches are gathered into a separate
        /// collection first, so the viewer's collection is not changed while it is being
        /// enumerated.
        /// </summary>
        private void btnUndoAllAnn_Click(object sender, EventArgs e)
        {
            ActiveViewer.CancelAnnotationBuilding();
            AnnotationDataCollection annotation = new AnnotationDataCollection();
            foreach (AnnotationData item in ActiveViewer.AnnotationDataCollection)
            {
                if (!(item is RulerAnnotationData) && !(item is RulersAnnotationData) && !(item is AngleAnnotationData))
                {
                    annotation.Add(item);
                }
            }
            foreach (AnnotationData item in annotation)
            {
                ActiveViewer.AnnotationDataCollection.Remove(item);
            }
        }
        /// <summary>
        /// Removes only the most recently added ruler, multi-ruler or angle annotation, scanning
        /// backward and stopping at the first match.
        /// </summary>
        private void btnUndoLastRuler_Click(object sender, EventArgs e)
        {
            ActiveViewer.CancelAnnotationBuilding();
            if (ActiveViewer.AnnotationDataCollection.Count > 0)
            {
                for (int i = ActiveViewer.AnnotationDataCollection.Count - 1; i >= 0; i--)
                {
                    if (ActiveViewer.AnnotationDataCollection[i] is RulerAnnotationData
                        || ActiveViewer.AnnotationDataCollection[i] is RulersAnnotationData
                        || ActiveViewer.AnnotationDataCollection[i] is AngleAnnotationData)
                    {
                        ActiveViewer.AnnotationDataCollection.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Removes every measurement annotation, using the same collect-then-remove pattern as
        /// btnUndoAllAnn_Click.
        /// </summary>
        private void btnUndoAllRuler_Click(object sender, EventArgs e)
        {
            ActiveViewer.CancelAnnotationBuilding();
            AnnotationDataCollection annotation = new AnnotationDataCollection();
            foreach (AnnotationData item in ActiveViewer.AnnotationDataCollection)
            {
                if (item is RulerAnnotationData || item is RulersAnnotationData || item is AngleAnnotationData)
                {
                    annotation.Add(item);
                }
            }
            foreach (AnnotationData item in annotation)
            {
                ActiveViewer.AnnotationDataCollection.Remove(item);
            }
        }
        private void hscrContrastIntensityGamma_Enter(object sender, EventArgs e)
        {
        }
        private void hscrContrastIntensityGamma_Click(object sender, EventArgs e)
        {
            SetActionDefault(true);
        }
        #endregion
        /// <summary>
        /// Runs only when the original image is not busy processing. Each call clones the base
        /// image from ActiveViewerOriginal.Tag, so moving a slider back and forth does not compound
        /// effects. The annotations are cloned into annDC before the image is replaced and added
        /// back afterward.
        /// </summary>
        private void GammaContrastBrightness2()
        {
            if (!ActiveViewerOriginal.Image.IsProcessing)
            {
                SetflptUpdate(true);
                ActiveViewer.SuspendLayout();
                try
                {
                    annDC = (AnnotationDataCollection)ActiveViewer.AnnotationDataCollection.Clone();
                    object cmd = null;
                    VintasoftImage tempImage = (ActiveViewerOriginal.Tag as VintasoftImage).Clone() as VintasoftImage;
                    // A gamma value of 100 is neutral. The value is divided by 100: 150 gives
                    // gamma 1.5, and anything under 20 is clamped to 0.2 for this first pass.
                    if (hscrGamma.Value != 100)
                    {
                        double Gamma = hscrGamma.Value < 20 ? 20 : hscrGamma.Value;
                        cmd = new ChangeGammaCommand(Gamma / 100.0, Gamma / 100.0, Gamma / 100.0);
                        (cmd as ChangeGammaCommand).ExecuteInPlace(tempImage);
                        // Below 20, a second gamma pass of (value + 80) / 100 follows. For value
                        // 10 that is 0.2 and then 0.9. From 20 up this is 1, and the pass is
                        // skipped.
                        Gamma = hscrGamma.Value < 20 ? (hscrGamma.Value + 80) / 100.0 : 1;
                        if (Gamma < 1)
                        {
                            cmd = new ChangeGammaCommand(Gamma, Gamma, Gamma);
                            (cmd as ChangeGammaCommand).ExecuteInPlace(tempImage);

                        }
                        // Brightness and contrast are applied after gamma, and only when either
                        // one is nonzero.
                        if ((hscrBrightness.Value != 0) || (hscrContrast.Value != 0))
                        {
                            cmd = new ChangeBrightnessContrastCommand(hscrBrightness.Value, hscrContrast.Value);
                            (cmd as ChangeBrightnessContrastCommand).ExecuteInPlace(tempImage);
                        }

                        // An undo snapshot of what is currently displayed is taken only if the
                        // undo list already has entries and _imagemBD.Imagem.Tag is null. The Tag
                        // is then set to true, so later slider moves skip the snapshot until
                        // something clears it.
                        if ((lstUndoImage.Count > 0) && (_imagemBD.Imagem.Tag == null))
                        {
                            addUndo(ActiveViewer.Image.Clone() as VintasoftImage,
                                    AnnotationToStream((AnnotationDataCollection)ActiveViewer.AnnotationDataCollection.Clone()));
                        }
                        _imagemBD.Imagem.Tag = true;
                    }
                    else
                    {
                        // With gamma neutral, only brightness and contrast can change the image.
                        // If both are zero, the unmodified base copy is shown and no snapshot is
                        // taken.
                        if ((hscrBrightness.Value != 0) || (hscrContrast.Value != 0))
                        {
                            cmd = new ChangeBrightnessContrastCommand(hscrBrightness.Value, hscrContrast.Value);
                            (cmd as ChangeBrightnessContrastCommand).ExecuteInPlace(tempImage);

                            if ((lstUndoImage.Count > 0) && (_imagemBD.Imagem.Tag == null))
                            {
                                addUndo(ActiveViewer.Image.Clone() as VintasoftImage,
                                        AnnotationToStream((AnnotationDataCollection)ActiveViewer.AnnotationDataCollection.Clone()));
                            }
                            _imagemBD.Imagem.Tag = true;
                        }
                    }
                    // A clone of the result is shown, and the saved annotations are put back on
                    // top of it.
                    ActiveViewer.Image = tempImage.Clone() as VintasoftImage;
                    ActiveViewer.AnnotationDataCollection.AddRange(annDC.ToArray());
                }
                catch { }
                ActiveViewer.ResumeLayout();
                ActiveViewer.Invalidate();
                // The Tags record the slider values that were just applied.
                hscrGamma.Tag = hscrGamma.Value;
                hscrContrast.Tag = hscrContrast.Value;
                hscrBrightness.Tag = hscrBrightness.Value;
            }
        }
        /// <summary>
        /// Adjusts gamma, contrast and brightness with FreeImage filters on fImgAtual. The 10x10
        /// bitmap is a placeholder: a width above 10 later shows that a real image was produced and
        /// should be displayed.
        /// </summary>
        private void GammaContrastBrightness()
        {
            FreeImageBitmap fImgTemp = new FreeImageBitmap(10, 10);
            SetflptUpdate(true);
            ActiveViewer.SuspendLayout();
            double Gamma = 0;
            if (hscrGamma.Value < 100)
            {
                // The integer slider values are divided with integer arithmetic. With Maximum 200
                // and value 50, the first step gives 100*50/100+100 = 150, and the second gives
                // 200-150+1+100 = 151, which means gamma 1.51.
                Gamma = (hscrGamma.Maximum - 100) * hscrGamma.Value / 100 + 100;
                Gamma = hscrGamma.Maximum - Gamma + 1 + 100;
            }
            else if (hscrGamma.Value > 100)
            {
                // With Maximum 200 and value 150: (50*100)/100 = 50, then 100-50+1 = 51, which
                // means gamma 0.51. At exactly 100, Gamma stays 0 and the gamma filter is skipped.
                Gamma = (hscrGamma.Value - 100) * 100 / (hscrGamma.Maximum - 100);
                Gamma = 100 - Gamma + 1;
            }
            if ((Gamma != 0) || (hscrContrast.Value != 0) || (hscrBrightness.Value != 0))
            {
                fImgTemp = new FreeImageBitmap(fImgAtual);
            }
            if (Gamma != 0)
            {
                fImgTemp = DMFilters.GammaCorrection(fImgTemp, Gamma / 100);
            }
            if (hscrContrast.Value != 0)
            {
                fImgTemp = DMFilters.ContrastAdjust(fImgTemp, hscrContrast.Value);
            }
            if (hscrBrightness.Value != 0)
            {
                fImgTemp = DMFilters.BrightnessAdjust(fImgTemp, hscrBrightness.Value);
            }
            if (fImgTemp.Width > 10)
            {
                // Copies the processed image's resolution onto the filtered bitmap before it is
                // streamed into the viewer. The annotations are cloned and re-added around the
                // image swap.
                fImgTemp.SetResolution(_imagemBD.Imagem_Processada.HorizontalResolution,
                                       _imagemBD.Imagem_Processada.VerticalResolution);
                AnnotationDataCollection an = (AnnotationDataCollection)ActiveViewer.AnnotationDataCollection.Clone();
                ActiveViewer.Image = new VintasoftImage(DMFilters.FreeBmpToStream(fImgTemp), false);
                ActiveViewer.AnnotationDataCollection.AddRange(an.ToArray());
            }
            ActiveViewer.ResumeLayout();
            ActiveViewer.Invalidate();
            hscrGamma.Tag = hscrGamma.Value;
            hscrContrast.Tag = hscrContrast.Value;
            hscrBrightness.Tag = hscrBrightness.Value;
        }
        /// <summary>
        /// Saves in two steps. First the focused page's annotations are stored, then the displayed
        /// image is stored as PNG. Any exception is shown in a message box. The gallery refresh and
        /// base-image reset below still run afterward.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    IFormatter formatter = null;
                    formatter = new AnnotationVintasoftXmpFormatter();
                    // Only the annotations of the focused image are saved, serialized in the XMP
                    // annotation format.
                    AnnotationDataCollection anns = ActiveViewer.AnnotationDataController[ActiveViewer.FocusedIndex];
                    if (anns.Count > 0)
                    {
                        formatter.Serialize(ms, anns);
                        ms.Position = 0;
                        // When no annotation record is loaded, a blank one is created. The next
                        // check then decides between insert and update by whether it holds a file.
                        if (_anotacao == null)
                        {
                            _anotacao = new DataBase.Anotacao();
                        }
                        if (_anotacao != null && _anotacao.Anotacao_File == null)
                        {
                            // A new record with ID 0, tied to the current image and patient, is
                            // built from the serialized stream and inserted.
                            _anotacao = new DataBase.Anotacao(0, _imagemBD.ID_Imagem,
                                _imagemBD.ID_Paciente, ms);
                            _anotacao.Inserir();
                        }
                        else if (_anotacao != null && _anotacao.Anotacao_File != null)
                        {
                            _anotacao.Anotacao_File = ms;
                            _anotacao.Alterar();
                        }
                    }
                    else
                    {
                        // With no annotations left, an existing record is deleted, but only if it
                        // carries a nonzero patient ID.
                        if (_anotacao != null && _anotacao.ID_Paciente != 0)
                        {
                            _anotacao.Deletar();
                        }
                    }
                    Application.DoEvents();
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    // The PNG is written to memory and read back as a System.Drawing image for the
                    // database object.
                    ActiveViewer.Image.Save(ms, new PngEncoder());
                    ms.Position = 0;
                    // For images flagged bOriginal, the PNG is passed through
                    // ImagemEx.GetImageMark before being stored.
                    if (_imagemBD.bOriginal)
                    {
                        _imagemBD.Imagem_Processada = _imagemBD.ImagemEx.GetImageMark(Image.FromStream(ms));
                    }
                    else
                    {
                        _imagemBD.Imagem_Processada = Image.FromStream(ms);
                    }
                    _imagemBD.Alterar();
                    Application.DoEvents();
                }
                ActiveViewerUpdateInfo();
                Application.DoEvents();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                // The wait cursor is cleared whether the save succeeded or failed.
                Application.UseWaitCursor = false;
            }

            #region Atualizar o Image Gallery
            // An index of -1 means no gallery item is selected, so nothing is refreshed.
            int i = -1;
            if (dmConfig.dmImageProcess.ShowImageGallery)
            {
                i = flpGallerySelected();
                if (i > -1)
                {
                    // Tablet view updates the WPF gallery through UpdateGalleryItemTablet.
                    // Otherwise the selected ImgButton gets the new thumbnail and is flagged as
                    // changed and no longer being edited.
                    if (NorbeNex.General.TabletView)
                    {
                        UpdateGalleryItemTablet(i);
                    }
                    else
                    {
                        (flpGallery.Controls[i] as ImgButton).BackgroundImage = _imagemBD.Amostra.Clone() as Image;
                        (flpGallery.Controls[i] as ImgButton).Edit = false;
                        (flpGallery.Controls[i] as ImgButton).Changed = true;
                        // The updated button is passed to btnImage_Click as the sender.
                        btnImage_Click(flpGallery.Controls[i], null);
                        flpGallery.Focus();
                    }
                }
            }
            #endregion
            // The base image is replaced before ResetGammaContrastBrightness, so any reapplication
            // that the reset triggers starts from the saved image.
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
            ResetGammaContrastBrightness();
            ActiveViewerOriginal.Image = ActiveViewer.Image.Clone() as VintasoftImage;
        }
        /// <summary>
        /// Tablet gallery (WPF) part of btnSave_Click, kept apart so that the desktop path runs where WPF cannot
        /// be loaded.
        /// </summary>
        private void UpdateGalleryItemTablet(int i)
        {
            (((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items[i]) as NorbeNex.ucImageButtonWPF).ImageButton.Source = NorbeNex.General.ImageToImageSource(_imagemBD.Amostra.Clone() as Image);
            (((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items[i]) as NorbeNex.ucImageButtonWPF).Edit = false;
            (((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items[i]) as NorbeNex.ucImageButtonWPF).Changed = true;
            // Passes the updated WPF item from the ehwGallery list box to btnImage_Click as the
            // sender, then focuses the gallery panel.
            btnImage_Click(((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items[i]) as NorbeNex.ucImageButtonWPF, null);
            pnlGallery.Focus();
        }

        /// <summary>
        /// Serializes annotations in the binary annotation format into a new stream that the caller
        /// owns. An empty collection produces a zero-length stream, which the undo and redo code
        /// check through Length. Otherwise the stream is rewound to position 0 so it is ready to
        /// read.
        /// </summary>
        public MemoryStream AnnotationToStream(AnnotationDataCollection annDC)
        {
            MemoryStream ms = new MemoryStream();
            IFormatter formatter = null;
            formatter = new AnnotationVintasoftBinaryFormatter();
            if (annDC.Count > 0)
            {
                formatter.Serialize(ms, annDC);
                ms.Position = 0;
            }
            return ms;
        }
        /// <summary>
        /// A null stream leaves the viewer untouched. Otherwise the viewer's current annotations
        /// are cleared and disposed, and the stream is loaded at the image's resolution. A
        /// zero-length stream simply clears them. Any exception is swallowed.
        /// </summary>
        private void LoadAnnotation(Stream stmAnnotation, AnnotationViewer cell)
        {
            try
            {
                if (stmAnnotation != null)
                {
                    stmAnnotation.Position = 0;
                    AnnotationDataCollection anns = cell.AnnotationDataCollection;
                    anns.ClearAndDisposeItems();
                    if (stmAnnotation.Length > 0)
                    {
                        anns.AddFromStream(stmAnnotation, cell.Image.Resolution);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Export is delegated entirely to ExportImage2.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            ExportImage2();
        }
    }
}
