using System.Globalization;

using Calsavex.PlcOpen.Definition;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Describes one controller variable and builds its PLCopen XML entry; instances are set up through
/// the static factories below and refined with the fluent setters.
/// </summary>
public class VarInfo
{
    /// <summary>
    /// Set by both SetInitValue overloads; nothing in this class reads it, so InitValue being
    /// non-empty is what decides whether an initial value is written.
    /// </summary>
    private bool _initValueSet = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="VarInfo"/> class.
    /// </summary>
    /// <param name="dataType">Type of the data.</param>
    private VarInfo(ItemChoiceType1 dataType)
    {
        DataType = dataType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VarInfo"/> class.
    /// </summary>
    /// <param name="dataType">Type of the data.</param>
    /// <param name="variableAttribute">The variable attribute.</param>
    private VarInfo(ItemChoiceType1 dataType, PlcAccessAttribute variableAttribute)
    {
        DataType = dataType;
        VariableAttribute = variableAttribute;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VarInfo"/> class.
    /// </summary>
    /// <param name="dataType">Type of the data.</param>
    /// <param name="variableAttribute">The variable attribute.</param>
    /// <param name="comment">Comment</param>
    private VarInfo(ItemChoiceType1 dataType, PlcAccessAttribute variableAttribute, string comment = "")
    {
        DataType = dataType;
        VariableAttribute = variableAttribute;
        Comment = comment;
    }

    public ItemChoiceType1 DataType { get; }

    /// <summary>
    /// Stays null until SetName or Copy assigns it, so the name must be set before ToPlcOpenXml.
    /// </summary>
    public string Name { get; private set; } = null!;

    public string Comment { get; private set; } = null!;

    /// <summary>
    /// Index 0 is the first array level, created by Array; further levels follow in the order they
    /// were passed in.
    /// </summary>
    internal List<ArrayLevel> ArrayLevel { get; private set; } = [];

    /// <summary>
    /// Gets length. default = 80 -> STRING(80) 
    /// </summary>
    /// <value>The length.</value>
    public int Length { get; private set; } = 80;

    public string? NameDerivedType { get; private set; }

    public int CountArray { get; private set; }

    public bool IsConstant { get; private set; }

    public string? InitValue { get; private set; }

    /// <summary>
    /// Gets the variable attribute.
    /// </summary>
    /// <value>The variable attribute.</value>
    public PlcAccessAttribute VariableAttribute { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance is array.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is array; otherwise, <c>false</c>.
    /// </value>
    public bool IsArray { get; private set; }

    /// <summary>
    /// Rename and return a copy of the current variable
    /// </summary>
    /// <param name="newName"></param>
    /// <returns></returns>
    public VarInfo Copy(string newName)
    {
        // New(STRING) goes through String(), so a copied STRING starts with the default length of
        // 80, and Length is carried over below.
        var ret = New(DataType);

        ret.Name = newName;
        ret.Comment = Comment;
        ret.NameDerivedType = NameDerivedType;
        ret.CountArray = CountArray;
        // The level list is shared rather than duplicated, so adding a level to the copy also
        // changes the source.
        ret.ArrayLevel = ArrayLevel;
        ret.IsConstant = IsConstant;
        ret.InitValue = InitValue;
        ret.VariableAttribute = VariableAttribute;
        ret.IsArray = IsArray;
        ret.IsDerived = IsDerived;
        ret.Length = Length;
        ret.IsArrayPointer = IsArrayPointer;
        ret.AddInputAddress = AddInputAddress;
        ret.AddOutputAddress = AddOutputAddress;
        return ret;
    }

    public bool IsDerived { get; private set; }

    public bool IsArrayPointer { get; private set; }

    public bool AddInputAddress { get; private set; }

    public bool AddOutputAddress { get; private set; }

    #region fluent building interface

    public VarInfo SetName(string name)
    {
        Name = name;
        return this;
    }

    public VarInfo SetComment(string comment)
    {
        Comment = comment;
        return this;
    }

    public VarInfo SetInputAddress(bool setAddress)
    {
        AddInputAddress = setAddress;
        return this;
    }

    /// <summary>
    /// Invariant culture keeps the digits free of locale grouping or signs, e.g. 1000 is written as
    /// "1000" and never "1.000".
    /// </summary>
    public VarInfo SetInitValue(int initValue)
    {
        InitValue = initValue.ToString(CultureInfo.InvariantCulture);
        _initValueSet = true;
        return this;
    }

    public VarInfo SetIsConstant(bool isConstant)
    {
        IsConstant = isConstant;
        return this;
    }

    public VarInfo SetInitValue(string initValue)
    {
        // Null or empty leaves any earlier value in place, so this overload cannot clear an
        // initial value.
        if (string.IsNullOrEmpty(initValue))
        {
            return this;
        }

        InitValue = initValue;
        _initValueSet = true;
        return this;
    }

    public VarInfo SetNameDerivedType(string nameDerivedType)
    {
        NameDerivedType = nameDerivedType;
        return this;
    }

    public VarInfo SetOutputAddress(bool setAddress)
    {
        AddOutputAddress = setAddress;
        return this;
    }

    #endregion

    #region Factories

    /// <summary>
    /// Creates the specified data type.
    /// </summary>
    /// <param name="dataType">Type of the data.</param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo New(ItemChoiceType1 dataType)
    {
        // STRING is routed through String() so it gets the default length of 80.
        if (dataType == ItemChoiceType1.STRING)
        {
            return String();
        }

        return new VarInfo(dataType, PlcAccessAttribute.None, string.Empty);
    }


    /// <summary>
    /// Creates the specified data type.
    /// </summary>
    /// <param name="dataType">Type of the data.</param>
    /// <param name="variableAttribute">The variable attribute.</param>
    /// <param name="comment">Additional comment</param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo New(
        ItemChoiceType1 dataType,
        PlcAccessAttribute variableAttribute = PlcAccessAttribute.None,
        string comment = "")
    {
        if (dataType == ItemChoiceType1.STRING)
        {
            return String(variableAttribute, comment);
        }

        return new VarInfo(dataType, variableAttribute, comment);
    }

    public static VarInfo String(PlcAccessAttribute variableAttribute = PlcAccessAttribute.None, string comment = "")
    {
        return new VarInfo(ItemChoiceType1.STRING, variableAttribute, comment);
    }

    public static VarInfo String(int length, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None, string comment = "")
    {
        // Only this factory sets a length other than 80, e.g. String(20) becomes STRING(20).
        return new VarInfo(ItemChoiceType1.STRING, variableAttribute, comment) { Length = length };
    }

    public static VarInfo Derived(string nameDerivedType, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None, string comment = "")
    {
        // This constructor does not set Comment, so the object initializer sets it.
        return new VarInfo(ItemChoiceType1.derived, variableAttribute)
        {
            IsDerived = true,
            NameDerivedType = nameDerivedType,
            Comment = comment
        };
    }

    /// <summary>
    /// Creates an array of BYTE.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="variableAttribute"></param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo ArrayOfByte(int count, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return Array(ItemChoiceType1.BYTE, count, variableAttribute);
    }

    /// <summary>
    /// Creates an array of INT.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="variableAttribute"></param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo ArrayOfInt(int count, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return Array(ItemChoiceType1.INT, count, variableAttribute);
    }

