/*
 * Exercises the lobby picker and the pause menu opened with the v key: connecting to a lobby,
 * toggling the menu, and the buttons that open the chat and the vote cards.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ChoosingALobbyConnectsToIt()
    {
        using var game = new Game("Lobby");
        game.Until(() => Player.Screen().Contains("[Lobby1]"));
        Player.Do("click Lobby1");
        // Got matches only lines that reach the server under /1, so this also checks the lobby
        // number used.
        game.Until(() => game.Got("{\"Type\":\"UIMgrActive\"}"));
        Assert.Equal(1, PlayerPrefs.GetInt(GameManager.LOBBY_ID_KEY));
        game.Until(() => Player.Screen().Contains("Waiting for the GMs..."));
    }

    [Fact]
    public void KeyVTogglesThePauseMenu()
    {
        using var game = new Game("Lobby");
        Player.Do("key v");
        game.Until(() => Player.Screen().Contains("== Menu =="));
        Player.Do("key v");
        game.Until(() => !Player.Screen().Contains("== Menu =="));
    }

    [Fact]
    public void MenuChatButtonSwapsMenuForChat()
    {
        using var game = Game.Farm();
        Game.Menu("Chat");
        Assert.Contains("== Chat ==", Player.Screen());
        Assert.DoesNotContain("== Menu ==", Player.Screen());
    }

    [Fact]
    public void MenuVoteButtonsOpenAndRemoveTheirCards()
    {
        using var game = Game.Farm();
        foreach (var card in new[] { "2Vote", "3Vote" })
        {
            foreach (var shown in new[] { true, false })
            {
                Game.Menu(card);
                // Each card button opens its card on the first press and removes it on the second,
                // so the loop expects shown, then gone.
                Assert.Equal(shown, GameObject.Find(card + "(Clone)") != null);
            }
        }
    }

    [Fact]
    public void CloseRemovesTheCardsInfoPopup()
    {
        using var game = Game.Farm();
        Game.Menu("2Vote");
        Player.Do("click Close");
        Engine.Frame(0);
        // Close removes only the popup; the card it sat on stays.
        Assert.Null(GameObject.Find("InfoPopup"));
        Assert.NotNull(GameObject.Find("2Vote(Clone)"));
    }
}
