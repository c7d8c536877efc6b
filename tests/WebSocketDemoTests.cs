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
}
