using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;

namespace GarreZa.Hmi.Controls.Wpf.Theme;

/// <summary>
/// Interface for UI theme controllers
/// </summary>
public interface IUIThemeController : IUIController
{
    /// <summary>
    /// Event fired when item is deleted
    /// </summary>
    Event<ThemeId> ItemDeleted { get; }

    /// <summary>
    /// Event fired when item is added
    /// </summary>
    Event<HmiTheme> ItemAdded { get; }

    /// <summary>
    /// Event fired when item is updated
    /// </summary>
    Event<HmiTheme> ItemUpdated { get; }

    /// <summary>
    /// Event fired when items is reset to default
    /// </summary>
    public Event<bool> ItemReset { get; }

    /// <summary>
    /// Gets theme by id
    /// </summary>
    /// <param name="id">Id of theme</param>
    Task<HmiTheme?> Get(ThemeId id);

    /// <summary>
    /// Gets all the themes
    /// </summary>
    Task<IReadOnlyCollection<HmiTheme>> GetAll();

    /// <summary>
    /// Gets default theme
    /// </summary>
    Task<HmiTheme?> GetDefault();

    /// <summary>
    /// Adds theme
    /// </summary>
    /// <param name="hmiTheme">Theme to add</param>
    /// <param name="filePath">Path of theme</param>
    Task Add(HmiTheme hmiTheme, string filePath);

    /// <summary>
    /// Deletes theme with given id
    /// </summary>
    /// <param name="id">id to delete</param>
    Task Delete(ThemeId id);

    /// <summary>
    /// Updates theme
    /// </summary>
    /// <param name="hmiTheme">Theme to update</param>
    Task<bool> Update(HmiTheme hmiTheme);

    /// <summary>
    /// Restores the default themes, which subscribers are told about through ItemReset.
    /// </summary>
    void ResetToDefault();
}
