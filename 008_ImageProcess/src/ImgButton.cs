/*
 * A flat 130 by 110 Windows Forms button that shows selection through its border and keeps
 * selection exclusive among sibling ImgButtons. Setting Selected to true first clears the flag on
 * every other ImgButton in the same parent and gives it a black border, then styles this button
 * with a 2-pixel yellow border. Setting it to false restores a 1-pixel black border.
 * isSelectedChanged is raised after every set, and Changed and Edit are plain flags that start
 * false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorbeNex;

namespace ImageProcess
{
    [ToolboxItem(false)]
    public class ImgButton : Button
    {
        #region propriedades

        public bool Changed
        {
            get
            {
                return changed;
            }
            set
            {
                changed = value;
            }
        }

        public bool Edit
        {
            get
            {
                return edit;
            }
            set
            {
                edit = value;
            }
        }

        public bool Selected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // If Parent is null, selecting throws inside LimpaSelecao before isSelected is
                // assigned. The catch hides the exception, the value stays unchanged, and the
                // event below still fires.
                try
                {
                    if (value)
                    {
                        LimpaSelecao();
                    }
                    isSelected = value;

                    if (isSelected)
                    {
                        this.FlatAppearance.BorderColor = Color.Yellow;
                        this.FlatAppearance.BorderSize = 2;
                    }
                    else
                    {
                        this.FlatAppearance.BorderColor = Color.Black;
                        this.FlatAppearance.BorderSize = 1;
                    }
                    this.Refresh();

                }
                catch
                { }
                // Raised on every set, even when the value did not change or the update failed.
                if (isSelectedChanged != null)
                {
                    isSelectedChanged(this, new System.EventArgs());
                }

            }

        }
        #endregion

        #region construtores


        public ImgButton() : base()
        {
            this.Width = 130;
            this.Height = 110;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 1;
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(43, 70, 126);
            Changed = false;
            Edit = false;

        }
        #endregion



        #region métodos

        /// <summary>
        /// Siblings are updated through their fields, so their isSelectedChanged event is not
        /// raised and their border size is left as it was.
        /// </summary>
        private void LimpaSelecao()
        {
            // With a single control in the parent there is no sibling to clear.
            if (this.Parent.Controls.Count > 1)
            {
                foreach (Control item in this.Parent.Controls)
                {
                    if (item is ImgButton && item != this)
                    {
                        (item as ImgButton).FlatAppearance.BorderColor = Color.Black;
                        if ((item as ImgButton).isSelected)
                        {
                            (item as ImgButton).isSelected = false;
                        }
                        (item as ImgButton).Refresh();
                    }
                }
            }
        }

        #endregion
        private bool changed;
        private bool edit;
        private bool isSelected;
        public event EventHandler isSelectedChanged;
    }
}
