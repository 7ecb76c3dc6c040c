using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorbeNex;

namespace Tests
{
    /// <summary>
    /// The state Program.Main leaves in clsGeneral once its licence checks have passed (a demonstration copy within its
    /// trial days), and a timer on the test thread that keeps running inside modal loops: it records and confirms each
    /// message box and hands other modal forms to OnDialog.
    /// </summary>
    internal sealed class ProgramaEvviZa : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public Action<Form> OnDialog;
        /// <summary>The answer given to each message box (OK confirms a question without saying Yes).</summary>
        public DialogResult Resposta = DialogResult.OK;
        private readonly Timer timer = new Timer { Interval = 100 };

        public ProgramaEvviZa()
        {
            timer.Tick += Tick;
            timer.Start();

            DataBase.DataBase.strIdioma = "pt-BR";
            License.newLicense.SetNewLicense();
            // the version control (and the licence tables it creates), as Program.Main has it
            new DataBase.Controle().Selecionar(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(EvviZa.frmPrincipal).Assembly.Location).FileVersion);
            General.eVersion newVersion = General.eVersion.eMonoUser;
            clsGeneral.isLicenced = true;
            clsGeneral.isDICOMPrint = false;
            clsGeneral.App_NewVersion = newVersion;
            clsGeneral.dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
            clsGeneral.strRootDir = clsGeneral.dmConfig.dmApplication.RootDir;
            clsGeneral.strConnection[0] = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB;
            clsGeneral.strConnection[1] = clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb; ";
            clsGeneral.strConnection[2] = "DataSource=" + clsGeneral.dmConfig.dmDataBase.Server + ";Port=" + clsGeneral.dmConfig.dmDataBase.Port + ";" + clsGeneral.dmConfig.dmDataBase.ConnectionString;
            clsGeneral.stringConnection = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB + (clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb;") + clsGeneral.dmConfig.dmDataBase.ConnectionString;
            clsGeneral.dmConfig.dmApplication.isDICOMPrint = false;
            clsGeneral.dmConfig.dmApplication.App_Version = (int)newVersion;
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                    form.DialogResult = Resposta;
                }
                else if (OnDialog != null)
                {
                    Action<Form> dialog = OnDialog;
                    OnDialog = null;
                    // posted, so that the timer is free to answer the message boxes the dialog itself shows
                    form.BeginInvoke((Action)(() => dialog(form)));
                }
            }
        }

        /// <summary>Runs the message loop until the condition holds (false after the time is up).</summary>
        public static bool Esperar(Func<bool> condicao, int milissegundos = 30000)
        {
            DateTime fim = DateTime.Now.AddMilliseconds(milissegundos);
            while (!condicao())
            {
                if (DateTime.Now > fim) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        public static T Campo<T>(object objeto, string nome)
        {
            for (Type t = objeto.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(objeto);
            }
            throw new MissingFieldException(nome);
        }

        /// <summary>Types a file name into Mono's file dialog and presses its Open/Save button.</summary>
        public static void EscolherArquivo(Form dialogo, string arquivo)
        {
            FileDialog dialog = Campo<FileDialog>(dialogo, "owner");
            Campo<ComboBox>(dialog, "fileNameComboBox").Text = arquivo;
            Campo<Button>(dialog, "openSaveButton").PerformClick();
        }

        /// <summary>Runs an event handler of a form as its control's click does.</summary>
        public static void Chamar(object objeto, string metodo)
        {
            objeto.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(objeto, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Clicks an entry of a context menu opened on a control, as a right click opens it.</summary>
        public static void Menu(ContextMenuStrip menu, Control origem, string item)
        {
            // Mono keeps the control the menu was opened on in source_control
            typeof(ContextMenuStrip).GetField("source_control", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, origem);
            ToolStripItem[] achados = menu.Items.Find(item, true);
            achados[0].PerformClick();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
