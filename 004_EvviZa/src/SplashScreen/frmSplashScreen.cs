using System;
using System.Drawing;
using System.Windows.Forms;
using NorbeNex;

namespace SplashScreen
{
    /// <summary>
    /// Tela de abertura mostrada por frmPrincipal em outra thread enquanto a janela principal é montada.
    /// Mostra a versão do programa e, sem licença, o aviso de modo demonstrativo; fecha-se sozinha
    /// depois de alguns segundos ou com um clique.
    /// </summary>
    public class frmSplashScreen : Form
    {
        private readonly Timer timerClose = new Timer();
        private readonly Label lblVersion = new Label();
        private readonly Label lblDemo = new Label();

        public frmSplashScreen(string strIdioma, bool bDemo, General.eVersion eVersion)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(500, 300);
            BackColor = Color.Black;
            BackgroundImage = EvviZa.Properties.Resources.tela_inicial;
            BackgroundImageLayout = ImageLayout.Stretch;

            lblVersion.AutoSize = false;
            lblVersion.Dock = DockStyle.Bottom;
            lblVersion.Height = 24;
            lblVersion.ForeColor = Color.White;
            lblVersion.BackColor = Color.Transparent;
            lblVersion.TextAlign = ContentAlignment.MiddleRight;
            lblVersion.Text = "EvviZa " + Application.ProductVersion + (strIdioma == null ? "" : "  (" + strIdioma + ")");

            lblDemo.AutoSize = false;
            lblDemo.Dock = DockStyle.Top;
            lblDemo.Height = 40;
            lblDemo.ForeColor = Color.Yellow;
            lblDemo.BackColor = Color.Transparent;
            lblDemo.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblDemo.TextAlign = ContentAlignment.MiddleCenter;
            lblDemo.Text = eVersion == General.eVersion.Versao_Expirada ? MultiLang.ml.ml_string(330, "Demonstração Expirado")
                : MultiLang.ml.ml_string(343, "Versão Demonstrativa");
            lblDemo.Visible = bDemo;

            Controls.Add(lblDemo);
            Controls.Add(lblVersion);
            Click += (s, e) => Close();

            // Closed before frmPrincipal's five-second wait ends, so that this thread's message loop has stopped when the
            // main window takes the focus: Mono's WinForms crashes natively when one thread creates an input context
            // (XCreateIC) while another filters X events.
            timerClose.Interval = 4000;
            timerClose.Tick += (s, e) => { timerClose.Stop(); Close(); };
            timerClose.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timerClose.Dispose();
            base.Dispose(disposing);
        }
    }
}
