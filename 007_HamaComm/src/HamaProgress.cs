/*
 * Combines a dual progress bar with a status label: callers set ProgressValue and MasterValue, the
 * bar raises change events, and the handlers here recolour the bar's gradient and swap the label
 * to localized stage messages. The two values are clamped only at the top, against the bar's
 * maxima, which setup sets to 100. StatusBackColor stores the colour that StatusColor restores for
 * any non-red colour, so the label's look depends on the order these two are set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CustomProgressBar;

namespace HamaComm
{
    /// <summary>
    /// Keeps the control out of the designer toolbox.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class HamaProgress : UserControl
    {
        /// <summary>
        /// Label background that StatusColor puts back after a red alert.
        /// </summary>
        private Color _statusBackColor;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblProgress;
        private CustomProgressBar.BevelledGradientProgressPainter bevelledGradientProgressPainter1;
        private CustomProgressBar.BevelledGradientProgressPainter bevelledGradientProgressPainter2;
        private CustomProgressBar.DualProgressBar dpbHama;
        private CustomProgressBar.PlainBackgroundPainter plainBackgroundPainter1;

        public Color StatusBackColor
        {
            get { return _statusBackColor; }
            set { _statusBackColor = value; lblProgress.BackColor = value; }
        }
        public Color StatusColor
        {
            get { return lblProgress.ForeColor; }
            set { lblProgress.ForeColor = value;
                // Red acts as an alert and gives white bold text on red. Any other colour keeps
                // the chosen foreground, restores the stored background and uses regular weight.
                if(lblProgress.ForeColor == Color.Red)
                    {
                        lblProgress.BackColor = Color.Red;
                        lblProgress.ForeColor = Color.White;
                        lblProgress.Font = new Font(lblProgress.Font.FontFamily, lblProgress.Font.Size, FontStyle.Bold);
                    
                    }
                else
                    {
                        lblProgress.BackColor = _statusBackColor;
                        lblProgress.Font = new Font(lblProgress.Font.FontFamily, lblProgress.Font.Size, FontStyle.Regular);
                    }
            }
        }
        public int ProgressValue
        {
            get { return (dpbHama).Value; }
            // Values above Maximum are clamped, so 150 becomes 100. Values below Minimum pass
            // through unchanged.
            set { (dpbHama).Value = (value > (dpbHama).Maximum) ? (dpbHama).Maximum : value; }
        }
        public int MasterValue
        {
            get { return dpbHama.MasterValue; }
            set { dpbHama.MasterValue = (value > dpbHama.MasterMaximum) ? dpbHama.MasterMaximum : value; }
        }
        public string Status
        {
            get { return lblProgress.Text; }
            set { lblProgress.Text = value; }
        }
        public Point ProgressBarPosition
        {
            get { return dpbHama.Location; }
            set { (dpbHama).Location = value; }
        }
        public Size ProgressBarSize
        {
            get { return dpbHama.Size; }
            set { (dpbHama).Size = value; }
        }

        public HamaProgress()
        {
            // InitializeComponent must run first, because the StatusBackColor setter writes to
            // lblProgress.
            InitializeComponent();
            StatusBackColor = Color.FromArgb(43,70,126);
        }

        private void dpbHama_ValueChanged(object sender, EventArgs e)
        {
            // Above 2, every change resets the status to localized text 6.
            if (dpbHama.Value > 2) { lblProgress.Text = MultiLang.ml.ml_string(6,"Aguardando imagem..."); }

            // Starts at 255 on every call, so each band below takes its constant green value. The
            // gold end steps down 25 per band of 10, from (255,255,0) below 10 to (255,80,0) at 70
            // to 79; Value 35 gives (255,180,0).
            Byte bGBluePart = 255;
            if (dpbHama.Value < 10)
            {
                bevelledGradientProgressPainter1.MinColor = Color.Cornsilk;
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 255) ? bGBluePart -= 25 : 0xFF, 0x0);
            }
            else if (dpbHama.Value < 20)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 230) ? bGBluePart -= 25 : 0xE6, 0x0);
            }
            else if (dpbHama.Value < 30)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 205) ? bGBluePart -= 25 : 0xCD, 0x0);
            }
            else if (dpbHama.Value < 40)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 180) ? bGBluePart -= 25 : 0xB4, 0x0);
            }
            else if (dpbHama.Value < 50)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 155) ? bGBluePart -= 25 : 0x9B, 0x0);
            }
            else if (dpbHama.Value < 60)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 130) ? bGBluePart -= 25 : 0x82, 0x0);
            }
            else if (dpbHama.Value < 70)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 105) ? bGBluePart -= 25 : 0x69, 0x0);
            }
            else if (dpbHama.Value < 80)
            {
                bevelledGradientProgressPainter1.MaxColor = Color.FromArgb(0xFF, (bGBluePart < 80) ? bGBluePart -= 25 : 0x50, 0x0);
            }
            else if (dpbHama.Value < 90)
            {
                // From 80 to 89 the gradient runs from Cornsilk to red. Values 90 to 95 and 100
                // match no branch and keep the previous colours.
                bevelledGradientProgressPainter1.MinColor = Color.Cornsilk;
                bevelledGradientProgressPainter1.MaxColor = Color.Red;
            }
            else if ((dpbHama.Value < 100) && (dpbHama.Value> 95))
            {
                // From 96 to 99 the start colour turns red too, so the bar is solid red if the 80
                // to 89 band already set MaxColor.
                bevelledGradientProgressPainter1.MinColor = Color.Red;
            }
        }
        private void dpbHama_MasterValueChanged(object sender, EventArgs e)
        {
            // Master values 1 to 49 report acquisition and 50 or more report processing. A value
            // of 0 or less leaves the text unchanged.
            if ((dpbHama.MasterValue < 50) && (dpbHama.MasterValue > 0))
            {
                lblProgress.Text = MultiLang.ml.ml_string(7,"Adquirindo imagem...");
            }
            else if (dpbHama.MasterValue >= 50)
            {
                lblProgress.Text = MultiLang.ml.ml_string(8,"Imagem processada...");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the label and bar, attaches the bar's painters and applies resource layout. It
        /// also subscribes the change handlers above, which then run whenever Value or MasterValue
        /// changes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HamaProgress));
            this.lblProgress = new System.Windows.Forms.Label();
            this.dpbHama = new CustomProgressBar.DualProgressBar();
            this.plainBackgroundPainter1 = new CustomProgressBar.PlainBackgroundPainter();
            this.bevelledGradientProgressPainter2 = new CustomProgressBar.BevelledGradientProgressPainter();
            this.bevelledGradientProgressPainter1 = new CustomProgressBar.BevelledGradientProgressPainter();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.ForeColor = System.Drawing.Color.White;
            this.lblProgress.Name = "lblProgress";
            // 
            // dpbHama
            // 
            resources.ApplyResources(this.dpbHama, "dpbHama");
            this.dpbHama.BackColor = System.Drawing.SystemColors.Control;
            this.dpbHama.BackgroundPainter = this.plainBackgroundPainter1;
            this.dpbHama.MarqueePercentage = 25;
            this.dpbHama.MarqueeSpeed = 30;
            this.dpbHama.MarqueeStep = 1;
            this.dpbHama.MasterMaximum = 100;
            this.dpbHama.MasterPainter = this.bevelledGradientProgressPainter2;
            this.dpbHama.MasterProgressPadding = 0;
            this.dpbHama.MasterValue = 0;
            this.dpbHama.Maximum = 100;
            this.dpbHama.Minimum = 0;
            this.dpbHama.Name = "dpbHama";
            this.dpbHama.PaintMasterFirst = true;
            this.dpbHama.ProgressPadding = 5;
            this.dpbHama.ProgressPainter = this.bevelledGradientProgressPainter1;
            this.dpbHama.ProgressType = CustomProgressBar.ProgressType.Smooth;
            this.dpbHama.ShowPercentage = false;
            this.dpbHama.Value = 0;
            this.dpbHama.MasterValueChanged += new System.EventHandler(this.dpbHama_MasterValueChanged);
            this.dpbHama.ValueChanged += new System.EventHandler(this.dpbHama_ValueChanged);
            // 
            // plainBackgroundPainter1
            // 
            this.plainBackgroundPainter1.Color = System.Drawing.Color.LightSlateGray;
            this.plainBackgroundPainter1.GlossPainter = null;
            // 
            // bevelledGradientProgressPainter2
            // 
            this.bevelledGradientProgressPainter2.GlossPainter = null;
            this.bevelledGradientProgressPainter2.MaxColor = System.Drawing.Color.LimeGreen;
            this.bevelledGradientProgressPainter2.MinColor = System.Drawing.Color.ForestGreen;
            this.bevelledGradientProgressPainter2.ProgressBorderPainter = null;
            // 
            // bevelledGradientProgressPainter1
            // 
            this.bevelledGradientProgressPainter1.GlossPainter = null;
            this.bevelledGradientProgressPainter1.MaxColor = System.Drawing.Color.Gold;
            this.bevelledGradientProgressPainter1.MinColor = System.Drawing.Color.Cornsilk;
            this.bevelledGradientProgressPainter1.ProgressBorderPainter = null;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dpbHama);
            this.Controls.Add(this.lblProgress);
            this.Name = "HamaProgress";
            this.ResumeLayout(false);

        }
    }
}
