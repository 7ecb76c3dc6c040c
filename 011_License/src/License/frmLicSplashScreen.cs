using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

namespace License
{
    public partial class frmLicSplashScreen : Form
    {
        private string strTexto = "";
        System.Timers.Timer timer = new System.Timers.Timer();
        public frmLicSplashScreen(string titulo)
        {
            InitializeComponent();
            strTexto = titulo;
        }

        private void frmLicSplashScreen_Load(object sender, EventArgs e)
        {
            this.lblText.Text = strTexto;
            timer.Interval = 200;
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Enabled = true;
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so the Opacity change is posted to the UI thread.
        /// Any exception from posting it there is swallowed so the timer keeps ticking.
        /// </summary>
        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                BeginInvoke(new Action(() => SetOpacity(sender, null)));
            }
            catch { }
        }
        bool bOpacityReverse = false;
        /// <summary>
        /// Every 200 ms tick moves opacity by 0.05, rising to 1.0 and then falling to 0.7. The
        /// return at the top skips the lower check on that tick.
        /// </summary>
        void SetOpacity(object sender,EventArgs e)
        {
            if (!bOpacityReverse)
                Opacity += 0.05;
            else Opacity -= 0.05;

            if (Opacity >= 1.0)
            {
                bOpacityReverse = true;
                return;
            }
            if (Opacity <= 0.7)
            {
                bOpacityReverse = false;
            }
        }

        private void frmLicSplashScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer keeps Elapsed from touching the form after it closes.
            timer.Stop();
        }

    }
}
