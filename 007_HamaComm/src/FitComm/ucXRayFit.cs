/*
 * Connects ucXRayBase's acquisition loop to a SensorDevice driver opened under the name of the
 * chosen sensor enum member. Connect opens the device once and copies IntegrationTime, Gain and
 * Threshold into it. Arm, WaitForImage and Disarm pass through to that device and return false,
 * null or nothing while it is not open. Close releases the device, so the next Connect starts a
 * fresh one that picks up the current settings.
 */
using System;
using NorbeNex;
using SensorDriver;

namespace FitComm
{
    /// <summary>
    /// Controle dos sensores Fit e iRay (RetVisorS) pelo seu driver: Simulator arma o sensor sem exposição (imagem de
    /// teste). Marca das imagens: s1 para o EvoS, f1 para os demais.
    /// </summary>
    public class ucXRayFit : HamaComm.ucXRayBase
    {
        readonly DMConfigBase.eXRaySensor _sensor;
        SensorDevice _device;

        public ucXRayFit(DMConfigBase.eXRaySensor sensor)
        {
            _sensor = sensor;
        }

        public int Threshold { get; set; }
        public DMFitComm FitComm { get; set; }

        protected override string Marca { get { return _sensor == DMConfigBase.eXRaySensor.xRayEvoS ? "s1" : "f1"; } }
        /// <summary>
        /// A null FitComm means no filters are applied.
        /// </summary>
        protected override bool ApplyFilters { get { return FitComm != null && FitComm.ApplyFilters; } }
        protected override string Device { get { return _device == null ? "" : _device.Name; } }

        protected override bool Connect(string device)
        {
            // Stop does not close the device, so a restart reuses it and settings changed since
            // then are not sent again.
            if (_device != null)
                return true;
            // The driver is chosen by the enum member's name, for example xRayEvoS becomes
            // "xRayEvoS".
            SensorDevice sensor = new SensorDevice(_sensor.ToString());
            if (!sensor.Open())
                return false;
            sensor.IntegrationTime = IntegrationTime;
            sensor.Gain = Gain;
            sensor.Threshold = Threshold;
            // The device is stored only after Open succeeds, so when the base class retries a
            // failed connection it builds a new SensorDevice.
            _device = sensor;
            return true;
        }

        protected override bool Arm()
        {
            // A false result while disconnected makes the base report that the sensor was not
            // found.
            return _device != null && _device.Arm(Simulator);
        }

        protected override byte[] WaitForImage(int timeout)
        {
            return _device == null ? null : _device.WaitForImage(timeout);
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
