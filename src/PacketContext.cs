using System;
using System.Collections.Generic;
using UnityEngine;
using AnimalNsp;

/// <summary>
/// A script that sends packets to the GMs and handles the ones they send, once registered with a
/// PacketManager
/// </summary>
public class PacketContext : MonoBehaviour
{
    /// <summary>
    /// The packet manager this context is registered with
    /// </summary>
    internal PacketManager manager;

    /// <summary>
    /// Handlers by packet type
    /// </summary>
    private readonly Dictionary<Type, Action<Packet>> _handlers = new Dictionary<Type, Action<Packet>>();

    /// <summary>
    /// Adds a handler for received packets of type T
    /// </summary>
    public void AddHandler<T>(Action<T> handler) where T : Packet
    {
        _handlers.TryGetValue(typeof(T), out var handlers);
        _handlers[typeof(T)] = handlers + (packet => handler((T) packet));
    }

    /// <summary>
    /// Sends a packet to the GMs
    /// </summary>
    public void Send(Packet packet)
    {
        manager.Send(packet);
    }

    /// <summary>
    /// Hands a received packet to the handlers for its type
    /// </summary>
    public void Handle(Packet packet)
    {
        if (_handlers.TryGetValue(packet.GetType(), out var handlers))
        {
            handlers(packet);
        }
    }
}
