namespace GarreZa.Features.LogicDiagram
{
    /// <summary>
    ///  Klasa forsterkt for lokalisering av strenger.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LogicLayerDiagramResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LogicLayerDiagramResource() { }

        /// <summary>
        ///  Henter den hurtiglagrede ResourceManager-forekomsten som brukes av denne klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Features.LogicDiagram.LogicLayerDiagramResource", typeof(LogicLayerDiagramResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///  Overstyrer den gjeldende tråden CurrentUICulture-egenskapen for alle
        ///  ressurs-oppslag som bruker denne sterkt skrevet ressursklassen.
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

        public static string LogicLayerView_100Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_100Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_150Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_150Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_200Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_200Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_20Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_20Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_400Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_400Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_50Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_50Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_70Percent {
            get {
                return ResourceManager.GetString("LogicLayerView_70Percent", resourceCulture);
            }
        }

        public static string LogicLayerView_AlignColumnRaster {
            get {
                return ResourceManager.GetString("LogicLayerView_AlignColumnRaster", resourceCulture);
            }
        }

        public static string LogicLayerView_AlignRowRaster {
            get {
                return ResourceManager.GetString("LogicLayerView_AlignRowRaster", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddComment {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddComment", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddDecision {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddDecision", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddImage {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddImage", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddJump {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddJump", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddReceiverStep {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddReceiverStep", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddRepeater {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddRepeater", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddSenderOrReceiverSteps {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddSenderOrReceiverSteps", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddSenderStep {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddSenderStep", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddStep {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddStep", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAddTimer {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAddTimer", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextAutoConnect {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextAutoConnect", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextFitIntoView {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextFitIntoView", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextGrid {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextGrid", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextLayout {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextLayout", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextPageGrid {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextPageGrid", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextPrintSteps {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextPrintSteps", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextRedo {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextRedo", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextRelayoutSteps {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextRelayoutSteps", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextSaveScreenshot {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextSaveScreenshot", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextStep {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextStep", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextStepDetails {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextStepDetails", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextStepId {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextStepId", resourceCulture);
            }
        }

        public static string LogicLayerView_ButtonTextUndo {
            get {
                return ResourceManager.GetString("LogicLayerView_ButtonTextUndo", resourceCulture);
            }
        }

        public static string LogicLayerView_GroupHeaderAddSteps {
            get {
                return ResourceManager.GetString("LogicLayerView_GroupHeaderAddSteps", resourceCulture);
            }
        }

        public static string LogicLayerView_GroupHeaderDelete {
            get {
                return ResourceManager.GetString("LogicLayerView_GroupHeaderDelete", resourceCulture);
            }
        }

        public static string LogicLayerView_GroupHeaderLayout {
            get {
                return ResourceManager.GetString("LogicLayerView_GroupHeaderLayout", resourceCulture);
            }
        }

        public static string LogicLayerView_GroupHeaderTools {
            get {
                return ResourceManager.GetString("LogicLayerView_GroupHeaderTools", resourceCulture);
            }
        }

        public static string LogicLayerView_GroupHeaderView {
            get {
                return ResourceManager.GetString("LogicLayerView_GroupHeaderView", resourceCulture);
            }
        }

        public static string LogicLayerView_GroupHeaderZoom {
            get {
                return ResourceManager.GetString("LogicLayerView_GroupHeaderZoom", resourceCulture);
            }
        }

        public static string LogicLayerView_HeaderTabHome {
            get {
                return ResourceManager.GetString("LogicLayerView_HeaderTabHome", resourceCulture);
            }
        }

        public static string LogicLayerView_TooltipAddSenderOrReceiverSteps {
            get {
                return ResourceManager.GetString("LogicLayerView_TooltipAddSenderOrReceiverSteps", resourceCulture);
            }
        }
    }
}
