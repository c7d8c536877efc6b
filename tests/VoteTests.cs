/*
 * Sends VotingStart, VoteResult and wrong-sized votes, then checks the vote cards, the chosen
 * option sent back, the sounds played and when UIActive reports open UI.
 */
using UnityEngine;
using Xunit;

public class VoteTests
{
    /// <summary>
    /// Each test appends an options array and the closing brace to this prefix.
    /// </summary>
    private const string Gate = "{\"Type\":\"VotingStart\",\"Topic\":\"The gate\",\"Options\":";

    [Fact]
    public void VoteShowsItsOptionsAndSendsTheClickedOne()
    {
        using var game = Game.Farm();
        game.Send(Gate + "[\"Open\",\"Shut\"]}", "== 2Vote(Clone) ==\nThe gate\n[Option1] Open\n[Option2] Shut\n[Close]");
        Assert.Contains("(playing VotingMusic)", Player.Screen());
        Player.Do("click Option2");
        // Option2 is sent as Choice 1, so choices count from zero.
        game.Until(() => game.Got("{\"Type\":\"VoteChoice\",\"Choice\":1}"));
        Assert.Null(GameObject.Find("2Vote(Clone)"));
        game.Send(Gate + "[\"Open\",\"Shut\",\"Paint\"]}", "== 3Vote(Clone) ==\nThe gate\n[Option1] Open\n[Option2] Shut\n[Option3] Paint");
        // A two-option vote that arrives while the three-option card is up replaces it.
        game.Send(Gate + "[\"Open\",\"Shut\"]}", "2Vote(Clone)");
        Assert.Null(GameObject.Find("3Vote(Clone)"));
    }

    [Fact]
    public void VoteWithAWrongOptionCountLogsAndShowsNothing()
    {
        using var game = Game.Farm();
        game.Gm.Send(Gate + "[\"Open\"]}");
        game.Until(() => game.Log.Contains("ERROR: Too many or few buttons requested, count = 1"));
        // One more frame lets any error from the failed card surface in the log before it is
        // checked.
        Engine.Frame(0);
        Assert.DoesNotContain("NullReferenceException", game.Log);
        Assert.DoesNotContain("Vote(Clone)", Player.Screen());
    }

    [Fact]
    public void VoteResultShowsWithTheBoom()
    {
        using var game = Game.Farm();
        game.Send("{\"Type\":\"VoteResult\",\"Result\":\"Open wins\"}", "Waiting for the GMs...\nOpen wins");
        Assert.Contains("(playing BoomSound)", Player.Screen());
    }

    [Fact]
    public void UIActiveWhileBriefingChatVoteOrResultShows()
    {
        using var game = Game.Farm();
        var uim = game.Manager.uim;
        Assert.False(uim.UIActive());
        game.Brief();
        Assert.True(uim.UIActive());
        // Hiding the briefing opens the chat, so the chat is closed first and still shows
        // afterwards.
        uim.CloseChat();
        uim.HideBriefing();
        Assert.Contains("== Chat ==", Player.Screen());
        uim.CloseChat();
        Assert.False(uim.UIActive());
        uim.ToggleChat();
        Assert.True(uim.UIActive());
        // The second toggle closes the chat again, so OpenChat has it to reopen.
        uim.ToggleChat();
        uim.OpenChat();
        Assert.Contains("== Chat ==", Player.Screen());
        uim.CloseChat();
        game.Send(Gate + "[\"Open\",\"Shut\"]}", "2Vote(Clone)");
        Assert.True(uim.UIActive());
        // Clicking an option removes the card, leaving no UI open.
        Player.Do("click Option1");
        Assert.False(uim.UIActive());
        game.Send("{\"Type\":\"VoteResult\",\"Result\":\"Open wins\"}", "Open wins");
        Assert.True(uim.UIActive());
    }
}
