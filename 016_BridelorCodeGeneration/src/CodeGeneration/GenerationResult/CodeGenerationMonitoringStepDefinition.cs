/*
 * Holds the nine generated variables for one monitored step: its actual, maximum, average, minimum
 * and last times, plus its timeout count, add, set and disabled values. Each one is required and
 * can only be set at initialization.
 */
namespace Bridelor.CodeGeneration.CodeGeneration.GenerationResult
{
    public class CodeGenerationMonitoringStepDefinition
    {
        public required CodeGenerationVariable ActualTime { get; init; }

        public required CodeGenerationVariable TimeMax { get; init; }

        public required CodeGenerationVariable TimeAvg { get; init; }

        public required CodeGenerationVariable TimeMin { get; init; }

        public required CodeGenerationVariable TimeLast { get; init; }

        public required CodeGenerationVariable TimeoutCount { get; init; }

        public required CodeGenerationVariable TimeoutAdd { get; init; }

        public required CodeGenerationVariable TimeoutSet { get; init; }

        public required CodeGenerationVariable TimeoutDisabled { get; init; }
    }
}
