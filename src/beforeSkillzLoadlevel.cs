/*
 * Returns to the "menu" scene a quarter second after the app resumes from a pause, as it does when
 * the player comes back from an external activity.
 */
using UnityEngine;

public class beforeSkillzLoadlevel : MonoBehaviour
{
    bool startTimer = false;
    float timer;

    void Update()
    {
        if (startTimer)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                startTimer = false;
               
                Application.LoadLevel("menu");
            }
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            startTimer = true;
            timer = 0.25f;
        }
    }
}
