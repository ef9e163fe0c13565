/*
 * Streams debug messages from the game: setting message writes it to the log.
 */
using UnityEngine;

public class DebugStreamer
{
    public static string message
    {
        set
        {
            Debug.Log(value);
        }
    }
}
