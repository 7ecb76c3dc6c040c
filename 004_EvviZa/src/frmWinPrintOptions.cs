/*
 * Fills the dialog from the shared settings in clsGeneral.dmConfig (dmWinPrint and dmLayout) when
 * it is constructed, and copies the control values back only in the OK click handler. Cancel
 * therefore leaves the settings as they were, except for the marker flag, which the constructor
 * clears directly for English. The combo box encodes the PrintFile and SavePrintFile pair as one
 * of three indices, and SetaPrintSaveFile turns the index back into that pair. The header checkbox
 * enables or disables the whole header panel, and the two browse buttons fill text boxes from
 * their dialogs.
 */
namespace EvviZa {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using NorbeNex;

    /// <summary>
    /// Classe para configuração da Impressão em Janela para imagens do Windows e AImagem.
    /// </summary>
    public partial class frmWinPrintOptions : Form {
        /// <summary>
        /// Construtor do form.
        /// </summary>
        public frmWinPrintOptions() {
            // Must come first: the controls and their event handlers are created here, so every
            // assignment below depends on it.
            InitializeComponent();

            //Carregando informações das configurações
            chkAnnotation.Checked = clsGeneral.dmConfig.dmWinPrint.Annotations;
            chkBlackBackGround.Checked = clsGeneral.dmConfig.dmWinPrint.BackGroundBlack;
            chkHeader.Checked = clsGeneral.dmConfig.dmWinPrint.Header;

            chkPrintLogo.Checked = clsGeneral.dmConfig.dmLayout.PrintLogo;
            this.txtLogoImg.Text = clsGeneral.dmConfig.dmLayout.LogoImg;
            // Setting Value throws ArgumentOutOfRangeException outside Minimum..Maximum, which for
            // these boxes is 0 to 5000, so a stored coordinate such as -5 or 6000 fails the
            // constructor.
            nudLogoX.Value = (decimal)clsGeneral.dmConfig.dmLayout.LogoPosition.X;
            nudLogoY.Value = (decimal)clsGeneral.dmConfig.dmLayout.LogoPosition.Y;
            chkPatientData.Checked = clsGeneral.dmConfig.dmLayout.PrintPatientData;
            nudPatientDataX.Value = (decimal)clsGeneral.dmConfig.dmLayout.PatientDataPosition.X;
            nudPatientDataY.Value = (decimal)clsGeneral.dmConfig.dmLayout.PatientDataPosition.Y;
            chkPrintAddress.Checked = clsGeneral.dmConfig.dmLayout.PrintAddress;
            txtAddress.Text = clsGeneral.dmConfig.dmLayout.Address;
            // Same 0 to 5000 range as the position boxes.
            nudLogoWidth.Value = (decimal)clsGeneral.dmConfig.dmLayout.LogoWidth;

            //Carimbo "Cópia sem valor de diagnostico" desabilitado para o idioma inglês.
            if (DataBase.DataBase.strIdioma.ToLower() == "en") {
                // ToLower makes the check case-insensitive, so "EN" also matches.
                chkMarker.Checked = false;
                chkMarker.Enabled = false;
                // Written straight to the shared settings, not on OK, so the marker stays off even
                // if the dialog is cancelled.
                clsGeneral.dmConfig.dmWinPrint.Marker = false;
            } else {
                chkMarker.Checked = clsGeneral.dmConfig.dmWinPrint.Marker;
            }

            // Setting SelectedIndex here fires cmbPrintSave_SelectedIndexChanged, which only updates
            // the controls. A stored state with both PrintFile and SavePrintFile false lands on
            // index 1 and is saved as save-only (PrintFile false, SavePrintFile true) on OK.
            if (clsGeneral.dmConfig.dmWinPrint.PrintFile && clsGeneral.dmConfig.dmWinPrint.SavePrintFile) {
                // Index 2 means print and save, index 0 print only and index 1 save only,
                // mirroring SetaPrintSaveFile.
                cmbPrintSave.SelectedIndex = 2;
            } else if (clsGeneral.dmConfig.dmWinPrint.PrintFile) {
                cmbPrintSave.SelectedIndex = 0;
            } else {
                cmbPrintSave.SelectedIndex = 1;
            }

            // These reapply Enabled from the stored SavePrintFile flag, replacing what the
            // SelectedIndexChanged handler set a moment ago.
            chkSaveConfirm.Enabled = clsGeneral.dmConfig.dmWinPrint.SavePrintFile;
            txtSaveFolder.Enabled = clsGeneral.dmConfig.dmWinPrint.SavePrintFile;
            chkSaveConfirm.Checked = clsGeneral.dmConfig.dmWinPrint.ConfirmSaveFile;
            // The handler already loaded this folder, so this assignment repeats the same value.
            txtSaveFolder.Text = clsGeneral.dmConfig.dmWinPrint.SaveFolder;
            chkIDNomeFile.Enabled = clsGeneral.dmConfig.dmWinPrint.SavePrintFile;
            chkIDNomeFile.Checked = clsGeneral.dmConfig.dmWinPrint.IDNomeFile;
            chkExameNumber.Checked = clsGeneral.dmConfig.dmLayout.ExameNumber;

            // Needed when Header is false: Checked is already false by default, so no
            // CheckedChanged event fires and the panel would otherwise stay enabled.
            pnlHeader.Enabled = chkHeader.Checked;
        }
        /// <summary>
        /// Evento para gravar as alterações feitas no form nas configurações.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            //Carregando informações das configurações
            if (chkAnnotation.Checked != clsGeneral.dmConfig.dmWinPrint.Annotations) {
                // Each setting is assigned only when the control value differs from the stored
                // one.
                clsGeneral.dmConfig.dmWinPrint.Annotations = chkAnnotation.Checked;
            }
            if (chkBlackBackGround.Checked != clsGeneral.dmConfig.dmWinPrint.BackGroundBlack) {
                clsGeneral.dmConfig.dmWinPrint.BackGroundBlack = chkBlackBackGround.Checked;
            }
            if (chkHeader.Checked != clsGeneral.dmConfig.dmWinPrint.Header) {
                clsGeneral.dmConfig.dmWinPrint.Header = chkHeader.Checked;
            }

