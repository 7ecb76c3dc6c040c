/*
 * Builds and drives a strip of thumbnail tiles on the capture form. PrepareControlImage fills a
 * photo or video tile from a database row, and createPicturesFlow adds blank photo tiles named
 * "foto" plus an index and wires their events. When a photo tile becomes selected, its index goes
 * into the panel's Tag and into the shared iFoto field, and the image may be loaded into the two
 * main viewers through ChangeImage. Selection also checks the matching classification and location
 * menu items and loads the stored sample and its annotations into ImgPreview2. A date-range
 * handler hides tiles whose date falls outside the two pickers.
 */
using AForge.Controls;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using DataBase;
using NorbeNex;
using DMPrint;
using FreeImageAPI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using Vintasoft.Imaging.UI;

namespace EvviZa
{
    public partial class frmCapturaBase : System.Windows.Forms.Form
    {
        #region Create Images Flow

        /// <summary>
        /// A null control does nothing, and any other control that is not a ucVideo is cast as
        /// ucPhoto. The row must supply every column read here, and a DBNull in a column read with
        /// a direct (int) or (DateTime) cast throws. The default title is "Img_" and the id, then
        /// the date on a second line in the localized pattern 177.
        /// </summary>
        protected virtual void PrepareControlImage(object ucControl, System.Data.DataRowView dr)
        {
            if (ucControl != null && !(ucControl is ucVideo))
            {
                (ucControl as ucPhoto).lblTitle.Text = "Img_" + dr["id_imagem"].ToString() + "\r\n" + ((DateTime)dr["data"]).ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));

                (ucControl as ucPhoto).imagemBD = new ImagemBD();

