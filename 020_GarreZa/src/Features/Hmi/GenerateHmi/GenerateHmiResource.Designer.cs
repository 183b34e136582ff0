namespace GarreZa.Features.Hmi.GenerateHmi {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class GenerateHmiResource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal GenerateHmiResource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarreZa.Features.Hmi.GenerateHmi.GenerateHmiResource", typeof(GenerateHmiResource).Assembly);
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
        ///   Looks up a localized string similar to Generate HMI.
        /// </summary>
        internal static string GenerateHmiView_Title {
            get {
                return ResourceManager.GetString("GenerateHmiView_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generate.
        /// </summary>
        internal static string HmiDebugView_Generate {
            get {
                return ResourceManager.GetString("HmiDebugView_Generate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start HMI.
        /// </summary>
        internal static string HmiDebugView_Start {
            get {
                return ResourceManager.GetString("HmiDebugView_Start", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output folder.
        /// </summary>
        internal static string HmiDebugView_OutputFolder {
            get {
                return ResourceManager.GetString("HmiDebugView_OutputFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No PLC project is loaded..
        /// </summary>
        internal static string HmiDebugView_NoProject {
            get {
                return ResourceManager.GetString("HmiDebugView_NoProject", resourceCulture);
            }
        }
    }
}
