using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataBase;
using Vintasoft.Imaging;

namespace Tests
{
    /// <summary>
    /// A patient (through CadastroDados, which also connects the data classes to the test server) with test
    /// images stored in the database the way the capture stores them; Dispose deletes the images, their
    /// annotations and the patient.
    /// </summary>
    internal sealed class ImagemDados : IDisposable
    {
        readonly CadastroDados _cadastro = new CadastroDados();
        readonly List<ImagemBD> _imagens = new List<ImagemBD>();

        public readonly int ID_Paciente;

        public ImagemDados()
        {
            ID_Paciente = _cadastro.NovoPaciente("Imagem", _cadastro.NovoDentista("Imagem"), _cadastro.NovaTabela("Imagem", "I", 1, 1));
        }

        /// <summary>A dark grey image with a light square, stored as a new image of the patient; returns its id.</summary>
        public int NovaImagem(int largura = 64, int altura = 48)
        {
            Bitmap bmp = new Bitmap(largura, altura);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(50, 50, 50));
                g.FillRectangle(Brushes.White, 8, 8, largura / 3, altura / 3);
            }
            ImagemBD imagem = new ImagemBD(ID_Paciente, 0, bmp, null, DateTime.Now, 0, 0, "teste " + _imagens.Count, "png", 0, null, "");
            imagem.Inserir();
            _imagens.Add(imagem);
            return imagem.ID_Imagem;
        }

        public static double Media(VintasoftImage imagem)
        {
            using (Bitmap bmp = imagem.GetAsBitmap())
                return Media(bmp);
        }

        public static double Media(Image imagem)
        {
            Bitmap bmp = new Bitmap(imagem);
            double soma = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    soma += bmp.GetPixel(x, y).GetBrightness() * 255;
            return soma / (bmp.Width * bmp.Height);
        }

        /// <summary>How many pixels of two images of the same size differ.</summary>
        public static int Diferencas(VintasoftImage a, VintasoftImage b)
        {
            int n = 0;
            using (Bitmap x = a.GetAsBitmap())
            using (Bitmap y = b.GetAsBitmap())
                for (int j = 0; j < x.Height; j++)
                    for (int i = 0; i < x.Width; i++)
                        if (x.GetPixel(i, j).ToArgb() != y.GetPixel(i, j).ToArgb())
                            n++;
            return n;
        }

        /// <summary>Calls a non-public member of a form (its event handlers) as the form's controls do.</summary>
        public static object Chamar(object alvo, string metodo, params object[] args)
        {
            MethodInfo m = alvo.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == metodo && x.GetParameters().Length == args.Length);
            try { return m.Invoke(alvo, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Campo<T>(object alvo, string nome)
        {
            return (T)alvo.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(alvo);
        }

        /// <summary>Sends a left-button drag to a control (down, move, up) in client coordinates.</summary>
        public static void Arrastar(Control c, Point de, Point ate)
        {
            Mouse(c, "OnMouseDown", de);
            Mouse(c, "OnMouseMove", ate);
            Mouse(c, "OnMouseUp", ate);
        }

        static void Mouse(Control c, string evento, Point p)
        {
            typeof(Control).GetMethod(evento, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        public void Dispose()
        {
            foreach (ImagemBD imagem in _imagens)
                imagem.Deletar();
            _cadastro.Dispose();
        }
    }
}
