using System;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace Cadastro
{
	/// <summary>
	/// Localizer class is used to internationalize software. A locale is a
	/// country+language combination such as pt-BR, en-US for US English, etc.
	/// </summary>
	internal class Localizer
	{
		/// <summary>Root namespace</summary>
		private static string RootNamespace;
		/// <summary>Object to hold the resource manager</summary>
		private static ResourceManager ResMgr;
		/// <summary>
		/// Array of string representing supported languages.
		/// </summary>
		public static string[] SupportedCultures = { "pt-BR", "en", "en-US", "es" };

		static Localizer()
		{
			// With this fixed value, the resource manager is always built from
			// "Cadastro.MultiLang".
			RootNamespace = "Cadastro";

			// only create the resource manager with the root namespace if one is specified.
			if (RootNamespace.Length > 0)
				ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
			else
				ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Tell the .Net runtime to load the specified culture's resource. After you access
		/// this function using a locale, you can access the resource in the locale using
		/// the ml_string or ml_resource function.
		/// </summary>
		/// <param name="ci"></param>
		public static void ml_UseCulture(CultureInfo ci)
		{
			// Only the calling thread is affected; other threads keep their own UI culture.
			Thread.CurrentThread.CurrentUICulture = ci;
		}

		/// <summary>
		/// Return the string stored in the current locale for the specified string ID.
		/// </summary>
		/// <param name="StringID">unique string id</param>
		/// <param name="Text">original text; not used for the lookup</param>
		/// <returns>string from resource</returns>
		public static string ml_string(int StringID, string Text)
		{
			// The Text argument is ignored, so a missing resource gives back null rather than this
			// text.
			return ml_resource(StringID);
		}

		/// <summary>
		/// Return the string resource with the specified ID.
		/// </summary>
		/// <param name="StringID">unique string id</param>
		/// <returns>the string in the current locale</returns>
		public static string ml_resource(int StringID)
		{
			// Resource keys are the numeric ID prefixed with an underscore, so ID 42 is looked up
			// as "_42". The lookup follows the calling thread's UI culture.
			return ResMgr.GetString("_" + StringID.ToString());
		}
	}
}

namespace MultiLang
{
	/// <summary>The same translations under the name ucCadastroDentista uses.</summary>
	internal class ml : Cadastro.Localizer { }
}
