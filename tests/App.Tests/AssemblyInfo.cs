using Xunit;

// The tests share process-wide state (environment variables the stand-ins read, WinForms), so
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
