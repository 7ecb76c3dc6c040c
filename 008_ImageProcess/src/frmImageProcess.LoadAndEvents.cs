using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DataBase;
using FreeImageAPI;
using InternalDefault;
using NorbeNex;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.UI.VisualTools;

namespace ImageProcess
{
    /// <summary>
    /// Formulário de processamento da imagem: construtor, campos e membros que as demais partes usam.
    /// </summary>
    public partial class frmImageProcess : Form
    {
        #region Constantes

        // Nomes das anotações que BuildAnnotation/GetAnnotation reconhecem.
        const string RectangleButtonName = "Rectangle";
        const string EllipseButtonName = "Ellipse";
        const string HighlightName = "Highlight";
        const string TextHighlightName = "TextHighlight";
        const string TextName = "Text";
        const string StickyNoteName = "StickyNote";
        const string FreeTextName = "FreeText";
        const string RubberStampName = "RubberStamp";
        const string LinkName = "Link";
        const string ArrowName = "Arrow";
        const string DoubleArrowName = "DoubleArrow";
        const string LineName = "Line";
        const string LinesName = "Lines";
        const string LinesWithInterpolationName = "LinesWithInterpolation";
        const string FreehandLinesName = "FreehandLines";
        const string PolygonName = "Polygon";
        const string PolygonWithInterpolationName = "PolygonWithInterpolation";
        const string FreehandPolygonName = "FreehandPolygon";
        const string RulerName = "Ruler";
        const string RulersName = "Rulers";
        // Também é o nome da propriedade de ângulo do RotateCommand (OptionProperties).
        const string AngleName = "Angle";

        // Distância vertical entre as linhas do diálogo de opções: linha de rótulo/caixa e grupo de barra.
        const int SEPARETE_POS = 25;
        const int SEPARETE_GROUP_POS = 55;

        #endregion

        #region Campos

        AnnotationViewer _mvImgOriginal;
        AnnotationViewer _mvImgProcessed;
        FreeImageBitmap fImgAtual;
        VintasoftImage imgOriginal;
        MagnifierTool mag;
        VisualTool visualToolIni;
        AnnotationFont DefaultFontCell;
        Color DefaultFontCellColor = Color.Yellow;
        int DefaultWidthLineCell = 3;
        List<UndoRedo> lstUndoImage = new List<UndoRedo>();
        List<UndoRedo> lstRedoImage = new List<UndoRedo>();
        AnnotationDataCollection annDC;
        AnnotationData _focusedAnnotationData;
        ImagemBD _imagemBD;
        Anotacao _anotacao;
        ProcessingCommandBase LastCommand;
        DMConfig dmConfig;
        DMImageProcess dmImageProcess;
        // Posição e valores iniciais do arraste de brilho/contraste com o mouse.
        Point? _dragStart;
        int _dragBrightness, _dragContrast;

        #endregion

        #region Propriedades

        /// <summary>Viewer da imagem de trabalho (onde se desenha e mede).</summary>
        public AnnotationViewer ActiveViewer { get { return _mvImgProcessed; } }

        /// <summary>Viewer da imagem gravada; o Tag guarda a base dos ajustes de brilho, contraste e gamma.</summary>
        public AnnotationViewer ActiveViewerOriginal { get { return _mvImgOriginal; } }

        public AnnotationViewer Viewer { get { return _mvImgProcessed; } }

        #endregion

        #region Construtor

        /// <summary>
        /// Abre a imagem idImagem do paciente idPaciente; thumbnails são as miniaturas da galeria, cada uma com o
        /// ID_Imagem no Tag.
        /// </summary>
        public frmImageProcess(int idPaciente, int idImagem, Image[] thumbnails)
        {
            InitializeComponent();

            dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
            dmImageProcess = dmConfig.dmImageProcess;

            _imagemBD = new ImagemBD();
            _imagemBD.GetImagemBD(idPaciente, idImagem);
            _anotacao = new Anotacao();
            _anotacao.SelecionarImagem(idPaciente, idImagem);
            imgOriginal = _imagemBD.ImagemEx.GetVImage();

            LoadImages();
            LoadViewers();
            LoadAnnotation(_anotacao.Anotacao_File, ActiveViewer);

            splitImage.Panel1Collapsed = !dmImageProcess.ShowImageOriginal;
            pnlGallery.Visible = dmImageProcess.ShowImageGallery;

            LoadCommandButtons();
            LoadReceitaButtons();
            if (dmImageProcess.ShowImageGallery && thumbnails != null)
            {
                if (General.TabletView)
                    LoadGalleryTablet(thumbnails, idImagem);
                else
                    LoadGallery(thumbnails, idImagem);
            }
            if (General.TabletView)
                LoadFiltersTablet();
            SetTabletViewer();

            mncbMagGlassSize.SelectedIndex = 1;
            mncbMagGlassZoom.SelectedIndex = 1;
            mncbMagGlassSize.SelectedIndexChanged += (s, e) => MagGlassCall();
            mncbMagGlassZoom.SelectedIndexChanged += (s, e) => MagGlassCall();
            LinkFineAdjust(hscrBrightness, nudBrightness);
            LinkFineAdjust(hscrContrast, nudContrast);
            LinkFineAdjust(hscrGamma, nudGamma);

            // Sem ferramenta escolhida, arrastar o mouse sobre a imagem ajusta brilho e contraste.
            SetActionDefault(true);
            ActiveViewerUpdateInfo();
        }

