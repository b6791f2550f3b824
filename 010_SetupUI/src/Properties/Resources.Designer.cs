namespace Setup.UI.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Setup.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] OBMENO_3DPM_Lizenzvereinbarung_20250804_CS {
            get {
                object obj = ResourceManager.GetObject("OBMENO_3DPM_Lizenzvereinbarung_20250804_CS", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] OBMENO_3DPM_Lizenzvereinbarung_20250804_DE {
            get {
                object obj = ResourceManager.GetObject("OBMENO_3DPM_Lizenzvereinbarung_20250804_DE", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] OBMENO_3DPM_Lizenzvereinbarung_20250804_EN {
            get {
                object obj = ResourceManager.GetObject("OBMENO_3DPM_Lizenzvereinbarung_20250804_EN", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] OBMENO_3DPM_Lizenzvereinbarung_20250804_FR {
            get {
                object obj = ResourceManager.GetObject("OBMENO_3DPM_Lizenzvereinbarung_20250804_FR", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] OBMENO_3DPM_Lizenzvereinbarung_20250804_IT {
            get {
                object obj = ResourceManager.GetObject("OBMENO_3DPM_Lizenzvereinbarung_20250804_IT", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] OBMENO_3DPM_Lizenzvereinbarung_20250804_PL {
            get {
                object obj = ResourceManager.GetObject("OBMENO_3DPM_Lizenzvereinbarung_20250804_PL", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
