/*
 * Code-behind for a localization editor: buttons and grid events change the view model, and after
 * each change SetUndoRedoCheckpoint adds a snapshot of the view model's data to an undo/redo
 * cache. Undo and Redo editor commands take a snapshot from that cache and give it back to the
 * view model through SetData. While SetData runs, _dataLoaded is cleared, so
 * SetValueColumnVisibility does nothing during the restore. For any language other than the
 * default, the grid's Value column is shown and each entry's Value is filled from its per-language
 * pairs; for the default language it is hidden. Key cells must be unique and alphanumeric, and
 * Internal entries cannot have their key edited or be deleted.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Features.Localization.Model;
using GarreZa.Features.Localization.ViewModel;
using GarreZa.Features.UndoRedo;
using GarreZa.Helper;
using GarreZa.Pages.Helper;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using ValidationResult = GarreZa.Pages.Helper.ValidationResult;

namespace GarreZa.Features.Localization.View
{
    /// <summary>
    ///     Interaktionslogik für LocalizationView.xaml
    /// </summary>
    public partial class LocalizationView : EditorElementUserControl
    {
        /// <summary>
        /// Capacity handed to the undo/redo cache in the constructor.
        /// </summary>
        private const int UndoRedoCacheCapacity = 8;
        private readonly Calsavex.Logging.ILog _log = Log.Create<LocalizationView>();
        private readonly LocalizationViewModel _vm;
        private readonly IShellUiService _shellUiService;

        /// <summary>
        /// Becomes true on the grid's first DataLoaded and is cleared only while a snapshot is
        /// restored; while it is false, SetValueColumnVisibility leaves the column and the entry
        /// values alone.
        /// </summary>
        private bool _dataLoaded = false;
        private UndoRedoCache<LocalizationViewData> _undoRedoCache;

        public LocalizationView(LocalizationCollectionId collectionId)
        {
            InitializeComponent();

            _vm = Initialize<LocalizationViewModel, LocalizationCollectionId>(collectionId);

            _shellUiService = AppServices.GetService<IShellUiService>();

            _undoRedoCache = new UndoRedoCache<LocalizationViewData>(UndoRedoCacheCapacity);
        }

        private void ButtonAddLanguage_Click(object sender, RoutedEventArgs e)
        {
            var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                LocalizationResource.AddLanguageTitle,
                LocalizationResource.AddLanguageTitle
            );

            // ToList gives the dialog a separate list, so anything the dialog adds to its list
            // does not reach _vm.Languages.
            var view = new AddLanguageView(_vm.Languages.ToList());
            var win = new ContainerWindow(config, view);

            var result = win.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true adds the language and
            // records a checkpoint, and cancel or close changes nothing.
            if (result.HasValue && result.Value)
            {
                _vm.AddLanguage(((AddLanguageViewModel)view.ViewModel).SelectedLanguage);
                SetUndoRedoCheckpoint();
            }
        }

        private void ButtonDeleteLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Deleting the default language is refused with a warning before any question is
            // asked; for any other selection the nested checks fall through to the confirmation
            // below.
            if (RadComboBoxLanguage.SelectedValue is LanguageCodeIdentifier defaultLangValue)
                if (defaultLangValue == LanguageCodeIdentifier.Default)
                {
                    _shellUiService.InformUserForWarning(
                        string.Format(LocalizationResource.DeleteDefaultLanguage, LocalizationResource.Default)
                    );

                    return;
                }

            if (RadComboBoxLanguage.SelectedValue is LanguageCodeIdentifier selectedLanguage)
            {
                var answer = _shellUiService.AskUserYesNoQuestion(
                    LocalizationResource.DeleteLanguageTitle,
                    string.Format(LocalizationResource.DeleteLanguage, selectedLanguage)
                );

                // Only a yes answer deletes the language and records an undo entry.
                if (answer.Result.Value)
                {
                    _vm.DeleteLanguage(selectedLanguage);
                    SetUndoRedoCheckpoint();
                }
            }
        }

        private void RadComboBoxLanguageId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetValueColumnVisibility();
        }

        private void SetValueColumnVisibility()
        {
            if (_dataLoaded)
            {
                // For a non-default language, every entry's Value is overwritten from its
                // LcidLocalizationPair before the column is shown, so the grid displays and edits
                // that language's text.
                if (_vm.SelectedLanguage == LanguageCodeIdentifier.Default)
                {
                    // We do not need a column for the default language because all entries are key=>value pairs
                    RadGridViewMain.Columns["Value"].IsVisible = false;
                }
                else
                {
                    // We need a column for all other languages because all only translation are are value

                    foreach (var localizationEntry in _vm.Localizations)
                        localizationEntry.Value = localizationEntry.LcidLocalizationPair[_vm.SelectedLanguage];

                    RadGridViewMain.Columns["Value"].IsVisible = true;
                }
            }
        }

        private void RadGridViewMain_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Only Value edits are forwarded to the view model, looked up by entry Id; a
            // checkpoint is recorded after every ended edit, whatever the column.
            if (e.Cell.Column.UniqueName.Equals("Value"))
            {
                var entry = (LocalizationTableEntry)e.Cell.DataContext;
                _vm.UpdateValueForEntry((string)e.NewData, entry.Id);
            }

            SetUndoRedoCheckpoint();
        }

        private void RadGridViewMain_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Only the Key column of Internal entries is locked; their other cells stay editable.
            if (e.Cell.Column.UniqueName.Equals("Key"))
            {
                if (e.Row.DataContext is LocalizationTableEntry entry)
                    if (entry.Type == LocalizationType.Internal)
                        e.Cancel = true;
            }
        }

        private void RadGridViewMain_Deleting(object sender, GridViewDeletingEventArgs e)
        {
            // The decision uses the grid's selected item; deletion is cancelled when that entry is
            // Internal.
            if (RadGridViewMain.SelectedItem is LocalizationTableEntry entry)
                if (entry.Type == LocalizationType.Internal)
                    e.Cancel = true;
        }

        private void RadGridViewMain_AddingNewDataItem(object sender, GridViewAddingNewEventArgs e)
        {
            var entry = new LocalizationTableEntry();

            // New rows get an empty string for every non-default language, so a later lookup by
            // the selected language finds a value; the default language gets no pair, since its
            // column is hidden.
            var list = _vm.Languages.Where(l => l != LanguageCodeIdentifier.Default).ToList();

            foreach (var lcid in list)
                if (!entry.LcidLocalizationPair.ContainsKey(lcid))
                    entry.LcidLocalizationPair.Add(lcid, string.Empty);

            e.NewObject = entry;

            // The checkpoint is taken when the row object is created, before the user fills it in.
            SetUndoRedoCheckpoint();
        }

        private void RadGridViewMain_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            var columnName = e.Cell.Column.UniqueName;

            if (columnName == "Key") ValidateKey(e);
        }

        private void ValidateKey(GridViewCellValidatingEventArgs e)
        {
            // Starts as valid, and the event args are only changed when a rule fails.
            var result = ValidationResult.Valid();

            var item = e.Cell.DataContext;

            if (item is LocalizationTableEntry entry)
            {
                // Convert.ToString turns a null cell value into an empty string, which then fails
                // the letters-and-digits rule because the pattern needs at least one character.
                var key = Convert.ToString(e.NewValue)!;

                // Rules are checked in order and the first failure sets the message: ordinal,
                // case-sensitive uniqueness that skips the entry itself by Id, then no leading
                // digit, then ASCII letters and digits only. Example: "Title" clashes with an
                // existing "Title" but not with "title"; "9abc" fails the digit rule; "my-key"
                // fails the character rule.
                if (_vm.Localizations.Any(l => l.Id != entry.Id && l.Key.Equals(key, StringComparison.Ordinal)))
                    result = ValidationResult.From(false, "Key must be unique!");
                else if (Regex.IsMatch(key, @"^\d")) // starts with a digit
                    result = ValidationResult.From(false, "Key cannot start with a number!");
                else if (!Regex.IsMatch(key, @"^[a-zA-Z0-9]+$")) // must contain only letters and numbers
                    result = ValidationResult.From(false, "Key must contain only characters [a-z][A-Z][0-9]!");
            }

            if (!result.IsValid)
            {
                e.IsValid = result.IsValid;
                e.ErrorMessage = result.ErrorMessage;
            }
        }

        private void RadGridViewMain_DataLoaded(object sender, EventArgs e)
        {
            _dataLoaded = true;

            // Applies the column setting for the language that is already selected once data first
            // arrives.
            SetValueColumnVisibility();
        }

        private void ButtonCopyDefaultValues_Click(object sender, RoutedEventArgs e)
        {
            var answer = _shellUiService.AskUserYesNoQuestion(
                LocalizationResource.LanguageGridView_CopyDefaultValues,
                string.Format(LocalizationResource.LanguageGridView_CopyDefaultValuesQuestion, _vm.SelectedLanguage)
            );

            if (answer.Result.Value)
            {
                _vm.CopyDefaultValues(_vm.SelectedLanguage);
                SetUndoRedoCheckpoint();
            }

            // The grid is refreshed whether or not the user agreed to the copy.
            RadGridViewMain.Refresh();
        }

        #region UserControl Implementation

        public override async Task OnSaveAsync()
        {
            await _vm.Save();
            // The flag is cleared only after Save completes, so an exception from Save leaves it
            // set.
            HasUnsavedChanges = false;
        }

        public override Task OnClosedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Implementation of IEditorUserControl

        public override async Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            // Undo and Redo follow the same steps; a null from the cache means there is no step to
            // move to, and the view model is left unchanged. Every path returns an empty response.
            if (command.Type == EditorCommandType.Undo)
            {
                var entry = _undoRedoCache.Undo();

                if (entry == null) return EditorCommandResponse.Empty();

                // Cleared around SetData so that selection changes caused by the restore do not
                // rewrite entry values or toggle the column midway.
                _dataLoaded = false;

                _vm.SetData(entry);

                _dataLoaded = true;

                LogInfo("After Undo ", _undoRedoCache);
            }

            if (command.Type == EditorCommandType.Redo)
            {
                var entry = _undoRedoCache.Redo();

                if (entry == null) return EditorCommandResponse.Empty();

                _dataLoaded = false;

                _vm.SetData(entry);

                _dataLoaded = true;

                LogInfo("After Redo ", _undoRedoCache);
            }

            return EditorCommandResponse.Empty();
        }

        private void LogInfo(string prefix, UndoRedoCache<LocalizationViewData> undoRedoCache)
        {
            var str =
                $"{prefix} :: StartIndex = {undoRedoCache.StartIndex}, CurrentIndex = {undoRedoCache.CurrentIndex}, " +
                $"EndIndex = {undoRedoCache.EndIndex}, CountEntries = {undoRedoCache.CountEntries}";

            _log.Info(str);
        }


        #endregion

        /// <summary>
        /// Snapshots the full view-model data from GetData after each user change and logs the
        /// cache indices before and after the add.
        /// </summary>
        private void SetUndoRedoCheckpoint()
        {
            LogInfo("SetUndoRedoCheckpoint(Before)", _undoRedoCache);
            
            var data = _vm.GetData();

            _undoRedoCache.Add(data);
            
            LogInfo("SetUndoRedoCheckpoint(AFTER)", _undoRedoCache);
        }

        private void EditorElementUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Records the state at load as the first entry, giving undo a starting point.
            SetUndoRedoCheckpoint();
        }
    }
}
