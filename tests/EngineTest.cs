using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time, each from a clean state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    readonly StringWriter output = new StringWriter();

    protected EngineTest()
    {
        Engine.Reset();
        Console.SetOut(output);
    }

    // What has been logged and printed so far.
    protected string Log => output.ToString();

    protected int Count(string text)
    {
        return Log.Split(text).Length - 1;
    }
}
