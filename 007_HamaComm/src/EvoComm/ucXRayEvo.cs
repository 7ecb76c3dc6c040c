/*
 * Drives the Evo sensor through the IO_XRayUSB library by implementing the ucXRayBase hooks.
 * Connect opens a device and loads the acquisition parameters. Arm, WaitForImage and Disarm all
 * act on the handle it stores in hDevice, where zero means not connected. Close releases that
 * handle and can also shut the library down.
 */
using System;
using IO_XRayUSB_RP_CSharp;
using NorbeNex;

namespace EvoComm
{
    /// <summary>
    /// Controle do sensor Evo (RetVisor), ligado por USB pelo driver IO_XRayUSB: Simulator arma o sensor em modo de
    /// imagem de teste, que entrega uma imagem sem exposição. Marca das imagens: e1.
    /// </summary>
    public class ucXRayEvo : HamaComm.ucXRayBase
    {
        IntPtr hDevice = IntPtr.Zero;
        string _device = "";

        public bool Bining { get; set; } = true;
        public int Threshold { get; set; }
        public DMEvoComm EvoComm { get; set; }

        protected override string Marca { get { return "e1"; } }
        protected override bool ApplyFilters { get { return EvoComm != null && EvoComm.ApplyFilters; } }
        protected override string Device { get { return _device; } }

        protected override bool Connect(string device)
        {
            // An already open handle is reused, so repeated Connect calls neither reopen the
            // device nor re-initialise the library.
            if (hDevice != IntPtr.Zero)
                return true;
            if (IO_XRayUSB.XRay_InitLib() == 0)
                return false;
            if (string.IsNullOrEmpty(device))
            {
                string[] devices = new string[4];
                int nDevices = devices.Length;
                // With no device name given, the search fills a four-slot array and the first name
                // is opened; a failed search or zero devices ends the attempt.
                if (IO_XRayUSB.XRay_SearchDevices(ref devices, ref nDevices, (uint)(IO_XRayUSB.XRAY_FLAGS_ALL_SENSORS | IO_XRayUSB.XRAY_FLAGS_FREE_DEVICES)) == 0 || nDevices < 1)
                    return false;
                device = devices[0];
            }
            IntPtr h;
            if (IO_XRayUSB.XRay_OpenDevice(device, out h) == 0)
                return false;
            IO_XRayUSB.XRay_PARAM_DEMONIAC param = new IO_XRayUSB.XRay_PARAM_DEMONIAC();
            param.nIntegrationTime = IntegrationTime;
            param.nBiningMode = Bining ? 1 : 0;
            param.nTriggerMode = (int)XRayEmissor;
            param.nTriggeringLevel = Threshold;
            param.nGain = Gain;
            if (IO_XRayUSB.XRay_SetParameters(h, ref param, IO_XRayUSB.tSensorType.eDemoniac900) == 0)
            {
                // On a parameter failure the handle is closed and hDevice stays zero, so the next
                // Connect starts over.
                IO_XRayUSB.XRay_CloseDevice(h);
                return false;
            }
            hDevice = h;
            _device = device;
            return true;
        }

        protected override bool Arm()
        {
            return IO_XRayUSB.XRay_ArmDevice(hDevice, Simulator ? IO_XRayUSB.XRAY_USB_TEST_IMAGE : IO_XRayUSB.XRAY_USB_NORMAL) != 0;
        }

        protected override byte[] WaitForImage(int timeout)
        {
            int nFileSize, nContextSize;
            byte[] file, context;
            // Any failing step, including the wait running past timeout, short-circuits the chain
            // and yields null; the contextual data is fetched alongside the file but not returned.
            if (IO_XRayUSB.XRay_WaitForImage(hDevice, timeout) == 0
                || IO_XRayUSB.XRay_GetImageFileSize(hDevice, out nFileSize) == 0
                || IO_XRayUSB.XRay_GetContextualDatasSize(hDevice, out nContextSize) == 0
                || IO_XRayUSB.XRay_GetImageFile(hDevice, out file, nFileSize, out context, nContextSize) == 0)
                return null;
            return file;
        }

        protected override void Disarm()
        {
            if (hDevice != IntPtr.Zero)
                IO_XRayUSB.XRay_DisarmDevice(hDevice);
        }

        protected override void Close(bool bTerminate)
        {
            if (hDevice != IntPtr.Zero)
                IO_XRayUSB.XRay_CloseDevice(hDevice);
            // Cleared even when already zero so a later Connect reopens the device; bTerminate
            // also releases the library initialised in Connect.
            hDevice = IntPtr.Zero;
            if (bTerminate)
                IO_XRayUSB.XRay_TerminateLib();
        }
    }
}
