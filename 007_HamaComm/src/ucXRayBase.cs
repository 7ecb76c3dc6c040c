using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NorbeNex;

namespace HamaComm
{
    /// <summary>
    /// Base dos controles dos sensores de raio X (ucXRayEvo, ucXRayFit, ucXRayHama): recebe as configurações antes de
    /// Start, conecta e arma o sensor numa thread própria e dispara ImageAcquired (sender = BitmapEx) a cada imagem,
    /// rearmando o sensor para a próxima até Stop.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class ucXRayBase : UserControl
    {
        protected PictureBox pcbLastImage;
        protected Label lblStatus;
        Thread _thread;

        /// <summary>Disparado na thread de aquisição; sender é o BitmapEx da imagem adquirida.</summary>
        public event EventHandler ImageAcquired;

        public int TimeOut { get; set; } = 5;
        public bool PrintDate { get; set; }
        public bool PrintLogo { get; set; }
        public int Gamma { get; set; } = 100;
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        public int Correction { get; set; } = 100;
        public bool Simulator { get; set; }
        public int Interval { get; set; } = 3000;
        public string Language { get; set; }
        public DMConfigBase.eXRayEmissor XRayEmissor { get; set; }
        public int IntegrationTime { get; set; }
        public int Gain { get; set; }
        public int ImgMaxSize { get; set; }
        public bool ShowOriginal { get; set; }

        protected ucXRayBase()
        {
            pcbLastImage = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
            lblStatus = new Label { Dock = DockStyle.Bottom, Height = 22, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.ControlText };
            Controls.Add(pcbLastImage);
            Controls.Add(lblStatus);
            Size = new Size(320, 280);
            lblStatus.Text = MultiLang.ml.ml_string(5, "Desconectado");
        }

        /// <summary>Início da marca (BitmapEx.Mark) das imagens deste sensor: e1, f1, s1 ou h1.</summary>
        protected abstract string Marca { get; }
        /// <summary>ApplyFilters da seção de configuração do sensor: Gamma, Brightness e Contrast são aplicados à imagem.</summary>
        protected abstract bool ApplyFilters { get; }
        protected abstract string Device { get; }
        protected abstract bool Connect(string device);
        protected abstract bool Arm();
        /// <summary>Espera até timeout ms por uma imagem; devolve o arquivo da imagem ou null.</summary>
        protected abstract byte[] WaitForImage(int timeout);
        protected abstract void Disarm();
        protected abstract void Close(bool bTerminate);
        /// <summary>Estado da aquisição: valor = espera (0-100), master = imagem recebida (25) ou processada (100).</summary>
        protected virtual void ShowProgress(int valor, int master) { }

        /// <summary>Conecta ao sensor (device vazio = o primeiro encontrado) e o arma; as imagens chegam por ImageAcquired.</summary>
        public void Start(string device)
        {
            Stop(this, null);
            _thread = new Thread(() => Acquire(device)) { IsBackground = true, Name = Marca + " acquisition" };
            _thread.Start();
        }

        public void Stop(object sender, EventArgs e)
        {
            if (_thread == null)
                return;
            _thread = null;
            Disarm();
        }

        public void Disconnect(bool bTerminate)
        {
            Stop(this, null);
            Close(bTerminate);
            SetStatus(MultiLang.ml.ml_string(5, "Desconectado"));
        }

        public void SetLastImage(Image image, bool bFiltered = false)
        {
            OnUI(() => pcbLastImage.Image = image);
        }

        void Acquire(string device)
        {
            // Os textos do controle seguem o idioma da aplicação (só nesta thread).
            if (!string.IsNullOrEmpty(Language))
                MultiLang.ml.ml_UseCulture(new System.Globalization.CultureInfo(Language));
            SetStatus(MultiLang.ml.ml_string(1, "Conectando ao sensor..."));
            DateTime limite = DateTime.Now.AddSeconds(TimeOut);
            bool ok;
            while (!(ok = Connect(device)) && DateTime.Now < limite && _thread == Thread.CurrentThread)
                Thread.Sleep(200);
            if (_thread != Thread.CurrentThread)
                return;
            if (!ok || !Arm())
            {
                SetStatus(MultiLang.ml.ml_string(2, "Sensor não encontrado"));
                return;
            }
            while (_thread == Thread.CurrentThread)
            {
                SetStatus(MultiLang.ml.ml_string(3, "Aguardando exposição..."));
                ShowProgress(0, 0);
                byte[] file = WaitForImage(Interval > 0 ? Interval : 1000);
                if (file == null || _thread != Thread.CurrentThread)
                    continue;
                ShowProgress(100, 25);
                Bitmap bmp = Processar(file);
                BitmapEx imageEx = CreateBitmapEx(bmp);
                if (ShowOriginal)
                    SetLastImage((Image)bmp.Clone());
                ShowProgress(100, 100);
                SetStatus(MultiLang.ml.ml_string(4, "Imagem adquirida"));
                ImageAcquired?.Invoke(imageEx, EventArgs.Empty);
                if (_thread == Thread.CurrentThread && !Arm())
                    SetStatus(MultiLang.ml.ml_string(2, "Sensor não encontrado"));
            }
        }

        /// <summary>Filtros do sensor (se ApplyFilters), limite de tamanho (ImgMaxSize) e data impressa (PrintDate).</summary>
        Bitmap Processar(byte[] file)
        {
            Bitmap bmp;
            using (MemoryStream ms = new MemoryStream(file))
            using (Image img = Image.FromStream(ms))
                bmp = new Bitmap(img);
            if (ApplyFilters)
            {
                float c = (100 + Contrast) / 100f, b = Brightness / 255f + (1 - c) / 2;
                ImageAttributes attr = new ImageAttributes();
                attr.SetColorMatrix(new ColorMatrix(new float[][] {
                    new float[] { c, 0, 0, 0, 0 }, new float[] { 0, c, 0, 0, 0 }, new float[] { 0, 0, c, 0, 0 },
                    new float[] { 0, 0, 0, 1, 0 }, new float[] { b, b, b, 0, 1 } }));
                if (Gamma > 0)
                    attr.SetGamma(100f / Gamma);
                bmp = Desenhar(bmp, bmp.Width, bmp.Height, attr);
            }
            if (ImgMaxSize > 0 && Math.Max(bmp.Width, bmp.Height) > ImgMaxSize)
            {
                float f = (float)ImgMaxSize / Math.Max(bmp.Width, bmp.Height);
                bmp = Desenhar(bmp, Math.Max(1, (int)(bmp.Width * f)), Math.Max(1, (int)(bmp.Height * f)), null);
            }
            if (PrintDate)
                using (Graphics g = Graphics.FromImage(bmp))
                using (Font fonte = new Font(FontFamily.GenericSansSerif, Math.Max(8, bmp.Height / 30f)))
                    g.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), fonte, Brushes.White, 4, bmp.Height - fonte.Height - 4);
            return bmp;
        }

        static Bitmap Desenhar(Bitmap origem, int largura, int altura, ImageAttributes attr)
        {
            Bitmap destino = new Bitmap(largura, altura, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(destino))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(origem, new Rectangle(0, 0, largura, altura), 0, 0, origem.Width, origem.Height, GraphicsUnit.Pixel, attr);
            }
            origem.Dispose();
            return destino;
        }

        BitmapEx CreateBitmapEx(Bitmap bmp)
        {
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);
            ms.Position = 0;
            BitmapEx imageEx = new BitmapEx(ms);
            imageEx.Mark = Marca + Device;
            return imageEx;
        }

        protected void SetStatus(string status)
        {
            OnUI(() => lblStatus.Text = status);
        }

        /// <summary>Executa na thread da tela quando o controle já tem janela.</summary>
        protected void OnUI(Action acao)
        {
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(acao);
            else
                acao();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Disconnect(false);
            base.Dispose(disposing);
        }
    }
}
