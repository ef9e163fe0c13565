// One short test for each job the game offers, from the start's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test starts a fresh game through Play and feeds it host commands: taps at screen points,
/// timed key holds, drags, waits, resume and load. It then checks the rendered screen text, the
/// console log that Play captures, the saved settings file or the live game objects. All tests
/// share Play's static log, settings path and game, so each one begins with Start or Practice.
/// Knock and Topple move pins and force the end of a roll where only the pin count matters, while
/// the tests of aiming and rolling run the simulated ball.
/// </summary>
public class JobTests
{
    [Fact]
    public void MenuSetsUpAdsAndShowsButtonsWithTheSavedSound()
    {
        // Sound is saved as off here, so the menu's first frame must already show the sound button
        // as soundoff.png.
        var screen = Start("soundEnable=0");

        Assert.StartsWith("[menu]", screen);
        Assert.Contains("AdMobAndroid.createBanner(phone320x50, TopLeft)", log.ToString());
        Assert.Contains("ChartBoostAndroid.onStart()", log.ToString());
        Assert.Contains("AppBrain.Init()", log.ToString());
        Assert.Contains("sprite practice.png 400,185 295x75", screen);
        Assert.Contains("sprite soundoff.png", screen);
    }

    [Fact]
    public void PracticeIsAOnePlayerGame()
    {
        Practice();
        Knock(3);

        Assert.Equal("bowling", Application.loadedLevelName);
        Assert.Single(Game.players);
        // GetScore(-1) reads the total so far; RuleTests passes frame numbers 1 to 4 for the
        // running frame totals.
        Assert.Equal(3, Game.players[0].GetScore(-1));
    }

    [Fact]
    public void PlayersTakeTurnsAFrameEach()
    {
        Start("gameCount=1");
        Do("tap 547 142");
        // Balls of 3 and 4 finish the first player's frame and pass the turn; 2 and 1 then hand it
        // back, leaving totals of 7 and 3.
        Knock(3, 4);
        Assert.Equal(1, Game.currentPlayerIndex);
        Knock(2, 1);

        Assert.Equal(0, Game.currentPlayerIndex);
        Assert.Equal(new[] { 7, 3 }, Game.players.Select(p => p.GetScore(-1)));
    }

    [Fact]
    public void MultiplayerWaitsForSkillzAndReturnsToTheMenuOnResume()
    {
        Start();
        Assert.StartsWith("[beforeSkillzLevel]", Do("tap 547 62"));
        Assert.Contains("Skillz.StartSkillzActivity()", log.ToString());

        // Resuming does not switch levels at once: 0.2 s later the waiting level still shows, and
        // the menu shows only by 0.3 s.
        Assert.StartsWith("[beforeSkillzLevel]", Do("resume", "wait 0.2"));
        Assert.StartsWith("[menu]", Do("wait 0.1"));
    }

    [Fact]
    public void RateAndMoreGamesOpenTheirAddresses()
    {
        Start();
        // The two taps each call Application.OpenURL, which logs "open" followed by the address.
        Do("tap 623 416", "tap 547 302");

        Assert.Contains("open market://details?id=com.example.bowling", log.ToString());
        Assert.Contains("open http://play.google.com/store/apps/developer?id=Example+Studio", log.ToString());
    }

