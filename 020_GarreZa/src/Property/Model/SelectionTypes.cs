/*
 * Builds the option lists that property editors offer for several enums, and picks which entry in
 * such a list should be selected. Each Get…Items method creates a fresh list of SelectionValue
 * pairs (an enum value plus its display text, mostly taken from PropertyResource) and passes it
 * through FilterItems to drop any values the caller names. The matching ChooseSelected extension
 * looks up a value in such a list through Find. Find falls back first to a default value and then
 * to the first entry. SelectionValue is a mutable value and text pair whose ToString returns the
 * text.
 */
using Bridelor.Project.Model.Types;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace GarreZa.Property.Model;

/// <summary>
/// Being a static class lets the ChooseSelected methods act as extension methods on the lists. Each
/// enum type gets its own builder and chooser, and all of them share the two private helpers at the
/// bottom.
/// </summary>
internal static class SelectionTypes
{
    /// <summary>
    /// The default is Equals. If both the value and Equals have been filtered out of the list, the
    /// first remaining entry is returned instead.
    /// </summary>
    public static SelectionValue<AnalogFunction> ChooseSelected(this List<SelectionValue<AnalogFunction>> list, AnalogFunction value, AnalogFunction defaultValue = AnalogFunction.Equals) => Find(list, value, defaultValue);

    /// <summary>
    /// Entries appear in the order written here, and callers receive a new list on each call. With
    /// no arguments, all seven functions are kept.
    /// </summary>
    public static List<SelectionValue<AnalogFunction>> GetFunctionItems(params AnalogFunction[] filterOut)
    {
        var list = new List<SelectionValue<AnalogFunction>>
        {
            new() { Value = AnalogFunction.None, DisplayText = PropertyResource.AnalogFunction_None },
            new() { Value = AnalogFunction.Equals, DisplayText = PropertyResource.AnalogFunction_Equals },
            new() { Value = AnalogFunction.GreaterThan, DisplayText = PropertyResource.AnalogFunction_GreaterThan },
            new() { Value = AnalogFunction.LessThan, DisplayText = PropertyResource.AnalogFunction_LessThan },
            new() { Value = AnalogFunction.GreaterEquals, DisplayText = PropertyResource.AnalogFunction_GreaterEquals },
            new() { Value = AnalogFunction.LessEquals, DisplayText = PropertyResource.AnalogFunction_LessEquals },
            new() { Value = AnalogFunction.Window, DisplayText = PropertyResource.AnalogFunction_Window }
        };

        return FilterItems(list, filterOut);
    }

    /// <summary>
    /// There are two overloads, for a List and for an ObservableCollection. The second copies its
    /// items with ToList so that it can use List.Find. ToList copies references, so the returned
    /// entry is the same instance that sits in the caller's collection.
    /// </summary>
    public static SelectionValue<DecisionCriteria> ChooseSelected(this List<SelectionValue<DecisionCriteria>> list, DecisionCriteria value, DecisionCriteria defaultValue = DecisionCriteria.Zone) => Find(list, value, defaultValue);
    public static SelectionValue<DecisionCriteria> ChooseSelected(this ObservableCollection<SelectionValue<DecisionCriteria>> list, DecisionCriteria value, DecisionCriteria defaultValue = DecisionCriteria.Zone) => Find(list.ToList(), value, defaultValue);

    /// <summary>
    /// Unlike the other builders, this one uses literal English labels instead of resource strings
    /// and takes no filter argument, so it always returns all three criteria.
    /// </summary>
    internal static ObservableCollection<SelectionValue<DecisionCriteria>> GetDecisionCriteriaItems()
    {
        return new ObservableCollection<SelectionValue<DecisionCriteria>>
        {
            new() { Value = DecisionCriteria.None, DisplayText = "None" },
            new() { Value = DecisionCriteria.Zone, DisplayText = "Zone" },
            new() { Value = DecisionCriteria.Parameter, DisplayText = "Parameter" }
        };
    }

