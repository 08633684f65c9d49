/*
 * When enabled, starts a job that advances Mother's game clock once per second for as long as run
 * stays true.
 */
using UnityEngine;
using System.Collections;

public class GameTime : MonoBehaviour
{
    public bool run = true;

    void OnEnable()
    {
        Job.make(RunTimer(Mother.gameClock), true);
    }

    void OnDisable()
    {
    }

    public IEnumerator RunTimer(Timer t)
    {
        while (run)
        {
            t.Run();
            yield return new WaitForSeconds(1f);
        }
    }
}
