namespace GarreZa.Hmi.Common.BridelorProject.Cmz;

/// <summary>
/// Kind of a CMZ in the HMI project; the values match the studio's CmzType, from which the HMI
/// project is mapped.
/// </summary>
public enum CmzType
{
    Standard = 100,
    FatalFault = 200,
    GateFortressFault = 300,
    WarningFault = 400
}
