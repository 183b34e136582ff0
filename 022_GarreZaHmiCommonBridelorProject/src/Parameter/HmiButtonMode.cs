namespace GarreZa.Hmi.Common.BridelorProject.Parameter
{
    /// <summary>
    /// Tanımlanan değişkenin basma butonu modu
    /// </summary>
    public enum HmiButtonMode
    {
        /// <summary>
        /// None is the enum's zero value, so a variable with no assigned mode defaults to it.
        /// </summary>
        None = 0,
        /// <summary>
        /// BOOL kullanır. 3 sn sonra değer otomatik resetlenir.
        /// </summary>
        PushButton = 100,

        /// <summary>
        /// BOOL kullanır.
        /// </summary>
        Toggle = 200,
    }
}
