/*
 * Tracks which gallery image is selected and whether it has unsaved edits, lays the form out for
 * tablet use, builds and styles annotations, moves grouped annotations together, and starts
 * histogram actions. The gallery helpers work either on a WinForms flow panel of ImgButton
 * controls or on a hosted WPF list of ucImageButtonWPF items, depending on General.TabletView. The
 * Edit flag they keep decides whether a save prompt appears when the selection is cleared or the
 * form closes. BuildAnnotation gets a view from GetAnnotation, which creates data by button name
 * and passes it through AnnotationSetDefaults for calibration, fonts and pen styles. The
 * focus-change handlers keep one Location listener, on the focused annotation's first leaf data,
 * held in _focusedAnnotationData. btnHistogram.Tag records whether region selection for the
 * histogram is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Vintasoft.Imaging;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.ImageSmoothing;
using Vintasoft.Imaging.UI.Categories.Commands.ImageProcessing.ColorProcessing;
using Vintasoft.Imaging.ImageProcessing.Color;
using System.Diagnostics;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.Annotation.UI.VisualTools.UserInteraction;
using Vintasoft.Imaging.Annotation.Comments.UI;
using Vintasoft.Imaging.Annotation.Comments;
using Vintasoft.Imaging.UI.VisualTools.UserInteraction;
using DataBase;
using NorbeNex;
#pragma warning disable 0436

namespace ImageProcess
{
    public partial class frmImageProcess : Form
    {
        /// <summary>
        /// Clears the undo and redo history, then deselects every item in the WPF gallery. An item
        /// that is both selected and edited first triggers a save prompt. Returns false only when
        /// the user declines to save; in that case the gamma, contrast and brightness settings are
        /// reset and the loop stops at once. That item and any later items keep their Selected and
        /// Edit flags.
        /// </summary>
        private bool wrapPanel_CleanSelection()
        {
            // Both histories are emptied and both buttons disabled before the loop, so they are
            // cleared whatever the user answers.
            lstRedoImage.Clear();
            lstUndoImage.Clear();
            btnUndo.Enabled = false;
            btnRedo.Enabled = false;

            foreach (ucImageButtonWPF ctrl in (pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items)
            {
                if (ctrl.Selected && ctrl.Edit)
                {
                    if (MessageBox.Show(MultiLang.ml.ml_string(182, "Deseja salvar as alterações?"), MultiLang.ml.ml_string(183, "Gravar alterações"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        btnSave_Click(null, null);
                    else
                    {
                        ResetGammaContrastBrightness();
                        return false;
                    }

                    // After saving, a clone of the current image is stored as the new original
                    // reference. Later edits then compare against the saved state rather than the
                    // state before the save.
                    ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
                }

                ctrl.Selected = false;
                ctrl.Edit = false;
            }
            return true;
        }

        /// <summary>
        /// Sets the Edit flag of the currently selected gallery item to isChanged. Nothing happens
        /// when no item is selected, because the selected index is then -1.
        /// </summary>
        private void SetflptUpdate(bool isChanged)
        {
            int i = flpGallerySelected();
            if (i > -1)
            {
                if (General.TabletView)
                {
                    SetEditTablet(i, isChanged);
                }
                else
                    (flpGallery.Controls[i] as ImgButton).Edit = isChanged;
            }
        }

        /// <summary>
        /// Returns the index of the selected gallery item, or -1. On the desktop path the loop does
        /// not stop at a match, so the last selected ImgButton wins. Controls that are not
        /// ImgButton are skipped, but they still count toward the index.
        /// </summary>
        private int flpGallerySelected()
        {
            int idx = -1;
            if (General.TabletView)
            {
                return flpGallerySelectedTablet();
            }
            else
            {
                for (int j = 0; j < flpGallery.Controls.Count; j++)
                {
                    if (flpGallery.Controls[j] is ImgButton && ((ImgButton)flpGallery.Controls[j]).Selected)
                        idx = j;
                }
            }
            return idx;
        }

        /// <summary>
        /// When the gallery is shown and the selected item has unsaved edits, asks whether to save
        /// before the form closes. Answering No closes without saving, because e.Cancel is never
        /// set.
        /// </summary>
        private void frmImageProcess_FormClosing(object sender, FormClosingEventArgs e)
        {
            int i = -1;
            if (dmConfig.dmImageProcess.ShowImageGallery)
            {
                i = flpGallerySelected();
                if (General.TabletView)
                {
                    if (i > -1 && GetEditTablet(i))
                        if (MessageBox.Show(MultiLang.ml.ml_string(182, "Deseja salvar as alterações?"), "Gravar Alterações", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                            btnSave_Click(null, null);
                }
                else if (i > -1 && (flpGallery.Controls[i] as ImgButton).Edit)
                    if (MessageBox.Show(MultiLang.ml.ml_string(182, "Deseja salvar as alterações?"), MultiLang.ml.ml_string(184, "Gravar Alterações"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        btnSave_Click(null, null);
            }
        }

        // The tablet gallery (WPF) parts of SetflptUpdate, flpGallerySelected and FormClosing, kept apart so that
        // the desktop paths run where WPF cannot be loaded.
        private void SetEditTablet(int i, bool isChanged)
        {
            ((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items[i] as ucImageButtonWPF).Edit = isChanged;
        }

        /// <summary>
        /// Tablet counterpart of flpGallerySelected. It returns the first selected item rather than
        /// the last, and -1 when none is selected or the list is empty.
        /// </summary>
        private int flpGallerySelectedTablet()
        {
            for (int i = 0; i < (pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel).myListBox.Items.Count; i++)
            {
                if ((((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel)).GetItem(i) as ucImageButtonWPF).Selected)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Reads the Edit flag of the WPF gallery item at index i; the caller supplies a valid
        /// index from flpGallerySelected.
        /// </summary>
        private bool GetEditTablet(int i)
        {
            return (((pnlGallery.Controls["ehwGallery"] as ElementHostWrapPanel)).GetItem(i) as ucImageButtonWPF).Edit;
        }

        /// <summary>
        /// Drops the gallery's 10-pixel left padding while the vertical scroll bar is visible and
        /// restores it when the bar is hidden.
        /// </summary>
        private void frmImageProcess_Resize(object sender, EventArgs e)
        {
            if (flpGallery.VerticalScroll.Visible)
                pnlGallery.Padding = new Padding(0, 0, 0, 0);
            else
                pnlGallery.Padding = new Padding(10, 0, 0, 0);
        }

        /// <summary>
        /// In tablet view, replaces the filter panel with the tablet panel and fixes the window at
        /// 1024x600. It then shifts and narrows the adjustment controls by fixed pixel amounts,
        /// fills the tablet command list and wires the tablet check boxes. Otherwise it only sets a
        /// 1280x720 minimum size. The offsets are relative, so each call moves the controls again.
        /// </summary>
        private void SetTabletViewer()
        {
            if (General.TabletView)
            {
                pnlFilter.Visible = false;
                pnlControl.Controls.Add(pnlFiltersTabletViewer);
                pnlFiltersTabletViewer.Dock = DockStyle.Fill;
                pnlFiltersTabletViewer.Visible = true;
                pnlFiltersTabletViewer.BringToFront();
                Width = 1024;
                Height = 600;
                MinimumSize = new Size(1024, 600);
                pnlGeral.Width -= 100;
                // Negated offset that moves pcbContrast to x = 1. For example, if pcbContrast.Left
                // is 21, right is -20, and every control in pnlGeral moves 20 pixels left, keeping
                // their spacing.
                int right = (pcbContrast.Left - 1) * -1;

                foreach (Control ctrl in pnlGeral.Controls)
                {
                    ctrl.Left = ctrl.Left + right;
                }

                hscrBrightness.Width -= 25;
                hscrContrast.Width -= 25;
                hscrGamma.Width -= 25;

                hscrBrightness.Left -= 5;
                hscrContrast.Left -= 5;
                hscrGamma.Left -= 5;

                nudBrightness.Left -= 30;
                nudContrast.Left -= 30;
                nudGamma.Left -= 30;

                nudBrightness.Width -= 5;
                nudContrast.Width -= 5;
                nudGamma.Width -= 5;

                cmbBasicTabletViewer.Items.Clear();

                foreach (CommandNamespace cmdNamespace in CommandNamespace.Namespaces)
                {
                    cmbBasicTabletViewer.Items.Add(cmdNamespace);
                }

                // Selects the first namespace; this assumes CommandNamespace.Namespaces is not
                // empty, since index 0 on an empty list throws.
                cmbBasicTabletViewer.SelectedIndex = 0;

                chkOptionsBasicTabletViewer.CheckedChanged += chkOptionsTabletViewer_CheckedChanged;
                chkOptionsSpecialTabletViewer.CheckedChanged += chkOptionsTabletViewer_CheckedChanged;
                // Centers the label horizontally in pnlGeral after the panel has been narrowed by
                // 100 pixels above.
                lblFineAdjust.Left = (pnlGeral.Width - lblFineAdjust.Width) / 2;
                pnlGallery.Controls["ehwGallery"].Focus();
                return;
            }
            MinimumSize = new Size(1280, 720);
        }

        /// <summary>
        /// Copies both tablet check states onto the desktop check boxes, whichever of the two
        /// raised the event, so code that reads chkOptionsBasic and chkOptionsSpecial sees the
        /// tablet choices.
        /// </summary>
        private void chkOptionsTabletViewer_CheckedChanged(object sender, EventArgs e)
        {
            chkOptionsBasic.Checked = chkOptionsBasicTabletViewer.Checked;
            chkOptionsSpecial.Checked = chkOptionsSpecialTabletViewer.Checked;
        }

        private void splitImage_Resize(object sender, EventArgs e)
        {
            SetScale();
        }

        #region Annotation Acquisition

        /// <summary>Constructs the annotation with specified name.</summary>
        /// <param name="annotationName">Name of the annotation for constructing.</param>
        public AnnotationView BuildAnnotation(string annotationName)
        {
            // Requires both a viewer and a loaded image; without them no annotation is created and
            // null is returned.
            if (Viewer == null || Viewer.Image == null)
                return null;

            ActiveViewer.AnnotationInteractionMode = AnnotationInteractionMode.Author;

            AnnotationView annotationView = null;
            try
            {
                annotationView = GetAnnotation(annotationName);

                // A new ruler starts outside the visible area, to the left of the viewer. For
                // example, with an 800-pixel-wide viewer its location is (-900, 0).
                if (annotationView is RulerAnnotationView)
                    annotationView.Location = new PointF(-Viewer.Width - 100, 0);

                if (annotationView != null)
                {
                    Viewer.AddAndBuildAnnotation(annotationView);

                    // Checks the last view in the collection, which after AddAndBuildAnnotation is
                    // expected to be the one just added. Line-based views are switched to point
                    // grips so their end points can be dragged one by one.
                    if (ActiveViewer.AnnotationViewCollection.Count > 0 && (ActiveViewer.AnnotationViewCollection[ActiveViewer.AnnotationViewCollection.Count - 1] is LineAnnotationViewBase))          
                        (ActiveViewer.AnnotationViewCollection[ActiveViewer.AnnotationViewCollection.Count - 1] as LineAnnotationViewBase).GripMode = GripMode.Points;

                    // Link views open their link through OnLinkClicked when clicked.
                    if (annotationView is LinkAnnotationView)
                        ((LinkAnnotationView)annotationView).LinkClicked += OnLinkClicked;
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught and shown to the user; other exceptions
                // propagate to the caller.
                MessageBox.Show(ex.Message, MultiLang.ml.ml_string(185, "Building annotation"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return annotationView;
        }
        #endregion

        #region Link

        /// <summary>Called when link is clicked.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data.</param>
        protected virtual void OnLinkClicked(object sender, AnnotationLinkClickedEventArgs e)
        {
            // Starts iexplore.exe with the annotation's link text as its command-line argument.
            System.Diagnostics.Process.Start("iexplore.exe", e.LinkText);
        }

        #endregion

        #region Annotation

        /// <summary>Returns specified annotation.</summary>
        protected virtual AnnotationView GetAnnotation(string annotationName)
        {
            // Most names only produce data, which is styled by AnnotationSetDefaults and turned
            // into a view at the end. The freehand cases build the view directly with a custom
            // builder.
            AnnotationData data = null;
            AnnotationView annotationView = null;
            switch (annotationName)
            {
                #region LabelStrings or 4 StandartAnnotations

                case RectangleButtonName:
                    data = new RectangleAnnotationData();
                    break;

                case EllipseButtonName:
                    data = new EllipseAnnotationData();
                    break;

                case HighlightName:
                    data = new HighlightAnnotationData();
                    break;

                #endregion

                #region LabelStrings

                case TextHighlightName:
                    HighlightAnnotationData highlightData = new HighlightAnnotationData();
                    highlightData.Border = false;
                    highlightData.Outline.Color = Color.Yellow;
                    highlightData.FillBrush = new AnnotationSolidBrush(Color.FromArgb(255, 255, 128));
                    highlightData.BlendingMode = BlendingMode.Multiply;
                    data = highlightData;
                    break;

                case TextName:
                    // The text annotation's initial text is the TextName constant itself; the
                    // stamp below uses RubberStampName in the same way.
                    data = new TextAnnotationData() { Text = TextName };
                    break;

                case StickyNoteName:
                    StickyNoteAnnotationData stickyData = new StickyNoteAnnotationData();
                    stickyData.FillBrush = new AnnotationSolidBrush(Color.Yellow);
                    data = stickyData;
                    break;

                case FreeTextName:
                    data = new FreeTextAnnotationData() { Text = "Free Text" };
                    break;

                case RubberStampName:
                    data = new StampAnnotationData() { Text = RubberStampName };
                    break;

                case LinkName:
                    data = new LinkAnnotationData();
                    break;

                case ArrowName:
                    data = new ArrowAnnotationData();
                    break;

                case DoubleArrowName:
                    data = new ArrowAnnotationData() { BothCaps = true };
                    break;

                case LineName:
                    data = new LineAnnotationData();
                    break;

                case LinesName:
                    data = new LinesAnnotationData();
                    break;

                case LinesWithInterpolationName:
                    data = new LinesAnnotationData() { UseInterpolation = true };
                    break;

                case FreehandLinesName:
                    // Freehand views are returned before AnnotationSetDefaults runs, so they keep
                    // the library's default pen color and width.
                    annotationView = AnnotationViewFactory.CreateView(new LinesAnnotationData());
                    PointBasedAnnotationFreehandBuilder freehandController = new PointBasedAnnotationFreehandBuilder(
                        annotationView as IPointBasedAnnotation, 1, 1f);
                    // Unlike the freehand polygon, freehand lines do not end on a double click.
                    freehandController.FinishBuildingByDoubleMouseClick = false;
                    annotationView.Builder = freehandController;
                    break;

                case PolygonName:
                    data = new PolygonAnnotationData();
                    break;

                case PolygonWithInterpolationName:
                    data = new PolygonAnnotationData() { UseInterpolation = true };
                    break;

                case FreehandPolygonName:
                    annotationView = AnnotationViewFactory.CreateView(new PolygonAnnotationData());
                    annotationView.Builder = new PointBasedAnnotationFreehandBuilder(
                        annotationView as IPointBasedAnnotation, 2, 1f);
                    break;

                case RulerName:
                    data = new RulerAnnotationData();
                    break;

                case RulersName:
                    data = new RulersAnnotationData();
                    break;

                case AngleName:
                    data = new AngleAnnotationData();
                    break;

                #endregion
            }

            SetDefaultCell(data);
            // A view made in a freehand case is returned as built; every other case wraps the
            // defaulted data in a new view.
            if (annotationView != null)
                return annotationView;
            data = AnnotationSetDefaults(data);
            return AnnotationViewFactory.CreateView(data);
        }

        /// <summary>Sets default setting for annotation data.</summary>
        /// <param name="data">Data of annotation.</param>
        protected virtual AnnotationData AnnotationSetDefaults(AnnotationData data)
        {
            // Calibration is based on the physical length of the image's longer side. masterSide *
            // 25.4 / resolution is that length in millimetres. For example, a 2000x1000 image at
            // 200 DPI horizontal gives 2000 * 0.127 = 254 mm. A configured Calibration of 254 then
            // yields 1.0.
            if (data is IRuler)
            {
                int masterSide = ActiveViewer.Image.Height > ActiveViewer.Image.Width ? ActiveViewer.Image.Height : ActiveViewer.Image.Width;
                float resolution;
                // The resolution is taken from the same axis as masterSide; when the sides are
                // equal, the horizontal resolution is used.
                resolution = (ActiveViewer.Image.Height > ActiveViewer.Image.Width) ? ActiveViewer.Image.Resolution.Vertical : ActiveViewer.Image.Resolution.Horizontal;
                float calibrationdefault = (float)(dmConfig.dmImageProcess.Calibration / (masterSide * ((25.4 / resolution))));

                // If any existing ruler already has a calibration different from the computed
                // default, the first such value is used instead. This makes a new ruler match one
                // that was recalibrated earlier.
                foreach (AnnotationData d in ActiveViewer.AnnotationDataCollection)
                {
                    if (d is IRuler && (d as IRuler).Calibration != calibrationdefault)
                    {

                        calibrationdefault = (d as IRuler).Calibration;
                        break;
                    }
                }

                (data as IRuler).Calibration = calibrationdefault;
                (data as IRuler).FormatString = "0.00 mm";
                (data as IRuler).UnitOfMeasure = UnitOfMeasure.Millimeters;
            }
            // Ruler, rulers and angle data take the shared cell font and color set for the form.
            if (data is RulerAnnotationData)
            {
                (data as RulerAnnotationData).Font = DefaultFontCell;
                (data as RulerAnnotationData).ForeColor = DefaultFontCellColor;
            }
            if (data is RulersAnnotationData)
            {
                (data as RulersAnnotationData).Font = DefaultFontCell;
                (data as RulersAnnotationData).ForeColor = DefaultFontCellColor;
            }
            if (data is AngleAnnotationData)
            {
                (data as AngleAnnotationData).Font = DefaultFontCell;
                (data as AngleAnnotationData).ForeColor = DefaultFontCellColor;
            }
            // Ruler-like data get arrow caps at both ends and a custom dash pattern: one dash of 3
            // followed by alternating units of 1.
            if (data is IRuler)
            {
                data.Outline.StartCap.Style = LineCapStyles.RightArrow;
                data.Outline.StartCap.Size = new SizeF(40, 30);
                data.Outline.EndCap.Style = LineCapStyles.RightArrow;
                data.Outline.EndCap.Size = new SizeF(40, 30);

                data.Outline.DashCap = AnnotationPenDashCap.Round;
                data.Outline.DashStyle = AnnotationPenDashStyle.Custom;
                data.Outline.DashPattern = new float[]{ 3f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
            }

            // Every annotation that reaches this point gets the default outline color and width,
            // overriding any color set earlier, such as the text highlight's yellow.
            data.Outline.Color = DefaultFontCellColor;
            data.Outline.Width = DefaultWidthLineCell;

            return data;
        }

        #endregion

        #region AnnotationView

        /// <summary>
        /// Runs when the focused leaf data changes a property. It acts only when Location changes
        /// while more than one annotation is selected. Even then, it acts only when the change
        /// comes from the focused view's "Move" interaction, not from resizing or from code. The
        /// same offset is then applied to all other selected annotations.
        /// </summary>
        void FocusedAnnotationData_PropertyChanged(object sender, Vintasoft.Imaging.ObjectPropertyChangedEventArgs e)
        {
            // if the focused annotation location is changed and the focused annotation is a point for the annotation moving
            if (e.PropertyName == "Location" && ActiveViewer.SelectedAnnotations.Count > 1)
            {
                AnnotationView annotationView = ActiveViewer.AnnotationVisualTool.FocusedAnnotationView;
                if (annotationView != null)
                {
                    IInteractionController interactionController = annotationView.InteractionController;
                    if (interactionController != null)
                    {
                        InteractionArea focusedInteractionArea = interactionController.FocusedInteractionArea;
                        // if the focused annotation location is changed by moving
                        if (focusedInteractionArea != null && focusedInteractionArea.InteractionName == "Move")
                        {
                            PointF prevLocation = (PointF)e.OldValue;
                            PointF newLocation = (PointF)e.NewValue;

                            // The offset is the new location minus the old one. For example, a
                            // move from (10, 20) to (15, 18) gives (5, -2).
                            PointF delta = new PointF(newLocation.X - prevLocation.X, newLocation.Y - prevLocation.Y);

                            AnnotationData[] arrAnnotData = new AnnotationData[ActiveViewer.SelectedAnnotations.Count];
                            for (int i = 0; i < ActiveViewer.SelectedAnnotations.Count; i++)
                                arrAnnotData[i] = ActiveViewer.SelectedAnnotations[i].Data;

                            // The sender is passed so it is skipped; it has already moved and
                            // would otherwise be shifted twice.
                            ChangeLocation(delta, arrAnnotData, (AnnotationData)sender);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shifts each annotation by locationDelta. Composites are not moved themselves; their
        /// children are collected into an array and processed recursively. Any item that is the
        /// same reference as source is left unchanged.
        /// </summary>
        private void ChangeLocation(PointF locationDelta, AnnotationData[] annotations, AnnotationData source)
        {
            foreach (AnnotationData data in annotations)
            {
                if (data is CompositeAnnotationData)
                {
                    CompositeAnnotationData comp = (CompositeAnnotationData)data;
                    List<AnnotationData> arrAD = new List<AnnotationData>();
                    foreach (AnnotationData ad in comp)
                        arrAD.Add(ad);
                    ChangeLocation(locationDelta, arrAD.ToArray(), source);
                }
                else if (data != source)
                {
                    PointF location = data.Location;
                    data.Location = new PointF(location.X + locationDelta.X, location.Y + locationDelta.Y);
                }
            }
        }

        /// <summary>
        /// When a sticky note is collapsed or expanded, moves the Location listener from the
        /// previous focused data to the note's first child. That child is the data whose moves
        /// should drive group moving. If the note has no children, the old listener is removed and
        /// none is added.
        /// </summary>
        void compositeData_PropertyChanged(object sender, Vintasoft.Imaging.ObjectPropertyChangedEventArgs e)
        {
            StickyNoteAnnotationData comData = sender as StickyNoteAnnotationData;
            if (comData != null)
            {
                if (e.PropertyName == "CollapsedType" || e.PropertyName == "IsCollapsed")
                {
                    if (_focusedAnnotationData != null)
                        _focusedAnnotationData.PropertyChanged -= FocusedAnnotationData_PropertyChanged;

                    foreach (AnnotationData anData in (CompositeAnnotationData)comData)
                    {
                        _focusedAnnotationData = anData;
                        _focusedAnnotationData.PropertyChanged += FocusedAnnotationData_PropertyChanged;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the handlers from the old focused view to the new one. For each view it walks down
        /// nested composites to the first leaf, always taking the first child. Along the way it
        /// unhooks or hooks compositeData_PropertyChanged on sticky notes. The Location listener is
        /// placed on the leaf, which is also stored in _focusedAnnotationData.
        /// </summary>
        private void annotationViewer1_FocusedAnnotationViewChanged(object sender, AnnotationViewChangedEventArgs e)
        {
            if (((Vintasoft.Imaging.PropertyChangedEventArgs<AnnotationView>)e).OldValue != null)
            {
                AnnotationData annotData = ((Vintasoft.Imaging.PropertyChangedEventArgs<AnnotationView>)e).OldValue.Data;
                while (annotData is CompositeAnnotationData)
                {
                    CompositeAnnotationData comData = (CompositeAnnotationData)annotData;
                    if (comData is StickyNoteAnnotationData)
                        comData.PropertyChanged -= compositeData_PropertyChanged;
                    foreach (AnnotationData anData in comData)
                    {
                        annotData = anData;
                        break;
                    }
                }
                // Unsubscribing from the old leaf before subscribing to the new one keeps only one
                // Location listener active, so a move is not propagated twice.
                annotData.PropertyChanged -= FocusedAnnotationData_PropertyChanged;
            }
            {
                if (((Vintasoft.Imaging.PropertyChangedEventArgs<AnnotationView>)e).NewValue != null)
                {
                    AnnotationData annotData = ((Vintasoft.Imaging.PropertyChangedEventArgs<AnnotationView>)e).NewValue.Data;
                    while (annotData is CompositeAnnotationData)
                    {
                        CompositeAnnotationData comData = (CompositeAnnotationData)annotData;
                        if (comData is StickyNoteAnnotationData)
                            comData.PropertyChanged += compositeData_PropertyChanged;
                        foreach (AnnotationData anData in comData)
                        {
                            annotData = anData;
                            break;
                        }
                    }
                    annotData.PropertyChanged += FocusedAnnotationData_PropertyChanged;
                    _focusedAnnotationData = annotData;
                }
            }
        }

        /// <summary>
        /// Any annotation still being drawn is cancelled when this radio button's state changes.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        { ActiveViewer.CancelAnnotationBuilding();}
        #endregion

        private void ExecuteCommand(CommandProperties prop)
        {
            System.Activator.CreateInstance(prop.Type);
        }

        /// <summary>
        /// Returns the names of the properties to show for a processing command. The first matching
        /// type check wins, so the order of the branches decides which list a command gets.
        /// InvertCommand and any unmatched command type get an empty list.
        /// </summary>
        public List<string> OptionProperties(ProcessingCommandBase command)
        {
            List<string> propertyNameList = new List<string>();

            if (command is Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand)
                propertyNameList.Add("Radius");
            else if (!(command is Vintasoft.Imaging.ImageProcessing.Color.InvertCommand))
            {
                if (command is Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand)
                {
                    propertyNameList.Add("LightDirection");
                    propertyNameList.Add("Depth");
                }
                else if (command is ChangeBrightnessContrastCommand)
                {
                    propertyNameList.Add("Brightness");
                    propertyNameList.Add("Contrast");
                }
                else if (command is ChangeGammaCommand)
                    propertyNameList.Add("Red");
                else if (command is Vintasoft.Imaging.ImageProcessing.ResizeCommand)
                {
                    propertyNameList.Add("Width");
                    propertyNameList.Add("Height");
                    propertyNameList.Add("InterpolationMode");
                    propertyNameList.Add("KeepProportion");
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand)
                    propertyNameList.Add(AngleName);
                else if (command is Vintasoft.Imaging.ImageProcessing.Effects.MosaicCommand)
                    propertyNameList.Add("TileSize");
                else if (command is ChangeHueSaturationLuminanceCommand)
                {
                    propertyNameList.Add("Hue");
                    propertyNameList.Add("Luminance");
                    propertyNameList.Add("Saturation");
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Filters.MeanCommand)
                    propertyNameList.Add("WindowSize");
                else if (command is Vintasoft.Imaging.ImageProcessing.Color.PosterizeCommand)
                    propertyNameList.Add("ColorCount");
                else if (command is RemapColorsCommand)
                {
                    propertyNameList.Add("Blue");
                    propertyNameList.Add("Green");
                    propertyNameList.Add("Red");
                }
                else if (command is Unsharp)
                {
                    propertyNameList.Add("uMatrix");
                    propertyNameList.Add("Intensity");
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Filters.ConvolutionCommand)
                {
                    propertyNameList.Add("Divisor");
                    propertyNameList.Add("Offset");
                }
                else if (command is BooleanEdgeDetection)
                {
                    propertyNameList.Add("Threshold");
                }
            }

            return propertyNameList;
        }

        /// <summary>
        /// Writes the message to standard output, not to a file. It is prefixed with the time as
        /// day/month/year and 24-hour clock, and ends with a period.
        /// </summary>
        public void LogMessageToFile(string msg)
        {
            Console.WriteLine(String.Format("{0:G}: {1}.", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), msg));
        }

        /// <summary>
        /// Starts region selection for the histogram. btnHistogram.Tag null means it is not active
        /// yet, so repeated clicks while it is active do nothing. The current tools are reset, and
        /// the viewer gets a composite of the annotation tool and a rectangular selection tool. The
        /// mouse-up handler is wired to the viewer so it can act on the finished selection.
        /// </summary>
        private void tsmnHistRegion_Click(object sender, EventArgs e)
        {
            if (btnHistogram.Tag == null)
            {
                MessageBox.Show(MultiLang.ml.ml_string(190, "Selecione a área desejada"));

                SetActionDefault(false);

                ((Vintasoft.Imaging.UI.VisualTools.VisualTool)ActiveViewer.VisualTool).Reset();
                (ActiveViewer.AnnotationVisualTool as Vintasoft.Imaging.Annotation.UI.VisualTools.AnnotationVisualTool).Reset();
                (ActiveViewer.AnnotationVisualTool as Vintasoft.Imaging.UI.VisualTools.VisualTool).Reset();
                ((Vintasoft.Imaging.UI.VisualTools.VisualTool)ActiveViewer.VisualTool).Reset();

                ActiveViewer.VisualTool = new CompositeVisualTool(new VisualTool[] { ActiveViewer.AnnotationVisualTool, new RectangularSelectionTool() });
                (ActiveViewer.AnnotationVisualTool as VisualTool).ImageViewer.MouseUp -= ImageViewer_MouseUp;
                (ActiveViewer.AnnotationVisualTool as VisualTool).ImageViewer.MouseUp += ImageViewer_MouseUp;

                rbtCrop.Tag = null;
                // Marks region selection as active; rbtCrop.Tag is cleared so crop state does not
                // carry into this mode.
                btnHistogram.Tag = true;
            }
        }

        /// <summary>
        /// Shows the histogram dialog for the whole active image and reports any exception in a
        /// message box.
        /// </summary>
        private void tsmnHistComplete_Click(object sender, EventArgs e)
        {
            try
            {
                using (GetHistogramForm getHistogramForm = new GetHistogramForm(ActiveViewer.Image))
                {
                    getHistogramForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MultiLang.ml.ml_string(157, "Erro: ") + ex.Message);
            }

            // Cleared whether or not the dialog succeeded, which ends any pending region-selection
            // state for the histogram.
            btnHistogram.Tag = null;
        }

        /// <summary>
        /// Disposes the designer's component container when disposing from code, then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
