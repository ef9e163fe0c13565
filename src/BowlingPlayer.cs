/*
 * Keeps one player's ten-pin score. SetFrames must run first to bind the game and build the Score
 * slots, and SetScoreboard must bind a board before any ball is added. EndRollState feeds each
 * roll's knocked-down count into AddBallScore. That method stores the count, pays strike and spare
 * bonuses owed by earlier frames, updates the scoreboard and GUI, and reports whether the turn is
 * over. currentFrame and currentBall track position, and frame index 10 holds the tenth frame's
 * extra balls.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowlingPlayer
{
    private BowlingGame game;
    private ScoreBoard scoreBoard;
    public int currentFrame;
    public int currentBall;

    public string name;

    private bool resetPins;

    public List<Score> ballScores = new List<Score>();

    public void SetScoreboard(ScoreBoard s)
    {
        scoreBoard = s;
    }

    public void SetFrames(BowlingGame g, int frameCount)
    {
        game = g;

        ballScores.Clear();

        // frameCount + 1 slots; the last one, marked isBonus, receives the extra balls after a
        // strike or spare in the final frame.
        for (int i = 0; i < frameCount + 1; i++)
        {
            Score s = new Score();
            s.ball = new int[2];
            s.allScore = 0;
            s.isSpare = false;
            s.isStrike = false;

            s.isBonus = (i >= frameCount);
            s.bonusBalls = 0;

            ballScores.Add(s);
        }
    }

    public void NextFrame()
    {
        currentFrame++;
        currentBall = 0;
    }

    public bool AddBallScore(int score)
    {
        ballScores[currentFrame].ball[currentBall] = score;
        ballScores[currentFrame].allScore += score;

        //previous line bonus
        for (int i = 0; i < currentFrame; i++)
        {
            if (ballScores[i].bonusBalls > 0)
            {
                ballScores[i].allScore += score;
                ballScores[i].bonusBalls--;
                scoreBoard.SetRoundScore(i, GetScore(i + 1));
            }
        }

        //this line bonus
        if (ballScores[currentFrame].allScore == 10)
        {
            // Ten on the first ball is a strike with two bonus balls. Reaching ten on the second
            // ball is a spare with one bonus ball, unless the frame is already a strike.
            if (currentBall == 0)
            {
                ballScores[currentFrame].isStrike = true;
                ballScores[currentFrame].bonusBalls = 2;
            }
            else if (!ballScores[currentFrame].isStrike)
            {
                ballScores[currentFrame].isSpare = true;
                ballScores[currentFrame].bonusBalls = 1;
            }
        }

        //update score board
        if (currentFrame < 10)
        {
            scoreBoard.SetBallScore(currentFrame, currentBall, score, ballScores[currentFrame].isSpare);
            scoreBoard.SetRoundScore(currentFrame, GetScore(currentFrame + 1));
        }
        else
        {
            if (ballScores[9].isStrike)
            {
                scoreBoard.SetBallScore(10, currentBall - 1, score, ballScores[currentFrame].isSpare);
            }
            else
            {
                scoreBoard.SetBallScore(10, currentBall, score, ballScores[currentFrame].isSpare);
            }
        }

        scoreBoard.SetScore(GetScore(-1));

        bool showScoreboard = false;

        if (ballScores[currentFrame].isSpare)
        {
            game.m_gui.ShowSpare();
        }
        else if (score == 10)
        {
            game.m_gui.ShowStrike();
        }
        else
        {
            showScoreboard = true;
        }

        currentBall++;

        bool isOver = false;

        // A frame ends after its second ball or on a strike.
        if (currentBall == 2 || ballScores[currentFrame].isStrike)
        {
            isOver = true;
        }

        // A strike or spare asks for a full rack; a finished frame also forces the reset further
        // down.
        resetPins = ballScores[currentFrame].isStrike || ballScores[currentFrame].isSpare;

        // At the end of the tenth frame, play continues in slot 10 with the turn not over if frame
        // 9 still owes bonus balls. Otherwise the last player in the list triggers EndGame, and
        // any earlier player passes the turn.
        if ((currentFrame == 9 && isOver == true) || currentFrame == 10)
        {
            if (ballScores[9].bonusBalls > 0)
            {
                if (currentFrame == 9)
                {
                    currentBall = 0;
                }
                currentFrame = 10;
                isOver = false;
            }
            else if (game.players[game.players.Count - 1] == this)
            {
                game.EndGame();
            }
            else
            {
                isOver = true;
            }
            
        }

        scoreBoard.SetNextPlayer(isOver);

        if (showScoreboard)
        {
            game.m_gui.ShowScoreboard();
        }

        if (isOver)
        {
            NextFrame();

            resetPins = true;
        }

        return isOver;
    }

    public bool NeedResetPins()
    {
        return resetPins;
    }

    public int GetScore(int count)
    {
        // -1 means all ten regular frames; otherwise it sums the first count frames, so GetScore(i
        // + 1) is the running total through frame i. Slot 10 is never summed because its pins are
        // already credited to frame 9 as bonus.
        if (count == -1)
        {
            count = 10;
        }

        int sum = 0;
        for (int i = 0; i < count; i++)
        {
            sum += ballScores[i].allScore;
        }

        return sum;
    }

    /// <summary>
    /// One frame's record: ball holds up to two roll counts, allScore includes bonus pins, and
    /// bonusBalls counts the future rolls still to be added to this frame.
    /// </summary>
    public class Score
    {
        public int[] ball;
        public int allScore;
        public bool isSpare;
        public bool isStrike;
        public int bonusBalls;
        public bool isBonus;
    }
}
