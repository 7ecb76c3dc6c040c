using System;
using System.Data;
using System.IO;
using DataBase;
using Xunit;

namespace Tests
{
    public class VideoConfigImgTests
    {
        public VideoConfigImgTests() { Banco.Conectar(); }

        [Fact]
        public void A_video_is_inserted_read_updated_and_deleted()
        {
            Video video = new Video();
            // Random.Next(99999) gives 0 to 99998, so the patient id falls between 900000 and
            // 999998 and needs no patient row.
            video.ID_Paciente = 900000 + new Random().Next(99999);
            video.ID_Imagem = 0;
            video.Data = DateTime.Today;
            video.Formato = "avi";
            video.Descricao = "Video teste";
            video.Filme = new MemoryStream(new byte[] { 9, 8, 7, 6 });
            Assert.Equal(1, video.Inserir());

            DataView dv = new Video().Selecionar(video.ID_Paciente, video.ID_Video);
            Assert.Single(dv);
            // The four bytes of the stream must come back whole from the filme column.
            Assert.Equal(new byte[] { 9, 8, 7, 6 }, (byte[])dv[0]["filme"]);

            video.Descricao = "Video alterado";
            Assert.Equal(1, video.Alterar());
            // SelecionarAmostra lists the patient's videos and is used to read the new
            // description.
            Assert.Equal("Video alterado", new Video().SelecionarAmostra(video.ID_Paciente)[0]["descricao"]);

            Assert.Equal(1, video.Deletar());
            Assert.Empty(new Video().Selecionar(video.ID_Paciente, video.ID_Video));
        }

        [Fact]
        public void The_settings_row_is_read_and_updated()
        {
            ConfigImg config = new ConfigImg();
            // The settings live in a single row with id 1.
            Assert.Single(config.Selecionar(1));
            Assert.Equal(1, config.ID_Config);
            int qualidade = config.Fator_Qualidade;

            config.Fator_Qualidade = qualidade + 1;
            Assert.Equal(1, config.Alterar());
            ConfigImg lida = new ConfigImg();
            lida.Selecionar(1);
            Assert.Equal(qualidade + 1, lida.Fator_Qualidade);

            // The original quality factor is written back, so a run leaves the settings as it
            // found them.
            lida.Fator_Qualidade = qualidade;
            Assert.Equal(1, lida.Alterar());
        }
    }
}