        #endregion

        #region Carga

        /// <summary>Botões de efeitos e filtros (flwBasic), um por comando de CommandNamespace.</summary>
        private void LoadCommandButtons()
        {
            ResourceManager rm = ImageProcess.Properties.Resources.ResourceManager;
            foreach (clsLUT.eTypesLUT lut in Enum.GetValues(typeof(clsLUT.eTypesLUT)))
            {
                ToolStripMenuItem item = new ToolStripMenuItem(lut.ToString()) { Tag = lut };
                item.Click += (s, e) => cmnuColorize.Tag = (s as ToolStripItem).Tag;
                cmnuColorize.Items.Add(item);
            }
            cmnuColorize.Tag = clsLUT.eTypesLUT.Jet;

            foreach (CommandNamespace cmdNamespace in CommandNamespace.Namespaces)
            {
                cmbBasic.Items.Add(cmdNamespace);
                foreach (CommandProperties prop in cmdNamespace.Properties)
                {
                    Button bt = NewFilterButton(rm.GetObject(prop.IconName) as Bitmap);
                    bt.Name = "btn_" + prop.IconName;
                    bt.Tag = prop;
                    toolTip1.SetToolTip(bt, prop.ToString());
                    bt.Click += new EventHandler(btnCommand_Click);
                    // O falso colorido escolhe a tabela de cores pelo menu do botão direito.
                    if (prop.Type == typeof(Colorize))
                        bt.ContextMenuStrip = cmnuColorize;
                    flwBasic.Controls.Add(bt);
                }
            }
            cmbBasic.SelectedIndex = 0;
        }

        /// <summary>Botões de receitas (flwSpecial), um por receita padrão.</summary>
        private void LoadReceitaButtons()
        {
            ResourceManager rm = ImageProcess.Properties.Resources.ResourceManager;
            foreach (DataRowView row in new Receita().SelecionarPadrao())
            {
                string icone = row["icone"].ToString();
                Button bt = NewFilterButton(rm.GetObject(icone) as Bitmap);
                bt.Name = "btnReceita" + row["id"];
                bt.Tag = new ReceitaButton(Convert.ToInt32(row["id"]), icone);
                toolTip1.SetToolTip(bt, row["descricao"].ToString());
                bt.Click += new EventHandler(btnReceita_Click);
                flwSpecial.Controls.Add(bt);
            }
        }

        private Button NewFilterButton(Bitmap icon)
        {
            Button bt = new Button();
            bt.Size = new Size(52, 52);
            bt.FlatStyle = FlatStyle.Flat;
            bt.FlatAppearance.BorderSize = 0;
            bt.BackgroundImage = icon;
            bt.BackgroundImageLayout = ImageLayout.Stretch;
            bt.MouseDown += new MouseEventHandler(Buttons_Tip_MouseDown);
            return bt;
        }

        /// <summary>Galeria (desktop): um ImgButton por miniatura, já selecionado o da imagem aberta.</summary>
        private void LoadGallery(Image[] thumbnails, int idImagem)
        {
            foreach (Image thumb in thumbnails)
            {
                ImgButton bt = new ImgButton();
                bt.BackgroundImage = thumb;
                bt.BackgroundImageLayout = ImageLayout.Zoom;
                bt.Tag = thumb.Tag;
                bt.Click += new EventHandler(btnImage_Click);
                bt.Leave += new EventHandler(btnImage_Leave);
                flpGallery.Controls.Add(bt);
                if (thumb.Tag is int && (int)thumb.Tag == idImagem)
                    bt.Selected = true;
            }
        }

        /// <summary>Galeria (tablet, WPF): ehwGallery com um ucImageButtonWPF por miniatura.</summary>
        private void LoadGalleryTablet(Image[] thumbnails, int idImagem)
        {
            ElementHostWrapPanel ehw = new ElementHostWrapPanel();
            ehw.Name = "ehwGallery";
            pnlGallery.Controls.Add(ehw);
            foreach (Image thumb in thumbnails)
            {
                ucImageButtonWPF bt = new ucImageButtonWPF();
                bt.ImageButton.Source = General.ImageToImageSource(thumb);
                bt.Tag = thumb.Tag;
                bt.Button.Click += btnImage_Click;
                ehw.AddControl(bt);
                if (thumb.Tag is int && (int)thumb.Tag == idImagem)
                    bt.Selected = true;
            }
        }

