namespace Template.Properties {
    // Classe de recursos fortemente tipada (como a gerada pelo StronglyTypedResourceBuilder) para Resource.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Template.Properties.Resource", typeof(Resource).Assembly);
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

        internal static System.Drawing.Bitmap BlackBackground {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BlackBackground", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap WhiteBackground {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("WhiteBackground", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap borda {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("borda", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap borda_2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("borda_2", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap borda_3 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("borda_3", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap borda_4 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("borda_4", resourceCulture)));
            }
        }
    }
}
