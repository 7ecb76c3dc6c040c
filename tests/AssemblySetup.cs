using Xunit;

// The programs keep their state in static members (connection strings, settings): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
