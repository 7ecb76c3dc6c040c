/*
 * Sets the millimetres-per-pixel calibration from the ruler that has focus in the main form's
 * active viewer. The constructor fills the field with that ruler's current length in mm (pixels ×
 * Calibration), clamped to 0.01–10000. If the focus is not a ruler, or the ruler has zero length,
 * input and OK are disabled. OK sends the entered value to Calibrate, which applies one factor to
 * every ruler in the viewer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vintasoft.Imaging.Annotation;

namespace ImageProcess
{
    /// <summary>
    /// Calibração da régua: o usuário informa quanto mede, em milímetros, a régua (ou multi-régua) em foco.
    /// A calibração que resulta (mm por pixel) passa a valer para todas as réguas da imagem, e as réguas
    /// novas a herdam (AnnotationSetDefaults).
    /// </summary>
    public class CalibrateRulerDialog : Form
    {
        readonly frmImageProcess _mainForm;
        Label lblComprimento;
        NumericUpDown nudComprimento;
        Button btnOk;
        Button btnCancel;

        public CalibrateRulerDialog(frmImageProcess mainForm)
        {
            _mainForm = mainForm;
            InitializeComponent();
            IRuler ruler = _mainForm.ActiveViewer.FocusedAnnotationData as IRuler;
            double length = RulerLength(_mainForm.ActiveViewer.FocusedAnnotationData);
            if (ruler != null && length > 0)
                nudComprimento.Value = (decimal)Math.Min((double)nudComprimento.Maximum, Math.Max((double)nudComprimento.Minimum, Math.Round(length * ruler.Calibration, 2)));
            else
                nudComprimento.Enabled = btnOk.Enabled = false;
        }

        /// <summary>Comprimento em pixels da régua.</summary>
        static double RulerLength(AnnotationData data)
        {
            PointBasedAnnotationData points = data as PointBasedAnnotationData;
            if (points == null)
                return 0;
            PointF[] p = points.Points;
            // Adds the lengths of the segments between consecutive points: (0,0), (3,4), (3,10)
            // gives 5 + 6 = 11 px. Math.Max keeps the Range count from going negative when there
            // are no points, so zero or one point gives 0.
            return Enumerable.Range(1, Math.Max(0, p.Length - 1)).Sum(i => Math.Sqrt(Math.Pow(p[i].X - p[i - 1].X, 2) + Math.Pow(p[i].Y - p[i - 1].Y, 2)));
        }

        /// <summary>Calibra todas as réguas da imagem para que a régua em foco meça value milímetros.</summary>
        public void Calibrate(double value)
        {
            double length = RulerLength(_mainForm.ActiveViewer.FocusedAnnotationData);
            // A zero length would divide by zero, so a focus that is not point-based, or has no
            // length, leaves every calibration as it was.
            if (length <= 0)
                return;
            // For example, 22 mm over 11 px gives 2 mm per pixel.
            float calibration = (float)(value / length);
            foreach (AnnotationData data in _mainForm.ActiveViewer.AnnotationDataCollection)
                if (data is IRuler)
                    (data as IRuler).Calibration = calibration;
            _mainForm.ActiveViewer.Invalidate();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Calibrate((double)nudComprimento.Value);
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lblComprimento = new Label();
            nudComprimento = new NumericUpDown();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblComprimento.AutoSize = true;
            lblComprimento.Location = new Point(12, 15);
            lblComprimento.Text = MultiLang.ml.ml_string(192, "Comprimento real (mm)");
            nudComprimento.DecimalPlaces = 2;
            nudComprimento.Location = new Point(160, 12);
            nudComprimento.Maximum = 10000;
            nudComprimento.Minimum = new decimal(1, 0, 0, false, 2);
            nudComprimento.Size = new Size(90, 20);
            btnOk.Location = new Point(94, 45);
            btnOk.Text = "OK";
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(175, 45);
            btnCancel.Text = MultiLang.ml.ml_string(193, "Cancelar");
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(262, 80);
            Controls.Add(lblComprimento);
            Controls.Add(nudComprimento);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = MultiLang.ml.ml_string(194, "Calibrar régua");
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
