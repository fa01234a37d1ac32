// The app's platform has one UI thread and one settings store: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
