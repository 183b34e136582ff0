/*
 * Describes a position in the Plant, HwZone and Sequence hierarchy by its name parts and derives
 * GVL names from them. The From factories check that the number of parts fits the type before
 * constructing. Plant needs exactly one part, HwZone two and Sequence three, while any other type
 * needs at least one.
 */
namespace Bridelor.CodeGeneration.Common;

internal class CodeGenHierarchyInfo
{
    private CodeGenHierarchyInfo(HierachyType type, string[] hierarchyPlcVariableParts)
    {
        Hierachy = type;
        HierachyVariableParts = hierarchyPlcVariableParts;

        var sbGvlName = new System.Text.StringBuilder();
        var sbGvlNameUnderlines = new System.Text.StringBuilder();
        sbGvlName.Append("GVL_");
        sbGvlNameUnderlines.Append("GVL_");
        // Example: parts "P1" and "Z1" give GvlName "GVL_P1.Z1" and FullGvlNameUnderlineSeparated
        // "GVL_P1_Z1"; the trailing separator is trimmed after the loop.
        for (int i = 0; i < HierachyVariableParts.Length; i++)
        {
            sbGvlName.Append(HierachyVariableParts[i]).Append('.');
            sbGvlNameUnderlines.Append(HierachyVariableParts[i]).Append('_');
        }
        GvlName = sbGvlName.ToString().TrimEnd('.');
        FullGvlNameUnderlineSeparated = sbGvlNameUnderlines.ToString().TrimEnd('_');
    }

    internal HierachyType Hierachy { get; }
    internal string[] HierachyVariableParts { get; }
    internal string GvlName { get; }
    internal string FullGvlNameUnderlineSeparated { get; }
    internal string GvlLastNamePart
    {
        get { return "GVL_" + LastNamePart; }
    }

    internal string LastNamePart
    {
        // Verify makes sure at least one part exists; a null last entry yields an empty string.
        get { return HierachyVariableParts[HierachyVariableParts.Count() - 1] ?? ""; }
    }

    public static CodeGenHierarchyInfo From(params string[] hierarchyVariableParts)
    {
        // Defaults to Plant, so exactly one part is accepted.
        return From(HierachyType.Plant, hierarchyVariableParts);
    }

    public static CodeGenHierarchyInfo From(HierachyType type, params string[] hierarchyVariableParts)
    {
        Verify(type, hierarchyVariableParts);
        return new CodeGenHierarchyInfo(type, hierarchyVariableParts);
    }

    public static CodeGenHierarchyInfo From(HierachyType type, string[] hierarchyVariableParts, string additionalPart)
    {
        ArgumentNullException.ThrowIfNull(additionalPart);

        List<string> finalHierarchy = [];
        finalHierarchy.AddRange(hierarchyVariableParts);
        // The added part counts in the length check, so for HwZone the base array must hold
        // exactly one part.
        finalHierarchy.Add(additionalPart);

        return From(type, finalHierarchy.ToArray());
    }

    private static void Verify(HierachyType type, string[] hierarchyVariableParts)
    {
        ArgumentNullException.ThrowIfNull(hierarchyVariableParts);

        int len = hierarchyVariableParts.Length;
        if (len <= 0)
        {
            throw new ArgumentException($"cannot generate valid {nameof(CodeGenHierarchyInfo)} without 0 {nameof(hierarchyVariableParts)}");
        }

        if ((type == HierachyType.Plant && len != 1) ||
            (type == HierachyType.HwZone && len != 2) ||
            (type == HierachyType.Sequence && len != 3))
        {
            throw new ArgumentException($"cannot generate valid {nameof(CodeGenHierarchyInfo)} " +
                $"of type {type} with {len} {nameof(hierarchyVariableParts)}");
        }
    }

    public string ToFullVariableNameUnderlineSeparated(string flexibleVariableNamePart)
    {
        // No separator is inserted: "GVL_P1_Z1" with "_xRun" gives "GVL_P1_Z1_xRun".
        return FullGvlNameUnderlineSeparated + flexibleVariableNamePart;
    }
}
