using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Shows one of Registro's windows as Program does and answers the modal windows it opens: a timer on the test
    /// thread keeps running inside their modal loops, records each message box text and closes it with Answer's
    /// result, and hands every other modal form (password box, history, SQL, hardware list) to the next handler
    /// queued in Dialogs.
    /// </summary>
    internal sealed class RegistroUi : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public Func<string, DialogResult> Answer = text => DialogResult.Yes;
        public readonly Queue<Action<Form>> Dialogs = new Queue<Action<Form>>();
        public readonly Form Form;
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> handled = new HashSet<Form>();

        public RegistroUi(Form form)
        {
            Form = form;
            timer.Tick += Tick;
            timer.Start();
            if (form != null)
            {
                form.Show();
                Application.DoEvents();
            }
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !handled.Contains(f)).ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    // Mono draws the text itself and keeps it in this field.
                    string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    Messages.Add(text);
                    form.DialogResult = Answer(text);
                }
                else if (Dialogs.Count > 0)
                {
                    handled.Add(form);
                    Dialogs.Dequeue()(form);
                }
            }
        }

        /// <summary>A handler for General.InputBox: types the text and presses OK.</summary>
        public static Action<Form> Type(string text)
        {
            return box =>
            {
                box.Controls.OfType<TextBox>().First().Text = text;
                box.DialogResult = DialogResult.OK;
            };
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            Type type = owner as Type ?? owner.GetType();
            return type.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(owner is Type ? null : owner, args);
        }

        /// <summary>Clicks the button as a user does: nothing happens while it (or its panel) is disabled or hidden.</summary>
        public void Click(string button)
        {
            Get<Button>(Form, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Presses a key on the window (KeyPreview hands every key to the form first).</summary>
        public void Press(Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { new KeyEventArgs(keys) });
            Application.DoEvents();
        }

        public void Dispose()
        {
            timer.Dispose();
            if (Form != null)
                Form.Dispose();
        }
    }
}
