using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Deals with button logic for Find A Pod, as well as small QoL additions
/// for launch. (Most will not be implemented for location, course, demo.)
/// </summary>
public class ButtonManager : MonoBehaviour
{
    //UI Elements - set in inspector.
    public Canvas menuOverlay;
    public Canvas chatCanvas;
    public Canvas vote2;
    public Canvas vote3;
    public Canvas infoPopup;

    /*
     * Update parses for inputs like keyboard keys.
     * For going into the Pause Menu, it's the 'v' key.
     */
    void Update()
    {
        //Toggling the Pause Menu
        if (Input.GetKeyDown("v"))
            ToggleMenu();
    }

    /// <summary>
    /// Join server instance with ID 0.
    /// </summary>
    public void JoinLobbyZero()
    {
        // The three public wrappers exist so UI buttons, which take parameterless callbacks here,
        // can choose a lobby.
        JoinLobby(0);
    }

    /// <summary>
    /// Join server instance with ID 1.
    /// </summary>
    public void JoinLobbyOne()
    {
        JoinLobby(1);
    }

    /// <summary>
    /// Join server instance with ID 2.
    /// </summary>
    public void JoinLobbyTwo()
    {
        JoinLobby(2);
    }

    /// <summary>
    /// Joins a lobby with the given ID.
    /// </summary>
    /// <param name="LobbyID">The ID of the lobby to join (0,1,2)</param>
    private void JoinLobby(int LobbyID)
    {
        // The chosen lobby is passed to the next scene through PlayerPrefs, since LoadScene
        // carries no arguments.
        PlayerPrefs.SetInt(GameManager.LOBBY_ID_KEY, LobbyID);
        SceneManager.LoadScene("FarmWorld");
    }

    /// <summary>
    /// Toggle whether the overlay is visible.
    /// </summary>
    public void ToggleMenu()
    {
        menuOverlay.enabled = !menuOverlay.enabled;
        Debug.Log(menuOverlay.enabled);
    }

    /// <summary>
    /// Toggle whether the chat interface is visible.
    /// </summary>
    public void ToggleChat()
    {
        // Toggling the menu and the chat together keeps the pause overlay closed while chat is
        // open, as long as they start in opposite states.
        ToggleMenu();
        chatCanvas.enabled = !chatCanvas.enabled;
    }

    /// <summary>
    /// Toggle whether the 2vote interface is visible.
    /// </summary>
    public void Toggle2Vote()
    {
        // Instantiated copies are found by Unity's "(Clone)" suffix, so renaming the prefab breaks
        // this lookup.
        if (GameObject.Find("2Vote(Clone)") == null)
        {
            ToggleMenu();
            Instantiate(vote2, new Vector3(0f, 0f, 0f), Quaternion.identity);
        }
        else if (GameObject.Find("2Vote(Clone)") != null)
        {
            ToggleMenu();
            Destroy(GameObject.Find("2Vote(Clone)"));
        }
    }

    /// <summary>
    /// Toggle whether the 3vote interface is visible.
    /// </summary>
    public void Toggle3Vote()
    {
        // Same toggle as the two-option vote, keyed on the "3Vote" prefab name.
        if (GameObject.Find("3Vote(Clone)") == null)
        {
            ToggleMenu();
            Instantiate(vote3, new Vector3(0f, 0f, 0f), Quaternion.identity);
        }
        else if (GameObject.Find("3Vote(Clone)") != null)
        {
            ToggleMenu();
            Destroy(GameObject.Find("3Vote(Clone)"));
        }
    }

    /// <summary>
    /// Close the info popup for a given voting card.
    /// </summary>
    public void CloseInfo()
    {
        // Looks the popup up by exact object name "InfoPopup"; a clone named otherwise is not
        // removed.
        Destroy(GameObject.Find("InfoPopup"));
    }
}
