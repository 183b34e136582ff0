namespace GarreZa.Controls {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ControlsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ControlsResource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Controls.ControlsResource", typeof(ControlsResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string RecentItemsControl_Delete {
            get {
                return ResourceManager.GetString("RecentItemsControl_Delete", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_Edit {
            get {
                return ResourceManager.GetString("RecentItemsControl_Edit", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_New {
            get {
                return ResourceManager.GetString("RecentItemsControl_New", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_Older {
            get {
                return ResourceManager.GetString("RecentItemsControl_Older", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_OpenProjectPathInExplorer {
            get {
                return ResourceManager.GetString("RecentItemsControl_OpenProjectPathInExplorer", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_Recent {
            get {
                return ResourceManager.GetString("RecentItemsControl_Recent", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_RemoveFromList {
            get {
                return ResourceManager.GetString("RecentItemsControl_RemoveFromList", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_ThisMonth {
            get {
                return ResourceManager.GetString("RecentItemsControl_ThisMonth", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_ThisWeek {
            get {
                return ResourceManager.GetString("RecentItemsControl_ThisWeek", resourceCulture);
            }
        }
        
        public static string RecentItemsControl_Today {
            get {
                return ResourceManager.GetString("RecentItemsControl_Today", resourceCulture);
            }
        }
        
        public static string RelationsControl_Delete {
            get {
                return ResourceManager.GetString("RelationsControl_Delete", resourceCulture);
            }
        }
        
        public static string TreeViewContextMenuBuilder_Add {
            get {
                return ResourceManager.GetString("TreeViewContextMenuBuilder_Add", resourceCulture);
            }
        }
        
        public static string TreeViewContextMenuBuilder_Copy {
            get {
                return ResourceManager.GetString("TreeViewContextMenuBuilder_Copy", resourceCulture);
            }
        }
        
        public static string TreeViewContextMenuBuilder_Delete {
            get {
                return ResourceManager.GetString("TreeViewContextMenuBuilder_Delete", resourceCulture);
            }
        }
        
        public static string TreeViewContextMenuBuilder_Paste {
            get {
                return ResourceManager.GetString("TreeViewContextMenuBuilder_Paste", resourceCulture);
            }
        }
        
        public static string TreeViewContextMenuBuilder_Rename {
            get {
                return ResourceManager.GetString("TreeViewContextMenuBuilder_Rename", resourceCulture);
            }
        }
    }
}
