/*
 * Runs one bowling session. Awake builds one BowlingPlayer per selected player with ten frames,
 * caches the starting poses of the ball and camera, and gathers every object tagged "pin". Start
 * resets the pins and starts a state machine in SetupRollState. Each Update advances the replay
 * clock, ticks the state machine, then eases the camera toward the pose chosen by SetTargetCamera.
 * The roll states read and write this object's public fields (ball, pins, replay flags, current
 * player) to move through setup, simulation and scoring. EndGame, SetReplay and OnDestroy handle
 * results, replay playback and saving the game counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowlingGame : MonoBehaviour
{
    /// <summary>
    /// Created in Start; Update and ChangeState both call into it, so they need Start to have run
    /// first.
    /// </summary>
    private FiniteStateMachine<BowlingGame> FSM;
    public float strength = 90f;
    public GameObject ball;
    [HideInInspector] public Vector3 originalPosition;

    public Camera cam;

    [HideInInspector] public Vector3 camOrigPos;
    [HideInInspector] public Quaternion camOrigRot;

    public List<Camera> targetCams = new List<Camera>();

    [HideInInspector] public List<GameObject> pins;

    private Vector3 targetCamPos;
    private Quaternion targetCamRot;
    /// <summary>
    /// Remaining and total seconds of the current camera blend; their ratio sets the blend factor
    /// in Update.
    /// </summary>
    private float targetCamInterpolateTime, maxTargetCamInterpolateTime;
    private bool interpolateCamera;

    public List<BowlingPlayer> players;
    public int currentPlayerIndex;

    public bool isReplay, isEnd;

    public bool recordReplay;
    public int replayBallIndex;

    public float replayTime;

    public DebugGUI m_gui;

    public bool hitPin;

    public AudioClip roll;

    public AudioClip winner;

    public AudioClip[] gutterSounds = new AudioClip[3];

    public AudioClip[] pinHitSounds = new AudioClip[6];

    public AudioClip[] spareSounds = new AudioClip[3];

    public AudioClip[] strikeSounds = new AudioClip[3];

    public int currentGame;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.LandscapeRight;

        players = new List<BowlingPlayer>();
        for (int i = 0; i < mainmenu.playerCount; i++)
        {
            var p = new BowlingPlayer();
            p.name = "Player " + (i + 1);
            players.Add(p);
        }
        currentPlayerIndex = 0;

        for (int i = 0; i < players.Count; i++)
        {
            // SetFrames with 10 makes eleven Score slots per player: ten frames plus one slot for
            // the tenth frame's extra balls.
            players[i].SetFrames(this, 10);
        }

        originalPosition = ball.transform.position;

        camOrigPos = cam.transform.position;
        camOrigRot = cam.transform.rotation;

        // Pin order comes from the tag search, and the states fetch pin and replayData components
        // from each entry.
        pins = new List<GameObject>(GameObject.FindGameObjectsWithTag("pin"));

        // An interpolation time of 0 makes the next Update snap the camera to target camera 0
        // instead of blending.
        SetTargetCamera(0, 0);
        AudioListener.pause = !mainmenu.soundEnable;

        // currentGame persists between sessions through PlayerPrefs; SetupRollState opens help
        // only while it is 0 and increments it on every roll setup.
        if (PlayerPrefs.HasKey("gameCount"))
        {
            currentGame = PlayerPrefs.GetInt("gameCount");
        }
    }

    // Use this for initialization
    void Start()
    {
        if (ChartBoostAndroid.hasCachedInterstitial(null))
        {
            ChartBoostAndroid.showInterstitial(null);
            ChartBoostAndroid.cacheInterstitial(null);
        }

        m_gui = GetComponent<DebugGUI>();

        for (int i = 0; i < pins.Count; i++)
        {
            pins[i].GetComponent<pin>().Reset();
        }

        FSM = new FiniteStateMachine<BowlingGame>();
        FSM.Configure(this, SetupRollState.Instance);
    }

    public void EndGame()
    {
        isEnd = true;

        // Passing -1 makes GetScore sum the ten regular frames.
        int s1 = players[0].GetScore(-1);
        if (!mainmenu.isSkillzGame)
        {
            // With one player s2 stays -1, so only the first board wins. With two players a tie,
            // for example 150 to 150, satisfies both comparisons and both boards call Win.
            int s2 = -1;
            if (players.Count > 1)
            {
                s2 = players[1].GetScore(-1);
            }

            if (s1 >= s2)
            {
                m_gui.scoreBoards[0].Win();
            }
            if (s2 >= s1)
            {
                m_gui.scoreBoards[1].Win();
            }

            audio.PlayOneShot(winner);
        }
    }
    public void SetReplay(bool enable, int ballIndex)
    {
        // Asking again for the current mode and ball index returns early, so playback is not
        // restarted and the camera is not re-chosen.
        if (isReplay == enable && replayBallIndex == ballIndex)
        {
            return;
        }

        if (enable)
        {
            isReplay = true;
            replayBallIndex = ballIndex;
            replayTime = 0;

            // The integer Random.Range excludes its upper bound, so a replay picks any target
            // camera except index 0 and blends to it over 0.5 s.
            SetTargetCamera(Random.Range(1, targetCams.Count), 0.5f);

            for (int i = 0; i < pins.Count; i++)
            {
                pins[i].GetComponent<replayData>().BeginPlay(ballIndex);
            }

            ball.GetComponent<replayData>().BeginPlay(ballIndex);
        }
        else
        {
            isReplay = false;

            for (int i = 0; i < pins.Count; i++)
            {
                pins[i].GetComponent<replayData>().EndPlay();
            }

            ball.GetComponent<replayData>().EndPlay();

            m_gui.ShowScoreboard();
        }
    }

    void Update()
    {
        if (isReplay)
        {
            // replayTime grows only while a replay runs, and SetReplay sets it to 0 each time a
            // replay starts.
            replayTime += Time.deltaTime;
        }

        FSM.Update();

        if (interpolateCamera)
        {
            if (targetCamInterpolateTime <= 0)
            {
                cam.transform.localPosition = targetCamPos;
                cam.transform.localRotation = targetCamRot;
                interpolateCamera = false;
            }
            else
            {
                // The factor 1 - remaining/total rises from 0 toward 1 while lerping from the
                // current pose, so the camera eases in. With a total of 1 s and 0.25 s left, it
                // moves 75% of the remaining gap this frame. The snap in the branch above lands
                // exactly on the target.
                cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, targetCamPos, 1 - targetCamInterpolateTime / maxTargetCamInterpolateTime);
                cam.transform.localRotation = Quaternion.Slerp(cam.transform.localRotation, targetCamRot, 1 - targetCamInterpolateTime / maxTargetCamInterpolateTime);

                targetCamInterpolateTime -= Time.deltaTime;
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Loading the menu scene destroys this object, which runs OnDestroy and saves the game
            // counter.
            Application.LoadLevel("menu");
            return;
        }
    }

    public void ResetPins()
    {
        for (int i = 0; i < pins.Count; i++)
        {
            pins[i].GetComponent<pin>().Reset();
        }
    }

    /// <summary>
    /// index must be a valid targetCams index; an interpolateTime of 0 means the camera snaps to
    /// the target on the next Update.
    /// </summary>
    public void SetTargetCamera(int index, float interpolateTime)
    {
        targetCamPos = targetCams[index].transform.position;
        targetCamRot = targetCams[index].transform.rotation;
        targetCamInterpolateTime = interpolateTime;
        maxTargetCamInterpolateTime = interpolateTime;

        interpolateCamera = true;
    }

    public void OnDestroy()
    {
        // The counter is saved whenever this object is destroyed, including when the player leaves
        // with Escape.
        PlayerPrefs.SetInt("gameCount", currentGame);
        PlayerPrefs.Save();
        if (mainmenu.isSkillzGame)
        {
            // A Skillz match destroyed before EndGame set isEnd is reported through
            // Skillz.AbortGame.
            if (!isEnd)
            {
                Skillz.AbortGame();
            }
        }
    }

    public void ChangeState(FSMState<BowlingGame> e)
    {
        FSM.ChangeState(e);
    }

    public BowlingPlayer GetCurrentPlayer()
    {
        // EndRollState advances currentPlayerIndex after a finished turn and wraps it back to 0.
        return players[currentPlayerIndex];
    }
}