            if (chkPrintLogo.Checked != clsGeneral.dmConfig.dmLayout.PrintLogo) {
                clsGeneral.dmConfig.dmLayout.PrintLogo = chkPrintLogo.Checked;
            }
            // If the stored LogoImg is null, Equals returns false and the text box value, possibly
            // empty, replaces it.
            if (!txtLogoImg.Text.Equals(clsGeneral.dmConfig.dmLayout.LogoImg)) {
                clsGeneral.dmConfig.dmLayout.LogoImg = txtLogoImg.Text;
            }
            if ((float)nudLogoX.Value != clsGeneral.dmConfig.dmLayout.LogoPosition.X || (float)nudLogoY.Value != clsGeneral.dmConfig.dmLayout.LogoPosition.Y) {
                // PointF is a struct returned by a property, so X and Y cannot be assigned
                // separately; the whole point is replaced.
                clsGeneral.dmConfig.dmLayout.LogoPosition = new PointF((float)nudLogoX.Value, (float)nudLogoY.Value);
            }
            if (chkPatientData.Checked != clsGeneral.dmConfig.dmLayout.PrintPatientData) {
                clsGeneral.dmConfig.dmLayout.PrintPatientData = chkPatientData.Checked;
            }
            if ((float)nudPatientDataX.Value != clsGeneral.dmConfig.dmLayout.PatientDataPosition.X || (float)nudPatientDataY.Value != clsGeneral.dmConfig.dmLayout.PatientDataPosition.Y) {
                clsGeneral.dmConfig.dmLayout.PatientDataPosition = new PointF((float)nudPatientDataX.Value, (float)nudPatientDataY.Value);
            }
            if (chkPrintAddress.Checked != clsGeneral.dmConfig.dmLayout.PrintAddress) {
                clsGeneral.dmConfig.dmLayout.PrintAddress = chkPrintAddress.Checked;
            }
            if (!txtAddress.Text.Equals(clsGeneral.dmConfig.dmLayout.Address)) {
                clsGeneral.dmConfig.dmLayout.Address = txtAddress.Text;
            }
            if ((float)nudLogoWidth.Value != clsGeneral.dmConfig.dmLayout.LogoWidth) {
                // Compared as float but stored as int, so any fraction in the box value is
                // truncated, e.g. 150.7 would be saved as 150.
                clsGeneral.dmConfig.dmLayout.LogoWidth = (int)nudLogoWidth.Value;
            }

