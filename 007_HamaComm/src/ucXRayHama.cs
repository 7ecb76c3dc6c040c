using System;
using System.Windows.Forms;
using NorbeNex;
using SensorDriver;

namespace HamaComm
{
    /// <summary>
    /// Controle do sensor Hamamatsu (RetVisorH) pelo seu driver, com o estado da aquisição em HamaProgress: a espera
    /// pela exposição (ProgressValue) e a imagem recebida e processada (MasterValue). Simulator arma o sensor sem
    /// exposição (imagem de teste). Marca das imagens: h1.
    /// </summary>
    public class ucXRayHama : ucXRayBase
    {
        SensorDevice _device;
        HamaProgress hamaProgress;

        public ucXRayHama()
        {
            hamaProgress = new HamaProgress { Dock = DockStyle.Bottom };
            lblStatus.Visible = false;
            Controls.Add(hamaProgress);
        }

        public int StartThreshold { get; set; }
        public int EndThreshold { get; set; }
        public DMHamaComm HamaComm { get; set; }

        protected override string Marca { get { return "h1"; } }
        protected override bool ApplyFilters { get { return HamaComm != null && HamaComm.ApplyFilters; } }
        protected override string Device { get { return _device == null ? "" : _device.Name; } }

        protected override bool Connect(string device)
        {
            if (_device != null)
                return true;
            SensorDevice sensor = new SensorDevice("Hamamatsu");
            if (!sensor.Open())
                return false;
            sensor.IntegrationTime = IntegrationTime;
            sensor.Gain = Gain;
            sensor.Threshold = StartThreshold;
            sensor.EndThreshold = EndThreshold;
            _device = sensor;
            return true;
        }

        protected override bool Arm()
        {
            return _device != null && _device.Arm(Simulator);
        }

        /// <summary>Espera em passos de 100 ms, mostrando em ProgressValue o tempo já esperado.</summary>
        protected override byte[] WaitForImage(int timeout)
        {
            for (int espera = 0; _device != null && espera < timeout; espera += 100)
            {
                byte[] file = _device.WaitForImage(Math.Min(100, timeout - espera));
                if (file != null)
                    return file;
                int valor = (espera + 100) * 100 / timeout;
                OnUI(() => hamaProgress.ProgressValue = valor);
            }
            return null;
        }

        protected override void ShowProgress(int valor, int master)
        {
            OnUI(() => { hamaProgress.ProgressValue = valor; hamaProgress.MasterValue = master; });
        }

        protected override void Disarm()
        {
            if (_device != null)
                _device.Disarm();
        }

        protected override void Close(bool bTerminate)
        {
            if (_device != null)
                _device.Close();
            _device = null;
        }
    }
}
