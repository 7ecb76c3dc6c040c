namespace Template
{
    partial class ucViewerLayout
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucViewerLayout));
            this.cmsAnnotationImage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmRotacao = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.rotação90ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.espelhoVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.espelhoHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.efeitosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.falsoColoridoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inversãoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.altoContrasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.luzToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.apagarDelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adicionarBordaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borda1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borda2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borda3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borda4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsAnnotationEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmUndoAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCutAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopyAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPasteAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.trazerParaFrenteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enviarParaTrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._Viewer = new Vintasoft.Imaging.Annotation.UI.AnnotationViewer();
            this.cmsAnnotationImage.SuspendLayout();
            this.cmsAnnotationEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsAnnotationImage
            // 
            this.cmsAnnotationImage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRotacao,
            this.efeitosToolStripMenuItem,
            this.toolStripMenuItem2,
            this.apagarDelToolStripMenuItem,
            this.adicionarBordaToolStripMenuItem});
            this.cmsAnnotationImage.Name = "cmsAnnotationImage";
            resources.ApplyResources(this.cmsAnnotationImage, "cmsAnnotationImage");
            // 
            // tsmRotacao
            // 
            this.tsmRotacao.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.rotação90ToolStripMenuItem,
            this.espelhoVerticalToolStripMenuItem,
            this.espelhoHorizontalToolStripMenuItem});
            this.tsmRotacao.Name = "tsmRotacao";
            resources.ApplyResources(this.tsmRotacao, "tsmRotacao");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // rotação90ToolStripMenuItem
            // 
            this.rotação90ToolStripMenuItem.Name = "rotação90ToolStripMenuItem";
            resources.ApplyResources(this.rotação90ToolStripMenuItem, "rotação90ToolStripMenuItem");
            this.rotação90ToolStripMenuItem.Click += new System.EventHandler(this.rotação90ToolStripMenuItem_Click);
            // 
            // espelhoVerticalToolStripMenuItem
            // 
            this.espelhoVerticalToolStripMenuItem.Name = "espelhoVerticalToolStripMenuItem";
            resources.ApplyResources(this.espelhoVerticalToolStripMenuItem, "espelhoVerticalToolStripMenuItem");
            this.espelhoVerticalToolStripMenuItem.Click += new System.EventHandler(this.espelhoVerticalToolStripMenuItem_Click);
            // 
            // espelhoHorizontalToolStripMenuItem
            // 
            this.espelhoHorizontalToolStripMenuItem.Name = "espelhoHorizontalToolStripMenuItem";
            resources.ApplyResources(this.espelhoHorizontalToolStripMenuItem, "espelhoHorizontalToolStripMenuItem");
            this.espelhoHorizontalToolStripMenuItem.Click += new System.EventHandler(this.espelhoHorizontalToolStripMenuItem_Click);
            // 
            // efeitosToolStripMenuItem
            // 
            this.efeitosToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.falsoColoridoToolStripMenuItem,
            this.inversãoToolStripMenuItem,
            this.altoContrasteToolStripMenuItem,
            this.luzToolStripMenuItem});
            this.efeitosToolStripMenuItem.Name = "efeitosToolStripMenuItem";
            resources.ApplyResources(this.efeitosToolStripMenuItem, "efeitosToolStripMenuItem");
            // 
            // falsoColoridoToolStripMenuItem
            // 
            this.falsoColoridoToolStripMenuItem.Name = "falsoColoridoToolStripMenuItem";
            resources.ApplyResources(this.falsoColoridoToolStripMenuItem, "falsoColoridoToolStripMenuItem");
            this.falsoColoridoToolStripMenuItem.Click += new System.EventHandler(this.falsoColoridoToolStripMenuItem_Click);
            // 
            // inversãoToolStripMenuItem
            // 
            this.inversãoToolStripMenuItem.Name = "inversãoToolStripMenuItem";
            resources.ApplyResources(this.inversãoToolStripMenuItem, "inversãoToolStripMenuItem");
            this.inversãoToolStripMenuItem.Click += new System.EventHandler(this.inversãoToolStripMenuItem_Click);
            // 
            // altoContrasteToolStripMenuItem
            // 
            this.altoContrasteToolStripMenuItem.Name = "altoContrasteToolStripMenuItem";
            resources.ApplyResources(this.altoContrasteToolStripMenuItem, "altoContrasteToolStripMenuItem");
            this.altoContrasteToolStripMenuItem.Click += new System.EventHandler(this.altoContrasteToolStripMenuItem_Click);
            // 
            // luzToolStripMenuItem
            // 
            this.luzToolStripMenuItem.Name = "luzToolStripMenuItem";
            resources.ApplyResources(this.luzToolStripMenuItem, "luzToolStripMenuItem");
            this.luzToolStripMenuItem.Click += new System.EventHandler(this.luzToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // apagarDelToolStripMenuItem
            // 
            this.apagarDelToolStripMenuItem.Name = "apagarDelToolStripMenuItem";
            resources.ApplyResources(this.apagarDelToolStripMenuItem, "apagarDelToolStripMenuItem");
            this.apagarDelToolStripMenuItem.Click += new System.EventHandler(this.apagarDelToolStripMenuItem_Click);
            // 
            // adicionarBordaToolStripMenuItem
            // 
            this.adicionarBordaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.borda1ToolStripMenuItem,
            this.borda2ToolStripMenuItem,
            this.borda3ToolStripMenuItem,
            this.borda4ToolStripMenuItem});
            this.adicionarBordaToolStripMenuItem.Name = "adicionarBordaToolStripMenuItem";
            resources.ApplyResources(this.adicionarBordaToolStripMenuItem, "adicionarBordaToolStripMenuItem");
            // 
            // borda1ToolStripMenuItem
            // 
            this.borda1ToolStripMenuItem.Name = "borda1ToolStripMenuItem";
            resources.ApplyResources(this.borda1ToolStripMenuItem, "borda1ToolStripMenuItem");
            this.borda1ToolStripMenuItem.Click += new System.EventHandler(this.borda1ToolStripMenuItem_Click);
            // 
            // borda2ToolStripMenuItem
            // 
            this.borda2ToolStripMenuItem.Name = "borda2ToolStripMenuItem";
            resources.ApplyResources(this.borda2ToolStripMenuItem, "borda2ToolStripMenuItem");
            this.borda2ToolStripMenuItem.Click += new System.EventHandler(this.borda2ToolStripMenuItem_Click);
            // 
            // borda3ToolStripMenuItem
            // 
            this.borda3ToolStripMenuItem.Name = "borda3ToolStripMenuItem";
            resources.ApplyResources(this.borda3ToolStripMenuItem, "borda3ToolStripMenuItem");
            this.borda3ToolStripMenuItem.Click += new System.EventHandler(this.borda3ToolStripMenuItem_Click);
            // 
            // borda4ToolStripMenuItem
            // 
            this.borda4ToolStripMenuItem.Name = "borda4ToolStripMenuItem";
            resources.ApplyResources(this.borda4ToolStripMenuItem, "borda4ToolStripMenuItem");
            this.borda4ToolStripMenuItem.Click += new System.EventHandler(this.borda4ToolStripMenuItem_Click);
            // 
            // cmsAnnotationEdit
            // 
            this.cmsAnnotationEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmUndoAnnotation,
            this.tsmCutAnnotation,
            this.tsmCopyAnnotation,
            this.tsmPasteAnnotation,
            this.tsmDeleteAnnotation,
            this.toolStripMenuItem3,
            this.trazerParaFrenteToolStripMenuItem,
            this.enviarParaTrasToolStripMenuItem});
            this.cmsAnnotationEdit.Name = "cmsAnnotationEdit";
            resources.ApplyResources(this.cmsAnnotationEdit, "cmsAnnotationEdit");
            // 
            // tsmUndoAnnotation
            // 
            resources.ApplyResources(this.tsmUndoAnnotation, "tsmUndoAnnotation");
            this.tsmUndoAnnotation.Name = "tsmUndoAnnotation";
            // 
            // tsmCutAnnotation
            // 
            this.tsmCutAnnotation.Name = "tsmCutAnnotation";
            resources.ApplyResources(this.tsmCutAnnotation, "tsmCutAnnotation");
            this.tsmCutAnnotation.Click += new System.EventHandler(this.tsmCutAnnotation_Click);
            // 
            // tsmCopyAnnotation
            // 
            this.tsmCopyAnnotation.Name = "tsmCopyAnnotation";
            resources.ApplyResources(this.tsmCopyAnnotation, "tsmCopyAnnotation");
            this.tsmCopyAnnotation.Click += new System.EventHandler(this.tsmCopyAnnotation_Click);
            // 
            // tsmPasteAnnotation
            // 
            resources.ApplyResources(this.tsmPasteAnnotation, "tsmPasteAnnotation");
            this.tsmPasteAnnotation.Name = "tsmPasteAnnotation";
            this.tsmPasteAnnotation.Click += new System.EventHandler(this.tsmPasteAnnotation_Click);
            // 
            // tsmDeleteAnnotation
            // 
            this.tsmDeleteAnnotation.Name = "tsmDeleteAnnotation";
            resources.ApplyResources(this.tsmDeleteAnnotation, "tsmDeleteAnnotation");
            this.tsmDeleteAnnotation.Click += new System.EventHandler(this.tsmDeleteAnnotation_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // trazerParaFrenteToolStripMenuItem
            // 
            this.trazerParaFrenteToolStripMenuItem.Name = "trazerParaFrenteToolStripMenuItem";
            resources.ApplyResources(this.trazerParaFrenteToolStripMenuItem, "trazerParaFrenteToolStripMenuItem");
            this.trazerParaFrenteToolStripMenuItem.Click += new System.EventHandler(this.trazerParaFrenteToolStripMenuItem_Click);
            // 
            // enviarParaTrasToolStripMenuItem
            // 
            this.enviarParaTrasToolStripMenuItem.Name = "enviarParaTrasToolStripMenuItem";
            resources.ApplyResources(this.enviarParaTrasToolStripMenuItem, "enviarParaTrasToolStripMenuItem");
            this.enviarParaTrasToolStripMenuItem.Click += new System.EventHandler(this.enviarParaTrasToolStripMenuItem_Click);
            // 
            // _Viewer
            // 
            this._Viewer.AllowDrop = true;
            this._Viewer.AnnotationBoundingRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this._Viewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._Viewer.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this._Viewer, "_Viewer");
            this._Viewer.IsAnnotationBoundingRectEnabled = true;
            this._Viewer.Name = "_Viewer";
            this._Viewer.ShortcutCopy = System.Windows.Forms.Shortcut.None;
            this._Viewer.ShortcutCut = System.Windows.Forms.Shortcut.None;
            this._Viewer.ShortcutDelete = System.Windows.Forms.Shortcut.None;
            this._Viewer.ShortcutInsert = System.Windows.Forms.Shortcut.None;
            this._Viewer.ShortcutSelectAll = System.Windows.Forms.Shortcut.None;
            this._Viewer.SizeMode = Vintasoft.Imaging.UI.ImageSizeMode.ActualSize;
            this._Viewer.FocusedAnnotationViewChanged += new System.EventHandler<Vintasoft.Imaging.Annotation.UI.AnnotationViewChangedEventArgs>(this.annotationViewer1_FocusedAnnotationViewChanged);
            // 
            // ucViewerLayout
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Viewer);
            this.Name = "ucViewerLayout";
            this.cmsAnnotationImage.ResumeLayout(false);
            this.cmsAnnotationEdit.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ContextMenuStrip cmsAnnotationImage;
        private System.Windows.Forms.ToolStripMenuItem tsmRotacao;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem rotação90ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem espelhoVerticalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem espelhoHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem efeitosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem falsoColoridoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inversãoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem altoContrasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem luzToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem apagarDelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem adicionarBordaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem borda1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem borda2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem borda3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem borda4ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsAnnotationEdit;
        private System.Windows.Forms.ToolStripMenuItem tsmUndoAnnotation;
        private System.Windows.Forms.ToolStripMenuItem tsmCutAnnotation;
        private System.Windows.Forms.ToolStripMenuItem tsmCopyAnnotation;
        private System.Windows.Forms.ToolStripMenuItem tsmPasteAnnotation;
        private System.Windows.Forms.ToolStripMenuItem tsmDeleteAnnotation;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem trazerParaFrenteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enviarParaTrasToolStripMenuItem;
        private Vintasoft.Imaging.Annotation.UI.AnnotationViewer _Viewer;
    }
}
