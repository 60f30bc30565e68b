// The host's part of a run, shared by the tests: a fresh launch for each test, frames, and the
// inspector's wiring of serialized fields.
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host
{
    protected Host()
    {
        Engine.Reset();
        APPTUTTi.SuperSDK.Instance = new APPTUTTi.SuperSDK();
    }

    protected static void Frames(int count, float seconds = 0.1f)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(seconds);
    }

    /// <summary>An object with its fields wired before it wakes, as a scene loads it.</summary>
    protected static GameObject Inactive(string name, params System.Type[] components)
    {
        var o = new GameObject(name, components);
        o.SetActive(false);
        return o;
    }

    /// <summary>Sets a serialized field, private ones too, as the inspector does.</summary>
    protected static void Wire(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
}
