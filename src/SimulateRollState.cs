/*
 * Follows a rolling ball until the roll is decided. Execute lets the player curve the ball left or
 * right with keys or by pressing a screen half, and the first side chosen locks out the other for
 * the rest of the roll. It moves the camera after the ball, and past z 15 it starts replay
 * recording and switches once to a random target camera. It goes to EndRollState when the ball
 * drops below y -5, or when the ball has slowed or turned back and every pin is asleep. Exit stops
 * replay recording.
 */
using UnityEngine;

public class SimulateRollState : FSMState<BowlingGame>
{
    private static readonly SimulateRollState instance = new SimulateRollState();

    private float origDistance;

    private bool targetCameraSet;

    private int twisted;

    private SimulateRollState() { }

    public static SimulateRollState Instance
    {
        get
        {
            return instance;
        }
    }

    public override void Enter(BowlingGame game)
    {
        // Twice the starting ball-to-camera gap on z. The follow step below moves the camera along
        // its own z by 80% of the gap to a point this far behind the ball. For example, with the
        // ball at 10, the camera at 2 and a distance of 4, it moves 3.2.
        origDistance = (game.originalPosition.z - game.camOrigPos.z) * 2;
        twisted = 0;
        targetCameraSet = false;
    }

    public override void Execute(BowlingGame game)
    {
        // The push scales with forward speed. twisted only blocks the opposite side, so the chosen
        // side keeps pushing on every frame it is held; after a left push, right is ignored.
        if (Input.GetKey(KeyCode.LeftArrow) && twisted <= 0)
        {
            //the torque may change with the change of terminal velocity
            game.ball.rigidbody.AddForce(-game.ball.rigidbody.velocity.z * 0.51f, 0, 0);
            twisted = -1;
        }
        else if (Input.GetKey(KeyCode.RightArrow) && twisted >= 0)
        {
            game.ball.rigidbody.AddForce(game.ball.rigidbody.velocity.z * 0.51f, 0, 0);
            twisted = 1;
        }

        if (InputMap.selectorDown)
        {
            Vector3 viewportPos = game.cam.ScreenToViewportPoint(InputMap.selectorPos);

            if (viewportPos.x < 0.5f && twisted <= 0)
            {
                //the torque may change with the change of terminal velocity
                game.ball.rigidbody.AddForce(-game.ball.rigidbody.velocity.z * 0.51f, 0, 0);
                twisted = -1;
            }
            else if (viewportPos.x >= 0.5f && twisted >= 0)
            {
                game.ball.rigidbody.AddForce(game.ball.rigidbody.velocity.z * 0.51f, 0, 0);
                twisted = 1;
            }
        }

        // A ball below y -5 ends the roll at once, without waiting for the pins.
        if (game.ball.transform.position.y < -5)
        {
            game.ChangeState(EndRollState.Instance);
            return;
        }

        if (game.ball.transform.position.z > 15)
        {
            game.recordReplay = true;
        }


        // The roll ends only when the ball is nearly stopped or moving back and all pins report
        // sleeping; otherwise the check repeats next frame.
        if (game.ball.rigidbody.velocity.magnitude < 0.1f ||
                    game.ball.rigidbody.velocity.z < 0)
        {
            int sleepingPinCount = 0;

            for (int i = 0; i < game.pins.Count; i++)
            {
                if (game.pins[i].GetComponent<pin>().IsSleep())
                {
                    sleepingPinCount++;
                }
            }

            if (sleepingPinCount == game.pins.Count)
            {
                game.ChangeState(EndRollState.Instance);
            }
        }

        if (game.cam.transform.position.z < 12)
        {
            game.cam.transform.Translate(0, 0, (game.ball.transform.position.z - game.cam.transform.position.z - origDistance) * 0.8f);
        }

        if (game.ball.transform.position.z > 15 && !targetCameraSet)
        {
            game.SetTargetCamera(Random.Range(1, game.targetCams.Count), 1);
            targetCameraSet = true;
        }

    }

    public override void Exit(BowlingGame game)
    {
        // Recording is cleared on every way out, including the branch for a ball that dropped
        // below y -5.
        game.recordReplay = false;
    }
}
