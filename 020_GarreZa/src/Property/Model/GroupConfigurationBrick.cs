/*
 * Holds the selection state behind property-grid editors and reports changes through
 * INotifyPropertyChanged so bound views refresh. GroupSelection<T> keeps one chosen value that is
 * picked through a button. The function assigned to ButtonClickExecution is wrapped in a command,
 * and the command's result becomes SelectedItem, which in turn updates the display text.
 * ItemSelection<T> keeps a list of choices and the chosen one, and SetSelected picks from that
 * list by predicate. FunctionLiteSelection holds function templates and instances and filters the
 * instances by the chosen template id.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace GarreZa.Property.Model
{
    /// <summary>
    /// The group selection view.
    /// </summary>
    internal class GroupSelection<T> : INotifyPropertyChanged
    {
        #region fields
        /// <summary>
        /// Written only through SelectedItem, so its change notification and the display text stay
        /// in step.
        /// </summary>
        private SelectionValue<T> _selectedItem;

        private ICommand _buttonClick;
        private Func<SelectionValue<T>> _buttonClickFunc;
        #endregion fields

        #region properties
        public SelectionValue<T> SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));

                // A null value shows the same text as before any item was selected.
                SelectedItemDisplayText = _selectedItem?.DisplayText ?? "None";
            }
        }

        /// <summary>
        /// Starts as "None", the same text set when SelectedItem becomes null, so the display never
        /// goes blank.
        /// </summary>
        private string _selectedItemDisplayText = "None";
        [Notify]
        public string SelectedItemDisplayText
        {
            get => _selectedItemDisplayText;
            set
            {
                // Ordinal comparison, so text that differs only by case still counts as a change
                // and is raised.
                if (string.Equals(_selectedItemDisplayText, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (value != _selectedItemDisplayText)
                {
                    _selectedItemDisplayText = value;
                    OnPropertyChanged(nameof(SelectedItemDisplayText));
                }

                return;
            }
        }


        public ICommand ButtonClick
        {
            get => _buttonClick;
            // Private setter: the command is only rebuilt from the ButtonClickExecution setter.
            private set
            {
                if (Equals(_buttonClick, value))
                {
                    return;
                }

                _buttonClick = value;
                OnPropertyChanged(nameof(ButtonClick));
            }
        }

        /// <summary>
        /// Setting this directly stores the function and raises both property names, but it does
        /// not build a new ButtonClick command. An existing command still calls whatever function
        /// is stored here at the moment it runs.
        /// </summary>
        public Func<SelectionValue<T>> _buttonClickExecution
        {
            get => _buttonClickFunc;
            set
            {
                if (Equals(_buttonClickFunc, value))
                {
                    return;
                }

                _buttonClickFunc = value;
                OnPropertyChanged(nameof(ButtonClickExecution));
                OnPropertyChanged(nameof(_buttonClickExecution));
            }
        }
        public Func<SelectionValue<T>> ButtonClickExecution
        {
            get => _buttonClickExecution;
            set
            {
                if (Equals(ButtonClickExecution, value))
                {
                    return;
                }

                // Goes through the underscore-named property, so ButtonClickExecution is raised
                // here and once more below.
                _buttonClickExecution = value;

                // Each new function gets a fresh command. Executing it calls the stored function
                // and routes its result through SelectedItem, so a null result shows "None" and an
                // equal result raises nothing.
                ButtonClick = new RelayCommand(_ =>
                {
                    var selectionValue = _buttonClickExecution();
                    SelectedItem = selectionValue;
                });
                OnPropertyChanged(nameof(ButtonClickExecution));
            }
        }


        #endregion properties

        /// <summary>
        /// Returns empty text when nothing is selected, otherwise the selected value's own text.
        /// </summary>
        public override string ToString()
        {
            if (SelectedItem == null)
            {
                return string.Empty;
            }
            return SelectedItem.ToString();
        }

        #region INotifyPropertyChanged  -------------------------------------------
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copies the delegate first, so a handler removed between the check and the call
            // cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != default(PropertyChangedEventHandler))
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion INotifyPropertyChanged --------------------------------------------
    }

    /// <summary>
    /// The item selection view.
    /// </summary>
    public class ItemSelection<T> : INotifyPropertyChanged
    {
        #region fields
        private ObservableCollection<SelectionValue<T>> _items;
        private SelectionValue<T> _selectedItem;
        #endregion fields

        #region properties
        public ObservableCollection<SelectionValue<T>> Items
        {
            get => _items;
            set
            {
                if (Equals(_items, value))
                {
                    return;
                }

                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        [Notify]
        public SelectionValue<T> SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                // Reached only when Equals reports a difference. The reference check then decides
                // whether the field is replaced and the change is raised.
                if ((object)value != (object)_selectedItem)
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }

                return;
            }
        }
        #endregion properties


        public override string ToString()
        {
            if (SelectedItem == null)
            {
                return string.Empty;
            }

            return SelectedItem.ToString();
        }


        /// <summary>
        /// Selects the first item matching the predicate, otherwise the first item.
        /// </summary>
        /// <param name="predicate">The condition the selected value has to meet.</param>
        internal void SetSelected(Predicate<T> predicate)
        {
            // Items must be set before calling, because iterating a null collection throws. Items
            // are tested in order and the first match wins: for values 3, 5, 7 and the predicate v
            // > 4, the 5 is selected.
            foreach (var item in Items)
            {
                if (predicate.Invoke(item.Value))
                {
                    SelectedItem = item;
                    return;
                }
            }

            // With no match, the first item is selected instead (3 in the example above). With an
            // empty list, SelectedItem keeps its current value.
            if (Items.Count > 0)
            {
                SelectedItem = Items[0];
            }
        }

        #region INotifyPropertyChanged  -------------------------------------------
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Same local copy as in GroupSelection, guarding against a handler removed before the
            // call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion INotifyPropertyChanged --------------------------------------------
    }

    public class FunctionLiteSelection
    {
        internal List<FunctionInstanceDto> GetSelectedFunctionInstances()
        {
            // Keeps the instances whose template id equals SelectedFunctionId, in their original
            // order.
            var list = FunctionInstances.Where(
                    instance => instance.TemplateId.Equals(SelectedFunctionId)
                )
                .ToList();

            if (list.Count > 0)
            {
                return list;
            }
            // Both branches return a list and never null; with no match, a new empty list comes
            // back.
            return [];
        }

        /// <summary>
        /// Templates keyed by their id; starts as an empty dictionary.
        /// </summary>
        public Dictionary<FunctionTemplateId, FunctionTemplateDto> FunctionTemplateDtos { get; set; } = [];
        public FunctionTemplateId SelectedFunctionId { get; set; } = new(Guid.Empty);
        public IReadOnlyList<FunctionInstanceDto> FunctionInstances { get; set; } = new List<FunctionInstanceDto>();

        /// <summary>
        /// Has no initializer, so this and ArgOutInstances stay null until assigned.
        /// </summary>
        internal IEnumerable<SelectionValue<ParameterId>> ArgInInstances { get; set; }

        internal IEnumerable<SelectionValue<ParameterId>> ArgOutInstances { get; set; }
    }
}
