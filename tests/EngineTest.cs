using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a reset engine whose saves go to a new empty folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataFolder = Directory.CreateTempSubdirectory("airrace").FullName;

    protected EngineTest()
    {
        PlayerLoop.Reset();
        PlayerLoop.DataPath = DataFolder;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        PlayerLoop.DataPath = null;
        PlayerLoop.AssetsPath = null;
        Directory.Delete(DataFolder, true);
    }

    protected static void Near(Vector3 want, Vector3 got, float tol = 1e-3f)
    {
        Assert.True((want - got).magnitude < tol, want + " != " + got);
    }

    /// A scene object carrying the components, built and awoken as a scene would be.
    protected static GameObject Make(string name, params Type[] components)
    {
        GameObject go = null;
        PlayerLoop.Build(() => go = new GameObject(name, components));
        return go;
    }

    /// The Logic object with its dispatchers and components, wired to itself with "event>Method" pairs.
    protected static GameObject Logic(Type[] components, params string[] wiring)
    {
        GameObject logic = null;
        PlayerLoop.Build(() =>
        {
            logic = new GameObject("Logic", typeof(Dispatcher), typeof(InputDispatcher));
            logic.tag = "Logic";
            foreach (Type t in components)
                logic.AddComponent(t);
            RaceLevel.Listen(logic, logic, EventListener.DispatcherName.Dispatcher, wiring);
        });
        return logic;
    }
}
