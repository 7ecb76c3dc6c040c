using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Reflection;
using System.Linq;

namespace MultiLang
{
    //***********************************************
    //ml Class for translations
    //***********************************************

    class ml
    {

        // Namespace for this Project.
        // Used to create the right path for the resource files.
        private static string RootNamespace = "DataBase";

        // resource manager for the locale specific strings
        private static ResourceManager ResMgr;

        // list for holding the cultures supported by this project
        public static string[] SupportedCultures = { "pt-BR", "en", "en-US", "es" };

        // static constructor of this class.
        // This constructor will be called before access to
        // any method or property happens.
        static ml()
        {

            // The base resource. This resource is used when no culture matches any of
            // the satelite assemblies' culture.

            if (RootNamespace.Length > 0)
            {
                // The base name must match the embedded resource name. Lookups then follow
                // CurrentUICulture, falling back to this neutral resource.
                ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
            }
            else
            {
                ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
            }
        }


        /// <summary>
        /// Affects only the calling thread, so other threads keep their own UI culture for lookups.
        /// </summary>
        public static void ml_UseCulture(CultureInfo ci)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }


        /// <summary>
        /// Gets the string resource for the specified ID in the current UI culture
        /// </summary>
        /// <param name="StringID">Resource ID (from stringtable editor)</param>
        /// <param name="Text">Original text of the string</param>
        /// <returns>translated resource</returns>
        public static string ml_string(int StringID, string Text)
        {
            // Text is not used. The result comes only from the resource, even when the resource is
            // missing.
            return ml_resource(StringID);
        }
      
        /// <summary>
        /// Retrieves a translated string for a specific resource ID in
        /// the current UI culture.
        /// </summary>
        /// <param name="StringID">Resource ID of string</param>
        public static string ml_resource(int StringID)
        {
            // Keys are "_" followed by the ID, so 12 looks up "_12". A missing key returns null.
            return ResMgr.GetString("_" + StringID.ToString());
        }
       
    }
}
