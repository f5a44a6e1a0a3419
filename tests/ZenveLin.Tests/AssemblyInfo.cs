using Xunit;

// The app and its business layer keep static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
