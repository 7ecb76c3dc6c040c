using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using System.IO;
using Vintasoft.Imaging.Annotation.Utilities;
using NorbeNex;
using ImageProcess;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation.Formatters;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.ImageProcessing.Color;

namespace ImageProcess
{
    /// <summary>
    /// Formulário de processamento da imagem
    /// </summary>
    public partial class frmImageProcess : Form
    {
        #region [Methods]

      private void tabPage2_Click(object sender, EventArgs e)
        {

        }

      private void tabPage1_Click(object sender, EventArgs e)
        {

        }


        private void nudLarguraRuler_ValueChanged(object sender, EventArgs e)
        {
            // Values above 25 are ignored entirely, including DefaultWidthLineCell. A width of 25
            // or less sets the panel height and centres it in a 25-pixel slot below the box. For
            // example, a value of 9 gives a height of 9 and Top = box bottom + 1 + 8.
            if ((int)(sender as NumericUpDown).Value <= 25)
            {
                pnlColorRuler.Height = (int)(sender as NumericUpDown).Value;
                pnlColorRuler.Top = (sender as NumericUpDown).Top + (sender as NumericUpDown).Height + 1 + (25 - pnlColorRuler.Height) / 2;

                if (pnlColorRuler.Height > 25)
                {
                    pnlColorRuler.Height = 25;
                    pnlColorRuler.Top = (sender as NumericUpDown).Top + (sender as NumericUpDown).Height + 1;
                }

                DefaultWidthLineCell = (int)(sender as NumericUpDown).Value;
                pnlColorRuler.Refresh();
                // The new width is applied only to an annotation that is still being built.
                if (ActiveViewer.IsAnnotationBuilding)
                {
                    SetDefaultCell(ActiveViewer.FocusedAnnotationData);
                }
            }
        }

