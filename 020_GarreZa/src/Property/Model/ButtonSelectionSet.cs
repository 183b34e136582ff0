/*
 * Holds a selection chosen from an Items collection, together with its display text and a button
 * command. It also calls the public SelectedItemChanged delegate on each change. Writes go through
 * private *_Source properties. SelectedItem forwards to SelectedItem_Source, which stores the
 * item, calls SelectedItemChanged, updates SelectedItemDisplayText and raises notifications.
 * ButtonClickExecution forwards to ButtonClickExecution_Source, which stores the function and
 * replaces the ButtonClick command. Running that command assigns the function's result to
 * SelectedItem, so a click takes the same path as a direct selection. Several setters raise the
 * same property name more than once per change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Calsavex.Wpf.ViewModel;
using System.Windows.Input;
using Calsavex.Aspects.Metalama.Notification;

namespace GarreZa.Property.Model
{
	[NotifyAll]
	internal class ButtonSelectionSet<T> : INotifyPropertyChanged
	{
		#region Variables (6)

		/// <summary>
		/// A public delegate field rather than an event, so any holder may replace or call it. It
		/// receives the new item on each change, which is null when the selection is cleared.
		/// </summary>
		public EventHandler<SelectionValue<T>>? SelectedItemChanged;

		private ObservableCollection<SelectionValue<T>> _items;

		private string _selectedItemDisplayText = "None";

		private SelectionValue<T>? _selectedItem;
		private ICommand? _buttonClick;
		private Func<SelectionValue<T>>? _buttonClickExecution1;

		#endregion

		#region Constructors (1)

		/// <summary>
		/// Serialization constructors
		/// </summary>
		public ButtonSelectionSet()
		{
			// Items starts as an empty collection rather than null.
			Items = new ObservableCollection<SelectionValue<T>>();
		}

		#endregion

		#region Events (1)

		public event PropertyChangedEventHandler? PropertyChanged;

		#endregion

		#region Properties (8)

		public ObservableCollection<SelectionValue<T>> Items
		{
			get => _items;
			set
			{
				if (Equals(_items, value)) return;
				if (value != _items)
				{
					_items = value;
					OnPropertyChanged(nameof(this.Items));
				}
			}
		}

		public SelectionValue<T>? SelectedItem
		{
			get => SelectedItem_Source;
			set
			{
				// Compares against the backing field, so reselecting the current item fires no
				// delegate and no notification.
				if (Equals(_selectedItem, value)) return;
				if (value != SelectedItem_Source)
				{
					SelectedItem_Source = value;
					OnPropertyChanged(nameof(this.SelectedItem));
				}

				OnPropertyChanged(nameof(this.SelectedItem_Source));
			}
		}

		private SelectionValue<T>? SelectedItem_Source
		{
			get => _selectedItem;
			set
			{
				if (Equals(SelectedItem_Source, value)) return;
				_selectedItem = value;
				// The delegate runs before the display text and notifications update. A handler
				// that reads SelectedItemDisplayText at this point still sees the old text.
				SelectedItemChanged?.Invoke(this, _selectedItem!);
				// A null item or a null DisplayText keeps the previous text instead of going back
				// to "None".
				SelectedItemDisplayText = _selectedItem?.DisplayText ?? SelectedItemDisplayText;
				OnPropertyChanged(nameof(this.SelectedItem));
				OnPropertyChanged(nameof(this.SelectedItem_Source));
			}
		}

		[Notify]
		public string SelectedItemDisplayText
		{
			get => _selectedItemDisplayText;
			set
			{
				if (string.Equals(_selectedItemDisplayText, value, StringComparison.Ordinal)) return;
				if (value != _selectedItemDisplayText)
				{
					_selectedItemDisplayText = value;
					OnPropertyChanged(nameof(this.SelectedItemDisplayText));
				}
			}
		}

		public ICommand? ButtonClick
		{
			get => _buttonClick;
			private set
			{
				if (Equals(_buttonClick, value)) return;
				if (value != _buttonClick)
				{
					_buttonClick = value;
					OnPropertyChanged(nameof(this.ButtonClick));
				}
			}
		}

		public Func<SelectionValue<T>>? _buttonClickExecution
		{
			get => _buttonClickExecution1;
			set
			{
				// Unlike the other setters, this one still raises the ButtonClickExecution_Source
				// and ButtonClickExecution notifications when the value is unchanged.
				if (!Equals(value, _buttonClickExecution1))
				{
					_buttonClickExecution1 = value;
					OnPropertyChanged(nameof(this._buttonClickExecution));
				}

				OnPropertyChanged(nameof(this.ButtonClickExecution_Source));
				OnPropertyChanged(nameof(this.ButtonClickExecution));
			}
		}

		public Func<SelectionValue<T>>? ButtonClickExecution
		{
			get => ButtonClickExecution_Source;
			set
			{
				if (!Equals(value, ButtonClickExecution_Source))
				{
					ButtonClickExecution_Source = value;
					OnPropertyChanged(nameof(this.ButtonClickExecution));
				}
			}
		}

		private Func<SelectionValue<T>>? ButtonClickExecution_Source
		{
			get => _buttonClickExecution;
			set
			{
				// The command is rebuilt only when the function actually changes.
				if (Equals(value, _buttonClickExecution)) return;

				_buttonClickExecution = value;

				// The function is read at click time. Its result goes through SelectedItem, so
				// SelectedItemChanged and the display text update as for a manual pick.
				ButtonClick = new RelayCommand(_ =>
				{
					SelectionValue<T> selectedValue = _buttonClickExecution!();
					SelectedItem = selectedValue;
				});

				OnPropertyChanged(nameof(this.ButtonClickExecution));
				OnPropertyChanged(nameof(this.ButtonClickExecution_Source));
			}
		}

		#endregion

		#region Methods (2)

		// Public Methods (1)

		public override string? ToString()
		{
			// An empty string stands for no selection; otherwise the item's own text is returned.
			if (SelectedItem is null)
				return string.Empty;

			return SelectedItem.ToString();
		}

		// Protected Methods (1)

		protected void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		#endregion
	}
}
