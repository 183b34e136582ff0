/*
 * Holds the page-level entries for the property grid: owner, page and name. Each setter raises
 * PropertyChanged only when the value actually differs. TypeId and Id get fresh Guids at
 * construction and cannot be changed, so no two instances share them. OnEditPropertyFinished and
 * RefreshContent do nothing.
 */
using System.ComponentModel;
using Bridelor.Project.Model.Ids;
using GarreZa.Property.Model;
using GarreZa.Property.View;

namespace GarreZa.Features.Hmi.Property.HmiPagePropertyContent;

internal class HmiPageProperty : PropertyContentBase, IPropertyGridContent, INotifyPropertyChanged
{
  [Browsable(false)]
  public PropertyOwnerId? OwnerId
  {
    get => _ownerId;
    set
    {
      if(_ownerId == value)
      {
        return;
      }

      _ownerId = value;
      OnPropertyChanged(nameof(OwnerId));
    }
  }

  [Browsable(false)]
  public HmiPageId PageId
  {
    get => _pageId;
    set
    {
      if(_pageId == value)
      {
        return;
      }

      _pageId = value;
      OnPropertyChanged(nameof(PageId));
    }
  }

  [Browsable(false)]
  public PropertyContentTypeId? TypeId { get; } = new(Guid.NewGuid());

  [Browsable(false)]
  public PropertyContentId? Id { get; } = new(Guid.NewGuid());

  [DisplayName("Name")]
  public string Name
  {
    get => _name;
    set
    {
      // The comparison is ordinal, and two nulls count as equal, so setting null over null raises
      // no event.
      if(string.Equals(_name, value, StringComparison.Ordinal))
      {
        return;
      }

      _name = value;
      OnPropertyChanged(nameof(Name));
    }
  }

  internal override void OnEditPropertyFinished()
  {
  }

  public Task RefreshContent()
  {
    return Task.CompletedTask;
  }

  /// <summary>
  /// Each page property starts with its own random owner id rather than null.
  /// </summary>
  private PropertyOwnerId? _ownerId = new PropertyOwnerId(Guid.NewGuid());
  private HmiPageId _pageId;
  private string _name;
}
