/*
 * Parameter direction, with Input as 0 and Output as 1.
 */
namespace GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;

public enum ParameterType
{
    Input,
    Output,
}
