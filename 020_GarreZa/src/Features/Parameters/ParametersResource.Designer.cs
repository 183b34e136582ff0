namespace GarreZa.Features.Parameters {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ParametersResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ParametersResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Features.Parameters.ParametersResource", typeof(ParametersResource).Assembly);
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
        ///   Looks up a localized string similar to Parameters of the hardware zone.
        /// </summary>
        public static string DescriptionHwzParameter {
            get {
                return ResourceManager.GetString("DescriptionHwzParameter", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Parameters of the plant.
        /// </summary>
        public static string DescriptionPlantParameter {
            get {
                return ResourceManager.GetString("DescriptionPlantParameter", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Parameters of the sequence.
        /// </summary>
        public static string DescriptionSequenceParameter {
            get {
                return ResourceManager.GetString("DescriptionSequenceParameter", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Parameter history.
        /// </summary>
        public static string ParameterHistoryEditView_Title {
            get {
                return ResourceManager.GetString("ParameterHistoryEditView_Title", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The name must not be empty.
        /// </summary>
        public static string ParameterNameValidationRule_EmptyName {
            get {
                return ResourceManager.GetString("ParameterNameValidationRule_EmptyName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Button mode.
        /// </summary>
        public static string ParameterTableEntry_ButtonMode_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_ButtonMode_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Button mode.
        /// </summary>
        public static string ParameterTableEntry_ButtonMode_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_ButtonMode_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Decimal digits.
        /// </summary>
        public static string ParameterTableEntry_DecimalDigits_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DecimalDigits_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Decimal digits.
        /// </summary>
        public static string ParameterTableEntry_DecimalDigits_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DecimalDigits_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Decimal place.
        /// </summary>
        public static string ParameterTableEntry_DecimalPlace_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DecimalPlace_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Decimal place.
        /// </summary>
        public static string ParameterTableEntry_DecimalPlace_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DecimalPlace_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string ParameterTableEntry_Description_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Description_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string ParameterTableEntry_Description_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Description_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string ParameterTableEntry_Disable_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Disable_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string ParameterTableEntry_Disable_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Disable_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to .NET data type.
        /// </summary>
        public static string ParameterTableEntry_DotNetDataTypeString_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DotNetDataTypeString_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to .NET data type.
        /// </summary>
        public static string ParameterTableEntry_DotNetDataTypeString_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DotNetDataTypeString_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to .NET data type.
        /// </summary>
        public static string ParameterTableEntry_DotNetDataType_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DotNetDataType_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to .NET data type.
        /// </summary>
        public static string ParameterTableEntry_DotNetDataType_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_DotNetDataType_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string ParameterTableEntry_Group_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Group_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string ParameterTableEntry_Group_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Group_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Hide in HMI.
        /// </summary>
        public static string ParameterTableEntry_HideInHmi_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_HideInHmi_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Hide in HMI.
        /// </summary>
        public static string ParameterTableEntry_HideInHmi_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_HideInHmi_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to HMI text.
        /// </summary>
        public static string ParameterTableEntry_HmiText_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_HmiText_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to HMI text.
        /// </summary>
        public static string ParameterTableEntry_HmiText_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_HmiText_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Initial value.
        /// </summary>
        public static string ParameterTableEntry_InitialValue_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_InitialValue_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Initial value.
        /// </summary>
        public static string ParameterTableEntry_InitialValue_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_InitialValue_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Function parameter connected.
        /// </summary>
        public static string ParameterTableEntry_IsDriverParameterConnected_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_IsDriverParameterConnected_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Function parameter connected.
        /// </summary>
        public static string ParameterTableEntry_IsDriverParameterConnected_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_IsDriverParameterConnected_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string ParameterTableEntry_LimitMax_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_LimitMax_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string ParameterTableEntry_LimitMax_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_LimitMax_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string ParameterTableEntry_LimitMin_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_LimitMin_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string ParameterTableEntry_LimitMin_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_LimitMin_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Loaded value.
        /// </summary>
        public static string ParameterTableEntry_LoadedValue_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_LoadedValue_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Loaded value.
        /// </summary>
        public static string ParameterTableEntry_LoadedValue_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_LoadedValue_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ParameterTableEntry_Name_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Name_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ParameterTableEntry_Name_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Name_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        public static string ParameterTableEntry_Number_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Number_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        public static string ParameterTableEntry_Number_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Number_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to PLC type.
        /// </summary>
        public static string ParameterTableEntry_PlcOpenType_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_PlcOpenType_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to PLC type.
        /// </summary>
        public static string ParameterTableEntry_PlcOpenType_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_PlcOpenType_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to PLC string length.
        /// </summary>
        public static string ParameterTableEntry_PlcStringLength_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_PlcStringLength_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to PLC string length.
        /// </summary>
        public static string ParameterTableEntry_PlcStringLength_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_PlcStringLength_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Section.
        /// </summary>
        public static string ParameterTableEntry_Section_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Section_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Section.
        /// </summary>
        public static string ParameterTableEntry_Section_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Section_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Special type.
        /// </summary>
        public static string ParameterTableEntry_SpecialType_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_SpecialType_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Special type.
        /// </summary>
        public static string ParameterTableEntry_SpecialType_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_SpecialType_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string ParameterTableEntry_Type_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Type_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string ParameterTableEntry_Type_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Type_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string ParameterTableEntry_Unit_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Unit_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string ParameterTableEntry_Unit_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_Unit_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Fully qualified variable name.
        /// </summary>
        public static string ParameterTableEntry_VariableNameFullyQualified_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_VariableNameFullyQualified_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Fully qualified variable name.
        /// </summary>
        public static string ParameterTableEntry_VariableNameFullyQualified_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_VariableNameFullyQualified_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Variable name.
        /// </summary>
        public static string ParameterTableEntry_VariableName_Description {
            get {
                return ResourceManager.GetString("ParameterTableEntry_VariableName_Description", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Variable name.
        /// </summary>
        public static string ParameterTableEntry_VariableName_DisplayName {
            get {
                return ResourceManager.GetString("ParameterTableEntry_VariableName_DisplayName", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The unit is not valid.
        /// </summary>
        public static string ParameterUnitValidationRule_InvalidUnit {
            get {
                return ResourceManager.GetString("ParameterUnitValidationRule_InvalidUnit", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The initial value must be TRUE or FALSE.
        /// </summary>
        public static string ParameterValidationHelper_InitBool {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_InitBool", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a number.
        /// </summary>
        public static string ParameterValidationHelper_InitMustBeNumeric {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_InitMustBeNumeric", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The initial value is no valid time (e.g. T#1s).
        /// </summary>
        public static string ParameterValidationHelper_InitTimeInvalid {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_InitTimeInvalid", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The initial value must not be empty.
        /// </summary>
        public static string ParameterValidationHelper_InitValueCannotBeNull {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_InitValueCannotBeNull", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The maximum limit must be higher than the minimum limit.
        /// </summary>
        public static string ParameterValidationHelper_LimitMaxHigher {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_LimitMaxHigher", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The minimum limit must be lower than the maximum limit.
        /// </summary>
        public static string ParameterValidationHelper_LimitMinLower {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_LimitMinLower", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The value is outside the limits.
        /// </summary>
        public static string ParameterValidationHelper_ValueOutLimit {
            get {
                return ResourceManager.GetString("ParameterValidationHelper_ValueOutLimit", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to A parameter with this name already exists.
        /// </summary>
        public static string ParameterViewModel_AlreadyExistingParameter {
            get {
                return ResourceManager.GetString("ParameterViewModel_AlreadyExistingParameter", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to NewParameter.
        /// </summary>
        public static string ParameterViewModel_NewParameter {
            get {
                return ResourceManager.GetString("ParameterViewModel_NewParameter", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The initial value is higher than the maximum limit.
        /// </summary>
        public static string ParamterInitialValueValidationRule_InitHigherAsMax {
            get {
                return ResourceManager.GetString("ParamterInitialValueValidationRule_InitHigherAsMax", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to The initial value is lower than the minimum limit.
        /// </summary>
        public static string ParamterInitialValueValidationRule_InitLowerAsMin {
            get {
                return ResourceManager.GetString("ParamterInitialValueValidationRule_InitLowerAsMin", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Enter a valid number.
        /// </summary>
        public static string ParamterInitialValueValidationRule_InitValidNumber {
            get {
                return ResourceManager.GetString("ParamterInitialValueValidationRule_InitValidNumber", resourceCulture);
            }
        }        
        /// <summary>
        ///   Looks up a localized string similar to Use a dot as decimal separator.
        /// </summary>
        public static string ParamterInitialValueValidationRule_UseOnlyDots {
            get {
                return ResourceManager.GetString("ParamterInitialValueValidationRule_UseOnlyDots", resourceCulture);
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
        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        /// </summary>
        public static string TitleParameter {
            get {
                return ResourceManager.GetString("TitleParameter", resourceCulture);
            }
        }
    }
}
