/*
 * Plays a gutter sound when the ball touches this object before any pin has been hit, stopping the
 * game's current audio first.
 */
using UnityEngine;

public class Gutter : MonoBehaviour 
{
    BowlingGame bowlingGame;
	// Use this for initialization
	void Start () 
    {
        bowlingGame = GameObject.Find("Game").GetComponent<BowlingGame>();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        if (bowlingGame.hitPin == false && collision.gameObject == bowlingGame.ball)
        {
            bowlingGame.audio.Stop();
            // The int overload of Range excludes 3, so one of the first three gutter sounds plays.
            bowlingGame.audio.PlayOneShot(bowlingGame.gutterSounds[UnityEngine.Random.Range(0, 3)]);
        }
    }
}
