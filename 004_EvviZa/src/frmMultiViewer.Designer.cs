namespace EvviZa
{
    partial class frmMultiViewer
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultiViewer));
            this.grbLin_Col = new System.Windows.Forms.GroupBox();
            this.lblColumns = new System.Windows.Forms.Label();
            this.lblRows = new System.Windows.Forms.Label();
            this.nudColumns = new System.Windows.Forms.NumericUpDown();
            this.nudRows = new System.Windows.Forms.NumericUpDown();
            this.pnlImages = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.grbViewAnnot = new System.Windows.Forms.GroupBox();
            this.chkViewAnnotation = new System.Windows.Forms.CheckBox();
            this.grbLin_Col.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRows)).BeginInit();
            this.pnlImages.SuspendLayout();
            this.grbViewAnnot.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbLin_Col
            // 
            this.grbLin_Col.Controls.Add(this.lblColumns);
            this.grbLin_Col.Controls.Add(this.lblRows);
            this.grbLin_Col.Controls.Add(this.nudColumns);
            this.grbLin_Col.Controls.Add(this.nudRows);
            resources.ApplyResources(this.grbLin_Col, "grbLin_Col");
            this.grbLin_Col.Name = "grbLin_Col";
            this.grbLin_Col.TabStop = false;
            // 
            // lblColumns
            // 
            resources.ApplyResources(this.lblColumns, "lblColumns");
            this.lblColumns.Name = "lblColumns";
            // 
            // lblRows
            // 
            resources.ApplyResources(this.lblRows, "lblRows");
            this.lblRows.Name = "lblRows";
            // 
            // nudColumns
            // 
            resources.ApplyResources(this.nudColumns, "nudColumns");
            this.nudColumns.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.nudColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudColumns.Name = "nudColumns";
            this.nudColumns.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudColumns.ValueChanged += new System.EventHandler(this.nudColumns_ValueChanged);
            // 
            // nudRows
            // 
            resources.ApplyResources(this.nudRows, "nudRows");
            this.nudRows.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.nudRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRows.Name = "nudRows";
            this.nudRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRows.ValueChanged += new System.EventHandler(this.nudRows_ValueChanged);
            // 
            // pnlImages
            // 
            this.pnlImages.Controls.Add(this.tableLayoutPanel1);
            this.pnlImages.Controls.Add(this.grbViewAnnot);
            resources.ApplyResources(this.pnlImages, "pnlImages");
            this.pnlImages.Name = "pnlImages";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // grbViewAnnot
            // 
            this.grbViewAnnot.Controls.Add(this.chkViewAnnotation);
            resources.ApplyResources(this.grbViewAnnot, "grbViewAnnot");
            this.grbViewAnnot.Name = "grbViewAnnot";
            this.grbViewAnnot.TabStop = false;
            // 
            // chkViewAnnotation
            // 
            resources.ApplyResources(this.chkViewAnnotation, "chkViewAnnotation");
            this.chkViewAnnotation.Checked = true;
            this.chkViewAnnotation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkViewAnnotation.Name = "chkViewAnnotation";
            this.chkViewAnnotation.UseVisualStyleBackColor = true;
            this.chkViewAnnotation.CheckedChanged += new System.EventHandler(this.chkViewAnnotation_CheckedChanged);
            // 
            // frmMultiViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlImages);
            this.Controls.Add(this.grbLin_Col);
            this.MinimizeBox = false;
            this.Name = "frmMultiViewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMultiViewer_FormClosing);
            this.grbLin_Col.ResumeLayout(false);
            this.grbLin_Col.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRows)).EndInit();
            this.pnlImages.ResumeLayout(false);
            this.grbViewAnnot.ResumeLayout(false);
            this.grbViewAnnot.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grbLin_Col;
        private System.Windows.Forms.NumericUpDown nudRows;
        private System.Windows.Forms.NumericUpDown nudColumns;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.Label lblRows;
        private System.Windows.Forms.Panel pnlImages;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox grbViewAnnot;
        private System.Windows.Forms.CheckBox chkViewAnnotation;
    }
}
