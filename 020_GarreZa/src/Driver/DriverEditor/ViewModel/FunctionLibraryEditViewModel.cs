/*
 * Edits the name, description, version and author of one library table entry. Initialize copies
 * the entry's values from InitData into bindable properties, and the user's edits stay in those
 * properties. SetLibraryDetails writes them back into the same entry object, so it must run after
 * Initialize has set _library. If SetLibraryDetails is never called, the entry keeps its original
 * values.
 */
using Calsavex.Wpf.ViewModel;
using System;
using Calsavex.Aspects.Metalama.Notification;
using GarreZa.Driver.DriverEditor.Model;
using System.Threading.Tasks;

namespace GarreZa.Driver.DriverEditor.ViewModel
{
    /// <summary>
    /// The View Model for the driver library view.
    /// </summary>
    internal class FunctionLibraryEditViewModel : ViewModelInitDataBase<DriverLibraryTableEntry>
    {
        #region Private Fields

        /// <summary>
        /// The entry passed in as InitData. SetLibraryDetails writes into this object directly, so
        /// the caller sees the changes without any return value.
        /// </summary>
        private DriverLibraryTableEntry _library;

        private string _name = string.Empty;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _description = string.Empty;
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;

                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private string _version = string.Empty;
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version
        {
            get => _version;
            set
            {
                if (string.Equals(_version, value, StringComparison.Ordinal))
                    return;

                _version = value;
                OnPropertyChanged(nameof(Version));
            }
        }

        private string _author = string.Empty;
        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        public string Author
        {
            get => _author;
            set
            {
                if (string.Equals(_author, value, StringComparison.Ordinal))
                    return;

                _author = value;
                OnPropertyChanged(nameof(Author));
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionLibraryEditViewModel"/> class.
        /// </summary>
        public FunctionLibraryEditViewModel()
        {

        }

        #region ViewModel Base Logic

        /// <inheritdoc/>
        public override void Dispose()
        {
        }

        /// <inheritdoc/>
        public override void Initialize()
        {
            _library = InitData;
            Name = _library.Name;
            Description = _library.Description;
            // The entry's DriverVersion is shown and edited through the Version property.
            // SetLibraryDetails maps it back the same way.
            Version = _library.DriverVersion;
            Author = _library.Author;
        }

        /// <inheritdoc/>
        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Copies all four edited values back at once, overwriting the entry's fields even if they
        /// were not changed.
        /// </summary>
        internal void SetLibraryDetails()
        {
            _library.Name = Name;
            _library.Description = Description;
            _library.DriverVersion = Version;
            _library.Author = Author;
        }
        #endregion
    }
}
