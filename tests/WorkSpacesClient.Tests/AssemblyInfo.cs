using Xunit;

// Tests share the process-wide language and log, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
