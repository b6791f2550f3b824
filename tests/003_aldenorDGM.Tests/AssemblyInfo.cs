// The engine keeps its tolerance (CLgtcTG.georoundoff) in a static field that triangulation changes and restores.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
