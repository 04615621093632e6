using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("in-process", DisableParallelization = true)]
public class InProcessCollection
{
}

/// <summary>
/// Tests that run the scripts in the test process share the engine's static state: they run one at a
/// time, each from cleared PlayerPrefs in a folder of its own.
/// </summary>
[Collection("in-process")]
public abstract class InProcessTest
{
    protected InProcessTest()
    {
        PlayerLoop.SaveFolder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        PlayerPrefs.DeleteAll();
    }
}
