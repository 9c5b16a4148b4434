using Xunit;

// The engine's state is global, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
