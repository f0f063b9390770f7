using Xunit;

// The game keeps its state in statics, as Unity games do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
