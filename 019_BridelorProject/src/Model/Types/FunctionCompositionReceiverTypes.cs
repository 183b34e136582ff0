/*
 * Receiver kinds for function compositions, where None at 0 is the default.
 */
namespace Bridelor.Project.Model.Types;

public enum FunctionCompositionReceiverTypes
{
    None = 0,
    Static = 1000,
    Dynamic = 2000,
}
