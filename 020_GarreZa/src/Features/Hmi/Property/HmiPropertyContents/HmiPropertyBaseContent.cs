/*
 * Abstract property-grid content for one HMI element on a page: it keeps the element's DTO and the
 * fields every element shares (name, z-order, background colour and a process value connection),
 * and each setter raises a change notification only when the value really differs. Callers must
 * call SetServices before InitializeAsync, because InitializeAsync queries the process value
 * service. InitializeAsync stores the DTO, lets the subclass copy its fields through Initialize,
 * then resolves the stored connection id to a selection and wires the selection button to a modal
 * picker. Subclasses rebuild a DTO in GetData from the stored one plus the edited values.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.ProcessValues.View;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Windows;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal abstract class HmiPropertyBaseContent : PropertyContentBase
{
    /// <summary>
    /// Assigned only in SetServices, not in the constructor, so it stays null until then and
    /// GetSelectedProcessValue would fail on it.
    /// </summary>
    protected IProcessValueConnectionService _processValueConnectionService;
    protected IImageService _imageService;
    /// <summary>
    /// The DTO last passed to InitializeAsync; subclasses use it in GetData as the template for a
    /// `with` copy, so GetData needs InitializeAsync to have run first.
    /// </summary>
    private HmiElementDto? _dtoData;
    private ElementType _elementType;
    private HmiPageId _pageId;
    private string? _name;
    /// <summary>
    /// These defaults only last until InitializeCommon overwrites them from the DTO.
    /// </summary>
    private int _zIndex = WellKnownHmiPropertyDefaultValues.DefaultZIndex;
    private string? _backgroundColor = WellKnownHmiPropertyDefaultValues.DefaultBackgroundColor;

    /// <summary>
    /// Editor state for the process value button; its SelectedItem and ButtonClickExecution are
    /// filled in InitializeAsync.
    /// </summary>
    private ButtonSelection<ProcessValueConnectionDto> _processValueSelection = new();

    /// <summary>
    /// The connection id that GetData writes back; the grid shows ProcessValueSelection instead,
    /// and both change together when the picker is confirmed.
    /// </summary>
    private ProcessValueConnectionId _processValue;

    public HmiPropertyBaseContent(PropertyIdSet propertyIdSet,  ElementType  elementType, HmiPageId pageId)
    {
        OwnerId = propertyIdSet.OwnerId;
        TypeId = propertyIdSet.TypeId;
        Id = propertyIdSet.Id;
        ElementType = elementType;
        PageId = pageId;
    }

    /// <summary>
    /// Subclasses copy their fields from the DTO here, starting with InitializeCommon for the
    /// shared ones.
    /// </summary>
    internal abstract void Initialize(HmiElementDto dto);

    public abstract Task RefreshContent();

    internal abstract HmiElementDto GetData();

    protected HmiElementDto? DtoData
    {
        get => _dtoData;
        private set
        {
            if (_dtoData == value)
            {
                return;
            }

            _dtoData = value;
            OnPropertyChanged();
        }
    }

    [Browsable(false)]
    internal ElementType ElementType
    {
        get => _elementType;
        private set
        {
            if (_elementType == value)
            {
                return;
            }

            _elementType = value;
            OnPropertyChanged();
        }
    }

    [Browsable(false)]
    public HmiPageId PageId
    {
        get => _pageId;
        set
        {
            if (_pageId == value)
            {
                return;
            }

            _pageId = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Orders 500 to 503 place the shared properties before the subclass properties, which start at
    /// 600.
    /// </summary>
    [Display(Order = 500, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyBaseContent_Name), Description = nameof(HmiPropertyResource.HmiPropertyBaseContent_Name))]
    public string? Name
    {
        get => _name;
        set
        {
            // Ordinal comparison, so a change only in letter case still counts as a change and
            // notifies.
            if (string.Equals(_name, value, StringComparison.Ordinal))
            {
                return;
            }

            _name = value;
            OnPropertyChanged();
        }
    }

    [Display(Order = 501, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyBaseContent_ZIndex), Description = nameof(HmiPropertyResource.HmiPropertyBaseContent_ZIndex))]
    public int ZIndex
    {
        get => _zIndex;
        set
        {
            if (_zIndex == value)
            {
                return;
            }

            _zIndex = value;
            OnPropertyChanged();
        }
    }

    [Display(Order = 502, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyBaseContent_BackgroundColor), Description = nameof(HmiPropertyResource.HmiPropertyBaseContent_BackgroundColor))]
    public string? BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            if (string.Equals(_backgroundColor, value, StringComparison.Ordinal))
            {
                return;
            }

            _backgroundColor = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Shown through ButtonSelectionView rather than a plain text editor.
    /// </summary>
    [Display(Order = 503, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyBaseContent_ProcessValue), Description = nameof(HmiPropertyResource.HmiPropertyBaseContent_ProcessValue))]
    [CustomEditor(typeof(ButtonSelectionView))]
    public ButtonSelection<ProcessValueConnectionDto> ProcessValueSelection
    {
        get => _processValueSelection;
        set
        {
            if (Equals(_processValueSelection, value))
            {
                return;
            }

            _processValueSelection = value;
            OnPropertyChanged();
        }
    }

    [Browsable(false)]
    public ProcessValueConnectionId ProcessValue
    {
        get => _processValue;
        set
        {
            if (_processValue == value)
            {
                return;
            }

            _processValue = value;
            OnPropertyChanged();
        }
    }

    internal void SetServices(IProcessValueConnectionService processValueConnectionService,
        IImageService imageService)
    {
        _processValueConnectionService =  processValueConnectionService;
        _imageService = imageService;
    }

    /// <summary>
    /// Initialize must run before GetSelectedProcessValue, because the lookup matches on
    /// ProcessValue, which InitializeCommon sets from the DTO.
    /// </summary>
    internal async Task InitializeAsync(HmiElementDto dto)
    {
        DtoData = dto;
        Initialize(DtoData);

        this.ProcessValueSelection.SelectedItem = await GetSelectedProcessValue();
        this.ProcessValueSelection.ButtonClickExecution = () => OpenProcessValueSelection();
    }

    /// <summary>
    /// Awaited by RefreshContent in each subclass shown; it does nothing, so those refreshes have
    /// no effect.
    /// </summary>
    internal async Task RefreshCommon()
    {
        // noop
    }

    /// <summary>
    /// Copies the four shared DTO fields into the properties, so each one that changes raises its
    /// own notification.
    /// </summary>
    internal void InitializeCommon(HmiElementDto dto)
    {
        Name = dto.Name;
        ZIndex = dto.ZIndex;
        BackgroundColor = dto.BackgroundColor;
        ProcessValue = dto.ProcessValue;
    }

    private async Task<SelectionValue<ProcessValueConnectionDto>?> GetSelectedProcessValue()
    {
        // Only the first collection returned by GetAll is searched; a connection that sits in any
        // later collection is never matched.
        var allPortProcessValueCollections = await _processValueConnectionService.GetAll();
        var allProcessValueCollections = allPortProcessValueCollections.FirstOrDefault();
        // An empty result from GetAll gives null here, and the `?.` carries that through to the
        // no-match branch.
        var selectedPortProcessValue =
            allProcessValueCollections?.Connections.FirstOrDefault(x => x.Id.Equals(ProcessValue));

        if (selectedPortProcessValue != null)
        {
            var result = new SelectionValue<ProcessValueConnectionDto>()
            {
                Value = selectedPortProcessValue ,
                DisplayText = selectedPortProcessValue.Name
            };

            return result;
        }

        // With no match the method returns an empty SelectionValue rather than null, even though
        // its return type allows null.
        return new SelectionValue<ProcessValueConnectionDto>();
    }

    /// <summary>
    /// Shows the connection picker as an 800 by 500 modal window; only when it is confirmed with a
    /// row selected does it map that row to a DTO and update ProcessValue, otherwise it returns an
    /// empty SelectionValue and leaves ProcessValue as it was.
    /// </summary>
    private SelectionValue<ProcessValueConnectionDto> OpenProcessValueSelection()
    {
        var settings = ContainerWindowConfig.DefaultNoButtonResizeByContent("Process Value Connections", "");
        settings.ChangeSize(800, 500);
        var view = new ProcessValuesConnectionsSelectionView();
        var dialog = new ContainerWindow(settings, view);
        var result = new SelectionValue<ProcessValueConnectionDto>();
        // `is true` treats both a null and a false dialog result as not confirmed.
        if (dialog.ShowDialog() is true && view.SelectedProcessValueConnection != null)
        {
            result.Value = ProcessValueConnectionTableEntryMapper.Map(view.SelectedProcessValueConnection);
            result.DisplayText = view.SelectedProcessValueConnection.Name;
            // Updating the id here is what makes the next GetData write the new connection.
            ProcessValue = view.SelectedProcessValueConnection.Id;
        }

        return result;
    }
    internal override void OnEditPropertyFinished()
    {
        // noop
    }
}
