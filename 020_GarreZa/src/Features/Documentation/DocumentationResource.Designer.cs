namespace GarreZa.Features.Documentation {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DocumentationResource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DocumentationResource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarreZa.Features.Documentation.DocumentationResource", typeof(DocumentationResource).Assembly);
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
        ///   Looks up a localized string similar to Build documentation.
        /// </summary>
        internal static string BuildDocumentationView_Title {
            get {
                return ResourceManager.GetString("BuildDocumentationView_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Build.
        /// </summary>
        internal static string BuildDocumentationView_Build {
            get {
                return ResourceManager.GetString("BuildDocumentationView_Build", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include the generated PLC code.
        /// </summary>
        internal static string BuildDocumentationView_GenerateDynamicPlcCode {
            get {
                return ResourceManager.GetString("BuildDocumentationView_GenerateDynamicPlcCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include the standard chapters.
        /// </summary>
        internal static string BuildDocumentationView_GenerateBridelorStandard {
            get {
                return ResourceManager.GetString("BuildDocumentationView_GenerateBridelorStandard", resourceCulture);
            }
        }
    }
}
