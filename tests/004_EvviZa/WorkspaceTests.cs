/*
 * Exercises the image workspace form end to end against the test databases, driving it only
 * through its buttons, menus and private handlers reached by reflection. xUnit builds a fresh
 * instance for each test, so every test gets its own uniquely named patient and a new
 * ProgramaEvviZa, whose timer answers message boxes and hands each modal form to the one-shot
 * OnDialog callback. A test therefore sets OnDialog before the call that opens the dialog; since
 * that call blocks in the modal loop, the assertions after it see the dialog's finished work.
 * Dispose deletes the patient, and tests that touch shared configuration or environment variables
 * put them back themselves.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataBase;
using EvviZa;
using NorbeNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The image workspace as frmPrincipal's btnImages opens it (new frmCapturaBase(id) for the register's patient),
    /// behind the licence checks (ProgramaEvviZa), on a patient of its own in the test databases.
    /// </summary>
    public class WorkspaceTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the licence state and the
        /// connection strings in clsGeneral exist before the constructor below reads them.
        /// </summary>
        private readonly ProgramaEvviZa programa = new ProgramaEvviZa();
        /// <summary>
        /// One patient per test instance; its images, layouts and videos are all tied to its
        /// ID_Paciente.
        /// </summary>
        private readonly Paciente paciente = new Paciente();

        public WorkspaceTests()
        {
            // The data layer's own connection strings are copied from the ones ProgramaEvviZa
            // built from the configuration, so every data class used here talks to the same
            // databases.
            DataBase.DataBase.strConnection = clsGeneral.strConnection;
            // Eight hex characters of a new Guid keep the name unique between runs, so lookups by
            // name find only this test's rows.
            paciente.Nome = "Workspace " + Guid.NewGuid().ToString("N").Substring(0, 8);
            paciente.Handle = "";
            paciente.Nascimento = paciente.Inicio_Tratamento = paciente.Data_de_Retorno = DateTime.Today;
            // Inserir fills ID_Paciente, which the image, layout and video rows below refer to.
            paciente.Inserir();
        }

        public void Dispose()
        {
            // Deleting the patient before disposing the timer keeps message boxes answered should
            // the deletion show one.
            paciente.Deletar();
            programa.Dispose();
        }

        /// <summary>
        /// Stores a 300x200 dim grey picture with a white 100x100 square at (100,50) for the
        /// patient; the square gives later checks a known bright area to test for rotation,
        /// inversion and placement.
        /// </summary>
        private void InserirImagem(string descricao)
        {
            Bitmap bitmap = new Bitmap(300, 200);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.DimGray);
                g.FillRectangle(Brushes.White, 100, 50, 100, 100);
            }
            ImagemBD imagem = new ImagemBD { ID_Paciente = paciente.ID_Paciente, Data = DateTime.Now, Descricao = descricao, Formato = "png", Imagem = bitmap };
            // The insert is expected to report 1; any other value fails the test before the
            // workspace is opened.
            Assert.Equal(1, imagem.Inserir());
        }

        /// <summary>Opens the workspace and waits until the background load has given back the form.</summary>
        private frmCapturaBase Abrir()
        {
            // Built with the patient's id, as the main form's images button does, so the first tab
            // is this patient's.
            frmCapturaBase captura = new frmCapturaBase(paciente.ID_Paciente);
            captura.Show();
            // Show returns before the background load is done, so the form is only handed back
            // once it is enabled and its worker idle.
            Esperar(captura);
            return captura;
        }

        /// <summary>Two images and a layout of two cells, 300x240 at (20,60) and (330,60).</summary>
        private Layout NovoLayout(string descricao)
        {
            // Two images are needed so that selecting all fills both cells of the layout.
            InserirImagem("Periapical");
            InserirImagem("Interproximal");
            Layout layout = new Layout { Descricao = descricao + " " + paciente.Nome };
            layout.Inserir();
            // Two 300x240 cells side by side with a 10 pixel gap (20+300=320, next cell at 330);
            // NasDuasCelulas scans these same rectangles.
            new Layout_Item(0, layout.ID, 20, 60, 300, 240).Inserir();
            new Layout_Item(0, layout.ID, 330, 60, 300, 240).Inserir();
            return layout;
        }

        /// <summary>Loads the layout with every image selected, so that each cell shows one.</summary>
        private void Carregar(frmCapturaBase captura, Layout layout)
        {
            // Select-all from the image context menu, opened on the first thumbnail, marks every
            // image so that loading the layout places them in its cells.
            ProgramaEvviZa.Menu(ProgramaEvviZa.Campo<ContextMenuStrip>(captura, "cmnuImageMenu"), Miniaturas(captura)[0], "mnuSelectAll");
            // Switches the workspace to its layout panel, where cmbLayout and the load button
            // live.
            ProgramaEvviZa.Chamar(captura, "btnLayoutTemplate_Click");
            ProgramaEvviZa.Campo<ComboBox>(captura, "cmbLayout").SelectedValue = layout.ID;
            ProgramaEvviZa.Chamar(captura, "btnLayoutLoad_ButtonClicked");
            // The load handler reports success in a message box; the timer recorded it, so the
            // last message is the outcome.
            Assert.Equal("Layout carregado com sucesso", programa.Messages.Last());
        }

        /// <summary>A printed layout of NovoLayout shows both images: each cell holds pixels far from the page's background colour.</summary>
        private static void NasDuasCelulas(Bitmap pagina)
        {
            // The top-left pixel gives the page background, since both cells start at x 20 and y
            // 60.
            Color fundo = pagina.GetPixel(0, 0);
            // For each cell, every pixel of the 300x240 rectangle is visited by one index: i = 301
            // gives (x+1, 61). A colour counts as image when its R, G and B differ from the
            // background by more than 90 in total, which a dim grey or white area does against a
            // light page.
            foreach (int x in new[] { 20, 330 })
                Assert.Contains(Enumerable.Range(0, 300 * 240).Select(i => pagina.GetPixel(x + i % 300, 60 + i / 300)),
                    c => Math.Abs(c.R - fundo.R) + Math.Abs(c.G - fundo.G) + Math.Abs(c.B - fundo.B) > 90);
        }

        private static void Esperar(frmCapturaBase captura)
        {
            // Waits up to the default 30 seconds for the form to be enabled and its
            // backgroundWorker1 idle; a timeout fails the test rather than letting it read a
            // half-loaded form.
            Assert.True(ProgramaEvviZa.Esperar(() => captura.Enabled && !ProgramaEvviZa.Campo<System.ComponentModel.BackgroundWorker>(captura, "backgroundWorker1").IsBusy));
            // One more pass of the message loop handles whatever the worker's completion posted
            // just before it went idle.
            Application.DoEvents();
        }

        private static void Clicar(frmCapturaBase captura, string botao)
        {
            // The title button's inner Button carries the click handlers, so clicking it runs the
            // same path as a user's click.
            ProgramaEvviZa.Campo<ucTitleButton>(captura, botao).btnButton.PerformClick();
        }

        private static ucPhoto[] Miniaturas(frmCapturaBase captura)
        {
            // Each patient has a tab in tbcImages; the thumbnails are the ucPhoto children of the
            // first control of the selected tab.
            TabControl abas = ProgramaEvviZa.Campo<TabControl>(captura, "tbcImages");
            // ucVideo thumbnails are returned too, as ucPhoto, which is why a video test can cast
            // the single entry back.
            return abas.SelectedTab.Controls[0].Controls.OfType<ucPhoto>().ToArray();
        }

        [Fact]
        public void Abrir_CarregaAsImagensDoPacienteEmMiniaturas()
        {
            InserirImagem("Periapical");
            InserirImagem("Interproximal");
            using (frmCapturaBase captura = Abrir())
            {
                // Opening must not show any message box; the timer would have recorded its text.
                Assert.Empty(programa.Messages);
                Assert.Equal(paciente.Nome, ProgramaEvviZa.Campo<TextBox>(captura, "txtPaciente").Text);
                ucPhoto[] fotos = Miniaturas(captura);
                Assert.Equal(2, fotos.Length);
                // Every thumbnail gets its picture, not just a placeholder control.
                Assert.All(fotos, f => Assert.NotNull(f.pcbImagem.Image));
                // the selected (last) image in the preview viewer
                Assert.NotNull(ProgramaEvviZa.Campo<Vintasoft.Imaging.Annotation.UI.AnnotationViewer>(captura, "ImgPreview2").Image);
                // Closed explicitly before the using block disposes it, as a user closing the
                // window would.
                captura.Close();
            }
        }
    

        [Fact]
        public void Importar_GravaOArquivoNasImagensDoPaciente()
        {
            // A unique file in the temp folder, so runs in parallel or leftovers cannot match it.
            string arquivo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "importar-" + Guid.NewGuid().ToString("N") + ".png");
            // An empty 320x240 PNG is enough for the import to accept and store.
            using (Bitmap b = new Bitmap(320, 240)) b.Save(arquivo, System.Drawing.Imaging.ImageFormat.Png);
            using (frmCapturaBase captura = Abrir())
            {
                // The file dialog opened by the import is filled and confirmed through Mono's
                // internal fields by EscolherArquivo.
                programa.OnDialog = dialogo => ProgramaEvviZa.EscolherArquivo(dialogo, arquivo);
                // the import is the button's context menu entry (the button's own caption exports)
                ucTitleButton botao = ProgramaEvviZa.Campo<ucTitleButton>(captura, "btnImportImage");
                // The menu entry is clicked with the button as its source control, as a right
                // click on the button would set it.
                ProgramaEvviZa.Menu(botao.ContextMenuStrip, botao, "mncbImport");
                // The import finishes on the workspace's background worker, so the form must
                // settle before the thumbnails and database are read.
                Esperar(captura);
                // Contains rather than Equal, since the success message may carry more text after
                // this phrase.
                Assert.Contains("Importação realizada com sucesso", programa.Messages.Last());
                Assert.Single(Miniaturas(captura));
                // The database count confirms the import wrote a row for this patient, not only a
                // thumbnail.
                Assert.Equal(1, new ImagemBD { ID_Paciente = paciente.ID_Paciente }.ContaImagens(paciente.ID_Paciente));
                captura.Close();
            }
            System.IO.File.Delete(arquivo);
        }
    

        [Fact]
        public void Exportar_GravaAImagemNaPastaEORascunhoDoEmail()
        {
            // The patient needs an e-mail address for the export to address its draft to.
            paciente.Email = "paciente@example.com";
            paciente.Alterar();
            InserirImagem("Periapical");
            string pasta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "exportar-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(pasta);
            bool editavel = false;
            using (frmCapturaBase captura = Abrir())
            {
                // The export works on the selected thumbnail, so exactly one image is marked.
                Miniaturas(captura)[0].isSelected = true;
                programa.OnDialog = dialogo =>
                {
                    // The export dialog's controls are found by name anywhere in its control tree,
                    // so their nesting does not matter.
                    dialogo.Controls.Find("txtFolder", true)[0].Text = pasta;
                    ((ComboBox)dialogo.Controls.Find("cmbExtension", true)[0]).SelectedIndex = 3;   // PNG (*.png)
                    ((CheckBox)dialogo.Controls.Find("chkEmail", true)[0]).Checked = true;
                    // "Editar" opens the sender, subject, body and default button for writing
                    ((CheckBox)dialogo.Controls.Find("chkEdit", true)[0]).Checked = true;
                    // Read before OK is pressed, since the dialog closes with it; it shows whether
                    // ticking chkEdit enabled all four fields.
                    editavel = new[] { "txtEmailFrom", "txtSubject", "txtBody", "btnDefault" }.All(c => dialogo.Controls.Find(c, true)[0].Enabled);
                    ((Button)dialogo.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                // The button's own click is the export, as opposed to the import entry of its
                // context menu.
                Clicar(captura, "btnImportImage");
                Esperar(captura);
                // Subfolders are searched too, so the check holds wherever under the chosen folder
                // the export writes.
                string[] arquivos = System.IO.Directory.GetFiles(pasta, "*.png", System.IO.SearchOption.AllDirectories);
                Assert.Single(arquivos);
                // The exported file keeps the stored picture's 300x200 size.
                using (Image exportada = Image.FromFile(arquivos[0])) Assert.Equal(new Size(300, 200), exportada.Size);
                captura.Close();
            }
            // the e-mail to the patient, written as a draft (.eml marked unsent) with the file attached
            string rascunho = System.IO.File.ReadAllText(Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ImageTemp"), "Mail_*.eml")));
            // Checked after the form is gone, since the flag was set inside the dialog callback.
            Assert.True(editavel);
            // The draft file opens with the unsent marker, so a mail client shows it as a message
            // to be sent.
            Assert.StartsWith("X-Unsent: 1", rascunho);
            Assert.Contains("paciente@example.com", rascunho);
            Assert.Contains(".png", rascunho);
            System.IO.Directory.Delete(pasta, true);
        }

        [Fact]
        public void ImprimirSelecao_EntregaAsImagensAoAssistenteDeImpressao()
        {
            InserirImagem("Periapical");
            InserirImagem("Interproximal");
            string pasta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wia-" + Guid.NewGuid().ToString("N"));
            // Set before the workspace opens so the print path sends its pages to this folder; it
            // is cleared again after the test.
            Environment.SetEnvironmentVariable("WIA_PRINT_DIR", pasta);
            using (frmCapturaBase captura = Abrir())
            {
                ucPhoto[] fotos = Miniaturas(captura);
                // Both images are marked first, so the print takes all of them.
                ProgramaEvviZa.Menu(ProgramaEvviZa.Campo<ContextMenuStrip>(captura, "cmnuImageMenu"), fotos[0], "mnuSelectAll");

                // The print entry runs synchronously from the menu, so the folder can be read
                // right after it.
                ProgramaEvviZa.Menu(ProgramaEvviZa.Campo<ContextMenuStrip>(captura, "cmnuImageMenu"), fotos[0], "imprimirSeleçãoToolStripMenuItem");

                string[] impressas = System.IO.Directory.GetFiles(pasta, "*.jpg");
                // One JPEG per selected image, each at the stored 300x200 size.
                Assert.Equal(2, impressas.Length);
                using (Image impressa = Image.FromFile(impressas[0])) Assert.Equal(new Size(300, 200), impressa.Size);
                captura.Close();
            }
            // Cleared so other tests' print calls do not write into this deleted folder.
            Environment.SetEnvironmentVariable("WIA_PRINT_DIR", null);
            System.IO.Directory.Delete(pasta, true);
        }

        [Fact]
        public void MenuDaImagem_SelecionaInverteEApaga()
        {
            InserirImagem("Periapical");
            InserirImagem("Interproximal");
            using (frmCapturaBase captura = Abrir())
            {
                ucPhoto[] fotos = Miniaturas(captura);
                ContextMenuStrip menu = ProgramaEvviZa.Campo<ContextMenuStrip>(captura, "cmnuImageMenu");
                // Select-all sets the multi-selection flag on every thumbnail.
                ProgramaEvviZa.Menu(menu, fotos[0], "mnuSelectAll");
                Assert.All(fotos, f => Assert.True(f.isMultiSelected));
                ProgramaEvviZa.Menu(menu, fotos[0], "mnuInvertSelect");
                // The right side counts a superset of the left, so equality means no thumbnail is
                // left multi-selected without also being the selected one after inverting.
                Assert.Equal(fotos.Count(f => f.isSelected), fotos.Count(f => f.isMultiSelected || f.isSelected));

                // Yes rather than the default OK, because the deletion asks a yes/no question and
                // only Yes goes ahead.
                programa.Resposta = DialogResult.Yes;
                ProgramaEvviZa.Menu(menu, fotos[0], "mnuApaga");
                // Exactly one message box, the question, and no further report after deleting.
                Assert.Equal(new[] { "Apagar Imagem?" }, programa.Messages);
                // The menu was opened on the first thumbnail, so it is the one removed and only
                // the second is left, as the same control instance.
                Assert.Equal(new[] { fotos[1] }, Miniaturas(captura));
                // The database row is gone too: one of the two images remains.
                Assert.Equal(1, new ImagemBD { ID_Paciente = paciente.ID_Paciente }.ContaImagens(paciente.ID_Paciente));
                captura.Close();
            }
        }
    

        [Fact]
        public void Editar_GravaAImagemProcessadaEAtualizaAMiniatura()
        {
            InserirImagem("Periapical");
            using (frmCapturaBase captura = Abrir())
            {
                ucPhoto foto = Miniaturas(captura).Single();
                // The editor opens on the selected image.
                foto.isSelected = true;
                // Rotates 90 degrees clockwise, saves and closes; closing ends the modal loop so
                // Clicar returns.
                programa.OnDialog = editor =>
                {
                    ProgramaEvviZa.Chamar(editor, "btnRotate90cw_Click");
                    ProgramaEvviZa.Chamar(editor, "btnSave_Click");
                    editor.Close();
                };
                Clicar(captura, "btnImageEdit");
                // The timer clears OnDialog when it hands a form over, so null here proves the
                // editor was shown.
                Assert.Null(programa.OnDialog);
                Assert.Empty(programa.Messages);
                ImagemBD gravada = new ImagemBD();
                // Reads the stored row back by patient and image id; false would mean the row was
                // not found.
                Assert.True(gravada.GetImagemBD(paciente.ID_Paciente, foto.imagemBD.ID_Imagem));
                // A 300x200 image turned by 90 degrees is stored as 200x300 in Imagem_Processada.
                Assert.Equal(new Size(200, 300), gravada.Imagem_Processada.Size);
                // The thumbnail was refreshed from the processed image: now taller than wide.
                Assert.True(Miniaturas(captura).Single().pcbImagem.Image.Height > Miniaturas(captura).Single().pcbImagem.Image.Width);
                captura.Close();
            }
        }
    

        [Fact]
        public void Layout_NovoDesenhadoESalvo()
        {
            InserirImagem("Periapical");
            string nome = "Layout " + paciente.Nome;
            using (frmCapturaBase captura = Abrir())
            {
                // Opens the layout panel, then its drawing mode and a new empty layout before
                // saving.
                ProgramaEvviZa.Chamar(captura, "btnLayoutTemplate_Click");
                ProgramaEvviZa.Chamar(captura, "btnNewLayout_Click");
                ProgramaEvviZa.Chamar(captura, "btnLayoutNew_Click");
                // The save asks for a name in a small form with a single text box; its OK button
                // is the one whose DialogResult is OK.
                programa.OnDialog = caixa =>
                {
                    caixa.Controls.OfType<TextBox>().Single().Text = nome;
                    caixa.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                };
                ProgramaEvviZa.Chamar(captura, "btnLayoutSave_ButtonClicked");
                // The only message box is the save report, so no question or error came up.
                Assert.Equal(new[] { "Layout Salvo com sucesso" }, programa.Messages);
                // Looked up by the unique name, so exactly one row must match.
                DataView layouts = new Layout().SelecionarDesc(nome);
                Assert.Equal(1, layouts.Count);
                int id = (int)layouts[0]["id"];
                // After saving, the layout combo selects the new layout's id.
                Assert.Equal(id, ProgramaEvviZa.Campo<ComboBox>(captura, "cmbLayout").SelectedValue);
                // The new layout was saved with a single cell.
                Assert.Single(new Layout_Item().Selecionar_Layout(id).Cast<DataRowView>());
                captura.Close();
                // Items are deleted before the layout row they belong to.
                new Layout_Item().DeletarLayout(id);
                new Layout { ID = id }.Deletar();
            }
        }
    

        [Fact]
        public void ImprimirWindows_ImprimeNaImpressoraEGravaOArquivoDoLayout()
        {
            Layout layout = NovoLayout("Impressao");
            string pasta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "imprimir-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(pasta);
            // The dialog writes into the shared configuration object, so its flags and folder are
            // saved here and put back in finally for the tests that run later.
            DMWinPrint opcoes = clsGeneral.dmConfig.dmWinPrint;
            bool[] antes = { opcoes.PrintFile, opcoes.SavePrintFile, opcoes.ConfirmSaveFile, opcoes.IDNomeFile, clsGeneral.dmConfig.dmLayout.ExameNumber };
            string pastaAntes = opcoes.SaveFolder;
            try
            {
                using (frmCapturaBase captura = Abrir())
                {
                    Carregar(captura, layout);

                    programa.OnDialog = dialogo =>
                    {
                        ((ComboBox)dialogo.Controls.Find("cmbPrintSave", true)[0]).SelectedIndex = 2;   // print and save the file
                        dialogo.Controls.Find("txtSaveFolder", true)[0].Text = pasta;
                        ((CheckBox)dialogo.Controls.Find("chkSaveConfirm", true)[0]).Checked = false;
                        ((CheckBox)dialogo.Controls.Find("chkIDNomeFile", true)[0]).Checked = false;
                        ((CheckBox)dialogo.Controls.Find("chkExameNumber", true)[0]).Checked = false;
                        ((Button)dialogo.Controls.Find("btnOK", true)[0]).PerformClick();
                    };
                    // The options dialog's OK stores the choices; print-and-save must leave both
                    // flags set.
                    ProgramaEvviZa.Chamar(captura, "btnConfigWindows_ButtonClicked");
                    Assert.True(opcoes.SavePrintFile && opcoes.PrintFile);

                    // the printer dialog (the default printer: CUPS's PDF printer, 004_EvviZa/start-printer.sh), then the
                    // preview with its page; Mono's preview has no working print button ("do print here"), so the document
                    // is printed as the button does on Windows
                    string pdfs = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
                    // The number of PDFs before printing, so the wait below only accepts a newly
                    // written file.
                    int antesPdf = System.IO.Directory.Exists(pdfs) ? System.IO.Directory.GetFiles(pdfs, "*.pdf").Length : 0;
                    int paginas = 0;
                    // Two dialogs follow each other: the printer dialog, answered OK, first arms
                    // the callback for the preview that comes after it.
                    programa.OnDialog = impressora =>
                    {
                        programa.OnDialog = previa =>
                        {
                            PrintPreviewControl controle = ((PrintPreviewDialog)previa).PrintPreviewControl;
                            // Waits up to 5 seconds for Mono's preview to fill page_infos, its
                            // list of rendered pages.
                            ProgramaEvviZa.Esperar(() => ProgramaEvviZa.Campo<Array>(controle, "page_infos") != null, 5000);
                            paginas = ProgramaEvviZa.Campo<Array>(controle, "page_infos").Length;
                            ((PrintPreviewDialog)previa).Document.PrintController = new System.Drawing.Printing.StandardPrintController();
                            ((PrintPreviewDialog)previa).Document.Print();
                            previa.Close();
                        };
                        impressora.DialogResult = DialogResult.OK;
                    };
                    ProgramaEvviZa.Chamar(captura, "btnWinPrint_ButtonClicked");
                    // The save of the layout file reports last, after the print.
                    Assert.Equal("Arquivo salvo com sucesso", programa.Messages.Last());
                    // The preview rendered exactly one page.
                    Assert.Equal(1, paginas);
                    // one landscape page (btnWinPrint sets Landscape), as the PDF printer wrote it
                    System.Text.RegularExpressions.Match pagina = null;
                    // Waits up to 20 seconds for a new PDF whose newest file holds a MediaBox;
                    // Latin-1 (code page 28591) maps each byte to one char so the text can be
                    // matched. The match keeps the page width and height.
                    Assert.True(ProgramaEvviZa.Esperar(() => System.IO.Directory.Exists(pdfs) && System.IO.Directory.GetFiles(pdfs, "*.pdf").Length > antesPdf
                        && (pagina = System.Text.RegularExpressions.Regex.Match(System.IO.File.ReadAllText(System.IO.Directory.GetFiles(pdfs, "*.pdf").OrderBy(System.IO.File.GetLastWriteTime).Last(),
                            System.Text.Encoding.GetEncoding(28591)), @"/MediaBox \[0 0 (\d+) (\d+)\]")).Success, 20000), "no PDF printed");
                    // Landscape: the MediaBox width exceeds its height.
                    Assert.True(int.Parse(pagina.Groups[1].Value) > int.Parse(pagina.Groups[2].Value));
                    // the 640x480 layout image lies whole on the page (placed by the page's content stream, under its scale)
                    byte[] pdf = System.IO.File.ReadAllBytes(System.IO.Directory.GetFiles(pdfs, "*.pdf").OrderBy(System.IO.File.GetLastWriteTime).Last());
                    // Latin-1 again, so a regex index into this string is also a byte offset into
                    // pdf.
                    string texto = System.Text.Encoding.GetEncoding(28591).GetString(pdf);
                    // The embedded image has the layout's 640x480 size.
                    Assert.Matches(@"/Width 640\s*/Height 480", texto);
                    // The first Flate-compressed stream is taken as the page's content stream; the
                    // match ends right after the stream keyword's line break.
                    Match fluxo = Regex.Match(texto, @"/Filter /FlateDecode>>\s*stream\r?\n");
                    // FlateDecode data is zlib, so its 2-byte header is skipped and the rest
                    // inflated by DeflateStream, which reads raw deflate.
                    using (System.IO.StreamReader conteudo = new System.IO.StreamReader(new System.IO.Compression.DeflateStream(new System.IO.MemoryStream(pdf, fluxo.Index + fluxo.Length + 2,
                        pdf.Length - fluxo.Index - fluxo.Length - 2), System.IO.Compression.CompressionMode.Decompress)))
                    {
                        // Captures the outer q's first number (the page scale) and the image's cm
                        // matrix: width, height, x and y, parsed with the invariant culture so the
                        // dot is the decimal point.
                        float[] m = Regex.Match(conteudo.ReadToEnd(), @"^q ([\d.]+) .*?\bq ([\d.]+) 0 0 ([\d.]+) (-?[\d.]+) (-?[\d.]+) cm\s*/\w+ Do", RegexOptions.Singleline)
                            .Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        // The image must lie whole on the page after scaling: e.g. scale 0.75, x
                        // 10, width 640 gives (10+640)*0.75 = 487.5, which must not exceed the
                        // MediaBox width; y and height are checked the same way.
                        Assert.True(m[3] >= 0 && m[4] >= 0 && (m[3] + m[1]) * m[0] <= int.Parse(pagina.Groups[1].Value) && (m[4] + m[2]) * m[0] <= int.Parse(pagina.Groups[2].Value), string.Join(" ", m));
                    }
                    // Exactly one JPEG was saved in the chosen folder.
                    string arquivo = System.IO.Directory.GetFiles(pasta, "*.jpg").Single();
                    // The saved name starts with the layout's description and an underscore.
                    Assert.StartsWith(layout.Descricao + "_", System.IO.Path.GetFileName(arquivo));
                    using (Bitmap salvo = new Bitmap(arquivo)) NasDuasCelulas(salvo);
                    captura.Close();
                }
            }
            finally
            {
                // Restores the configuration even when an assertion failed, since later tests read
                // the same object.
                opcoes.PrintFile = antes[0]; opcoes.SavePrintFile = antes[1]; opcoes.ConfirmSaveFile = antes[2]; opcoes.IDNomeFile = antes[3];
                clsGeneral.dmConfig.dmLayout.ExameNumber = antes[4]; opcoes.SaveFolder = pastaAntes;
                // Items first, then the layout row they refer to.
                new Layout_Item().DeletarLayout(layout.ID);
                layout.Deletar();
                // Deletes the saved file with its folder.
                System.IO.Directory.Delete(pasta, true);
            }
        }
    

        [Fact]
        public void ImprimirDicom_EnviaOLayoutAImpressora()
        {
            Layout layout = NovoLayout("Dicom");
            string pasta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dicom-" + Guid.NewGuid().ToString("N"));
            // Set before printing so the DICOM print's film is written as a file in this folder.
            Environment.SetEnvironmentVariable("DICOM_PRINT_DIR", pasta);
            // The DICOM print button is only enabled when this licence flag is set, which the next
            // assertion checks.
            clsGeneral.isDICOMPrint = true;   // a licence with DICOM printing
            // Address and called AE are overwritten by the dialog below, so the old values are
            // kept for finally.
            string[] antes = { clsGeneral.dmConfig.dmDicomPrint.Address, clsGeneral.dmConfig.dmDicomPrint.CalledAE };
            try
            {
                using (frmCapturaBase captura = Abrir())
                {
                    Carregar(captura, layout);
                    Assert.True(ProgramaEvviZa.Campo<ucTitleButton>(captura, "btnDicomPrint").Enabled);
                    programa.OnDialog = dialogo =>
                    {
                        // Fields are reached by name through Campo, walking up the dialog's type
                        // hierarchy.
                        ProgramaEvviZa.Campo<TextBox>(dialogo, "txtAddress").Text = "localhost";   // the print server of this machine
                        ProgramaEvviZa.Campo<TextBox>(dialogo, "txtCalledAE").Text = "PRINTSCP";
                        ProgramaEvviZa.Campo<Button>(dialogo, "btnOK").PerformClick();
                    };
                    // The configuration dialog stores the address and AE; the print call then runs
                    // with them.
                    ProgramaEvviZa.Chamar(captura, "btnConfigDICOM_ButtonClicked");
                    ProgramaEvviZa.Chamar(captura, "btnDicomPrint_ButtonClicked");
                    // The last message is still the layout load's, so the print itself showed no
                    // message box.
                    Assert.Equal("Layout carregado com sucesso", programa.Messages.Last());
                    // Exactly one film file, named after the called AE title typed in the dialog,
                    // and both cells of the layout appear on it.
                    using (Bitmap filme = new Bitmap(Assert.Single(System.IO.Directory.GetFiles(pasta, "PRINTSCP_*.png")))) NasDuasCelulas(filme);
                    captura.Close();
                }
            }
            finally
            {
                // Restored in finally so the licence flag and printer settings do not leak into
                // other tests.
                clsGeneral.isDICOMPrint = false;
                clsGeneral.dmConfig.dmDicomPrint.Address = antes[0];
                clsGeneral.dmConfig.dmDicomPrint.CalledAE = antes[1];
                Environment.SetEnvironmentVariable("DICOM_PRINT_DIR", null);
                new Layout_Item().DeletarLayout(layout.ID);
                layout.Deletar();
                // Guarded because the folder only exists if the print got as far as writing a
                // film.
                if (System.IO.Directory.Exists(pasta)) System.IO.Directory.Delete(pasta, true);
            }
        }
    

        [Fact]
        public void ReproduzirVideo_AbreOPlayerComOFilmeGravado()
        {
            string avi = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "video-" + Guid.NewGuid().ToString("N") + ".avi");
            using (AForge.Video.FFMPEG.VideoFileWriter escritor = new AForge.Video.FFMPEG.VideoFileWriter())
            {
                // A 64x48 MPEG-4 clip at 10 frames per second and 1,000,000 bits per second.
                escritor.Open(avi, 64, 48, 10, AForge.Video.FFMPEG.VideoCodec.MPEG4, 1000000);
                // Five blank frames at 0, 100, 200, 300 and 400 ms, half a second of film.
                for (int i = 0; i < 5; i++)
                    using (Bitmap quadro = new Bitmap(64, 48)) escritor.WriteVideoFrame(quadro, TimeSpan.FromMilliseconds(100 * i));
            }
            // The bytes are kept to compare against the copy the player writes, and the temp file
            // is no longer needed.
            byte[] filme = System.IO.File.ReadAllBytes(avi);
            System.IO.File.Delete(avi);
            // Stored as a video row with a blank sample frame; the workspace shows it as a ucVideo
            // thumbnail.
            new Video { ID_Paciente = paciente.ID_Paciente, Filme = new System.IO.MemoryStream(filme), Amostra = new Bitmap(64, 48), Data = DateTime.Now, Formato = "avi", Descricao = "Video", Info = "" }.Inserir();
            using (frmCapturaBase captura = Abrir())
            {
                ucVideo video = (ucVideo)Miniaturas(captura).Single();
                Bitmap quadroVisto = null;
                programa.OnDialog = player =>
                {
                    // watched to the end, then closed
                    AForge.Controls.VideoSourcePlayer tela = ((CamViewer)player.Controls.Find("camViewer", true).Single()).videoSourcePlayer;
                    // Waits up to 10 seconds for playback to end, then takes the last frame shown.
                    ProgramaEvviZa.Esperar(() => !tela.IsRunning, 10000);
                    quadroVisto = tela.GetCurrentVideoFrame();
                    player.Close();
                };
                // The play button opens the player as a modal dialog, so this call returns only
                // after the callback closed it.
                video.btnPlay.PerformClick();
                Assert.NotNull(quadroVisto);
                // The frame seen has the film's 64x48 size, so the film itself was decoded.
                Assert.Equal(new Size(64, 48), quadroVisto.Size);
                // The player plays from tmpVideo.avi in the temp path, which must hold the stored
                // bytes unchanged.
                Assert.Equal(filme, System.IO.File.ReadAllBytes(System.IO.Path.GetTempPath() + "\\tmpVideo.avi"));
                captura.Close();
            }
        }
    

        [Fact]
        public void MultiplaVisualizacao_MostraAsImagensSelecionadasEmGrade()
        {
            InserirImagem("Periapical");
            InserirImagem("Interproximal");
            InserirImagem("Oclusal");
            using (frmCapturaBase captura = Abrir())
            {
                ContextMenuStrip menu = ProgramaEvviZa.Campo<ContextMenuStrip>(captura, "cmnuImageMenu");
                // All three images are selected, so the multiple view gets three.
                ProgramaEvviZa.Menu(menu, Miniaturas(captura)[0], "mnuSelectAll");
                TableLayoutPanel grade = null;
                int visualizadores = 0;
                programa.OnDialog = multi =>
                {
                    // The grid is a TableLayoutPanel either directly on the form or one level
                    // down, whichever is found first.
                    grade = multi.Controls.OfType<TableLayoutPanel>().Concat(multi.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<TableLayoutPanel>())).First();
                    // A local copy for the wait's lambda.
                    TableLayoutPanel celulas = grade;
                    // Waits up to 10 seconds for three cells, since a loading thread adds them.
                    ProgramaEvviZa.Esperar(() => celulas.Controls.Count >= 3, 10000);   // filled by the form's loading thread
                    // Counted inside the callback, because closing the form may dispose the
                    // viewers.
                    visualizadores = grade.Controls.OfType<Vintasoft.Imaging.Annotation.UI.AnnotationViewer>().Count(v => v.Image != null);
                    multi.Close();
                };
                Clicar(captura, "btnMultiView");
                Assert.NotNull(grade);
                // Three images are laid out as one row of three columns.
                Assert.Equal(new[] { 1, 3 }, new[] { grade.RowCount, grade.ColumnCount });
                Assert.Equal(3, visualizadores);
                captura.Close();
            }
        }
    

        [Fact]
        public void GerenciadorDeImagens_ApagaAsSelecionadasEVoltaAoVisualizador()
        {
            InserirImagem("Periapical");
            InserirImagem("Interproximal");
            using (frmCapturaBase captura = Abrir())
            {
                int listadas = 0;
                // The manager's delete asks a question; only Yes goes ahead with it.
                programa.Resposta = DialogResult.Yes;
                programa.OnDialog = gerenciador =>
                {
                    // The list is read before deleting, to check it showed both images.
                    ListView lista = ProgramaEvviZa.Campo<ListView>(gerenciador, "lsvImages");
                    listadas = lista.Items.Count;
                    ProgramaEvviZa.Chamar(gerenciador, "selecionarTodasToolStripMenuItem_Click");
                    ProgramaEvviZa.Campo<ToolStripMenuItem>(gerenciador, "apagarToolStripMenuItem").PerformClick();
                    // The deletion runs on the manager's own background worker; closing before it
                    // is done could cut it short.
                    ProgramaEvviZa.Esperar(() => gerenciador.Enabled && !ProgramaEvviZa.Campo<System.ComponentModel.BackgroundWorker>(gerenciador, "backgroundWorker1").IsBusy);
                    gerenciador.Close();
                };
                Clicar(captura, "btnVisualizacao");
                // Closing the manager returns to the workspace, which reloads the patient's
                // images.
                Esperar(captura);
                Assert.Equal(2, listadas);
                // Both rows are gone from the database, and the workspace shows no thumbnail.
                Assert.Equal(0, new ImagemBD { ID_Paciente = paciente.ID_Paciente }.ContaImagens(paciente.ID_Paciente));
                Assert.Empty(Miniaturas(captura));
                captura.Close();
            }
        }
    

        [Fact]
        public void MenuDaImagem_ClassificaELocaliza()
        {
            // Opened on dbImagedDM with the server part of the connection strings, where the
            // specialty and service tables are.
            using (FirebirdSql.Data.FirebirdClient.FbConnection c = new FirebirdSql.Data.FirebirdClient.FbConnection("Database=dbImagedDM; " + clsGeneral.strConnection[2]))
            {
                c.Open();
                // Update-or-insert with fixed ids 9001 can run again in later runs without a
                // duplicate-key error.
                foreach (string sql in new[] { "update or insert into especialidade (id_especialidade, especialidade) values (9001, 'Radiologia')",
                    "update or insert into servico (id_servico, id_especialidade, servico) values (9001, 9001, 'Periapical')" })
                    using (FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, c)) cmd.ExecuteNonQuery();
            }
            InserirImagem("Periapical");
            using (frmCapturaBase captura = Abrir())
            {
                ucPhoto foto = Miniaturas(captura).Single();
                ToolStripMenuItem classificar = ProgramaEvviZa.Campo<ToolStripMenuItem>(captura, "mnuClassificar");
                ((ToolStripMenuItem)classificar.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Radiologia")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Periapical").PerformClick();
                ToolStripMenuItem localizar = ProgramaEvviZa.Campo<ToolStripMenuItem>(captura, "mnuLocalizacao");
                ((ToolStripMenuItem)((ToolStripMenuItem)localizar.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Intra-oral")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Boca toda")).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Superior esquerdo").PerformClick();

                // The stored row is read back by patient and image id, after both menu clicks.
                DataRowView gravada = new ImagemBD().Selecionar(paciente.ID_Paciente, foto.imagemBD.ID_Imagem)[0];
                // The service id is the one inserted above.
                Assert.Equal(9001, gravada["id_servico"]);
                Assert.Equal(2, gravada["seq_controle_id"]);
                captura.Close();
            }
        }
    

        [Fact]
        public void Template_PreencheOLayoutSalvaECarrega()
        {
            Layout layout = NovoLayout("Template");
            // A third 300x150 cell below the first; only two images are selected, so it stays
            // empty.
            new Layout_Item(0, layout.ID, 20, 310, 300, 150).Inserir();   // a third cell, which no image fills
            try
            {
                using (frmCapturaBase captura = Abrir())
                {
                    // Select-all and layout load run through Carregar, which also checks the
                    // success message.
                    Carregar(captura, layout);   // the selected images fill the cells
                    // the first cell rotated, inverted and framed from its menu
                    object visor = ProgramaEvviZa.Campo<object>(captura, "Viewer");
                    Vintasoft.Imaging.Annotation.UI.AnnotationViewer anotacoes = ProgramaEvviZa.Campo<Vintasoft.Imaging.Annotation.UI.AnnotationViewer>(visor, "_Viewer");
                    // A click on the first annotation makes it the current cell, which the
                    // viewer's menu handlers act on.
                    visor.GetType().GetMethod("AnnotationView_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(visor, new object[] { anotacoes.AnnotationDataCollection[0], null });
                    // Rotation, inversion and frame, run in that order through the viewer's menu
                    // handlers.
                    foreach (string item in new[] { "toolStripMenuItem1_Click", "inversãoToolStripMenuItem_Click", "borda1ToolStripMenuItem_Click" })
                        ProgramaEvviZa.Chamar(visor, item);
                    string efeitos = (string)((Vintasoft.Imaging.Annotation.ImageAnnotationData)anotacoes.AnnotationDataCollection[0]).Image.Tag;
                    // The effects are recorded as a command string on the image's Tag, in the
                    // order applied.
                    Assert.Equal("CMD=90R/;EFFECT=1INVERT/;B=1;", efeitos);
                    programa.OnDialog = caixa =>
                    {
                        caixa.Controls.OfType<TextBox>().Single().Text = "Template " + paciente.Nome;
                        caixa.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                    };
                    // The name box is answered by the callback set just before.
                    ProgramaEvviZa.Chamar(captura, "btnSaveTemplate_ButtonClicked");
                    Assert.Equal("Template salvo com sucesso", programa.Messages.Last());
                    ComboBox templates = ProgramaEvviZa.Campo<ComboBox>(captura, "cmbTemplate");
                    // Only one template appears in the combo.
                    Assert.Equal(1, templates.Items.Count);
                    int idTemplate = (int)((DataView)templates.DataSource)[0]["id"];
                    // each cell's parameters as ApplyParamImg reads them
                    Assert.Equal(new[] { "", efeitos }, new Template_Item().SelecionarTemplate(idTemplate).Cast<DataRowView>().Select(r => r["Param"].ToString()).OrderBy(p => p));

                    templates.SelectedIndex = 0;
                    // Loading the template applies the stored parameters to the cells of the
                    // loaded layout.
                    ProgramaEvviZa.Chamar(captura, "btnLoadTemplate_Click");
                    Assert.Equal("Template carregado com sucesso", programa.Messages.Last());
                    // the effects come back on the first cell only: turned, inverted (the white square black) and framed (black edge)
                    Vintasoft.Imaging.Annotation.ImageAnnotationData[] celulas = anotacoes.AnnotationDataCollection.Cast<Vintasoft.Imaging.Annotation.ImageAnnotationData>().ToArray();
                    // Only the first cell comes back rotated by 90.
                    Assert.Equal(new float[] { 90, 0, 0 }, celulas.Select(c => c.Rotation));
                    // the empty cell is left out of edit mode's red fill: the page shows through it
                    Assert.Null(celulas[2].Image);
                    // The brush alpha of 0 makes the empty cell's fill transparent.
                    Assert.Equal(0, ((Vintasoft.Imaging.Annotation.AnnotationSolidBrush)celulas[2].FillBrush).Color.A);
                    // The effect string is back on the first cell's image.
                    Assert.Equal(efeitos, celulas[0].Image.Tag);
                    using (Bitmap primeira = celulas[0].Image.GetAsBitmap())
                    using (Bitmap segunda = celulas[1].Image.GetAsBitmap())
                    {
                        // At (150,100) the inverted first image is dark while the untouched second
                        // still shows its bright area.
                        Assert.True(primeira.GetPixel(150, 100).GetBrightness() < 0.25 && segunda.GetPixel(150, 100).GetBrightness() > 0.75);
                        // The frame effect leaves the left edge of the first image black, which
                        // the second image's edge is not.
                        Assert.Equal(Color.Black.ToArgb(), primeira.GetPixel(0, 100).ToArgb());
                        Assert.NotEqual(Color.Black.ToArgb(), segunda.GetPixel(0, 100).ToArgb());
                    }
                    captura.Close();
                    // Template items are deleted before the template row, as layouts are.
                    new Template_Item().DeletarTemplate(idTemplate);
                    new Template { ID = idTemplate }.Deletar();
                }
            }
            finally
            {
                new Layout_Item().DeletarLayout(layout.ID);
                layout.Deletar();
            }
        }
    

        [Fact]
        public void OutroPaciente_BuscadoPeloNomeAbreNovaAba()
        {
            // A second patient whose name contains the first one's, so it is unique to this run
            // too.
            Paciente outro = new Paciente { Nome = "Outro " + paciente.Nome, Handle = "" };
            outro.Inserir();
            try
            {
                using (frmCapturaBase captura = Abrir())
                {
                    programa.OnDialog = selecao =>
                    {
                        selecao.Controls.Find("txtNome", true)[0].Text = outro.Nome;
                        // The search is run by its handler before OK, so the grid holds the found
                        // patient when the selection is confirmed.
                        ProgramaEvviZa.Chamar(selecao, "btnFind_Click");
                        ((Button)selecao.Controls.Find("btnOk", true)[0]).PerformClick();
                    };
                    // The patient search is modal; it returns once OK closed it, and the new tab
                    // is loaded on the worker.
                    ProgramaEvviZa.Chamar(captura, "btnPacientes_ButtonClicked");
                    Esperar(captura);
                    TabControl abas = ProgramaEvviZa.Campo<TabControl>(captura, "tbcImages");
                    // A new tab is added after the first, not replacing it.
                    Assert.Equal(new[] { paciente.Nome, outro.Nome }, abas.TabPages.Cast<TabPage>().Select(t => t.Text));
                    Assert.Equal(outro.Nome, abas.SelectedTab.Text);
                    // The selected patient also becomes the current patient in clsGeneral.
                    Assert.Equal(outro.ID_Paciente, clsGeneral.id_paciente);

                    // a patient removed (at another station) while the search showed it gets no tab, and the open tabs stay
                    Paciente removido = new Paciente { Nome = "Removido " + paciente.Nome, Handle = "" };
                    removido.Inserir();
                    programa.OnDialog = selecao =>
                    {
                        selecao.Controls.Find("txtNome", true)[0].Text = removido.Nome;
                        ProgramaEvviZa.Chamar(selecao, "btnFind_Click");
                        // Deleted after the search listed it and before OK, so the confirmed
                        // choice no longer exists in the database.
                        removido.Deletar();
                        ((Button)selecao.Controls.Find("btnOk", true)[0]).PerformClick();
                    };
                    ProgramaEvviZa.Chamar(captura, "btnPacientes_ButtonClicked");
                    Esperar(captura);
                    // No tab was added for the deleted patient, and the two open tabs are
                    // unchanged.
                    Assert.Equal(new[] { paciente.Nome, outro.Nome }, abas.TabPages.Cast<TabPage>().Select(t => t.Text));
                    captura.Close();
                }
            }
            finally
            {
                // Deleted in finally so a failed assertion does not leave this patient behind; the
                // removed one was deleted in its callback.
                outro.Deletar();
            }
        }
    }
}
