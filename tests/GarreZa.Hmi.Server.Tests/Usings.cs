global using Xunit;

// The simulated connection keeps its values in one file per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
