namespace GarreZa.Project {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ProjectNameResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectNameResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Project.ProjectNameResource", typeof(ProjectNameResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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
        
        public static string CmzCollectionDescription {
            get {
                return ResourceManager.GetString("CmzCollectionDescription", resourceCulture);
            }
        }
        
        public static string CmzTypeFatalFault {
            get {
                return ResourceManager.GetString("CmzTypeFatalFault", resourceCulture);
            }
        }
        
        public static string CmzTypeGateFortressFault {
            get {
                return ResourceManager.GetString("CmzTypeGateFortressFault", resourceCulture);
            }
        }
        
        public static string CmzTypeStandard {
            get {
                return ResourceManager.GetString("CmzTypeStandard", resourceCulture);
            }
        }
        
        public static string CmzTypeWarningFault {
            get {
                return ResourceManager.GetString("CmzTypeWarningFault", resourceCulture);
            }
        }
        
        public static string DriverInstanceCollectionDescription {
            get {
                return ResourceManager.GetString("DriverInstanceCollectionDescription", resourceCulture);
            }
        }
        
        public static string DriverInstanceDescription {
            get {
                return ResourceManager.GetString("DriverInstanceDescription", resourceCulture);
            }
        }
        
        public static string FunctionCompositions {
            get {
                return ResourceManager.GetString("FunctionCompositions", resourceCulture);
            }
        }
        
        public static string FunctionInterfaces {
            get {
                return ResourceManager.GetString("FunctionInterfaces", resourceCulture);
            }
        }
        
        public static string FunctionStructs {
            get {
                return ResourceManager.GetString("FunctionStructs", resourceCulture);
            }
        }
        
        public static string FunctionTemplates {
            get {
                return ResourceManager.GetString("FunctionTemplates", resourceCulture);
            }
        }
        
       public static string GenerationSettingsDescription {
            get {
                return ResourceManager.GetString("GenerationSettingsDescription", resourceCulture);
            }
        }

        public static string GroupDescription {
            get {
                return ResourceManager.GetString("GroupDescription", resourceCulture);
            }
        }
        
        public static string HmiInfoDescription {
            get {
                return ResourceManager.GetString("HmiInfoDescription", resourceCulture);
            }
        }
        
        public static string InterlocksDescription {
            get {
                return ResourceManager.GetString("InterlocksDescription", resourceCulture);
            }
        }
        
        public static string LicenseInformationDescription {
            get {
                return ResourceManager.GetString("LicenseInformationDescription", resourceCulture);
            }
        }
        
        public static string LocalizationCollectionDescription {
            get {
                return ResourceManager.GetString("LocalizationCollectionDescription", resourceCulture);
            }
        }
        
        public static string LogicDiagramDescription {
            get {
                return ResourceManager.GetString("LogicDiagramDescription", resourceCulture);
            }
        }
        
        public static string NotesDescription {
            get {
                return ResourceManager.GetString("NotesDescription", resourceCulture);
            }
        }
        
        public static string ParameterCollectionDescription {
            get {
                return ResourceManager.GetString("ParameterCollectionDescription", resourceCulture);
            }
        }
        
        public static string ParameterListCollectionDescription {
            get {
                return ResourceManager.GetString("ParameterListCollectionDescription", resourceCulture);
            }
        }
        
        public static string TargetSystemInfoDescription {
            get {
                return ResourceManager.GetString("TargetSystemInfoDescription", resourceCulture);
            }
        }
        
        public static string ZoneCollectionDescription {
            get {
                return ResourceManager.GetString("ZoneCollectionDescription", resourceCulture);
            }
        }
        
        public static string ZoneOperandCollectionDescription {
            get {
                return ResourceManager.GetString("ZoneOperandCollectionDescription", resourceCulture);
            }
        }
    }
}
