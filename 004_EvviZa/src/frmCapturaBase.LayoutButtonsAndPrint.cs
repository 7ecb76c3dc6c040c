/*
 * Builds the layout, template and Windows print actions of the capture form. Layout save and
 * delete go through Layout and Layout_Item records. Template save and delete go through Template
 * and Template_Item records. Loading a layout or template rebuilds the viewer through
 * CreateViewerLayout, then LayoutMount or LoadLayout. Printing and saving to file share one
 * composition step: a plain background page, the viewer's annotations serialized onto it, the
 * selected layout's stored annotation file, and then PrepareParamsTemplate. The pDoc field,
 * cmbLayout.Tag and Viewer.Tag carry state between these handlers. Teste and its two menu handlers
 * build a standalone viewer form whose context menu switches the annotation interaction mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DataBase;
using NorbeNex;
using DMPrint;
using MultiLang;
using Template;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;
using EvviZa.Properties;

namespace EvviZa
{
    public partial class frmCapturaBase : Form
    {
        /// <summary>
        /// Opens a modal test form holding a single ucViewerLayout. It creates one centred cell on
        /// the viewer's image and shows a three-item context menu that changes the interaction
        /// mode; it does not touch the form's own viewer or database.
        /// </summary>
        private void Teste()
        {
            Form form = new Form();
            ucViewerLayout viewer = new ucViewerLayout {
                Name = "ucViewer"
            };
            form.Controls.Add(viewer);
            // The three items are matched by their Text in MenuItem_click, so the texts here must
            // stay identical to the literals compared there.
            ContextMenu context = new ContextMenu();
            MenuItem menuItem = new MenuItem {
                Text = "primeiro"
            };
            context.MenuItems.Add(menuItem);
            menuItem = new MenuItem {
                Text = "segundo"
            };
            context.MenuItems.Add(menuItem);
            menuItem = new MenuItem {
                Text = "terceiro"
            };
            context.MenuItems.Add(menuItem);
            context.MenuItems[0].Click += new EventHandler(MenuItem_click);
            context.MenuItems[1].Click += new EventHandler(MenuItem_click);
            context.MenuItems[2].Click += new EventHandler(MenuItem_click);
            form.Controls["ucViewer"].ContextMenu = context;
            form.Controls["ucViewer"].Dock = DockStyle.Fill;
            (form.Controls["ucViewer"] as ucViewerLayout).Viewer.AnnotationInteractionMode = AnnotationInteractionMode.Author;
            (form.Controls["ucViewer"] as ucViewerLayout).Viewer.AnnotationInteractionModeChanging += new EventHandler<AnnotationInteractionModeChangingEventArgs>(Viewer_AnnotationInteractionModeChanging);
            
            try
            {
                if (viewer == null)
                {
                    viewer = new ucViewerLayout();
                }

                // The try/finally leaves the viewer visible with a single border whatever happens
                // between these assignments.
                viewer.Tag = null;
                viewer.BorderStyle = BorderStyle.None;
                viewer.Visible = false;
                viewer.Location = new Point(0, 0);
                viewer.Anchor = AnchorStyles.None;
                viewer.BorderStyle = BorderStyle.FixedSingle;
            }  finally {
                viewer.BorderStyle = BorderStyle.FixedSingle;
                viewer.Visible = true;
            }
            // Clears and disposes every existing annotation so that the cell created below is the
            // only one, at index 0.
            viewer.Viewer.AnnotationDataCollection.ClearAndDisposeItems();
            viewer.BorderStyle = BorderStyle.None;

            if (viewer == null)
            {
                viewer = new ucViewerLayout();
            }

            List<float> item4 = new List<float>();
            List<float> list2 = new List<float>();
            List<float> list3 = new List<float>();
            List<float> list4 = new List<float>();
            List<int> list5 = new List<int>();
            item4.Add(0.4f);
            list2.Add(0.6f);
            list3.Add(0.6f);
            list4.Add(0.4f);
            list5.Add(0);
            viewer.EditMode = true;
            viewer.CanSave = false;
            // Requests a cell a quarter of the image in each direction; integer division
            // truncates, so an 801x601 image asks for 200x150.
            viewer.CreateNewPosition(new SizeF((float) (viewer.Viewer.Image.Width / 4), (float) (viewer.Viewer.Image.Height / 4)));
            // Centres cell 0 on the image: on an 800x600 image a 200x150 cell is placed at
            // ((800-200)/2, (600-150)/2) = (300, 225).
            viewer.Viewer.AnnotationDataCollection[0].Location = new PointF((viewer.Viewer.Image.Width - viewer.Viewer.AnnotationDataCollection[0].Size.Width) / 2f, (viewer.Viewer.Image.Height - viewer.Viewer.AnnotationDataCollection[0].Size.Height) / 2f);
            viewer.BorderStyle = BorderStyle.FixedSingle;
            viewer.EditMode = true;

            form.ShowDialog();
        }

        /// <summary>
        /// Keeps a context menu on the viewer's Parent only while the viewer is entering Author
        /// mode. Leaving Author mode removes the menu, so the mode can no longer be changed from it
        /// until Author is entered again some other way.
        /// </summary>
        private void Viewer_AnnotationInteractionModeChanging(object sender, AnnotationInteractionModeChangingEventArgs e)
        {
            // NewValue is the mode being switched to; the current mode is not consulted.
            if (e.NewValue == AnnotationInteractionMode.Author)
            {
                ContextMenu menu = new ContextMenu();
                MenuItem item = new MenuItem {
                    Text = "primeiro"
                };
                menu.MenuItems.Add(item);
                item = new MenuItem {
                    Text = "segundo"
                };
                menu.MenuItems.Add(item);
                item = new MenuItem {
                    Text = "terceiro"
                };
                menu.MenuItems.Add(item);
                menu.MenuItems[0].Click += new EventHandler(MenuItem_click);
                menu.MenuItems[1].Click += new EventHandler(MenuItem_click);
                menu.MenuItems[2].Click += new EventHandler(MenuItem_click);
                (sender as AnnotationViewer).Parent.ContextMenu = menu;
            }
            else
            {
                (sender as AnnotationViewer).Parent.ContextMenu = null;
            }
        }

        /// <summary>
        /// Maps menu text to a mode: primeiro sets Author, segundo sets None, terceiro sets View.
        /// The target is the ContextMenu's SourceControl, which is the control the menu was opened
        /// on, cast to ucViewerLayout. Text that matches none of the three does nothing.
        /// </summary>
        private void MenuItem_click(object sender, EventArgs e)
        {
            if ((sender as MenuItem).Text == "primeiro")
            {
                (((sender as MenuItem).Parent as ContextMenu).SourceControl as ucViewerLayout).Viewer.AnnotationInteractionMode = AnnotationInteractionMode.Author;
            }
            else if ((sender as MenuItem).Text == "segundo")
            {
                (((sender as MenuItem).Parent as ContextMenu).SourceControl as ucViewerLayout).Viewer.AnnotationInteractionMode = AnnotationInteractionMode.None;
            }
            else if ((sender as MenuItem).Text == "terceiro")
            {
                (((sender as MenuItem).Parent as ContextMenu).SourceControl as ucViewerLayout).Viewer.AnnotationInteractionMode = AnnotationInteractionMode.View;
            }
        }

        /// <summary>
        /// Saves the cells of the current viewer as a layout under a description the user types. If
        /// a layout with that description already exists, it is overwritten after confirmation;
        /// otherwise a new one is created.
        /// </summary>
        private void btnLayoutSave_ButtonClicked(object sender, EventArgs e)
        {
            if (Viewer == null)
            {
                MessageBox.Show(ml.ml_string(0x213, "Layout não pode ser salvo"));
            }
            else
            {
                string ds = "Layout ";

                // The prompt starts with "Layout " prefilled; Cancel ends the handler with nothing
                // changed.
                if (General.InputBox(ml.ml_string(0x214, "Salvar Layout"), ml.ml_string(0x215, "Digite uma descrição para o Layout"), ref ds, false) == DialogResult.OK)
                {
                    try
                    {
                        // CanSave stays false while saving. Only the success path sets it back to
                        // true, so after any exception it remains false.
                        Viewer.CanSave = false;

                        Layout layout = new Layout();
                        // Looks up existing layouts by the typed description; any rows found mean
                        // this is an overwrite of the first match.
                        DataView view = layout.SelecionarDesc(ds);

                        if (view.Count > 0)
                        {
                            if (MessageBox.Show(ml.ml_string(0x216, "Confirma a alteração do Layout?"), ml.ml_string(0x217, "Alteração de Layout"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                // The existing row's description, id and stored annotation file
                                // are carried into the update, so the layout keeps its identity
                                // and drawn annotations while its cells are replaced.
                                layout.Descricao = view[0]["descricao"].ToString();
                                layout.ID = (int) view[0]["id"];
                                if (view[0]["anotacao_file"] != DBNull.Value)
                                {
                                    layout.Anotacao_File = new MemoryStream((byte[]) view[0]["anotacao_file"]);
                                }

                                if (layout.Alterar() < 0)
                                {
                                    throw new Exception(ml.ml_string(0x218, "Erro ao alterar dados de Layout"));
                                }

                                // Removes the old cells of the layout after the header update, so
                                // the loop below leaves only the current viewer cells attached to
                                // this id.
                                new Layout_Item().DeletarLayout(layout.ID);
                            }
                            else
                            {
                                // Declining the overwrite is reported through the catch below,
                                // which shows this cancel text as the message.
                                throw new Exception(ml.ml_string(0x219, "Alteração Cancelada."));
                            }
                        }
                        else
                        {
                            layout.Descricao = ds;

                            if (layout.Inserir() < 0)
                            {
                                throw new Exception(ml.ml_string(0x21a, "Erro ao inserir dados favor verificar."));
                            }
                        }

                        Layout_Item item = null;
                        AnnotationDataCollection annotationDataCollection = Viewer.Viewer.AnnotationDataCollection;

                        foreach (AnnotationData data in annotationDataCollection)
                        {
                            // Each annotation becomes one Layout_Item with id 0, taking its
                            // location and size in image coordinates. For example, a cell at (300,
                            // 225) sized 200x150 is stored as exactly those four numbers.
                            item = new Layout_Item(0, layout.ID, data.Location.X, data.Location.Y, data.Size.Width, data.Size.Height);

                            if (item.Inserir() < 0)
                            {
                                // A failed cell insert only warns; the loop goes on, so a layout
                                // can end up with fewer cells than the viewer had.
                                MessageBox.Show(ml.ml_string(0x21a, "Erro ao inserir dados favor verificar."));
                            }
                        }

                        // Reloads the layout list before selecting, so a newly inserted id is
                        // present in the combo's data source.
                        LoadLayout();
                        cmbLayout.SelectedValue = layout.ID;
                        Viewer.CanSave = true;
                        MessageBox.Show(ml.ml_string(0x21b, "Layout Salvo com sucesso"));
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the viewer from the layout chosen in cmbLayout and leaves it in edit mode.
        /// Several selected images are mounted directly instead of loading the layout's stored
        /// cells.
        /// </summary>
        private void btnLayoutLoad_ButtonClicked(object sender, EventArgs e)
        {
            // The wait notice is shown before the wait cursor is set, so the user must dismiss it
            // before the work starts.
            MessageBox.Show(ml.ml_string(0x21c, "Favor aguardar o Layout ser carregado. ") + "\r\n" + ml.ml_string(0x20f, "Pressione OK para continuar"));

            try
            {
                Cursor = Cursors.WaitCursor;
                CreateViewerLayout();

                List<object> images = SelectedImages();

                // With more than one selected image, LayoutMount is used and the combo's layout id
                // is not read here; with zero or one image, LoadLayout gets the selected id.
                if (images.Count > 1)
                {
                    LayoutMount(images, false);
                }
                else
                {
                    LoadLayout((int) cmbLayout.SelectedValue);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                // Returning here still runs the finally block but skips the success message below.
                return;
            }
            finally
            {

                // The finally block always records the layout id in cmbTemplate.Tag, even if
                // loading threw.
                cmbTemplate.Tag = cmbLayout.SelectedValue;
                Cursor = Cursors.Default;
                // The viewer is left editable after this load; the template load below leaves it
                // read-only instead.
                Viewer.EditMode = true;
            }

            MessageBox.Show(ml.ml_string(0x21d, "Layout carregado com sucesso"));
        }

        /// <summary>
        /// Loads the layout chosen in cmbSelLayout with the grid turned off and editing disabled.
        /// Nothing happens when that combo is empty.
        /// </summary>
        private void btnTemplate_LoadLayout_ButtonClicked(object sender, EventArgs e)
        {
            if (cmbSelLayout.Items.Count > 0)
            {
                MessageBox.Show(ml.ml_string(0x21e, "Favor aguardar o Layout ser carregado") + "\r\n" + ml.ml_string(0x20f, "Pressione OK para continuar"));
                Cursor = Cursors.WaitCursor;

                try
                {
                    // No catch here. An exception from any step runs the finally block, including
                    // its message box, and then leaves this handler.
                    CreateViewerLayout();

                    Viewer.Grid = false;

                    List<object> images = SelectedImages();

                    if (images.Count > 1)
                    {
                        LayoutMount(images, false);
                    }
                    else
                    {
                        LoadLayout((int) cmbSelLayout.SelectedValue);
                    }
                }
                finally
                {
                    cmbTemplate.Tag = cmbLayout.SelectedValue;
                    Cursor = Cursors.Default;
                    Viewer.EditMode = false;
                    MessageBox.Show(ml.ml_string(0x21d, "Layout carregado com sucesso"));
                }
            }
        }

        /// <summary>
        /// Grava o layout montado como template do paciente: um Template com a descrição digitada e
        /// um Template_Item por célula com imagem (Layout_Item_ID, ID_Imagem e os parâmetros B=, CMD= e EFFECT= da célula).
        /// </summary>
        private void btnSaveTemplate_ButtonClicked(object sender, EventArgs e)
        {
            // Both a viewer and a selected layout are required, because the template stores the
            // layout id and reads the viewer's cells.
            if (Viewer == null || cmbLayout.SelectedValue == null)
            {
                MessageBox.Show(ml.ml_string(589, "Template não pode ser salvo"));
                return;
            }
            string ds = "Template ";
            if (General.InputBox(ml.ml_string(590, "Salvar Template"), ml.ml_string(591, "Digite uma descrição para o Template"), ref ds, false) != DialogResult.OK)
                return;
            try
            {
                DateTime now = DateTime.Now;
                DataBase.Template template = new DataBase.Template();
                template.ID_Paciente = clsGeneral.id_paciente;
                // Rebuilds the current time without its fractional second, so 10:15:30.750 is
                // stored as 10:15:30.
                template.Data = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                template.Layout_ID = (int)cmbLayout.SelectedValue;
                template.Descricao = ds;
                if (template.Inserir() < 0)
                    throw new Exception(ml.ml_string(0x21a, "Erro ao inserir dados favor verificar."));

                // The template row must be inserted first, because each item below stores
                // template.ID.
                foreach (AnnotationData data in Viewer.Viewer.AnnotationDataCollection)
                {
                    MedicalPortable.DMAnnImageData cell = data as MedicalPortable.DMAnnImageData;
                    // Annotations of other types, and image cells whose ID_Imagem is zero or
                    // negative, are skipped, so empty cells produce no Template_Item.
                    if (cell == null || cell.ID_Imagem <= 0)
                        continue;
                    // A cell with no loaded image gets an empty parameter string instead of a
                    // GetComment call.
                    string param = cell.Image != null ? Viewer.GetComment(cell.Image) : "";
                    Template_Item item = new Template_Item();
                    item.Template_ID = template.ID;
                    item.Layout_Item_ID = cell.Layout_Item_ID;
                    item.ID_Imagem = cell.ID_Imagem;
                    item.Param = param;
                    if (item.Inserir() < 0)
                        MessageBox.Show(ml.ml_string(0x21a, "Erro ao inserir dados favor verificar."));
                }
                // Viewer.Tag now holds this template's id; the delete handler prefers this value
                // over the combo selection.
                Viewer.Tag = template.ID;
                LoadTemplate(clsGeneral.id_paciente);
                MessageBox.Show(ml.ml_string(592, "Template salvo com sucesso"));
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Deletes a patient template after confirmation. The template items are deleted before the
        /// template row, and the template list is then reloaded for the current patient.
        /// </summary>
        private void btnDeleteTemplate_ButtonClicked(object sender, EventArgs e)
        {
            if (cmbTemplate.SelectedIndex == -1)
            {
                MessageBox.Show(ml.ml_string(0x20d, "Favor selecionar um template"));
            }
            else if (MessageBox.Show(ml.ml_string(0x222, "Deseja apagar o template"), ml.ml_string(0x223, "Apagar Template"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                try
                {
                    DataBase.Template template = new DataBase.Template();
                    // The id is read from the DataView bound to cmbTemplate at the selected index,
                    // so it depends on that data source having an "id" column.
                    template.ID = (int) (cmbTemplate.DataSource as DataView)[cmbTemplate.SelectedIndex]["id"];
                    
                    // With no viewer, the items of the selected template are removed and the
                    // selected id is kept.
                    if (Viewer == null)
                    {
                        new Template_Item().DeletarTemplate((int) (cmbTemplate.DataSource as DataView)[cmbTemplate.SelectedIndex]["id"]);
                        template.ID = (int) (cmbTemplate.DataSource as DataView)[cmbTemplate.SelectedIndex]["id"];
                    }
                    else if ((Viewer.Tag != null) && ((int) Viewer.Tag != 0))
                    {
                        new Template_Item().DeletarTemplate((int) Viewer.Tag);
                        template.ID = (int) Viewer.Tag;
                    }

                    template.Deletar();
                    LoadTemplate(clsGeneral.id_paciente);
                    MessageBox.Show(ml.ml_string(0x224, "Template apagado com sucesso"));
                }
                catch
                {
                    MessageBox.Show(ml.ml_string(0x225, "Erro ao apagar o template."));
                }
            }
        }

        /// <summary>
        /// Refuses to delete the built-in layouts, checked both by name and by id, and otherwise
        /// removes the layout's cells and then the layout row.
        /// </summary>
        private void btnLayoutDelete_ButtonClicked(object sender, EventArgs e)
        {
            // The names are compared case-insensitively, so "Oclusal" matches "oclusal". Any
            // layout with id 50 or less is protected regardless of name: id 50 is refused and id
            // 51 can be deleted.
            if ((((cmbLayout.Text.ToLower().Equals("boca toda bite wing".ToLower()) || cmbLayout.Text.ToLower().Equals("técnica de clarck".ToLower())) || (cmbLayout.Text.ToLower().Equals("oclusal".ToLower()) || cmbLayout.Text.ToLower().Equals("ate 8 periapicais".ToLower()))) || ((cmbLayout.Text.ToLower().Equals("boca toda 14".ToLower()) || cmbLayout.Text.ToLower().Equals("ampliada".ToLower())) || (cmbLayout.Text.ToLower().Equals("ate 6 anteriores".ToLower()) || cmbLayout.Text.ToLower().Equals("ate 8 periapicais 2".ToLower())))) || (((cmbLayout.Text.ToLower().Equals("bite wing".ToLower()) || cmbLayout.Text.ToLower().Equals("boca toda 18".ToLower())) || (cmbLayout.Text.ToLower().Equals("oclusais".ToLower()) || cmbLayout.Text.ToLower().Equals("panoramica com periapicais".ToLower()))) || ((int) cmbLayout.SelectedValue <= 50)))
            {
                MessageBox.Show(ml.ml_string(0x226, "Layout não pode ser apagado"));
            }
            else
            {
                try
                {
                    if (MessageBox.Show(ml.ml_string(0x227, "Deseja apagar o Layout"), ml.ml_string(0x228, "Apagar Layout"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        Layout layout = new Layout();

                        // Cells are deleted before the layout row. If Deletar then fails, those
                        // cells are already gone.
                        new Layout_Item().DeletarLayout((int) cmbLayout.SelectedValue);
                        layout.ID = (int) cmbLayout.SelectedValue;

                        // Only a positive affected count counts as success. Zero or an exception
                        // both show the "may be in use" message.
                        if (layout.Deletar() > 0)
                        {
                            LoadLayout();
                            if (Viewer != null)
                            {
                                // After the list reloads, the viewer's contents no longer match a
                                // saved layout, so saving from it is disabled.
                                Viewer.CanSave = false;
                            }
                            MessageBox.Show(ml.ml_string(0x229, "Layout apagado com sucesso"));
                        }
                        else
                        {
                            MessageBox.Show(ml.ml_string(0x22a, "Erro: Layout pode estar sendo utilizado"));
                        }
                    }
                }
                catch
                {
                    MessageBox.Show(ml.ml_string(0x22a, "Erro: Layout pode estar sendo utilizado"));
                }
            }
        }

        private void btnConfigWindows_ButtonClicked(object sender, EventArgs e)
        {
            frmWinPrintOptions options = new frmWinPrintOptions();
            options.ShowDialog();
        }

        /// <summary>
        /// Prints the composed layout page through a preview and, when configured, also saves it as
        /// an image file. An optional exam number is held in cmbLayout.Tag for the length of this
        /// handler.
        /// </summary>
        private void btnWinPrint_ButtonClicked(object sender, EventArgs e)
        {
            string message;

            if (clsGeneral.dmConfig.dmLayout.ExameNumber)
            {
                message = "";
                
                if (General.InputBox(ml.ml_string(0x22b, "Número do Exame"), ml.ml_string(0x22c, "Favor fornecer o número do exame"), ref message, false) == DialogResult.OK)
                {
                    // An empty answer stores null rather than an empty string. Cancel leaves Tag
                    // unchanged, which at this point is whatever an earlier step left there.
                    cmbLayout.Tag = (message != "") ? message : null;
                }
            }

            // pDoc is replaced on every print, so each print attaches exactly one PrintPage
            // handler to a fresh document.
            pDoc = new PrintDocument();
            pDoc.PrintPage += new PrintPageEventHandler(pDoc_PrintPage);
            
            PrintPreviewDialog dialog = new PrintPreviewDialog();
            dialog.Document = pDoc;
            
            pDoc.DefaultPageSettings.Landscape = true;
            // PrintDocument margins are in hundredths of an inch, so 50 is half an inch on each
            // side.
            pDoc.DefaultPageSettings.Margins = new Margins(50, 50, 50, 50);
            
            PrintDialog dialog2 = new PrintDialog();
            dialog2.Document = pDoc;

            // The print dialog appears only when printing is enabled. Cancelling it skips the
            // preview, and the preview is what raises PrintPage.
            if (clsGeneral.dmConfig.dmWinPrint.PrintFile && (dialog2.ShowDialog() == DialogResult.OK))
            {
                dialog.WindowState = FormWindowState.Maximized;
                dialog.ShowDialog();
            }

            // Saving to file is independent of printing and runs even when the print dialog was
            // cancelled.
            if (clsGeneral.dmConfig.dmWinPrint.SavePrintFile && Directory.Exists(clsGeneral.dmConfig.dmWinPrint.SaveFolder))
            {
                GetPrintImg();
            }

            // Clears the exam number so later actions do not reuse it.
            cmbLayout.Tag = null;
        }

        /// <summary>
        /// Renders the layout as one page: a background image with the viewer's annotations and the
        /// selected layout's stored annotations on it, scaled to fit the margins.
        /// </summary>
        private void pDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            ImageCollection images = new ImageCollection();

            if (clsGeneral.dmConfig.dmWinPrint.BackGroundBlack)
            {
                // The background is the single image at index 0; its resolution is used to place
                // every annotation stream below.
                images.Add(new VintasoftImage(Resources.BlackBackground, false));
            }
            else
            {
                images.Add(new VintasoftImage(Resources.WhiteBackground, false));
            }
            
            AnnotationDataController dataController = new AnnotationDataController(images);
            AnnotationViewController controller2 = new AnnotationViewController(dataController);
            // Serializes the live viewer annotations, so the printout shows the cells as they are
            // on screen, not as last saved.
            MemoryStream annotationToStream = AnnotationToStream(Viewer.Viewer.AnnotationDataCollection);

            if (annotationToStream.Length > 0L)
            {
                controller2.DataController.GetAnnotations(0).AddFromStream(annotationToStream, controller2.Images[0].Resolution);
            }

            // The stored annotation file of the layout selected in cmbLayout is added after the
            // viewer cells, so it is drawn over them.
            if ((cmbLayout.SelectedItem as DataRowView)["anotacao_file"] != DBNull.Value)
            {
                annotationToStream = new MemoryStream();
                annotationToStream.Write((byte[]) (cmbLayout.SelectedItem as DataRowView)["anotacao_file"], 0, ((byte[]) (cmbLayout.SelectedItem as DataRowView)["anotacao_file"]).Length);
                annotationToStream.Position = 0L;

                if (annotationToStream.Length > 0L)
                {
                    controller2.DataController.GetAnnotations(0).AddFromStream(annotationToStream, controller2.Images[0].Resolution);
                }
            }

            // Runs after all annotations are on page 0, so the template parameters apply to the
            // complete composition.
            PrepareParamsTemplate(controller2, false);
            
            if (clsGeneral.dmConfig.dmWinPrint.PrintFile)
            {
                try
                {
                    Image image = controller2.GetImageWithAnnotations(0).GetAsBitmap();
                    Rectangle marginBounds = e.MarginBounds;
                    
                    // Fits the image inside the margin box while keeping its aspect ratio. A
                    // 2000x1000 image (ratio 2.0) in a 1000x750 box (ratio 1.33) is wider, so the
                    // height becomes 1000/2000x1000 = 500. A 1000x1000 image instead keeps the
                    // height 750 and gets width 750.
                    if ((((double) image.Width) / ((double) image.Height)) > (((double) marginBounds.Width) / ((double) marginBounds.Height)))
                    {
                        marginBounds.Height = (int) ((((double) image.Height) / ((double) image.Width)) * marginBounds.Width);
                    }
                    else
                    {
                        marginBounds.Width = (int) ((((double) image.Width) / ((double) image.Height)) * marginBounds.Height);
                    }
                    
                    // The box is centred inside the margins, which are the same on each side, so it
                    // is centred on the page too (Mono reports the PageBounds of a landscape page
                    // unturned). With 50 margins on a 1100x850 page, the 1000x500 box lands at
                    // X = 50 + (1000-1000)/2 = 50 and Y = 50 + (750-500)/2 = 175.
                    marginBounds.X += (e.MarginBounds.Width - marginBounds.Width) / 2;
                    marginBounds.Y += (e.MarginBounds.Height - marginBounds.Height) / 2;
                    // Any failure while rendering or drawing is swallowed, so the page comes out
                    // blank instead of stopping the print.
                    e.Graphics.DrawImage(image, marginBounds);
                }
                catch (Exception)
                {
                }
            }

            // Each print is a single page.
            e.HasMorePages = false;
        }

        /// <summary>
        /// Builds the same composition as pDoc_PrintPage and saves it as a .jpg file in the
        /// configured folder. It asks first when ConfirmSaveFile is set, and names the file either
        /// by patient or by layout.
        /// </summary>
        private void GetPrintImg()
        {
            ImageCollection images = new ImageCollection();
            
            if (clsGeneral.dmConfig.dmWinPrint.BackGroundBlack)
            {
                images.Add(new VintasoftImage(Resources.BlackBackground, false));
            }
            else
            {
                images.Add(new VintasoftImage(Resources.WhiteBackground, false));
            }
            
            AnnotationDataController dataController = new AnnotationDataController(images);
            AnnotationViewController controller2 = new AnnotationViewController(dataController);
            MemoryStream annotationToStream = AnnotationToStream(Viewer.Viewer.AnnotationDataCollection);

            if (annotationToStream.Length > 0L)
            {
                controller2.DataController.GetAnnotations(0).AddFromStream(annotationToStream, controller2.Images[0].Resolution);
            }

            if ((cmbLayout.SelectedItem as DataRowView)["anotacao_file"] != DBNull.Value)
            {
                annotationToStream = new MemoryStream();
                annotationToStream.Write((byte[]) (cmbLayout.SelectedItem as DataRowView)["anotacao_file"], 0, ((byte[]) (cmbLayout.SelectedItem as DataRowView)["anotacao_file"]).Length);
                annotationToStream.Position = 0L;

                if (annotationToStream.Length > 0L)
                {
                    controller2.DataController.GetAnnotations(0).AddFromStream(annotationToStream, controller2.Images[0].Resolution);
                }
            }

            PrepareParamsTemplate(controller2, false);
            
            try
            {
                // The double negation reduces to SavePrintFile set and SaveFolder existing;
                // otherwise nothing is saved and no message appears.
                if (!(!clsGeneral.dmConfig.dmWinPrint.SavePrintFile || !Directory.Exists(clsGeneral.dmConfig.dmWinPrint.SaveFolder)))
                {
                    string str;

                    if (clsGeneral.dmConfig.dmWinPrint.ConfirmSaveFile)
                    {
                        if (MessageBox.Show(ml.ml_string(0x22d, "Deseja salvar o arquivo"), ml.ml_string(0x22e, "Salvar arquivo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // With IDNomeFile, the name starts with the patient's "handle" column.
                            // Any failure reading it falls back to the numeric patient id.
                            if (clsGeneral.dmConfig.dmWinPrint.IDNomeFile)
                            {
                                str = "";
                                
                                try
                                {
                                    str = new Paciente().Selecionar(clsGeneral.id_paciente)[0]["handle"].ToString();
                                }
                                catch
                                {
                                    str = clsGeneral.id_paciente.ToString();
                                }
                                
                                try
                                {
                                    // Builds the name as folder\handle_name_layout_timestamp.jpg.
                                    // The patient name goes through General.GetString with 0 and
                                    // 20, the layout name is the cmbSelLayout text, and the
                                    // timestamp has minute precision.
                                    controller2.GetImageWithAnnotations(0).Save(clsGeneral.dmConfig.dmWinPrint.SaveFolder + @"\" + str + "_" + General.GetString(clsGeneral.strNome_Paciente, 0, 20) + "_" + cmbSelLayout.Text + "_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".jpg");
                                    MessageBox.Show(ml.ml_string(0x22f, "Arquivo salvo com sucesso"));
                                    // Both outcomes return, so the layout-named save below runs
                                    // only when IDNomeFile is off.
                                    return;
                                }
                                catch
                                {
                                    MessageBox.Show(ml.ml_string(0x230, "Erro ao salvar arquivo"));
                                    return;
                                }
                            }
                            
                            try
                            {
                                // Without IDNomeFile, the name is the cmbSelLayout text plus a
                                // timestamp to the second.
                                controller2.GetImageWithAnnotations(0).Save(clsGeneral.dmConfig.dmWinPrint.SaveFolder + @"\" + cmbSelLayout.Text + @"_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                                MessageBox.Show(ml.ml_string(0x22f, "Arquivo salvo com sucesso"));
                            }
                            catch
                            {
                                MessageBox.Show(ml.ml_string(0x230, "Erro ao salvar arquivo"));
                            }
                        }
                    }
                    else
                    {
                        if (clsGeneral.dmConfig.dmWinPrint.IDNomeFile)
                        {
                            str = "";
                            
                            try
                            {
                                str = new Paciente().Selecionar(clsGeneral.id_paciente)[0]["handle"].ToString();
                            }
                            catch
                            {
                                str = clsGeneral.id_paciente.ToString();
                            }
                            
                            try
                            {
                                controller2.GetImageWithAnnotations(0).Save(clsGeneral.dmConfig.dmWinPrint.SaveFolder + @"\" + str + "_" + General.GetString(clsGeneral.strNome_Paciente, 0, 20) + "_" + cmbSelLayout.Text + "_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".jpg");
                                MessageBox.Show(ml.ml_string(0x22f, "Arquivo salvo com sucesso"));
                                return;
                            }
                            catch
                            {
                                MessageBox.Show(ml.ml_string(0x230, "Erro ao salvar arquivo"));
                                return;
                            }
                        }
                        
                        try
                        {
                            // The description is read from cmbLayout's row, but only when
                            // cmbSelLayout's selected item is a DataRowView; otherwise the file is
                            // named "image" plus a timestamp to the second.
                            controller2.GetImageWithAnnotations(0).Save(string.Concat(new object[] { clsGeneral.dmConfig.dmWinPrint.SaveFolder, @"\", (cmbSelLayout.SelectedItem is DataRowView) ? (cmbLayout.SelectedItem as DataRowView)["descricao"] : "image", "_", DateTime.Now.ToString("yyyyMMddHHmmss"), ".jpg" }));
                            MessageBox.Show(ml.ml_string(0x22f, "Arquivo salvo com sucesso"));
                        }
                        catch
                        {
                            MessageBox.Show(ml.ml_string(0x230, "Erro ao salvar arquivo"));
                        }
                    }
                }
            }
            catch
            {
                // Catches failures outside the inner try blocks, such as config or combo access,
                // with the same save-error message.
                MessageBox.Show(ml.ml_string(0x230, "Erro ao salvar arquivo"));
            }
        }
    }
}
