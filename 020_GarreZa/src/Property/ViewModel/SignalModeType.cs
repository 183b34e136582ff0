/*
 * Signal mode choices; Digital is value 0 and thus the default.
 */
namespace GarreZa.Property.ViewModel;

public enum SignalModeType
{
    Digital,
    AnalogParameter
}
