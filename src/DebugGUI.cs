/*
 * Runs the bowling screen's overlay. At start it builds the buttons, the spare and strike effects
 * and the help sprites in an 800x480 layout scaled to the screen, and it creates one scoreboard
 * per player. ShowSpare or ShowStrike starts a two-second timer that Update counts down. After one
 * second the matching text appears, and at the end Update calls ShowScoreboard, which picks the
 * buttons for a normal or Skillz match. Every button reports to onTouchUp, which restarts the
 * scene, returns to the menu, starts a replay, moves on, submits the first player's score or opens
 * help.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGUI : MonoBehaviour
{
    public GUISkin guiSkin;

    public UIToolkit toolkit;
    public UIToolkit cupToolkit;

    public UIText font1;
    public UIText font2;
    public UIText font3;

    public UIButtonWithText resetButton;
    public UIButtonWithText quitButton;
    public UIButtonWithText replayButton;
    public UIButtonWithText nextButton;
    public UIButtonWithText abortButton;
    public UIButtonWithText submitButton;
    public UIButtonWithText helpButton;

    private UISprite spareSprite;
    private UISprite spareTextSprite;
    private UISprite strikeSprite;
    private UISprite strikeTextSprite;
    /// <summary>
    /// Six help overlays (three text panels, two drag arrows and a flick arrow), always shown or
    /// hidden together by ShowHelp.
    /// </summary>
    public UISprite[] helpSprites = new UISprite[6];

    /// <summary>
    /// Seconds left before the scoreboard appears after a spare or strike; any negative value means
    /// no countdown is running.
    /// </summary>
    private float showScoreboardTime = -1.0f;
    GUIStyle fontStyle = new GUIStyle();

    /// <summary>
    /// Slot 1 stays null in a one-player game, so every use of it is null-checked.
    /// </summary>
    public ScoreBoard[] scoreBoards = new ScoreBoard[2];

    public BowlingGame game;
    public int replayCount;

    // Use this for initialization
    void Start ()
    {
        if (UI.isHD)
        {
            font1 = new UIText(toolkit, "raavi36_0", "raavi36_0.tga");
            font2 = new UIText(toolkit, "raavi43_0", "raavi43_0.tga");
            font3 = new UIText(toolkit, "hansen47_0", "hansen47_0.tga");
        }
        else
        {
            font1 = new UIText(toolkit, "raavi36_0", "raavi36_0.tga");
            font2 = new UIText(toolkit, "raavi43_0", "raavi43_0.tga");
            font3 = new UIText(toolkit, "hansen47_0", "hansen47_0.tga");
        }

        // All positions and sizes below are in an 800x480 layout that Utils scales to the real
        // screen.
        resetButton = Utils.CreateButton("quit.png", "quit_down.png", 668, 0, 132, 50, font1, "", onTouchUp);

        // Quit and abort share one place, as do next and submit, so ShowScoreboard makes only one
        // of each pair visible.
        quitButton = Utils.CreateButton("quit.png", "quit_down.png", 50, 380, 150, 67, null, "", onTouchUp);
        replayButton = Utils.CreateButton("replay.png", "replay_down.png", 325, 380, 150, 67, null, "", onTouchUp);
        nextButton = Utils.CreateButton("next.png", "next_down.png", 600, 380, 150, 67, null, "", onTouchUp);
        helpButton = Utils.CreateButton("help.png", "help_down.png", 725, 10, 65, 67, null, "", onTouchUp);
        abortButton = Utils.CreateButton("abort.png", "abort_down.png", 50, 380, 150, 67, null, "", onTouchUp);
        submitButton = Utils.CreateButton("submit.png", "submit_down.png", 600, 380, 150, 67, null, "", onTouchUp);

        spareSprite = Utils.CreateSprite("spareSlash.png", 250, 65, 300, 350, 0);
        spareTextSprite = Utils.CreateSprite("spare.png", 225, 180, 350, 121, -1);

        strikeSprite = Utils.CreateSprite("strikeX.png", 250, 65, 300, 350, 0);
        strikeTextSprite = Utils.CreateSprite("strike.png", 189, 180, 421, 121, -1);

        helpSprites[0] = Utils.CreateSprite("help1.png", 11, 378, 210, 70, 0);
        helpSprites[1] = Utils.CreateSprite("help2.png", 190, 190, 202, 69, 0);
        helpSprites[2] = Utils.CreateSprite("help3.png", 495, 20, 280, 69, 0);
        helpSprites[3] = Utils.CreateSprite("dragarrow.png", 225, 400, 127, 29, 0);
        helpSprites[4] = Utils.CreateSprite("dragarrow.png", 580, 420, 127, 29, 0);
        // Turns the second drag arrow half a turn about the screen axis so it points the opposite
        // way to the first.
        helpSprites[4].eulerAngles = new Vector3(0, 0, 180);
        helpSprites[5] = Utils.CreateSprite("flickarrow.png", 397, 150, 37, 208, 0);

        // Hiding the help sprites also makes the help button visible, which is why it is hidden
        // again further down.
        ShowHelp(false);

        resetButton.SetVisible(false);

        game = GameObject.Find("Game").GetComponent<BowlingGame>();
        // Boards are made only for one or two players; a single board sits at y 290, two boards at
        // 200 and 290.
        if (game.players.Count == 1)
        {
            scoreBoards[0] = new ScoreBoard(this, 0, 290, "Player 1");
            game.players[0].SetScoreboard(scoreBoards[0]);
        }
        else if (game.players.Count == 2)
        {
            scoreBoards[0] = new ScoreBoard(this, 0, 200, "Player 1");
            scoreBoards[1] = new ScoreBoard(this, 1, 290, "Player 2");
            game.players[0].SetScoreboard(scoreBoards[0]);
            game.players[1].SetScoreboard(scoreBoards[1]);
        }
        replayButton.SetVisible(false);
        nextButton.SetVisible(false);
        helpButton.SetVisible(false);
        abortButton.SetVisible(false);
        submitButton.SetVisible(false);
        spareSprite.hidden = true;
        spareTextSprite.hidden = true;
        strikeSprite.hidden = true;
        strikeTextSprite.hidden = true;
        fontStyle.fontSize = 8;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: ShowSpare sets 2.0; after one second the value reaches 1.0 and the spare text
        // appears; after two the scoreboard replaces the effect and the timer goes back to -1.
        if (showScoreboardTime >= 0)
        {
            showScoreboardTime -= Time.deltaTime;

            // The hidden checks stop this from repeating every frame, and whichever big sprite is
            // showing decides which text appears.
            if (showScoreboardTime <= 1.0 && spareTextSprite.hidden && strikeTextSprite.hidden)
            {
                if (!spareSprite.hidden)
                    spareTextSprite.hidden = false;
                else
                    strikeTextSprite.hidden = false;
            }

            if (showScoreboardTime <= 0)
            {
                ShowScoreboard();
                showScoreboardTime = -1.0f;
            }
        }

        scoreBoards[0].Update();

        if (scoreBoards[1] != null)
        {
            scoreBoards[1].Update();
        }
	}

    public void ShowScoreboards(bool visible)
    {
        scoreBoards[0].SetVisible(visible);

        if (scoreBoards[1] != null)
        {
            scoreBoards[1].SetVisible(visible);
        }
    }

    public void ShowSpare()
    {
        // The slash fades from transparent to opaque, shrinks from double size to normal and
        // slides from (100,60) to (250,-65) in layout units, all over one second.
        showScoreboardTime = 2.0f;
        spareSprite.hidden = false;
        spareTextSprite.hidden = true;
        spareSprite.alphaFromTo(1, 0, 1, Easing.Linear.easeIn);
        spareSprite.scaleFromTo(1, new Vector3(2, 2, 1), new Vector3(1, 1, 1), Easing.Linear.easeIn);
        spareSprite.positionFromTo(1, Utils.ConvertScreenPos(100, 60, 0), Utils.ConvertScreenPos(250, -65, 0), Easing.Linear.easeIn);
        // Random.Range with int arguments excludes the upper bound, so one of the first three
        // spare sounds is chosen.
        audio.PlayOneShot(game.spareSounds[UnityEngine.Random.Range(0, 3)]);
    }

    public void ShowStrike()
    {
        // Uses the same one-second animation and two-second countdown as ShowSpare, with the
        // strike sprites.
        showScoreboardTime = 2.0f;
        strikeSprite.hidden = false;
        strikeTextSprite.hidden = true;
        strikeSprite.alphaFromTo(1, 0, 1, Easing.Linear.easeIn);
        strikeSprite.scaleFromTo(1, new Vector3(2, 2, 1), new Vector3(1, 1, 1), Easing.Linear.easeIn);
        strikeSprite.positionFromTo(1, Utils.ConvertScreenPos(100, 60, 0), Utils.ConvertScreenPos(250, -65, 0), Easing.Linear.easeIn);
        audio.PlayOneShot(game.strikeSounds[UnityEngine.Random.Range(0, 3)]);
    }

    public void ShowScoreboard()
    {
        replayButton.SetVisible(true);
        helpButton.SetVisible(false);

        // Outside Skillz the player gets next and quit. In a Skillz match, next gives way to
        // submit once the game has ended, and quit is replaced by abort.
        if (!mainmenu.isSkillzGame)
        {
            nextButton.SetVisible(!game.isEnd);
            submitButton.SetVisible(false);
        }
        else
        {
            submitButton.SetVisible(game.isEnd);
            nextButton.SetVisible(!game.isEnd);
        }

        quitButton.SetVisible(!mainmenu.isSkillzGame);
        abortButton.SetVisible(mainmenu.isSkillzGame);

        game.m_gui.ShowScoreboards(true);
        // Clears both effects so a spare or strike never stays on top of the scoreboard.
        spareSprite.hidden = true;
        spareTextSprite.hidden = true;
        strikeSprite.hidden = true;
        strikeTextSprite.hidden = true;
    }

    public void ShowHelp(bool show)
    {
        // The help button is always in the opposite state to the overlay, so the two never show
        // together.
        for (int i = 0; i < helpSprites.Length; i++)
        {
            helpSprites[i].hidden = !show;
        }

        helpButton.SetVisible(!show);
    }

    void OnGUI()
    {
    }

    void onTouchUp(UIButton button)
    {
        if (button == resetButton)
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
        else if (button == quitButton || button == abortButton)
        {
            Application.LoadLevel("menu");
        }
        else if (button == replayButton)
        {
            // Hides every button and both boards so the replay plays without the overlay.
            game.SetReplay(true, 0);
            replayButton.SetVisible(false);
            nextButton.SetVisible(false);
            helpButton.SetVisible(false);
            submitButton.SetVisible(false);
            quitButton.SetVisible(false);
            abortButton.SetVisible(false);

            scoreBoards[0].SetVisible(false);

            if (scoreBoards[1] != null)
            {
                scoreBoards[1].SetVisible(false);
            }
        }
        else if (button == nextButton)
        {
            // Leaves the scoreboard through the roll-setup state, then turns replay off.
            game.ChangeState(SetupRollState.Instance);
            game.SetReplay(false, 0);
        }
        else if (button == submitButton)
        {
            Application.LoadLevel("beforeSkillzLevel");

            // Skillz receives the first player's total as text under the key score.
            Dictionary<string, string> metadata = new Dictionary<string, string>();
            metadata["score"] = game.players[0].GetScore(-1).ToString();
            Skillz.ReportFinalScore(metadata);
        }
        else if (button == helpButton)
        {
            ShowHelp(true);
        }
    }
}
