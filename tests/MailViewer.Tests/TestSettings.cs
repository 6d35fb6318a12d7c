using Xunit;

// The program keeps process-wide state (the reader pool, the licence info, the settings folder), so the
// test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