    /// <summary>
    /// GetItems for ZoneSignalMode returns a List, so this chooser applies only once those items
    /// are placed in an ObservableCollection.
    /// </summary>
    public static SelectionValue<ZoneSignalMode> ChooseSelected(this ObservableCollection<SelectionValue<ZoneSignalMode>> list, ZoneSignalMode value, ZoneSignalMode defaultValue = ZoneSignalMode.Digital) => Find(list.ToList(), value, defaultValue);

    /// <summary>
    /// Two GetItems overloads are told apart only by their params element type. A call with no
    /// arguments matches both and is ambiguous, so callers must pass at least one value or a typed
    /// array.
    /// </summary>
    public static List<SelectionValue<ZoneSignalMode>> GetItems(params ZoneSignalMode[] filterOut)
    {
        var list = new List<SelectionValue<ZoneSignalMode>>
        {
            new() { Value = ZoneSignalMode.Digital, DisplayText = PropertyResource.ZoneSignalMode_Digital },
            new() { Value = ZoneSignalMode.AnalogParameter, DisplayText = PropertyResource.ZoneSignalMode_AnalogParameter }
        };

        return FilterItems(list, filterOut);
    }

    public static SelectionValue<ParameterType> ChooseSelected(this ObservableCollection<SelectionValue<ParameterType>> list, ParameterType value, ParameterType defaultValue = ParameterType.Input) => Find(list.ToList(), value, defaultValue);

    /// <summary>
    /// Because this list is an ObservableCollection, the ObservableCollection overload of
    /// FilterItems is chosen, and a new collection is returned.
    /// </summary>
    public static ObservableCollection<SelectionValue<ParameterType>> GetItems(params ParameterType[] filterOut)
    {
        var list = new ObservableCollection<SelectionValue<ParameterType>>
        {
            new() { Value = ParameterType.Input, DisplayText = PropertyResource.DriverConnectionParameterType_In },
            new() { Value = ParameterType.Output, DisplayText = PropertyResource.DriverConnectionParameterType_Out }
        };

        return FilterItems(list, filterOut);
    }

    /// <summary>
    /// The default is In. So if a caller asks for a value that is not in the list, the In entry is
    /// selected if it is still present.
    /// </summary>
    public static SelectionValue<FunctionHardwareDirection> ChooseSelected(this ObservableCollection<SelectionValue<FunctionHardwareDirection>> list, FunctionHardwareDirection value, FunctionHardwareDirection defaultValue = FunctionHardwareDirection.In) => Find(list.ToList(), value, defaultValue);

    public static ObservableCollection<SelectionValue<FunctionHardwareDirection>> GetDirectionItems(params FunctionHardwareDirection[] filterOut)
    {
        var list = new ObservableCollection<SelectionValue<FunctionHardwareDirection>>
        {
            new() { Value = FunctionHardwareDirection.In, DisplayText = PropertyResource.DriverHardwareDirection_In },
            new() { Value = FunctionHardwareDirection.Out, DisplayText = PropertyResource.DriverHardwareDirection_Out }
        };

        return FilterItems(list, filterOut);
    }

    public static SelectionValue<FunctionConnectionDataTypes> ChooseSelected(this ObservableCollection<SelectionValue<FunctionConnectionDataTypes>> list, FunctionConnectionDataTypes value, FunctionConnectionDataTypes defaultValue = FunctionConnectionDataTypes.BOOL) => Find(list.ToList(), value, defaultValue);

