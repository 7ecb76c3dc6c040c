namespace EvviZa
{
    partial class CamViewer
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlCam;
        public AForge.Controls.VideoSourcePlayer videoSourcePlayer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamViewer));
            this.videoSourcePlayer = new AForge.Controls.VideoSourcePlayer();
            this.pnlCam = new System.Windows.Forms.Panel();
            this.pnlCam.SuspendLayout();
            this.SuspendLayout();
            // 
            // videoSourcePlayer
            // 
            this.videoSourcePlayer.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.videoSourcePlayer, "videoSourcePlayer");
            this.videoSourcePlayer.ForeColor = System.Drawing.Color.DarkRed;
            this.videoSourcePlayer.Name = "videoSourcePlayer";
            this.videoSourcePlayer.VideoSource = null;
            // 
            // pnlCam
            // 
            this.pnlCam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCam.Controls.Add(this.videoSourcePlayer);
            resources.ApplyResources(this.pnlCam, "pnlCam");
            this.pnlCam.Name = "pnlCam";
            // 
            // CamViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlCam);
            this.Name = "CamViewer";
            this.pnlCam.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
