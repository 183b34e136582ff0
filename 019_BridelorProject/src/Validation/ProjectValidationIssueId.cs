/*
 * Wraps a Guid as a value-type identifier for a validation issue, with equality, hashing and an
 * uppercase braced string form. The constructor computes the Guid's hash once and stores it, and
 * both GetHashCode and Equals reuse that stored value.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using Calsavex.Shared.Id;

namespace Bridelor.Project.Validation;

/// <summary>
/// Identifies a validation issue.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ProjectValidationIssueId : IGuidBasedId, IEquatable<ProjectValidationIssueId>
{
    /// <summary>
    /// Gets a reference to the raw id.
    /// </summary>
    /// <inheritdoc />
    public Guid Guid { get; }


    /// <param name="guid"><inheritdoc cref="IGuidBasedId.Guid" path="/summary" /></param>
    /// <inheritdoc cref="IGuidBasedId()" path="/summary" />
    public ProjectValidationIssueId(Guid guid)
    {
        Guid = guid;

        // This runs after Guid is assigned because it hashes that property.
        _cachedHashCode = Guid.GetHashCode();
    }


    /// <inheritdoc />
    public override string ToString()
    {
        // The "B" format puts braces around the hyphenated hex digits, and upper-casing makes the
        // letters capitals.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    /// <inheritdoc />
    public override bool Equals(object? other)
    {
        return other is ProjectValidationIssueId id && Equals(id);
    }

    /// <inheritdoc />
    public bool Equals(ProjectValidationIssueId other)
    {
        // Different hashes mean the Guids differ, so this returns early; equal hashes can still
        // collide, so the Guid comparison decides.
        if (_cachedHashCode != other._cachedHashCode)
            return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ProjectValidationIssueId a, ProjectValidationIssueId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ProjectValidationIssueId a, ProjectValidationIssueId b)
    {
        return !a.Equals(b);
    }


    private readonly int _cachedHashCode;


    /// <summary>
    /// The DebuggerDisplay attribute reads this, and "nq" shows it without quotes.
    /// </summary>
    internal string DebuggerDisplay => ToString();
}
