using System;
using System.Data;
using System.Drawing;
using System.IO;
using DataBase;
using Xunit;

namespace Tests
{
    public class ImagemBDTests : IDisposable
    {
        readonly Paciente paciente;

        public ImagemBDTests()
        {
            Banco.Conectar();
            paciente = new Paciente();
            paciente.Nome = "Paciente Imagem " + Guid.NewGuid().ToString("N").Substring(0, 8);
            paciente.Handle = "";
            paciente.Inserir();
        }

        public void Dispose()
        {
            paciente.Deletar();
        }

        ImagemBD InserirImagem()
        {
            ImagemBD imagem = new ImagemBD();
            imagem.ID_Paciente = paciente.ID_Paciente;
            imagem.Data = DateTime.Now;
            imagem.Descricao = "Periapical";
            imagem.Formato = "png";
            Bitmap bitmap = new Bitmap(300, 200);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.FillRectangle(Brushes.White, 100, 50, 100, 100);
            imagem.Imagem = bitmap;
            Assert.Equal(1, imagem.Inserir());
            return imagem;
        }

        [Fact]
        public void A_png_is_stored_with_its_thumbnail_read_updated_and_deleted()
        {
            ImagemBD imagem = InserirImagem();
            Assert.True(imagem.ID_Imagem > 0);

            ImagemBD lida = new ImagemBD();
            Assert.True(lida.GetImagemBD(paciente.ID_Paciente, imagem.ID_Imagem));
            Assert.Equal(new Size(300, 200), lida.Imagem.Size);
            Assert.Equal(new Size(150, 100), lida.Amostra.Size);
            Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), ((Bitmap)lida.Imagem).GetPixel(150, 100).ToArgb());
            Assert.Equal(1, lida.ContaImagens(paciente.ID_Paciente));

            lida.Descricao = "Interproximal";
            Assert.Equal(1, lida.Alterar());
            Assert.Equal("Interproximal", new ImagemBD().Selecionar(paciente.ID_Paciente, imagem.ID_Imagem)[0]["descricao"]);

            Assert.Equal(1, lida.Deletar());
            Assert.Empty(new ImagemBD().Selecionar(paciente.ID_Paciente, 0));

            // a record built with its date keeps that date
            ImagemBD datada = new ImagemBD(paciente.ID_Paciente, 0, new Bitmap(4, 4), null, new DateTime(2026, 3, 9), 0, 0, "Datada", "png", 0, null, "");
            Assert.Equal(1, datada.Inserir());
            Assert.Equal(new DateTime(2026, 3, 9), ((DateTime)new ImagemBD().Selecionar(paciente.ID_Paciente, datada.ID_Imagem)[0]["data"]).Date);
            Assert.Equal(1, datada.Deletar());
        }

        [Fact]
        public void An_annotation_of_an_image_is_inserted_read_updated_and_deleted()
        {
            ImagemBD imagem = InserirImagem();
            Anotacao anotacao = new Anotacao(0, imagem.ID_Imagem, paciente.ID_Paciente, new MemoryStream(new byte[] { 1, 2, 3 }));
            Assert.Equal(1, anotacao.Inserir());
            Assert.True(anotacao.ID > 0);

            Anotacao lida = new Anotacao();
            Assert.True(lida.SelecionarImagem(paciente.ID_Paciente, imagem.ID_Imagem));
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)lida.Anotacao_File).ToArray());

            lida.Anotacao_File = new MemoryStream(new byte[] { 4, 5 });
            Assert.Equal(1, lida.Alterar());
            Anotacao relida = new Anotacao();
            relida.SelecionarImagem(paciente.ID_Paciente, imagem.ID_Imagem);
            Assert.Equal(new byte[] { 4, 5 }, ((MemoryStream)relida.Anotacao_File).ToArray());

            // deleting the image takes its annotation with it
            Assert.Equal(1, imagem.Deletar());
            Assert.False(new Anotacao().SelecionarImagem(paciente.ID_Paciente, imagem.ID_Imagem));
        }

        [Fact]
        public void Annotation_files_are_stored_whole_when_the_same_object_is_written_twice()
        {
            ImagemBD imagem = InserirImagem();
            Anotacao anotacao = new Anotacao(0, imagem.ID_Imagem, paciente.ID_Paciente, new MemoryStream(new byte[] { 1, 2, 3 }));
            Assert.Equal(1, anotacao.Inserir());
            Assert.Equal(1, anotacao.Alterar());
            Anotacao lida = new Anotacao();
            lida.SelecionarImagem(paciente.ID_Paciente, imagem.ID_Imagem);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)lida.Anotacao_File).ToArray());

            Layout layout = new Layout();
            layout.Descricao = "Layout duas vezes " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(1, layout.Inserir());
            Assert.Equal(1, layout.Alterar());
            Assert.Equal(((MemoryStream)layout.Anotacao_File).ToArray(), (byte[])new Layout().Selecionar(layout.ID)[0]["anotacao_file"]);

            // the stream given to the template's constructor is the one stored
            Template template = new Template(0, DateTime.Now, paciente.ID_Paciente, new MemoryStream(new byte[] { 5, 6 }), layout.ID, "Template duas vezes");
            Assert.Equal(1, template.Inserir());
            Assert.Equal(1, template.Alterar());
            Assert.Equal(new byte[] { 5, 6 }, (byte[])new Template().Selecionar(template.ID)[0]["anotacao_file"]);

            template.Deletar();
            layout.Deletar();
        }

        [Fact]
        public void A_template_over_a_layout_holds_the_patients_images()
        {
            Layout layout = new Layout();
            layout.Descricao = "Layout teste " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(1, layout.Inserir());
            Assert.True(layout.ID > 50);
            Assert.Equal(1, new Layout_Item(0, layout.ID, 10.5f, 20f, 110.5f, 220f).Inserir());
            Assert.Equal(1, new Layout_Item(0, layout.ID, 120f, 20f, 220f, 220f).Inserir());
            DataView itens = new Layout_Item().Selecionar_Layout(layout.ID);
            Assert.Equal(2, itens.Count);
            Assert.Equal(10.5f, (float)itens[0]["LeftTopX"]);
            Assert.Equal(layout.Descricao, new Layout().SelecionarDesc(layout.Descricao)[0]["descricao"]);

            ImagemBD imagem = InserirImagem();
            Template template = new Template(0, new DateTime(2024, 3, 15, 10, 20, 30), paciente.ID_Paciente, null, layout.ID, "Template teste");
            Assert.Equal(1, template.Inserir());
            Assert.True(template.ID > 0);
            Template_Item item = new Template_Item(0, template.ID, (int)itens[0]["ID"], imagem.ID_Imagem, "");
            Assert.Equal(1, item.Inserir());
            Assert.Equal(imagem.ID_Imagem, (int)new Template_Item().SelecionarTemplate(template.ID)[0]["id_imagem"]);
            Assert.Single(new Template_Item().SelecionarImagem(imagem.ID_Imagem, paciente.ID_Paciente));

            // deleting the image takes it out of the template
            Assert.Equal(1, imagem.Deletar());
            Assert.Empty(new Template_Item().SelecionarTemplate(template.ID));

            Assert.Equal(1, template.Deletar());
            Assert.Equal(2, new Layout_Item().DeletarLayout(layout.ID));
            Assert.Equal(1, layout.Deletar());
        }

        [Fact]
        public void The_shipped_layouts_are_there()
        {
            Layout layout = new Layout();
            Assert.Single(layout.SelecionarDigiDoc());
            Assert.Equal(50, layout.ID);
            Assert.Single(new Layout().Selecionar(19));
        }
    }
}
