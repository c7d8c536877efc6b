using System;
using UnityEngine;
using UnityEngine.UI;
using AnimalNsp;

/// <summary>
/// Deals with displaying certain things on the UI.
/// </summary>
public class UIManager : PacketContext
{
    //UI Elements - Set in Inspector. 
    /// <summary>
    /// GameManager Reference
    /// </summary>
    public GameManager gm;

    /// <summary>
    /// Briefing screen
    /// </summary>
    public Canvas briefingCanvas;

    /// <summary>
    /// Possible voting combinations
    /// </summary>
    public Canvas vote2, vote3;

    /// <summary>
    /// Chat interface
    /// </summary>
    public Canvas chatCanvas;

    /// <summary>
    /// Time display for the next voting round
    /// </summary>
    public Text timer;

    /// <summary>
    /// ChatManager reference
    /// </summary>
    public ChatManager cM;

    public GameObject votingResultScreen;
    public Text resultText;

    /// <summary>
    /// Reference to intro camera object
    /// </summary>
    public Camera introCam;

    /// <summary>
    /// Reference to next button object
    /// </summary>
    public GameObject nextButton;
    public GameObject farmBanner;
    public GameObject animalInfo;
    public GameObject newsPaper;
    public GameObject topicScreen;

    /// <summary>
    /// Briefing screen stage
    /// </summary>
    public int briefingStage;
    public GameObject waitingBanner;

    /// <summary>
    /// UI text element for the species of the animal
    /// </summary>
    public Text animalText;

    /// <summary>
    /// UI text element for the gender and hobby of the animal
    /// </summary>
    public Text extraAnimalText;

    /// <summary>
    /// UI text element for a paper name and animal species
    /// </summary>
    public Text newsNameText;

    /// <summary>
    /// UI text element for the articles in the paper
    /// </summary>
    public Text[] newsText;

    /// <summary>
    /// UI element for animal display
    /// </summary>
    public Image animalImage;

    /// <summary>
    /// Animator for the news paper
    /// </summary>
    public Animator newsAni;

    /// <summary>
    /// UI text element for the voting topic for the game
    /// </summary>
    public Text topicText;

    /// <summary>
    /// Reference to the current voting canvas
    /// </summary>
    private Canvas _voting;

    /// <summary>
    /// Reference to the time of the next voting round
    /// </summary>
    private DateTime voteTime;

    private Camera normalCam;
    public GameObject typingHint;

    /// <summary>
    /// The sound of the voting music
    /// </summary>
    public AudioSource votingMusic;

    /// <summary>
    /// Main game music
    /// </summary>
    public AudioSource mainMusic;

    /// <summary>
    /// For the brief screen explosive noise
    /// </summary>
    public AudioSource boomSound;

    /// <inheritdoc />
    private void Start()
    {
        gm.pm.Register(this);
        // Send initial message to tell the GMs our UI is initialised
        Send(new UIMgrActive());
        // Camera.main is captured before the briefing disables it, so the briefing can hand
        // control back later.
        normalCam = Camera.main;
        waitingBanner.SetActive(true);
    }

    /// <summary>
    /// Panel display when game around is being set up via websockets
    /// </summary>
    public void Awake()
    {
        // Handlers are added in Awake so they exist before Start sends UIMgrActive and replies can
        // arrive.
        AddHandler<BriefingScreen>(bScreen =>
        {
            DisplayBriefing(bScreen.Briefing, bScreen.MainBriefing, bScreen.SpeciesBriefing, bScreen.VotingTopic);
        });

        AddHandler<VotingStart>(vStart =>
        {
            Debug.Log("SHOULD BE DISPLAYED");

            DisplayVoting(vStart.Options, vStart.Topic);
        });

        // Ticks are 100 ns units: TicksToVote of 600000000 sets the vote 60 seconds from now on
        // the local clock.
        AddHandler<NextVote>(nV => { voteTime = DateTime.Now.AddTicks(nV.TicksToVote); });

        AddHandler<VoteResult>(packet =>
        {
            Debug.Log("VOTING ROUND CONCLUDED!");
            DisplayVotingResults(packet.Result);
        });
    }

    /// <inheritdoc />
    void Update()
    {
        updateTime();
    }

