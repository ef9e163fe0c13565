// Drives the game as the start does: the example's levels, the stand-in's frame loop and the
// example's input commands. The game and the engine keep static state, so tests run one at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static StringWriter log;
    public static string settings;

    /// <summary>Starts on the menu, as a new process would, with the given saved settings.</summary>
    public static string Start(string savedSettings = "")
    {
        mainmenu.soundEnable = true;
        log = new StringWriter();
        System.Console.SetOut(log);
        settings = Path.GetTempFileName();
        File.WriteAllText(settings, savedSettings);
        Program.Start(settings);
        return Program.Show();
    }

    /// <summary>A one-player game past its first game, so that no help covers the lane.</summary>
    public static void Practice()
    {
        Start("gameCount=1");
        Do("tap 547 222");
    }

    public static string Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
        return Program.Show();
    }

    public static BowlingGame Game => GameObject.Find("Game").GetComponent<BowlingGame>();
    public static GameObject Ball => Game.ball;

    /// <summary>Pushes n standing pins off the lane and ends the roll.</summary>
    public static void Topple(int n)
    {
        foreach (var pin in Game.pins.Where(p => p.activeSelf).Take(n))
        {
            pin.transform.position += new Vector3(3, 0, 0);
        }
        Game.ChangeState(EndRollState.Instance);
    }

    /// <summary>Topples n pins, waits out the effects and taps Next.</summary>
    public static void Knock(params int[] counts)
    {
        foreach (int n in counts)
        {
            Topple(n);
            Do("wait 2.5", "tap 675 413");
        }
    }
}
