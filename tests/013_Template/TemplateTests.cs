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
    /// in the database, the effects text replayed by ApplyParamImg, and a cell's rotation from its menu.
    /// </summary>
    public class TemplateTests : IDisposable
    {
        readonly ImagemDados _dados = new ImagemDados();
        readonly int _idImagem;
        readonly Form _form = new Form();
        readonly ucViewerLayout _layout = new ucViewerLayout();

        public TemplateTests()
        {
            _idImagem = _dados.NovaImagem();
            _layout.Dock = DockStyle.Fill;
            _form.Controls.Add(_layout);
            _form.Show();
            _layout.CreateLayout(new float[] { 10, 330 }, new float[] { 10, 10 }, new float[] { 300, 300 }, new float[] { 220, 220 }, new[] { 101, 102 });
        }

        DMAnnImageData Celula(int layoutItemId)
        {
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
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);

            Assert.Equal(_idImagem, Celula(101).ID_Imagem);
            Assert.Equal(64, Celula(101).Image.Width);
        }

        [Fact]
        public void EfeitoDaCelulaEReaplicadoPorApplyParamImg()
        {
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);
            _layout.SetImage(new Bitmap(1, 1), 102, _idImagem, _dados.ID_Paciente, "EFFECT=1INVERT/;");

            Assert.Equal(255 - ImagemDados.Media(Celula(101).Image), ImagemDados.Media(Celula(102).Image), 0.5);
        }

        [Fact]
        public void MenuGiraACelulaEGuardaOComando()
        {
            _layout.SetImage(new Bitmap(1, 1), 101, _idImagem, _dados.ID_Paciente);
            ImagemDados.Chamar(_layout, "AnnotationView_Click", Celula(101), null);

            ImagemDados.Chamar(_layout, "toolStripMenuItem1_Click", null, EventArgs.Empty);

            Assert.Equal(90, Celula(101).Rotation);
            Assert.Contains("CMD=90R/", _layout.GetComment(Celula(101).Image));
        }

        public void Dispose()
        {
            _form.Dispose();
            _dados.Dispose();
        }
    }
}