        /// <summary>
        /// Verifica se a opção da lupa arredondada foi selecionada ou não
        /// </summary>
        private void rbtMagGlassCircle_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                MagGlassCall();
            }
        }
        /// <summary>
        /// Verifica se a opção da lupa retangular foi selecionada ou não
        /// </summary>
        private void rbtMagGlassRect_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                MagGlassCall();
            }
        }
        /// <summary>
        /// Configuração da lupa
        /// </summary>
        /// <param name="Elliptical">Se for elíptico true</param>
        /// <param name="iSize">Tamanho da lupa</param>
        /// <param name="Zoom">Zoom da lupa</param>
        /// <param name="command">Processamento a ser utilizado</param>
        private void MagGlassSetting(bool Elliptical, int iSize, int Zoom, string command)
        {
            mag = new MagnifierTool();
            mag.Size = new Size(iSize, iSize);
            mag.Zoom = Zoom;
            mag.UseEllipticalOutline = Elliptical;
            // Commands are compared case-insensitively. An unrecognised command, such as "Normal",
            // leaves the magnifier without a processing command.
            if (command.ToLower().Equals("colorize"))
            {
                Colorize Color = new Colorize();
                mag.ProcessingCommand = Color;
            }
            else if (command.ToLower().Equals("invert"))
            {
                mag.ProcessingCommand = new InvertCommand();
            }
            else if (command.ToLower().Equals("highcontrast"))
            {
                mag.ProcessingCommand = new ChangeBrightnessContrastCommand(0, 100);
            }
            else if (command.ToLower().Equals("light"))
            {
                mag.ProcessingCommand = new ChangeHueSaturationLuminanceCommand(0, 0, 40);
            }
            ActiveViewer.VisualTool = null;
            // The annotation visual tool is kept in the composite so annotations remain handled
            // alongside the magnifier.
            ActiveViewer.VisualTool = new CompositeVisualTool(new VisualTool[] { mag, ActiveViewer.AnnotationVisualTool});
        }

        private void btnMagGlassSizeZoom_Click(object sender, EventArgs e)
        {
            // Only the submenu named after the clicked button is shown. A button with any other
            // name hides both.
            mncbMagGlassSize.Visible = (sender as Button).Name.Equals("btnMagGlassSize");
            mncbMagGlassZoom.Visible = (sender as Button).Name.Equals("btnMagGlassZoom");

            // If the menu would run past the bottom of the primary screen's working area, it opens
            // above the button instead. It is always anchored to btnMagGlassSize.
            if (rbtAnnCurve.PointToScreen(new Point(btnMagGlassSize.Left, btnMagGlassSize.Bottom)).Y + cmnuMagGlassSizeZoom.Size.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                cmnuMagGlassSizeZoom.Show(btnMagGlassSize, new Point(0, -cmnuMagGlassSizeZoom.Size.Height));
                return;
            }
            cmnuMagGlassSizeZoom.Show(btnMagGlassSize, new Point(0, btnMagGlassSize.Height));
        }
        /// <summary>
        /// Configuração lupa de espionagem
        /// </summary>
        /// <param name="Elliptical">Se for elíptico true</param>
        /// <param name="iSize">Tamanho da lupa</param>
        /// <param name="Zoom">Zoom da lupa</param>
        private void SpyGlassSetting(bool Elliptical, int iSize, int Zoom)
        {
            // Unlike MagGlassSetting, no processing command is set, so the magnifier shows the
            // image unfiltered.
            mag = new MagnifierTool();
            mag.Size = new Size(iSize, iSize);
            mag.Zoom = Zoom;
            mag.UseEllipticalOutline = Elliptical;
            ActiveViewer.VisualTool = null;
            ActiveViewer.VisualTool = new CompositeVisualTool(new VisualTool[] { mag, ActiveViewer.AnnotationVisualTool });
        }
        #region [Opções da lupa]
        /// <summary>
        /// Verifica se a opção da lupa de alto contraste foi selecionada
        /// </summary>
        private void rbtMagGlassHighContrast_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                // The tag values "HighContrast", "Invert", "Colorize" and "Light" match the
                // commands MagGlassSetting recognises. "Normal" matches none of them.
                ActiveViewer.Tag = "HighContrast";
                MagGlassCall();
            }
        }
        /// <summary>
        /// Verifica se a opção da lupa de invertida foi selecionada
        /// </summary>
        private void rbtMagGlassInvert_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                ActiveViewer.Tag = "Invert";
                MagGlassCall();
            }
        }
        /// <summary>
        /// Verifica se a opção da lupa de colorir foi selecionada
        /// </summary>
        private void rbtMagGlassColorize_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                ActiveViewer.Tag = "Colorize";
                MagGlassCall();
            }
        }
        /// <summary>
        /// Verifica se a opção da lupa normal foi selecionada
        /// </summary>
        private void rbtMagGlassNormal_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                ActiveViewer.Tag = "Normal";
                MagGlassCall();
            }
        }
        /// <summary>
        /// Verifica se a opção da lupa com luz foi selecionada
        /// </summary>
        private void rbtMagGlassSpot_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                ActiveViewer.Tag = "Light";
                MagGlassCall();
            }
        }

        #endregion

        /// <summary>
        /// Executa opções de acordo com a aba selecionada
        /// </summary>
        private void tbTools_TabIndexChanged(object sender, EventArgs e)
        {
            // Empty annotations are removed on every tab change, before any tool is set up.
            CleanZeroAnnotations();
            // The tab handling below runs only when bit 0x100 of App_Version is set. Otherwise a
            // tab change only clears empty annotations.
            if ((dmConfig.dmApplication.App_Version & 0X100) == 0X100)
            {
                // Definir o tipo de Ferramenta a ser usada
                if (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpAnnotation"))
                {
                    SetActionDefault(false);
                    //Forçando voltar para as anotaçẽos caso esteja no modo de Cropping
                    if ((ActiveViewer.VisualTool).ToString().Contains("Crop selection"))
                    {                        
                        ActiveViewer.VisualTool = null;
                        ActiveViewer.VisualTool = new CompositeVisualTool(new VisualTool[] { ActiveViewer.AnnotationVisualTool, ActiveViewer.AnnotationSelectionTool });
                        ActiveViewer.AnnotationInteractionMode = AnnotationInteractionMode.Author;
                    }

                    // Passes a null EventArgs to reapply the current width. The handler reads only
                    // the sender.
                    nudLargura_ValueChanged(nudLargura, null);                                        
                    // Unchecks and then checks again so CheckedChanged fires even when the button
                    // was already checked. This sets the tool up again.
                    rbtAnnLine.Checked = false;
                    rbtAnnLine.Checked = true;
                }
                else if (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpRule"))
                {
                    SetActionDefault(false);
                    ActiveViewer.VisualTool = null;
                    ActiveViewer.VisualTool = new CompositeVisualTool(new VisualTool[] { ActiveViewer.AnnotationVisualTool, ActiveViewer.AnnotationSelectionTool });
                    ActiveViewer.AnnotationInteractionMode = AnnotationInteractionMode.Author;
                    nudLarguraRuler_ValueChanged(nudLarguraRuler, null);
                    // Unchecks and then checks again so the ruler tool is set up even if it was
                    // already selected.
                    rbtAnnRuler.Checked = false;
                    rbtAnnRuler.Checked = true;
                }
                else if (tbTools.TabPages[tbTools.SelectedIndex].Name.Equals("tbpZoom"))
                {
                    SetActionDefault(false);
                    // View mode keeps annotations from being edited while the magnifier is in use.
                    ActiveViewer.AnnotationInteractionMode = AnnotationInteractionMode.View;
                    // Unchecks and then checks again so the magnifier is rebuilt on every entry
                    // into the zoom tab.
                    rbtMagGlassCircle.Checked = false;
                    rbtMagGlassCircle.Checked = true;

                }
                else
                {
                    // Leaving the tool tabs keeps the markings. The focused image's annotations
                    // are written to an XMP stream at the image resolution, the collection is
                    // cleared and disposed, and the copy is reloaded. Serializing must come before
                    // ClearAndDisposeItems, or the data would be gone.
                    SetActionDefault(true);
                    //Cancel annotation building
                    ActiveViewer.CancelAnnotationBuilding();
                    ActiveViewer.AnnotationInteractionMode = AnnotationInteractionMode.View;
                    if (ActiveViewer.IsAnnotationBuilding)
                        ActiveViewer.CancelAnnotationBuilding();
                    MemoryStream ms = new MemoryStream();

                    try
                    {
                        System.Runtime.Serialization.IFormatter serializer = null;
                        serializer = new AnnotationVintasoftXmpFormatter();
                        serializer = new AnnotationVintasoftXmpFormatter(ActiveViewer.Image.Resolution);
                        serializer.Serialize(ms, ActiveViewer.AnnotationDataController[ActiveViewer.FocusedIndex]);
                        // Rewinds the stream so AddFromStream reads from the start.
                        ms.Position = 0;

                        AnnotationDataCollection _annotationCollectionNotUse = ActiveViewer.AnnotationDataCollection;

                        _annotationCollectionNotUse.ClearAndDisposeItems();
                        ActiveViewer.ResumeLayout();
                        ActiveViewer.Invalidate();
                        ActiveViewer.VisualTool = visualToolIni;

                        // Reloads only if something was written to the stream.
                        if (ms.Length > 0)
                           ActiveViewer.AnnotationDataCollection.AddFromStream(ms, ActiveViewer.Image.Resolution);

                        // Ends in None mode, so the restored markings are not editable after
                        // leaving the tools.
                        ActiveViewer.AnnotationInteractionMode = AnnotationInteractionMode.None;
                        ActiveViewer.ResumeLayout();
                        ActiveViewer.Invalidate();
                    }
                    finally
                    {
                        if (ms != null)
                            ms.Dispose();
                    }
                }
            }
        }

        private void ResetViewer()
        {            
        }

        /// <summary>
        /// Ajusta a viewer, para quando for ajustar os desenhos de geometria não ficar nulo e causar erro.
        /// </summary>
        private void CleanZeroAnnotations()
        {
            // Walks backwards so that removing an item does not shift the indices still to be
            // visited. Any annotation whose location is (0,0) is removed, whatever its size.
            for (int i = ActiveViewer.AnnotationDataCollection.Count - 1; i >= 0; i--)
            {               
                    if (ActiveViewer.AnnotationDataCollection[i].Size == new SizeF(0f, 0f) && ActiveViewer.AnnotationDataCollection[i].Location == new PointF(0f, 0f))
                    {
                        ActiveViewer.AnnotationDataCollection.Remove(ActiveViewer.AnnotationDataCollection[i]);
                    }
                    else if (ActiveViewer.AnnotationDataCollection[i].Location.IsEmpty)
                    {
                        ActiveViewer.AnnotationDataCollection.Remove(ActiveViewer.AnnotationDataCollection[i]);
                    }                
            }
        }

        /// <summary>
        /// Verifica se a opção de polyruler foi selecionada ou não
        /// </summary>
        private void rbtAnnPolyRuler_CheckedChanged(object sender, EventArgs e)
        {
            CleanZeroAnnotations();
            // Ignores senders that are not radio buttons, and buttons being unchecked.
            if (((sender as RadioButton) != null) && (sender as RadioButton).Checked)
            {
                SetActionDefault(false);
                BuildAnnotation(RulersName);
            }
        }

        private void rbtAnnCrossRuler_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Carrega a fonte e apresenta em um testo das anotações
        /// </summary>
        private void btnAnnFont_Click(object sender, EventArgs e)
        {
            FontDialog Fnt = new FontDialog();
            Fnt.ShowEffects = true;
            // The colour choice is shown and stored only for btnAnnFont. For other buttons the
            // dialog's colour is not used. Even so, all four colour controls are reset to
            // DefaultFontCellColor.
            Fnt.ShowColor = (sender as Button).Name == btnAnnFont.Name;
            // Style flags are OR-ed together. Regular is zero, so unset flags add nothing; bold
            // plus italic gives Bold|Italic.
            Fnt.Font = new System.Drawing.Font(DefaultFontCell.FamilyName, DefaultFontCell.Size,                                      
                                      (System.Drawing.FontStyle)((DefaultFontCell.Bold ? FontStyle.Bold : FontStyle.Regular)|
                                      (DefaultFontCell.Italic ? FontStyle.Italic : FontStyle.Regular)|
                                      (DefaultFontCell.Strikeout ? FontStyle.Strikeout : FontStyle.Regular)|
                                      (DefaultFontCell.Underline ? FontStyle.Underline : FontStyle.Regular)),
                                         GraphicsUnit.Point);
            if ((sender as Button).Name == btnAnnFont.Name)
                Fnt.Color = DefaultFontCellColor;
            else
                Fnt.Color = pnlColorRuler.BackColor;
            if (Fnt.ShowDialog() == DialogResult.OK)
            {
                if ((sender as Button).Name == btnAnnFont.Name)
                    DefaultFontCellColor = Fnt.Color;

                //Colocando a fonte default das células para que apareça em tela
                DefaultFontCell = new AnnotationFont(Fnt.Font.FontFamily.Name, Fnt.Font.Size,
                                          Fnt.Font.Bold, Fnt.Font.Italic, Fnt.Font.Strikeout, Fnt.Font.Underline, AnnotationFontUnit.Point);

                _mvImgProcessed.Font = Fnt.Font;

                //Alterando a cor referente a estas anotações
                pnlAnnColor.BackColor = DefaultFontCellColor;
                pnlColorRuler.BackColor = DefaultFontCellColor;
                btnAnnColor.BackColor = DefaultFontCellColor;
                btnColorRuler.BackColor = DefaultFontCellColor;

                // Applies the new font and colour to the focused annotation. A null focus changes
                // nothing.
                SetDefaultCell(ActiveViewer.FocusedAnnotationData);
            }
        }

        /// <summary>
        /// Seta as configurações default para uma anotação
        /// </summary>
        /// <param name="data">anotação</param>
        private void SetDefaultCell(AnnotationData data)
        {
            // A null annotation is ignored.
            if (data != null)
            {
                //Configuração padrão de um campo fundo
                data.FillBrush = new AnnotationSolidBrush(Color.Transparent);
                //Verificando se a célula contem propriedade de linha de régua
                if (data is RulerAnnotationData)
                {
                    //Configurando a fonte do elemento
                    (data as RulerAnnotationData).Font = DefaultFontCell;
                    //Configurando a cor da anotação
                    (data as RulerAnnotationData).ForeColor = DefaultFontCellColor;
                }
                // The type checks are separate ifs, not else-ifs, so an annotation matching
                // several types gets every matching block.
                if (data is RulersAnnotationData)
                {
                    //Configurando a fonte do elemento
                    (data as RulersAnnotationData).Font = DefaultFontCell;
                    //Configurando a cor da anotação
                    (data as RulersAnnotationData).ForeColor = DefaultFontCellColor;
                }
                if (data is AngleAnnotationData)
                {
                    //Configurando a fonte do elemento
                    (data as AngleAnnotationData).Font = DefaultFontCell;
                    //Configurando a cor da anotação
                    (data as AngleAnnotationData).ForeColor = DefaultFontCellColor;
                }


                if (data is TextAnnotationData)
                {
                    //Removendo a borda
                    (data as TextAnnotationData).Border = false;

                    //Configurando a fonte do elemento
                    (data as TextAnnotationData).Font = DefaultFontCell;

                    //Configurando um fundo transparente
                    (data as TextAnnotationData).FillBrush = new AnnotationSolidBrush(Color.Transparent);

                    //Configurando a cor da fonte
                    (data as TextAnnotationData).FontBrush = new AnnotationSolidBrush(DefaultFontCellColor);
                }
                //Celula de texto livre
                if (data is FreeTextAnnotationData)
                {
                    //Configurando a fonte do elemento
                    (data as FreeTextAnnotationData).Font = DefaultFontCell;

                    //Configurando um fundo transparente
                    (data as FreeTextAnnotationData).FillBrush = new AnnotationSolidBrush(Color.Transparent);

                    //Configurando a cor da fonte
                    (data as FreeTextAnnotationData).FontBrush = new AnnotationSolidBrush(DefaultFontCellColor);
                    //Configurando a cor da linha de chamada
                    (data as FreeTextAnnotationData).LeaderOutline.Color = DefaultFontCellColor;
                }
                // Runs after the transparent fill set above, so highlights end up semi-transparent
                // yellow. Moving it earlier would lose that fill.
                if (data is HighlightAnnotationData)
                {
                    //Celula de destaque com fundo amarelo semitransparente
                    data.FillBrush = new AnnotationSolidBrush(Color.FromArgb(50, Color.Yellow));
                }


                //Definindo a cor do outline das celulas
                data.Outline.Color = DefaultFontCellColor;
                //definindo a largura do outline das celulas
                data.Outline.Width = DefaultWidthLineCell;
            }
        }

        /// <summary>
        /// Mostra o dialog
        /// </summary>
        /// <param name="Dialog">Dialog a ser usado</param>
        /// <returns>Dialog</returns>
        private DialogResult ShowViewerDialogs(Form Dialog)
        {
            // Passing this as owner makes the dialog modal over this form.
            return Dialog.ShowDialog(this);
        }

        #endregion

        public int SearchForFirstSelected()
        {            
           return 0;            
        }
    }
}
