using Xunit;

// The tests start the program and the stand-in servers, which listen on fixed ports: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
