/*
 * Shows a borderless, topmost, semi-transparent wait window with a header, a progress bar and a
 * status line, all set from outside through properties. The cancel button only raises Canceled and
 * does not close anything, while a close is refused as long as allowClose is false.
 */
using System;
using System.Windows.Forms;

namespace NorbeNex
{
    public partial class frmProgress : Form
    {
        public bool allowClose = true;
        public bool showBtnCancel
        {
            set
            {
                // Only false has an effect: it hides the button strip and shrinks the window by
                // the strip's height, and true changes nothing.
                if (!value)
                {
                    pnlButton.Visible = false;
                    this.Height -= pnlButton.Height;
                }
            }
        }

        public int ProgressValue
        {
            set
            {
                // ProgressBar.Value throws ArgumentOutOfRangeException for values outside the
                // bar's Minimum and Maximum.
                progress.Value = value;
            }
        }
        
        public string strHeader
        {
            get
            {
                return lblHeader.Text;
            }
            set
            {
                lblHeader.Text = value;
            }
        }

        public string strProgressText
        {
            set
            {
                lblProgressText.Text = value;
            }
        }


        public frmProgress()
        {
            InitializeComponent();            
        }


        public event EventHandler<EventArgs> Canceled;
        
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (Canceled != null)
                Canceled(this, e);
        }

        private void frmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !allowClose;
            // A permitted close hands activation back to the owner form.
            if (allowClose && Owner != null)
                Owner.Activate();           
        }
    }
}
