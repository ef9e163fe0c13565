// The rules the jobs rest on: scoring, the scoreboard's marks, the flick, the aim's bounds, turn
// order and the state machine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using static Play;

/// <summary>
/// Checks the game's rules directly: Bowl feeds pin counts into the first player's AddBallScore
/// without any roll, and Marks reads the first scoreboard's private ballPoints texts by reflection.
/// Other tests drive drags and Next taps through Play, and a recording state checks the order of
/// Enter, Execute and Exit calls in the generic state machine.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Counts go straight into the scorer, so no ball rolls; the player is returned so its totals
    /// can be read.
    /// </summary>
    static BowlingPlayer Bowl(params int[] balls)
    {
        var player = Game.players[0];
        foreach (int pins in balls)
        {
            player.AddBallScore(pins);
        }
        return player;
    }

    static string[] Marks() =>
        ((UITextInstance[])typeof(ScoreBoard).GetField("ballPoints", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Game.m_gui.scoreBoards[0])).Select(t => t.text).ToArray();

    [Fact]
    public void SparesAndStrikesScoreTheirBonusBalls()
    {
        Practice();
        var player = Bowl(3, 4, 5, 5, 10, 2, 1);

        // 3+4 = 7; the spare 5+5 plus the next 10 gives 20, so 27; the strike plus 2 and 1 gives
        // 13, so 40; then 2+1 gives 43.
        Assert.Equal(new[] { 7, 27, 40, 43 }, new[] { 1, 2, 3, 4 }.Select(player.GetScore));
    }

    [Theory]
    [InlineData(new[] { 3, 4 }, 7)]
    [InlineData(new[] { 5, 5, 2 }, 12)]
    [InlineData(new[] { 10, 3, 4 }, 17)]
    public void TheTenthFrameGetsItsBonusBallsThenTheGameEnds(int[] tenth, int score)
    {
        Practice();
        // Eighteen zeros fill frames one to nine, so the given balls all fall in the tenth frame,
        // and the game may end only after its last ball.
        Bowl(new int[18]);
        Bowl(tenth.SkipLast(1).ToArray());
        Assert.False(Game.isEnd);

        Assert.Equal(score, Bowl(tenth.Last()).GetScore(-1));
        Assert.True(Game.isEnd);
    }

    [Fact]
    public void APerfectGameIs300()
    {
        Practice();
        Assert.Equal(300, Bowl(Enumerable.Repeat(10, 12).ToArray()).GetScore(-1));
    }

    [Fact]
    public void TheScoreboardMarksStrikesSparesAndMisses()
    {
        Practice();
        Bowl(10, 0, 10, 3, 0, 7, 3);

        // A strike leaves the frame's first box blank and puts X in the second; a 0 shows as - and
        // a spare's second ball as /.
        Assert.Equal(new[] { "", "X", "-", "/", "3", "-", "7", "/" }, Marks().Take(8));
    }

    [Fact]
    public void OnlyAQuickUpwardFlickRollsAndItsSpeedIsBounded()
    {
        Practice();
        // A slow upward drag and a quick downward drag both leave the ball still; a 240-pixel
        // flick in 0.05 s is held to a momentum of 109 to 110.
        Do("drag 400 240 400 100 1");
        Do("drag 400 240 400 400 0.2");
        Assert.Equal(0, Ball.rigidbody.velocity.z);

        Do("drag 400 240 400 0 0.05");
        Assert.InRange(Ball.rigidbody.velocity.z * Ball.rigidbody.mass, 109, 110);
    }

    [Fact]
    public void DraggingKeepsTheBallOnTheLane()
    {
        Practice();
        Do("drag 400 240 900 240 1");
        // Drags past either edge stop the ball at exactly 0.4 or -0.4.
        Assert.Equal(0.4f, Ball.transform.position.x);

        Do("drag 483 240 -400 240 1");
        Assert.Equal(-0.4f, Ball.transform.position.x);
    }

    [Fact]
    public void AStrikeEndsATurnAndTheLastFramesBonusBallsKeepIt()
    {
        Start("gameCount=1");
        Do("tap 547 142");
        Knock(10);
        Assert.Equal(1, Game.currentPlayerIndex);
        Knock(10);
        Assert.Equal(0, Game.currentPlayerIndex);

        // Sixteen more strikes take both players through frame nine; the first player's
        // tenth-frame bonus balls keep the turn, and only the third ball passes it on.
        Knock(Enumerable.Repeat(10, 16).ToArray());
        Knock(10, 10);
        Assert.Equal(0, Game.currentPlayerIndex);
        Knock(10);
        Assert.Equal(1, Game.currentPlayerIndex);
    }

    class Recorder : FSMState<List<string>>
    {
        readonly string name;

        public Recorder(string name) { this.name = name; }

        public override void Enter(List<string> calls) => calls.Add(name + " enter");
        public override void Execute(List<string> calls) => calls.Add(name + " execute");
        public override void Exit(List<string> calls) => calls.Add(name + " exit");
    }

    [Fact]
    public void TheStateMachineChangesAndReverts()
    {
        var calls = new List<string>();
        var machine = new FiniteStateMachine<List<string>>();
        machine.Configure(calls, new Recorder("a"));
        machine.Update();
        machine.ChangeState(new Recorder("b"));
        machine.RevertToPreviousState();
        machine.RevertToPreviousState();

        // Each revert returns to the state before the current one, a from b and then b from a, and
        // the single Update runs only a's Execute.
        Assert.Equal(new[] { "a enter", "a execute", "a exit", "b enter", "b exit", "a enter", "a exit", "b enter" }, calls);
    }
}
