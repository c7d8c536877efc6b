using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AnimalNsp;
using AnimalNsp.Chat;

/// <summary>
/// Deals with sending and receiving chat messages
/// </summary>
public class ChatManager : PacketContext
{
    
    /// <summary>
    /// GameManager reference
    /// </summary>
    public GameManager gm;

    /// <summary>
    /// History of public messages
    /// </summary>
    private List<Message> groupMessageHistory = new List<Message>();

    /// <summary>
    /// History of private messages, stored differently to group history
    /// such that history can be kept for animals not being actively spoken to
    /// </summary>
    private Dictionary<Animal, List<Message>> privateMessageHistory =
        new Dictionary<Animal, List<Message>>();

    /// <summary>
    /// The messages between the player and the _activeAnimal.
    /// </summary>
    public List<Message> privateMessageLog = new List<Message>();

    /// <summary>
    /// The animal being spoken to
    /// </summary>
    private Animal _activeAnimal;
    
    /// <summary>
    /// UI element responsible for showing chat messages
    /// </summary>
    public Text messagelog;

    /// <summary>
    /// Holds the animal images for the chat
    /// </summary>
    public Sprite[] animalSprites;

    /// <summary>
    /// GameObject for animal image
    /// </summary>
    public GameObject theirSprite;

    /// <summary>
    /// Text item for animal name
    /// </summary>
    public Text theirName;

    //the same for my animal
    /// <summary>
    /// GameObject for player animal image
    /// </summary>
    public GameObject mySprite;

    /// <summary>
    /// Text element for printing player animal name
    /// </summary>
    public Text myName;

    /// <summary>
    /// Canvas for chat bubble messages
    /// </summary>
    public GameObject bubbleCanvas;

    /// <summary>
    /// Prefab for chat bubble messages
    /// </summary>
    public GameObject bubbleMessage;

    /// <inheritdoc />
    void Start()
    {
        // Registration with the packet manager happens in Start, so gm must be assigned in the
        // inspector before the scene runs or this throws.
        gm.pm.Register(this);
    }

    /// <summary>
    /// Function for sending a private chat message to the gm
    /// </summary>
    /// <param name="message"></param>
    public void SendPm(String message)
    {
        // Add to log
        privateMessageHistory[_activeAnimal].Add(
            new Message {Sender = gm.MyAnimal, Text = message});

        // Send over websocket

        Send(new PrivateMessage
        {
            AnimalID = _activeAnimal.animalId,
            Message = message
        });

        // quickAdd to UI
        privateMessageLog.Add(new Message {Sender = gm.MyAnimal, Text = message});
        // The message is stored twice on purpose: the history keeps it across animal switches, the
        // log drives what is shown now.
        UpdatePrivateUI();
    }

    /// <summary>
    /// Function for sending a group chat message to the gm
    /// </summary>
    /// <param name="message"></param>
    public void SendGm(String message)
    {
        // AnimalID is 0 for group and public messages, since there is no single recipient.
        Send(new GroupMessage
        {
            AnimalID = 0,
            Message = message
        });
    }

    /// <summary>
    /// Function for sending a public chat message to the gm
    /// </summary>
    /// <param name="message"></param>
    public void SendPublicMessage(String message)
    {
        Send(new PublicMessage
        {
            AnimalID = 0,
            Message = message
        });
    }

    /// <summary>
    /// For processing received messages
    /// </summary>
    /// <param name="a"></param>
    /// <param name="message"></param>
    public void RecvMessage(Animal a, String message)
    {
        // Register history
        privateMessageHistory[a].Add(new Message {Sender = a, Text = message});

        // Check if this is the active animal's chat
        if (_activeAnimal == null || _activeAnimal.animalId != a.animalId)
        {
            // notify the player
            gm.uim.EnableChatForAnimal(a);
            // Messages from an inactive animal still land in its history, and EnableChatForAnimal
            // switches to that animal, which rebuilds the log from history, so the new message is
            // shown without being added here.
            return;
        }

        // Register with private message log
        privateMessageLog.Add(new Message {Sender = a, Text = message});
        // Only reached when the sender is the active animal; the log mirrors the history entry
        // added above.
        UpdatePrivateUI();
    }

