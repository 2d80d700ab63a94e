using Xunit;

// The tests drive forms on one screen, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
