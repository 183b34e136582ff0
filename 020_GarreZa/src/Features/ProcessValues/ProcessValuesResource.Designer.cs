namespace GarreZa.Features.ProcessValues {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ProcessValuesResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProcessValuesResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Features.ProcessValues.ProcessValuesResource", typeof(ProcessValuesResource).Assembly);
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
        ///   Looks up a localized string similar to NewProcessValueConnection.
        /// </summary>
        public static string NewProcessValueConnection {
            get {
                return ResourceManager.GetString("NewProcessValueConnection", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The name must not be empty.
        /// </summary>
        public static string ProcessValueConnectionNameValidationRule_EmptyName {
            get {
                return ResourceManager.GetString("ProcessValueConnectionNameValidationRule_EmptyName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Connection type.
        /// </summary>
        public static string ProcessValueConnectionTableEntry_ConnectionType {
            get {
                return ResourceManager.GetString("ProcessValueConnectionTableEntry_ConnectionType", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ProcessValueConnectionTableEntry_Name {
            get {
                return ResourceManager.GetString("ProcessValueConnectionTableEntry_Name", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Target.
        /// </summary>
        public static string ProcessValueConnectionTableEntry_Target {
            get {
                return ResourceManager.GetString("ProcessValueConnectionTableEntry_Target", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to A process value connection with this name already exists.
        /// </summary>
        public static string ProcessValueConnectionViewModel_AlreadyExistingProcessValueConnection {
            get {
                return ResourceManager.GetString("ProcessValueConnectionViewModel_AlreadyExistingProcessValueConnection", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Select parameter.
        /// </summary>
        public static string SelectParameterView_Title {
            get {
                return ResourceManager.GetString("SelectParameterView_Title", resourceCulture);
            }
        }
    }
}
