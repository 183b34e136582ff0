// Product licence of the legacy studio. The licence check stays in force: no key is made here and no
// decryption accepts a key, so DecryptProductKey always refuses (returns null) and CheckLicense always
// finds no licence.

namespace Bridelor.Core.Product
{
    /// <summary>Content of a product key: who it is for, its level and how long and for which versions it holds.</summary>
    public class BridelorCreatorProductKey
    {
        public Guid ID { get; set; }
        public BridelorCreatorProductKeyLevel Level { get; set; }
        public string LicensedTo { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }

        /// <summary>Last studio version the key is valid for ("9.9.9.9": every version).</summary>
        public string VersionValidTo { get; set; }
    }

    public static class BridelorCreatorProductKeyHelper
    {
        /// <summary>Refuses every key: returns null, no product key is accepted.</summary>
        public static BridelorCreatorProductKey DecryptProductKey(string key) => null;
    }

    /// <summary>Keeps the installed product key of the user.</summary>
    public static class LicensingHelper
    {
        private static string KeyFilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bridelor", "productkey.bin");

        /// <summary>Checks the installed key; as no key is accepted, the level is always NoLicense.</summary>
        public static BridelorCreatorProductKeyLevel CheckLicense()
        {
            var key = File.Exists(KeyFilePath) ? File.ReadAllText(KeyFilePath) : null;
            var productKey = key == null ? null : BridelorCreatorProductKeyHelper.DecryptProductKey(key);
            return productKey?.Level ?? BridelorCreatorProductKeyLevel.NoLicense;
        }

        public static void SetLicenseRegistry(string key)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(KeyFilePath)!);
            File.WriteAllText(KeyFilePath, key);
        }

        public static void ResetLicenseRegistry()
        {
            if (File.Exists(KeyFilePath))
            {
                File.Delete(KeyFilePath);
            }
        }
    }
}

namespace Bridelor.Core
{
    public static class ConnectionHelper
    {
        /// <summary>True when a network connection is up.</summary>
        public static bool HasInternetConnection() => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }
}
