using UnityEngine;
using Xunit;

public class WebSocketDemoTests
{
    [Fact]
    public void PingsTheServerOnceConnected()
    {
        using var game = new Game("WebSocketDemo");
        game.Until(() => game.Gm.Lines.Contains("/chat > ping"), 1);
        game.Gm.Send("hello");
        game.Until(() => game.Log.Contains("WS received message: hello"));
        Assert.Contains("WS connected!", game.Log);
    }

    [Fact]
    public void WithNoServerLogsTheErrorAndSendsNoPing()
    {
        using var game = new Game("WebSocketDemo", serve: false);
        game.Until(() => game.Log.Contains("WS error: "), 1);
        // With no connection the ping step logs False and never True.
        Engine.Frame(1);
        Assert.Contains("Sending ping False", game.Log);
        Assert.DoesNotContain("Sending ping True", game.Log);
    }
}
