namespace ImageProcess.Properties {
    // Classe de recursos fortemente tipada (como a gerada pelo StronglyTypedResourceBuilder) para Resources.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ImageProcess.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap aba_anotacoes {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("aba_anotacoes", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap aba_medicao {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("aba_medicao", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap aba_lupa {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("aba_lupa", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap aba_geral {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("aba_geral", resourceCulture)));
            }
        }
    }
}
