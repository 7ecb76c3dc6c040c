/*
 * Counts every pixel of the image into 256 luminance bins once, in the constructor. Each paint
 * then draws the bins as white bars, scaled to the largest bin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vintasoft.Imaging;

namespace ImageProcess
{
    /// <summary>
    /// Histograma da imagem (ou da região recortada): quantos pixels há em cada nível de luminosidade, 0 a 255,
    /// desenhado em barras.
    /// </summary>
    public class GetHistogramForm : Form
    {
        PictureBox pcbHistogram;

        /// <summary>Contagem de pixels por nível de luminosidade.</summary>
        public int[] Histogram { get; private set; }

        public GetHistogramForm(VintasoftImage image)
        {
            Histogram = new int[256];
            using (Bitmap bmp = image.GetAsBitmap())
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // The integer weights add up to 1000, so the index stays between 0 and
                        // 255. For example, pure red (255,0,0) gives 76245/1000 = 76.
                        Histogram[(c.R * 299 + c.G * 587 + c.B * 114) / 1000]++;
                    }
            InitializeComponent();
        }

        private void pcbHistogram_Paint(object sender, PaintEventArgs e)
        {
            // Starting at 1 prevents a division by zero when every bin is empty.
            int max = 1;
            foreach (int v in Histogram)
                max = Math.Max(max, v);
            float w = pcbHistogram.ClientSize.Width / 256f;
            int h = pcbHistogram.ClientSize.Height;
            for (int i = 0; i < 256; i++)
            {
                float bar = (float)Histogram[i] / max * h;
                // Each bar is at least 1 px wide so it stays visible when the box is narrower than
                // 256 px.
                e.Graphics.FillRectangle(Brushes.White, i * w, h - bar, Math.Max(1, w), bar);
            }
        }

        private void InitializeComponent()
        {
            pcbHistogram = new PictureBox();
            SuspendLayout();
            pcbHistogram.BackColor = Color.Black;
            pcbHistogram.Dock = DockStyle.Fill;
            pcbHistogram.Paint += new PaintEventHandler(pcbHistogram_Paint);
            ClientSize = new Size(532, 300);
            Controls.Add(pcbHistogram);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = MultiLang.ml.ml_string(195, "Histograma");
            ResumeLayout(false);
        }
    }
}
