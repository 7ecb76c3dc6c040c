/*
 * A titled button: a label and a button stacked inside a fixed-height control and placed by
 * margins. setTitleBtnPosition recomputes both margins whenever the size or either position
 * setting changes, and SizeChanged also centers the button horizontally. Clicks, mouse-downs and
 * mouse-ups on the inner button are forwarded to this control's own events. With isFlat set,
 * hovering turns the background gray and leaving turns it transparent. A Button extension,
 * PerformClick, is declared in System.Windows.Controls so any button can raise its Click from
 * code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace NorbeNex
{
    /// <summary>
    /// Interaction logic for ucTitleButtonWPF.xaml
    /// </summary>
    [ToolboxItem(false)]
    [DefaultEvent("MouseDown")]
    public partial class ucTitleButtonWPF : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Both position fields start as posTop, the enum's first member, until they are set.
        /// </summary>
        private eControlPosition btnPosition;
        private eControlPosition titlePosition;
        private EventHandler buttonclickEvent = null;
        private MouseEventHandler buttonMouseDownEvent = null;
        public ucTitleButtonWPF()
        {
            InitializeComponent();
            // The child controls share the flat-hover handlers with the OnMouseEnter and
            // OnMouseLeave overrides; every one of them applies the same background.
            btnButton.MouseEnter += new System.Windows.Input.MouseEventHandler(Control_MouseEnter);
            btnButton.MouseLeave += new System.Windows.Input.MouseEventHandler(Control_MouseLeave);
            lblTitle.MouseEnter += new System.Windows.Input.MouseEventHandler(Control_MouseEnter);
            lblTitle.MouseLeave += new System.Windows.Input.MouseEventHandler(Control_MouseLeave);
        }

        #region Tipos

        public enum eControlPosition
        {
            posTop,
            posBottom
        }

        #endregion
        #region Propriedades
        public string Texto
        {
            // Requires the label's content to be an AccessText. Setting the text also makes it the
            // tooltip.
            get { return (lblTitle.Content as AccessText).Text; }
            set { (lblTitle.Content as AccessText).Text = value; ucToolTip = value; }
        }
        public System.Windows.Controls.Label Title
        {
            get { return lblTitle; }
        }
        public System.Windows.Controls.Button Botao
        {
            get { return btnButton; }
            set { btnButton = value; }
        }

        public System.Windows.Controls.Image ButtonImage
        {
            get { return imgButton; }
            set { imgButton = value; }
        }

        public System.Windows.Size ButtonSize
        {
            get { return new Size(btnButton.Width, btnButton.Height); }
            set { btnButton.Width = value.Width; btnButton.Height = value.Height; setTitleBtnPosition(); }
        }

        public string ButtonName
        {
            get { return btnButton.Name; }
            // Renames both the inner button and the control itself.
            set { btnButton.Name = value; this.Name = value; }
        }

        public double TitleFontSize
        {
            get { return lblTitle.FontSize; }
            set { lblTitle.FontSize = value; }
        }

        public bool isFlat { get; set; }

        public string ucToolTip
        {
            // The as cast yields null unless ToolTip is a TextBlock, as the setter below makes it.
            get { return (this.ToolTip as TextBlock).Text; }
            set
            {
                // One new TextBlock on each set, shared by the control, the label and the button.
                this.ToolTip = new TextBlock();
                (this.ToolTip as TextBlock).TextAlignment = TextAlignment.Center;
                (this.ToolTip as TextBlock).Text = value;
                lblTitle.ToolTip = this.ToolTip;
                btnButton.ToolTip = this.ToolTip;
            }
        }
        public System.Windows.Media.Brush TitleColor
        {
            get { return lblTitle.Foreground; }
            set { lblTitle.Foreground = value; }
        }
        public System.Windows.Size TitleSize
        {
            get { return new System.Windows.Size(Title.Width, Title.Height); }
            set { Title.Width = value.Width; Title.Height = value.Height; setTitleBtnPosition(); }
        }

        public eControlPosition ButtonPosition
        {
            get { return btnPosition; }
            set { btnPosition = value; setTitleBtnPosition(); }
        }

        public eControlPosition TitlePosition
        {
            get { return titlePosition; }
            set
            {
                titlePosition = value;
                setTitleBtnPosition();
            }
        }

        public double ucMargin
        {
            // Reads only the top margin; the setter applies the same value to all four sides.
            get { return this.Margin.Top; }
            set { this.Margin = new Thickness(value); }
        }
        #endregion



        #region Metodos
        private static System.Windows.Media.ImageSource PngStreamToImageSource(System.IO.Stream pngStream)
        {
            PngBitmapDecoder ms = new PngBitmapDecoder(pngStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            // Only the first frame of the PNG is returned.
            return ms.Frames[0];
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            if (isFlat)
                this.Background = System.Windows.Media.Brushes.Transparent;
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            if (isFlat)
                this.Background = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// Uses the control's explicit Height. For example, with Height 100, title 20 and button
        /// 40: a title at the top gets margins 2/78, and a button at the top then goes below it at
        /// top 24. A title at the bottom gets margins 78/2, and a button at the bottom then sits
        /// above it at top 36 and bottom 24.
        /// </summary>
        private void setTitleBtnPosition()
        {
            if (titlePosition == eControlPosition.posTop)
                this.Title.Margin = new Thickness(Title.Margin.Left, 2, Title.Margin.Right, this.Height - Title.Height - 2);
            else
                this.Title.Margin = new Thickness(Title.Margin.Left, this.Height - Title.Height - 2, Title.Margin.Right, 2);

            if (btnPosition == eControlPosition.posTop)
            {
                // A top margin of 2 or less means the title was just placed at the top, so the
                // button is pushed below it.
                if (this.Title.Margin.Top <= 2)
                    this.Botao.Margin = new Thickness(Botao.Margin.Left, Title.Height + 2 + 2, Botao.Margin.Right, Botao.Margin.Bottom);
                else
                    this.Botao.Margin = new Thickness(Botao.Margin.Left, 2, Botao.Margin.Right, this.Height - 2 - Botao.Height);
            }
            else
            {
                // Matches the bottom-title margin set above; the button is then stacked above the
                // title.
                if (this.Title.Margin.Top == this.Height - Title.Height - 2)
                {
                    this.Botao.Margin = new Thickness(Botao.Margin.Left, this.Height - 2 - Title.Height - 2 - Botao.Height, Botao.Margin.Right, Title.Height + 2 + 2);
                }
                else
                    this.Botao.Margin = new Thickness(Botao.Margin.Left, this.Height - Botao.Height - 2, Botao.Margin.Right, 2);
            }
        }
        #endregion

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (isFlat)
            {
                this.Background = System.Windows.Media.Brushes.Gray;
            }
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (isFlat)
            {
                this.Background = System.Windows.Media.Brushes.Transparent;
            }
            base.OnMouseLeave(e);
        }
        private void btnButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Subscribers receive the inner button as sender, and any exception they throw is
                // silently swallowed.
                if (buttonMouseDownEvent != null)
                    buttonMouseDownEvent(sender, e);
            }
            catch { }
        }

        private void btnButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the mouse events, Click passes this control as sender, and a subscriber's
                // exception is shown in a message box.
                if (buttonclickEvent != null)
                    buttonclickEvent(this, e);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Erro: " + ex.Message);
            }
        }

        private void btnButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Like MouseDown, this forwards the inner button as sender and ignores errors.
                if (buttonMouseUpEvent != null)
                    buttonMouseUpEvent(sender, e);
            }
            catch { }
        }


        //eventos
        public event EventHandler ButtonClicked
        {
            add { buttonclickEvent = (EventHandler)Delegate.Combine(buttonclickEvent, value); }
            remove { buttonclickEvent = (EventHandler)Delegate.Remove(buttonclickEvent, value); }
        }

        public event MouseEventHandler ButtonMouseDown
        {
            add { buttonMouseDownEvent = (MouseEventHandler)Delegate.Combine(buttonMouseDownEvent, value); }
            remove { buttonMouseDownEvent = (MouseEventHandler)Delegate.Remove(buttonMouseDownEvent, value); }
        }

        private MouseEventHandler buttonMouseUpEvent = null;
        public event MouseEventHandler ButtonMouseUp
        {
            add { buttonMouseUpEvent = (MouseEventHandler)Delegate.Combine(buttonMouseUpEvent, value); }
            remove { buttonMouseUpEvent = (MouseEventHandler)Delegate.Remove(buttonMouseUpEvent, value); }
        }

        /// <summary>
        /// Example: Width 100 with a 40-wide button gives a label width of 99 and a button left
        /// margin of 30. Positions are recomputed afterwards.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only horizontal layout happens here: the label is one less than the width and the
            // button is centered. Vertical placement comes from setTitleBtnPosition.
            lblTitle.Width = this.Width - 1;
            btnButton.Margin = new Thickness((this.Width - btnButton.Width) / 2, btnButton.Margin.Top, btnButton.Margin.Right, btnButton.Margin.Bottom);

            setTitleBtnPosition();
        }

        public void PerformClick()
        {
            // Uses the MyExt extension below.
            btnButton.PerformClick();

        }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Placed in the WPF controls namespace so the extension is visible wherever that namespace is
    /// imported.
    /// </summary>
    public static class MyExt
    {
        public static void PerformClick(this Button btn)
        {
            // Raises the Click routed event directly, so Click handlers run without any mouse
            // input.
            btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
