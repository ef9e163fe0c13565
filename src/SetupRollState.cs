/*
 * Prepares and takes one throw. Enter returns the ball, camera and replay recorders to their
 * starting state, hides the end-of-game buttons and scoreboards, and opens help on the very first
 * roll. Execute lets the player aim with the arrow keys or by dragging the ball sideways. It
 * launches the ball with Space or with a quick upward swipe that began on the ball, applying an
 * impulse and switching to SimulateRollState. touching, touchStartPos and touchStartTime carry a
 * swipe from press to release.
 */
using UnityEngine;

public class SetupRollState : FSMState<BowlingGame>
{
    private static readonly SetupRollState instance = new SetupRollState();

    private bool touching;
    private Vector2 touchStartPos;
    private float touchStartTime;

    /// <summary>
    /// Falls back to 96 when Screen.dpi reports 0.
    /// </summary>
    private float dpi;

    private SetupRollState() { }

    public static SetupRollState Instance
    {
        get
        {
            return instance;
        }
    }

    public override void Enter(BowlingGame game)
    {
        game.ball.transform.position = game.originalPosition;
        // Zeroing both velocities keeps the previous roll's motion from carrying into the new
        // setup.
        game.ball.rigidbody.velocity = Vector3.zero;
        game.ball.rigidbody.angularVelocity = Vector3.zero;

        game.cam.transform.position = game.camOrigPos;
        game.cam.transform.rotation = game.camOrigRot;

        touching = false;

        if (Screen.dpi == 0)
        {
            dpi = 96;
        }
        else
        {
            dpi = Screen.dpi;
        }

        // Snaps back to target camera 0 with no blend.
        game.SetTargetCamera(0, 0);

        int replayIndex = game.replayBallIndex;

        for (int i = 0; i < game.pins.Count; i++)
        {
            game.pins[i].GetComponent<replayData>().StartReplay(replayIndex);
        }

        game.ball.GetComponent<replayData>().StartReplay(replayIndex);
        game.ball.GetComponent<replayData>().enableReplay = true;

        game.GetComponent<DebugGUI>().replayCount = 0;
        game.m_gui.replayButton.SetVisible(false);
        game.m_gui.nextButton.SetVisible(false);
        game.m_gui.quitButton.SetVisible(false);
        game.m_gui.submitButton.SetVisible(false);
        game.m_gui.abortButton.SetVisible(false);

        game.m_gui.ShowScoreboards(false);
        game.hitPin = false;

        //show help
        game.m_gui.helpButton.SetVisible(true);

        // Help opens by itself only while the saved counter is still 0, which is the first roll
        // across sessions; the counter rises on every setup.
        if (game.currentGame == 0)
        {
            game.m_gui.ShowHelp(true);
        }

        game.currentGame++;
    }

    public override void Execute(BowlingGame game)
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            game.ball.transform.Translate(-0.01f, 0, 0);
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            game.ball.transform.Translate(0.01f, 0, 0);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // A keyboard launch gives a fixed, straight impulse of strength along +z.
            game.ball.rigidbody.AddForce(0, 0, game.strength, ForceMode.Impulse);
            game.ChangeState(SimulateRollState.Instance);
        }

        // Dragging moves the ball 0.001 per unit of relative x, but only while the relative y
        // stays below 5.
        if (touching && InputMap.mouseRelativePos.y < 5)
        {
            game.ball.transform.Translate(InputMap.mouseRelativePos.x * 0.001f, 0, 0);

            // Keeps the ball between -0.4 and 0.4 on x.
            if(game.ball.transform.position.x < -0.4f)
            {
                game.ball.transform.localPosition = new Vector3(-0.4f, game.ball.transform.localPosition.y, game.ball.transform.localPosition.z);
            }
            if (game.ball.transform.position.x > 0.4f)
            {
                game.ball.transform.localPosition = new Vector3(0.4f, game.ball.transform.localPosition.y, game.ball.transform.localPosition.z);
            }
        }

        if (InputMap.selectorPressed)
        {
            // A press while help is showing only closes help and cannot start a drag.
            if (!game.m_gui.helpSprites[0].hidden)
            {
                game.m_gui.ShowHelp(false);
            }
            else
            {
                Ray ray = game.cam.ScreenPointToRay(InputMap.selectorPos);
                RaycastHit hit;

                // A drag starts only when the ray from the press hits the ball's own collider.
                if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == game.ball)
                {
                    touching = true;
                    touchStartTime = Time.timeSinceLevelLoad;
                    touchStartPos = InputMap.selectorPos;
                }
            }
        }

        if (InputMap.selectorReleased && touching)
        {
            touching = false;

            // This is start minus end, scaled by screen size, so an upward swipe gives a negative
            // y. For example, a swipe from y 100 to y 500 on an 800-pixel-high screen gives -0.5.
            Vector2 flingVel = touchStartPos - InputMap.selectorPos;
            flingVel.x = flingVel.x / Screen.width;
            flingVel.y = flingVel.y / Screen.height;

            float touchTime = Time.timeSinceLevelLoad - touchStartTime;

            // Speed is the swipe length in screen fractions per second, times 40. A length of 0.5
            // over 0.25 s gives 80.
            float totalVel = flingVel.magnitude / touchTime * 40f;

            DebugStreamer.message = "Roll speed: " + totalVel;

            // Only a swipe shorter than 0.8 s that moves up more than a tenth of the screen
            // throws; any other release just ends the drag.
            if (touchTime < 0.8f && flingVel.y < -0.1f)
            {
                // Speed is clamped into 64..110, so the 80 above is kept, while 30 would become 64
                // and 150 would become 110.
                if (totalVel < 64f)
                {
                    totalVel = 64f;
                }
                else if (totalVel > 110f)
                {
                    totalVel = 110f;
                }

                // The sideways part is cut to a tenth before normalising, so the direction stays
                // mostly down-lane, and it is then scaled to the clamped speed. Negating both
                // parts turns an upward swipe into +z force.
                flingVel.x = flingVel.x * 0.1f;
                flingVel.Normalize();
                flingVel *= totalVel;

                Debug.Log("Roll params: " + flingVel);

                game.ball.rigidbody.AddForce(-flingVel.x, 0, -flingVel.y, ForceMode.Impulse);

                game.ChangeState(SimulateRollState.Instance);
                game.audio.PlayOneShot(game.roll);
            }
        }
    }

    public override void Exit(BowlingGame game)
    {
        game.m_gui.helpButton.SetVisible(false);
    }
}
