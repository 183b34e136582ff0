/*
 * Holds one selected item for a button-driven picker, plus the text to show for it. Assigning a
 * function to ButtonClickExecution builds a new ButtonClick command. Running that command calls
 * the function and stores its result in SelectedItem. Storing an item raises change notification
 * and copies the item's display text into SelectedItemDisplayText.
 */
using System;
using System.ComponentModel;
using Calsavex.Wpf.ViewModel;
using System.Windows.Input;
using Calsavex.Aspects.Metalama.Notification;

namespace GarreZa.Property.Model
{
	internal class ButtonSelection<T> : INotifyPropertyChanged
	{
		#region Variables (4)

		/// <summary>
		/// Stays "None" until an item with non-null display text is selected.
		/// </summary>
		private string _selectedItemDisplayText = "None";

		private SelectionValue<T>? _selectedItem;

		private ICommand? _buttonClick;

		private Func<SelectionValue<T>>? _buttonClickExecution1;

		#endregion

		#region Constructors (2)

		public ButtonSelection()
		{
		}

		public ButtonSelection(SelectionValue<T> selectedItem)
		{
			SelectedItem = selectedItem;
		}

		#endregion

		#region Events (1)

		public event PropertyChangedEventHandler? PropertyChanged;

		#endregion

		#region Properties (5)

		public SelectionValue<T>? SelectedItem
		{
			get => _selectedItem;
			set
			{
				// Assigning the current item again returns here, so no notification fires and the
				// text is not touched.
				if (Equals(_selectedItem, value)) return;
				_selectedItem = value;
				OnPropertyChanged(nameof(this.SelectedItem));
				// A null item, or one whose DisplayText is null, keeps the previous text. For
				// example, after clearing the selection the text still shows the last item's name
				// rather than going back to "None".
				SelectedItemDisplayText = _selectedItem?.DisplayText ?? SelectedItemDisplayText;
			}
		}

		[Notify]
		public string SelectedItemDisplayText
		{
			get => _selectedItemDisplayText;
			set
			{
				// An ordinal match returns early, so rebinding the same text raises no
				// notification.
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
				_buttonClick = value;
				OnPropertyChanged(nameof(this.ButtonClick));
			}
		}

		public Func<SelectionValue<T>>? _buttonClickExecution
		{
			get => _buttonClickExecution1;
			set
			{
				if (Equals(_buttonClickExecution1, value)) return;
				_buttonClickExecution1 = value;
				OnPropertyChanged(nameof(this.ButtonClickExecution));
				OnPropertyChanged(nameof(this._buttonClickExecution));
			}
		}

		public Func<SelectionValue<T>>? ButtonClickExecution
		{
			get => _buttonClickExecution;
			set
			{
				if (Equals(ButtonClickExecution, value)) return;

				_buttonClickExecution = value;

				// The lambda reads the function when the command runs, not when it is built. A
				// click therefore always uses the latest assigned function and routes its result
				// through SelectedItem.
				ButtonClick = new RelayCommand(_ =>
				{
					SelectionValue<T> selectedValue = _buttonClickExecution!();
					SelectedItem = selectedValue;
				});

				OnPropertyChanged(nameof(this.ButtonClickExecution));
			}
		}

		#endregion

		#region Methods (2)

		// Public Methods (1)

		public override string? ToString()
		{
			// With nothing selected the text form is the empty string; otherwise it is the item's
			// own text.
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
