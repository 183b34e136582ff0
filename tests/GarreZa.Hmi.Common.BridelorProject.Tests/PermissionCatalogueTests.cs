using GarreZa.Hmi.Plugin.Model.User;

namespace GarreZa.Hmi.Common.BridelorProject.Tests;

public class PermissionCatalogueTests
{
    [Fact]
    public void KnownPermissionsCarryTheirTextsAndAreFoundById()
    {
        var catalogue = new WellKnownPermissions();

        Assert.Equal(7, WellKnownPermissions.KnownPermissions.Count());
        Assert.All(WellKnownPermissions.KnownPermissions, p => Assert.False(string.IsNullOrEmpty(p.DisplayText)));
        Assert.Equal(WellKnownPermissions.KeyReadSettings, catalogue.Get(WellKnownPermissions.IdReadSettings).PolicyKey);
        Assert.False(catalogue.Exists(new UserPermissionId(Guid.NewGuid())));
    }
}
