namespace GarreZa.Diagnostic {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DiagnosticResource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DiagnosticResource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarreZa.Diagnostic.DiagnosticResource", typeof(DiagnosticResource).Assembly);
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

        /// <summary>
        ///   Looks up a localized string similar to Diagnostic package.
        /// </summary>
        internal static string UserControlDiagnostic_WindowTitle {
            get {
                return ResourceManager.GetString("UserControlDiagnostic_WindowTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creates a package of the log files and data folders for the support.
        /// </summary>
        internal static string UserControlDiagnostic_WindowDescription {
            get {
                return ResourceManager.GetString("UserControlDiagnostic_WindowDescription", resourceCulture);
            }
        }
    }
}
