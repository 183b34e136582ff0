/*
 * Builds a fixed folder path under the machine-wide common application data folder, ending in the
 * version segment from CurrentVersion.
 */
using System;
using System.IO;


namespace Bridelor.DataRecord.Data.Common;

internal static class GlobalConstants
{
    public static readonly string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

    public static readonly string CurrentVersion = "V01_00";

    public static readonly string HistoryAppDataPath = Path.Combine(AppDataPath, "Bridelor", "DataRecord", CurrentVersion);
}
