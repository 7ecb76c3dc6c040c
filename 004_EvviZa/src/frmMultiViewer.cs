/*
 * Shows a chosen set of photos side by side in a grid of annotation viewers, one per image. The
 * constructor drops video items, picks the row and column counts, refuses more than 30 images and
 * asks for confirmation above 20, then sizes the grid and starts a BackgroundWorker. The worker's
 * initClass fetches the processed images and their stored annotations and fills the grid on the UI
 * thread through Invoke. The row and column spinners stay disabled until the worker completes. Tag
 * ends true when the form goes on to load and false when the user's choice closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DataBase;
using MultiLang;
using NorbeNex;

namespace EvviZa
{
    public partial class frmMultiViewer : Form
    {
        /// <summary>
        /// Largest number of images the form accepts, and the largest rows × columns product the
        /// spinners allow.
        /// </summary>
        private const int MAX_IMG = 30;
        private int _numRows;
        private int _numColumns;
        
        /// <summary>
        /// Photo items to show. The constructor replaces this with the caller's list once videos
        /// are removed, and initClass casts each entry to ucPhoto or ucPhotoWPF.
        /// </summary>
        List<object> listImagem = new List<object>();
        /// <summary>
        /// Runs initClass off the UI thread; its handlers are attached at the end of the
        /// constructor.
        /// </summary>
        BackgroundWorker backThread = new BackgroundWorker();

        public frmMultiViewer(int numRows, int numColumns, List<object> lstImagem)
        {
            // Walks backwards so RemoveAt never shifts an item that has not been checked yet.
            // Videos are removed from the caller's own list. A null list gives a start index of
            // -1, so the loop does not run.
            for (int i = (lstImagem != null ? lstImagem.Count : 0) - 1; i >= 0; i--)
            {
                // The Control test short-circuits, so only non-Control items ever reach
                // IsVideoWPF.
                if(lstImagem[i] is ucVideo || (!(lstImagem[i] is Control) && IsVideoWPF(lstImagem[i])))
                {
                    lstImagem.RemoveAt(i);
                }
            }
            // Nothing left to show: the form closes before InitializeComponent runs, so no
            // controls are built and Tag is never set.
            if (lstImagem == null || (lstImagem != null && lstImagem.Count == 0))
            {
                Close();
                return;
            }
            listImagem = lstImagem;
            // The grid size must be known before the table is laid out below; when numRows and
            // numColumns are both 0 it is chosen from the image count.
            setRowColumns(numRows, numColumns, lstImagem.Count);
            InitializeComponent();
            // Tag tells the caller whether the viewer went on to load; the two refusal branches
            // below set it to false.
            this.Tag = true;

            if (lstImagem.Count > MAX_IMG ) {
                System.Windows.Forms.MessageBox.Show(MultiLang.ml.ml_string(289, "Foram selecionadas muitas imagens, ") + "\r\n" + MultiLang.ml.ml_string(290, "selecione uma quantidade menor por favor."), MultiLang.ml.ml_string(291, "Carregar imagens"));
                this.Tag = false;
                this.Close();
                return;
            } else if (lstImagem.Count > 20) {
                // From 21 to 30 images the user can still back out by choosing Cancel on the
                // warning.
                if (System.Windows.Forms.MessageBox.Show(MultiLang.ml.ml_string(289, "Foram selecionadas muitas imagens, ") + "\r\n" + MultiLang.ml.ml_string(292, "este processo pode demorar alguns minutos."), MultiLang.ml.ml_string(291, "Carregar imagens"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel) {
                    this.Tag = false;
                    this.Close();
                    return;
                }
            }
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.ColumnStyles.Clear();
            tableLayoutPanel1.Controls.Clear();

            tableLayoutPanel1.ColumnCount = _numColumns;
            tableLayoutPanel1.RowCount = _numRows;
            tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            // Integer division gives each column, and below each row, the same percent, e.g. 3
            // columns get 33 each.
            for (int i = 0; i < _numColumns; i++)
                tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / _numColumns));
            for (int i = 0; i < _numRows; i++)
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100 / _numRows));

            this.WindowState = FormWindowState.Maximized;
            UseWaitCursor = true;

            // The spinners stay disabled until backThread_RunWorkerCompleted turns them back on.
            grbLin_Col.Enabled = false;
            
            backThread.WorkerSupportsCancellation = true;
            this.backThread.DoWork += new DoWorkEventHandler(backThread_DoWork);
            this.backThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backThread_RunWorkerCompleted);
            // From here initClass runs on the worker thread, and the constructor returns while the
            // grid is still empty.
            backThread.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the UI thread once initClass ends, whether it filled the grid or showed an
        /// error, and restores the cursor and the spinners.
        /// </summary>
        void backThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UseWaitCursor = false;
            Cursor = Cursors.Default;
            grbLin_Col.Enabled = true;
        }

        void backThread_DoWork(object sender, DoWorkEventArgs e)
        {
            initClass();
        }

        /// <summary>
        /// Runs on the worker thread. It collects the image IDs from the photo items, then hands
        /// all control work to the UI thread through Invoke. Any exception, including a failed cast
        /// of an item that is not the expected photo type, ends in a message box.
        /// </summary>
        private void initClass()
        {
            try
            {
                Action myDelegate;
                Action myDelegate2;
                System.Threading.Thread.Sleep(100);
                DataBase.ImagemBD iImg = new DataBase.ImagemBD();
                List<int> lstIdsImage = new List<int>();
                // TabletView decides whether listImagem holds ucPhoto or ucPhotoWPF items; the WPF
                // branch is handled in initClassTablet.
                if (!General.TabletView)
                {
                    foreach (ucPhoto item in listImagem)
                    {
                        lstIdsImage.Add(item.imagemBD.ID_Imagem);
                    }
                    // GetImagemBD and the creation of the viewers both run inside this delegate on
                    // the UI thread. Every image is fetched for the patient of the first item.
                    myDelegate = delegate
                    {
                        tableLayoutPanel1.SuspendLayout();
                        // Cells fill left to right and wrap at _numColumns: with 5 images and 3
                        // columns they land at (0,0), (1,0), (2,0), (0,1), (1,1).
                        int iCol = 0;
                        int iRow = 0;
                        foreach (Image itemImg in iImg.GetImagemBD(((ucPhoto)listImagem[0]).imagemBD.ID_Paciente, lstIdsImage, DataBase.ImagemBD.eImage.imgProcessada))
                        {
                            tableLayoutPanel1.Controls.Add(new Vintasoft.Imaging.Annotation.UI.AnnotationViewer { Image = new Vintasoft.Imaging.VintasoftImage(itemImg, false), SizeMode = Vintasoft.Imaging.UI.ImageSizeMode.BestFit, Dock = DockStyle.Fill }, iCol++, iRow);
                            // The viewer just added is the last child of the table. The image's
                            // Tag is passed as its ID when it is an Int32; otherwise 0 is passed.
                            GetAnotacoes_Imagem(tableLayoutPanel1.Controls[tableLayoutPanel1.Controls.Count-1] as Vintasoft.Imaging.Annotation.UI.AnnotationViewer, (itemImg.Tag != null && itemImg.Tag is Int32 ? (Int32)itemImg.Tag : 0), ((ucPhoto)listImagem[0]).imagemBD.ID_Paciente);
                            if (iCol >= _numColumns)
                            {
                                iCol = 0;
                                iRow++;
                            }
                        }
                        tableLayoutPanel1.ResumeLayout();
                    };
                    this.Invoke(myDelegate);
                } 
                else
                    initClassTablet(iImg, lstIdsImage);
                

                // Setting the spinners fires their ValueChanged handlers, which trim the product
                // to MAX_IMG. A value outside the designer's 1 to 8 range throws, and the catch
                // shows it.
                myDelegate2 = delegate
                {
                    nudRows.Value = _numRows;
                    nudColumns.Value = _numColumns;
                    
                };
                this.Invoke(myDelegate2);
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
            }
        }

        /// <summary>
        /// Replaces a viewer's annotations with those stored for the patient and image. The stored
        /// stream is rewound before it is read and is passed together with the viewer image's
        /// resolution. Any failure is swallowed, so the image stays on screen without annotations.
        /// </summary>
        protected void GetAnotacoes_Imagem(Vintasoft.Imaging.Annotation.UI.AnnotationViewer viewer, int ID_Imagem, int ID_Paciente)
        {
            try
            {
                viewer.AnnotationDataCollection.ClearAndDisposeItems();
                DataBase.Anotacao lstAnotacao = new DataBase.Anotacao();
                if (lstAnotacao.SelecionarImagem(ID_Paciente, ID_Imagem))
                {
                    if (lstAnotacao.Anotacao_File.Length > 0)
                    {
                        lstAnotacao.Anotacao_File.Position = 0;
                        viewer.AnnotationDataCollection.AddFromStream(lstAnotacao.Anotacao_File, viewer.Image.Resolution);
                    }
                }
            }
            catch
            {
            }
        }
        
        private void AddCells(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Puts the sender on the form itself, filling the form and in front of the other controls.
        /// </summary>
        private void AddControl(object sender, EventArgs e)
        {
            this.Controls.Add((sender as Control));
            (sender as Control).Dock = DockStyle.Fill;
            (sender as Control).BringToFront();
        }

        // (Mono cannot load WPF types: the tablet (WPF) parts stand in their own methods so that the form loads.)
        private static bool IsVideoWPF(object item)
        {
            return item is ucVideoWPF;
        }

        /// <summary>
        /// Does the same work as the desktop branch of initClass, but for ucPhotoWPF items.
        /// lstIdsImage arrives empty and is filled here. Any entry that is not a ucPhotoWPF makes
        /// the foreach cast throw, and initClass catches the exception.
        /// </summary>
        private void initClassTablet(DataBase.ImagemBD iImg, List<int> lstIdsImage)
        {
            Action myDelegate;
            foreach (ucPhotoWPF item in listImagem)
            {
                lstIdsImage.Add(item.imagemBD.ID_Imagem);
            }
            myDelegate = delegate
            {
                tableLayoutPanel1.SuspendLayout();
                int iCol = 0;
                int iRow = 0;
                foreach (Image itemImg in iImg.GetImagemBD(((ucPhotoWPF)listImagem[0]).imagemBD.ID_Paciente, lstIdsImage, DataBase.ImagemBD.eImage.imgProcessada))
                {
                    tableLayoutPanel1.Controls.Add(new Vintasoft.Imaging.Annotation.UI.AnnotationViewer { Image = new Vintasoft.Imaging.VintasoftImage(itemImg, false), SizeMode = Vintasoft.Imaging.UI.ImageSizeMode.BestFit, Dock = DockStyle.Fill }, iCol++, iRow);
                    GetAnotacoes_Imagem(tableLayoutPanel1.Controls[tableLayoutPanel1.Controls.Count - 1] as Vintasoft.Imaging.Annotation.UI.AnnotationViewer, (itemImg.Tag != null && itemImg.Tag is Int32 ? (Int32)itemImg.Tag : 0), ((ucPhotoWPF)listImagem[0]).imagemBD.ID_Paciente);
                    if (iCol >= _numColumns)
                    {
                        iCol = 0;
                        iRow++;
                    }
                }
                tableLayoutPanel1.ResumeLayout();
            };
            this.Invoke(myDelegate);
        }

        /// <summary>
        /// Uses the caller's counts as given unless they sum to zero, e.g. both 0. In that case the
        /// grid is picked from Total, with at least Total cells for any count from 1 to 30.
        /// </summary>
        private void setRowColumns(int numRows, int numColumns, int Total)
        {
            if (numRows + numColumns == 0)
            {
                switch (Total)
                {
                    case 1:
                        _numRows = 1;
                        _numColumns = 1;
                        break;
                    case 2:
                        _numRows = 1;
                        _numColumns = 2;
                        break;
                    case 3:
                        _numRows = 1;
                        _numColumns = 3;
                        break;
                    case 4:
                        _numRows = 2;
                        _numColumns = 2;
                        break;
                    case 5:
                        _numRows = 2;
                        _numColumns = 3;
                        break;
                    case 6:
                        _numRows = 2;
                        _numColumns = 3;
                        break;
                    // e.g. 7 images get 2 rows of 4, which leaves one cell empty.
                    case 7:
                        _numRows = 2;
                        _numColumns = 4;
                        break;
                    case 8:
                        _numRows = 2;
                        _numColumns = 4;
                        break;
                    case 9:
                        _numRows = 3;
                        _numColumns = 3;
                        break;
                    case 10:
                        _numRows = 2;
                        _numColumns = 5;

                        break;
                    case 11:
                    case 12:
                        _numRows = 2;
                        _numColumns = 6;

                        break;
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                        _numRows = 3;
                        _numColumns = 6;

                        break;
                    case 19:
                    case 20:
                        _numRows = 4;
                        _numColumns = 5;

                        break;
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                        _numRows = 5;
                        _numColumns = 5;

                        break;
                    case 26:
                    case 27:
                    case 28:
                    case 29:
                    case 30:
                        _numRows = 5;
                        _numColumns = 6;

                        break;
                    // Reached for a Total of 0, a negative Total, or one above 30. Above 30 the
                    // constructor refuses the images anyway.
                    default:
                        _numRows = 2;
                        _numColumns = 5;

                        break;
                }
            }
            else
            {
                _numRows = numRows;
                _numColumns = numColumns;
            }
            
        }

        /// <summary>
        /// Keeps rows × columns at or below MAX_IMG by lowering the columns. With 5 rows, picking 7
        /// columns gives 35, so columns drop to 30 / 5 = 6. The division is decimal, not integer.
        /// Setting Value raises this handler again, but the product then fits, so it stops.
        /// </summary>
        private void nudColumns_ValueChanged(object sender, EventArgs e)
        {
            if (nudColumns.Value * nudRows.Value > MAX_IMG)
            {
                nudColumns.Value = MAX_IMG / nudRows.Value;
            }
        }

        /// <summary>
        /// Follows the same rule as nudColumns_ValueChanged, but lowers the rows instead.
        /// </summary>
        private void nudRows_ValueChanged(object sender, EventArgs e)
        {
            if (nudColumns.Value * nudRows.Value > MAX_IMG)
            {
                nudRows.Value = MAX_IMG / nudColumns.Value;
            }
        }

        /// <summary>
        /// Asks the worker to stop if it is still running when the form closes.
        /// </summary>
        private void frmMultiViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backThread.IsBusy)
            {
                backThread.CancelAsync();
            }
        }

        /// <summary>
        /// Shows or hides every annotation in every viewer. The foreach cast expects every child of
        /// the table to be an AnnotationViewer, as initClass adds them.
        /// </summary>
        private void chkViewAnnotation_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Vintasoft.Imaging.Annotation.UI.AnnotationViewer iAnnViewer in tableLayoutPanel1.Controls)
            {
                if (iAnnViewer != null)
                {
                    if (iAnnViewer.AnnotationDataCollection.Count > 0)
                    {
                        for (int i = 0; i < iAnnViewer.AnnotationDataCollection.Count; i++)
                        {
                            iAnnViewer.AnnotationDataCollection[i].IsVisible = chkViewAnnotation.Checked;
                        }
                    }
                }
            }
        }
    }
}
