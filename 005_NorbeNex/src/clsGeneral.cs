using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorbeNex
{
    /// <summary>
    /// Estado global do programa, preenchido em Program.Main: configuração, conexões, licença e
    /// paciente atual.
    /// </summary>
    public static class clsGeneral
    {
        public static DMConfig dmConfig;
        public static int id_paciente;
        public static string strNome_Paciente = "";
        public static string[] strConnection = new string[] { "", "", "", "", "" };
        public static string stringConnection = "";
        public static string strRootDir = "";
        public static bool isLicenced;
        public static bool isDICOMPrint;
        public static General.eVersion App_NewVersion;
        public static bool bPressed;
        public static bool bThreadRunning;

        /// <summary>
        /// Dentes (notação FDI), um bit por dente, gravados em Localizacao.teeth.
        /// </summary>
        [Flags]
        public enum Teeth : ulong
        {
            Tooth11 = 1UL << 0, Tooth12 = 1UL << 1, Tooth13 = 1UL << 2, Tooth14 = 1UL << 3,
            Tooth15 = 1UL << 4, Tooth16 = 1UL << 5, Tooth17 = 1UL << 6, Tooth18 = 1UL << 7,
            Tooth21 = 1UL << 8, Tooth22 = 1UL << 9, Tooth23 = 1UL << 10, Tooth24 = 1UL << 11,
            Tooth25 = 1UL << 12, Tooth26 = 1UL << 13, Tooth27 = 1UL << 14, Tooth28 = 1UL << 15,
            Tooth31 = 1UL << 16, Tooth32 = 1UL << 17, Tooth33 = 1UL << 18, Tooth34 = 1UL << 19,
            Tooth35 = 1UL << 20, Tooth36 = 1UL << 21, Tooth37 = 1UL << 22, Tooth38 = 1UL << 23,
            Tooth41 = 1UL << 24, Tooth42 = 1UL << 25, Tooth43 = 1UL << 26, Tooth44 = 1UL << 27,
            Tooth45 = 1UL << 28, Tooth46 = 1UL << 29, Tooth47 = 1UL << 30, Tooth48 = 1UL << 31
        }

        /// <summary>
        /// Pasta raiz do programa antes de ler o DMConfig (o mesmo padrão de DMApplication.RootDir).
        /// </summary>
        public static string GetIniConf()
        {
            return Environment.CurrentDirectory;
        }

        /// <summary>
        /// Reduz a fonte, a partir de size, até o texto caber em width pixels, sem passar de minSize.
        /// </summary>
        public static Font fitText(string text, Font font, float size, float minSize, int width)
        {
            Font fit = new Font(font.FontFamily, size, font.Style);
            while (fit.Size > minSize && TextRenderer.MeasureText(text, fit).Width > width)
                fit = new Font(font.FontFamily, Math.Max(minSize, fit.Size - 0.5f), font.Style);
            return fit;
        }
    }
}
