// The engine stand-in (UnityEngine.Engine), DataManager and the sound and packet settings are static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
