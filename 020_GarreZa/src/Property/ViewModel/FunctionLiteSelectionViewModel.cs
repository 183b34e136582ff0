/*
 * Backs an editor that picks one function template and maps each of its input and output parameter
 * connection points to a parameter instance. Populate loads a FunctionLiteSelection in this order:
 * templates and candidate lists, a template list led by a "None" entry, the saved template,
 * rebuilt argument rows, then each row's saved choice. Changing SelectedFunctionLite rebuilds the
 * rows and raises SelectionChanged. Each row reports its changes through the OnSelectionChanged
 * callback, which is NotifySelectionChanged. That method packs the current state, including
 * mappings from BuildFunctionInstances, into a new FunctionLiteSelection as the event's NewValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GarreZa.Property.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Calsavex.Shared.Property;
using Calsavex.Wpf.ViewModel;
using Calsavex.Aspects.Metalama.Notification;
using GarreZa.Controls.PropertyGrid.Editor;

namespace GarreZa.Property.ViewModel
{
	internal class FunctionLiteSelectionViewModel : ViewModelBase
	{

		#region Variables (7)

		/// <summary>
		/// Keyed by template id. RebuildArguments looks up the selected template here to find its
		/// connection points.
		/// </summary>
		private Dictionary<FunctionTemplateId, FunctionTemplateDto> _functionTemplateDtos = new Dictionary<FunctionTemplateId, FunctionTemplateDto>();

		private List<SelectionValue<FunctionTemplateId>> _functionLiteInstances;

		private SelectionValue<FunctionTemplateId> _selectedFunctionLite;

		private IEnumerable<SelectionValue<ParameterId>> _argInInstances;

		private IEnumerable<SelectionValue<ParameterId>> _argOutInstances;

		private ObservableCollection<FunctionLiteArgRowViewModel> _inputArguments = new ObservableCollection<FunctionLiteArgRowViewModel>();

		private ObservableCollection<FunctionLiteArgRowViewModel> _outputArguments = new ObservableCollection<FunctionLiteArgRowViewModel>();

		#endregion

		#region Methods (4)

		/// <summary>
		/// Clears both row collections in place, so bound views keep the same collection instances.
		/// It then adds one row per Parameter connection point, split by its ParameterType into
		/// Input and Output. Connection points of other types get no row.
		/// </summary>
		private void RebuildArguments(SelectionValue<FunctionTemplateId>? selected)
		{
			InputArguments.Clear();
			OutputArguments.Clear();

			if (selected is null)
				return;

			// The "None" entry's empty id finds no template unless the dictionary holds one under
			// that key, so both lists stay empty.
			if (!FunctionTemplateDtos.TryGetValue(selected.Value, out FunctionTemplateDto? templateDto))
				return;

			foreach (FunctionConnectionPointDefinitionDto cp in templateDto.ConnectionPoints.Where(cp =>
				cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter)
				&& cp.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType) == ParameterType.Input))
			{
				// Each new row defaults to the first candidate, or to null when the candidate list
				// is null or empty.
				InputArguments.Add(new FunctionLiteArgRowViewModel
				{
					ArgumentName = cp.Name,
					ConnectionPointId = cp.Id,
					Instances = ArgInInstances,
					SelectedInstance = ArgInInstances?.FirstOrDefault(),
					OnSelectionChanged = NotifySelectionChanged,
				});
			}

			foreach (FunctionConnectionPointDefinitionDto cp in templateDto.ConnectionPoints.Where(cp =>
				cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter)
				&& cp.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType) == ParameterType.Output))
			{
				OutputArguments.Add(new FunctionLiteArgRowViewModel
				{
					ArgumentName = cp.Name,
					ConnectionPointId = cp.Id,
					Instances = ArgOutInstances,
					SelectedInstance = ArgOutInstances?.FirstOrDefault(),
					OnSelectionChanged = NotifySelectionChanged,
				});
			}
		}

		private void NotifySelectionChanged()
		{
			// Builds a fresh snapshot on each call. The dictionary and candidate sequences are
			// handed over by reference, not copied. With no template selected, the id falls back
			// to the empty-Guid id.
			SelectionChanged?.Invoke(this, new PropertyEditEndedEventArgs
			{
				NewValue = new FunctionLiteSelection
				{
					FunctionTemplateDtos = FunctionTemplateDtos,
					ArgInInstances = ArgInInstances,
					ArgOutInstances = ArgOutInstances,
					SelectedFunctionId = _selectedFunctionLite?.Value ?? new FunctionTemplateId(Guid.Empty),
					FunctionInstances = BuildFunctionInstances(),
				}
			});
		}

		public void Populate(FunctionLiteSelection data)
		{
			FunctionTemplateDtos = data.FunctionTemplateDtos;
			ArgInInstances = data.ArgInInstances;
			ArgOutInstances = data.ArgOutInstances;

			// Prepend puts "None" at index 0. For example, templates A and B give [None, A, B],
			// with A and B in the dictionary's enumeration order.
			FunctionLiteInstances = data.FunctionTemplateDtos.Values
				.Select(f => new SelectionValue<FunctionTemplateId>(f.Id, f.Name))
				.Prepend(new SelectionValue<FunctionTemplateId>(new FunctionTemplateId(Guid.Empty), "None"))
				.ToList();

			// A saved empty id selects "None". A nonzero id that is not in the list gives null,
			// which leaves the argument rows empty.
			_selectedFunctionLite = data.SelectedFunctionId.Guid != Guid.Empty
				? FunctionLiteInstances.FirstOrDefault(f => f.Value == data.SelectedFunctionId)
				: FunctionLiteInstances.First();
			// The field was set directly, skipping the setter's rebuild and SelectionChanged, so
			// the notification is raised by hand here.
			OnPropertyChanged(nameof(SelectedFunctionLite));

			RebuildArguments(_selectedFunctionLite);

			// Only the first saved function instance is used. Rows are matched to mappings by
			// connection point id, and instances by Guid. A row with no mapping keeps its default
			// first candidate. A row whose mapped item is not among its candidates ends up with
			// null.
			if (data.FunctionInstances.Count > 0)
			{
				FunctionInstanceDto fi = data.FunctionInstances[0];
				foreach (FunctionLiteArgRowViewModel arg in InputArguments.Concat(OutputArguments))
				{
					FunctionConnectionPointMappingDto? mapping =
						fi.Mappings.FirstOrDefault(m => m.ConnectionPointId == arg.ConnectionPointId);

					if (mapping is not null)
					{
						arg.SelectedInstance = arg.Instances
							.FirstOrDefault(i => i.Value.Guid == mapping.MappingItemId.Guid);
					}
				}
			}
		}

		private List<FunctionInstanceDto> BuildFunctionInstances()
		{
			// With nothing or "None" selected, the result carries no function instance at all.
			if (_selectedFunctionLite is null || _selectedFunctionLite.Value.Guid == Guid.Empty)
				return new List<FunctionInstanceDto>();

			// Rows with no choice, or whose choice has an empty Guid, are left out. For example,
			// three rows with one set to the empty id give two mappings, input rows first.
			List<FunctionConnectionPointMappingDto> mappings = InputArguments.Concat(OutputArguments)
				.Where(a => a.SelectedInstance is not null && a.SelectedInstance.Value.Guid != Guid.Empty)
				.Select(a => new FunctionConnectionPointMappingDto(a.ArgumentName)
				{
					ConnectionPointId = a.ConnectionPointId,
					MappingItemType = FunctionConnectionPointMappingItemType.Parameter,
					MappingItemId = new FunctionConnectionPointMappingItemId(a.SelectedInstance!.Value.Guid)
				}).ToList();

			// Exactly one instance is produced, named after the template's display text.
			return new List<FunctionInstanceDto>
			{
				new FunctionInstanceDto(_selectedFunctionLite.DisplayText)
				{
					TemplateId = _selectedFunctionLite.Value,
					Mappings = mappings
				}
			};
		}

		#endregion

		#region Properties (7)

		public Dictionary<FunctionTemplateId, FunctionTemplateDto> FunctionTemplateDtos
		{
			get => _functionTemplateDtos;
			set
			{
				if (Equals(_functionTemplateDtos, value)) return;
				_functionTemplateDtos = value;
				OnPropertyChanged(nameof(FunctionTemplateDtos));
			}
		}

		[Notify]
		public List<SelectionValue<FunctionTemplateId>> FunctionLiteInstances
		{
			get => _functionLiteInstances;
			set
			{
				if (value != _functionLiteInstances)
				{
					_functionLiteInstances = value;
					OnPropertyChanged(nameof(this.FunctionLiteInstances));
				}
			}
		}

		public SelectionValue<FunctionTemplateId> SelectedFunctionLite
		{
			get => _selectedFunctionLite;
			set
			{
				// Order matters. The rows are rebuilt, each reset to its first candidate, before
				// SelectionChanged is raised, so the emitted snapshot describes the new template's
				// rows.
				if (Equals(_selectedFunctionLite, value)) return;
				_selectedFunctionLite = value;
				OnPropertyChanged(nameof(this.SelectedFunctionLite));
				RebuildArguments(value);
				NotifySelectionChanged();
			}
		}

		[Notify]
		public IEnumerable<SelectionValue<ParameterId>> ArgInInstances
		{
			get => _argInInstances;
			set
			{
				if (value != _argInInstances)
				{
					_argInInstances = value;
					OnPropertyChanged(nameof(this.ArgInInstances));
				}
			}
		}

		[Notify]
		public IEnumerable<SelectionValue<ParameterId>> ArgOutInstances
		{
			get => _argOutInstances;
			set
			{
				if (value != _argOutInstances)
				{
					_argOutInstances = value;
					OnPropertyChanged(nameof(this.ArgOutInstances));
				}
			}
		}

		[Notify]
		public ObservableCollection<FunctionLiteArgRowViewModel> InputArguments
		{
			get => _inputArguments;
			set
			{
				if (value != _inputArguments)
				{
					_inputArguments = value;
					OnPropertyChanged(nameof(this.InputArguments));
				}
			}
		}

		[Notify]
		public ObservableCollection<FunctionLiteArgRowViewModel> OutputArguments
		{
			get => _outputArguments;
			set
			{
				if (value != _outputArguments)
				{
					_outputArguments = value;
					OnPropertyChanged(nameof(this.OutputArguments));
				}
			}
		}

		#endregion

		#region Events (1)

		public event EventHandler<PropertyEditEndedEventArgs>? SelectionChanged;

		#endregion

		#region Methods (3)

		// Public Methods (3)

		public override void Initialize()
		{
		}

		/// <summary>
		/// Nothing is held that needs releasing; all state arrives through Populate.
		/// </summary>
		public override void Dispose()
		{
		}

		public override Task InitializeAsync()
		{
			return Task.CompletedTask;
		}

		#endregion
	}
}
