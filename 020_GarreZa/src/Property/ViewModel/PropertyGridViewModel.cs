/*
 * Holds the object shown in a property grid as a bindable Content property. SetContent rejects
 * null and stores the content; GetContent casts it back to IPropertyGridContent.
 */
using System;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using Calsavex.Aspects.Metalama.Notification;
using GarreZa.Property.View;

namespace GarreZa.Property.ViewModel
{
	internal class PropertyGridViewModel : ViewModelBase
	{
		private object? _content;

		internal void SetContent(IPropertyGridContent propertyGridContent)
		{
			ArgumentNullException.ThrowIfNull(propertyGridContent, nameof(propertyGridContent));
			Content = propertyGridContent;
		}

		internal IPropertyGridContent GetContent()
		{
			// Throws InvalidCastException if Content was set to some other type through the public
			// setter. A null Content casts to null despite the null-forgiving operator.
			return (IPropertyGridContent)Content!;
		}

		#region Properties (1)

		[Notify]
		public object? Content
		{
			get => _content;
			set
			{
				// A reference comparison, so assigning the same object again raises no
				// notification.
				if (value != _content)
				{
					_content = value;
					OnPropertyChanged(nameof(this.Content));
				}
			}
		}

		#endregion

		#region Methods (3)

		// Public Methods (3)

		public override void Dispose()
		{
		}

		public override void Initialize()
		{
		}

		public override Task InitializeAsync()
		{
			return Task.CompletedTask;
		}

		#endregion
	}
}
