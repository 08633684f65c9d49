/*
 * Holds two clip arrays and hands out clips from sampleBank by index.
 */
using UnityEngine;

public class Boombox : MonoBehaviour
{
    public enum SampleRef
    {
        Empty,
        Hunger,
        Lose,
        Win,
        Discipline,
        Grow,
        Flush,
        Digest,
        Brush,
        Clipboard,
        Eat
    }

	public AudioClip[] playlist;
    public AudioClip[] sampleBank;


    public static AudioClip GetSample(int sampleNo)
    {
        // Searches for the object named Mother on every call, then indexes sampleBank directly;
        // callers pass SampleRef values cast to int.
        return GameObject.Find("Mother").GetComponentInChildren<Boombox>().sampleBank[sampleNo];
    }
}
