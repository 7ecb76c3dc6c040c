/*
 * Looks up localized UI strings by numeric id from the embedded Admin.MultiLang resources, using
 * the current thread's UI culture, which ml_UseCulture sets; the static constructor builds the one
 * shared ResourceManager before any lookup.
 */
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Reflection;

namespace MultiLang
{
    class ml
    {
        private static System.Resources.ResourceManager ResMgr;

        static ml()
        {
            RootNamespace = "Admin";

            if ((RootNamespace.Length > 0))
            {
                ResMgr = new System.Resources.ResourceManager(RootNamespace + ".MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            }

            else
            {
                ResMgr = new System.Resources.ResourceManager("MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            }
        }

        public static void ml_UseCulture(CultureInfo ci)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        public static string ml_string(int StringID, string Text)
        {
            return ml_resource(StringID);
        }


        public static string ml_resource(int StringID)
        {
            // Keys are the id prefixed with an underscore, so id 56 reads the entry _56;
            // ResourceManager.GetString returns null when no culture, fallback included, has that
            // key.
            return ResMgr.GetString("_" + StringID.ToString());
        }

        private static string RootNamespace;
        public static string[] SupportedCultures = {"en", "es" , "en-US" , "pt-BR"};
    }

}
