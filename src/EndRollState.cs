/*
 * Scores a finished roll. On entry it settles which pins count as knocked down and passes that
 * count to the current player's AddBallScore. It then reports stats in a Skillz game and moves to
 * the next player when the turn is over. Execute changes nothing, so leaving this state depends on
 * ChangeState being called from outside it. Exit switches off the fallen pins, and re-racks every
 * pin when the player's scoring asked for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndRollState : FSMState<BowlingGame>
{
    /// <summary>
    /// There is a single shared instance, so resetPins carries over from Enter to the Exit that
    /// follows.
    /// </summary>
    private static readonly EndRollState instance = new EndRollState();
    private bool resetPins;

    private EndRollState() { }

    public static EndRollState Instance
    {
        get
        {
            return instance;
        }
    }

    public override void Enter(BowlingGame game)
    {
        game.recordReplay = false;

        for (int i = game.pins.Count - 1; i >= 0; i--)
        {
            GameObject pin = game.pins[i];
            // TestHit runs on every pin before counting, so isHit is settled both for the count
            // below and for Exit.
            pin.GetComponent<pin>().TestHit();
        }

        // replayCount becomes the number of balls rolled in this frame, including this one. It is
        // read before AddBallScore advances currentBall.
        game.GetComponent<DebugGUI>().replayCount = game.players[game.currentPlayerIndex].currentBall + 1;
        
        int hitCount = 0;

        for (int i = game.pins.Count - 1; i >= 0; i--)
        {
            GameObject pin = game.pins[i];

            if (pin.GetComponent<pin>().isHit && pin.gameObject.activeSelf)
            {
                hitCount++;
            }
        }

        bool turnOver = game.GetCurrentPlayer().AddBallScore(hitCount);
        
        if (mainmenu.isSkillzGame)
        {
            Dictionary<string, string> customData = new Dictionary<string, string>();
            customData["frame"] = game.players[0].currentFrame.ToString();
            customData["ball"] = game.players[0].currentBall.ToString();

            Skillz.ReportStats(game.players[0].GetScore(-1), customData);
        }

        // Read after AddBallScore and before the player index moves, so it reflects the player who
        // just rolled.
        resetPins = game.GetCurrentPlayer().NeedResetPins();

        if (turnOver)
        {
            game.currentPlayerIndex++;
            if (game.currentPlayerIndex >= game.players.Count)
            {
                game.currentPlayerIndex = 0;
            }
        }
    }

    public override void Execute(BowlingGame game)
    {
        if (game.isReplay)
        {
            return;
        }
    }

    public override void Exit(BowlingGame game)
    {
        for (int i = game.pins.Count - 1; i >= 0; i--)
        {
            GameObject pin = game.pins[i];
            if(pin.GetComponent<pin>().isHit && pin.gameObject.activeSelf)
            {
                // Hit, active pins are switched off and the others are reset; the whole rack is
                // then reset when scoring demanded it.
                pin.GetComponent<pin>().SetEnable(false);
            }
            else
            {
                pin.GetComponent<pin>().Reset();
            }
        }

        if (resetPins)
        {
            game.ResetPins();
        }
    }
}
