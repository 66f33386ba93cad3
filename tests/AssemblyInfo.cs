using Xunit;

// The engine stand-in is static: the tests that drive it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
