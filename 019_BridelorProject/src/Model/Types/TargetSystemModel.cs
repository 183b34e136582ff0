/*
 * Hardware models take implicit values 0 to 12, so BeckhoffTwinCAT3 is the default. Custom,
 * Simulated and Empty are fixed far above that range.
 */
namespace Bridelor.Project.Model.Types;

public enum TargetSystemModel
{
    BeckhoffTwinCAT3,
    BeckhoffTwinCAT3OpcUa,
    BoschctrlXCORE,
    BoschctrlXCOREvirtual,
    Lenzec520,
    RaspberryPiCoDeSysRTE,
    CoDeSysControlWin,
    CoDeSysControlWin64,
    KunbusRevPiCore3Plus,
    KunbusRevPiCore3,
    KunbusRevPiCore,
    PLCnextSlAXC,
    KebaDU3x0,

    Custom = 700_000,
    Simulated = 800_000,
    Empty = 900_000,
}
