namespace DataBase.Properties {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipado para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache utilizada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DataBase.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que utilizam essa classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Procura por um recurso localizado do tipo System.Byte[].
        /// </summary>
        public static byte[] Layout {
            get {
                object obj = ResourceManager.GetObject("Layout", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Procura por um recurso localizado do tipo System.Byte[].
        /// </summary>
        public static byte[] Layout_Annot_en {
            get {
                object obj = ResourceManager.GetObject("Layout_Annot_en", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Procura por um recurso localizado do tipo System.Byte[].
        /// </summary>
        public static byte[] Layout_Annot_es {
            get {
                object obj = ResourceManager.GetObject("Layout_Annot_es", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Procura por um recurso localizado do tipo System.Byte[].
        /// </summary>
        public static byte[] Layout_Annot_pt_br {
            get {
                object obj = ResourceManager.GetObject("Layout_Annot_pt_br", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Procura por uma cadeia de caracteres localizada.
        /// </summary>
        public static string LayoutXML {
            get {
                return ResourceManager.GetString("LayoutXML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura por uma cadeia de caracteres localizada.
        /// </summary>
        public static string Param {
            get {
                return ResourceManager.GetString("Param", resourceCulture);
            }
        }
    }
}