    /// <summary>
    /// This gives the full set of 19 data types, ending with WORD, DWORD, LWORD, derived and array.
    /// </summary>
    public static ObservableCollection<SelectionValue<FunctionConnectionDataTypes>> GetDataTypeItems(params FunctionConnectionDataTypes[] filterOut)
    {
        var list = new ObservableCollection<SelectionValue<FunctionConnectionDataTypes>>
        {
             new() { Value = FunctionConnectionDataTypes.BOOL, DisplayText = PropertyResource.FunctionConnectionDataTypes_BOOL },
             new() { Value = FunctionConnectionDataTypes.BYTE, DisplayText = PropertyResource.FunctionConnectionDataTypes_BYTE },
             new() { Value = FunctionConnectionDataTypes.INT, DisplayText = PropertyResource.FunctionConnectionDataTypes_INT },
             new() { Value = FunctionConnectionDataTypes.DINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_DINT },
             new() { Value = FunctionConnectionDataTypes.REAL, DisplayText = PropertyResource.FunctionConnectionDataTypes_REAL },
             new() { Value = FunctionConnectionDataTypes.LREAL, DisplayText = PropertyResource.FunctionConnectionDataTypes_LREAL },
             new() { Value = FunctionConnectionDataTypes.SINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_SINT },
             new() { Value = FunctionConnectionDataTypes.USINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_USINT },
             new() { Value = FunctionConnectionDataTypes.UINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_UINT },
             new() { Value = FunctionConnectionDataTypes.UDINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_UDINT },
             new() { Value = FunctionConnectionDataTypes.LINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_LINT },
             new() { Value = FunctionConnectionDataTypes.ULINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_ULINT },
             new() { Value = FunctionConnectionDataTypes.TIME, DisplayText = PropertyResource.FunctionConnectionDataTypes_TIME },
             new() { Value = FunctionConnectionDataTypes.STRING, DisplayText = PropertyResource.FunctionConnectionDataTypes_STRING },
             new() { Value = FunctionConnectionDataTypes.WORD, DisplayText = PropertyResource.FunctionConnectionDataTypes_WORD },
             new() { Value = FunctionConnectionDataTypes.DWORD, DisplayText = PropertyResource.FunctionConnectionDataTypes_DWORD },
             new() { Value = FunctionConnectionDataTypes.LWORD, DisplayText = PropertyResource.FunctionConnectionDataTypes_LWORD },
             new() { Value = FunctionConnectionDataTypes.derived, DisplayText = PropertyResource.FunctionConnectionDataTypes_DERIVED },
             new() { Value = FunctionConnectionDataTypes.array, DisplayText = PropertyResource.FunctionConnectionDataTypes_ARRAY }
        };

        return FilterItems(list, filterOut);
    }

    /// <summary>
    /// This holds the first 16 entries of GetDataTypeItems, in the same order and stopping at
    /// DWORD. LWORD, derived and array are therefore never offered for parameters. An entry added
    /// here is not added to the other list automatically.
    /// </summary>
    public static ObservableCollection<SelectionValue<FunctionConnectionDataTypes>> GetParameterDataTypeItems(params FunctionConnectionDataTypes[] filterOut)
    {
        var list = new ObservableCollection<SelectionValue<FunctionConnectionDataTypes>>
        {
             new() { Value = FunctionConnectionDataTypes.BOOL, DisplayText = PropertyResource.FunctionConnectionDataTypes_BOOL },
             new() { Value = FunctionConnectionDataTypes.BYTE, DisplayText = PropertyResource.FunctionConnectionDataTypes_BYTE },
             new() { Value = FunctionConnectionDataTypes.INT, DisplayText = PropertyResource.FunctionConnectionDataTypes_INT },
             new() { Value = FunctionConnectionDataTypes.DINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_DINT },
             new() { Value = FunctionConnectionDataTypes.REAL, DisplayText = PropertyResource.FunctionConnectionDataTypes_REAL },
             new() { Value = FunctionConnectionDataTypes.LREAL, DisplayText = PropertyResource.FunctionConnectionDataTypes_LREAL },
             new() { Value = FunctionConnectionDataTypes.SINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_SINT },
             new() { Value = FunctionConnectionDataTypes.USINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_USINT },
             new() { Value = FunctionConnectionDataTypes.UINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_UINT },
             new() { Value = FunctionConnectionDataTypes.UDINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_UDINT },
             new() { Value = FunctionConnectionDataTypes.LINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_LINT },
             new() { Value = FunctionConnectionDataTypes.ULINT, DisplayText = PropertyResource.FunctionConnectionDataTypes_ULINT },
             new() { Value = FunctionConnectionDataTypes.TIME, DisplayText = PropertyResource.FunctionConnectionDataTypes_TIME },
             new() { Value = FunctionConnectionDataTypes.STRING, DisplayText = PropertyResource.FunctionConnectionDataTypes_STRING },
             new() { Value = FunctionConnectionDataTypes.WORD, DisplayText = PropertyResource.FunctionConnectionDataTypes_WORD },
             new() { Value = FunctionConnectionDataTypes.DWORD, DisplayText = PropertyResource.FunctionConnectionDataTypes_DWORD },
        };

        return FilterItems(list, filterOut);
    }

