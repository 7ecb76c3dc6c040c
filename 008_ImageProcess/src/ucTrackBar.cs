/*
 * Builds a labelled slider for the options dialog from a caption label, a TrackBar and a value
 * label placed at fixed pixel positions. A ValueChanged handler keeps the value label in step with
 * the bar, and Value, Minimum and Maximum pass straight through to the bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DMComponents
{
    /// <summary>
    /// Barra de valor do diálogo de opções: título (Texto), a barra (trbValue) e o valor atual ao lado.
    /// </summary>
    [ToolboxItem(false)]
    public class ucTrackBar : UserControl
    {
        Label lblTexto;
        Label lblValue;

        public TrackBar trbValue;

        public ucTrackBar(string texto)
        {
            lblTexto = new Label();
            lblValue = new Label();
            trbValue = new TrackBar();
            SuspendLayout();
            lblTexto.AutoSize = true;
            lblTexto.Location = new Point(0, 0);
            lblTexto.Name = "lblTexto";
            trbValue.AutoSize = false;
            trbValue.Location = new Point(0, 16);
            trbValue.Name = "trbValue";
            trbValue.Size = new Size(220, 30);
            trbValue.TickStyle = TickStyle.None;
            // Any later change to the bar, including one made through the Value property, goes
            // through this handler and refreshes the shown number.
            trbValue.ValueChanged += (s, e) => lblValue.Text = trbValue.Value.ToString();
            lblValue.Location = new Point(225, 20);
            lblValue.Name = "lblValue";
            lblValue.Size = new Size(45, 20);
            Controls.Add(lblTexto);
            Controls.Add(trbValue);
            Controls.Add(lblValue);
            Size = new Size(275, 50);
            ResumeLayout(false);
            PerformLayout();
            Texto = texto;
            // Fills the value label once directly, because the bar's starting value raises no
            // ValueChanged.
            lblValue.Text = trbValue.Value.ToString();
        }

        public string Texto
        {
            get { return lblTexto.Text; }
            set { lblTexto.Text = value; }
        }

        public int Value
        {
            get { return trbValue.Value; }
            // TrackBar throws ArgumentOutOfRangeException when the value lies outside
            // Minimum..Maximum, so set the range first.
            set { trbValue.Value = value; }
        }

        public int Minimum
        {
            get { return trbValue.Minimum; }
            set { trbValue.Minimum = value; }
        }

        public int Maximum
        {
            get { return trbValue.Maximum; }
            set { trbValue.Maximum = value; }
        }
    }
}
