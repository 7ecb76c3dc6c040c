namespace NorbeNex
{
    partial class ucTitleButton
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTitleButton));
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // btnButton
            // 
            resources.ApplyResources(this.btnButton, "btnButton");
            this.btnButton.Name = "btnButton";
            this.btnButton.UseVisualStyleBackColor = true;
            this.btnButton.Click += new System.EventHandler(this.btnButton_Click);
            this.btnButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnButton_MouseDown);
            this.btnButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnButton_MouseUp);
            // 
            // ucTitleButton
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnButton);
            this.Name = "ucTitleButton";
            this.Resize += new System.EventHandler(this.ucTitleButton_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.Button btnButton;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
