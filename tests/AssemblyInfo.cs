using Xunit;

// CE.Program keeps static state and its dialogs are modal: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
