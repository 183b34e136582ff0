/*
 * Holds numeric bounds as compile-time constants, inlined wherever they are used.
 */
namespace Bridelor.Project.Validation;

internal class Limits
{
	public const int MaxStepPerSequence = 2000;
}
