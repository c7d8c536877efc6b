// The start: plays Unity's part. It loads a scene, runs about 20 frames a second, prints the screen
// whenever it changes and turns the typed lines into the player's input.
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(args.Length > 0 ? args[0] : "Lobby");
var input = new BlockingCollection<string>();
new Thread(() =>
{
    while (Console.ReadLine() is { } typed) input.Add(typed);
    input.Add("quit");
}) { IsBackground = true }.Start();
var shown = "";
while (true)
{
    while (input.TryTake(out var line))
    {
        if (line == "quit") return;
        Player.Do(line);
    }
    Engine.Frame(0.05f);
    var screen = Player.Screen();
    if (screen != shown) Console.WriteLine((shown = screen) + "----");
    Thread.Sleep(50);
}
