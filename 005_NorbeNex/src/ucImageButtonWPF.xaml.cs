/*
 * A selectable image button: a bordered image and button whose border color shows its state. The
 * border is yellow when selected and black otherwise, with a fixed hover color while the mouse is
 * over it. Setting Selected repaints the border and then raises isSelectedChanged. LimpaSelecao
 * resets sibling buttons in a parent WrapPanel, and PerformClick raises the inner button's Click
 * from code.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
namespace NorbeNex
{
    /// <summary>
    /// Interaction logic for ucImageButtonWPF.xaml
    /// </summary>
    [ToolboxItem(false)]
    public partial class ucImageButtonWPF : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Changed and Edit are plain stored flags; no code here reads them beyond their
        /// properties.
        /// </summary>
        private bool changed = false;
        private bool edit = false;
        private bool isSelected = false;
        /// <summary>
        /// Backing delegate for isSelectedChanged, so the Selected setter can invoke subscribers
        /// directly; null when none are attached.
        /// </summary>
        private EventHandler isSelectedChangedEvent = null;

        public ucImageButtonWPF()
        {
            InitializeComponent();
            Changed = false;
            Edit = false;
        }

        #region Propriedades
        public bool Changed //foi alterada ou adcionada par a base de dados
        {
            get { return changed; }
            set { changed = value; }
        }

        public bool Edit
        {
            get { return edit; }
            set { edit = value; }
        }

        public bool Selected
        {
            get { return isSelected; }
            set
            {
                // A failure while painting the border is swallowed, so the change event below
                // still fires.
                try
                {
                    isSelected = value;
                    if (isSelected)
                    {
                        Border1.BorderBrush = System.Windows.Media.Brushes.Yellow;

                    }
                    else
                    {
                        Border1.BorderBrush = System.Windows.Media.Brushes.Black;
                    }
                }
                catch { }
                // Raised on every assignment, even when the new value equals the old one.
                if (isSelectedChangedEvent != null)
                    isSelectedChangedEvent(this, new EventArgs());
            }

        }
        public event EventHandler isSelectedChanged
        {
            add { isSelectedChangedEvent = (EventHandler)Delegate.Combine(isSelectedChangedEvent, value); }
            remove { isSelectedChangedEvent = (EventHandler)Delegate.Remove(isSelectedChangedEvent, value); }
        }

        public Border Border
        {
            get { return Border1; }
            set { Border1 = value; }
        }

        public Image ImageButton
        {
            get { return Image1; }
            set
            {
                Image1 = value;
                // The replacement image takes the control's own Width and Height, which are NaN
                // (auto) unless they were set explicitly.
                Image1.Width = this.Width;
                Image1.Height = this.Height;
            }
        }

        public Button Button
        {
            get { return Button1; }
            set { Button1 = value; }
        }
        #endregion


        /// <summary>
        /// Hover overrides the selection color; MouseLeave restores it from isSelected.
        /// </summary>
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {

            (sender as Border).BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF2B467E");
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isSelected)
            {
                (sender as Border).BorderBrush = System.Windows.Media.Brushes.Yellow;
            }
            else
                (sender as Border).BorderBrush = System.Windows.Media.Brushes.Black;
        }

        /// <summary>
        /// Requires Parent to be a WrapPanel whose children are all ucImageButtonWPF. It clears the
        /// isSelected field directly rather than through Selected, so the siblings raise no
        /// isSelectedChanged.
        /// </summary>
        private void LimpaSelecao()
        {
            // With only this control in the panel, there is nothing to clear.
            if ((this.Parent as System.Windows.Controls.WrapPanel).Children.Count > 1)
            {
                foreach (ucImageButtonWPF button in (this.Parent as System.Windows.Controls.WrapPanel).Children)
                {
                    if ((button != null) && (button != this))
                    {
                        button.Border1.BorderBrush = System.Windows.Media.Brushes.Black;
                        if (button.isSelected)
                        {
                            button.isSelected = false;
                        }
                    }
                }
            }
        }


        public void PerformClick()
        {
            // Raises the Click routed event on Button1, so its Click handlers run as if it had
            // been clicked.
            Button1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
