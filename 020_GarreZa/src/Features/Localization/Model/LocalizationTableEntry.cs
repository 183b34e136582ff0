/*
 * A change-notifying row model for a localization table. Each setter compares the new value with
 * the stored one and raises PropertyChanged only when they differ. The component-model attributes
 * hide the ids and the per-language map from attribute-driven views. They label the remaining
 * properties through LocalizationResource and mark ItemType and Type as read-only there.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.Localization.Model;

[NotifyAll]
internal class LocalizationTableEntry : INotifyPropertyChanged
{
	/// <summary>
	/// Each new entry starts with a fresh random Guid as its id unless Id is assigned afterwards.
	/// </summary>
	private LocalizationId _id = new LocalizationId(System.Guid.NewGuid());

	[Browsable(false)]
    public LocalizationId Id
    {
        get => _id;

        set
        {
            if (value == _id) return;

            _id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    private string _itemType = string.Empty;

    [Display(ResourceType = typeof(LocalizationResource), Name = nameof(ItemType), Description = nameof(ItemType))]
    [ReadOnly(true)]
    public string ItemType
    {
        get => _itemType;

        set
        {
            if (value == _itemType) return;

            _itemType = value;
            OnPropertyChanged(nameof(ItemType));
        }
    }

    private LocalizationItemTypeId _itemTypeId;

    [Browsable(false)]
    public LocalizationItemTypeId ItemTypeId
    {
        get => _itemTypeId;

        set
        {
            if (value == _itemTypeId) return;

            _itemTypeId = value;
            OnPropertyChanged(nameof(ItemTypeId));
        }
    }

    /// <summary>
    /// New entries default to Custom until Type is set.
    /// </summary>
    private LocalizationType _type = LocalizationType.Custom;

    [Display(ResourceType = typeof(LocalizationResource), Name = nameof(Type), Description = nameof(Type))]
    [ReadOnly(true)]
    public LocalizationType Type
    {
        get => _type;

        set
        {
            if (value == _type) return;

            _type = value;
            OnPropertyChanged(nameof(Type));
        }
    }

    /// <summary>
    /// Nullable, so an entry can have no related item; assigning null when it is already null
    /// raises no event.
    /// </summary>
    private LocalizationItemInstanceId? _relatedItemId;

    [Browsable(false)]
    public LocalizationItemInstanceId? RelatedItemId
    {
        get => _relatedItemId;

        set
        {
            if (value == _relatedItemId) return;

            _relatedItemId = value;
            OnPropertyChanged(nameof(RelatedItemId));
        }
    }

    private string _key = string.Empty;

    [Display(ResourceType = typeof(LocalizationResource), Name = nameof(Key), Description = nameof(Key))]
    public string Key
    {
        get => _key;

        set
        {
            // String equality compares contents, so assigning an equal but separate string raises
            // no event.
            if (value == _key) return;

            _key = value;
            OnPropertyChanged(nameof(Key));
        }
    }

    private string _defaultLocalization = string.Empty;

    /// <summary>
    /// The literal "Default" is the resource key for both name and description, so the lookup uses
    /// "Default" rather than the property name.
    /// </summary>
    [Display(ResourceType = typeof(LocalizationResource), Name = "Default", Description = "Default")]
    public string DefaultLocalization
    {
        get => _defaultLocalization;

        set
        {
            if (value == _defaultLocalization) return;

            _defaultLocalization = value;
            OnPropertyChanged(nameof(DefaultLocalization));
        }
    }

    /// <summary>
    /// Maps each language code to its translated text; it starts empty and is never null unless a
    /// null is assigned.
    /// </summary>
    private Dictionary<LanguageCodeIdentifier, string> _lcidLocalizationPair = [];

    [Browsable(false)]
    public Dictionary<LanguageCodeIdentifier, string> LcidLocalizationPair
    {
        get => _lcidLocalizationPair;

        set
        {
            // Dictionary equality here is by reference, so adding or changing pairs inside the
            // current dictionary raises no event; only assigning a different instance does.
            if (value == _lcidLocalizationPair) return;

            _lcidLocalizationPair = value;
            OnPropertyChanged(nameof(LcidLocalizationPair));
        }
    }

    private string _value = string.Empty;

    [Display(ResourceType = typeof(LocalizationResource), Name = nameof(Value), Description = nameof(Value))]
    public string Value
    {
        get => _value;

        set
        {
            if (value == _value) return;

            _value = value;
            OnPropertyChanged(nameof(Value));
        }
    }

    /// <summary>
    /// The null-conditional invoke means raising with no subscribers does nothing; callers pass the
    /// property name via nameof.
    /// </summary>
    protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    public event PropertyChangedEventHandler? PropertyChanged;
}
