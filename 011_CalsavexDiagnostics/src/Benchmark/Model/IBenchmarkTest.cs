/*
 * Describes one runnable benchmark: the class type to run, its name and its description.
 */
using System;

namespace Calsavex.Diagnostics.Benchmark.Model;

public interface IBenchmarkTest
{
    Type RunType { get; }
    string RunName { get; }
    string RunDescription { get; }
}
