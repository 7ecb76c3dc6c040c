/*
 * Builds the default preset data with GeraDadosDefault, with five groups and six presets, and
 * rebuilds the processing commands of a preset with PrepararReceita from the XML kept in its
 * receita_file bytes. The test edits that XML in place to check that each gamma channel is read
 * separately. It also checks that an unknown preset id gives an empty list.
 */
using System.Data;
using InternalDefault;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.ImageProcessing.Fft.Filters;
using Vintasoft.Imaging.ImageProcessing.Filters;
using Xunit;

namespace Tests
{
    /// <summary>The built-in presets: stored as XML in the DataSet and rebuilt as processing commands.</summary>
    public class ReceitaPadraoTests
    {
        [Fact]
        public void PrepararReceita_RefazOsComandosGravadosNoXml()
        {
            ReceitaPadrao receitas = new ReceitaPadrao();
            DataSet dados = receitas.GeraDadosDefault();

            Assert.Equal(5, dados.Tables["Grupo_Receita"].Rows.Count);
            Assert.Equal(6, dados.Tables["Receita"].Rows.Count);
            Assert.Equal("Periapical", dados.Tables["Grupo_Receita"].Rows[1]["descricao"]);

            var perio = receitas.PrepararReceita(dados, 1);
            Assert.Equal(2, perio.Count);
            Assert.Equal(30, Assert.IsType<ImageSharpeningCommand>(perio[0].command).Radius);
            Assert.Equal(3, Assert.IsType<MeanCommand>(perio[1].command).WindowSize);

            var contraste = receitas.PrepararReceita(dados, 4);
            ChangeBrightnessContrastCommand brilho = Assert.IsType<ChangeBrightnessContrastCommand>(contraste[0].command);
            Assert.Equal(30, brilho.Contrast);
            Assert.Equal(-5, brilho.Brightness);
            Assert.Equal(0.75, Assert.IsType<ChangeGammaCommand>(contraste[1].command).Red);

            // a gamma stored with a value of its own for each channel comes back with those values
            DataRow receita = dados.Tables["Receita"].Rows.Find(4);
            string xml = System.Text.Encoding.UTF8.GetString((byte[])receita["receita_file"]);
            double tres = 0.75, meio = 0.5, quarto = 0.25;
            // The replacements match only if the stored XML writes the numbers the way the current
            // culture formats them; Green becomes 0.5 and Red 0.25, while Blue stays 0.75.
            receita["receita_file"] = System.Text.Encoding.UTF8.GetBytes(xml.Replace("<Green>" + tres + "</Green>", "<Green>" + meio + "</Green>").Replace("<Red>" + tres + "</Red>", "<Red>" + quarto + "</Red>"));
            ChangeGammaCommand gama = Assert.IsType<ChangeGammaCommand>(receitas.PrepararReceita(dados, 4)[1].command);
            Assert.Equal(new[] { 0.75, 0.5, 0.25 }, new[] { gama.Blue, gama.Green, gama.Red });

            // No preset has id 99, so the result is an empty command list, not an exception.
            Assert.Empty(receitas.PrepararReceita(dados, 99));
        }
    }
}
