/*
 * Maps a parameter collection and its parameters between DTO and storage entity form. The two
 * directions are not exact mirrors: some fields are renamed, writing fills defaults for missing
 * limits, and reading fills two DTO text fields from one stored field. Each internal Map handles
 * the collection and calls a list overload, which maps parameters one by one in order.
 */
using System;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;
using System.Collections.Generic;

namespace Bridelor.Project.Model.StorageMapper;

/// <summary>
/// Contains an extension methods for mapping a Storage DTO Model to its attached Storage File entity equivalent.
/// </summary>
internal static class ParameterMapper
{
    /// <summary>
    /// Only id, name and the parameters are carried at collection level, in either direction.
    /// </summary>
    internal static ParameterCollectionEntity Map(this ParameterCollectionDto from)
    {
        return new ParameterCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Parameters = Map(from.Parameters),
        };
    }
    private static List<ParameterEntity> Map(IEnumerable<ParameterDto> listFrom)
    {
        var listTo = new List<ParameterEntity>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    /// <summary>
    /// HmiText is stored as DisplayText and DefaultDisplayText is not written. A null LimitMin or
    /// LimitMax is stored as 0 or 100, so a DTO with no limits reads back with LimitMin 0 and
    /// LimitMax 100 instead of null.
    /// </summary>
    private static ParameterEntity Map(this ParameterDto from)
    {
        return new ParameterEntity
        {
            Id = from.Id,
            Name = from.Name, 
            VariableName = from.VariableName,
            PlcOpenType = from.PlcOpenType,
            DisplayText = from.HmiText,
            InitialValue = from.InitialValue,
            LimitMin = from.LimitMin ?? 0d,
            LimitMax = from.LimitMax ?? 100d,
            DecimalDigits = from.DecimalDigits,
            DecimalPlace = from.DecimalPlace,
            Unit = from.Unit,
            Section = from.Section,
            ButtonMode = from.ButtonMode,
            Disable = from.Disable,
            HideInHmi = from.HideInHmi,
            ParameterType = from.Type,
            SpecialParameterType = from.SpecialType,
            Group = from.Group
        };
    }
    internal static ParameterCollectionDto Map(this ParameterCollectionEntity from)
    {
        return new ParameterCollectionDto(from.Name)
        {
            Id = from.Id,
            Parameters = Map(from.Parameters),
        };
    }
    private static List<ParameterDto> Map(IEnumerable<ParameterEntity> listFrom)
    {
        var listTo = new List<ParameterDto>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    /// <summary>
    /// The stored DisplayText fills both DefaultDisplayText and HmiText, so after a round trip the
    /// two are equal even if they differed before writing.
    /// </summary>
    private static ParameterDto Map(this ParameterEntity from)
    {
        return new ParameterDto(from.Name)
        {
            Id = from.Id,
            DefaultDisplayText = from.DisplayText,
            HmiText = from.DisplayText,
            VariableName = from.VariableName,
            PlcOpenType = from.PlcOpenType,
            InitialValue = from.InitialValue,
            Unit = from.Unit,
            LimitMin = from.LimitMin,
            LimitMax = from.LimitMax,
            DecimalDigits = from.DecimalDigits,
            DecimalPlace = from.DecimalPlace,
            Section = from.Section,
            Disable = from.Disable,
            HideInHmi = from.HideInHmi,
            ButtonMode = from.ButtonMode,
            Type = from.ParameterType,
            SpecialType = from.SpecialParameterType,
            Group = from.Group
        };
    }
}