    /// <summary>
    /// Function for switching between an animal for the player animal to talk to
    /// </summary>
    /// <param name="a">The animal to switch to</param>
    public void SwitchAnimal(Animal a)
    {
        // Clearing here keeps the previous animal's text off screen when the new animal has no
        // history, because UpdatePrivateUI is skipped in that case.
        messagelog.text = "";
        _activeAnimal = a;

        //if you have one of the animals open
        //the sprite for their image
        theirSprite.GetComponent<Image>().sprite = GetAnimalImage(a);
        //the text so you can see which animal you are talking to
        theirName.text = a.species + " " + a.color;

        //part 2: for the player animals
        //the sprite for their image
        mySprite.GetComponent<Image>().sprite = GetAnimalImage(gm.MyAnimal);

        //sort of redundant since you are always you, but its nice to see it
        myName.text = gm.MyAnimal.species + " " + gm.MyAnimal.color;

        //empty it anyways
        privateMessageLog.Clear();

        //This loop shows the messages of the open animal
        if (privateMessageHistory[a].Count > 0)
        {
            // privateMessageHistory[a] throws KeyNotFoundException unless RegisterAnimal was
            // called for a first.
            foreach (Message message in privateMessageHistory[a])
            {
                privateMessageLog.Add(message);
            }

            // Only redraws when history exists; the text was already emptied above, so an empty
            // history leaves a blank log.
            UpdatePrivateUI();
        }
    }

    /// <summary>
    /// Process a public message
    /// </summary>
    public void RecvPublicMessage(Animal a, String message)
    {
        // Speech bubbles are dropped entirely, not queued, while the briefing is showing.
        if (gm.uim.briefingCanvas.enabled)
        {
            return;
        }

        // Create chat bubble
        GameObject go = Instantiate(bubbleMessage, bubbleCanvas.transform);
        go.SetActive(true);
        // The bubble follows the sender's transform; 5 is passed through to BubbleMessage as
        // given.
        go.GetComponent<BubbleMessage>().SetUp(message, 5, a.gameObject.transform);
    }

    /// <summary>
    /// Updates the private message UI to the latest messages
    /// </summary>
    public void UpdatePrivateUI()
    {
        messagelog.text = "";
        foreach (Message message in privateMessageLog)
        {
            // Equals decides which side of the conversation a line is on, so it must hold for the
            // same player's Animal instance.
            if (message.Sender.Equals(gm.MyAnimal))
            {
                // You sent
                messagelog.text += "\n You said: " + message.Text;
            }
            else
            {
                messagelog.text +=
                    "\n" + message.Sender.species + " " + message.Sender.color +
                    " said: " + message.Text;
            }
        }
    }

    /// <summary>
    /// Gets the animal image object for a given animal species
    /// </summary>
    /// <param name="a">The animal object</param>
    /// <returns>An image of this species and colour</returns>
    public Sprite GetAnimalImage(Animal a)
    {
        // The resource path is built as folder plus "front" plus the colour enum name, so sprite
        // file names must match those enum names exactly.
        switch (a.species)
        {
            case Species.cat:
                return Resources.Load<Sprite>(
                    "Sprites/MergedSprites/Cat/front" + a.color);
            case Species.chicken:
                return Resources.Load<Sprite>(
                    "Sprites/MergedSprites/Chicken/front" + a.color);
            case Species.cow:
                return Resources.Load<Sprite>(
                    "Sprites/MergedSprites/Cow/front" + a.color);
            case Species.dog:
                return Resources.Load<Sprite>(
                    "Sprites/MergedSprites/Dog/front" + a.color);
            case Species.sheep:
                return Resources.Load<Sprite>(
                    "Sprites/MergedSprites/Sheep/front" + a.color);
            default:
                // Any species without a case falls back to the cat sprite of the same colour.
                return Resources.Load<Sprite>(
                    "Sprites/MergedSprites/Cat/front" + a.color);
        }
    }

    /// <summary>
    /// Receive a group message from a player animal
    /// </summary>
    /// <param name="a"></param>
    /// <param name="message"></param>
    public void RecvGroupMessage(Animal a, string message)
    {
        // Group messages are only stored; nothing here redraws the UI.
        groupMessageHistory.Add(new Message {Sender = a, Text = message});
    }

    /// <summary>
    /// Registers an animal as part of historical chat structures
    /// </summary>
    /// <param name="a">The animal to register</param>
    public void RegisterAnimal(Animal a)
    {
        // Dictionary.Add throws if the same animal is registered twice.
        privateMessageHistory.Add(a, new List<Message>());
    }
}
