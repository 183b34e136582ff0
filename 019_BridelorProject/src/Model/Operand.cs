/*
 * Builds ZoneOperandDto objects that tie a zone to a step with a given operand value. Each method
 * gives the operand a freshly generated ZoneOperandId. Three fixed kinds use OperandValues
 * constants, and FromValue takes any caller-supplied value.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model;

/// <summary>
/// Provides factory methods for creating commonly used <see cref="ZoneOperandDto"/> instances
/// that represent system-level step control operands (set, interlock, jump).
/// </summary>
public static class Operand
{
    /// <summary>
    /// Because Guid.NewGuid runs on every call, two calls with identical arguments still produce
    /// operands with different ids.
    /// </summary>
    public static ZoneOperandDto Set(StepId stepId, ZoneId zoneId, string name = "SystemSeqCheck")
    {
        return new ZoneOperandDto(name)
        {
            Id = new ZoneOperandId(Guid.NewGuid()),
            ZoneId = zoneId,
            StepId = stepId,
            OperandValue = OperandValues.SeCheck // 0010
        };
    }
    /// <summary>
    /// Same construction as Set, differing only in the operand value and default name.
    /// </summary>
    public static ZoneOperandDto Interlock(StepId stepId, ZoneId zoneId, string name = "SystemInterlock")
    {
        return new ZoneOperandDto(name)
        {
            Id = new ZoneOperandId(Guid.NewGuid()),
            ZoneId = zoneId,
            StepId = stepId,
            OperandValue = OperandValues.Interlock // 0001
        };
    }
    public static ZoneOperandDto Jump(StepId stepId, ZoneId zoneId, string name = "SystemJump")
    {
        return new ZoneOperandDto(name)
        {
            Id = new ZoneOperandId(Guid.NewGuid()),
            ZoneId = zoneId,
            StepId = stepId,
            OperandValue = OperandValues.Jump // 1101
        };
    }
    /// <summary>
    /// The integer is stored as given without any range or validity check, and the name is always
    /// "CreatedBySystem" since no name parameter is offered.
    /// </summary>
    public static ZoneOperandDto FromValue(StepId stepId, ZoneId zoneId, int opValue)
    {
        return new ZoneOperandDto("CreatedBySystem")
        {
            Id = new ZoneOperandId(Guid.NewGuid()),
            ZoneId = zoneId,
            StepId = stepId,
            OperandValue = opValue
        };
    }
}