            if (chkMarker.Checked != clsGeneral.dmConfig.dmWinPrint.Marker) {
                clsGeneral.dmConfig.dmWinPrint.Marker = chkMarker.Checked;
            }

            // Writes the flags from the current index.
            SetaPrintSaveFile();
            // These three are saved even in print-only mode, where their controls are disabled but
            // still hold values.
            if (chkSaveConfirm.Checked != clsGeneral.dmConfig.dmWinPrint.ConfirmSaveFile) {
                clsGeneral.dmConfig.dmWinPrint.ConfirmSaveFile = chkSaveConfirm.Checked;
            }
            if (!txtSaveFolder.Text.Equals(clsGeneral.dmConfig.dmWinPrint.SaveFolder)) {
                clsGeneral.dmConfig.dmWinPrint.SaveFolder = txtSaveFolder.Text;
            }
            if (chkIDNomeFile.Checked != clsGeneral.dmConfig.dmWinPrint.IDNomeFile) {
                clsGeneral.dmConfig.dmWinPrint.IDNomeFile = chkIDNomeFile.Checked;
            }
            if (chkExameNumber.Checked != clsGeneral.dmConfig.dmLayout.ExameNumber) {
                clsGeneral.dmConfig.dmLayout.ExameNumber = chkExameNumber.Checked;
            }
        }
        /// <summary>
        /// Evento para pesquisar arquivo.
        /// </summary>
        private void btnFindFile_Click(object sender, EventArgs e) {
            // Any result other than OK, such as Cancel, leaves the logo path unchanged.
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                this.txtLogoImg.Text = openFileDialog1.FileName;
            }
        }
        /// <summary>
        /// Evento para mudar para opções do cabeçalho ativadas será alterada.
        /// </summary>
        private void chkHeader_CheckedChanged(object sender, EventArgs e) {
            // Disabling the panel disables every child control, but their values are still written
            // on OK.
            pnlHeader.Enabled = chkHeader.Checked;
        }
        /// <summary>
        /// Evento para pesquisar diretório.
        /// </summary>
        private void btnFindFolder_Click(object sender, EventArgs e) {
            // A cancelled folder dialog leaves the existing text untouched.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                txtSaveFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }
        /// <summary>
        /// Evento para verificar se irá imprimir ou salvar arquivo.
        /// </summary>
        private void cmbPrintSave_SelectedIndexChanged(object sender, EventArgs e) {
            // PrintFile and SavePrintFile are written to the shared configuration only on OK.
            bool salvar = cmbPrintSave.SelectedIndex != 0;
            // Indices 1 and 2 both involve saving a file, so only index 0 disables the save
            // options.
            chkSaveConfirm.Enabled = salvar;
            txtSaveFolder.Enabled = salvar;
            // Reloads the stored folder on every index change, discarding any path typed or
            // browsed since the dialog opened.
            txtSaveFolder.Text = clsGeneral.dmConfig.dmWinPrint.SaveFolder;
            chkIDNomeFile.Enabled = salvar;
        }
        /// <summary>
        /// Método para setar se irá imprimir ou salvar arquivo.
        /// </summary>
        private void SetaPrintSaveFile() {
            // With SelectedIndex -1, which the constructor never leaves, the final branch would
            // set both flags true.
            if (cmbPrintSave.SelectedIndex == 0) {
                clsGeneral.dmConfig.dmWinPrint.PrintFile = true;
                clsGeneral.dmConfig.dmWinPrint.SavePrintFile = false;
            } else if (cmbPrintSave.SelectedIndex == 1) {
                clsGeneral.dmConfig.dmWinPrint.PrintFile = false;
                clsGeneral.dmConfig.dmWinPrint.SavePrintFile = true;
            } else {
                clsGeneral.dmConfig.dmWinPrint.PrintFile = true;
                clsGeneral.dmConfig.dmWinPrint.SavePrintFile = true;
            }
        }
    }
}
