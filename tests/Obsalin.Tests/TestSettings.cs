using Xunit;

// The parts share the user's checkout directory and the index-server stand-in's temp folders: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
