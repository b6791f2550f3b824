namespace mimeBex.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class mimeBex_Res
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal mimeBex_Res()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("mimeBex.Properties.mimeBex_Res", typeof(mimeBex_Res).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Nein;N.</summary>
        internal static string KeyWord_No
        {
            get { return ResourceManager.GetString("KeyWord_No", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Ja;J.</summary>
        internal static string KeyWord_Yes
        {
            get { return ResourceManager.GetString("KeyWord_Yes", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Das gewählte Objekt ist keine 3D-Polylinie.</summary>
        internal static string MSG_IsNo3DPoly
        {
            get { return ResourceManager.GetString("MSG_IsNo3DPoly", resourceCulture); }
        }
    }
}
