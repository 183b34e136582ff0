namespace GarreZa.Features.ImageManagement {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ImageManagementResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ImageManagementResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Features.ImageManagement.ImageManagementResource", typeof(ImageManagementResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ImageDescriptionTableEntry_Name {
            get {
                return ResourceManager.GetString("ImageDescriptionTableEntry_Name", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The image could not be added..
        /// </summary>
        public static string ImageManagementView_ErrorAddingImage {
            get {
                return ResourceManager.GetString("ImageManagementView_ErrorAddingImage", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Add image.
        /// </summary>
        public static string ImageManagementView_FileDialogTitle {
            get {
                return ResourceManager.GetString("ImageManagementView_FileDialogTitle", resourceCulture);
            }
        }
    }
}
