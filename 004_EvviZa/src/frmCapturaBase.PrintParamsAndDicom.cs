/*
 * Builds print and DICOM output for captured images on the capture form. PrepareParamsTemplate
 * walks the annotations of the first image in a view controller and fills, moves, recolours or
 * hides the named template items (patient header, address, logo, DICOM marker) from the shared
 * configuration and the patient database. The DICOM print button builds a one-image collection on
 * a black or white background. It merges in the viewer's annotations (serialized by
 * AnnotationToStream) and the template annotations stored with the selected layout, then runs
 * PrepareParamsTemplate and sends the flattened bitmap to the DICOM printer. DicomFileSave writes
 * an image as an 8-bit RGB DICOM file, with GetRgbPixels supplying the pixel bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NorbeNex;
using FirebirdSql.Data.FirebirdClient;

namespace EvviZa
{
    public partial class frmCapturaBase : System.Windows.Forms.Form
    {
        #region Metodos De Eventos

        /// <summary>
        /// Only annotations of image index 0 are visited. The text colour is white when the print
        /// background is black or when bDICOM is true, and black otherwise. The Header setting
        /// chooses between the branch that fills the template and the branch that hides it.
        /// </summary>
        private void PrepareParamsTemplate(Vintasoft.Imaging.Annotation.UI.AnnotationViewController annViewControl, bool bDICOM)
        {
            Color colorText = Color.Black;
            if (clsGeneral.dmConfig.dmWinPrint.BackGroundBlack)
                colorText = Color.White;
            if (bDICOM)
                colorText = Color.White;

            if (clsGeneral.dmConfig.dmWinPrint.Header)
            {
                foreach (Vintasoft.Imaging.Annotation.AnnotationData itemAnnotation in annViewControl.DataController[0])
                {
                    // Unnamed annotations lose their border and are otherwise left as they are;
                    // they are not part of the template.
                    if (itemAnnotation.Name == null || itemAnnotation.Name.Equals(string.Empty))
                    {
                        itemAnnotation.Border = false;
                        continue;
                    }

                    #region Texto Cabecalho

                    // Names are compared after ToLower, so case does not matter, but the type must
                    // match too. An item named "cabecalho" that is not a text annotation falls
                    // through every branch unchanged.
                    if (itemAnnotation.Name.ToLower() == "cabecalho" && itemAnnotation is Vintasoft.Imaging.Annotation.TextAnnotationData)
                    {
                        if (clsGeneral.dmConfig.dmLayout.PrintPatientData)
                        {
                            // The connection string is either the "dbImagedDM" alias or DM.fdb
                            // under the folder in strConnection[0]. Either one is followed by the
                            // options in strConnection[2].
                            DataBase.DataBase dbDados = new DataBase.DataBase((clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "DataBase = dbImagedDM; " : clsGeneral.strConnection[0] + "\\DM.fdb; ") + clsGeneral.strConnection[2]);
                            DataView dtvPaciente = dbDados.GetDataView("select p.nome, p.nascimento, d.nome dentista " +
                                                                                   " from paciente p, dentista d " +
                                                                                   " where p.id_paciente = @id_paciente and p.id_dentista = d.id_dentista",
                                                                       false,
                                                                       new List<FbParameter> { new FbParameter("@id_paciente", clsGeneral.id_paciente) });
                            // The text is rebuilt only when a row exists and its name matches the
                            // current patient name. Otherwise the template's own text stays, but
                            // the location and brush below are still applied.
                            if (dtvPaciente.Count > 0 && dtvPaciente[0]["nome"].Equals(clsGeneral.strNome_Paciente))
                            {
                                (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = MultiLang.ml.ml_string(563, "Paciente: ") + clsGeneral.strNome_Paciente + "\r\n";

                                if (!dtvPaciente[0]["nascimento"].Equals(System.DBNull.Value))
                                {
                                    (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text + MultiLang.ml.ml_string(564, "Nasc.: ") + ((DateTime)dtvPaciente[0]["nascimento"]).ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));
                                    // The age is taken by adding the elapsed span to
                                    // DateTime.MinValue (year 1, month 1), so Year-1 and Month-1
                                    // give whole years and months. Someone born 10 years, 3 months
                                    // and some days ago lands in year 11, month 4, which prints
                                    // "10a 3m". A birth date that is not in the past skips the
                                    // addition and prints "0a 0m".
                                    DateTime dtAux = ((TimeSpan)(DateTime.Now - (DateTime)dtvPaciente[0]["nascimento"])).TotalHours > 0 ?
                                                        DateTime.MinValue + (DateTime.Now - (DateTime)dtvPaciente[0]["nascimento"]) : DateTime.MinValue;
                                    (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text + " " + (dtAux.Year - 1).ToString() + "a " + (dtAux.Month - 1).ToString() + "m\r\n";
                                }
                                else
                                {
                                    (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text + MultiLang.ml.ml_string(564, "Nasc.: ") + "\r\n";
                                }
                                if (!dtvPaciente[0]["dentista"].Equals(System.DBNull.Value))
                                {
                                    (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text + MultiLang.ml.ml_string(565, "Dr(a).: ")
                                                        + dtvPaciente[0]["dentista"].ToString();
                                }
                                // The exam number is added only when the layout setting asks for
                                // it and cmbLayout.Tag is set.
                                if (clsGeneral.dmConfig.dmLayout.ExameNumber && cmbLayout.Tag != null)
                                {
                                    (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text + "\r\n" + MultiLang.ml.ml_string(566, "Exame número: ")
                                                        + cmbLayout.Tag as string;
                                }
                            }
                            #region Prepara Local da Informação do Paciente
                            // Position and colour are applied whenever patient data printing is
                            // on, whether or not the text was filled above.
                            itemAnnotation.Location = new PointF(clsGeneral.dmConfig.dmLayout.PatientDataPosition.X,
                                                                 clsGeneral.dmConfig.dmLayout.PatientDataPosition.Y);
                            #endregion
                            (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).FontBrush = new Vintasoft.Imaging.Annotation.AnnotationSolidBrush(
                                                       colorText);
                        }
                        else
                            itemAnnotation.IsVisible = false;
                    }
                    #endregion
                    #region Texto Endereco
                    else if (itemAnnotation.Name.ToLower() == "endereco" && itemAnnotation is Vintasoft.Imaging.Annotation.TextAnnotationData)
                    {
                        // The address text comes straight from configuration and is centred at the
                        // top of its box.
                        if (clsGeneral.dmConfig.dmLayout.PrintAddress)
                        {
                            (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).TextAlign = ContentAlignment.TopCenter;
                            (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).FontBrush = new Vintasoft.Imaging.Annotation.AnnotationSolidBrush(
                                              colorText);
                            (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).Text = clsGeneral.dmConfig.dmLayout.Address;
                        }
                        else
                            itemAnnotation.IsVisible = false;
                    }
                    #endregion
                    #region Imagem Logotipo Cabecalho
                    else if (itemAnnotation.Name.ToLower() == "logotipo" && itemAnnotation is Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData)
                    {
                        // The logo is shown only when it is enabled and the configured file
                        // exists; otherwise the annotation is hidden.
                        if (clsGeneral.dmConfig.dmLayout.PrintLogo && System.IO.File.Exists(clsGeneral.dmConfig.dmLayout.LogoImg))
                        {
                            (itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).Filename = clsGeneral.dmConfig.dmLayout.LogoImg;

                            #region Prepara Parametros da Imagem
                            itemAnnotation.Location = new PointF(clsGeneral.dmConfig.dmLayout.LogoPosition.X,
                                                                 clsGeneral.dmConfig.dmLayout.LogoPosition.Y);
                            (itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).MaintainAspectRatio = false;
                            // The height is scaled so the logo keeps the image's proportions at
                            // the configured width. A 400x100 image at LogoWidth 200 gives a
                            // height of 200*100/400 = 50. MaintainAspectRatio is turned off above
                            // so this size is used exactly as computed.
                            float fltHeight = (clsGeneral.dmConfig.dmLayout.LogoWidth * (itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).Image.Height) / (itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).Image.Width;

                            // The X position is worked out from the box width before the resize,
                            // so the new logo is centred on the template box's old centre. For
                            // example, position X 100, old width 300 and LogoWidth 200 give 100 +
                            // 150 - 100 = 150. The Location set here replaces the one assigned a
                            // few lines above.
                            float fltX = clsGeneral.dmConfig.dmLayout.LogoPosition.X + ((itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).Size.Width / 2) - (clsGeneral.dmConfig.dmLayout.LogoWidth / 2);
                            (itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).Size =
                                new SizeF(clsGeneral.dmConfig.dmLayout.LogoWidth,
                                        fltHeight);
                            (itemAnnotation as Vintasoft.Imaging.Annotation.ReferencedImageAnnotationData).Location = new PointF(fltX,
                                                                clsGeneral.dmConfig.dmLayout.LogoPosition.Y);
                            #endregion
                        }
                        else
                            itemAnnotation.IsVisible = false;
                    }
                    #endregion
                    #region Orientacao da Imagem DICOM
                    else if (itemAnnotation.Name.ToLower() == "marcadicom" && itemAnnotation is Vintasoft.Imaging.Annotation.TextAnnotationData)
                    {
                        // The orientation marker stays visible, in the text colour, only when the
                        // Marker print setting is on.
                        if (clsGeneral.dmConfig.dmWinPrint.Marker)
                            (itemAnnotation as Vintasoft.Imaging.Annotation.TextAnnotationData).FontBrush = new Vintasoft.Imaging.Annotation.AnnotationSolidBrush(
                                              colorText);
                        else
                            itemAnnotation.IsVisible = false;
                    }
                    #endregion
                }
            }
            else
                foreach (Vintasoft.Imaging.Annotation.AnnotationData itemAnnotation in annViewControl.DataController[0])
                {
                    // When the header is off, named template annotations are hidden, while
                    // unnamed ones keep their state.
                    if (!(itemAnnotation.Name == null || itemAnnotation.Name == ""))
                    {
                        itemAnnotation.IsVisible = false;
                    }
                }
        }

        /// <summary>
        /// Serializes the collection with the library's binary formatter and rewinds the stream to
        /// its start for reading. An empty collection is not serialized, so the result then has
        /// length 0, which callers test before loading. The caller owns the returned stream.
        /// </summary>
        public MemoryStream AnnotationToStream(Vintasoft.Imaging.Annotation.AnnotationDataCollection annDC)
        {
            MemoryStream memStream = new MemoryStream();

            System.Runtime.Serialization.IFormatter formatter = null;
            formatter = new Vintasoft.Imaging.Annotation.Formatters.AnnotationVintasoftBinaryFormatter();

            if (annDC.Count > 0)
            {
                formatter.Serialize(memStream, annDC);
                memStream.Position = 0;
            }
            return memStream;
        }

        /// <summary>
        /// After the selection dialog returns OK, the chosen patient is read from
        /// clsGeneral.id_paciente. A tab whose first control is tagged with the same patient ID is
        /// selected instead of a duplicate being created.
        /// </summary>
        private void btnPacientes_ButtonClicked(object sender, EventArgs e)
        {
            using (frmSelecionaPaciente frmSelPac = new frmSelecionaPaciente())
            {
                if (frmSelPac.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    foreach (TabPage item in tbcImages.TabPages)
                    {
                        if (item.Controls[0].Tag != null && clsGeneral.id_paciente == (item.Controls[0].Tag as PacienteSelecao).ID_Paciente)
                        {
                            tbcImages.SelectedTab = item;
                            // Returning here skips tab creation.
                            return;
                        }
                    }

                    // Otherwise a tab is created for the patient and the last tab page is
                    // selected.
                    createTab(clsGeneral.id_paciente);
                    tbcImages.SelectedTab = tbcImages.TabPages[tbcImages.TabCount - 1];
                }
            }
        }

        /// <summary>
        /// The shared configuration is handed to the DICOM setup dialog and read back once it
        /// closes. Any changes made there then replace clsGeneral.dmConfig for the rest of the
        /// program.
        /// </summary>
        private void btnConfigDICOM_ButtonClicked(object sender, EventArgs e)
        {
            DMPrint.DicomPrintDM printDicom = new DMPrint.DicomPrintDM();
            printDicom.dmConfig = clsGeneral.dmConfig;
            printDicom.ShowConfig();
            clsGeneral.dmConfig = printDicom.dmConfig;
        }

        /// <summary>
        /// The print image is built in memory, separate from the on-screen viewer. Annotations are
        /// copied into the new controller, so the template changes made by PrepareParamsTemplate do
        /// not touch the viewer's own annotations.
        /// </summary>
        private void btnDicomPrint_ButtonClicked(object sender, EventArgs e)
        {
            DMPrint.DicomPrintDM printDicom = new DMPrint.DicomPrintDM();
            printDicom.dmConfig = clsGeneral.dmConfig;

            Vintasoft.Imaging.ImageCollection imgCol = new Vintasoft.Imaging.ImageCollection();
            // The embedded background image follows the same BackGroundBlack setting that
            // PrepareParamsTemplate uses to choose the text colour.
            if (clsGeneral.dmConfig.dmWinPrint.BackGroundBlack)
                imgCol.Add(new Vintasoft.Imaging.VintasoftImage(EvviZa.Properties.Resources.BlackBackground, false));
            else
                imgCol.Add(new Vintasoft.Imaging.VintasoftImage(EvviZa.Properties.Resources.WhiteBackground, false));

            Vintasoft.Imaging.Annotation.AnnotationDataController adcImgCol = new Vintasoft.Imaging.Annotation.AnnotationDataController(imgCol);
            Vintasoft.Imaging.Annotation.UI.AnnotationViewController avcImgCol = new Vintasoft.Imaging.Annotation.UI.AnnotationViewController(adcImgCol);
            // The viewer's annotations go in first, scaled to the background image's resolution;
            // an empty stream is skipped.
            MemoryStream memStream = AnnotationToStream(Viewer.Viewer.AnnotationDataCollection);

            if (memStream.Length > 0)
            {
                avcImgCol.DataController.GetAnnotations(0).AddFromStream(memStream, avcImgCol.Images[0].Resolution);
            }

            // The selected layout row can carry a serialized annotation template in
            // "anotacao_file". It is loaded after the viewer's annotations, on the same image.
            if ((cmbLayout.SelectedItem as DataRowView)["anotacao_file"] != DBNull.Value)
            {
                memStream = new MemoryStream();
                memStream.Write((byte[])(cmbLayout.SelectedItem as DataRowView)["anotacao_file"], 0, ((byte[])(cmbLayout.SelectedItem as DataRowView)["anotacao_file"]).Length);
                memStream.Position = 0;

                if (memStream.Length > 0)
                {
                    avcImgCol.DataController.GetAnnotations(0).AddFromStream(memStream, avcImgCol.Images[0].Resolution);
                }
            }

            // bDICOM is passed as false, so the text colour here follows only the background
            // setting.
            PrepareParamsTemplate(avcImgCol, false);

            try
            {
                // The annotations are burned into a single bitmap before printing. Any exception
                // from rendering or printing is shown to the user with a localized prefix instead
                // of being rethrown.
                printDicom.Print(avcImgCol.GetImageWithAnnotations(0).GetAsBitmap());
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(MultiLang.ml.ml_string(578, "Erro ao imprimir - ") + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// The file is tagged as digital X-ray for presentation, with its SOP class set in both the
        /// meta header and the dataset. The transfer syntax is uncompressed explicit-VR little
        /// endian, and the patient name comes from txtPaciente.
        /// </summary>
        protected void DicomFileSave(Vintasoft.Imaging.VintasoftImage Image, string strFileName)
        {
            ClearCanvas.Dicom.DicomFile newDicom = new ClearCanvas.Dicom.DicomFile();

            newDicom.MediaStorageSopClassUid = ClearCanvas.Dicom.SopClass.DigitalXRayImageStorageForPresentation.Uid;
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.SopClassUid].SetStringValue(ClearCanvas.Dicom.SopClass.DigitalXRayImageStorageForPresentation.Uid);
            newDicom.TransferSyntax = ClearCanvas.Dicom.TransferSyntax.ExplicitVrLittleEndian;
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.ImageType].SetStringValue(@"ORIGINAL\PRIMARY");
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.PatientsName].SetStringValue(txtPaciente.Text);

            // Columns and Rows take the image's width and height, so the pixel buffer must be
            // exactly width*height*3 bytes.
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.Columns].SetInt32(0, Image.Width);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.Rows].SetInt32(0, Image.Height);
            // Each sample is 8 bits, so 8 bits are allocated and stored and the high bit is 7.
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.BitsStored].SetInt16(0, 8);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.BitsAllocated].SetInt16(0, 8);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.HighBit].SetInt16(0, 7);

            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.PhotometricInterpretation].SetStringValue("RGB");

            // There are three unsigned samples per pixel, and a planar configuration of 0 means R,
            // G and B are interleaved per pixel, matching the layout GetRgbPixels returns.
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.SamplesPerPixel].SetUInt16(0, 3);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.LargestImagePixelValue].SetUInt16(0, 255);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.PixelRepresentation].SetUInt16(0, 0);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.PlanarConfiguration].SetUInt16(0, 0);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.SmallestImagePixelValue].SetUInt16(0, 0);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.WindowCenter].SetUInt16(0, 255);

            // The pixels are read from the image as interleaved 24-bit RGB, whatever its
            // source pixel format. A 1000x800 image gives 2,400,000 bytes.
            byte[] bufPixels = GetRgbPixels(Image);
            newDicom.DataSet[ClearCanvas.Dicom.DicomTags.PixelData].Values = bufPixels;
            // The file is written to strFileName; any existing file there is left to the library's
            // save behaviour.
            newDicom.Save(strFileName);
        }

        /// <summary>
        /// The temporary bitmap is disposed as soon as its bytes have been read.
        /// </summary>
        private static byte[] GetRgbPixels(Vintasoft.Imaging.VintasoftImage image)
        {
            byte[] buf;
            using (Bitmap src = image.GetAsBitmap())
                buf = InternalDefault.ExtBitmap.ReadBgr(src);
            // ReadBgr gives blue, green, red; DICOM RGB wants red first.
            for (int o = 0; o < buf.Length; o += 3)
            {
                // The first and third byte of each triplet are swapped, so [10, 20, 30] in blue,
                // green, red order becomes [30, 20, 10]. The middle byte stays in place.
                byte blue = buf[o];
                buf[o] = buf[o + 2];
                buf[o + 2] = blue;
            }
            return buf;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
