/*
 * Runs one instance of a registration tool: after a language prompt and a splash screen, it sets
 * up the license, then chooses a form from the first command-line argument and from whether the
 * license identifier check fails. No argument, or a non-numeric one, opens the registration form.
 */
using MultiLang;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using License;
using NorbeNex;

namespace Registro
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool oldprocess;
            // The out flag is true only when this call created the named mutex, so a second copy
            // returns at once; the using block holds the mutex until the forms close.
            using (new Mutex(true, "Registro", out oldprocess))
            {
                if (!oldprocess)
                    return;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                var sl = new SelectLanguage();
                sl.LoadSettingsAndShow();
                sl.Dispose();
                sl = null;

                var oSplash = new frmLicSplashScreen(ml.ml_string(82, "Verificando licença...")) { TopMost = true};
                oSplash.Show();
                newLicense.SetNewLicense();

                if (args.Count() > 0)
                {
                    // Stays -1 unless later code changes it.
                    Environment.ExitCode = -1;

                    int value = 0;
                    var bLicenseBlocked = !License.newLicense.GetLicencaIdentificador();
                    oSplash.Close();
                    if (args[0].Length > 0 && int.TryParse(args[0], out value))
                    {
                        // For example, "30" with a failing identifier check opens
                        // frmNewRegistro(true), "40" opens it with false, and 23 or below runs no
                        // form.
                        if (value > 37)
                            if (bLicenseBlocked)
                                Application.Run(new frmNewRegistro(false));
                            else Application.Run(new frmAtivaComp(args[0]));
                        else if (value > 23)
                            if (bLicenseBlocked)
                                Application.Run(new frmNewRegistro(true));
                            else Application.Run(new frmAtivaComp(args[0]));
                    }
                    else
                        Application.Run(new frmNewRegistro(false));
                }
                else
                {
                    oSplash.Close();
                    Application.Run(new frmNewRegistro(false));
                }
            }
        }
    }
}
