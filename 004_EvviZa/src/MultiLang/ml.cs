/*
 * Looks up localized strings by numeric ID from resources embedded in the running assembly. The
 * static constructor sets the root namespace and the culture list, and creates a resource manager
 * for the "EvviZa.MultiLang" base name. ml_UseCulture sets the current thread's UI culture, which
 * GetString then uses to pick the satellite resources.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;

namespace MultiLang
{
    class ml
    {
        private static string RootNamespace;
        private static System.Resources.ResourceManager ResMgr;
        public static string[] SupportedCultures;

        static ml()
        {
            RootNamespace = "EvviZa";
            SupportedCultures = new string[] { "en", "es", "en-US", "pt-BR" };

            if (RootNamespace.Length > 0)
            {
                ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
            }
            else
            {
                ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
            }
        }

        public static void ml_UseCulture(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        // Returns the string resource referenced by StringID in the current UI culture
        public static String ml_string(int StringID, String Text)
        {
            return ml_resource(StringID);
        }

        // Retrieves the string from the satellite resources
        public static String ml_resource(int StringID)
        {
            // IDs become keys by prefixing an underscore, so ID 42 looks up "_42". ResourceManager
            // returns null when no culture in the fallback chain has that key.
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
