// LocalizedStrings (frmNewRegistro, frmSQL, frmLicencaHistorico, frmAtivaComp) is this class under another name.
global using LocalizedStrings = MultiLang.ml;
using System.Reflection;
using System.Resources;
namespace MultiLang
{
    class ml
    {
        private static ResourceManager ResMgr = new ResourceManager("Registro.MultiLang", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Text is not used. The result comes only from the resource keyed by StringID
        /// ("_" plus the number) for the current UI culture.
        /// </summary>
        public static string ml_string(int StringID, string Text)
        {
            return (ResMgr.GetString("_" + StringID.ToString()));
        }
    }
}
