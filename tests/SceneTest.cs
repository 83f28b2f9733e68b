using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene: the engine stand-in's loop is global.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts on a reset host and log.
    /// </summary>
    protected SceneTest()
    {
        Host.Reset();
        Debug.Logged = null;
    }

    /// <summary>
    /// This finds only private fields declared on the target's own type, not those of its base
    /// classes.
    /// </summary>
    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);
}