        /// <summary>Filtros (tablet, WPF): ehBasic com um ucTitleButtonWPF por comando.</summary>
        private void LoadFiltersTablet()
        {
            System.Windows.Forms.Integration.ElementHost ehBasic = new System.Windows.Forms.Integration.ElementHost();
            ehBasic.Name = "ehBasic";
            ehBasic.Dock = DockStyle.Fill;
            ucWrapPanelWPF wrap = new ucWrapPanelWPF();
            ehBasic.Child = wrap;
            tbpBasicTabletViewer.Controls.Add(ehBasic);
            foreach (CommandNamespace cmdNamespace in CommandNamespace.Namespaces)
                foreach (CommandProperties prop in cmdNamespace.Properties)
                {
                    ucTitleButtonWPF bt = new ucTitleButtonWPF();
                    bt.Texto = prop.ToString();
                    bt.ucToolTip = prop.ToString();
                    bt.Tag = prop;
                    bt.ButtonClicked += (s, e) => btnCommand_Click(s, e);
                    wrap.wrapPanel.Children.Add(bt);
                }
        }

        /// <summary>Mantém a caixa numérica de ajuste fino e a barra com o mesmo valor.</summary>
        private void LinkFineAdjust(HScrollBar bar, NumericUpDown nud)
        {
            bar.ValueChanged += (s, e) => nud.Value = bar.Value;
            nud.ValueChanged += (s, e) => bar.Value = (int)nud.Value;
        }

        #endregion

        #region Métodos que as partes chamam

        /// <summary>Zoom que faz a imagem de trabalho caber no painel; a original é sempre ajustada ao painel.</summary>
        private void SetScale()
        {
            if (_mvImgProcessed == null || _mvImgProcessed.Image == null)
                return;
            float zoom = Math.Min((float)splitImage.Panel2.ClientSize.Width / ActiveViewer.Image.Width,
                                  (float)splitImage.Panel2.ClientSize.Height / ActiveViewer.Image.Height) * 100;
            if (zoom > 0)
                ActiveViewer.Zoom = zoom;
            ActiveViewerOriginal.SizeMode = ImageSizeMode.BestFit;
        }

        /// <summary>Mostra no título o tamanho e o zoom da imagem de trabalho e redesenha os viewers.</summary>
        private void ActiveViewerUpdateInfo()
        {
            if (ActiveViewer.Image != null)
                Text = string.Format("{0} - {1} x {2} - {3:0}%", MultiLang.ml.ml_string(191, "Processamento de imagem"),
                    ActiveViewer.Image.Width, ActiveViewer.Image.Height, ActiveViewer.Zoom);
            ActiveViewer.Invalidate();
            ActiveViewerOriginal.Invalidate();
        }

        /// <summary>
        /// Volta brilho, contraste e gamma ao neutro sem reprocessar a imagem, e desmarca a imagem como ajustada,
        /// para que o próximo ajuste volte a guardar um passo de desfazer.
        /// </summary>
        private void ResetGammaContrastBrightness()
        {
            hscrBrightness.ValueChanged -= hscrBrightness_ValueChanged;
            hscrContrast.ValueChanged -= hscrContrast_ValueChanged;
            hscrGamma.ValueChanged -= hscrGamma_ValueChanged;
            try
            {
                hscrBrightness.Value = 0;
                hscrContrast.Value = 0;
                hscrGamma.Value = 100;
            }
            finally
            {
                hscrBrightness.ValueChanged += hscrBrightness_ValueChanged;
                hscrContrast.ValueChanged += hscrContrast_ValueChanged;
                hscrGamma.ValueChanged += hscrGamma_ValueChanged;
            }
            hscrGamma.Tag = hscrGamma.Value;
            hscrContrast.Tag = hscrContrast.Value;
            hscrBrightness.Tag = hscrBrightness.Value;
            if (_imagemBD != null && _imagemBD.Imagem != null)
                _imagemBD.Imagem.Tag = null;
        }

        /// <summary>Liga a lupa com a forma, o tamanho e o zoom escolhidos e o efeito guardado no Tag do viewer.</summary>
        private void MagGlassCall()
        {
            int size = mncbMagGlassSize.SelectedItem != null ? Convert.ToInt32(mncbMagGlassSize.SelectedItem) : 150;
            int zoom = mncbMagGlassZoom.SelectedItem != null ? Convert.ToInt32(mncbMagGlassZoom.SelectedItem) : 200;
            MagGlassSetting(rbtMagGlassCircle.Checked, size, zoom, ActiveViewer.Tag as string ?? "Normal");
        }