    [Fact]
    public void ExitAndEscapeShowTheExitAd()
    {
        Start();
        // Both the exit button and a 0.1 s Escape ask for the interstitial, so exactly two such
        // log lines must appear.
        Do("tap 471 416", "key Escape 0.1");

        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("AppBrain.GetAds().MaybeShowInterstitial(True)")));
    }

    [Fact]
    public void SoundToggleIsSavedAndMutesTheGame()
    {
        Start();
        Assert.Contains("sprite soundoff.png", Do("tap 736 418"));
        // A practice game with sound off passes help, a roll and 3 s of rolling; no log line
        // containing "sound " may appear, and Quit must save soundEnable=0.
        Do("tap 547 222", "tap 10 10", "key Space 0.1", "wait 3");
        Host.Quit();

        Assert.DoesNotContain("sound ", log.ToString());
        Assert.Contains("soundEnable=0", File.ReadAllText(settings));
    }

    [Fact]
    public void DraggingTheBallOrArrowKeysAim()
    {
        Practice();
        Do("drag 400 240 300 240 1");
        // A 100-pixel drag to the left moves the ball to about x = -0.1, about 0.001 per pixel.
        Assert.InRange(Ball.transform.position.x, -0.11f, -0.09f);

        // Holding RightArrow for 0.5 s moves the ball about 0.3, from -0.1 to 0.2, without
        // changing z.
        Do("key RightArrow 0.5");
        Assert.InRange(Ball.transform.position.x, 0.19f, 0.21f);
        Assert.Equal(0, Ball.transform.position.z);
    }

    [Fact]
    public void SpaceOrAQuickUpwardFlickRolls()
    {
        Practice();
        Do("key Space 0.1");
        Assert.InRange(Ball.rigidbody.velocity.z, 16, 18);

        Practice();
        Do("drag 400 240 400 100 0.2");
        // The flick is checked as momentum, speed times mass, so the expected range does not
        // depend on the ball's mass.
        Assert.InRange(Ball.rigidbody.velocity.z * Ball.rigidbody.mass, 63, 64);
        Assert.Contains("sound roll", log.ToString());
    }

    [Fact]
    public void TouchingAScreenHalfHooksTheRollingBall()
    {
        Practice();
        Do("key Space 0.1", "drag 100 240 100 240 0.5");

        // A touch on the left half during the roll must push the sideways speed below -0.5.
        Assert.True(Ball.rigidbody.velocity.x < -0.5f);

        Practice();
        Do("key Space 0.1", "drag 700 240 700 240 0.3");
        float hooked = Ball.rigidbody.velocity.x;
        Do("drag 100 240 100 240 0.3");
        // After a hook from the right half, a touch on the left half may only lower the sideways
        // speed.
        Assert.True(Ball.rigidbody.velocity.x <= hooked);
    }

    [Fact]
    public void EndOfRollCountsKnockedPinsKeepsTheStandingOnesAndResetsTheRack()
    {
        Practice();
        var screen = Do("key Space 0.1", "wait 20");
        int knocked = Game.players[0].ballScores[0].ball[0];

        // After 20 s the first ball's count lies between 1 and 9; it shows as text, and after Next
        // only the pins left standing stay active.
        Assert.InRange(knocked, 1, 9);
        Assert.Contains("text " + knocked, screen);
        Assert.Contains("sprite next.png", screen);
        Do("tap 675 413");
        Assert.Equal(10 - knocked, Game.pins.Count(p => p.activeSelf));

        Do("key Space 0.1", "wait 20", "tap 675 413");
        // The second ball ends the frame, so all 10 pins come back and currentFrame moves to 1.
        Assert.Equal(10, Game.pins.Count(p => p.activeSelf));
        Assert.Equal(1, Game.players[0].currentFrame);
    }

    [Fact]
    public void StrikeAndSpareShowTheirEffectsThenTheScoreboard()
    {
        Practice();
        Topple(10);
        // A strike shows strikeX.png within 0.1 s, strike.png by 1.1 s, and by 2.1 s the
        // scoreboard with its three buttons; Knock waits 2.5 s for this.
        Assert.Contains("sprite strikeX.png", Do("wait 0.1"));
        Assert.Contains("sprite strike.png", Do("wait 1"));
        var screen = Do("wait 1");
        Assert.DoesNotContain("strike", screen);
        Assert.Contains("sprite next.png", screen);
        Assert.Contains("sprite replay.png", screen);
        Assert.Contains("sprite quit.png", screen);
        Assert.Contains("sound strike", log.ToString());

        Do("tap 675 413");
        Knock(4);
        // Balls of 4 and then 6 make a spare, whose slash shows 1.1 s later.
        Topple(6);
        Assert.Contains("sprite spareSlash.png", Do("wait 1.1"));
        Assert.Contains("sound spare", log.ToString());
    }

    [Fact]
    public void ReplayPlaysTheLastBallThenReturnsToTheScoreboard()
    {
        Practice();
        Do("key Space 0.1", "wait 20");
        var end = Ball.transform.position;

        var screen = Do("tap 400 413", "wait 1");
        Assert.DoesNotContain("sprite next.png", screen);
        Assert.True(Ball.rigidbody.isKinematic);
        // In replay the ball is kinematic and, one second in, is still behind the z where it came
        // to rest.
        Assert.True(Ball.transform.position.z < end.z);

        // After 15 s more the replay is over and the Next button is back.
        Assert.Contains("sprite next.png", Do("wait 15"));
        Assert.False(Game.isReplay);
    }

    [Fact]
    public void HelpShowsOnTheFirstRollHidesOnATapAndReturnsByItsButton()
    {
        Start();
        // Help shows here because no saved gameCount means this is the first game.
        Assert.Contains("sprite help1.png", Do("tap 547 222"));

        // The tap at 10 10 hides help1.png and leaves the help.png button, which brings the first
        // help page back.
        var screen = Do("tap 10 10");
        Assert.DoesNotContain("sprite help1.png", screen);
        Assert.Contains("sprite help.png", screen);

        Assert.Contains("sprite help1.png", Do("tap 757 43"));
    }

    [Fact]
    public void EndOfGameShowsTheWinnersCup()
    {
        Practice();
        // Twelve strikes make a perfect game: one in each of ten frames plus the tenth frame's two
        // bonus balls.
        Knock(Enumerable.Repeat(10, 12).ToArray());

        var screen = Do("wait 1");
        Assert.Contains("sprite winner.png", screen);
        Assert.DoesNotContain("sprite next.png", screen);
        Assert.Contains("sound winner", log.ToString());
    }

    [Fact]
    public void SkillzSubmitReportsTheFinalScoreAndWaits()
    {
        Start("gameCount=1");
        Do("tap 547 62", "load bowling");
        // Eleven strikes through Knock and a twelfth through Topple end a 300 game without tapping
        // Next, so the submit button takes Next's place.
        Knock(Enumerable.Repeat(10, 11).ToArray());
        Topple(10);

        Assert.Contains("sprite submit.png", Do("wait 2.5"));
        Assert.StartsWith("[beforeSkillzLevel]", Do("tap 675 413"));
        Assert.Contains("Skillz.ReportFinalScore({score=300})", log.ToString());
        Assert.DoesNotContain("AbortGame", log.ToString());
    }

    [Fact]
    public void SkillzGetsStatsAfterEachBallAndAnAbortWhenLeftUnfinished()
    {
        Start("gameCount=1");
        Do("tap 547 62", "load bowling");
        Knock(3, 4, 10);

        // Stats go out after each ball with the total so far and the next ball's place: 3 leaves
        // frame 0 ball 1, 4 closes the frame at 7, and the strike adds 10 for 17.
        Assert.Contains("Skillz.ReportStats(3, {frame=0, ball=1})", log.ToString());
        Assert.Contains("Skillz.ReportStats(7, {frame=1, ball=0})", log.ToString());
        Assert.Contains("Skillz.ReportStats(17, {frame=2, ball=0})", log.ToString());
        Do("key Escape 0.1");
        Assert.Contains("Skillz.AbortGame()", log.ToString());
    }

    [Fact]
    public void QuitAbortAndEscapeReturnToTheMenu()
    {
        Practice();
        Topple(3);
        // Quit on the scoreboard, Escape during play, and abort in a multiplayer game, where
        // abort.png replaces quit, all return to the menu.
        Assert.StartsWith("[menu]", Do("tap 125 413"));

        Assert.StartsWith("[menu]", Do("tap 547 222", "key Escape 0.1"));

        Do("tap 547 62", "load bowling");
        Topple(3);
        Assert.Contains("sprite abort.png", Do("wait 0.1"));
        Assert.StartsWith("[menu]", Do("tap 125 413"));
    }

    [Fact]
    public void PinsAndGuttersSound()
    {
        Practice();
        Do("key Space 0.1", "wait 20", "tap 675 413");
        Assert.Contains("sound pinhit", log.ToString());

        // Holding LeftArrow for 1 s after the roll starts steers the ball into the gutter.
        Do("key Space 0.1", "key LeftArrow 1");
        Assert.Contains("sound gutter", log.ToString());
    }

    [Fact]
    public void ReflectionsMirrorTheBall()
    {
        Practice();
        Do("drag 400 240 300 240 1");

        var mirror = GameObject.Find("BallReflection").transform.position;
        Assert.Equal(Ball.transform.position.x, mirror.x);
        // The reflection mirrors the ball in the plane y = 0: it has the same x and the negated y.
        Assert.Equal(-Ball.transform.position.y, mirror.y);
    }

    [Fact]
    public void GameCountIsSaved()
    {
        Start();
        Do("tap 547 222", "key Escape 0.1");
        // Even a game left with Escape is counted and saved, so starting again from that file
        // skips help.
        Assert.Contains("gameCount=1", File.ReadAllText(settings));

        Program.Start(settings);
        Assert.DoesNotContain("help1.png", Do("tap 547 222"));
    }
}
