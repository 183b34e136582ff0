using System;



namespace GarreZa.Hmi.Controls.Wpf.EditorGrid
{
    /// <summary>
    /// Each identifier is a fixed GUID, so a control kind keeps the same identity wherever it is
    /// referenced; changing a value breaks any match against the old one.
    /// </summary>
    internal static class WellknownControlTypes
    {
        #region Controls 

        /// <summary>
        /// The GUID strings are parsed when the class is first used, and a malformed one would
        /// throw at that point.
        /// </summary>
        public static ControlTypeId UIEditorButton { get; } = new(Guid.Parse("265839ae-8aae-45fd-97d6-56ec832abd93"));
        public static ControlTypeId UIEditorCheckbox { get; } = new(Guid.Parse("ca9de332-e453-4872-a5b2-be5f4fa16344"));
        public static ControlTypeId UIEditorGauge { get; } = new(Guid.Parse("d01806c8-b632-47af-9d7a-1edad60f6a03"));
        public static ControlTypeId UIEditorLabel { get; } = new(Guid.Parse("76a531fe-97de-4c67-90d1-e9c5e64686c8"));
        public static ControlTypeId UIEditorSwitch { get; } = new(Guid.Parse("4cc3827a-f729-484e-864f-50f1a7064c3e"));

        #endregion Controls 
    }

    /// <summary>
    /// Constants to support a grid.
    /// </summary>
    public class WellKnownGridProperties
    {
        /// <summary>
        /// Number of columns for grid
        /// </summary>
        public const int NumberOfGridColumns = 12;

        /// <summary>
        /// Number of rows for grid
        /// </summary>
        public const int NumberOfGridRows = 20;

        /// <summary>
        /// Width of 1 grid cell
        /// </summary>
        internal const int GridCellWidth = 95;

        /// <summary>
        /// Height of 1 grid cell
        /// </summary>
        internal const int GridCellHeight = 40;

    }
}
