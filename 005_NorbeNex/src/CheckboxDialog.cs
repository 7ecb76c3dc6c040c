/*
 * Builds and shows a modal yes/no prompt with a message and a checkbox, and reports both the
 * button pressed and the checkbox state. The controls are created as fields and exposed through
 * properties, so a caller can restyle them before calling ShowDialog. For example, a caller can
 * hide the No button or set a background image. ShowDialog then sizes and lays out the form,
 * blocks until it closes, and returns true only for Yes; bDontShow afterwards reads the checkbox.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NorbeNex
{
    public class CheckboxDialog
    {
        public CheckboxDialog()
        {
        }

        /// <summary>
        /// Captions come from MultiLang.ml.ml_string; Top = 5 sets each button 5 pixels below the
        /// top of the bottom panel.
        /// </summary>
        Button ok = new Button() { Text = MultiLang.ml.ml_string(9, @"Sim"), Top = 5 };
        Button no = new Button() { Text = MultiLang.ml.ml_string(10, @"Não"), Top = 5 };
        /// <summary>
        /// TopMost with no taskbar entry keeps the prompt in front of other windows while it waits
        /// for an answer.
        /// </summary>
        Form prompt = new Form()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog,
            MaximizeBox = false,
            MinimizeBox = false,
            ShowIcon = false,
            ShowInTaskbar = false,
            TopMost = true,
        };
        CheckBox chk = new CheckBox();
        Label lblText = new Label();

        public Button btnOk
        {
            get { return ok; }
            set { ok = value; }
        }

        public Button btnNo
        {
            get { return no; }
            set { no = value; }
        }

        public Form frmForm
        {
            get { return prompt; }
            set { prompt = value; }
        }

        public CheckBox Chk
        {
            get { return chk; }
            set { chk = value; }
        }

        public Label label
        {
            get { return lblText; }
            set { lblText = value; }
        }

        /// <summary>
        /// Reads the checkbox live, so it holds the user's choice once ShowDialog returns; callers
        /// cannot set it.
        /// </summary>
        public bool bDontShow
        {
            get { return chk.Checked; }
            private set { chk.Checked = value; }
        }

        public bool ShowDialog(string chkText, string text, string caption, int width, int height)
        {
            prompt.Width = width;
            prompt.Height = height;
            prompt.Text = caption;
            prompt.StartPosition = FormStartPosition.CenterScreen;

            FlowLayoutPanel fpnl = new FlowLayoutPanel();

            chk.AutoSize = true;
            chk.Text = chkText;

            // The surrounding line breaks pad the message so the checkbox, which flows onto the
            // next line, sits below it with some spacing.
            lblText.Text = "\r\n" + text + "\r\n   \r\n  ";
            lblText.AutoSize = true;

            // Each button sets the form's DialogResult itself, and ShowDialog's return value is
            // built from that result.
            ok.Click += delegate
            {
                prompt.DialogResult = DialogResult.Yes;
                prompt.Close();
            };
            no.Click += delegate
            {
                prompt.DialogResult = DialogResult.No;
                prompt.Close();
            };

            // Height is the button height plus 10, which leaves 5 pixels above the buttons (their
            // Top) and 5 below.
            Panel pnl = new Panel() { Dock = DockStyle.Bottom, Height = ok.Height + 10 };
            // Right-aligns the buttons with 15-pixel gaps, e.g. form width 400 and button width 75
            // give No at 310 and OK at 220; with No hidden, OK takes the 310 slot.
            no.Left = prompt.Width - no.Width - 15;
            if (no.Visible)
                ok.Left = no.Left - ok.Width - 15;
            else
                ok.Left = prompt.Width - ok.Width - 15;

            pnl.Controls.Add(ok);
            pnl.Controls.Add(no);

            prompt.Controls.Add(pnl);

            // Esc clicks No, so dismissing with the keyboard returns false.
            prompt.CancelButton = no;

            fpnl.Controls.Add(lblText);
            fpnl.SetFlowBreak(lblText, true);
            fpnl.Controls.Add(chk);
            fpnl.SetFlowBreak(chk, true);
            prompt.Controls.Add(fpnl);
            fpnl.Dock = DockStyle.Fill;
            // Uses a plain Snow fill unless a caller has set a background image, in which case the
            // panel is transparent so the image shows.
            if (prompt.BackgroundImage == null)
                fpnl.BackColor = Color.Snow;
            else
                fpnl.BackColor = Color.Transparent;

            DialogResult dialogResult = prompt.ShowDialog();

            bDontShow = chk.Checked;

            // Only the OK button yields true; No, Esc or the window's close box all give false.
            return dialogResult == DialogResult.Yes;
        }
    }
}
