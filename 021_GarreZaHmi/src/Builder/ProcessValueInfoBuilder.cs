/*
 * Declares a public class whose only member is an empty parameterless constructor.
 */
namespace GarreZa.Hmi.Builder
{
    public class ProcessValueInfoBuilder
    {
        public ProcessValueInfoBuilder()
        {
        }
    }
}
