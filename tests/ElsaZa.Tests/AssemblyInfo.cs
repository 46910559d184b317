// The app's singletons (Principal.Shared, CustomerProfile.Instance, TokenResource.Instance, the
// settings) are shared by every test in the process, so the test classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
