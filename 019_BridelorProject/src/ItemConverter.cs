/*
 * Builds dictionaries mapping parameter id to parameter from parameter collections, loose
 * parameter lists or an existing lookup. Several overloads funnel into the IEnumerable version,
 * and the rest repeat its loop. Each one fills entries with Dictionary.Add, so any id seen twice
 * throws ArgumentException instead of overwriting.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project;

public static class ItemConverter
{
	public static Dictionary<ParameterId, ParameterDto> ToLookup(params ParameterCollectionDto[] parameterCollections)
	{
		// Copies the params array into a list so the call binds to the IEnumerable overload, not
		// back to this one.
		return ToLookup(parameterCollections.ToList());
	}

	public static Dictionary<ParameterId, ParameterDto> ToLookup(
		this IEnumerable<ParameterCollectionDto> parameterCollectionsList, params ParameterCollectionDto[] parameterCollections)
	{
		var collections = new List<ParameterCollectionDto>();
		// Items from the sequence go in first, then the extra collections in argument order.
		collections.AddRange(parameterCollectionsList);
		foreach (var collection in parameterCollections)
		{
			collections.Add(collection);
		}

		return ToLookup(collections);
	}

	public static Dictionary<ParameterId, ParameterDto> ToLookup(
		this Dictionary<ParameterId, ParameterDto> parameterLookup,
		params ParameterCollectionDto[] parameterCollections)
	{
		// Works on a copy, leaving the caller's dictionary unchanged; an id already in it and also
		// in a collection throws.
		var lookup = new Dictionary<ParameterId, ParameterDto>(parameterLookup);
		foreach (var collection in parameterCollections)
		{
			foreach (var parameter in collection.Parameters)
			{
				lookup.Add(parameter.Id, parameter);
			}
		}

		return lookup;
	}

	public static Dictionary<ParameterId, ParameterDto> ToLookup(this IEnumerable<ParameterCollectionDto> parameterCollections)
	{
		var lookup = new Dictionary<ParameterId, ParameterDto>();

		foreach (var collection in parameterCollections)
		{
			foreach (var parameter in collection.Parameters)
			{
				lookup.Add(parameter.Id, parameter);
			}
		}

		return lookup;
	}

	public static Dictionary<ParameterId, ParameterDto> ToLookup(IEnumerable<ParameterCollectionDto> parameterCollections, List<ParameterDto> parameterDtos)
	{
		// Collection parameters are added first, then the loose list; an id present in both
		// throws.
		var lookup = ToLookup(parameterCollections);
		
		foreach (var parameter in parameterDtos)
		{
			lookup.Add(parameter.Id, parameter);
		}

		return lookup;
	}

	public static Dictionary<ParameterId, ParameterDto> ToLookup(IEnumerable<ParameterDto> parameters)
	{
		var lookup = new Dictionary<ParameterId, ParameterDto>();

		foreach (var parameter in parameters)
		{
			lookup.Add(parameter.Id, parameter);
		}

		return lookup;
	}
}
