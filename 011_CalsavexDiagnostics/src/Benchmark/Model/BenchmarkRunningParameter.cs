/*
 * Holds one benchmark test's run type, name and description, copied once from an IBenchmarkTest;
 * the static Create method is the only way to build one.
 */
using System;

namespace Calsavex.Diagnostics.Benchmark.Model;

public class BenchmarkRunningParameter
{
    private BenchmarkRunningParameter(IBenchmarkTest benchmarkTest)
    {
        BenchmarkType = benchmarkTest.RunType;
        DisplayName = benchmarkTest.RunName;
        Description = benchmarkTest.RunDescription;
    }

    public string DisplayName { get; }

    public string Description { get; }


    public Type BenchmarkType { get; }

    public static BenchmarkRunningParameter Create(IBenchmarkTest benchmarkTest) => new BenchmarkRunningParameter(benchmarkTest);
}
