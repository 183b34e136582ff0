/*
 * Backs a message dialog shown during function import. InitializeAsync inserts the init data
 * string into a resource format text to build the question shown to the user. OverwriteAll holds a
 * flag for the view, which it only stores and reports through property change events.
 */
using Calsavex.Wpf.ViewModel;
using System;
using System.Threading.Tasks;

namespace GarreZa.Driver.DriverEditor.ViewModel;

internal class FunctionImportMessageViewModel : ViewModelInitDataBase<string>
{
    #region Constructors

    public FunctionImportMessageViewModel()
    {

    }

    #endregion Constructors

    #region Public Properties

    public bool OverwriteAll
    {
        get => _overwriteAll;
        set
        {
            if (_overwriteAll == value)
                return;

            _overwriteAll = value;
            OnPropertyChanged(nameof(OverwriteAll));
        }
    }

    public string Question
    {
        get => _question;
        set
        {
            if (string.Equals(_question, value, StringComparison.Ordinal))
                return;

            _question = value;
            OnPropertyChanged(nameof(Question));
        }
    }

    #endregion Public Properties

    #region Private Fields

    private bool _overwriteAll;

    private string _question = string.Empty;

    #endregion Private Fields

    #region Public Methods

    public override void Dispose()
    {

    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        // InitData is the only format argument, so it can fill only placeholder {0} of the
        // resource text.
        Question = string.Format(DriversResource.FunctionImportMessageView_Question, InitData);
        return Task.CompletedTask;
    }

    #endregion Public Methods
}
