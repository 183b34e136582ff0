/*
 * Converts parameter lists and their values between the editable model types and the project DTOs,
 * in both directions. Collection overloads loop over the items in order and call the single-item
 * overloads, and list mapping recurses into the values, so every call builds a new object graph.
 * The overload is chosen by the argument's static type: an IList of entries maps to DTOs, a
 * read-only collection of DTOs maps back to entries, and value lists likewise by element type.
 */
using Bridelor.Project.Model.Dto;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarreZa.Features.ParameterLists.Model
{
    internal static class ParameterListEntryMapper
    {
        /// <summary>
        /// Keeps the input order. A null input throws on enumeration.
        /// </summary>
        public static List<ParameterListDto> Map(IList<ParameterListEntry> from)
        {
            var to = new List<ParameterListDto>();
            foreach (var item in from)
            {
                to.Add(Map(item));
            }
            return to;
        }

        public static List<ParameterListEntry> Map(IReadOnlyCollection<ParameterListDto> from)
        {
            var to = new List<ParameterListEntry>();
            foreach (var item in from)
            {
                to.Add(Map(item));
            }
            return to;
        }

        public static ParameterListEntry Map(ParameterListDto paramterListDto)
        {
            return new ParameterListEntry
            {
                Id = paramterListDto.Id,
                Name = paramterListDto.Name,
                Type = paramterListDto.Type,
                Values = new ObservableCollection<ParameterListValueEntry>(Map(paramterListDto.Values)),
            };
        }

        public static List<ParameterListValueEntry> Map(IEnumerable<ParameterListValueDto> from)
        {
            var to = new List<ParameterListValueEntry>();
            foreach (var item in from)
            {
                to.Add(Map(item));
            }
            return to;
        }

        public static ParameterListValueEntry Map(ParameterListValueDto paramterListValueDto)
        {
            // Each parameter selection is a new object that carries only the id, and its
            // DisplayText keeps the default "---". Both window selections are enabled only when
            // Function is AnalogFunction.Window. StepName and StepGroupName are not set by this
            // mapping.
            return new ParameterListValueEntry
            {
                Id = paramterListValueDto.Id,
                Function = paramterListValueDto.Function,
                StepId = paramterListValueDto.StepId,
                Value = paramterListValueDto.Value,
                ValueName = paramterListValueDto.Name,
                Parameter = new ParameterSelection
                {
                    ParameterId = paramterListValueDto.ParameterId
                },
                WindowNegativeParameter = new ParameterSelection
                {
                    ParameterId = paramterListValueDto.WindowNegativeParameterId,
                    IsEnabled = paramterListValueDto.Function == Bridelor.Project.Model.Types.AnalogFunction.Window

                },
                WindowPositiveParameter = new ParameterSelection
                {
                    ParameterId = paramterListValueDto.WindowPositiveParameterId,
                    IsEnabled = paramterListValueDto.Function == Bridelor.Project.Model.Types.AnalogFunction.Window

                }
            };
        }

        public static ParameterListDto Map(ParameterListEntry parameterListEntry)
        {
            // Name goes through the DTO constructor. ToList takes a snapshot of the observable
            // collection and selects the List overload for the values.
            return new ParameterListDto(parameterListEntry.Name)
            {
                Id = parameterListEntry.Id,
                Type = parameterListEntry.Type,
                Values = Map(parameterListEntry.Values.ToList())
            };
        }

        public static List<ParameterListValueDto> Map(List<ParameterListValueEntry> from)
        {
            var to = new List<ParameterListValueDto>();
            foreach (var item in from)
            {
                to.Add(Map(item));
            }
            return to;
        }

        public static ParameterListValueDto Map(ParameterListValueEntry parameterListValueEntry)
        {
            // Only the selection ids are copied back; DisplayText, IsEnabled, StepName and
            // StepGroupName are dropped, so IsEnabled is rebuilt from Function on the next load. A
            // null selection throws NullReferenceException here.
            return new ParameterListValueDto(parameterListValueEntry.ValueName)
            {
                Id = parameterListValueEntry.Id,
                Function = parameterListValueEntry.Function,
                StepId = parameterListValueEntry.StepId,
                Value = parameterListValueEntry.Value,
                ParameterId = parameterListValueEntry.Parameter.ParameterId,
                WindowNegativeParameterId = parameterListValueEntry.WindowNegativeParameter.ParameterId,
                WindowPositiveParameterId = parameterListValueEntry.WindowPositiveParameter.ParameterId
            };
        }
    }
}
