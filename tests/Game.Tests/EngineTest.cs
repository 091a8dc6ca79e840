using System;
using System.IO;
using UnityEngine;

// Each test starts the engine stand-in afresh on its own data folder, with the host's scene list.
public abstract class EngineTest : IDisposable
{
    protected readonly string dataDir;

    protected EngineTest()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        GameScenes.Register();
        EngineHost.Reset();
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
