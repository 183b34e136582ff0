/*
 * Marks a parameter as input (0) or output (1).
 */
namespace GarreZa.Hmi.Model.VelreNiaProject.Entities;

public enum ParameterType
{
    Input = 0,
    Output = 1
}
