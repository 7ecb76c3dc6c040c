/*
 * Lists the machine's DirectShow video input devices, shows a chosen camera's feed in the player,
 * and polls a joystick on a background thread. Connect starts the device, attaches it to the
 * player, then opens joystick 0 and starts the polling loop; Disconnect stops the player and
 * clears the flag that ends the loop. A press of button 1 or 2 sets clsGeneral.bPressed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NorbeNex;
using System.Windows;
using System.Threading;
using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Imaging.Filters;
using AForge.Imaging;

using FirebirdSql.Data.FirebirdClient;

namespace EvviZa
{
    public partial class CamViewer : UserControl
    {
        private AForge.Controls.Joystick joy = new AForge.Controls.Joystick();
        private bool bThreadRunning = false;
        private Thread threadCapture;
        private FilterInfoCollection cameras;
        private VideoCaptureDevice videoDevice =  null;
        /// <summary>
        /// Maps each device's display name to its moniker string, the value Connect expects.
        /// </summary>
        private Dictionary<string, string> cameraDict = new Dictionary<string, string>();
        
        

        public CamViewer()
        {
            InitializeComponent();
            cameras = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            int counter = 1;
            foreach (FilterInfo device in cameras)
            {
                if (!this.cameraDict.ContainsKey(device.Name))
                {
                    this.cameraDict.Add(device.Name, device.MonikerString);
                }
                else
                {
                    // The counter is shared by all names, so two devices named "Cam" give "Cam"
                    // and "Cam-1", and a third gives "Cam-2".
                    this.cameraDict.Add(device.Name + "-" + counter.ToString(), device.MonikerString);
                    counter++;
                }
            }
        }

        public void Disconnect()
        {
            if (videoSourcePlayer.VideoSource != null)
            {
                videoSourcePlayer.SignalToStop();
                videoSourcePlayer.WaitForStop();
                // With the source cleared, a repeated Disconnect skips the stop calls.
                videoSourcePlayer.VideoSource = null;
            }
            // The polling loop sees this at its next check, within about 250 ms.
            this.bThreadRunning = false;
        }

        public void Connect(string strVideoDevice)
        {
            videoDevice = new VideoCaptureDevice(strVideoDevice);
            if (videoDevice != null)
            {
                videoDevice.Start();
                videoSourcePlayer.VideoSource = videoDevice;
                videoSourcePlayer.Start();
                InitDevices();
            }
        }

        private void InitDevices()
        {
            try
            {
                joy = new AForge.Controls.Joystick(0);
            }
            catch
            {
                // With no joystick, the loop still runs but only sleeps.
                joy = null;
            }

            this.threadCapture = new Thread(new ThreadStart(this.UpdateJoystick));
            this.bThreadRunning = true;
            this.threadCapture.Start();
        }

        

        //------------------------- Inputs Capture ----------------------

        private void UpdateJoystick()
        {
            while (this.bThreadRunning)
            {
                // Once the control leaves its parent, the loop ends after this pass.
                if (this.Parent == null)
                {
                    this.bThreadRunning = false;
                }

                if (joy != null)
                {
                    AForge.Controls.Joystick.Status s = joy.GetCurrentStatus();
                    if ((s.IsButtonPressed(AForge.Controls.Joystick.Buttons.Button1)) || (s.IsButtonPressed(AForge.Controls.Joystick.Buttons.Button2)))
                    {
                        clsGeneral.bPressed = true;
                    }
                    
                }
                // Polls about four times a second.
                Thread.Sleep(250);
            }
        }

    }
}