    /// <summary>
    /// Updates the timer to show the time until the next voting round
    /// </summary>
    private void updateTime()
    {
        // MinValue means no NextVote has arrived yet, so the timer stays untouched.
        if (voteTime == DateTime.MinValue)
        {
            return;
        }

        // The time remaining between now and next vote time
        var globalDifference = voteTime.Subtract(DateTime.Now);

        // remove all prefix characters to get a time
        String displayTime = globalDifference.ToString().Split('.')[0];

        // Format time output
        String minutes = displayTime.Split(':')[1];
        // TimeSpan text is "hh:mm:ss.fffffff"; after dropping the fraction, 00:02:05 gives minutes
        // "02" and seconds "05". Hours are ignored.
        String seconds = displayTime.Split(':')[2];
        String timerDisplay = "Next voting round: ";

        if (minutes.Equals("00"))
        {
            timerDisplay += seconds + " seconds.";
        }
        else
        {
            timerDisplay += minutes + " minutes, " + seconds + " seconds.";
        }

        // Only display if positive
        if (globalDifference.CompareTo(TimeSpan.Zero) > 0)
        {
            timer.text = timerDisplay;
        }
        else
        {
            timer.text = "";
        }
    }

    /// <summary>
    /// Displays a briefing screen containing a short explanation of the game and
    /// the animal's role.
    /// </summary>
    /// <param name="infstr">Animal Information</param>
    /// <param name="mainBrief">Farm briefing message</param>
    /// <param name="speciesBrief">Briefing for the species of the player</param>
    /// <param name="voteTopic">Voting Topic</param>
    public void DisplayBriefing(String infstr, String mainBrief, String speciesBrief, String voteTopic)
    {
        waitingBanner.SetActive(false);

        // Disable first cam, enable intro cam
        normalCam.enabled = false;
        introCam.enabled = true;
        farmBanner.SetActive(true);
        // The next button appears after 1 second so the first screen cannot be skipped instantly.
        Invoke("ActivateNextButton", 1);

        // Displays information about the MC
        animalText.text = "You are a " + gm.MyAnimal.species;
        animalImage.sprite = cM.GetAnimalImage(gm.MyAnimal);
        extraAnimalText.text = "Gender: " + gm.MyAnimal.gender + "\n \n You like " +
                               gm.MyAnimal.hobby + ". ";

        // Displays information for the newspaper
        newsNameText.text = gm.MyAnimal.species.ToString().ToUpper() + " PAPER";
        newsText[0].text = mainBrief;
        newsText[1].text = speciesBrief;
        topicText.text = voteTopic;

        briefingCanvas.enabled = true;

        //start main music
        mainMusic.Play();
    }

    /// <summary>
    /// Reopens the newspaper at stage 2, so the next click advances to the animation and on through
    /// the remaining stages.
    /// </summary>
    public void DisplayNewsPaper()
    {
        briefingCanvas.enabled = true;
        briefingStage = 2;
        newsPaper.SetActive(true);
        ActivateNextButton();
        chatCanvas.enabled = false;
    }

    /// <summary>
    /// Activates the next button on the display
    /// </summary>
    private void ActivateNextButton()
    {
        nextButton.SetActive(true);
    }

