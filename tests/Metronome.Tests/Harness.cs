using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine with a data folder of its own.
public abstract class Harness : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "metronome-test-" + Guid.NewGuid().ToString("N"));

    protected Harness()
    {
        Engine.reset(DataFolder);
    }

    public void Dispose()
    {
        Engine.reset(DataFolder);
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
    }
}
