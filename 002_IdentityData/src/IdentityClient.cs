namespace IdentityData
{
    /// <summary>
    /// Readonly fixes only the array reference; callers can still change its bytes.
    /// </summary>
    internal static class IdentityClient
    {
        // Publisher identity data placeholder: supply the identity data issued for the product.
        internal static readonly byte[] IdentityData = new byte[] { 0 }; 
    }
}
