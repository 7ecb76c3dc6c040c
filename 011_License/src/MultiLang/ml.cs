/*
 * Looks up localized strings by numeric ID in the License.MultiLang resources of this assembly.
 * The culture used is the current thread's UI culture, which ml_UseCulture sets. SupportedCultures
 * lists pt-BR, en, en-US and es.
 */
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Resources;
namespace MultiLang
{
    class ml
    {
        
        private static string RootNamespace;
        private static ResourceManager ResMgr;
        static public string[] SupportedCultures = {
                                                                            "pt-BR",
                                                                            "en",
                                                                            "en-US",
                                                                            "es"
                                                                           };

        static ml()
        {
            // RootNamespace is fixed and non-empty, so the base name is always
            // "License.MultiLang".
            RootNamespace = "License";
            if (RootNamespace.Length>0)
                ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
            else
                ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
            
        }
        /// <summary>
        /// Later ml_string calls on this thread read the resource set for the new culture.
        /// </summary>
        public static void ml_UseCulture(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Text plays no part in the lookup; the result comes only from StringID.
        /// </summary>
        public static string ml_string(int StringID, string Text)
        {
            return (ml_resource(StringID));
        }

        public static string ml_resource(int StringID)
        {
            // The key is the ID with a leading underscore, so 2 becomes "_2"; GetString returns
            // null when neither the culture nor its fallbacks has that key.
            return (ResMgr.GetString("_" + StringID.ToString()));
        }

    }
}
