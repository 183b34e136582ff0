/*
 * Dialog content that lets the user link a function connection point to a parameter, or remove
 * that link. Initialize must run first: it drops duplicate parameters, keeps only type-compatible
 * ones for the list, describes the current link (marking missing or incompatible links as errors),
 * and then starts listening for selection changes. While the dialog is open, choosing a list entry
 * or pressing the remove button updates the current-link box and the shared _removeRequested flag.
 * After the window closes, the caller reads DialogResult, IsRemoveRequested and GetSelectedItem to
 * decide what to store.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calsavex.Wpf;
using GarreZa.Icons;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Calsavex.PlcOpen.Types;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using UserControl = System.Windows.Controls.UserControl;
using Canvas = System.Windows.Controls.Canvas;

namespace GarreZa.Driver.Instance.View;

public partial class ParameterLinkView : ContainerWindowUserControl
{
    #region fields

    /// <summary>
    /// Set by the remove button and cleared by any non-null list selection, so it only reflects the
    /// user's last action.
    /// </summary>
    private bool _removeRequested = false;

    #endregion

    #region constructors

    public ParameterLinkView()
    {
        InitializeComponent();
    }

    #endregion

    #region methods

    internal void Initialize(IEnumerable<ParameterDto> allParameters, FunctionConnectionLinkTargetId currentLink,
        FunctionConnectionPointDefinitionDto connectionPoint)
    {
        // DistinctBy keeps the first parameter for each Guid, so the same parameter never appears
        // twice in the list.
        var records = allParameters
            .DistinctBy(p => p.Id.Guid)
            .ToList();

        var compatibleParameters = records
            .Where(p => IsTypeCompatible(p, connectionPoint)) // Filter compatible ones
            .ToList();

        ParameterDto? currentLinkedParameter = null;
        var currentLinkText = "None";
        var isCurrentLinkError = false;

        // Try to find the current linked parameter
        currentLinkedParameter = records.FirstOrDefault(p => p.Id.Guid == currentLink.Guid);
        if (currentLinkedParameter is null)
        {
            // Parameter not found
            currentLinkText = "Parameter not found";
            isCurrentLinkError = true;
        }
        else if (IsTypeCompatible(currentLinkedParameter, connectionPoint))
        {
            // Parameter found and compatible
            currentLinkText = FormatParameterText(currentLinkedParameter);
        }
        else
        {
            // Parameter found but incompatible - show it with the error reason
            currentLinkText = GetIncompatibilityMessage(currentLinkedParameter, connectionPoint);
            isCurrentLinkError = true;
        }

        // An incompatible current link is passed in too, but it is absent from the compatible
        // list, so nothing gets preselected.
        SetItems(compatibleParameters, currentLinkedParameter);
        SetCurrentLinkText(currentLinkText, isCurrentLinkError);
        // The handler is attached only after SetItems, so preselecting the current link does not
        // run OnListSelectionChanged or reset _removeRequested.
        ListBoxParameters.SelectionChanged += OnListSelectionChanged;
    }

    /// <summary>
    /// Both the data type and the parameter type must match.
    /// </summary>
    private static bool IsTypeCompatible(ParameterDto parameter, FunctionConnectionPointDefinitionDto connectionPoint)
    {
        // Both checks must pass. For example, a BOOL Input connection point and a BOOL Output
        // parameter give false, because the parameter types differ even though the data types
        // agree.
        var connectionDataType = FunctionTypeMapper.Map(connectionPoint.DataType);
        var connectionParameterType =
            connectionPoint.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType);
        return parameter.PlcOpenType == connectionDataType &&
               parameter.Type == connectionParameterType;
    }

    private static string GetIncompatibilityMessage(ParameterDto parameter,
        FunctionConnectionPointDefinitionDto connectionPoint)
    {
        var connectionDataType = FunctionTypeMapper.Map(connectionPoint.DataType);
        var connectionParameterType =
            connectionPoint.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType);

        var hasDataTypeMismatch = parameter.PlcOpenType != connectionDataType;
        var hasParameterTypeMismatch = parameter.Type != connectionParameterType;

        if (hasDataTypeMismatch && hasParameterTypeMismatch)
        {
            return $"'{parameter.Name}' - {ParameterLinkResource.IncompatibleBothTypes}";
        }
        else if (hasDataTypeMismatch)
        {
            return $"'{parameter.Name}' - {ParameterLinkResource.IncompatibleDataType}";
        }
        else if (hasParameterTypeMismatch)
        {
            return $"'{parameter.Name}' - {ParameterLinkResource.IncompatibleParameterType}";
        }

        // Reached only when both types match, which Initialize never causes, because it calls this
        // method only after IsTypeCompatible has returned false.
        return "Unknown compatibility issue";
    }

    internal bool IsRemoveRequested()
    {
        return _removeRequested;
    }

    private static string FormatParameterText(ParameterDto parameter)
    {
        // For example, a parameter named Speed whose PlcOpenType prints as Real becomes "Speed
        // <REAL>".
        return $"{parameter.Name} <{parameter.PlcOpenType.ToString().ToUpper()}>";
    }

    private void SetItems(List<ParameterDto> compatibleParameters, ParameterDto? currentLinkedParameter)
    {
        ListBoxParameters.Items.Clear();
        ListBoxItem? selectedItem = null;

        // Each item stores its DTO in Tag, so GetSelectedItem can recover the parameter from the
        // selected ListBoxItem.
        foreach (var parameter in compatibleParameters)
        {
            // Create icon
            var icon = GetParameterIcon(parameter.Type);
            var viewbox = new Viewbox
            {
                Width = 16,
                Height = 16
            };
            viewbox.Child = new ContentPresenter { Content = icon };

            // Create text
            var textBlock = new TextBlock
            {
                Text = FormatParameterText(parameter),
                Margin = new Thickness(10, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = (Brush)System.Windows.Application.Current.FindResource("BridelorBrushForeground")
            };

            // Combine icon and text in horizontal layout
            var itemPanel = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };
            itemPanel.Children.Add(viewbox);
            itemPanel.Children.Add(textBlock);

            // Create ListBoxItem with the composite content
            var item = new ListBoxItem
            {
                Content = itemPanel,
                Tag = parameter
            };

            ListBoxParameters.Items.Add(item);
            if (currentLinkedParameter is not null)
            {
                // Matches on Id equality here, whereas Initialize matched on Id.Guid.
                if (parameter.Id.Equals(currentLinkedParameter.Id))
                {
                    selectedItem = item;
                }
            }
        }

        // Set selected item if current parameter found
        if (selectedItem is not null)
        {
            ListBoxParameters.SelectedItem = selectedItem;
        }
    }

    private Canvas GetParameterIcon(ParameterType type)
    {
        return type switch
        {
            ParameterType.Input => TreeViewIcons.SequenceParameterGreen,
            ParameterType.Output => TreeViewIcons.SequenceParameterRed,
            _ => TreeViewIcons.SequenceParameter
        };
    }

    private void SetCurrentLinkText(string text, bool isError = false)
    {
        TextBoxCurrentLink.Text = text;
        // Enabled for any text except exactly "None", so error texts such as "Parameter not found"
        // still allow the link to be removed.
        ButtonRemoveLink.IsEnabled = text != "None";

        // On error only the border changes colour, and the text foreground keeps its previous
        // brush.
        if (isError)
        {
            var validationBrush = (Brush)System.Windows.Application.Current.FindResource("BridelorBrushValidation");
            BorderCurrentLink.BorderBrush = validationBrush;
        }
        else
        {
            TextBoxCurrentLink.Foreground = (Brush)System.Windows.Application.Current.FindResource("BridelorBrushForeground");
            BorderCurrentLink.BorderBrush = (Brush)System.Windows.Application.Current.FindResource("BridelorBorderBrush");
        }
    }

    #endregion

    #region IContainerView

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // Only the OK action gives a true DialogResult; every other action closes the window with
        // false.
        if (args.UiAction == WellKnownUiActionEvents.ButtonOkClicked)
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
        else
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    #endregion

    #region eventHandlers

    private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing the selection, as the remove button does, also raises this event, but
        // GetSelectedItem then returns null, so _removeRequested stays true.
        var selectedParameter = GetSelectedItem();
        if (selectedParameter is not null)
        {
            _removeRequested = false;
            SetCurrentLinkText(FormatParameterText(selectedParameter));
        }
    }

    private void ButtonRemoveLink_Click(object sender, RoutedEventArgs e)
    {
        _removeRequested = true;
        ListBoxParameters.SelectedItem = null;
        // Setting the text to "None" also disables the remove button until a parameter is chosen
        // again.
        SetCurrentLinkText("None");
    }

    #endregion

    internal ParameterDto? GetSelectedItem()
    {
        // Returns null when nothing is selected or the selected item carries no ParameterDto tag.
        if (ListBoxParameters.SelectedItem is ListBoxItem { Tag: ParameterDto parameter })
        {
            return parameter;
        }
        return null;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        // An empty list, so this view contributes no buttons of its own.
        return new List<WindowButtonConfig>();
    }

    /// <summary>
    /// Save, close and reload do nothing, because the caller reads the result from this control
    /// after the dialog closes.
    /// </summary>
    public override Task OnSaveAsync()
    {
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // Every command gets the same empty response without being inspected.
        var response = EditorCommandResponse.Empty();
        return Task.FromResult<IEditorCommandResponse>(response);
    }
}
