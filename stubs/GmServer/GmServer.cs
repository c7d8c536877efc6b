// A plain stand-in for the GMs' server, not the real one: the GMs type the packets, one a line, on its standard input.
using System.Collections.Concurrent;
using System.Net;
using System.Net.WebSockets;
using System.Text;

var port = args.Length > 0 ? int.Parse(args[0]) : 3000;
var server = new GmServer(port);
Console.WriteLine($"GM server stand-in on http://localhost:{port}/; type a packet a line");
while (Console.ReadLine() is { } line) server.Send(line);

/// <summary>Takes the games' WebSockets on any path, prints what they send and sends them the lines it is given.</summary>
public class GmServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly List<WebSocket> _games = new();
    private readonly Queue<string> _waiting = new();

    /// <summary>Every line printed so far.</summary>
    public readonly ConcurrentQueue<string> Lines = new();

    public GmServer(int port)
    {
        _listener.Prefixes.Add($"http://localhost:{port}/");
        _listener.Start();
        _ = Accept();
    }

    /// <summary>Sends a line to every connected game, or to the next one to connect.</summary>
    public void Send(string line)
    {
        lock (_games)
        {
            if (_games.Count == 0) _waiting.Enqueue(line);
            foreach (var game in _games) Push(game, line);
        }
    }

    public void Dispose()
    {
        _listener.Close();
        lock (_games) _games.ForEach(game => game.Abort());
    }

    private static void Push(WebSocket game, string line) =>
        game.SendAsync(Encoding.UTF8.GetBytes(line), WebSocketMessageType.Text, true, default).Wait();

    private void Print(string line)
    {
        Lines.Enqueue(line);
        Console.WriteLine(line);
    }

    private async Task Accept()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Serve(context);
        }
    }

    private async Task Serve(HttpListenerContext context)
    {
        var path = context.Request.Url!.AbsolutePath;
        var game = (await context.AcceptWebSocketAsync(null)).WebSocket;
        Print(path + " connected");
        lock (_games)
        {
            _games.Add(game);
            while (_waiting.Count > 0) Push(game, _waiting.Dequeue());
        }
        var buffer = new byte[8192];
        var message = new MemoryStream();
        try
        {
            while (true)
            {
                var result = await game.ReceiveAsync(buffer, default);
                if (result.MessageType == WebSocketMessageType.Close) break;
                message.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage) continue;
                Print(path + " > " + Encoding.UTF8.GetString(message.ToArray()));
                message.SetLength(0);
            }
        }
        catch (Exception) { }
        lock (_games) _games.Remove(game);
        Print(path + " closed");
    }
}
