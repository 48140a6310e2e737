using Xunit;

// Tests share the display, the pointer, loopback ports and forms: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
