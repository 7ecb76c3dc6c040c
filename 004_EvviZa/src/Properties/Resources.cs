/*
 * Gives typed, read-only access to the images embedded in the assembly's resources. Each property
 * looks up its image by a fixed key. All lookups go through one shared ResourceManager that is
 * created on first use, and each passes the culture held in Culture. While that culture is null,
 * the ResourceManager uses the current UI culture. The key strings must match the resource names
 * exactly, because lookups are case-sensitive. A name that is not found yields null rather than an
 * exception.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace EvviZa.Properties
{
    /// <summary>Imagens do programa (Properties/Resources.resx), lidas pelo nome.</summary>
    internal class Resources
    {
        /// <summary>
        /// Cached manager, null until ResourceManager is first read. Every image getter goes
        /// through that property, so the cache is filled on the first image lookup.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Culture passed to every lookup. It stays null unless Culture is set, so by default
        /// lookups follow the thread's current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// Single entry point for every lookup below. The base name must equal the name of the
        /// embedded .resources built from this namespace and class. Otherwise the first GetObject
        /// call throws MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation: the manager is built once from this class's own assembly and
                // reused by every later read.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("EvviZa.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the culture for every image read afterwards, because each getter
        /// reads resourceCulture on every call rather than capturing it.
        /// </summary>
        internal static CultureInfo Culture { get { return resourceCulture; } set { resourceCulture = value; } }

        /// <summary>
        /// Each image property repeats this pattern: a new GetObject call on every read, with the
        /// result cast to Bitmap. A missing key returns null, which the cast passes through
        /// unchanged. A resource stored under the key as some other type throws
        /// InvalidCastException here.
        /// </summary>
        internal static Bitmap BlackBackground { get { return (Bitmap)ResourceManager.GetObject("BlackBackground", resourceCulture); } }
        internal static Bitmap Config_Tools { get { return (Bitmap)ResourceManager.GetObject("Config_Tools", resourceCulture); } }
        internal static Bitmap CybeVex_Logo { get { return (Bitmap)ResourceManager.GetObject("CybeVex_Logo", resourceCulture); } }
        internal static Bitmap DMLogo { get { return (Bitmap)ResourceManager.GetObject("DMLogo", resourceCulture); } }
        internal static Bitmap Dentista { get { return (Bitmap)ResourceManager.GetObject("Dentista", resourceCulture); } }
        internal static Bitmap DigitalDoc_Logo { get { return (Bitmap)ResourceManager.GetObject("DigitalDoc_Logo", resourceCulture); } }
        internal static Bitmap Manager { get { return (Bitmap)ResourceManager.GetObject("Manager", resourceCulture); } }
        internal static Bitmap OK { get { return (Bitmap)ResourceManager.GetObject("OK", resourceCulture); } }
        internal static Bitmap Sample { get { return (Bitmap)ResourceManager.GetObject("Sample", resourceCulture); } }
        /// <summary>
        /// Sample and Sample1 through Sample5 are six separate keys, and each must exist in the
        /// resource file under exactly that name.
        /// </summary>
        internal static Bitmap Sample1 { get { return (Bitmap)ResourceManager.GetObject("Sample1", resourceCulture); } }
        internal static Bitmap Sample2 { get { return (Bitmap)ResourceManager.GetObject("Sample2", resourceCulture); } }
        internal static Bitmap Sample3 { get { return (Bitmap)ResourceManager.GetObject("Sample3", resourceCulture); } }
        internal static Bitmap Sample4 { get { return (Bitmap)ResourceManager.GetObject("Sample4", resourceCulture); } }
        internal static Bitmap Sample5 { get { return (Bitmap)ResourceManager.GetObject("Sample5", resourceCulture); } }
        internal static Bitmap Tablet { get { return (Bitmap)ResourceManager.GetObject("Tablet", resourceCulture); } }
        internal static Bitmap TeamViewer { get { return (Bitmap)ResourceManager.GetObject("TeamViewer", resourceCulture); } }
        internal static Bitmap Viewer { get { return (Bitmap)ResourceManager.GetObject("Viewer", resourceCulture); } }
        internal static Bitmap WhiteBackground { get { return (Bitmap)ResourceManager.GetObject("WhiteBackground", resourceCulture); } }
        /// <summary>
        /// From here on the keys are lowercase or snake_case. The property's string must stay
        /// identical to the resource name, because a difference in case alone makes the lookup miss
        /// and return null.
        /// </summary>
        internal static Bitmap about { get { return (Bitmap)ResourceManager.GetObject("about", resourceCulture); } }
        internal static Bitmap background { get { return (Bitmap)ResourceManager.GetObject("background", resourceCulture); } }
        internal static Bitmap btn_cancelar { get { return (Bitmap)ResourceManager.GetObject("btn_cancelar", resourceCulture); } }
        internal static Bitmap cancelar1 { get { return (Bitmap)ResourceManager.GetObject("cancelar1", resourceCulture); } }
        internal static Bitmap captura_botao { get { return (Bitmap)ResourceManager.GetObject("captura_botao", resourceCulture); } }
        internal static Bitmap captura_raiox { get { return (Bitmap)ResourceManager.GetObject("captura_raiox", resourceCulture); } }
        internal static Bitmap carregar { get { return (Bitmap)ResourceManager.GetObject("carregar", resourceCulture); } }
        internal static Bitmap conectar_iniciar { get { return (Bitmap)ResourceManager.GetObject("conectar_iniciar", resourceCulture); } }
        internal static Bitmap configuracao_video { get { return (Bitmap)ResourceManager.GetObject("configuracao_video", resourceCulture); } }
        internal static Bitmap delete { get { return (Bitmap)ResourceManager.GetObject("delete", resourceCulture); } }
        internal static Bitmap desenhar { get { return (Bitmap)ResourceManager.GetObject("desenhar", resourceCulture); } }
        internal static Bitmap design { get { return (Bitmap)ResourceManager.GetObject("design", resourceCulture); } }
        internal static Bitmap dicom_config { get { return (Bitmap)ResourceManager.GetObject("dicom_config", resourceCulture); } }
        internal static Bitmap dicom_printer { get { return (Bitmap)ResourceManager.GetObject("dicom_printer", resourceCulture); } }
        internal static Bitmap editar { get { return (Bitmap)ResourceManager.GetObject("editar", resourceCulture); } }
        internal static Bitmap evo { get { return (Bitmap)ResourceManager.GetObject("evo", resourceCulture); } }
        internal static Bitmap finalizar1 { get { return (Bitmap)ResourceManager.GetObject("finalizar1", resourceCulture); } }
        internal static Bitmap fundo_tela { get { return (Bitmap)ResourceManager.GetObject("fundo_tela", resourceCulture); } }
        internal static Bitmap importar1 { get { return (Bitmap)ResourceManager.GetObject("importar1", resourceCulture); } }
        internal static Bitmap ir_para_captura { get { return (Bitmap)ResourceManager.GetObject("ir_para_captura", resourceCulture); } }
        internal static Bitmap layout_template { get { return (Bitmap)ResourceManager.GetObject("layout_template", resourceCulture); } }
        internal static Bitmap load_layout { get { return (Bitmap)ResourceManager.GetObject("load_layout", resourceCulture); } }
        internal static Bitmap localizar { get { return (Bitmap)ResourceManager.GetObject("localizar", resourceCulture); } }
        internal static Bitmap logo_preto { get { return (Bitmap)ResourceManager.GetObject("logo_preto", resourceCulture); } }
        internal static Bitmap money { get { return (Bitmap)ResourceManager.GetObject("money", resourceCulture); } }
        internal static Bitmap monitor { get { return (Bitmap)ResourceManager.GetObject("monitor", resourceCulture); } }
        internal static Bitmap multiplos_pacientes { get { return (Bitmap)ResourceManager.GetObject("multiplos_pacientes", resourceCulture); } }
        internal static Bitmap novo { get { return (Bitmap)ResourceManager.GetObject("novo", resourceCulture); } }
        internal static Bitmap novo_layout { get { return (Bitmap)ResourceManager.GetObject("novo_layout", resourceCulture); } }
        internal static Bitmap pause { get { return (Bitmap)ResourceManager.GetObject("pause", resourceCulture); } }
        internal static Bitmap play { get { return (Bitmap)ResourceManager.GetObject("play", resourceCulture); } }
        internal static Bitmap question { get { return (Bitmap)ResourceManager.GetObject("question", resourceCulture); } }
        internal static Bitmap save { get { return (Bitmap)ResourceManager.GetObject("save", resourceCulture); } }
        internal static Bitmap select_twain_2 { get { return (Bitmap)ResourceManager.GetObject("select_twain_2", resourceCulture); } }
        internal static Bitmap stop { get { return (Bitmap)ResourceManager.GetObject("stop", resourceCulture); } }
        internal static Bitmap tela_inicial { get { return (Bitmap)ResourceManager.GetObject("tela_inicial", resourceCulture); } }
        internal static Bitmap visualizacao_multipla { get { return (Bitmap)ResourceManager.GetObject("visualizacao_multipla", resourceCulture); } }
        internal static Bitmap voltar { get { return (Bitmap)ResourceManager.GetObject("voltar", resourceCulture); } }
        internal static Bitmap web { get { return (Bitmap)ResourceManager.GetObject("web", resourceCulture); } }
        internal static Bitmap win_config { get { return (Bitmap)ResourceManager.GetObject("win_config", resourceCulture); } }
        /// <summary>
        /// Adding an image means adding it to the resource file and adding a matching property with
        /// the same key string. Removing a resource leaves its property returning null.
        /// </summary>
        internal static Bitmap windows { get { return (Bitmap)ResourceManager.GetObject("windows", resourceCulture); } }
    }
}
