using System;
using System.Collections.Generic;
using System.Text;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents the configuration for a project, encapsulated within the record.
/// </summary>
/// <remarks>
/// This record defines the structure for storing and managing project configuration data, including its name, description, type, and hierarchical children nodes.
/// </remarks>
[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
public sealed record ProjectConfigurationDto : IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectConfigurationDto"/> record with a specified name.
    /// </summary>
    /// <param name="name">The name to assign to the project configuration.</param>
    /// <remarks>
    /// This constructor sets the project name to the provided value, auto-generates a unique ID, and initializes
    /// with empty description and empty children collection.
    /// </remarks>
    public ProjectConfigurationDto(string name)
    {
        // Every construction draws a new Guid, so two configurations built with the same name
        // still get distinct ids. Copies made with a with expression keep the source id.
        Id = new ProjectConfigurationId(Guid.NewGuid());
        Name = name;
        Description = string.Empty;
        Children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
        ProjectType = ProjectType.BridelorStandard;
    }

    /// <summary>
    /// The storage interface sees the same typed Id, exposed as its Guid-based interface.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    public ProjectConfigurationId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    public ProjectType ProjectType { get; init; }

    public IReadOnlyDictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> Children { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectConfigurationDto"/> record using a copy of another instance.
    /// </summary>
    /// <param name="other">The source <see cref="ProjectConfigurationDto"/> instance to copy data from.</param>
    /// <remarks>
    /// This constructor copies the source configuration, including creating a new dictionary for all child nodes.
    /// </remarks>
    protected ProjectConfigurationDto(ProjectConfigurationDto other)
    {
        Id = other.Id;
        Name = other.Name;
        Description = other.Description;
        ProjectType = other.ProjectType;
        // With expressions go through this constructor. The top-level dictionary is new, so adding
        // or removing entries in a copy leaves the source unchanged. The node records it holds are
        // shared between both.
        Children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>(other.Children);
    }

    /// <summary>
    /// Provides a string representation of the project configuration, including its ID and a hierarchical tree view of child nodes.
    /// </summary>
    /// <returns>A formatted string representing the project configuration's structure.</returns>
    private string DebuggerDisplay
    {
        get
        {
            var builder = new StringBuilder();

            // Name and id are written with no separator between them.
            builder.AppendLine($"{Name}{Id.ToString()}");
            // Top-level children start at depth 1, so they sit four spaces in under the header
            // line.
            builder.AppendLine(DrawChildren(1, Children));

            return builder.ToString();
        }
    }

    /// <summary>
    /// Draws a hierarchical tree representation of the project configuration's children nodes with indentation.
    /// </summary>
    /// <param name="deep">The depth level for indentation, where each level adds four spaces.</param>
    /// <param name="children">The dictionary of child nodes to be represented in the tree.</param>
    /// <returns>A formatted string displaying the child nodes in a tree structure.</returns>
    private string DrawChildren(int deep, IReadOnlyDictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> children)
    {
        var builder = new StringBuilder();

        // Dictionary enumeration order is unspecified, so sibling order in this view may differ
        // from the order the entries were added.
        foreach (var (key, value) in children)
        {
            // For example, depth 2 gives eight spaces, then " |- ", then the node name directly
            // followed by its key.
            builder.AppendLine($"{Indent(deep)} |- {value.Name}{key.ToString()}");
            // Recursion goes one level deeper per nesting. The tree must not contain a node inside
            // its own subtree, or this never ends.
            builder.Append(DrawChildren(deep + 1, value.Children));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Generates a string of spaces for indenting structured text based on the specified depth.
    /// </summary>
    /// <param name="deep">The depth level determining the number of spaces to include.</param>
    /// <returns>A string consisting of spaces, with four spaces per depth level.</returns>
    private string Indent(int deep)
    {
        var builder = new StringBuilder();

        // A depth of zero or less yields an empty string.
        for (var i = 0; i < deep; i++)
        {
            builder.Append("    ");
        }

        return builder.ToString();
    }
}
