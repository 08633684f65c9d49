/*
 * Pairs an event type with the game-clock time it is scheduled for; the parameterless constructor
 * defaults to Digest with a new Timer.
 */
using UnityEngine;

[System.Serializable]
public class GameEvent
{
    public enum EventType
    {
        Grow,
        Digest,
        Death,
        Other
    }

    public EventType eventType;
    public Timer scheduledTime;

    public GameEvent()
    {
        eventType = EventType.Digest;
        scheduledTime = new Timer();
    }

    public GameEvent(EventType eType, Timer schedule)
    {
        eventType = eType;
        scheduledTime = schedule;
    }
}
