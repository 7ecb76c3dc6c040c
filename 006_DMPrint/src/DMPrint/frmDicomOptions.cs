/*
 * Dialog that copies the DICOM print settings of a DMConfig into its controls when dmConfig is
 * assigned, and writes the edited values back to that same object when OK is clicked; Cancel
 * leaves the object untouched.
 */
using System;
using System.Windows.Forms;
using MultiLang;

namespace DMPrint
{
    /// <summary>
    /// Configuração da impressão DICOM: edita a seção DMPrint do DMConfig recebido.
    /// </summary>
    public partial class frmDicomOptions : Form
    {
        NorbeNex.DMConfig _dmConfig;

        public frmDicomOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before OK is clicked, since btnOK_Click writes through _dmConfig.
        /// </summary>
        public NorbeNex.DMConfig dmConfig
        {
            get { return _dmConfig; }
            set
            {
                _dmConfig = value;
                // Carregando informações das configurações
                txtAddress.Text = value.dmDicomPrint.Address;
                // NumericUpDown rejects a value outside its Minimum..Maximum range (0..65535 here)
                // with an exception.
                nudPort.Value = value.dmDicomPrint.Port;
                txtCallingAE.Text = value.dmDicomPrint.CallingAE;
                txtCalledAE.Text = value.dmDicomPrint.CalledAE;
                cmbFilmSize.Text = value.dmDicomPrint.FilmSize;
                cmbFormat.Text = value.dmDicomPrint.Format;
                cmbOrientation.Text = value.dmDicomPrint.Orientation;
            }
        }

        /// <summary>
        /// Grava as alterações feitas no form nas configurações.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            _dmConfig.dmDicomPrint.Address = txtAddress.Text;
            _dmConfig.dmDicomPrint.Port = (int)nudPort.Value;
            _dmConfig.dmDicomPrint.CallingAE = txtCallingAE.Text;
            _dmConfig.dmDicomPrint.CalledAE = txtCalledAE.Text;
            _dmConfig.dmDicomPrint.FilmSize = cmbFilmSize.Text;
            _dmConfig.dmDicomPrint.Format = cmbFormat.Text;
            _dmConfig.dmDicomPrint.Orientation = cmbOrientation.Text;
            // btnOK has no DialogResult of its own, so this assignment is what closes the modal
            // dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
