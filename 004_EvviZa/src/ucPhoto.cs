/*
 * Renders one thumbnail tile with a picture, a title panel, a play button and a multi-select box,
 * and keeps it in step with its sibling tiles under the same parent. Clicks, hover and mouse-leave
 * on the child controls are forwarded to the tile's own On* overrides, so the whole tile reacts as
 * one surface. State lives in _isSelected, _isMultiSelected and clrBorder. Selecting one tile
 * clears selection and multi-selection on every sibling ucPhoto, Ctrl+click toggles
 * multi-selection, and OnPaint turns clrBorder into a thick frame. A plain left press on the
 * picture also starts a copy drag of a tagged bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using NorbeNex;

namespace EvviZa
{
    public partial class ucPhoto : UserControl
    {
        /// <summary>
        /// Frame styles applied by SelectBorder to pnlGeral.
        /// </summary>
        public enum imBorder
        {
            None,
            imFilm,
            imBlack,
            imRed
        }

        private bool _isSelected = false;
        private clsGeneral.Teeth _Teeth;
        /// <summary>
        /// True from mouse enter until mouse leave.
        /// </summary>
        public bool isAbove = false;
        /// <summary>
        /// Colour of the 5-pixel frame drawn by OnPaint, where Black means no thick frame; Yellow
        /// marks selected, Green multi-selected, and Blue hover or just clicked.
        /// </summary>
        public Color clrBorder = Color.Black;
        public int Seq_Controle_ID;
        public int Sequencia_ID;
        public int Localizacao_ID;
        public int Imagem_Seq_ID;
        /// <summary>
        /// When set, a left press starts a drag carrying this record's ID_Imagem; when null no drag
        /// starts.
        /// </summary>
        public DataBase.ImagemBD imagemBD;
        public int Layout_Item_ID;

        public ucPhoto()
        {
            InitializeComponent();
        }

        public ucPhoto(string strName, PictureBoxSizeMode mySizeMode, object myTag)
        {
            InitializeComponent();

            this.Name = strName;
            this.pcbImagem.SizeMode = mySizeMode;
            this.Tag = myTag;
            // The tile is 4 pixels larger than the picture, which sits at (1,1), so a 120x90
            // picture gives a 124x94 tile.
            this.Width = this.pcbImagem.Width + 4;
            this.Height = this.pcbImagem.Height + 4;
            this.pcbImagem.Top = 1;
            this.pcbImagem.Left = 1;
        }

        #region Propriedades

        private bool _isMultiSelected = false;

        public clsGeneral.Teeth Teeth
        {
            get { return _Teeth; }
            set { _Teeth = value; }
        }

        public bool isSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Also runs when the value is unchanged but btnPlay.Enabled disagrees with it,
                // which resyncs the button. isSelectedChanged is raised on every set, changed or
                // not.
                if ((value != _isSelected) || (btnPlay.Enabled != value))
                {
                    try
                    {
                        if (value)
                        {
                            // Only selecting clears siblings. Siblings are set to false, which
                            // does not call LimpaSelecao again, so there is no recursion.
                            LimpaSelecao();
                            this.btnPlay.Enabled = true;
                        }
                        else this.btnPlay.Enabled = false;

                        // _isSelected is stored before chkMultiSelect.Checked changes because that
                        // raises chkMultiSelect_CheckedChanged, which reads isSelected: on
                        // deselect it then clears multi-selection and the border, and on select it
                        // leaves the box checked.
                        _isSelected = value;
                        chkMultiSelect.Checked = value;

                        if (_isSelected)
                        {
                            clrBorder = Color.Yellow;
                        }
                        else clrBorder = Color.Black;
                        this.Refresh();
                    }
                    catch
                    {
                    }
                }

                if (isSelectedChanged != null) isSelectedChanged(this, new EventArgs());
            }
        }

        public bool isMultiSelected
        {
            get
            {
                return _isMultiSelected;
            }
            set
            {
                _isMultiSelected = value;
                chkMultiSelect.Checked = value;
            }
        }

        private void LimpaSelecao()
        {
            // Requires Parent to be set; with this tile alone in its parent nothing is done.
            if (this.Parent.Controls.Count > 1)
            {
                foreach (Control item in this.Parent.Controls)
                {
                    if ((item is ucPhoto) && (item != this))
                    {
                        (item as ucPhoto).isMultiSelected = false;
                        (item as ucPhoto).clrBorder = Color.Black;
                        if ((item as ucPhoto).isSelected) (item as ucPhoto).isSelected = false;
                        (item as ucPhoto).Refresh();
                    }
                }
            }
        }

        #endregion

        #region Metodos e eventos da classe

        public event EventHandler isSelectedChanged;

        private void SelectMyPicture(EventArgs e)
        {
            LimpaSelecao();

            if (!isSelected)
            {
                isSelected = true;
            }
            // Blue overrides the Yellow set by the isSelected setter while the pointer is over the
            // tile; OnMouseLeave turns it back to Yellow.
            clrBorder = Color.Blue;
            this.Invalidate();
        }

        private void MultiSelectMyPicture(EventArgs e)
        {
            // A selected tile is not changed by Ctrl+click; otherwise each call toggles
            // multi-selection and its border between Green and Black.
            if (!isSelected)
            {
                if (!isMultiSelected)
                {
                    isMultiSelected = true;
                    clrBorder = Color.Green;
                }
                else
                {
                    isMultiSelected = false;
                    clrBorder = Color.Black;
                }
                this.Invalidate();
            }
        }

        public void SelectBorder(imBorder newBorder)
        {
            switch (newBorder)
            {
                case imBorder.imFilm:
                    // Loads a new image from the Imagem folder under the startup path on every
                    // call; a missing file makes Image.FromFile throw.
                    pnlGeral.BackgroundImage = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, @"Imagem\film6.jpg"));
                    pnlGeral.BackColor = Color.Black;
                    break;
                case imBorder.imRed:
                    pnlGeral.BackColor = Color.Red;
                    pnlGeral.BackgroundImage = null;
                    break;
                case imBorder.imBlack:
                    pnlGeral.BackColor = Color.Black;
                    pnlGeral.BackgroundImage = null;
                    break;
                case imBorder.None:
                    pnlGeral.BackColor = SystemColors.Control;
                    pnlGeral.BackgroundImage = null;
                    break;
                default:
                    break;
            }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The thick frame is drawn first, then a 1-pixel black outline on top, which is drawn
            // in every case.
            if (clrBorder != Color.Black)
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, clrBorder, 5, ButtonBorderStyle.Solid,
                    clrBorder, 5, ButtonBorderStyle.Solid,
                    clrBorder, 5, ButtonBorderStyle.Solid,
                    clrBorder, 5, ButtonBorderStyle.Solid);
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.Black, ButtonBorderStyle.Solid);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // ModifierKeys is compared exactly, so Ctrl+Shift+click counts as a plain click and
            // selects.
            if (e.Button == MouseButtons.Left && ModifierKeys != Keys.Control)
            {
                // Select the picture!
                SelectMyPicture(e);
            }
            else if (e.Button == MouseButtons.Left && ModifierKeys == Keys.Control)
            {
                // Multiselect the picture!
                MultiSelectMyPicture(e);
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            return;
        }
        
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// Hover shows the title panel and a blue frame whatever the selection state.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            clrBorder = Color.Blue;
            isAbove = true;
            pnlLabel.Visible = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (!isSelected)
            {
                if (_isMultiSelected) clrBorder = Color.Green;
                else clrBorder = Color.Black;
            }
            else clrBorder = Color.Yellow;

            // Moving from the tile onto one of its child controls also raises leave, and the
            // pointer test keeps the label visible in that case.
            if (!this.ClientRectangle.Contains(
                        this.PointToClient(Control.MousePosition)))
            {
                // Hide your label
                pnlLabel.Visible = false;
            }
            isAbove = false;
            this.Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            pnlLabel.Visible = false;
            base.OnMouseDoubleClick(e);
        }


        /// <summary>
        /// Handles leave from the child controls, hiding the label only when the pointer is outside
        /// the whole tile, then restores the border through OnMouseLeave.
        /// </summary>
        private void ucPhoto_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(
                        this.PointToClient(Control.MousePosition)))
            {
                // Hide your label
                pnlLabel.Visible = false;
            }

            OnMouseLeave(e);
        }

        private void pcbImagem_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        private void pcbImagem_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void pcbImagem_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        private void lblTitle_TextChanged(object sender, EventArgs e)
        {
            // Refitted on every text change against the label width, passing the current font, its
            // size and 6 to clsGeneral.fitText and using the font it returns.
            this.lblTitle.Font = clsGeneral.fitText(this.lblTitle.Text, this.lblTitle.Font, this.lblTitle.Font.Size, 6, this.lblTitle.Width);
        }

        private void ucPhoto_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ModifierKeys != Keys.Control)
            {
                // Select the picture!
                SelectMyPicture(e);
                base.OnMouseDown(e);

                if (imagemBD != null)
                {
                    // The dragged bitmap is a new copy of the displayed image. Both images carry
                    // the same tag list of image id, patient name and patient id.
                    Bitmap bmpMgr = new Bitmap((Bitmap)pcbImagem.Image.Clone());
                    bmpMgr.Tag = new List<object> {imagemBD.ID_Imagem, clsGeneral.strNome_Paciente, clsGeneral.id_paciente };
                    pcbImagem.Image.Tag = new List<object> { imagemBD.ID_Imagem, clsGeneral.strNome_Paciente, clsGeneral.id_paciente };  
                
                    // Only a single press starts the drag, so a double click does not begin one;
                    // DoDragDrop returns when the drag ends.
                    if (e.Clicks == 1)
                        this.DoDragDrop(bmpMgr, DragDropEffects.Copy);
                }
            }
            else
            {
                base.OnMouseDown(e);
            }
        }

        private void chkMultiSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (!isSelected)
            {
                isMultiSelected = chkMultiSelect.Checked;
                if (isMultiSelected) clrBorder = Color.Green;
                else clrBorder = Color.Black;
                this.Invalidate();
            }
            else
            {
                // A selected tile keeps its box checked: unchecking is reverted, and the re-check
                // raises this handler again, which then only hides the label.
                if (!chkMultiSelect.Checked)
                    chkMultiSelect.Checked = true;
            }
            pnlLabel.Visible = false;
        }
     }
}
