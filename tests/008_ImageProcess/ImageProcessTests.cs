/*
 * Drives the image editor form end to end on an image that ImagemDados stores, and checks the
 * viewer's image, its annotations or the stored record. The constructor creates the image, and
 * each test opens the form through Abrir. It then sets controls or hands a handler name to
 * ImagemDados.Chamar. Abrir must run first, because Controle, Inverter and the timer callbacks all
 * read _form. Modal dialogs are answered by WinForms timers, whose Tick runs on the UI thread
 * inside the dialog's own message loop. Dispose releases the form, then the data.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DataBase;
using ImageProcess;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.UI.VisualTools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The image editor's jobs, each from its button or control, on an image stored in the database: the form is
    /// opened the way 004 opens it (patient, image, thumbnails) and shown.
    /// </summary>
    public class ImageProcessTests : IDisposable
    {
        readonly ImagemDados _dados = new ImagemDados();
        readonly int _idImagem;
        /// <summary>
        /// Null until Abrir runs; Abrir replaces it without disposing the old form, so the save
        /// test disposes it before opening again.
        /// </summary>
        frmImageProcess _form;

        public ImageProcessTests()
        {
            // xUnit builds a new instance for each test, so each test edits its own newly created
            // image.
            _idImagem = _dados.NovaImagem();
        }

        frmImageProcess Abrir(params Image[] miniaturas)
        {
            _form = new frmImageProcess(_dados.ID_Paciente, _idImagem, miniaturas);
            _form.WindowState = FormWindowState.Normal;
            _form.Show();
            // Lets the shown form handle its queued messages before the viewer settings below are
            // changed.
            Application.DoEvents();
            // image pixels = viewer pixels, so that a drag is given in image coordinates
            _form.ActiveViewer.CenterImage = false;
            // With no centring and 100% zoom, viewer points equal image points, which the drag
            // tests rely on for exact rectangles.
            _form.ActiveViewer.Zoom = 100;
            return _form;
        }

        T Controle<T>(string nome) where T : Control
        {
            // Searches nested children too; an unknown name makes [0] throw, and a control of
            // another type makes the cast throw.
            return (T)_form.Controls.Find(nome, true)[0];
        }

        void Inverter()
        {
            // Each button in flwBasic carries a CommandProperties in its Tag, and the inversion
            // button is the one whose Type is InvertCommand.
            Button inverter = Controle<FlowLayoutPanel>("flwBasic").Controls.Cast<Control>()
                .First(b => ((CommandProperties)b.Tag).Type == typeof(InvertCommand)) as Button;
            ImagemDados.Chamar(_form, "btnCommand_Click", inverter, EventArgs.Empty);
        }

        [Fact]
        public void GaleriaTrocaAImagemAberta()
        {
            // A second image, 80 wide, so a change of open image shows as a change of width.
            int outra = _dados.NovaImagem(80, 40);
            Abrir(new Bitmap(16, 12) { Tag = _idImagem }, new Bitmap(20, 10) { Tag = outra });
            // The first image is expected to be 64 wide; the thumbnails' Tags carry the image ids
            // the gallery buttons are matched by.
            Assert.Equal(64, _form.ActiveViewer.Image.Width);

            Control botao = Controle<FlowLayoutPanel>("flpGallery").Controls.Cast<Control>().First(b => (int)b.Tag == outra);
            ImagemDados.Chamar(_form, "btnImage_Click", botao, EventArgs.Empty);

            Assert.Equal(80, _form.ActiveViewer.Image.Width);
            Assert.True(((ImgButton)botao).Selected);
        }

        [Fact]
        public void BarraDeBrilhoClareiaAImagem()
        {
            Abrir();
            double antes = ImagemDados.Media(_form.ActiveViewer.Image);

            // Only Value is set, so the form must apply brightness on the value change itself, not
            // on a user scroll.
            Controle<HScrollBar>("hscrBrightness").Value = 50;

            Assert.True(ImagemDados.Media(_form.ActiveViewer.Image) > antes + 40);
        }

        [Fact]
        public void BotaoInverterInverteOsPixels()
        {
            Abrir();
            double antes = ImagemDados.Media(_form.ActiveViewer.Image);

            Inverter();

            // Inversion maps each value v to 255 - v, so a mean m becomes 255 - m, e.g. 50 becomes
            // 205; 0.5 allows for rounding.
            Assert.Equal(255 - antes, ImagemDados.Media(_form.ActiveViewer.Image), 0.5);
        }

        [Fact]
        public void DialogoDeOpcoesMostraAPreviaNoViewer()
        {
            Abrir();
            // With options checked, the command opens frmOptions before it applies, which is what
            // the timer answers.
            Controle<CheckBox>("chkOptionsBasic").Checked = true;
            // A separate copy, so later changes to the viewer's image can't alter the reference.
            VintasoftImage antes = _form.ActiveViewer.Image.Clone();
            int mudados = 0;
            // Ticks every 200 ms until frmOptions appears, since the dialog opens only inside the
            // handler call below.
            Timer resposta = new Timer { Interval = 200 };
            resposta.Tick += (s, e) =>
            {
                frmOptions opcoes = Application.OpenForms.OfType<frmOptions>().FirstOrDefault();
                if (opcoes == null) return;
                // Stopped before the click so that no further tick runs while the dialog closes.
                resposta.Stop();
                // Measured while the dialog is still open, so a count above 100 proves the preview
                // already reached the viewer.
                mudados = ImagemDados.Diferencas(antes, _form.ActiveViewer.Image);
                ((Button)opcoes.Controls.Find("btnOk", true)[0]).PerformClick();
            };
            resposta.Start();
            Button relevo = Controle<FlowLayoutPanel>("flwBasic").Controls.Cast<Control>()
                .First(b => ((CommandProperties)b.Tag).Type == typeof(Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand)) as Button;
            // Blocks until the dialog closes; finally disposes the timer even when the handler
            // throws.
            try { ImagemDados.Chamar(_form, "btnCommand_Click", relevo, EventArgs.Empty); }
            finally { resposta.Dispose(); }

            Assert.True(mudados > 100, "prévia mudou " + mudados);
            Assert.True(ImagemDados.Diferencas(antes, _form.ActiveViewer.Image) > 100);
        }

        [Fact]
        public void BotaoDeReceitaProcessaAImagem()
        {
            Abrir();
            VintasoftImage antes = _form.ActiveViewer.Image.Clone();

            // The first button in flwSpecial is passed as the sender, since the handler works from
            // the button it receives.
            ImagemDados.Chamar(_form, "btnReceita_Click", Controle<FlowLayoutPanel>("flwSpecial").Controls[0], EventArgs.Empty);

            Assert.True(ImagemDados.Diferencas(antes, _form.ActiveViewer.Image) > 100);
        }

        [Fact]
        public void RetanguloDesenhadoComOMouse()
        {
            Abrir();

            Controle<RadioButton>("rbtAnnRectangle").Checked = true;
            // From (5,6) to (35,26) gives a 30 by 20 box, as zoom is 100 with no centring.
            ImagemDados.Arrastar(_form.ActiveViewer, new Point(5, 6), new Point(35, 26));

            // Only a rectangle with a non-zero width is taken as the drawn one.
            AnnotationData retangulo = _form.ActiveViewer.AnnotationDataCollection.OfType<RectangleAnnotationData>().First(d => d.Size.Width > 0);
            Assert.Equal(new RectangleF(5, 6, 30, 20), retangulo.GetBoundingBox());
        }

        [Fact]
        public void ReguaCalibradaMedeOComprimentoInformado()
        {
            Abrir();
            Controle<RadioButton>("rbtAnnRuler").Checked = true;
            // The ruler runs 30 across and 40 down, 50 pixels long; calibrating it to 25 should
            // make Length read 25.
            ImagemDados.Arrastar(_form.ActiveViewer, new Point(2, 2), new Point(32, 42));

            new CalibrateRulerDialog(_form).Calibrate(25);

            RulerAnnotationData regua = _form.ActiveViewer.AnnotationDataCollection.OfType<RulerAnnotationData>().Single();
            Assert.Equal(25, regua.Length, 0.01);
        }

        [Fact]
        public void Girar90TrocaLarguraEAltura()
        {
            Abrir();

            ImagemDados.Chamar(_form, "btnRotate90cw_Click", null, EventArgs.Empty);

            // The 64 by 48 image must come back 48 by 64.
            Assert.Equal(new Size(48, 64), new Size(_form.ActiveViewer.Image.Width, _form.ActiveViewer.Image.Height));
        }

        [Fact]
        public void DesfazerRestauraAImagem()
        {
            Abrir();
            double antes = ImagemDados.Media(_form.ActiveViewer.Image);
            Inverter();

            ImagemDados.Chamar(_form, "btnUndo_Click", null, EventArgs.Empty);

            Assert.Equal(antes, ImagemDados.Media(_form.ActiveViewer.Image), 0.001);
            // After the only step is undone, nothing is left to undo, so the button must be off.
            Assert.False(Controle<Button>("btnUndo").Enabled);
        }

        [Fact]
        public void SalvarGravaImagemProcessadaEAnotacoes()
        {
            Abrir();
            double antes = ImagemDados.Media(_form.ActiveViewer.Image);
            Inverter();
            _form.ActiveViewer.AnnotationDataCollection.Add(new RectangleAnnotationData { Location = new PointF(4, 5), Size = new SizeF(10, 12) });

            ImagemDados.Chamar(_form, "btnSave_Click", null, EventArgs.Empty);
            // Disposed so that the record read next and the form opened after it reflect only what
            // was saved.
            _form.Dispose();

            ImagemBD gravada = new ImagemBD();
            Assert.True(gravada.GetImagemBD(_dados.ID_Paciente, _idImagem));
            // Expects the stored processed image to be the inverted one; 5.0 allows the stored
            // copy to differ slightly.
            Assert.Equal(255 - antes, ImagemDados.Media(gravada.Imagem_Processada), 5.0);
            // Reopening loads the saved annotations, which must hold just the added rectangle with
            // its box.
            Abrir();
            AnnotationData anotacao = Assert.Single(_form.ActiveViewer.AnnotationDataCollection);
            Assert.Equal(new RectangleF(4, 5, 10, 12), anotacao.GetBoundingBox());
        }

        [Fact]
        public void LupaColoridaEEqualizacaoAutomaticaProcessamAImagem()
        {
            Abrir();
            Controle<RadioButton>("rbtMagGlassColorize").Checked = true;
            // the magnifier runs its command on a copy of the region under the mouse
            MagnifierTool lupa = ((CompositeVisualTool)_form.ActiveViewer.VisualTool).OfType<MagnifierTool>().Single();
            using (VintasoftImage regiao = lupa.ProcessingCommand.Execute(_form.ActiveViewer.Image))
            using (Bitmap colorida = regiao.GetAsBitmap())
            {
                Color cinza = colorida.GetPixel(1, 1);
                // The test image is grey, with equal channels, so a red differing from blue shows
                // the colouring was applied.
                Assert.NotEqual(cinza.R, cinza.B);
            }

            // auto equalize, in place, lifts the image's crowded dark grey (50) and keeps it grey
            VintasoftImage imagem = _form.ActiveViewer.Image.Clone();
            new AutoEqualize().ExecuteInPlace(imagem);
            using (Bitmap equalizada = imagem.GetAsBitmap())
            {
                Color escuro = equalizada.GetPixel(1, 1);
                // Red above 100 shows the dark grey was lifted, and red equal to blue shows it
                // stayed grey.
                Assert.True(escuro.R > 100 && escuro.R == escuro.B, escuro.ToString());
            }
        }

        [Fact]
        public void ExportarDicomGravaOsPixelsDaImagem()
        {
            Abrir();
            // A unique temporary file, deleted after it is read.
            string arquivo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".dcm");
            Bitmap imagem = _form.ActiveViewer.Image.GetAsBitmap();
            // answers the modal dialogs from inside their loop: the save dialog with the file and the DICOM type, then the message
            Timer resposta = new Timer { Interval = 200 };
            resposta.Tick += (s, e) =>
            {
                // The last visible form that isn't the editor is taken as the dialog open at that
                // moment.
                Form dialogo = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != _form && f.Visible);
                if (dialogo == null) return;
                var controles = Todos(dialogo).ToList();
                // The save dialog is told apart by a combo of six items; any other dialog, such as
                // the message, is closed.
                ComboBox tipo = controles.OfType<ComboBox>().FirstOrDefault(c => c.Items.Count == 6);
                if (tipo != null)
                {
                    tipo.SelectedIndex = 5;
                    // The editable combo other than the type list takes the file name.
                    controles.OfType<ComboBox>().First(c => c != tipo && c.DropDownStyle == ComboBoxStyle.DropDown).Text = arquivo;
                    controles.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                }
                else
                    dialogo.Close();
            };
            resposta.Start();
            try
            {
                ImagemDados.Chamar(_form, "btnExport_Click", null, EventArgs.Empty);
            }
            finally { resposta.Dispose(); }

            // PixelData is the last element: RGB rows, 3 bytes a pixel; the export passes the image through JPEG, hence a mean
            byte[] dcm = System.IO.File.ReadAllBytes(arquivo);
            System.IO.File.Delete(arquivo);
            // PixelData is read as the file's last width*height*3 bytes, e.g. 64 by 48 gives the
            // last 9216 bytes.
            int inicio = dcm.Length - imagem.Width * imagem.Height * 3;
            double diferenca = 0;
            for (int y = 0; y < imagem.Height; y++)
                for (int x = 0; x < imagem.Width; x++)
                {
                    Color c = imagem.GetPixel(x, y);
                    // Byte offset of pixel (x,y): row-major, three bytes a pixel, read as R, G, B.
                    int o = inicio + (y * imagem.Width + x) * 3;
                    diferenca += Math.Abs(dcm[o] - c.R) + Math.Abs(dcm[o + 1] - c.G) + Math.Abs(dcm[o + 2] - c.B);
                }
            // (a copy shifted by the TIFF header's bytes is off by about 24)
            Assert.True(diferenca / (imagem.Width * imagem.Height * 3) < 3, "diferença média " + diferenca / (imagem.Width * imagem.Height * 3));
        }

        /// <summary>
        /// Walks the whole control tree depth-first, each parent before its children, so controls
        /// inside panels are found.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Todos(Control pai)
        {
            foreach (Control c in pai.Controls)
            {
                yield return c;
                foreach (Control f in Todos(c)) yield return f;
            }
        }

        public void Dispose()
        {
            // Null when a test failed before Abrir ran.
            if (_form != null)
                _form.Dispose();
            _dados.Dispose();
        }
    }
}
