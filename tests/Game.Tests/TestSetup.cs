using Xunit;

// The game and the engine stand-in keep static state (singletons, the scene, PlayerPrefs): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
