/*
 * Drives the farm scene through the briefing screens and the vote countdown, checking the text
 * Player.Screen renders after each frame. The briefing test pins when each Next button appears,
 * what each click reveals and how long the chat that follows stays up. The timer test checks the
 * countdown text for positive and negative tick counts.
 */
using UnityEngine;
using Xunit;

public class BriefingTests
{
    [Fact]
    public void BriefingStepsThroughNextIntoChat()
    {
        using var game = Game.Farm();
        game.Brief();
        Assert.Contains("(playing MainMusic)", Player.Screen());
        var stages = new (float delay, string shows)[]
        {
            (1, "You are a dog\nGender: female\n \n You like digging. \n<Sprites/MergedSprites/Dog/frontred>"),
            (2, "DOG PAPER\nThe farm votes today.\nDogs guard the gate."),
            (3, "DOG PAPER"),
            (3, "== Briefing ==\nThe gate"),
            (3, "== Chat ==\nType here to chat")
        };
        foreach (var (delay, shows) in stages)
        {
            // Half a second before a stage's delay runs out its button must still be hidden; for
            // the first stage that is a 0.5 s frame, and 0.5 s more brings it to 1 s.
            Engine.Frame(delay - 0.5f);
            Assert.DoesNotContain("[Next]", Player.Screen());
            Engine.Frame(0.5f);
            Player.Do("click Next");
            Engine.Frame(0);
            Assert.Contains(shows, Player.Screen());
        }
        Assert.Contains("NewsPaper animator: trigger Next", game.Log);
        Assert.DoesNotContain("== Briefing ==", Player.Screen());
        // The chat closes itself between 9.5 s and 10 s after the last click.
        Engine.Frame(9.5f);
        Assert.Contains("Type here to chat", Player.Screen());
        Engine.Frame(0.5f);
        Assert.DoesNotContain("Type here to chat", Player.Screen());

        Game.Menu("Newspaper");
        Assert.Contains("DOG PAPER\nThe farm votes today.\nDogs guard the gate.\n[Next]", Player.Screen());
        Assert.DoesNotContain("== Chat ==", Player.Screen());
    }

    [Fact]
    public void NextVoteTimerCountsDownAndAPastTimeShowsNothing()
    {
        using var game = Game.Farm();
        game.Send("{\"Type\":\"NextVote\",\"TicksToVote\":1250000000}", "Next voting round: 02 minutes, 04 seconds.");
        game.Send("{\"Type\":\"NextVote\",\"TicksToVote\":60000000}", "Next voting round: 05 seconds.");
        game.Until(() => Player.Screen().Contains("Next voting round: 04 seconds."));
        game.Gm.Send("{\"Type\":\"NextVote\",\"TicksToVote\":-10000000}");
        game.Until(() => !Player.Screen().Contains("Next voting round"));
    }
}
