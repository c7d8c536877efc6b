using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A scene from the example's builders, run by the test, with the GM server stand-in on port 3000.</summary>
public sealed class Game : IDisposable
{
    public readonly GmServer Gm = new(3000);
    private readonly StringWriter _log = new();

    public Game(string scene)
    {
        Console.SetOut(_log);
        Scenes.Register();
        PlayerPrefs.SetInt(GameManager.LOBBY_ID_KEY, 1);
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
    }

    public string Log
    {
        get { lock (Console.Out) return _log.ToString(); }
    }

    /// <summary>Runs frames, each advancing the clock by the seconds given, until done holds.</summary>
    public void Until(Func<bool> done, float seconds = 0)
    {
        for (var end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(10))
        {
            Assert.True(DateTime.Now < end, "timed out");
            Engine.Frame(seconds);
        }
    }

    public void Dispose() => Gm.Dispose();
}
