/*
 * Picks the UI culture at startup. LoadSettingsAndShow first looks for a language saved in
 * DMConfig.xml under the public folder. If that language is in ml.SupportedCultures, it is
 * selected without showing anything. Otherwise the dialog opens with a default selected, and the
 * choice is saved through DMConfig. In both cases the selected culture is then applied to the
 * calling thread.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MultiLang;

namespace NorbeNex
{
    /// <summary>
    /// Escolha do idioma na abertura dos programas. O idioma salvo em DMConfig.xml
    /// (APPLICATION/Language) é usado direto; sem ele, a lista é mostrada e a escolha é salva.
    /// </summary>
    public class SelectLanguage : Form
    {
        public ListBox lstCultures;
        private Button btnOK;

        public SelectLanguage()
        {
            lstCultures = new ListBox();
            btnOK = new Button();
            SuspendLayout();
            lstCultures.SetBounds(12, 12, 220, 95);
            lstCultures.Items.AddRange(ml.SupportedCultures);
            // Double-click sets DialogResult only when an item is selected, so clicking empty list
            // space does not close the modal form.
            lstCultures.DoubleClick += (s, e) => { if (lstCultures.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
            btnOK.SetBounds(157, 115, 75, 23);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            ClientSize = new Size(244, 150);
            Controls.AddRange(new Control[] { lstCultures, btnOK });
            AcceptButton = btnOK;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            Text = ml.ml_string(11, "Idioma");
            ResumeLayout(false);
        }

        /// <summary>
        /// Seleciona o idioma salvo ou pergunta ao usuário (e salva a escolha); depois aplica a
        /// cultura à thread. lstCultures.SelectedItem fica com o nome da cultura.
        /// </summary>
        public void LoadSettingsAndShow()
        {
            int index = IndexOf(SavedCulture());
            if (index >= 0)
                lstCultures.SelectedIndex = index;
            else
            {
                index = IndexOf(CultureInfo.CurrentUICulture.Name);
                // For example, if the UI culture is "fr-FR" there is no match, IndexOf gives -1,
                // and the first supported culture is preselected.
                lstCultures.SelectedIndex = index >= 0 ? index : 0;
                ShowDialog();
                if (lstCultures.SelectedIndex < 0) lstCultures.SelectedIndex = 0;
                // The result of ShowDialog is not checked, so closing the window saves the current
                // selection just as OK does.
                new DMConfig(Environment.GetEnvironmentVariable("public")).dmApplication.Language = lstCultures.SelectedItem.ToString();
            }
            ml.ml_UseCulture(new CultureInfo(lstCultures.SelectedItem.ToString()));
        }

        private int IndexOf(string culture)
        {
            // Matching is exact apart from case, so "en-GB" does not match "en", and a null
            // culture gives -1.
            return Array.FindIndex(ml.SupportedCultures, c => c.Equals(culture, StringComparison.OrdinalIgnoreCase));
        }

        private static string SavedCulture()
        {
            // A missing file, missing node or unreadable XML all give null, which makes the caller
            // show the dialog.
            try
            {
                string file = Environment.GetEnvironmentVariable("public") + "\\EvviZa\\DMConfig.xml";
                if (!File.Exists(file)) return null;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(file);
                XmlNode node = xmlDoc.SelectSingleNode("/DMConfig/APPLICATION/Language");
                return node == null ? null : node.InnerText;
            }
            catch
            {
                return null;
            }
        }
    }
}
