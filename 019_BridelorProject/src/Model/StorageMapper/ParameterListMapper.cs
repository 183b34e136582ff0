/*
 * Maps a parameter list collection between DTO and storage entity in both directions across three
 * levels: the collection holds parameter lists, and each list holds values. Each internal Map
 * builds the top object and calls a private list overload, which calls a per-item Map, and for a
 * list that per-item Map maps its values the same way, so the whole tree is copied into new lists.
 * No level checks for null, so a null ParameterLists or Values collection throws when enumerated.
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
internal static class ParameterListMapper
{
    internal static ParameterListCollectionEntity Map(this ParameterListCollectionDto from)
    {
        return new ParameterListCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            ParameterLists = Map(from.ParameterLists),
        };
    }
    /// <summary>
    /// Keeps source order: item n of the input becomes item n of the result.
    /// </summary>
    private static List<ParameterListEntity> Map(IEnumerable<ParameterListDto> listFrom)
    {
        var listTo = new List<ParameterListEntity>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    /// <summary>
    /// Values goes through the value list overload, so each list entity gets its own new value
    /// list.
    /// </summary>
    private static ParameterListEntity Map(this ParameterListDto from)
    {
        return new ParameterListEntity
        {
            Id = from.Id,
            Name = from.Name,
            Type = from.Type,
            Values = Map(from.Values)
        };
    }
    private static List<ParameterListValueEntity> Map(IEnumerable<ParameterListValueDto> listFrom)
    {
        var listTo = new List<ParameterListValueEntity>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    /// <summary>
    /// Copies each value field one to one, including the three parameter id references and the step
    /// id, without checking them against any parameter collection.
    /// </summary>
    private static ParameterListValueEntity Map(this ParameterListValueDto from)
    {
        return new ParameterListValueEntity
        {
            Id = from.Id,
            Name = from.Name,
            Value = from.Value,
            IgnoreCodeGeneration = from.IgnoreCodeGeneration,
            Function = from.Function,
            ParameterId = from.ParameterId,
            WindowNegativeParameterId = from.WindowNegativeParameterId,
            WindowPositiveParameterId = from.WindowPositiveParameterId,
            StepId = from.StepId
        };
    }
    /// <summary>
    /// Reverse entry: the name goes through the DTO constructor, and id, description and lists are
    /// copied back.
    /// </summary>
    internal static ParameterListCollectionDto  Map(this ParameterListCollectionEntity from)
    {
        return new ParameterListCollectionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            ParameterLists = Map(from.ParameterLists),
        };
    }
    private static List<ParameterListDto> Map(List<ParameterListEntity> listFrom)
    {
        var listTo = new List<ParameterListDto>();    

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    /// <summary>
    /// DTO lists and values take their name through the constructor, so Name is absent from these
    /// initializers.
    /// </summary>
    private static ParameterListDto Map(this ParameterListEntity from)
    {
        return new ParameterListDto(from.Name)
        {
            Id = from.Id,
            Type = from.Type,
            Values = Map(from.Values)
        };
    }
    private static List<ParameterListValueDto> Map(List<ParameterListValueEntity> listFrom)
    {
        var listTo = new List<ParameterListValueDto>();

        foreach (var from in listFrom)
        {
            listTo.Add(Map(from));
        }
        return listTo;
    }
    private static ParameterListValueDto Map(this ParameterListValueEntity from)
    {
        return new ParameterListValueDto(from.Name)
        {
            Id = from.Id,
            Value = from.Value,
            IgnoreCodeGeneration = from.IgnoreCodeGeneration,
            Function = from.Function,
            ParameterId = from.ParameterId,
            WindowNegativeParameterId = from.WindowNegativeParameterId,
            WindowPositiveParameterId = from.WindowPositiveParameterId,
            StepId = from.StepId
        };
    }
}
