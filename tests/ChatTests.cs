using System.Reflection;
using AnimalNsp;
using AnimalNsp.Chat;
using UnityEngine;
using Xunit;

public class ChatTests
{
    [Fact]
    public void PrivateMessagesOpenTheirSendersChatAndTalkAnswers()
    {
        using var game = Game.Farm();
        game.Gm.Send(Game.Animal(1, "dog", "red", true));
        game.Gm.Send(Game.Animal(2, "cow", "blue"));
        game.Gm.Send(Game.Animal(3, "sheep", "green"));
        game.Send(Game.Chat("PrivateMessage", 2, "hi"), "== Chat ==\n<Sprites/MergedSprites/Cow/frontblue>\ncow blue");
        Assert.Contains("cow blue said: hi", Player.Screen());
        // A message from another animal replaces the open conversation, so the cow's line leaves
        // the screen.
        game.Send(Game.Chat("PrivateMessage", 3, "baa"), "sheep green said: baa");
        Assert.DoesNotContain("said: hi", Player.Screen());
        Player.Do("talk 2");
        Player.Do("say hello");
        Assert.Contains("cow blue said: hi\n You said: hello", Player.Screen());
        // The outgoing private line carries the recipient's id, here 2, not the player's.
        game.Until(() => game.Got(Game.Chat("PrivateMessage", 2, "hello")));
        game.Send(Game.Chat("PrivateMessage", 2, "moo"), " You said: hello\ncow blue said: moo");
    }

    [Fact]
    public void GroupMessagesAreSentToAllAndKept()
    {
        using var game = Game.Farm();
        game.Gm.Send(Game.Animal(2, "cow", "blue"));
        Player.Do("group hi all");
        game.Until(() => game.Got(Game.Chat("GroupMessage", 0, "hi all")));
        game.Gm.Send(Game.Chat("GroupMessage", 2, "moo"));
        var kept = (List<Message>)typeof(ChatManager).GetField("groupMessageHistory", BindingFlags.NonPublic | BindingFlags.Instance)!
            .GetValue(game.Manager.cm)!;
        // The player's own group line is not kept: the list holds only the cow's message, so its
        // first entry must be moo from 2.
        game.Until(() => kept.Count == 1);
        Assert.Equal(("moo", 2), (kept[0].Text, kept[0].Sender.animalId));
    }

    [Fact]
    public void PublicMessagesShowAFollowingBubbleOnlyAfterTheBriefing()
    {
        using var game = Game.Farm();
        game.Brief();
        Player.Do("shout hello farm");
        game.Until(() => game.Got(Game.Chat("PublicMessage", 0, "hello farm")));
        game.Gm.Send(Game.Chat("PublicMessage", 2, "unseen"));
        game.Gm.Send(Game.Animal(3, "sheep", "green"));
        // Waiting for animal 3, which was sent after the unseen line, gives that line time to be
        // handled before the check that no bubble exists.
        game.Until(() => game.Manager.animals.ContainsKey(3));
        Assert.Null(GameObject.Find("Bubble(Clone)"));
        game.Manager.uim.HideBriefing();
        game.Send(Game.Chat("PublicMessage", 2, "moo"), "== Bubbles ==\nmoo");
        game.Manager.animals[2].transform.position = new Vector3(3, 0, 0);
        // The bubble tracks its speaker: after the cow moves to x = 3 the bubble sits there at 4.5
        // s and is gone by 5 s.
        Engine.Frame(4.5f);
        Assert.Equal(3, GameObject.Find("Bubble(Clone)").transform.position.x);
        Engine.Frame(0.5f);
        Assert.Null(GameObject.Find("Bubble(Clone)"));
    }

    [Fact]
    public void PortraitsFollowSpeciesAndColour()
    {
        using var game = Game.Farm();
        var animal = new GameObject("animal").AddComponent<Animal>();
        animal.color = AnimalColor.green;
        var folders = new[] { "Cat", "Chicken", "Cow", "Dog", "Sheep", "Cat" };
        for (var i = 0; i < folders.Length; i++)
        {
            animal.species = (Species)i;
            // Casting 5 also gives the Cat folder.
            Assert.Equal($"Sprites/MergedSprites/{folders[i]}/frontgreen", game.Manager.cm.GetAnimalImage(animal).name);
        }
    }
}
