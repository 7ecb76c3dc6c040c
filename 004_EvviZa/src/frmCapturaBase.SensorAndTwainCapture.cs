/*
 * Takes in captured images from sensor SDK drivers and TWAIN sources, and also handles switching
 * patient tabs, cancelling a background import and rebuilding the preview viewer. Both capture
 * handlers share the form-level index iFoto and the thumbnail strip flwPictures. Photo thumbnails
 * in the strip are named "foto" plus an index, and the photo count is the strip's control count
 * minus getTotalVideos. In manual mode each capture appends a new thumbnail; in automatic mode it
 * fills the slot at iFoto and then moves on to the next empty slot, wrapping around to the start.
 * A stored capture is labelled, saved through SalvarImagemBD and shown in ImgPreview2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using NorbeNex;
using DataBase;
using AForge.Video;
using AForge.Video.DirectShow;
using Vintasoft.Imaging;
using Vintasoft.Imaging.UI;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.Annotation.UI.VisualTools;
using System.Reflection;
using System.Resources;
using FreeImageAPI;
using System.Linq;
using MultiLang;
using FirebirdSql.Data.FirebirdClient;

namespace EvviZa
{	
	public partial class frmCapturaBase : Form
	{
		/// <summary>
		/// The sender is cast to frmProgress, so this handler is meant to be wired to the progress
		/// dialog's cancel button, not to a button on this form.
		/// </summary>
		protected virtual void buttonCancel_Click(object sender, EventArgs e)
		{
			if (backgroundWorker1.WorkerSupportsCancellation == true)
			{
				// Only when the dialog's header matches the localized import text does the last
				// thumbnail in the strip get selected. That thumbnail can be a photo or a video,
				// so both types are checked.
				if (flwPictures.Controls.Count > 0 && (sender as frmProgress).strHeader == ml.ml_string(232, "Importando imagens..."))
				{
			        if (flwPictures.Controls[flwPictures.Controls.Count - 1] is ucPhoto)
			            (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
			        else if (flwPictures.Controls[flwPictures.Controls.Count - 1] is ucVideo)
			            (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucVideo).isSelected = true;
				}
				
				// Cancellation is only requested here; the worker has to poll for it. allowClose
				// is set before Close so the progress form lets itself be closed.
				backgroundWorker1.CancelAsync();
				frmProgressTmp.allowClose = true;
				frmProgressTmp.Close();
			}
		}

		
		/// <summary>
		/// Does nothing when the selected tab's strip is empty, so EditImage is only called when at
		/// least one thumbnail exists.
		/// </summary>
		protected virtual void btnImageEdit_Click(object sender, EventArgs e)
		{
			
			if((tbcImages.SelectedTab.Controls[0] as FlowLayoutPanel).Controls.Count > 0)
			EditImage(sender);
			
		}

		
		/// <summary>
		/// Marks every control in flwPictures as multi-selected, then returns whatever
		/// SelectedImages gathers from that state.
		/// </summary>
		protected virtual List<object> SetAfterAutomatico()
		{
			
			foreach (ucPhoto foto in flwPictures.Controls)
			{
				foto.isMultiSelected = true;
			}
			return SelectedImages();
			
		}

		
		/// <summary>
		/// Each tab holds one FlowLayoutPanel whose Tag is a PacienteSelecao. Switching tabs makes
		/// that tab's patient the current one everywhere and rebuilds the date filter from its
		/// visible thumbnails.
		/// </summary>
		protected virtual void tbcImages_SelectedIndexChanged(object sender, EventArgs e)
		{
	        // Template choosing and loading are enabled only on the first tab.
	        cmbTemplate.Enabled = (sender as TabControl).SelectedIndex == 0;
	        btnLoadTemplate.Enabled = (sender as TabControl).SelectedIndex == 0;
	        // Template saving and deleting are enabled only while a single tab is open; read-only
	        // access can still turn them off further down.
	        btnSaveTemplate.Enabled = (sender as TabControl).TabCount == 1;
	        btnDeleteTemplate.Enabled = (sender as TabControl).TabCount == 1;
	        // The Tag is cast before the type check on the next line, so the panel's Tag must
	        // already be a PacienteSelecao at this point.
	        clsGeneral.id_paciente = (tbcImages.SelectedTab.Controls[0].Tag as PacienteSelecao).ID_Paciente;
			if (tbcImages.SelectedTab.Controls[0].Tag is PacienteSelecao) {
				if(tbcImages.SelectedTab.Controls[0].Controls.Count > 0)
				{
					// Restores the thumbnail this tab last had selected. isSelected is set to
					// false and then to true so the value really changes, even if that thumbnail
					// was already selected.
					iFoto = (tbcImages.SelectedTab.Controls[0].Tag as PacienteSelecao).ID_Selected;
					(((tbcImages.SelectedTab.Controls[0]as FlowLayoutPanel).Controls["foto" + iFoto]as ucPhoto)).isSelected = false;
					(((tbcImages.SelectedTab.Controls[0]as FlowLayoutPanel).Controls["foto" + iFoto]as ucPhoto)).isSelected = true;
				} else
				{
					iFoto = 0;
				}
			} else {
				iFoto = 0;
			}
	        // Copies the patient id to the DataBase globals and to _paciente, so later queries and
	        // saves use the tab that was just chosen.
	        DataBase.DataBase.id_paciente = clsGeneral.id_paciente;
	        _paciente.ID_Paciente = clsGeneral.id_paciente;
	        clsGeneral.strNome_Paciente = tbcImages.SelectedTab.Text;
	        txtPaciente.Text = clsGeneral.strNome_Paciente;

            // The handlers are detached so that setting both pickers below does not run the date
            // filter halfway through.
            dtpDtIni.ValueChanged -= dtpDtIni_Fim_ValueChanged;
            dtpDtFim.ValueChanged -= dtpDtIni_Fim_ValueChanged;
            // The year-1800 value marks the start date as "not yet taken". The first visible
            // thumbnail replaces it, and each later visible one overwrites the end date. Example:
            // visible items dated d1 < d2 < d3 give start d1 and end d3.
            dtpDtIni.Value = new DateTime(1800, 1, 1);
            dtpDtFim.Value = DateTime.Now;

            // Every control is read as ucPhoto. Videos are then told apart with the ucVideo test,
            // because their date is on video.Data rather than imagemBD.Data.
            foreach (ucPhoto foto in tbcImages.SelectedTab.Controls[0].Controls)
            {
                if (foto.Visible && foto is ucVideo)
                {
                    if (dtpDtIni.Value == new DateTime(1800, 1, 1))
                    {
                        dtpDtIni.Value = (foto as ucVideo).video.Data;
                    }
                    dtpDtFim.Value = (foto as ucVideo).video.Data;
                }
                else if (foto.Visible && foto != null)
                {
                    if (dtpDtIni.Value == new DateTime(1800, 1, 1))
                    {
                        dtpDtIni.Value = foto.imagemBD.Data;
                    }
                    dtpDtFim.Value = foto.imagemBD.Data;
                }
            }

            // When the strip is empty, or the last item's date equals the computed end date, the
            // end date is set to now. That keeps the range open for captures added later.
            if (tbcImages.SelectedTab.Controls[0].Controls.Count == 0 || tbcImages.SelectedTab.Controls[0].Controls[tbcImages.SelectedTab.Controls[0].Controls.Count - 1] is ucPhoto)
            {
                if (tbcImages.SelectedTab.Controls[0].Controls.Count == 0 ||
                    (tbcImages.SelectedTab.Controls[0].Controls[tbcImages.SelectedTab.Controls[0].Controls.Count - 1] as ucPhoto).imagemBD.Data == dtpDtFim.Value)
                {
                    dtpDtFim.Value = DateTime.Now;
                }
            } else if (tbcImages.SelectedTab.Controls[0].Controls.Count == 0 ||
                (tbcImages.SelectedTab.Controls[0].Controls[tbcImages.SelectedTab.Controls[0].Controls.Count-1] as ucVideo).video.Data == dtpDtFim.Value){
                    dtpDtFim.Value = DateTime.Now;
            }
            // The handlers are attached again only after both dates are final.
            dtpDtIni.ValueChanged += dtpDtIni_Fim_ValueChanged;
            dtpDtFim.ValueChanged += dtpDtIni_Fim_ValueChanged;
            // An access_control of -1 is the read-only mode that the capture handlers also return
            // on. Here it disables every template and layout save or delete button.
            if (DataBase.DataBase.access_control == -1)
            {
				btnSaveTemplate.Enabled = false;
				btnDeleteTemplate.Enabled = false;
				btnLayoutSave.Enabled = false;
				btnLayoutDelete.Enabled = false;
            }
		}
		
		
		
		protected virtual void RenewImagePreview(object sender, EventArgs e)
		{
			splitContainer2.Panel1.Controls.Remove(ImgPreview2);
			// The old viewer is removed and a new AnnotationViewer takes its place. A bool sender
			// sets its starting visibility; any other sender leaves it visible. Dock Fill below
			// overrides the fixed location and size.
			ImgPreview2 = new Vintasoft.Imaging.Annotation.UI.AnnotationViewer()
			{
				Visible = sender is bool ? (bool)sender : true
			};
			this.ImgPreview2.Name = "ImgPreview2";
			this.splitContainer2.Panel1.Controls.Add(this.ImgPreview2);
			this.ImgPreview2.Location = new System.Drawing.Point(59, 11);
			this.ImgPreview2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.ImgPreview2.Size = new System.Drawing.Size(640, 480);
			this.ImgPreview2.SizeMode = ImageSizeMode.BestFit;
			this.ImgPreview2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			ImgPreview2.DoubleClick += new EventHandler(ucPhoto_DoubleClick);
			// The double-click and delete-key handlers are wired again, since the new viewer does
			// not have the old one's subscriptions.
			ImgPreview2.Dock = DockStyle.Fill;
			ImgPreview2.AnnotationInteractionMode = Vintasoft.Imaging.Annotation.UI.AnnotationInteractionMode.Author;
			ImgPreview2.DeleteKeyPressed += ImgPreview2_DeleteKeyPressed;
		}

		/// <summary>
		/// Handles a frame from a sensor SDK driver; the sender must be a BitmapEx. Example in
		/// manual mode: foto0..foto2 plus one video gives iFoto 4-1-1=2, then 3, and a new
		/// thumbnail named foto3.
		/// </summary>
		protected virtual void addPictureEvoFlow(object sender, EventArgs e)
		{
			if (DataBase.DataBase.access_control == -1)
			{ return; }

			// As in the TWAIN path, manual mode starts from the last photo thumbnail (a video recorded
			// before leaves iFoto on the video's index); 0 while the strip holds no photo.
			if (rdbManual.Checked && flwPictures.Controls.Count > 0)
				iFoto = Math.Max(0, flwPictures.Controls.Count - 1 - getTotalVideos(flwPictures));

		    // Continues when the index points at a photo thumbnail, or when it is 0 (an empty
		    // strip, where "foto0" does not exist yet). Otherwise only the preview at the end is
		    // updated.
		    if ((flwPictures.Controls["foto" + iFoto] is ucPhoto) || iFoto == 0) {		        
				ucPhoto foto = new ucPhoto();

				// Automatic mode writes into the template slot that already exists at iFoto and
				// creates no thumbnail.
				if (rdbAutomatico.Checked) {
					foto = flwPictures.Controls["foto" + iFoto] as ucPhoto;
				} else {
					// Manual mode moves past the last photo. If that name is still taken, it
					// searches upward from the photo count for the first free "foto" name, so
					// names never collide.
					if (flwPictures.Controls.Count > 0)
						iFoto++;

					if (flwPictures.Controls["foto" + iFoto] != null) {
						iFoto = flwPictures.Controls.Count - getTotalVideos(flwPictures);
						while (flwPictures.Controls["foto" + iFoto] != null) {
							iFoto++;
						}
					}

					// Appends one thumbnail and takes it as the last control, which the failure
					// branch below removes again.
					createPicturesFlow(1);
					foto = flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto;
				}						
				
				foto.Name = "foto" + iFoto;
				foto.pcbImagem.BackColor = Color.FromArgb(43, 70, 126);
				
				// Automatic mode moves iFoto to the next slot now. Manual mode keeps it on the new
				// photo so that photo gets selected below.
				if (!rdbManual.Checked)
					iFoto++;

				
				SetInfoImage(sender, foto);
			    // A slot that already has an image is retaken: SalvarImagemBD is called with false
			    // and its result is ignored. A new image is saved with true and is checked.
			    if (rdbAutomatico.Checked && foto.pcbImagem.Image != null)
			    {
			        foto.pcbImagem.Image = (sender as BitmapEx).GetImage();
			        foto.pcbImagem.Visible = false;
			        SalvarImagemBD(foto, false, clsGeneral.dmConfig.dmCaptura.XRayFilterEnable, sender as BitmapEx);
			        foto.pcbImagem.Visible = true;
			    }
			    else
			    {
			        foto.pcbImagem.Image = (sender as BitmapEx).GetImage();
			        foto.pcbImagem.Visible = false;
			        // The thumbnail is hidden while saving and shown again only on success. On
			        // failure the thumbnail appended in manual mode is removed, and in both modes
			        // the handler stops.
			        if (!SalvarImagemBD(foto, true, clsGeneral.dmConfig.dmCaptura.XRayFilterEnable, sender as BitmapEx))
			        {
			            // In automatic mode the filled slot belongs to the template, so it stays
			            // in the strip.
			            if (!rdbAutomatico.Checked)
			                flwPictures.Controls.Remove(flwPictures.Controls[flwPictures.Controls.Count - 1]);
			            MessageBox.Show(ml.ml_string(233, "Erro ao adicionar imagem"));
			            return;
			        }
			        foto.pcbImagem.Visible = true;
			    }

				// Selects and scrolls to the thumbnail at iFoto when it is a valid photo index.
				// That is the new photo in manual mode and the next slot in automatic mode.
				if (iFoto < flwPictures.Controls.Count - getTotalVideos(flwPictures)) {
					if (_area != null)
						ChangeImage(flwPictures.Controls["foto" + iFoto] as ucPhoto);
					(flwPictures.Controls["foto" + iFoto] as ucPhoto).isSelected = true;
					this.pcvImagem.Refresh();
					this.pcvImagem.Invalidate();
					pcvView.Invalidate();
					flwPictures.ScrollControlIntoView(flwPictures.Controls["foto" + iFoto]);
				}

				// Looks for the next empty slot, first from iFoto to the end and then from 0, and
				// stops at the first one found. Example with four slots after filling foto1: if
				// foto2 is empty it goes there; if only foto0 is empty it wraps to foto0.
				if (rdbAutomatico.Checked) {
					for (int z = iFoto; z < flwPictures.Controls.Count - getTotalVideos(flwPictures); z++) {
						if ((flwPictures.Controls["foto" + z] as ucPhoto).pcbImagem.Image == null) {
							ucPhotoPosition(flwPictures.Controls["foto" + z] as ucPhoto);
							dtpDtFim.Value = DateTime.Now;
							ImgPreview2.Images.ClearAndDisposeItems();
							ImgPreview2.Images.Add(new Vintasoft.Imaging.VintasoftImage((sender as BitmapEx).GetImage(), true));
							return;
						}
					}
					// The wrap-around pass covers the slots before iFoto.
					for (int z = 0; z < iFoto; z++) {
						if ((flwPictures.Controls["foto" + z] as ucPhoto).pcbImagem.Image == null) {
							ucPhotoPosition(flwPictures.Controls["foto" + z] as ucPhoto);
							dtpDtFim.Value = DateTime.Now;
							ImgPreview2.Images.ClearAndDisposeItems();
							ImgPreview2.Images.Add(new Vintasoft.Imaging.VintasoftImage((sender as BitmapEx).GetImage(), true));
							return;
						}
					}
					// Every slot is filled: the capture button becomes Finalizar, the user is told
					// to press it, and the cache is cleared.
					btnTwainCapture.Texto = ml.ml_string(190, "Finalizar");
					ResourceManager rm = new ResourceManager("EvviZa.Properties.Resources", Assembly.GetExecutingAssembly());
					btnTwainCapture.ButtonImage = (Bitmap)rm.GetObject("finalizar1");
					MessageBox.Show(ml.ml_string(234, "Clique no botão Finalizar para encerrar a captura"));
					ApagarCache();
				}
			}
			// Reached after a manual capture, after automatic filling completes, or when the index
			// check above failed. The end date moves to now and the preview shows this frame.
			dtpDtFim.Value = DateTime.Now;
			ImgPreview2.Images.ClearAndDisposeItems();
			ImgPreview2.Images.Add(new Vintasoft.Imaging.VintasoftImage((sender as BitmapEx).GetImage(), true));
			// Toggling isSelected on the last thumbnail makes sure it shows as selected after the
			// preview changes.
			if (rdbManual.Checked) {
				(flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = false;
				(flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
			}
		}

		/// <summary>
		/// Writes a multi-line description into the thumbnail's pnlLabel.Tag. Its header is picked
		/// by the case-insensitive first two characters of BitmapEx.Mark, and each filter line is
		/// added only when that config enables it.
		/// </summary>
		protected virtual void SetInfoImage(object sender, object pict1Obj)
		{
			var pict1 = (pict1Obj as ucPhoto);
			// The e1/e2 prefixes read the dmEvoComm gamma, brightness and contrast settings.
			if ((sender as BitmapEx).Mark.ToLower().StartsWith("e1") || (sender as BitmapEx).Mark.ToLower().StartsWith("e2")) {
				pict1.pnlLabel.Tag = "EvviZa\r\n";
				pict1.pnlLabel.Tag += ml.ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
				if (clsGeneral.dmConfig.dmEvoComm.ApplyFilters) {
					pict1.pnlLabel.Tag += "G=" + clsGeneral.dmConfig.dmEvoComm.Gamma.ToString() + "; B=" + clsGeneral.dmConfig.dmEvoComm.Brightness.ToString() + "; C=" + clsGeneral.dmConfig.dmEvoComm.Contrast.ToString() + ";\r\n";
				} else {
					pict1.pnlLabel.Tag += ml.ml_string(236, "Filtros desabilitados") + "\r\n";
				}
			} else if ((sender as BitmapEx).Mark.ToLower().StartsWith("s1") || (sender as BitmapEx).Mark.ToLower().StartsWith("s2")) {
				// The s1/s2 prefixes read dmFitComm, the same settings as the f1/f2 branch further
				// down.
				pict1.pnlLabel.Tag = "EvviZa\r\n" + ml.ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
				if (clsGeneral.dmConfig.dmFitComm.ApplyFilters) {
					pict1.pnlLabel.Tag += "G=" + clsGeneral.dmConfig.dmFitComm.Gamma.ToString() + "; B=" + clsGeneral.dmConfig.dmFitComm.Brightness.ToString() + "; C=" + clsGeneral.dmConfig.dmFitComm.Contrast.ToString() + ";\r\n";
				} else {
					pict1.pnlLabel.Tag += ml.ml_string(236, "Filtros desabilitados") + "\r\n";
				}
			} else if ((sender as BitmapEx).Mark.ToLower().StartsWith("h1") || (sender as BitmapEx).Mark.ToLower().StartsWith("h2")) {
				pict1.pnlLabel.Tag = "EvviZa\r\n" + ml.ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
				if (clsGeneral.dmConfig.dmHamaComm.ApplyFilters) {
					pict1.pnlLabel.Tag += "G=" + clsGeneral.dmConfig.dmHamaComm.Gamma.ToString() + "; B=" + clsGeneral.dmConfig.dmHamaComm.Brightness.ToString() + "; C=" + clsGeneral.dmConfig.dmHamaComm.Contrast.ToString() + ";\r\n";
				} else {
					pict1.pnlLabel.Tag += ml.ml_string(236, "Filtros desabilitados") + "\r\n";
				}
			} else if ((sender as BitmapEx).Mark.ToLower().StartsWith("f1") || (sender as BitmapEx).Mark.ToLower().StartsWith("f2")) {
				// If no prefix matches, Tag is not reset, and the lines below are appended to
				// whatever it already holds.
				pict1.pnlLabel.Tag = "EvviZa\r\n" + ml.ml_string(235, "Origem = SDK Sensor Driver ") + (sender as BitmapEx).GetDevice() + "\r\n";
				if (clsGeneral.dmConfig.dmFitComm.ApplyFilters) {
					pict1.pnlLabel.Tag += "G=" + clsGeneral.dmConfig.dmFitComm.Gamma.ToString() + "; B=" + clsGeneral.dmConfig.dmFitComm.Brightness.ToString() + "; C=" + clsGeneral.dmConfig.dmFitComm.Contrast.ToString() + ";\r\n";
				} else {
					pict1.pnlLabel.Tag += ml.ml_string(236, "Filtros desabilitados") + "\r\n";
				}
			}
			// The integration time and emitter line is always added. The capture filter line
			// follows only when XRayFilterEnable is set.
			pict1.pnlLabel.Tag += "IT=" + clsGeneral.dmConfig.dmCaptura.IntegrationTime + "; " + ml.ml_string(237, "Emissor=") + clsGeneral.dmConfig.dmCaptura.XRayEmissor.ToString() + ";\r\n";
			if (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable) {
				pict1.pnlLabel.Tag += 
					"AE=" + clsGeneral.dmConfig.dmCaptura.AutoEqualize 
					+ "; U=" + clsGeneral.dmConfig.dmCaptura.UnSharpRadius 
					+ "; G=" + clsGeneral.dmConfig.dmCaptura.Gamma 
					+ "; B=" + clsGeneral.dmConfig.dmCaptura.Brightness 
					+ "; C=" + clsGeneral.dmConfig.dmCaptura.Contrast + ";\r\n";
			}

			if (rdbAutomatico.Checked) {
				pict1.pnlLabel.Tag += ml.ml_string(238, "Captura automática=") + cmbArea.Text + "/" + cmbSequencia.Text;
			} else {
				pict1.pnlLabel.Tag += ml.ml_string(239, "Captura manual");
			}


			// Extra text travels in the BitmapEx's Tag. When that Tag is a List<object>, its first
			// element is added as the last line.
			if ((sender as BitmapEx).Tag != null && (sender as BitmapEx).Tag is List<object>) {
				pict1.pnlLabel.Tag += "\r\n" + ((sender as BitmapEx).Tag as List<object>)[0].ToString();
			}
		}

		/// <summary>
		/// Handles a TWAIN image. The sender is either a System.Drawing.Image or a BitmapEx, and
		/// every use checks which one it is. Filtering needs both XRayFilterEnable and
		/// TwainApplyFilters.
		/// </summary>
		protected virtual void addPictureTwainFlow(object sender, EventArgs e)
		{
			if (DataBase.DataBase.access_control == -1)
			{ return; }

			// Unlike the sensor path this value is not clamped. A strip holding only videos gives
			// -1, which fails the check below, so only the preview is updated.
			if (rdbManual.Checked && flwPictures.Controls.Count > 0)
				iFoto = flwPictures.Controls.Count - 1 - getTotalVideos(flwPictures);

			// There is no search for a free name here; a manual capture takes the index just past
			// the last photo.
			if ((flwPictures.Controls["foto" + iFoto] is ucPhoto) || iFoto == 0) {		        

				ucPhoto foto = new ucPhoto();

				if (rdbAutomatico.Checked) {
					foto = flwPictures.Controls["foto" + iFoto] as ucPhoto;
				} else {
					if (flwPictures.Controls.Count > 0)
						iFoto++;

					createPicturesFlow(1);
					foto = flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto;
				}						
				
				foto.Name = "foto" + iFoto;
				foto.pcbImagem.BackColor = Color.FromArgb(43, 70, 126);
				
				// Manual mode moves iFoto one past the new photo. Example: foto0..foto2 exist, the
				// new one is foto3, and iFoto becomes 4. That fails the selection check below, so
				// the new photo is not selected.
				if (rdbManual.Checked)
					iFoto = flwPictures.Controls.Count - getTotalVideos(flwPictures);
				else
					iFoto++;

				// The source line shows the sender's Tag, whichever type the sender is.
				foto.pnlLabel.Tag = "EvviZa\r\n" + ml.ml_string(240, "Origem=Twain - ") + (sender is Image ? (sender as Image).Tag : (sender as BitmapEx).Tag) +"\r\n";
				if (clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters) {
					foto.pnlLabel.Tag +=
						"AE=" + clsGeneral.dmConfig.dmCaptura.AutoEqualize
						+ "; U=" + clsGeneral.dmConfig.dmCaptura.UnSharpRadius
						+ "; G=" + clsGeneral.dmConfig.dmCaptura.Gamma
						+ "; B=" + clsGeneral.dmConfig.dmCaptura.Brightness
						+ "; C=" + clsGeneral.dmConfig.dmCaptura.Contrast + ";\r\n";
				}
				if (rdbAutomatico.Checked) {
					foto.pnlLabel.Tag += ml.ml_string(226, "Captura Automática - ") + cmbArea.Text + "/" + cmbSequencia.Text;
				} else {
					foto.pnlLabel.Tag += ml.ml_string(180, "Captura Manual");
				}

			    if (rdbAutomatico.Checked && foto.pcbImagem.Image != null)
			    {
			        // An Image sender is cloned, so the thumbnail holds its own copy. The BitmapEx
			        // overload of SalvarImagemBD is used only for BitmapEx senders.
			        foto.pcbImagem.Image = (Image)((sender is Image) ? (sender as Image).Clone() : (sender as BitmapEx).GetImage());
			        if (sender is Image)
			            SalvarImagemBD(foto, false, clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters);
			        else
			            SalvarImagemBD(foto, false, clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters, sender as BitmapEx);
                }
                else
			    {
			        foto.pcbImagem.Image = (Image)((sender is Image) ? (sender as Image).Clone() : (sender as BitmapEx).GetImage());
                    // Before the database save, a copy goes to the temp folder: a JPEG for an
                    // Image, a TIFF for a BitmapEx.
                    if (sender is Image)
			            (((Image)(sender as Image).Clone())).Save(Path.GetTempPath() + "\\beforesaveBDTwain.jpg");
			        else
			            (sender as BitmapEx).Save(Path.GetTempPath() + "\\beforesaveBDTwain.tif");
					// When saving fails, the thumbnail appended in manual mode is removed and the
					// handler returns without a message box, unlike the sensor path.
					if (sender is Image)
					{
					    if (!SalvarImagemBD(foto, true, clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters))
					    {
					        if (!rdbAutomatico.Checked)
					            flwPictures.Controls.Remove(flwPictures.Controls[flwPictures.Controls.Count - 1]);
					        return;
                        }
					}
					else if (!SalvarImagemBD(foto, true, clsGeneral.dmConfig.dmCaptura.XRayFilterEnable && clsGeneral.dmConfig.dmTwain.TwainApplyFilters, sender as BitmapEx))
					{
					    if (!rdbAutomatico.Checked)
					        flwPictures.Controls.Remove(flwPictures.Controls[flwPictures.Controls.Count - 1]);
					    return;
					}
				}

				// From here on the selection, the search for empty slots and the Finalizar step
				// work as in addPictureEvoFlow.
				if (iFoto < flwPictures.Controls.Count - getTotalVideos(flwPictures)) {
					if (_area != null)
						ChangeImage(flwPictures.Controls["foto" + iFoto] as ucPhoto);
					(flwPictures.Controls["foto" + iFoto] as ucPhoto).isSelected = true;
					this.pcvImagem.Refresh();
					this.pcvImagem.Invalidate();
					pcvView.Invalidate();
					flwPictures.ScrollControlIntoView(flwPictures.Controls["foto" + iFoto]);
				}

				if (rdbAutomatico.Checked) {
					for (int z = iFoto; z < flwPictures.Controls.Count - getTotalVideos(flwPictures); z++) {
						if ((flwPictures.Controls["foto" + z] as ucPhoto).pcbImagem.Image == null) {
							ucPhotoPosition(flwPictures.Controls["foto" + z] as ucPhoto);
							dtpDtFim.Value = DateTime.Now;
							ImgPreview2.Images.ClearAndDisposeItems();
							ImgPreview2.Images.Add(new VintasoftImage((sender is Image ? (sender as Image).Clone() : (sender as BitmapEx).GetImage()) as Image, true));
							return;
						}
					}
					for (int z = 0; z < iFoto; z++) {
						if ((flwPictures.Controls["foto" + z] as ucPhoto).pcbImagem.Image == null) {
							ucPhotoPosition(flwPictures.Controls["foto" + z] as ucPhoto);
							dtpDtFim.Value = DateTime.Now;
							ImgPreview2.Images.ClearAndDisposeItems();
							ImgPreview2.Images.Add(new VintasoftImage((sender is Image ? (sender as Image).Clone() : (sender as BitmapEx).GetImage()) as Image, true));
							return;
						}
					}
					btnTwainCapture.Texto = ml.ml_string(190, "Finalizar");
					ResourceManager rm = new ResourceManager("EvviZa.Properties.Resources", Assembly.GetExecutingAssembly());
					btnTwainCapture.ButtonImage = (Bitmap)rm.GetObject("finalizar1");
					MessageBox.Show(ml.ml_string(234, "Clique no botão Finalizar para encerrar a captura"));
					ApagarCache();
				}
			}
			// The preview gets a fresh clone or GetImage result, so it never shares the image the
			// thumbnail holds.
			dtpDtFim.Value = DateTime.Now;
			ImgPreview2.Images.ClearAndDisposeItems();
			ImgPreview2.Images.Add(new VintasoftImage((sender is Image ? (sender as Image).Clone() : (sender as BitmapEx).GetImage()) as Image, true));
		}

	}
}
