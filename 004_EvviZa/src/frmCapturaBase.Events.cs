/*
 * Event handlers and export logic of the capture form, split into a partial class. ExportImage
 * writes the selected thumbnails to disk. Stored videos are copied out as .avi, and images get
 * their annotations burned in and are saved in a chosen format, or as numbered JPEGs in a fresh
 * temporary folder. The other handlers switch between TWAIN and the Evo, Fit or Hama sensor
 * controls. They share three flags: btnTwainSelect.Tag, btnTwainCapture.Tag and the persisted
 * StartTwain setting. btnTwainCapture_Click reads these flags, may offer the calibration wizard,
 * builds the sensor control through btnEvo_ButtonClicked when neither Tag is set, and then
 * dispatches to PrepareCaptureAuto, TwainExecute or SdkCommExecute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

using DataBase;
using NorbeNex;

using TwainDotNet;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Codecs.Encoders;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;

namespace EvviZa
{
	public partial class frmCapturaBase
	{
		/// <summary>
		/// Returns strDirToUse. With bTemp true the dialog is never shown and the result is the new
		/// temporary folder. With bTemp false it is reset at the end to strDirReturn, which is the
		/// chosen base folder when the patient option is ticked and an empty string otherwise. If
		/// the dialog is cancelled, the value from the previous call is returned unchanged.
		/// </summary>
		protected virtual string ExportImage(bool bTemp) 
		{
			string strDirReturn = "";
			using (frmExportImage frm = new frmExportImage(SelectedImages().Count))
			{
				// The previous destination is prefilled, so after a patient export the next dialog
				// opens on the base folder rather than the patient subfolder.
				if (strDirToUse != "") 
				    frm.txtFolder.Text = strDirToUse;
                // Short-circuit evaluation: in temp mode ShowDialog is never called, but frm's
                // controls are still read below with their initial values.
                if (bTemp || frm.ShowDialog() == DialogResult.OK) 
                {
                    Cursor = Cursors.WaitCursor;

					_paciente = new DataBase.Paciente();
					string pacID = "";
					// pacID names the folders. If the lookup throws, for example because no row is
					// found, the numeric patient id is used instead.
					try{
						pacID = _paciente.Selecionar(clsGeneral.id_paciente)[0]["handle"].ToString();
					}catch{
						pacID = clsGeneral.id_paciente.ToString();
					}

                    if (bTemp)
                    {
						// The shared temp root is emptied of earlier exports on each temp call.
						// Delete failures, such as files still in use, are ignored and those
						// entries stay.
						if(!Directory.Exists(Path.GetTempPath() + "\\DorvoVioTemp"))
							Directory.CreateDirectory(Path.GetTempPath() + "\\DorvoVioTemp");
						else
						{
							DirectoryInfo dirs = new DirectoryInfo(Path.GetTempPath() + "\\DorvoVioTemp");
							foreach(FileInfo fi in dirs.GetFiles())
								try{File.Delete(fi.FullName);}catch{}
							foreach(DirectoryInfo di  in dirs.GetDirectories() )
								try{Directory.Delete(di .FullName, true );}catch{}
						}
						// Each temp export gets its own subfolder named pacID, an underscore, and
						// the current time to the second in yyyyMMddHHmmss form.
						strDirToUse = Path.GetTempPath() + "\\DorvoVioTemp" + "\\" + pacID.ToString() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
						if(!Directory.Exists(strDirToUse))
							Directory.CreateDirectory(strDirToUse);
                    }
                    else
                    {
						strDirToUse = frm.txtFolder.Text;
						try
						{
							// The "pacID - name" subfolder is used if it exists and created only
							// if the chosen folder exists. Otherwise strDirToUse stays the chosen
							// folder, and any exception here is swallowed.
							if(frm.chkPatient.Checked)
							{
								strDirReturn = strDirToUse;
								if(Directory.Exists(strDirToUse + @"\" + pacID + " - " + clsGeneral.strNome_Paciente.Trim()))
									strDirToUse = strDirToUse + @"\" + pacID + " - " + clsGeneral.strNome_Paciente.Trim();
								else if(Directory.Exists(strDirToUse))
								{
									Directory.CreateDirectory(strDirToUse + @"\" + pacID + " - " + clsGeneral.strNome_Paciente.Trim());
									strDirToUse = strDirToUse + @"\" + pacID + " - " + clsGeneral.strNome_Paciente.Trim();
								}
							}
						}
						catch
						{}
                    }

					try
					{
						// i numbers the temp files 0001, 0002 and so on. It advances only in the
						// temp branch.
						int i = 1;
						List<string> strNameFiles = new List<String>();
						foreach (ucPhoto ucP in SelectedImages())
						{
							if (ucP.isMultiSelected || ucP.isSelected)
							{
								// For a video, the bytes in the "filme" column are written as an
								// .avi named after the first line of the title. Nothing is written
								// when there is no row or the column is null, and continue skips
								// the image path.
								if (ucP is ucVideo)
								{
									using (DataView dtbVideo = (new DataBase.Video()).Selecionar(((ucP as ucVideo).video.ID_Paciente), (ucP as ucVideo).video.ID_Video))
									{
										if (dtbVideo.Count > 0 && dtbVideo[0]["filme"] != System.DBNull.Value)
										{
											using (MemoryStream teste = new MemoryStream((byte[])dtbVideo[0]["filme"]))
											{
												// If the title has no "\r\n", IndexOf returns -1 and
												// Substring throws. The outer catch then ends the
												// whole loop, and files already written stay on
												// disk.
												using (FileStream output = new FileStream(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".avi", FileMode.Create))
												{
													teste.CopyTo(output);
													strNameFiles.Add(output.Name);
												}
											}
										}
									}
									continue;
								}

								// An off-screen viewer is used only to merge the stored
								// annotations into the pixels before saving.
								Vintasoft.Imaging.Annotation.UI.AnnotationViewer imgPreview = new Vintasoft.Imaging.Annotation.UI.AnnotationViewer();
								imgPreview.Size = new Size(640, 480);
								imgPreview.SizeMode = ImageSizeMode.Zoom;
								imgPreview.BorderStyle = BorderStyle.None;
								imgPreview.AnnotationInteractionMode = Vintasoft.Imaging.Annotation.UI.AnnotationInteractionMode.Author;
								
								//Imagem
								ImagemBD imgBD = new ImagemBD();
								// The processed version of the image is loaded, and its
								// annotations are read onto the viewer by GetAnotacoes_Imagem.
								using (Image img = new Bitmap(new Bitmap(imgBD.GetImagemBD(
									ucP.imagemBD.ID_Paciente, new List<int>() { ucP.imagemBD.ID_Imagem}, ImagemBD.eImage.imgProcessada)[0])))
								{
									imgPreview.Images.ClearAndDisposeItems();
									imgPreview.Images.Add(new VintasoftImage(img, true));
									GetAnotacoes_Imagem(ucP.imagemBD.ID_Imagem, ucP.imagemBD.ID_Paciente, imgPreview);
									// The collection was cleared and given one image, so Count - 1
									// is index 0. Burning it makes the saved file carry the
									// annotations.
									imgPreview.AnnotationViewController.BurnAnnotationCollectionOnImage(imgPreview.Images.Count - 1);
                                    
									if (!bTemp)
									{
										// The format is chosen by substring match on the combo
										// text. The png/gif/dcm chain starts with a fresh if, so
										// an entry containing one term from each group is saved
										// twice. An entry matching no term writes nothing for that
										// image.
										if (frm.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("jpg") >= 0)
										{
											imgPreview.Image.Save(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".jpg", new JpegEncoder());
											strNameFiles.Add(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".jpg");
										}
										else if (frm.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("tif") >= 0)
										{
											imgPreview.Image.Save(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".tif", new TiffEncoder());
											strNameFiles.Add(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".tif");
										}
										else if (frm.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("bmp") >= 0)
										{
											imgPreview.Image.Save(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".bmp", new BmpEncoder());
											strNameFiles.Add(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".bmp");
										}

										if (frm.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("png") >= 0)
										{
											imgPreview.Image.Save(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".png", new PngEncoder());
											strNameFiles.Add(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".png");
										}
										else if (frm.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("gif") >= 0)
										{
											imgPreview.Image.Save(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".gif", new GifEncoder());
											strNameFiles.Add(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".gif");
										}
										else if (frm.cmbExtension.SelectedItem.ToString().ToLower().IndexOf("dcm") >= 0)
										{
											DicomFileSave((imgPreview.Image as VintasoftImage), strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".dcm");
											strNameFiles.Add(strDirToUse + "\\" + ucP.lblTitle.Text.Substring(0, ucP.lblTitle.Text.IndexOf("\r\n")) + ".dcm");
										}
									}
									else
									{
										// Temp exports are always JPEG with numeric names,
										// whatever the combo shows.
										imgPreview.Image.Save(strDirToUse + "\\" + i.ToString("0000") + ".jpg", new JpegEncoder());
										strNameFiles.Add(strDirToUse + "\\" + i.ToString("0000") + ".jpg");
										i++;
									}
								}
							}
						}

						// strNameFiles lists every file written, videos included.
						if (frm.chkEmail.Checked)
						{
							this.SendEmail(strNameFiles);
						}
						if(!bTemp)
							MessageBox.Show(MultiLang.ml.ml_string(241, "Exportação realizada com sucesso"));
					}
					catch
					{
						if(!bTemp)
							MessageBox.Show(MultiLang.ml.ml_string(217, "Ocorreram problemas na exportação..."));
					}
                            
					if (!bTemp)
					    strDirToUse = strDirReturn;

                    Cursor = Cursors.Default;
                }
            }
			return strDirToUse;
		}

		private void splitContainer2_Panel2_Resize(object sender, EventArgs e)
		{
			if (Viewer != null)
			{
				// The viewer is fitted to a 25:20 proportion inside the panel less 20 px of
				// height, then centered both ways.
				Viewer.Size = ResizeProportion(new Size(25, 20), new Size(this.splitContainer2.Panel2.ClientSize.Width, this.splitContainer2.Panel2.Height - 20));
			
				Viewer.Left = (this.splitContainer2.Panel2.Width - this.Viewer.Width) / 2;
				Viewer.Top = (this.splitContainer2.Panel2.Height - this.Viewer.Height) / 2;
			}

			if (ImgPreview2 != null) 
			{
				// The preview is kept at a minimum of 311x192.
				if (ImgPreview2.Width < 311 || ImgPreview2.Height < 192) 
				{
					ImgPreview2.SuspendLayout();
					ImgPreview2.Width = 311;
					ImgPreview2.Height = 192;
					// The ternary compares Height with itself, so padding is
					// Height*(100-InitZoom)/100/2 in integer steps. For example, Height 192 and
					// InitZoom 80 give 3840/100 = 38, then 38/2 = 19.
					ImgPreview2.Parent.Padding = new Padding(ImgPreview2.Height > ImgPreview2.Height ? ImgPreview2.Width : ImgPreview2.Height * (100 - NorbeNex.clsGeneral.dmConfig.dmImageProcess.InitZoom) / 100 / 2);
					ImgPreview2.ResumeLayout();
				}
			}

			if (ImgPreview2 != null) 
			{
				ImgPreview2.Parent.Padding = new Padding(ImgPreview2.Height > ImgPreview2.Height ? ImgPreview2.Width : ImgPreview2.Height * (100 - NorbeNex.clsGeneral.dmConfig.dmImageProcess.InitZoom) / 100 / 2);
			}
        }

		private void btnConfig_Click(object sender, EventArgs e)
		{
			// The property page opens only when a camera is picked in the combo.
			if (cmbCamera.SelectedIndex >= 0)
			    videoDevice.DisplayPropertyPage(this.Handle);
		}

		private void btnConfigCaptura_Click(object sender, EventArgs e)
		{
			frmCameraSettings frm = new frmCameraSettings();
			frm.ShowDialog();
		}

		private void btnTwainSelect_Click(object sender, EventArgs e)
		{
			// The SDK sensor controls are disposed before switching to TWAIN.
			if ((XrayEvo != null && XrayEvo.IsHandleCreated) || (XrayFit != null && XrayFit.IsHandleCreated) || (XrayHama != null && XrayHama.IsHandleCreated))
			{
				if (XrayEvo != null) XrayEvo.Dispose();
				if (XrayFit != null) XrayFit.Dispose();
				if (XrayHama != null) XrayHama.Dispose();
				btnSDK.Enabled = true;
			}

			Twain twain = new Twain(new TwainDotNet.WinForms.WinFormsWindowMessageHook(this));
			twain.SelectSource();
			// A non-null select Tag and StartTwain = true both mark TWAIN as the active path for
			// btnTwainCapture_Click. The setting persists it, and a failed save is ignored.
			btnTwainSelect.Tag = true;
			
			try
			{
				Properties.Settings.Default.StartTwain = true;
				Properties.Settings.Default.Save();
			}
			catch
			{}
			
			lblTipoConexao.Text = "Twain Capture";
		}

		private void btnTwainSelect_VisibleChanged(object sender, EventArgs e)
		{
			int t = 0;
			// When shown, the capture button moves to 5 px below the select button, and
			// pnlAmbiente shifts by the same delta. For example, select Top 100 and Height 30 with
			// capture Top 80 give t = 55, so capture moves to 135. When hidden, the capture button
			// moves up to btnLoadMode's Top.
			if (btnTwainSelect.Visible) 
			{
				t = btnTwainSelect.Top + btnTwainSelect.Height + 5 - btnTwainCapture.Top;
				this.btnTwainCapture.Top = this.btnTwainCapture.Top + t;
				this.pnlAmbiente.Top = this.pnlAmbiente.Top + t;
			}
			else 
			{
				t = btnTwainCapture.Top - btnLoadMode.Top;
				this.btnTwainCapture.Top = this.btnTwainCapture.Top - t;
				this.pnlAmbiente.Top = this.pnlAmbiente.Top - t;
			}
		}

        private void btnConfigXRay_ButtonClicked(object sender, EventArgs e)
        {
			frmXRayOptions _frm;
            if (this.SelectedImages().Count > 0)
            {
                using (System.IO.MemoryStream teste = new System.IO.MemoryStream())
                {
                    // If the smaller side exceeds 350 px, a thumbnail at one third of each side is
                    // sent, so 1200x900 becomes 400x300. Otherwise the full image is sent as JPEG.
                    if (Math.Min(ImgPreview2.Image.Width, ImgPreview2.Image.Height) > 350) 
					{
                        ImgPreview2.Image.Thumbnail.GetThumbnailImage(ImgPreview2.Image.Width / 3, ImgPreview2.Image.Height / 3).Save(teste, new JpegEncoder()); 
                    }
					else 
					{
                        ImgPreview2.Image.Save(teste, new JpegEncoder()); 
                    }
                    // The stream is rewound so Bitmap reads from the start.
                    teste.Position = 0;
                    _frm = new frmXRayOptions(new Bitmap(teste));
                }
            }
            else 
			{
                _frm = new frmXRayOptions(null);
            }

			// The sensor is captured before the dialog so a change can be detected afterwards.
			DMConfigBase.eXRaySensor eOldSensor = clsGeneral.dmConfig.dmCaptura.XRaySensor;
            _frm.ShowDialog();

			SetBtnSDKTitle();

			// If the sensor changed or TWAIN was the startup mode, both Tags are cleared and
			// StartTwain turned off. The next capture click then rebuilds the sensor control
			// through btnEvo_ButtonClicked.
			if (clsGeneral.dmConfig.dmCaptura.XRaySensor != eOldSensor || Properties.Settings.Default.StartTwain) 
			{
				btnTwainSelect.Tag = null;
				btnTwainCapture.Tag = null;
				try
				{
					Properties.Settings.Default.StartTwain = false;
					Properties.Settings.Default.Save();
				}
				catch
				{}
			}
		}

		private void btnEvo_ButtonClicked(object sender, EventArgs e)
		{
			try
			{
				Properties.Settings.Default.StartTwain = false;
				Properties.Settings.Default.Save();
			}
			catch
			{}
			
			// The preview is hidden while a sensor control occupies the panel.
			ImgPreview2.Visible = false;
			// Only the control for the configured sensor is kept; the others are disposed. It is
			// added disabled and centered, anchored top-left so that it stays where it was placed
			// (Mono moves an unanchored control by half the panel's Padding each time the preview is
			// added again). For a sensor value not listed, no control is created, but the Tags
			// below are still set.
			switch (clsGeneral.dmConfig.dmCaptura.XRaySensor)
			{
				case DMConfigBase.eXRaySensor.Evolution:
					if (XrayHama != null) XrayHama.Dispose();
					if (XrayFit != null) XrayFit.Dispose();
					if (XrayEvo != null) XrayEvo.Dispose();
					XrayEvo = new EvoComm.ucXRayEvo();
					XrayEvo.ImageAcquired += new EventHandler(this.Xray_ImageAcquired);
					XrayEvo.Tag = true;
					XrayEvo.BackColor = System.Drawing.SystemColors.Control;
					this.splitContainer2.Panel1.Controls.Add(XrayEvo);
					XrayEvo.Left = (splitContainer2.Panel1.Width - XrayEvo.Width) / 2;
					XrayEvo.Top = (splitContainer2.Panel1.Height - XrayEvo.Height) / 2;
					XrayEvo.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					btnSDK.Enabled = false;
					XrayEvo.Enabled = false;
					break;
				case DMConfigBase.eXRaySensor.XDR:
				case DMConfigBase.eXRaySensor.XDR_Classic:
					if (XrayHama != null) XrayHama.Dispose();
					if (XrayEvo != null) XrayEvo.Dispose();
					if (XrayFit != null) XrayFit.Dispose();
					XrayFit = new FitComm.ucXRayFit(clsGeneral.dmConfig.dmCaptura.XRaySensor);
					XrayFit.ImageAcquired += new EventHandler(this.Xray_ImageAcquired);
					XrayFit.Tag = true;
					XrayFit.BackColor = System.Drawing.SystemColors.Control;
					this.splitContainer2.Panel1.Controls.Add(XrayFit);
					XrayFit.Left = (splitContainer2.Panel1.Width - XrayFit.Width) / 2;
					XrayFit.Top = (splitContainer2.Panel1.Height - XrayFit.Height) / 2;
					XrayFit.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					btnSDK.Enabled = false;
					XrayFit.Enabled = false;
					break;
				case DMConfigBase.eXRaySensor.Hamamatsu:
					if (XrayEvo != null) XrayEvo.Dispose();
					if (XrayFit != null) XrayFit.Dispose();
					if (XrayHama != null) XrayHama.Dispose();
					XrayHama = new HamaComm.ucXRayHama();
					XrayHama.ImageAcquired += new EventHandler(this.Xray_ImageAcquired);
					XrayHama.Tag = true;
					this.splitContainer2.Panel1.Controls.Add(XrayHama);
					XrayHama.Top = (splitContainer2.Panel1.Height - XrayHama.Height) / 2;
					XrayHama.Left = (splitContainer2.Panel1.Width - XrayHama.Width) / 2;
					// The Hamamatsu control also takes its timeout and print options from the
					// configuration.
					XrayHama.TimeOut = clsGeneral.dmConfig.dmHamaComm.TimeOut;
					XrayHama.PrintDate = clsGeneral.dmConfig.dmHamaComm.PrintDate;
					XrayHama.PrintLogo = clsGeneral.dmConfig.dmHamaComm.PrintLogo;
					btnSDK.Enabled = false;
					XrayHama.Enabled = false;
					break;
			}

			// The capture button text follows the mode. btnTwainCapture_Click compares this text
			// to decide whether to offer calibration.
			if (rdbAutomatico.Checked) 
			    btnTwainCapture.Texto = MultiLang.ml.ml_string(163, "Iniciar");
			else if (rdbManual.Checked)
			    btnTwainCapture.Texto = MultiLang.ml.ml_string(162, "Conectar");

			// A cleared select Tag with a set capture Tag marks the SDK control as prepared, so
			// the capture handler does not rebuild it.
			btnTwainSelect.Tag = null;
			btnTwainCapture.Tag = true;
		}

		private void btnTwainCapture_Click(object sender, EventArgs e)
		{
			// Calibration is offered only for clicks from a ucTitleButton when TWAIN is neither
			// selected nor the startup mode.
			if ((sender is NorbeNex.ucTitleButton)
				&& btnTwainSelect.Tag == null && Properties.Settings.Default.StartTwain == false) 
			{
				if ((sender as NorbeNex.ucTitleButton).Texto == MultiLang.ml.ml_string(163, "Iniciar") || (sender as NorbeNex.ucTitleButton).Texto == MultiLang.ml.ml_string(162, "Conectar")) 
				{
					// The AND with XDR_AND_CLASSIC is non-zero for either XDR variant. The prompt
					// appears when the configured sensor's settings are still at defaults.
					if ((clsGeneral.dmConfig.dmCaptura.XRaySensor == DMConfigBase.eXRaySensor.Evolution && clsGeneral.dmConfig.dmEvoComm.isDefaultValues())
						|| ((byte)(clsGeneral.dmConfig.dmCaptura.XRaySensor & DMConfigBase.eXRaySensor.XDR_AND_CLASSIC) > 0 && clsGeneral.dmConfig.dmFitComm.isDefaultValues()
						|| (clsGeneral.dmConfig.dmCaptura.XRaySensor == DMConfigBase.eXRaySensor.Hamamatsu && clsGeneral.dmConfig.dmHamaComm.isDefaultValues()))) 
					{
						if (Properties.Settings.Default.ShowWarningSDK) 
						{
							CheckboxDialog cd = new CheckboxDialog();
							// ShowDialog returns true when the user accepts configuring now.
							if (cd.ShowDialog(MultiLang.ml.ml_string(242, "Não mostrar esta mensagem novamente."), MultiLang.ml.ml_string(244, "Para uma melhor captura da imagem é recomendado a calibração do sensor, deseja configurar agora?"), MultiLang.ml.ml_string(243, "Configuração de sensores"), 350, 150)) {
								frmSdkWizard frmSdk;
								if(this.SelectedImages().Count > 0)
								{
									using (System.IO.MemoryStream teste = new System.IO.MemoryStream())
									{
										if (Math.Min(ImgPreview2.Image.Width, ImgPreview2.Image.Height) > 350) 
										{
											ImgPreview2.Image.Thumbnail.GetThumbnailImage(ImgPreview2.Image.Width / 3, ImgPreview2.Image.Height / 3).Save(teste, new JpegEncoder());
										}
										else 
										{
											ImgPreview2.Image.Save(teste, new JpegEncoder());
										}
										teste.Position = 0;
										frmSdk = new frmSdkWizard(new Bitmap(teste));
									}
								}
								else 
								{
									frmSdk = new frmSdkWizard(null);
								}
								frmSdk.isFromConnect = true;
								frmSdk.ShowDialog();

								// If any sensor configuration applies its own filters,
								// auto-equalize is switched off. Otherwise the X-ray filter and
								// auto-equalize are both enabled.
								if (clsGeneral.dmConfig.dmEvoComm.ApplyFilters 
									|| clsGeneral.dmConfig.dmFitComm.ApplyFilters 
									|| clsGeneral.dmConfig.dmHamaComm.ApplyFilters) 
								{
									clsGeneral.dmConfig.dmCaptura.AutoEqualize = false;
								}
								else 
								{
									clsGeneral.dmConfig.dmCaptura.XRayFilterEnable = true;
									clsGeneral.dmConfig.dmCaptura.AutoEqualize = true;
								}

								btnTwainCapture.Tag = null;
								btnTwainSelect.Tag = null;
								// The three nested tests pass only when the configured sensor is
								// no longer at defaults after the wizard. In that case both flags
								// are turned off, overriding the step above.
								if (clsGeneral.dmConfig.dmCaptura.XRaySensor != DMConfigBase.eXRaySensor.Evolution || !clsGeneral.dmConfig.dmEvoComm.isDefaultValues()) 
								{
									if ((byte)(clsGeneral.dmConfig.dmCaptura.XRaySensor & DMConfigBase.eXRaySensor.XDR_AND_CLASSIC) <= 0 || !clsGeneral.dmConfig.dmFitComm.isDefaultValues()) 
									{
										if (clsGeneral.dmConfig.dmCaptura.XRaySensor != DMConfigBase.eXRaySensor.Hamamatsu || !clsGeneral.dmConfig.dmHamaComm.isDefaultValues()) 
										{
											clsGeneral.dmConfig.dmCaptura.XRayFilterEnable = false;
											clsGeneral.dmConfig.dmCaptura.AutoEqualize = false;
										}
									}
								}
							}
							// This runs whether or not the wizard was accepted. The "don't show"
							// choice is saved only when it differs from the stored value.
							if (Properties.Settings.Default.ShowWarningSDK != !cd.bDontShow) 
							{
								Properties.Settings.Default.ShowWarningSDK = !cd.bDontShow;
								Properties.Settings.Default.Save();
							}
						}
					}

					SetBtnSDKTitle();
				}
			}

			// StartTwain alone is enough to treat TWAIN as selected for this click.
			if (Properties.Settings.Default.StartTwain)
				btnTwainSelect.Tag = true;
			if (Properties.Settings.Default.StartTwain) 
				lblTipoConexao.Text = "Twain Capture";

			// With neither path marked, the sensor control is built now. DoEvents pumps pending
			// messages and the thread waits 500 ms before the IsHandleCreated checks below.
			if (btnTwainSelect.Tag == null && btnTwainCapture.Tag == null) 
			{
				try
				{
					Properties.Settings.Default.StartTwain = false;
					Properties.Settings.Default.Save();
				}
				catch
				{}

				btnTwainCapture.Tag = true;
				btnEvo_ButtonClicked(sender, e);
				Application.DoEvents();
				System.Threading.Thread.Sleep(500);
			}

			if (rdbAutomatico.Checked)
			{
				PrepareCaptureAuto(btnTwainCapture, e, false);
			}
			else
			{
				// In manual mode TWAIN is used when the sensor control is missing or has no
				// handle, and the SDK otherwise. XDR_Classic is passed on as XDR, and an unlisted
				// sensor value does nothing here.
				switch (clsGeneral.dmConfig.dmCaptura.XRaySensor)
				{
					case DMConfigBase.eXRaySensor.Evolution:
						if ((XrayEvo != null && !XrayEvo.IsHandleCreated) || XrayEvo == null)
							TwainExecute(this);
						else
							SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.Evolution);
						break;
					case DMConfigBase.eXRaySensor.XDR:
					case DMConfigBase.eXRaySensor.XDR_Classic:
						if ((XrayFit != null && !XrayFit.IsHandleCreated) || XrayFit == null)
							TwainExecute(this);
						else
							SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.XDR);
						break;
					case DMConfigBase.eXRaySensor.Hamamatsu:
						if ((XrayHama != null && !XrayHama.IsHandleCreated) || XrayHama == null)
							TwainExecute(this);
						else
							SdkCommExecute(btnTwainCapture, DMConfigBase.eXRaySensor.Hamamatsu);
						break;
				}
			}
		}
	}
}