        /// <summary>Miniaturas gravadas durante a edição, cada uma com o ID_Imagem no Tag.</summary>
        public List<Image> GetChanged()
        {
            List<Image> lstChanged = new List<Image>();
            foreach (Control ctrl in flpGallery.Controls)
            {
                ImgButton bt = ctrl as ImgButton;
                if (bt != null && bt.Changed && bt.BackgroundImage != null)
                {
                    bt.BackgroundImage.Tag = bt.Tag;
                    lstChanged.Add(bt.BackgroundImage);
                }
            }
            return lstChanged;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Roda um passo de edição guardando antes o desfazer. As anotações seguem para a nova imagem, e o
        /// resultado passa a ser a base dos ajustes de brilho, contraste e gamma.
        /// </summary>
        private void ApplyStep(Action step)
        {
            AnnotationDataCollection anns = (AnnotationDataCollection)ActiveViewer.AnnotationDataCollection.Clone();
            addUndo(ActiveViewer.Image.Clone(), AnnotationToStream(anns));
            VintasoftImage before = ActiveViewer.Image;
            step();
            if (ActiveViewer.Image != before && ActiveViewer.AnnotationDataCollection.Count == 0)
                ActiveViewer.AnnotationDataCollection.AddRange(((AnnotationDataCollection)anns.Clone()).ToArray());
            ResetGammaContrastBrightness();
            ActiveViewerOriginal.Tag = ActiveViewer.Image.Clone();
            SetflptUpdate(true);
            ActiveViewerUpdateInfo();
        }

        /// <summary>Botão de efeito ou filtro: roda o comando do Tag (CommandProperties).</summary>
        private void btnCommand_Click(object sender, EventArgs e)
        {
            CommandProperties prop = (CommandProperties)(sender is Control ? (sender as Control).Tag : GetTagTablet(sender));
            ProcessingCommandBase command = (ProcessingCommandBase)Activator.CreateInstance(prop.Type);
            object button = sender;
            ApplyStep(() => Run(command, prop.HasDialog, ref button));
            LastCommand = command;
        }

        private object GetTagTablet(object sender)
        {
            return (sender as System.Windows.FrameworkElement).Tag;
        }

        /// <summary>
        /// Botão de receita: prepara a receita do Tag (ReceitaButton) e a executa na imagem. Com "Opções" marcado,
        /// os parâmetros da receita são ajustados antes num diálogo.
        /// </summary>
        private void btnReceita_Click(object sender, EventArgs e)
        {
            ReceitaButton receitaButton = (ReceitaButton)(sender as Control).Tag;
            Receita receita = new Receita();
            receita.ID = receitaButton.ID_Receita;
            List<ReceitaCommand> lista = receita.receitaParams;
            if (chkOptionsSpecial.Checked)
            {
                frmOptions options = CreateDefaultOptions(lista);
                if (options != null)
                {
                    using (options)
                    {
                        if (options.ShowDialog(this) != DialogResult.OK)
                            return;
                        foreach (ReceitaCommand cmd in lista)
                            foreach (ReceitaParams param in cmd.cmdParams)
                            {
                                object value = options.ObjectValue("trb_" + param.ParamName) ?? options.ObjectValue("chk_" + param.ParamName);
                                PropertyInfo property = cmd.command.GetType().GetProperty(param.ParamName);
                                if (value != null && property != null && property.CanWrite && !property.PropertyType.IsEnum)
                                {
                                    param.ParamValue = Convert.ChangeType(value, param.ParamValue.GetType());
                                    property.SetValue(cmd.command, Convert.ChangeType(value, property.PropertyType), null);
                                }
                            }
                    }
                }
            }
            ApplyStep(() => ActiveViewer.Image = receita.ExecutaReceita(ActiveViewer.Image.Clone()));
        }

        /// <summary>Arrastar com o botão esquerdo: na horizontal muda o contraste, na vertical o brilho.</summary>
        private void ActiveViewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            _dragStart = e.Location;
            _dragBrightness = hscrBrightness.Value;
            _dragContrast = hscrContrast.Value;
        }

        private void ActiveViewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart == null || e.Button != MouseButtons.Left)
                return;
            hscrContrast.Value = Math.Max(hscrContrast.Minimum, Math.Min(hscrContrast.Maximum, _dragContrast + (e.X - _dragStart.Value.X) / 2));
            hscrBrightness.Value = Math.Max(hscrBrightness.Minimum, Math.Min(hscrBrightness.Maximum, _dragBrightness - (e.Y - _dragStart.Value.Y) / 2));
        }

        private void ActiveViewer_MouseUp(object sender, MouseEventArgs e)
        {
            _dragStart = null;
        }

        #endregion
    }
}