    /// <summary>
    /// An item is kept unless its Value equals one of the filterOut values, compared with Equals.
    /// For example, GetDirectionItems(FunctionHardwareDirection.Out) leaves only the In entry. If
    /// every value is filtered out, the list is empty and a later ChooseSelected on it throws.
    /// Passing an explicit null array makes the foreach throw NullReferenceException.
    /// </summary>
    private static List<SelectionValue<T>> FilterItems<T>(List<SelectionValue<T>> source, params T[] filterOut) => source.Where(item =>
    {
        foreach (var type in filterOut)
        {
            if (type.Equals(item.Value))
                return false;
        }
        return true;
    }).ToList();

    /// <summary>
    /// The source collection is left unchanged. Its items are copied into a List, filtered by the
    /// List overload, and wrapped in a new ObservableCollection. The result holds the same
    /// SelectionValue instances, not copies.
    /// </summary>
    private static ObservableCollection<SelectionValue<T>> FilterItems<T>(ObservableCollection<SelectionValue<T>> source, params T[] filterOut)
    {
        var regularList = new List<SelectionValue<T>>();
        var filteredList = FilterItems(source.ToList(), filterOut);

        regularList.AddRange(filteredList);

        return new ObservableCollection<SelectionValue<T>>(regularList);
    }
    /// <summary>
    /// The selection is resolved in three steps: the first entry whose Value equals value, else the
    /// first entry equal to defaultValue, else the entry at index 0. Example: with
    /// GetDataTypeItems(BOOL, STRING), asking for STRING finds neither STRING nor the BOOL default,
    /// so BYTE is returned.
    /// </summary>
    private static SelectionValue<T> Find<T>(List<SelectionValue<T>> source, T value, T defaultValue)
    {
        // Enum arguments are boxed and never null, so for the types used in this class these
        // checks cannot throw.
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(value, nameof(value));
        ArgumentNullException.ThrowIfNull(defaultValue, nameof(defaultValue));

        // Rejecting an empty list here means the final source[0] fallback always has an element to
        // return.
        if (source.Count <= 0)
        {
            throw new ArgumentException("");
        }

        // List.Find returns the first match, or null when there is none. If two entries share a
        // value, the earlier one wins.
        var item = source.Find(item => item.Value.Equals(value));

        if (item is not null) 
            return item;

        var defaultItem = source.Find(item => item.Value.Equals(defaultValue));

        if (defaultItem is not null) 
            return defaultItem;

        return source[0];
    }
}

/// <summary>
/// A plain, mutable pair. Nothing ties Value to DisplayText after construction, so changing one
/// does not update the other.
/// </summary>
public class SelectionValue<T>
{
    /// <summary>
    /// DisplayText starts empty rather than null, so ToString does not return null unless the text
    /// is later set to null. Value is left at default(T).
    /// </summary>
    public SelectionValue()
    {
        DisplayText = string.Empty;
    }

    public SelectionValue(T value, string displayText)
    {
        Value = value;
        DisplayText = displayText;
    }

    public T Value { get; set; }

    public string DisplayText { get; set; }

    /// <summary>
    /// Returning the label lets a control that renders items through ToString show DisplayText
    /// without needing any extra setup.
    /// </summary>
    public override string ToString()
    {
        return DisplayText;
    }
}
