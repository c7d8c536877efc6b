using System.Collections.Generic;
using UnityEngine;
using AnimalNsp;
using AnimalNsp.Chat;

/// <summary>
/// Connects to the GMs for the chosen lobby and keeps the animals on the farm
/// </summary>
public class GameManager : PacketContext
{
    /// <summary>
    /// PlayerPrefs key of the lobby chosen in the lobby scene
    /// </summary>
    public const string LOBBY_ID_KEY = "LobbyID";

    /// <summary>
    /// Address of the GMs' server; the lobby ID is added to it
    /// </summary>
    public string serverUrl = "ws://localhost:3000/";

    //UI Elements - Set in Inspector.
    public UIManager uim;
    public ChatManager cm;

    /// <summary>
    /// The connection to the GMs
    /// </summary>
    public PacketManager pm;

    /// <summary>
    /// The player's animal
    /// </summary>
    public Animal MyAnimal;

    /// <summary>
    /// Every animal on the farm by its ID
    /// </summary>
    public Dictionary<int, Animal> animals = new Dictionary<int, Animal>();

    /// <inheritdoc />
    void Awake()
    {
        // Awake runs before the other scripts' Start, which register with pm
        pm = new PacketManager(serverUrl + PlayerPrefs.GetInt(LOBBY_ID_KEY));
        pm.Register(this);

        AddHandler<NewAnimal>(packet =>
        {
            Animal a = new GameObject(packet.Species + " " + packet.Color).AddComponent<Animal>();
            a.animalId = packet.AnimalID;
            a.species = packet.Species;
            a.color = packet.Color;
            a.gender = packet.Gender;
            a.hobby = packet.Hobby;
            animals[a.animalId] = a;
            cm.RegisterAnimal(a);
            if (packet.IsPlayer)
            {
                MyAnimal = a;
            }
        });

        // Chat packets coming in carry the sending animal's ID
        AddHandler<PrivateMessage>(packet => cm.RecvMessage(animals[packet.AnimalID], packet.Message));
        AddHandler<GroupMessage>(packet => cm.RecvGroupMessage(animals[packet.AnimalID], packet.Message));
        AddHandler<PublicMessage>(packet => cm.RecvPublicMessage(animals[packet.AnimalID], packet.Message));
    }

    /// <inheritdoc />
    void Update()
    {
        pm.Update();
    }
}
