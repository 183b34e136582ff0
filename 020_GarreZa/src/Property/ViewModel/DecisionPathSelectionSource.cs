/*
 * Where a decision path selection comes from: zone, parameter or variable.
 */
namespace GarreZa.Property.ViewModel;

internal enum DecisionPathSelectionSource
{
    Zone,
    Parameter,
    Variable
}
