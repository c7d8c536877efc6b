using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the player sees of the scene, and what the player's typed lines do.</summary>
public static class Player
{
    /// <summary>The buttons on the screen last drawn, by name.</summary>
    private static readonly Dictionary<string, Button> Buttons = new();

    /// <summary>Each enabled Canvas with its active Texts, Images' sprites and Buttons, then the sounds playing.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        Buttons.Clear();
        foreach (var root in Engine.Roots.ToList()) Draw(root.gameObject, false, screen);
        foreach (var sound in Engine.Active(Engine.Roots).Select(g => g.GetComponent<AudioSource>()))
            if (sound is { isPlaying: true }) screen.AppendLine("(playing " + sound.gameObject.name + ")");
        return screen.ToString();
    }

    private static void Draw(GameObject g, bool shown, StringBuilder screen)
    {
        if (!g.activeSelf) return;
        if (g.GetComponent<Canvas>() is { } canvas && (shown = canvas.enabled)) screen.AppendLine("== " + g.name + " ==");
        if (shown)
        {
            var text = g.GetComponent<Text>()?.text;
            if (g.GetComponent<Image>()?.sprite is { } sprite) text = "<" + sprite.name + ">";
            if (g.GetComponent<Button>() is { } button)
            {
                Buttons[g.name] = button;
                text = $"[{g.name}] {text}".TrimEnd();
            }
            if (!string.IsNullOrEmpty(text)) screen.AppendLine(text);
        }
        foreach (var child in g.transform.children) Draw(child.gameObject, shown, screen);
    }

    /// <summary>key K, click NAME, talk ID, say TEXT, group TEXT or shout TEXT.</summary>
    public static void Do(string line)
    {
        var words = line.Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : "";
        var gm = GameObject.Find("GameManager")?.GetComponent<GameManager>();
        try
        {
            switch (words[0])
            {
                case "key": Engine.Press(arg); break;
                case "click": Screen(); Buttons[arg].onClick.Invoke(); break;
                case "talk": gm.uim.EnableChatForAnimal(gm.animals[int.Parse(arg)]); break;
                case "say": gm.cm.SendPm(arg); break;
                case "group": gm.cm.SendGm(arg); break;
                case "shout": gm.cm.SendPublicMessage(arg); break;
                default: Console.WriteLine("Type: key K, click NAME, talk ID, say TEXT, group TEXT, shout TEXT or quit"); break;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(line + ": " + e.Message);
        }
    }
}
