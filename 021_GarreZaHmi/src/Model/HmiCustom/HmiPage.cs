using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GarreZa.Hmi.Model.HmiCustom;

/// <summary>
/// Represents a single HmiCustom page.
/// </summary>
[DataContract]
public class HmiPage
{
    /// <summary>
    /// Gets or sets name of the page, e.g HomePage
    /// </summary>
    [DataMember]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets editor type is used to distinguish between designer and non designer pages.
    /// </summary>
    [DataMember]
    public HmiPageTypes EditorType { get; set; } = HmiPageTypes.Fixed;

    /// <summary>
    /// Gets or sets elements currently placed on the page
    /// </summary>
    public IReadOnlyList<UIDescriptionElement> Elements { get; set; } = new List<UIDescriptionElement>();
}
