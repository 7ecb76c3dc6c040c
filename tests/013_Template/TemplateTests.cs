/*
 * Tests ucViewerLayout inside a shown form. The constructor stores one 64x48 image for a test
 * patient through ImagemDados and builds two cells with item ids 101 and 102; each test then
 * reaches a cell through Celula. Private handlers are run through ImagemDados.Chamar, which
 * rethrows the handler's own exception, so a failing handler fails the test with its real error.
 * Dispose closes the form, then deletes the stored image, its annotations and the patient.
 */
extern alias TemplateDll;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TemplateDll::MedicalPortable;
using TemplateDll::Template;
using Vintasoft.Imaging.Annotation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// (Template.dll is referenced under an alias: its namespace Template would hide DataBase.Template from the
    /// other tests.)
    /// The layout view's jobs as 004 drives them: cells made by CreateLayout, filled by SetImage with an image stored
    /// in the database, the effects text replayed by ApplyParamImg, and a cell's rotation from the menu its right click opens.
    /// </summary>
    public class TemplateTests : IDisposable
    {
        readonly ImagemDados _dados = new ImagemDados();
        readonly int _idImagem;
        readonly Form _form = new Form();
        readonly ucViewerLayout _layout = new ucViewerLayout();

        public TemplateTests()
        {
            // NovaImagem's default size is 64x48, which is why the SetImage tests expect a cell
            // image width of 64.
            _idImagem = _dados.NovaImagem();
            _layout.Dock = DockStyle.Fill;
            _form.Controls.Add(_layout);
            _form.Show();
            // The arrays hold lefts, tops, widths, heights and item ids, one entry per cell. For
            // example, cell 102 takes left 330, top 10, width 300 and height 220, as the first
            // test checks.
            _layout.CreateLayout(new float[] { 10, 330 }, new float[] { 10, 10 }, new float[] { 300, 300 }, new float[] { 220, 220 }, new[] { 101, 102 });
        }

        DMAnnImageData Celula(int layoutItemId)
        {
            // getCellIndex turns an item id into a position in AnnotationDataCollection; it
            // returns -1 once the cell is gone (see the cut test).
            return (DMAnnImageData)_layout.Viewer.AnnotationDataCollection[_layout.getCellIndex(layoutItemId)];
        }

        [Fact]
        public void CreateLayoutCriaUmaCelulaPorItem()
        {
            Assert.Equal(new[] { 101, 102 }, _layout.Viewer.AnnotationDataCollection.Cast<DMAnnImageData>().Select(c => c.Layout_Item_ID));
            Assert.Equal(new RectangleF(330, 10, 300, 220), Celula(102).GetBoundingBox());
        }

        [Fact]
        public void SetImagePreencheACelulaComAImagemDoBanco()
        {
            // The 1x1 bitmap is not what the cell shows: the width of 64 proves the image is
            // loaded from the database by its id.
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);

            Assert.Equal(_idImagem, Celula(101).ID_Imagem);
            Assert.Equal(64, Celula(101).Image.Width);
        }

        [Fact]
        public void EfeitoDaCelulaEReaplicadoPorApplyParamImg()
        {
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);
            _layout.SetImage(new Bitmap(1, 1), 102, _idImagem, _dados.ID_Paciente, "EFFECT=1INVERT/;");

            // The stored image has a background of 50 and a 21x16 white square, so its mean is
            // about (2736*50 + 336*255)/3072 ≈ 72.4. The inverted cell should average about 182.6,
            // within 0.5.
            Assert.Equal(255 - ImagemDados.Media(Celula(101).Image), ImagemDados.Media(Celula(102).Image), 0.5);
        }

        [Fact]
        public void ArquivoSoltoQueNaoEImagemDeixaACelulaComoEstava()
        {
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);
            string texto = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".txt");
            System.IO.File.WriteAllText(texto, "notas");
            try
            {
                // dropped on the cell: the viewer hands the handler screen coordinates
                Point sobre = _layout.Viewer.PointToScreen(new Point(100, 100));
                // The drop carries a plain text file. The assertions below require the cell to
                // keep the image it already had.
                ImagemDados.Chamar(_layout, "_Viewer_DragDrop", _layout.Viewer, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { texto }), 0, sobre.X, sobre.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            }
            finally { System.IO.File.Delete(texto); }

            Assert.Equal(_idImagem, Celula(101).ID_Imagem);
            Assert.Equal(64, Celula(101).Image.Width);
        }

        [Fact]
        public void MenuGiraACelulaEGuardaOComando()
        {
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);
            // a right click on the cell (the viewer shows the image at its own scale and place) selects it and opens its menu
            ImagemDados.Chamar(_layout.Viewer, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 100, 100, 0));
            ContextMenuStrip menu = ImagemDados.Campo<ContextMenuStrip>(_layout, "cmsAnnotationImage");
            Assert.True(menu.Visible);
            Assert.Same(Celula(101), _layout.Viewer.FocusedAnnotationData);
            bool redesenhada = false;
            // The flag shows whether the menu command redraws the viewer.
            _layout.Viewer.Invalidated += (s, e) => redesenhada = true;

            ((ToolStripMenuItem)menu.Items["tsmRotacao"]).DropDownItems["toolStripMenuItem1"].PerformClick();

            // The rotation is kept both on the cell and, as CMD=90R/, in the image's comment text.
            Assert.Equal(90, Celula(101).Rotation);
            Assert.Contains("CMD=90R/", _layout.GetComment(Celula(101).Image));
            Assert.True(redesenhada);
            menu.Close();
        }

        [Fact]
        public void EdicaoCopiaColaERecortaCelulas()
        {
            _layout.EditMode = true;
            ImagemDados.Chamar(_layout, "AnnotationView_Click", Celula(101), null);
            ImagemDados.Chamar(_layout, "tsmCopyAnnotation_Click", null, EventArgs.Empty);
            // This mouse move records where the paste will land, so the pasted copy has the
            // original's size but not its place.
            ImagemDados.Chamar(_layout, "_Viewer_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, 200, 300, 0));

            ImagemDados.Chamar(_layout, "tsmPasteAnnotation_Click", null, EventArgs.Empty);

            Assert.Equal(3, _layout.Viewer.AnnotationDataCollection.Count);
            RectangleF colada = _layout.Viewer.AnnotationDataCollection[2].GetBoundingBox();
            Assert.Equal(new SizeF(300, 220), colada.Size);
            Assert.NotEqual(Celula(101).GetBoundingBox().Location, colada.Location);

            ImagemDados.Chamar(_layout, "AnnotationView_Click", Celula(102), null);
            ImagemDados.Chamar(_layout, "tsmCutAnnotation_Click", null, EventArgs.Empty);
            Assert.Equal(2, _layout.Viewer.AnnotationDataCollection.Count);
            // Cutting removes cell 102 from the collection, so its id no longer resolves.
            Assert.Equal(-1, _layout.getCellIndex(102));
        }

        [Fact]
        public void TrazerParaFrenteEEnviarParaTras()
        {
            ImagemDados.Chamar(_layout, "AnnotationView_Click", Celula(101), null);

            ImagemDados.Chamar(_layout, "trazerParaFrenteToolStripMenuItem_Click", null, EventArgs.Empty);
            // With two cells, bringing cell 101 to the front moves it from index 0 to the last
            // index, 1.
            Assert.Equal(1, _layout.getCellIndex(101));

            ImagemDados.Chamar(_layout, "enviarParaTrasToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(0, _layout.getCellIndex(101));
        }

        [Fact]
        public void BordaEmolduraACelulaEGuardaOParametro()
        {
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);
            ImagemDados.Chamar(_layout, "AnnotationView_Click", Celula(101), null);

            ImagemDados.Chamar(_layout, "borda1ToolStripMenuItem_Click", null, EventArgs.Empty);

            using (Bitmap celula = Celula(101).Image.GetAsBitmap())
                Assert.Equal(Color.Black.ToArgb(), celula.GetPixel(0, celula.Height / 2).ToArgb());
            // The border choice is stored in the comment text as B=1.
            Assert.Contains("B=1", _layout.GetComment(Celula(101).Image));
        }

        public void Dispose()
        {
            _form.Dispose();
            _dados.Dispose();
        }
    }
}
