/*
 * Builds each scene as a tree of GameObjects and wires the scripts' fields to each other by direct
 * assignment. Register maps scene names to these builders in Engine.Scenes, and Engine.Frame runs
 * the requested builder after removing every old root. Every object comes from the helpers at the
 * end, which all start from Object. Components added here only wait in Engine.Fresh, so every
 * field set by a builder is in place before any Awake or Start runs on the next frame.
 */
using AnimalNsp;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what the scene files would hold, with the scripts' fields wired as the inspector would.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // A name missing from this map makes Engine.Frame throw KeyNotFoundException, after it has
        // already removed the old scene.
        Engine.Scenes["Lobby"] = Lobby;
        Engine.Scenes["FarmWorld"] = FarmWorld;
        Engine.Scenes["WebSocketDemo"] = () => Add<WebSocketDemo>("WebSocketDemo");
    }

    private static void Lobby()
    {
        var bm = Add<ButtonManager>("ButtonManager");
        // A disabled Canvas keeps its objects active and their scripts running; Player.Draw prints
        // nothing under it, except under a child with its own enabled Canvas.
        bm.menuOverlay = Canvas("Menu", false);
        var lobby = Canvas("Lobby", true).transform;
        // The button's object name is the word typed after click, since Player.Screen collects the
        // shown buttons by that name.
        Button("Lobby0", lobby, bm.JoinLobbyZero);
        Button("Lobby1", lobby, bm.JoinLobbyOne);
        Button("Lobby2", lobby, bm.JoinLobbyTwo);
    }

    private static void FarmWorld()
    {
        var mainCam = Add<Camera>("Main Camera");
        mainCam.gameObject.tag = "MainCamera";
        var gm = Add<GameManager>("GameManager");
        var uim = gm.uim = Add<UIManager>("UIManager");
        var cm = gm.cm = Add<ChatManager>("ChatManager");
        var bm = Add<ButtonManager>("ButtonManager");
        uim.gm = cm.gm = gm;
        uim.cM = cm;
        uim.introCam = Add<Camera>("Intro Camera");
        uim.introCam.enabled = false;

        var briefing = (uim.briefingCanvas = Canvas("Briefing", false)).transform;
        var banner = Add<Image>("FarmBanner", briefing, false);
        banner.sprite = Resources.Load<Sprite>("Sprites/FarmBanner");
        uim.farmBanner = banner.gameObject;
        var info = (uim.animalInfo = Object("AnimalInfo", briefing, false)).transform;
        uim.animalText = Add<Text>("Species", info);
        uim.extraAnimalText = Add<Text>("Extra", info);
        uim.animalImage = Add<Image>("Portrait", info);
        var paper = (uim.newsPaper = Object("NewsPaper", briefing, false)).transform;
        uim.newsAni = paper.gameObject.AddComponent<Animator>();
        uim.newsNameText = Add<Text>("PaperName", paper);
        uim.newsText = new[] { Add<Text>("MainArticle", paper), Add<Text>("SpeciesArticle", paper) };
        uim.topicText = Add<Text>("Topic", (uim.topicScreen = Object("TopicScreen", briefing, false)).transform);
        // Button has no active parameter, so Next is built active and hidden on the next line.
        uim.nextButton = Button("Next", briefing, uim.NextClicked).gameObject;
        uim.nextButton.SetActive(false);

        var hud = Canvas("HUD", true).transform;
        uim.waitingBanner = Label("WaitingBanner", hud, "Waiting for the GMs...", false).gameObject;
        uim.timer = Add<Text>("Timer", hud);
        uim.resultText = Add<Text>("Result", (uim.votingResultScreen = Object("ResultScreen", hud, false)).transform);

        var chat = (uim.chatCanvas = bm.chatCanvas = Canvas("Chat", false)).transform;
        cm.theirSprite = Add<Image>("TheirSprite", chat).gameObject;
        cm.theirName = Add<Text>("TheirName", chat);
        cm.mySprite = Add<Image>("MySprite", chat).gameObject;
        cm.myName = Add<Text>("MyName", chat);
        cm.messagelog = Add<Text>("MessageLog", chat);
        uim.typingHint = Label("TypingHint", chat, "Type here to chat", false).gameObject;

        cm.bubbleCanvas = Canvas("Bubbles", true).gameObject;
        // The bubble template is inactive, so its BubbleMessage never gets Awake or Update, and
        // Engine's Copy keeps that inactive state on clones made by Instantiate.
        cm.bubbleMessage = Add<BubbleMessage>("Bubble", cm.bubbleCanvas.transform, false).gameObject;
        // SetUp writes the message through GetComponentInChildren, whose depth-first search starts
        // at the bubble's own object.
        cm.bubbleMessage.AddComponent<Text>();

        uim.mainMusic = Add<AudioSource>("MainMusic");
        uim.votingMusic = Add<AudioSource>("VotingMusic");
        uim.boomSound = Add<AudioSource>("BoomSound");

        var menu = (bm.menuOverlay = Canvas("Menu", false)).transform;
        Button("Chat", menu, bm.ToggleChat);
        Button("2Vote", menu, bm.Toggle2Vote);
        Button("3Vote", menu, bm.Toggle3Vote);
        Button("Newspaper", menu, uim.DisplayNewsPaper);

        // Prefabs sit under an inactive holder, so they never run and Find never sees them
        var prefabs = Object("Prefabs", null, false).transform;
        // The two cards differ only in option count: 2Vote gets Option1 and Option2, while 3Vote
        // gets Option1 to Option3.
        uim.vote2 = bm.vote2 = Vote("2Vote", 2, prefabs, bm);
        uim.vote3 = bm.vote3 = Vote("3Vote", 3, prefabs, bm);
    }

    /// <summary>A voting card: the info text, a button per option, and an info popup with a Close button.</summary>
    private static Canvas Vote(string name, int options, Transform prefabs, ButtonManager bm)
    {
        // The card's Canvas is enabled, so a copy placed under an active parent draws at once;
        // here the inactive Prefabs holder keeps it hidden.
        var card = Canvas(name, true, prefabs).transform;
        Add<Text>("Info", card);
        // Passing null skips AddListener, so the option buttons start with no listener.
        for (var i = 1; i <= options; i++) Button("Option" + i, card, null);
        Button("Close", Object("InfoPopup", card).transform, bm.CloseInfo);
        return card.GetComponent<Canvas>();
    }

    private static GameObject Object(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // Setting parent moves the Transform out of Engine.Roots into the parent's children; a
        // null parent leaves it a root.
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each call makes a new GameObject, so every named part is its own object with one component
    /// besides its Transform.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Object(name, parent, active).AddComponent<T>();

    private static Canvas Canvas(string name, bool enabled, Transform parent = null)
    {
        var canvas = Add<Canvas>(name, parent);
        canvas.enabled = enabled;
        return canvas;
    }

    private static Text Label(string name, Transform parent, string text, bool active = true)
    {
        var label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>A button with its label Text on the same object.</summary>
    private static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        // Player.Draw shows this Text after the button's name, so an empty label prints as just
        // [Lobby0] once TrimEnd drops the trailing space.
        button.gameObject.AddComponent<Text>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}
