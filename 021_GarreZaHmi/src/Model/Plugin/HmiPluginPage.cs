namespace GarreZa.Hmi.Model.Plugin
{
    /// <summary>
    /// Plugin page whose Id must be unique across all plugins, while Name may repeat; Code holds
    /// the page content as a single string.
    /// </summary>
    public class HmiPluginPage
    {
        /// <summary>
        /// This page's ID. Has to be unique across all plugins.
        /// </summary>
        public HmiPluginId Id { get; set; }

        /// <summary>
        /// This page's name. Does not need to be unique.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// This page's content.
        /// </summary>
        public string Code { get; set; }
    }
}