    /// <summary>
    /// Animation controller for the briefing screen - handles next clicks for the
    /// briefing screens
    /// </summary>
    public void NextClicked()
    {
        // Each stage hides the button and re-shows it after a delay, preventing double clicks from
        // skipping screens; stages run 0 to 4 in order.
        switch (briefingStage)
        {
            case 0:
                farmBanner.SetActive(false);
                animalInfo.SetActive(true);
                briefingStage = 1;
                nextButton.SetActive(false);
                Invoke("ActivateNextButton", 2);
                break;
            case 1:
                animalInfo.SetActive(false);
                newsPaper.SetActive(true);
                briefingStage = 2;
                nextButton.SetActive(false);
                Invoke("ActivateNextButton", 3);
                break;
            case 2:
                newsAni.SetTrigger("Next");
                nextButton.SetActive(false);
                Invoke("ActivateNextButton", 3);
                briefingStage = 3;
                break;
            case 3:
                newsPaper.SetActive(false);
                topicScreen.SetActive(true);
                nextButton.SetActive(false);
                Invoke("ActivateNextButton", 3);
                briefingStage = 4;
                break;
            case 4:
                introCam.enabled = false;
                normalCam.enabled = true;
                topicScreen.SetActive(false);
                // Stage is left at 4, so a later click would rerun this step.
                HideBriefing();
                boomSound.Play();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the briefing screen and shows the chat
    /// </summary>
    public void HideBriefing()
    {
        briefingCanvas.enabled = false;
        chatCanvas.enabled = true;
        typingHint.SetActive(true);

        // The typing hint disappears 10 seconds after the briefing ends.
        Invoke("HideHint", 10);
    }

    /// <summary>
    /// Hides the typing hint in the chat screen
    /// </summary>
    private void HideHint()
    {
        typingHint.SetActive(false);
    }

    /// <summary>
    /// When the chat button is pressed
    /// </summary>
    public void ToggleChat()
    {
        chatCanvas.enabled = !chatCanvas.enabled;
    }

    /// <summary>
    /// Shows the chat panel for an animal and sets it to the current focus
    /// chat
    /// </summary>
    /// <param name="a"></param>
    public void EnableChatForAnimal(Animal a)
    {
        // Switching first loads that animal's history before the canvas becomes visible.
        gm.cm.SwitchAnimal(a);
        chatCanvas.enabled = true;
    }

    /// <summary>
    /// Shows the results of a voting round
    /// </summary>
    public void DisplayVotingResults(String outcome)
    {
        resultText.text = outcome;
        votingResultScreen.SetActive(true);

        //switch music
        votingMusic.Stop();
        boomSound.Play();
    }

    /// <summary>
    /// Shows the voting buttons with particular choices
    /// </summary>
    /// <param name="buttonTexts">Text labels for the button, can be 2 or 3 long</param>
    /// <param name="info">Additional information about this vote</param>
    public void DisplayVoting(String[] buttonTexts, string info)
    {
        Canvas shown = _voting;

        // Only 2 or 3 options create a canvas; any other count is logged and shows nothing.
        switch (buttonTexts.Length)
        {
            case 2:
                _voting = Instantiate(vote2, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 3:
                _voting = Instantiate(vote3, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            default:
                Debug.LogError("Too many or few buttons requested, count = " + buttonTexts.Length);
                return;
        }

        // A card still shown from an earlier vote goes with the new one shown, so its buttons
        // cannot send another vote.
        if (shown != null)
        {
            Destroy(shown.gameObject);
        }

        // Set the info canvas
        _voting.GetComponentInChildren<Text>().text = info;

        // Set the button message and onclick
        Button[] buttons = _voting.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttonTexts.Length; i++)
        {
            // button onclick behaviour
            int j = i; // Creates function scope (invokes linting)
            // The text itself
            buttons[i].GetComponentInChildren<Text>().text = buttonTexts[i];

            buttons[i].onClick.AddListener(() => DestroyVoting(j));
        }

        //switch music
        mainMusic.Stop();
        votingMusic.Play();
    }

    /// <summary>
    /// Destroys the currently active voting command, sending a choice
    /// to the gm if required
    /// </summary>
    /// <param name="choice"></param>
    public void DestroyVoting(int choice)
    {
        // Send the chosen option back to the gm
        Send(new VoteChoice {Choice = choice});

        // delete the canvas
        if (_voting != null)
        {
            // The canvas's whole GameObject goes, so its buttons cannot send another vote.
            Destroy(_voting.gameObject);
        }

        _voting = null;
    }

    /// <summary>
    /// Opens the chat interface if it is not already open
    /// Used by followupmessage button
    /// </summary>
    public void OpenChat()
    {
        chatCanvas.enabled = true;
    }

    /// <summary>
    /// Closes the chat interface if it is not already closed
    /// Used by FnF Wrap consent screen
    /// </summary>
    public void CloseChat()
    {
        chatCanvas.enabled = false;
    }

    /// <summary>
    /// Returns true if the UI has any currently active tasks showing
    /// </summary>
    /// <returns>True if a modal is showing</returns>
    public bool UIActive()
    {
        // The UI counts as busy if any of results, chat, briefing or voting is visible.
        return votingResultScreen.activeSelf || chatCanvas.enabled || briefingCanvas.enabled || _voting != null;
    }
}
