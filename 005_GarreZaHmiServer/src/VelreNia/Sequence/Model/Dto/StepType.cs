/*
 * Step kinds with explicit values that a cast to int returns unchanged, for example Loop is 6000.
 * The cross-sequence getter and setter kinds start at 100000.
 */
namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public enum StepType
{
    None = 0,
    Step = 1000,
    Timer = 2000,
    Decision = 3000,
    Jump = 4000,
    JumpAbsolute = 5000,
    Loop = 6000,
    
    CrossSequenceSender       = 7000,
    CrossSequenceReceiver     = 8000,
    CrossSequenceSenderGetter   = 100000,
    CrossSequenceSenderSetter   = 101000,
    CrossSequenceReceiverGetter = 102000, 
    CrossSequenceReceiverSetter = 103000,
}