                (ucControl as ucPhoto).imagemBD.ID_Paciente = (int)dr["ID_Paciente"];
                (ucControl as ucPhoto).imagemBD.ID_Imagem = (int)dr["id_imagem"];
                (ucControl as ucPhoto).imagemBD.ID_Ordem_Imagem = (int)dr["id_ordem_imagem"];
                (ucControl as ucPhoto).imagemBD.ID_Servico = (int)dr["id_servico"];
                (ucControl as ucPhoto).imagemBD.Formato = dr["formato"].ToString();
                (ucControl as ucPhoto).imagemBD.Descricao = dr["descricao"].ToString();
                (ucControl as ucPhoto).imagemBD.Data =(DateTime)dr["data"];
                (ucControl as ucPhoto).imagemBD.Info = dr["info"].ToString();
                // A null location id is stored as 0, which SelecionaMenuLocalizacao treats as no
                // location and answers with an empty string.
                if (dr["Seq_Controle_ID"] == DBNull.Value)
                {
                    (ucControl as ucPhoto).imagemBD.Seq_Controle_ID = 0;
                }
                else
                {
                    // With bCheckMenu false this only looks up the text, but it still clears every
                    // location check and leaves the last root item checked.
                    string strLocalizacao = SelecionaMenuLocalizacao((int)dr["Seq_Controle_ID"], false);

                    // When the id matches a menu item, the location text replaces "Img_" and the
                    // id in the title, and the lookup runs a second time to get that text.
                    if (!strLocalizacao.Equals(""))
                    {
                        (ucControl as ucPhoto).lblTitle.Text = SelecionaMenuLocalizacao((int)dr["Seq_Controle_ID"], false) + "\r\n" + ((DateTime)dr["data"]).ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));
                    }
                    (ucControl as ucPhoto).imagemBD.Seq_Controle_ID = (int)dr["Seq_Controle_ID"];
                }


                // amostra holds the encoded thumbnail bytes; a null column leaves the picture box
                // as it was.
                if (dr["amostra"] != DBNull.Value)
                {
                    // GDI+ needs the source stream open for as long as an image read from it
                    // lives. The image is cloned so the stream can be disposed right after.
                    MemoryStream ms = new MemoryStream((Byte[])dr["amostra"]);
                    ms.Position = 0;
                    (ucControl as ucPhoto).pcbImagem.Image = System.Drawing.Image.FromStream(ms).Clone() as System.Drawing.Image;
                    ms.Dispose();
                }
            }
            else if (ucControl != null && ucControl is ucVideo)
            {
                (ucControl as ucVideo).lblTitle.Text = "Vdo_" + dr["id_video"].ToString() + "\r\n" + ((DateTime)dr["data"]).ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));

                (ucControl as ucVideo).video = new DataBase.Video();

                (ucControl as ucVideo).video.ID_Paciente = (int)dr["ID_Paciente"];
                (ucControl as ucVideo).video.ID_Video = (int)dr["id_video"];
                (ucControl as ucVideo).video.Formato = dr["formato"].ToString();
                (ucControl as ucVideo).video.Descricao = dr["descricao"].ToString();
                (ucControl as ucVideo).video.Data = (DateTime)dr["data"];
                (ucControl as ucVideo).video.Info = dr["info"].ToString();

                // Video thumbnails follow the same decode, clone and dispose steps as photos.
                if (dr["amostra"] != DBNull.Value)
                {
                    MemoryStream ms = new MemoryStream((Byte[])dr["amostra"]);
                    (ucControl as ucVideo).pcbImagem.Image = System.Drawing.Image.FromStream(ms).Clone() as System.Drawing.Image;
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Walks the three menu levels (root, sequence, location) and returns the Text of a leaf
        /// whose int Tag equals the id, or "" when the id is 0 or below or nothing matches. With
        /// bCheckMenu true it also checks the leaf and its two parents and unchecks the last root
        /// item. Every item at each level must be a ToolStripMenuItem, or the foreach cast throws.
        /// </summary>
        private string SelecionaMenuLocalizacao(int seq_controle_id, bool bCheckMenu)
        {
            string strLocalizacao = "";
            // Because the checks are cleared first, after the call only the matched chain is
            // checked, or else the last root item alone.
            LimpaSelecaoMenuLocalizacao();
            if (seq_controle_id > 0)
            {
                foreach (ToolStripMenuItem itemRootLocalizacao in mnuLocalizacao.DropDownItems)
                {
                    foreach (ToolStripMenuItem itemSeqControle in itemRootLocalizacao.DropDownItems)
                    {
                        foreach (ToolStripMenuItem itemLocalizacao in itemSeqControle.DropDownItems)
                        {
                            if ((int)itemLocalizacao.Tag == seq_controle_id)
                            {
                                strLocalizacao = itemLocalizacao.Text;
                                // break leaves only the innermost loop, so the outer loops go on
                                // scanning. A later leaf with the same Tag would replace the
                                // returned text and, when checking, be checked as well.
                                if (!bCheckMenu)
                                    break;
                                itemLocalizacao.Checked = true;
                                itemSeqControle.Checked = true;
                                itemRootLocalizacao.Checked = true;
                                (mnuLocalizacao.DropDownItems[mnuLocalizacao.DropDownItems.Count - 1] as ToolStripMenuItem).Checked = false;
                                break;
                            }
                        }
                    }
                }
            }
            return strLocalizacao;
        }

        /// <summary>
        /// Unchecks every item at all three levels and then checks the last root item, so that item
        /// is the one left checked when no location applies.
        /// </summary>
        private void LimpaSelecaoMenuLocalizacao()
        {
            foreach (ToolStripMenuItem itemRootLocalizacao in mnuLocalizacao.DropDownItems)
            {
                itemRootLocalizacao.Checked = false;
                foreach (ToolStripMenuItem itemSeqControle in itemRootLocalizacao.DropDownItems)
                {
                    itemSeqControle.Checked = false;
                    foreach (ToolStripMenuItem itemLocalizacao in itemSeqControle.DropDownItems)
                    {
                        itemLocalizacao.Checked = false;
                    }
                }
            }
            ((mnuLocalizacao.DropDownItems[mnuLocalizacao.DropDownItems.Count - 1] as ToolStripMenuItem).Checked) = true;
        }

        /// <summary>
        /// Counts video tiles so callers can turn a panel's control count into a photo count. A
        /// FlowLayoutPanel is scanned, any other WinForms Control gives 0, and anything else goes
        /// to the WPF helper.
        /// </summary>
        protected int getTotalVideos(object ObjList)
        {
            int n = 0;

            if (ObjList is FlowLayoutPanel)
            {
                // a WinForms panel holds no WPF control
                foreach (object c in (ObjList as FlowLayoutPanel).Controls)
                {
                    if (c is ucVideo)
                        n++;
                }
            }
            else if (!(ObjList is Control))
                n = getTotalVideosWPF(ObjList);

            return n;
        }

        // (Mono cannot load WPF types: the tablet (WPF) branch stands in its own method so that this one loads.)
        private int getTotalVideosWPF(object ObjList)
        {
            int n = 0;
            // Only a WPF ListBox is scanned, and both ucVideo and ucVideoWPF items count; any
            // other object gives 0.
            if (ObjList is System.Windows.Controls.ListBox)
            {
                foreach (object c in (ObjList as System.Windows.Controls.ListBox).Items)
                {
                    if ((c is ucVideo) | (c is ucVideoWPF))
                        n++;
                }
            }

            return n;
        }

        /// <summary>
        /// Adds iTotalPict blank tiles to flwPictures only when iFoto points past the last photo
        /// tile. For example, 3 photos and 1 video give Count 4, so the limit is 4 - 1 - 1 = 2, and
        /// iFoto 3 triggers the add.
        /// </summary>
        protected virtual void createPicturesFlow(int iTotalPict)
        {
            if (iFoto > flwPictures.Controls.Count - 1 - getTotalVideos(flwPictures))
            {
                ucPhoto ucP;
                for (int i = 0; i < iTotalPict; i++)
                {
                    // A single tile continues the numbering from the photo count; with 3 photos
                    // and 1 video it is named "foto3" with index 3. Several tiles restart at
                    // "foto0", which matches an empty panel.
                    if (iTotalPict == 1)
                    {
                        ucP = new ucPhoto("foto" + (i + flwPictures.Controls.Count - getTotalVideos(flwPictures)).ToString(), System.Windows.Forms.PictureBoxSizeMode.Zoom, (i + flwPictures.Controls.Count - getTotalVideos(flwPictures)));
                    }
                    else
                    {
                        ucP = new ucPhoto("foto" + (i).ToString(), System.Windows.Forms.PictureBoxSizeMode.Zoom, i);
                    }

                    // The title date is the current time formatted with localized pattern 177,
                    // because no stored row stands behind a blank tile.
                    ucP.lblTitle.Text = "foto_" + (i + flwPictures.Controls.Count - getTotalVideos(flwPictures)).ToString() + "\r\n" + System.DateTime.Now.ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));

                    ucP.Click += new System.EventHandler(this.ucPhoto1_Click);
                    ucP.MouseEnter += new System.EventHandler(this.ucPhoto1_MouseEnter);
                    ucP.MouseLeave += new System.EventHandler(this.ucPhoto1_MouseLeave);
                    ucP.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ucPhoto1_KeyUp);
                    ucP.isSelectedChanged += new System.EventHandler(this.ucPhoto1_isSelectedChanged);
                    // Double-click is wired on the inner picture box, so ucPhoto_DoubleClick
                    // receives that box as sender, not the tile.
                    ucP.pcbImagem.DoubleClick += new System.EventHandler(this.ucPhoto_DoubleClick);

                    flwPictures.Controls.Add(ucP);
                    // The first new tile is always selected. Later ones are selected only once the
                    // panel holds more than iTotalPict controls, which happens only when it
                    // already had tiles before this call.
                    if (i == 0 || flwPictures.Controls.Count > iTotalPict)
                    {
                        ucP.isSelected = true;
                    }

                }

                // Scrolls to the tile named from iFoto, which is not always one of the tiles just
                // added.
                flwPictures.ScrollControlIntoView(flwPictures.Controls["foto" + iFoto]);
                // Looks at the control just before the new ones by name; with 5 controls after
                // adding 1, that is "foto3". If it is a video tile, its play button is disabled
                // and it is deselected.
                if (flwPictures.Controls["foto" + (flwPictures.Controls.Count - iTotalPict - 1).ToString()] is ucVideo && flwPictures.Controls.Count > iTotalPict)
                {
                    (flwPictures.Controls["foto" + (flwPictures.Controls.Count - iTotalPict - 1).ToString()] as ucVideo).btnPlay.Enabled = false;
                    (flwPictures.Controls["foto" + (flwPictures.Controls.Count - iTotalPict - 1).ToString()] as ucVideo).isSelected = false;
                }
            }

        }

        /// <summary>
        /// Works like the other overload but on the panel passed as sender. Any other sender gets a
        /// new FlowLayoutPanel that no form shows. Names and titles here use the raw control count
        /// with videos included, so 3 photos and 1 video give "foto4" instead of "foto3".
        /// </summary>
        protected virtual void createPicturesFlow(object sender, int iTotalPict)
        {
            FlowLayoutPanel fl = new FlowLayoutPanel();
            if (sender is FlowLayoutPanel)
            {
                fl = (sender as FlowLayoutPanel);
            }

            if (iFoto > fl.Controls.Count - 1 - getTotalVideos(fl))
            {
                ucPhoto ucP;
                for (int i = 0; i < iTotalPict; i++)
                {
                    if (iTotalPict == 1)
                    {
                        ucP = new ucPhoto("foto" + (i + fl.Controls.Count).ToString(), System.Windows.Forms.PictureBoxSizeMode.Zoom, (i + fl.Controls.Count));
                    }
                    else
                    {
                        ucP = new ucPhoto("foto" + (i).ToString(), System.Windows.Forms.PictureBoxSizeMode.Zoom, i);
                    }

                    ucP.lblTitle.Text = "foto_" + (i + fl.Controls.Count).ToString() + "\r\n" + System.DateTime.Now.ToString(MultiLang.ml.ml_string(177, "dd/MM/yyyy"));

                    ucP.Click += new System.EventHandler(this.ucPhoto1_Click);
                    ucP.MouseEnter += new System.EventHandler(this.ucPhoto1_MouseEnter);
                    ucP.MouseLeave += new System.EventHandler(this.ucPhoto1_MouseLeave);
                    ucP.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ucPhoto1_KeyUp);
                    ucP.isSelectedChanged += new System.EventHandler(this.ucPhoto1_isSelectedChanged);
                    ucP.pcbImagem.DoubleClick += new System.EventHandler(this.ucPhoto_DoubleClick);

                    fl.Controls.Add(ucP);

                    if (i == 0 || fl.Controls.Count > iTotalPict)
                    {
                        ucP.isSelected = true;
                    }

                }

                fl.ScrollControlIntoView(fl.Controls["foto" + iFoto]);
                if (fl.Controls["foto" + (fl.Controls.Count - iTotalPict - 1).ToString()] is ucVideo && fl.Controls.Count > iTotalPict)
                {
                    (fl.Controls["foto" + (fl.Controls.Count - iTotalPict - 1).ToString()] as ucVideo).btnPlay.Enabled = false;
                    (fl.Controls["foto" + (fl.Controls.Count - iTotalPict - 1).ToString()] as ucVideo).isSelected = false;
                }
            }
        }

        /// <summary>
        /// A click only repaints the two viewers; selection itself arrives through
        /// isSelectedChanged.
        /// </summary>
        private void ucPhoto1_Click(object sender, EventArgs e)
        {
            this.pcvImagem.Invalidate();
            this.pcvView.pcbView.Invalidate();
        }

        /// <summary>
        /// Hovering attaches the image context menu to any tile, even one with no image.
        /// </summary>
        private void ucPhoto1_MouseEnter(object sender, EventArgs e)
        {
            pcvView.pcbView.Invalidate();
            (sender as Control).ContextMenuStrip = this.cmnuImageMenu;
        }

        private void ucPhoto1_MouseLeave(object sender, EventArgs e)
        {
            // On leave, the menu is removed from an unselected tile that has one and from any tile
            // without an image. Only a selected tile with an image keeps it.
            if ((!(sender as ucPhoto).isSelected && (sender as ucPhoto).ContextMenuStrip != null) || (sender as ucPhoto).pcbImagem.Image == null)
            {
                (sender as ucPhoto).ContextMenuStrip = null;
            }

            this.pcvImagem.Invalidate();
            this.pcvView.pcbView.Invalidate();
        }

        /// <summary>
        /// Arrow keys step through flwPictures using the current tile's Tag, found by the name
        /// "foto" plus iFoto. That tile must be a ucPhoto with an int Tag, or the lookup or the
        /// cast throws.
        /// </summary>
        private void ucPhoto1_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Right:
                    // Right is allowed up to Tag + 1 equal to Count, one past the end. With 4
                    // controls and iFoto 3, iFoto becomes 4 and PosicionaImagem clamps the
                    // selection to control 3.
                    if ((int)(flwPictures.Controls["foto" + iFoto] as ucPhoto).Tag + 1 <= flwPictures.Controls.Count)
                    {
                        PosicionaImagem(++iFoto);
                    }
                    break;
                case Keys.Left:
                    // Left needs Tag 1 or more, so the first tile does not move.
                    if ((int)(flwPictures.Controls["foto" + iFoto] as ucPhoto).Tag - 1 >= 0)
                    {
                        PosicionaImagem(--iFoto);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts only to a ucPhoto becoming selected. Because &amp;&amp; binds tighter than ||, it
        /// returns when no player exists, or when the player is running and manual mode is on.
        /// </summary>
        private void ucPhoto1_isSelectedChanged(object sender, EventArgs e)
        {
            if (sender is ucPhoto && (sender as ucPhoto).isSelected)
            {
                if (this.videoSourcePlayer == null || this.videoSourcePlayer.IsRunning == true && this.rdbManual.Checked)
                    return;

                ucPhoto ucP = (sender as ucPhoto);
                // The tile's parent must be a FlowLayoutPanel. Its Tag holds a PacienteSelecao
                // with the patient and the selected index, created on the first selection and
                // updated after that.
                FlowLayoutPanel fl = ((sender as Control).Parent as FlowLayoutPanel);

                if (fl.Tag == null)
                {
                    fl.Tag = new PacienteSelecao(clsGeneral.id_paciente, (int)ucP.Tag);
                }
                else
                {

                    (fl.Tag as PacienteSelecao).ID_Paciente = clsGeneral.id_paciente;
                    (fl.Tag as PacienteSelecao).ID_Selected = (int)ucP.Tag;
                }

                iFoto = (int)ucP.Tag;
                // The main viewers change only while the camera runs or in automatic mode, and
                // ChangeImage itself also does nothing in manual mode.
                if (this.videoSourcePlayer.IsRunning || this.rdbAutomatico.Checked)
                {
                    ChangeImage(ucP);
                }

                // Menus are synced only for tiles that show a thumbnail, and the context menu is
                // attached only while the first tab is shown.
                if (ucP.pcbImagem.Image != null)
                {
                    SelecionaMenuCategoria(ucP.imagemBD.ID_Servico);
                    SelecionaMenuLocalizacao(ucP.imagemBD.Seq_Controle_ID, true);
                    if (this.tbcImages.SelectedIndex == 0)
                    {
                        ucP.ContextMenuStrip = this.cmnuImageMenu;
                    }
                }

                fl.ScrollControlIntoView(fl.Controls["foto" + iFoto]);
                if (ucP.pcbImagem.Image != null)
                {
                    ImgPreview2.SuspendLayout();
                    try
                    {
                        this.UseWaitCursor = true;
                        ImagemBD imgBd = new ImagemBD();

                        // Requests the sample for this single image id. The viewer is cleared
                        // before each returned image is added, so only the last one stays.
                        foreach (System.Drawing.Image image in imgBd.GetImagemBD(ucP.imagemBD.ID_Paciente,new List<int> { ucP.imagemBD.ID_Imagem}, ImagemBD.eImage.imgAmostra))
                        {
                             ImgPreview2.Images.ClearAndDisposeItems();
                             ImgPreview2.Images.Add(new Vintasoft.Imaging.VintasoftImage(image, false));
                        }

                        // The padding actually set is Height * (100 - InitZoom) / 100 / 2 on all
                        // sides; a height of 400 with InitZoom 80 gives 8000 / 100 / 2 = 40.
                        ImgPreview2.Parent.Padding = new Padding(ImgPreview2.Parent.Height > ImgPreview2.Parent.Height ? ImgPreview2.Parent.Width : (ImgPreview2.Parent.Height * (100 - clsGeneral.dmConfig.dmImageProcess.InitZoom) / 100) / 2);

                        // The tile is found by the sender's name, so the annotations belong to the
                        // sender's own image and patient.
                        GetAnotacoes_Imagem(((ucPhoto)fl.Controls[((sender as ucPhoto).Name)]).imagemBD.ID_Imagem,
                            ((ucPhoto)fl.Controls[((sender as ucPhoto).Name)]).imagemBD.ID_Paciente, ImgPreview2);
                    }
                    catch
                    {
                        // Any failure while loading the preview is swallowed, and iFoto is moved
                        // to the last photo index, the photo count minus one.
                        iFoto = fl.Controls.Count - 1 - getTotalVideos(fl);
                    }
                    finally
                    {
                        this.UseWaitCursor = false;
                    }
                    ImgPreview2.ResumeLayout();
                    // The information item is enabled only for non-empty Info text; a null Info
                    // leaves it as it was.
                    if (ucP.imagemBD.Info != null)
                    {
                        this.informacaoToolStripMenuItem.Enabled = !(ucP.imagemBD.Info.Length == 0);
                    }
                }
            }
        }

        /// <summary>
        /// Editing is blocked in the Ultimate version, and otherwise runs only while neither the
        /// camera nor TWAIN is capturing.
        /// </summary>
        protected void ucPhoto_DoubleClick(object sender, EventArgs e)
        {
            if (clsGeneral.App_NewVersion == General.eVersion.Ultimate)
                return;

            if (!this.videoSourcePlayer.IsRunning && !this.TwainRunning)
                EditImage(sender);
        }

        /// <summary>
        /// Selects by position in Controls, not by name or Tag. A position past the end selects the
        /// last control, and an empty panel does nothing. The control at that position must be a
        /// ucPhoto, because a video tile cast with as gives null.
        /// </summary>
        protected virtual void PosicionaImagem(int iPosition)
        {
            if (flwPictures.Controls.Count > iPosition)
            {
                (flwPictures.Controls[iPosition] as ucPhoto).isSelected = true;
                (flwPictures.Controls[iPosition] as ucPhoto).Select();
            }
            else if(flwPictures.Controls.Count>0)
            {
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).isSelected = true;
                (flwPictures.Controls[flwPictures.Controls.Count - 1] as ucPhoto).Select();
            }
        }

        /// <summary>
        /// Loads the stored image behind a thumbnail into both main views. This does nothing in
        /// manual mode or for videos.
        /// </summary>
        // (Mono cannot load WPF types: the tablet (WPF) branch stands in its own method so that this one loads.)
        private int SeqControleWPF(object sender)
        {
            // Reads the location id from a WPF photo tile; ChangeImage calls this only when the
            // sender is not a ucPhoto.
            return (sender as ucPhotoWPF).Seq_Controle_ID;
        }

        /// <summary>
        /// Does nothing in manual mode, for a null sender or for a video tile.
        /// </summary>
        protected void ChangeImage(object sender)
        {
            if (!this.rdbManual.Checked)
            {
                if (sender != null && sender is ucVideo )
                {
                    
                }
                else if (sender != null )
                {
                    // With _area set, bsSeq_Controle moves to the record of the tile's location
                    // id, and the code then reads bsImagem and bsLocalizacao at their current rows
                    // after that move.
                    if (_area != null)
                    {
                        int reg_id = sender is ucPhoto ? (sender as ucPhoto).Seq_Controle_ID : SeqControleWPF(sender);

                        int oldImg_id = bsImagem.Current != null && (bsImagem.Current as System.Data.DataRowView)["ImagemData"] != DBNull.Value ? (int)(bsImagem.Current as System.Data.DataRowView)["id"] : 0;

                        // Find returns -1 when no record has that id; the position then stays put
                        // and this block changes nothing.
                        int oldIndex = bsSeq_Controle.Find("id", reg_id);
                        if (oldIndex >= 0)
                        {
                            bsSeq_Controle.Position = oldIndex;
                            // If the new position has no image data, both viewers are emptied so
                            // that no stale image remains.
                            if (bsImagem.Current == null || (bsImagem.Current as System.Data.DataRowView)["ImagemData"] == DBNull.Value)
                            {
                                this.pcvImagem.Image = null;
                                this.pcvView.pcbView.Image = null;
                            }
                            // In automatic mode both captions show the location's description;
                            // otherwise only pcvView gets the localized "Captura Manual" text,
                            // string 180.
                            if (this.rdbAutomatico.Checked)
                            {
                                pcvImagem.strLocalizacaoAtual = (bsLocalizacao.Current as System.Data.DataRowView)["Descricao"].ToString();
                                pcvView.strLocalizacaoAtual = (bsLocalizacao.Current as System.Data.DataRowView)["Descricao"].ToString();
                            }
                            else
                            {
                                pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(180, "Captura Manual");
                            }
                        }
                    }
                    if (bsImagem.Current != null && (bsImagem.Current as System.Data.DataRowView)["ImagemData"] != DBNull.Value)
                    {
                        // Each viewer decodes its own Image from a separate stream over the same
                        // bytes, and the streams stay open as GDI+ needs.
                        this.pcvImagem.Image = System.Drawing.Image.FromStream(new MemoryStream((Byte[])(bsImagem.Current as System.Data.DataRowView)["ImagemData"]));
                        this.pcvView.pcbView.Image = System.Drawing.Image.FromStream(new MemoryStream((Byte[])(bsImagem.Current as System.Data.DataRowView)["ImagemData"]));
                        // The sizes are recorded only after both images load, so they describe the
                        // image now shown.
                        ImageOriginal = this.pcvImagem.Image.Size;
                        ImageOriginal2 = this.pcvView.pcbView.Image.Size;
                        if (this.rdbAutomatico.Checked)
                        {
                            pcvImagem.strLocalizacaoAtual = (bsLocalizacao.Current as System.Data.DataRowView)["Descricao"].ToString();
                            pcvView.strLocalizacaoAtual = (bsLocalizacao.Current as System.Data.DataRowView)["Descricao"].ToString();
                        }
                        else
                        {
                            pcvView.strLocalizacaoAtual = MultiLang.ml.ml_string(180, "Captura Manual");
                        }
                        // LoadTeethPosition runs after the image and the captions are set.
                        LoadTeethPosition();
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as SelecionaMenuLocalizacao on the two-level classification menu, always
        /// checking, and keyed by the service id. Here too, break leaves only the inner loop.
        /// </summary>
        private void SelecionaMenuCategoria(int id_servico)
        {
            LimpaSelecaoMenuCategoria();
            if (id_servico > 0)
            {
                foreach (ToolStripMenuItem itemRootCategoria in mnuClassificar.DropDownItems)
                {
                    foreach (ToolStripMenuItem itemCategoria in itemRootCategoria.DropDownItems)
                    {
                        if ((int)itemCategoria.Tag == id_servico)
                        {
                            itemCategoria.Checked = true;
                            itemRootCategoria.Checked = true;
                            (mnuClassificar.DropDownItems[mnuClassificar.DropDownItems.Count - 1] as ToolStripMenuItem).Checked = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unchecks every classification item and then checks the last root item, which stays
        /// checked when no service id matches.
        /// </summary>
        private void LimpaSelecaoMenuCategoria()
        {
            foreach (ToolStripMenuItem itemRootCategoria in mnuClassificar.DropDownItems)
            {
                itemRootCategoria.Checked = false;
                foreach (ToolStripMenuItem itemCategoria in itemRootCategoria.DropDownItems)
                {
                    itemCategoria.Checked = false;
                }
            }
            ((mnuClassificar.DropDownItems[mnuClassificar.DropDownItems.Count - 1] as ToolStripMenuItem).Checked) = true;
        }

        /// <summary>
        /// Shows only tiles whose date lies within the two pickers, both ends included, and nothing
        /// happens while either picker is disabled. Full DateTime values are compared, so the time
        /// of day counts: a tile at 15:00 is hidden if the end picker holds 00:00 of that same day.
        /// </summary>
        protected virtual void dtpDtIni_Fim_ValueChanged(object sender, EventArgs e)
        {
            if (!this.dtpDtIni.Enabled || !this.dtpDtFim.Enabled)
                return;

            try
            {
                // Only the tiles inside the first control of the selected tab are filtered. Any
                // exception, such as a tab with no controls or a tile with no data object, is
                // swallowed, and tiles already handled keep their new visibility.
                foreach (Control ctrlLoop in tbcImages.SelectedTab.Controls[0].Controls)
                {
                    if (ctrlLoop is ucVideo)
                    {
                        if (ctrlLoop != null && !((ctrlLoop as ucVideo).video.Data < dtpDtIni.Value || (ctrlLoop as ucVideo).video.Data > dtpDtFim.Value))
                        {
                            ctrlLoop.Visible = true;
                        }
                        else
                        {
                            ctrlLoop.Visible = false;
                        }

                    }
                    else if (ctrlLoop is ucPhoto)
                    {
                        if (ctrlLoop != null && !((ctrlLoop as ucPhoto).imagemBD.Data < dtpDtIni.Value || (ctrlLoop as ucPhoto).imagemBD.Data > dtpDtFim.Value))
                        {
                            ctrlLoop.Visible = true;
                        }
                        else
                        {
                            ctrlLoop.Visible = false;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion Create Images Flow
    }
}