    /// <summary>
    /// Creates an array of BOOL.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="variableAttribute"></param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo ArrayOfBool(int count, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return Array(ItemChoiceType1.BOOL, count, variableAttribute);
    }

    /// <summary>
    /// The outer bounds come from count, and the inner element count from countInner; the outer
    /// level is appended after the inner one, with Level 1.
    /// </summary>
    public static VarInfo ArrayOfArrayOfBool(int count, int countInner, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        var firstLevel = CreateArrayLevel(count);
        return Array(ItemChoiceType1.BOOL, countInner, variableAttribute, firstLevel);
    }

    /// <summary>
    /// Gives bounds 0..count-1, e.g. count 5 gives 0..4; a count of 0 or less gives 0..0, which is
    /// one element.
    /// </summary>
    private static ArrayLevel CreateArrayLevel(int count)
    {
        var upperLimit = 0;
        if (count >= 1)
        {
            upperLimit = count - 1;
        }

        return new ArrayLevel
        {
            Level = 1,
            LowerLimit = "0",
            UpperLimit = upperLimit.ToString()
        };
    }

    /// <summary>
    /// Creates an array of BOOL.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="upperLimit">The count.</param>
    /// <param name="variableAttribute"></param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo ArrayOfBool(int count, int upperLimit, PlcAccessAttribute variableAttribute)
    {
        return Array(ItemChoiceType1.BOOL, count, 0, upperLimit, variableAttribute);
    }

    /// <summary>
    /// An array of BOOL with maxIndex elements, 0..maxIndex-1; below 1 it still gets 0..0.
    /// </summary>
    public static VarInfo Array(int maxIndex, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return Array(ItemChoiceType1.BOOL, maxIndex, variableAttribute);
    }

    internal static VarInfo Array(ItemChoiceType1 dataType, int count, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None, params ArrayLevel[] otherLevel)
    {
        // Zero-based bounds, e.g. count 10 gives 0..9; a count below 1 still gives 0..0.
        var upperLimit = 0;
        if (count >= 1)
        {
            upperLimit = count - 1;
        }

        return Array(dataType, count, 0, upperLimit, variableAttribute, otherLevel);
    }

    public static VarInfo Array(ItemChoiceType1 dataType, int count, int upperLimit, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return Array(dataType, count, 0, upperLimit, variableAttribute);
    }

    /// <summary>
    /// The level built here always has Level 0 and comes first, before otherLevel.
    /// </summary>
    internal static VarInfo Array(ItemChoiceType1 dataType, int count, int lowerLimit, int upperLimit, PlcAccessAttribute variableAttribute, params ArrayLevel[] otherLevel)
    {
        var firstLevel = new ArrayLevel
        {
            Level = 0,
            LowerLimit = lowerLimit.ToString(),
            UpperLimit = upperLimit.ToString()
        };

        // The one-argument constructor leaves Comment unset, so it is null unless set afterwards.
        var info = new VarInfo(dataType);
        info.ArrayLevel.Add(firstLevel);
        info.IsArray = true;
        info.CountArray = count;
        info.VariableAttribute = variableAttribute;
        foreach (var level in otherLevel)
        {
            info.ArrayLevel.Add(level);
        }

        return info;
    }

    public static VarInfo ArrayOfArrayOfDerived(string nameDerivedType, int count, int countInner, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        var firstLevel = CreateArrayLevel(count);
        var info = Array(ItemChoiceType1.derived, countInner, variableAttribute, firstLevel);
        info.NameDerivedType = nameDerivedType;
        info.IsDerived = true;
        return info;
    }

    /// <summary>
    /// The open-bounds array text is stored as the derived type name, and the variable is not
    /// marked as an array.
    /// </summary>
    public static VarInfo ArrayDerivedPointer(string nameDerivedType, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return VarInfo.Derived("ARRAY [*] OF " + nameDerivedType, variableAttribute);
    }


    /// <summary>
    /// nameDerivedType is not used; only the ARRAY type and the pointer flag are set.
    /// </summary>
    public static VarInfo ArrayBoolPointer(string nameDerivedType, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(ItemChoiceType1.array, variableAttribute)
        {
            IsArrayPointer = true
        };
    }

    /// <summary>
    /// Creates an array of derived.
    /// </summary>
    /// <param name="nameDerivedType">Name of the derived type.</param>
    /// <param name="lowerLimit">limit</param>
    /// <param name="count">The count.</param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo ArrayDerived(string nameDerivedType, int lowerLimit, int count, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        // Unlike Array, the upper bound here is count itself, e.g. lowerLimit 1 with count 4 gives
        // 1..4. A count below 1 collapses the bounds to lowerLimit..lowerLimit.
        var upperLimit = lowerLimit;
        if (count >= 1)
        {
            upperLimit = count;
        }

        var info = Array(ItemChoiceType1.derived, count, lowerLimit, upperLimit, variableAttribute);
        info.NameDerivedType = nameDerivedType;
        info.IsDerived = true;
        return info;
    }

    /// <summary>
    /// Creates this instance.
    /// </summary>
    /// <returns>
    /// BOOL
    /// </returns>
    public static VarInfo Bool(PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(ItemChoiceType1.BOOL, variableAttribute);
    }

    /// <summary>
    /// Creates this instance.
    /// </summary>
    /// <returns>
    /// UDINT
    /// </returns>
    public static VarInfo Udint(PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(ItemChoiceType1.UDINT, variableAttribute);
    }

    /// <summary>
    /// Creates this instance.
    /// </summary>
    /// <returns>
    /// DINT
    /// </returns>
    public static VarInfo Dint(PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(ItemChoiceType1.DINT, variableAttribute);
    }

    /// <summary>
    /// Creates this instance.
    /// </summary>
    /// <returns>
    /// INT
    /// </returns>
    public static VarInfo Int(PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(ItemChoiceType1.INT, variableAttribute);
    }

    /// <summary>
    /// Creates this instance.
    /// </summary>
    /// <returns>
    /// UINT
    /// </returns>
    public static VarInfo Uint(PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(ItemChoiceType1.UINT, variableAttribute);
    }

    /// <summary>
    /// Creates this instance.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="variableAttribute"></param>
    /// <returns>
    /// The Descriptor.
    /// </returns>
    public static VarInfo From(ItemChoiceType1 type, PlcAccessAttribute variableAttribute = PlcAccessAttribute.None)
    {
        return new VarInfo(type, variableAttribute);
    }

    #endregion

    #region Convert to PlcOpenType

    public varListPlainVariable ToPlcOpenXml()
    {
        return GetVarListPlainVariable(this);
    }


    private static varListPlainVariable GetVarListPlainVariable(VarInfo varInfo)
    {
        // Arrays are built entirely by the helper, so the steps below, covering initial value,
        // address and comment, do not apply to them.
        if (varInfo.IsArray)
        {
            return ShemaElementHelper.CreateVarListPlainVariableArray(varInfo);
        }

        // Creates the variable with the right name

        varListPlainVariable result = new varListPlainVariable { name = varInfo.Name };

        if (!string.IsNullOrEmpty(varInfo.InitValue))
        {
            result.initialValue = ShemaElementHelper.CreateInitialValue(varInfo);
        }

        if (varInfo.AddInputAddress)
        {
            // https://plcopen.org/tools-services/user-groups/documentation/whitepaper-plcopen-xml-address-values-variables
            result.address = "%I*";
        }
        // When both address flags are set, this output address overwrites the input address.
        if (varInfo.AddOutputAddress)
        {
            // https://plcopen.org/tools-services/user-groups/documentation/whitepaper-plcopen-xml-address-values-variables
            result.address = "%Q*";
        }

        // Creates the type element
        var elType = ShemaElementHelper.Convert(varInfo.DataType, varInfo.Length, varInfo.NameDerivedType);
        result.type = elType;
        result.addData = ShemaElementHelper.CreateVariableAttributeData(varInfo);


        ShemaElementHelper.CreateCommentElement(varInfo.Comment, result);
        return result;
    }
    #endregion
}
