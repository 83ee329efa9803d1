using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots the start's scene on a fresh data folder; no exception may be logged.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "wordquiz-test-" + Guid.NewGuid().ToString("N"));
    protected GameHost Game;

    protected GameTest()
    {
        Game = GameHost.Boot(Data);
    }

    protected void Restart(string remote = null)
    {
        Game.Quit();
        Game = GameHost.Boot(Data, remote);
    }

    /// <summary>From the title to the stage select screen.</summary>
    protected void ToStageSelect()
    {
        Game.Wait(2);
        Assert.True(Game.Tap("Start"));
    }

    public void Dispose()
    {
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("Exception"));
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }
}
