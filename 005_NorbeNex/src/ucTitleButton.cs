/*
 * Combines a label and a horizontally centred button into one tile, and stacks the two at the top
 * or bottom through setTitleBtnPosition, which every size, position and resize change calls again.
 * Clicks, presses and releases of the inner button are raised again as this control's own events,
 * and the held mouse button is kept between press and release so a click can report it. With
 * isFlat set, hovering the control or either child turns its background gray, and leaving turns it
 * transparent again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorbeNex
{
    [DefaultEvent("ButtonClicked")]
    [ToolboxItem(false)]
    public partial class ucTitleButton : UserControl
    {
        public enum eControlPosition
        {
            posTop,
            posBottom
        }

        public ucTitleButton()
        {
            InitializeComponent();
            // The children get their own enter and leave events, so without these handlers the
            // flat highlight would drop whenever the pointer moved onto the label or the button.
            btnButton.MouseEnter += Control_MouseEnter;
            btnButton.MouseLeave += Control_MouseLeave;
            lblTitle.MouseEnter += Control_MouseEnter;
            lblTitle.MouseLeave += Control_MouseLeave;
        }





        public string Texto
        {
            set
            {
                // The text goes to the label, to the tooltip of all three controls and to the
                // control's own Text, but the getter reads back only the label.
                lblTitle.Text = value;
                ToolTip = value;
                Text = value;
            }
            get
            {
                return lblTitle.Text;
            }
        }

        public Label Title
        {
            get { return lblTitle; }
        }
        
        public Button Botao
        {
            get { return btnButton; }
            // Assigning only swaps the field: these properties then act on the new button, but
            // Controls and the handlers wired in InitializeComponent stay with the old one.
            set { btnButton = value; }          
        }
        
        public Image ButtonImage
        {
            get
            {
                return btnButton.BackgroundImage;
            }
            set
            {
                btnButton.BackgroundImage = value;                
            }
        }    
         
        public Size ButtonSize
        {
            get
            {
                return btnButton.Size;
            }
            set
            {
                btnButton.Size = value;
                // Centres the button, so with Width 80 and a button 48 wide, Left is (80 - 48) / 2
                // = 16.
                btnButton.Left = (Width - btnButton.Width) / 2;
                setTitleBtnPosition();
            }
        }
        
        public string ButtonName
        {
            get
            {
                return btnButton.Name;
            }
            set
            {
                btnButton.Name = value;
                Name = value;
            }
        }
               
        public Font TitleFont
        {
            get
            {
                return lblTitle.Font;
            }
            set
            {
                lblTitle.Font = value;
            }                     
        }
        
        public string ToolTip
        {
            get
            {
                // Reads the tooltip set on the control itself, and the setter puts the same text
                // on all three controls.
                return toolTip1.GetToolTip(this);
            }
            set
            {
                toolTip1.SetToolTip(this,value);
                toolTip1.SetToolTip(lblTitle, value);
                toolTip1.SetToolTip(btnButton, value);
            }                
        }
        
        public Color TitleColor
        {
            get
            {
                return lblTitle.ForeColor;
            }
            set
            {
                lblTitle.ForeColor = value;
            }                        
        }
          
        public eControlPosition ButtonPosition
        {
            get 
            { 
                return btnPosition; 
            }
            set 
            { 
                btnPosition = value;
                setTitleBtnPosition();
            }
        }
        
        public Size TitleSize
        {
            get 
            { 
                return lblTitle.Size; 
            }
            set 
            {
                lblTitle.Size = value;
                // Assigning TitlePosition to itself runs its setter, which places the title again
                // for its new height.
                TitlePosition = TitlePosition;
                setTitleBtnPosition();
            }
        }
        
        public eControlPosition TitlePosition
        {
            get
            {
                return titlePosition;
            }
            set
            {
                titlePosition = value;
                setTitleBtnPosition();
            }
        }
        
        public bool isFlat { get; set; }



        private eControlPosition btnPosition;
        private eControlPosition titlePosition;
        
        /// <summary>
        /// Pins the title 2 pixels from the top or the bottom edge, and puts the button beside the
        /// title when both are on the same side, otherwise at the opposite edge. With Height 100,
        /// title height 20 and button height 48, a bottom title gets Top 78, and a bottom button
        /// then gets 78 - 2 - 48 = 28.
        /// </summary>
        private void setTitleBtnPosition()
        {
            if(titlePosition == eControlPosition.posTop)
                lblTitle.Top = 2;
            else
                lblTitle.Top = Height - lblTitle.Height - 2;

            if (btnPosition == eControlPosition.posTop)
            {
                // This holds for a top title, and also for a bottom title in a control too short
                // for it, so the button goes 2 pixels below the title.
                if (lblTitle.Top <= 2)
                    btnButton.Top = lblTitle.Top + lblTitle.Height + 2;
                else
                    btnButton.Top = 2;
            }
            else
            {
                // This holds when the title is at the bottom, so the button is stacked 2 pixels
                // above it.
                if (lblTitle.Top == Height - lblTitle.Height - 2)
                    btnButton.Top = lblTitle.Top - 2 - btnButton.Height;
                else
                    btnButton.Top = Height - btnButton.Height - 2;
            }
        }


        protected override void OnMouseEnter(EventArgs e)
        {
            if (isFlat)
            {
                BackColor = Color.Gray;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (isFlat)
            {
                BackColor = Color.Transparent;
            }
            base.OnMouseLeave(e);
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            if (isFlat)
            {
                BackColor = Color.Transparent;
            }
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            if (isFlat)
            {
                BackColor = Color.Gray;
            }
        }  



        public event EventHandler ButtonClicked;
        /// <summary>The mouse button held on the inner button, from its press to its release.</summary>
        private MouseButtons pressedButton = MouseButtons.None;
        /// <summary>
        /// Subscribers receive this control as sender, not the inner button. Their exceptions are
        /// caught and shown in a message box. A click of the mouse reaches them with its
        /// MouseEventArgs, as .NET raises it: Mono raises it with EventArgs.Empty, so the held
        /// button is handed on in its place.
        /// </summary>
        private void btnButton_Click(object sender, EventArgs e)
        {            
            if (!(e is MouseEventArgs) && pressedButton != MouseButtons.None)
            {
                // The pointer's current position, turned into the button's client coordinates,
                // stands in for the click point.
                Point p = btnButton.PointToClient(Control.MousePosition);
                e = new MouseEventArgs(pressedButton, 1, p.X, p.Y, 0);
            }
            try
            {
                if (ButtonClicked != null)
                {
                    ButtonClicked(this, e);                    
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro: " + ex.Message);
            }                                  
        }
        
        public event MouseEventHandler ButtonMouseDown;
        private void btnButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored before subscribers run, so a Click that arrives while the button is still
            // held can report which button it is.
            pressedButton = e.Button;
            try
            {
                if (ButtonMouseDown != null)
                {
                    // Unlike ButtonClicked, this passes the inner button as sender, and any
                    // exception from a subscriber is dropped without notice.
                    ButtonMouseDown(sender, e);
                }
            }
            catch 
            {                
            }
            
        }

        public event MouseEventHandler ButtonMouseUp;
        private void btnButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Once this is cleared, a later Click without MouseEventArgs is passed on as it came.
            pressedButton = MouseButtons.None;
            try
            {
                if (ButtonMouseUp != null)
                {
                    ButtonMouseUp(sender, e);
                }
            }
            catch
            {
                
            }
        }

        private void ucTitleButton_Resize(object sender, EventArgs e)
        {
            // The label spans the width less one pixel, the button is centred again, and the
            // vertical layout is worked out again for the new height.
            lblTitle.Width = Width - 1;
            btnButton.Left = (Width - btnButton.Width) / 2;
            setTitleBtnPosition();
        }
    }
}
