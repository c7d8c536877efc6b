using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A scene from the example's builders, run by the test, with the GM server stand-in on port 3000.</summary>
public sealed class Game : IDisposable
{
    public readonly GmServer Gm;
    private readonly StringWriter _log = new();

    public Game(string scene, bool serve = true)
    {
        Gm = serve ? new GmServer(3000) : null;
        Scenes.Register();
        PlayerPrefs.SetInt(GameManager.LOBBY_ID_KEY, 1);
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
        Console.SetOut(_log);
    }

    /// <summary>FarmWorld for lobby 1, once it has told the GMs that its UI is ready.</summary>
    public static Game Farm()
    {
        var game = new Game("FarmWorld");
        game.Until(() => game.Got("{\"Type\":\"UIMgrActive\"}"));
        return game;
    }

    public GameManager Manager => GameObject.Find("GameManager").GetComponent<GameManager>();

    /// <summary>The GMs send a line; frames run until the screen shows what is expected.</summary>
    public void Send(string line, string shows)
    {
        Gm.Send(line);
        Until(() => Player.Screen().Contains(shows));
    }

    /// <summary>Opens the pause menu and clicks one of its buttons.</summary>
    public static void Menu(string button)
    {
        Player.Do("key v");
        Engine.Frame(0);
        Player.Do("click " + button);
        Engine.Frame(0);
    }

    /// <summary>The player, a red dog (1), and a blue cow (2); then the briefing shows.</summary>
    public void Brief()
    {
        Gm.Send(Animal(1, "dog", "red", true));
        Gm.Send(Animal(2, "cow", "blue"));
        Send("{\"Type\":\"BriefingScreen\",\"Briefing\":\"\",\"MainBriefing\":\"The farm votes today.\"," +
             "\"SpeciesBriefing\":\"Dogs guard the gate.\",\"VotingTopic\":\"The gate\"}", "<Sprites/FarmBanner>");
    }

    public static string Animal(int id, string species, string color, bool player = false) =>
        $"{{\"Type\":\"NewAnimal\",\"AnimalID\":{id},\"Species\":\"{species}\",\"Color\":\"{color}\"," +
        $"\"Gender\":\"female\",\"Hobby\":\"digging\",\"IsPlayer\":{(player ? "true" : "false")}}}";

    public static string Chat(string type, int id, string text) =>
        $"{{\"Type\":\"{type}\",\"AnimalID\":{id},\"Message\":\"{text}\"}}";

    /// <summary>Whether the GM server stand-in has received the line.</summary>
    public bool Got(string line) => Gm.Lines.Contains("/1 > " + line);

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

    public void Dispose() => Gm?.Dispose();
}
