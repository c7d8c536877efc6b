using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using HybridWebSocket;
using UnityEngine;
using AnimalNsp;

/// <summary>
/// Carries packets between the registered contexts and the GMs' server over a WebSocket
/// </summary>
public class PacketManager
{
    /// <summary>
    /// Packets are JSON objects of their public fields, enums by name
    /// </summary>
    private static readonly JsonSerializerOptions Json = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = {new JsonStringEnumConverter()}
    };

    /// <summary>
    /// Packet classes by the name that "Type" carries
    /// </summary>
    private static readonly Dictionary<string, System.Type> PacketTypes = typeof(Packet).Assembly.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(Packet))).ToDictionary(t => t.Name);

    private readonly WebSocket _socket;
    private readonly List<PacketContext> _contexts = new List<PacketContext>();
    private readonly Queue<Packet> _outgoing = new Queue<Packet>();

    /// <summary>
    /// Whole messages from the socket's thread, waiting for the main thread
    /// </summary>
    private readonly ConcurrentQueue<byte[]> _incoming = new ConcurrentQueue<byte[]>();

    /// <summary>
    /// Connects to the server at the given URL
    /// </summary>
    public PacketManager(string url)
    {
        _socket = WebSocketFactory.CreateInstance(url);
        _socket.OnMessage += bytes => _incoming.Enqueue(bytes);
        _socket.OnError += error => Debug.LogError("Connection to the GMs failed: " + error);
        _socket.OnClose += code => Debug.Log("Connection to the GMs closed: " + code);
        _socket.Connect();
    }

    /// <summary>
    /// Lets a context send packets and receive every packet from now on
    /// </summary>
    public void Register(PacketContext context)
    {
        context.manager = this;
        _contexts.Add(context);
    }

    /// <summary>
    /// Queues a packet until the socket is open
    /// </summary>
    public void Send(Packet packet)
    {
        _outgoing.Enqueue(packet);
    }

    /// <summary>
    /// Called on the main thread: sends what is queued and hands received packets to the contexts
    /// </summary>
    public void Update()
    {
        while (_outgoing.Count > 0 && _socket.GetState() == WebSocketState.Open)
        {
            Packet packet = _outgoing.Dequeue();
            // "Type" goes first, before the packet's own fields
            string fields = JsonSerializer.Serialize(packet, packet.GetType(), Json).Substring(1);
            _socket.Send(Encoding.UTF8.GetBytes(
                "{\"Type\":\"" + packet.GetType().Name + "\"" + (fields == "}" ? "" : ",") + fields));
        }

        while (_incoming.TryDequeue(out byte[] bytes))
        {
            JsonNode node = JsonNode.Parse(bytes);
            Packet packet = (Packet) node.Deserialize(PacketTypes[(string) node["Type"]], Json);
            foreach (PacketContext context in _contexts)
            {
                context.Handle(packet);
            }
        }
    }
}
