/*
 * Brings a saved game up to date at load. LoadSavedData restores state and visuals, then CatchUp
 * advances the game clock by the real time since Mother.lastSystemTime, replays hourly digestion,
 * tries one due Grow, and then either queues Death or announces the day. Everything runs on
 * Mother.scheduledEvents, a shared list that SortSchedule keeps ordered by time.
 * HandleNextMissedEvent then works through whatever is still due, one event per call through
 * DoScheduledEvent, and re-sorts after each.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Loading
{
    public static void LoadSavedData()
    {
        // Load comes first, so the next two steps see whatever it restores: the visualization
        // reads Mother.sPet.appearance and the palette reads Mother.currentPalette.
        PPSerialization.Load();
        Mother.instance.petObj.GetComponent<PetVis>().LoadVisualization();
        GameObject.Find("Camera").GetComponent<PaletteSwapLookup>().LookupTexture = Mother.instance.paletteRef.palettes[Mother.currentPalette];

        CatchUp();       
    }

    public static void CatchUp()
    {         
        
        //Check time
        double gap = DateTime.Now.Subtract(Mother.lastSystemTime).TotalSeconds;

        Debug.Log(gap.ToString() + " seconds to catch up");

        // The whole real-time gap goes into the seconds field, and the cast drops fractions, so a
        // 90.7-second gap adds 90. FixTime is called on the new timer before it replaces
        // Mother.gameClock.
        Timer catchupTimer = new Timer(Mother.gameClock.seconds + (int)gap, Mother.gameClock.minutes, Mother.gameClock.hours, Mother.gameClock.days);
            catchupTimer.FixTime();
        Mother.gameClock = catchupTimer;
        
        // Sorting puts the earliest events first, so the lookups below find the earliest of each type.
        SortSchedule();

        Debug.Log("Need to handle digestion");

        if(Mother.scheduledEvents == null)
        {
            Debug.LogError("schedule null");
        }
        else if (Mother.scheduledEvents.Count < 2)
        {
            Debug.LogError("No events");
        }
        // The earliest Digest event in the sorted list, or null when the schedule holds none.
        GameEvent ge = Mother.scheduledEvents.Find(o => o.eventType == GameEvent.EventType.Digest);

        if(ge != null)
        {
            Debug.Log("Digestion event found---" + ge.eventType.ToString());
        }

        Debug.Log("Game clock (seconds)---" + Mother.gameClock.TotalSeconds());

        // Each pass replays one hour of digestion on the same event, moving its time forward an
        // hour. The loop ends once that time passes the clock, and the event stays queued at its
        // new time. Without a Digest event nothing is replayed.
        while (ge != null && Mother.gameClock.TotalSeconds() >= ge.scheduledTime.TotalSeconds())
        {
            Debug.Log("Digesting at " + ge.scheduledTime.TotalSeconds());                
            // This is a quieter inline version of Pet.Digest. It plays no sound, adds no Digest
            // event and makes no Death check on each pass, and an empty stomach costs a Teen or
            // Adult no more than a younger pet. Example: a Teen with stomach 3 drops to 1, and an
            // ill pet with stomach 0 and happiness 0 loses 2 discipline.
            int stomachInt = Mother.sPet.getStomach();
            if (stomachInt > 0)
            {
                stomachInt--;
                if (Mother.sPet.lifeStage == Pet.LifeCycle.Adult || Mother.sPet.lifeStage == Pet.LifeCycle.Teen)
                {
                    stomachInt--;
                }
                if (Mother.sPet.illness)
                {
                    Mother.sPet.setHappiness(Mother.sPet.getHappiness() - 1);
                }
                Mother.sPet.setStomach(stomachInt);
            }            
            else
            {
                if (Mother.sPet.getHappiness() > 0)
                { 
                    int happyInt = Mother.sPet.getHappiness();
                    happyInt--;
                    if (Mother.sPet.illness)
                    {
                        happyInt--;
                    }
                    Mother.sPet.setHappiness(happyInt);                      
                }
                else
                {
                    int discInt = Mother.sPet.getDiscipline();
                    discInt--;
                    if (Mother.sPet.illness)
                    {
                        discInt--;
                    }
                    Mother.sPet.setDiscipline(discInt);

                }
            }

            Debug.Log(ge.scheduledTime.hours + " hours digest");
            
            // Replayed hours only poop when discipline is under 7 and the hour is 23 or 0 to 5.
            if(Mother.sPet.getDiscipline() < 7)
            {
                if(ge.scheduledTime.hours > 22 || ge.scheduledTime.hours < 6)
                {
                    Mother.sPet.Poop();
                }
            }                        
                        
            // Moving the event itself forward is what ends the loop. FixTime is called after the
            // raw increment, for example when hour 23 becomes 24.
            ge.scheduledTime.hours++;            
            ge.scheduledTime.FixTime();            
        }        

        //Check if grow event ready.
        if(Mother.sPet.lifeStage != Pet.LifeCycle.Adult)
        {
            // The earliest Grow event in the sorted list, or null when the schedule holds none.
            GameEvent growGe = Mother.scheduledEvents.Find(o => o.eventType == GameEvent.EventType.Grow);
            if (growGe != null && Mother.gameClock.TotalSeconds() >= growGe.scheduledTime.TotalSeconds())
            {                
                // This is the DoScheduledEvent growth test with illness also ruled out: happiness
                // must be full (8), stomach above 4 and discipline at least 1. If the test fails,
                // the event stays queued and due, so HandleNextMissedEvent later hands it to
                // DoScheduledEvent.
                if (Mother.sPet.getHappiness() == Pet.MAX_HAPPINESS && Mother.sPet.getStomach() > (Pet.MAX_STOMACH / 2) && Mother.sPet.getDiscipline() > 0 && Mother.sPet.illness == false)
                {					
                    // The due event is removed before Grow runs, because Grow appends the next
                    // Grow event unless the pet has just become an Adult.
                    Mother.scheduledEvents.Remove(growGe);				
					Mother.sPet.Grow();
                }                
            }
        }                       

        Debug.Log("Stomach " + Mother.sPet.getStomach() + ".  Happiness " + Mother.sPet.getHappiness() + ". Discipline " + Mother.sPet.getDiscipline());

        if (Mother.sPet.getStomach() < 1 && Mother.sPet.getHappiness() < 1 && Mother.sPet.getDiscipline() < 1)
        {
            // Death is set one second past the clock, so it is not yet due when CatchUp returns.
            Timer deathTimer = new Timer(Mother.gameClock.seconds + 1, Mother.gameClock.minutes, Mother.gameClock.hours, Mother.gameClock.days);
            Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Death, deathTimer));
        }
        else
        {
            Mother.AnnounceDay();
        }
        Mother.instance.LoadingButtonText.text = Mother.ORIG_LOAD_TEXT;
    }

    public static void SortSchedule()
    {
        // OrderBy is stable, so events with equal times keep their earlier order. Clearing and
        // refilling the list keeps the same object that DoScheduledEvent receives as its schedule.
        List<GameEvent> sorted = Mother.scheduledEvents.OrderBy(o => o.scheduledTime.TotalSeconds()).ToList();
        Mother.scheduledEvents.Clear();
        foreach (GameEvent eve in sorted)
        {
            Mother.scheduledEvents.Add(eve);
        }
    }

    public static int MissedEventCount()
    {
        // Counts events at or before the clock. With the clock at 100 s, events at 50, 100 and 150
        // give 2.
        int missedCount = 0;
        int gameTime = Mother.gameClock.TotalSeconds();
        for (int ev = 0; ev < Mother.scheduledEvents.Count; ev++)
        {
            int schedTime = Mother.scheduledEvents[ev].scheduledTime.TotalSeconds();
            if (gameTime >= schedTime)
            {
                missedCount++;
            }
        }
        return missedCount;
    }

    public static void HandleNextMissedEvent()
    {
        bool processed = false;
        int gameTime = Mother.gameClock.TotalSeconds();
        // Once one due event runs, processed stays true and later indices are skipped, so each
        // call handles one event. Because the list is sorted, that event is the earliest due one.
        for (int index = 0; index < Mother.scheduledEvents.Count; index++)
        {
            if (processed == false)
            {
                if (gameTime >= Mother.scheduledEvents[index].scheduledTime.TotalSeconds())
                {
                    DoScheduledEvent(Mother.scheduledEvents, index);
                    processed = true;
                    // Re-sorting places appended events, such as a Grow retry or the next Digest,
                    // in time order for the next call.
                    SortSchedule();
                }
                else
                {
                    Debug.Log("Future event remains");
                }
            }
        }

        if (MissedEventCount() > 0)
        {
            HandleNextMissedEvent();

        }

    }

    /// <summary>
    /// Runs one event, then removes it by index. Grow and Digest only append, so the index still
    /// points at it; Death empties the whole schedule instead.
    /// </summary>
    public static void DoScheduledEvent(List<GameEvent> schedule, int index)
    {
        if (schedule[index].eventType == GameEvent.EventType.Grow)
        {
            if (Mother.sPet.lifeStage == Pet.LifeCycle.Egg)
            {
                Mother.instance.emitter.Emit(66);
                Mother.instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Win));
                Mother.sPet.Grow();
            }
            else if (Mother.sPet.getHappiness() == Pet.MAX_HAPPINESS && Mother.sPet.getStomach() > (Pet.MAX_STOMACH / 2) && Mother.sPet.getDiscipline() > 0)
            {
                Mother.instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Grow));
                Mother.instance.emitter.Emit(22);
                Mother.sPet.Grow();
            }
            else
            {
                // A failed growth retries one minute past the game clock, measured from the clock
                // and not from the event's own time.
                Timer retryTimer = new Timer(Mother.gameClock.seconds, Mother.gameClock.minutes + 1, Mother.gameClock.hours, Mother.gameClock.days);
                schedule.Add(new GameEvent(GameEvent.EventType.Grow, retryTimer));
            }
        }
        else if (schedule[index].eventType == GameEvent.EventType.Digest)
        {
            Mother.sPet.Digest();
        }
        else if (schedule[index].eventType == GameEvent.EventType.Death)
        {
            Mother.scheduledEvents.Clear();
            Mother.GoToDeath();
            // Returning here skips RemoveAt, which would throw ArgumentOutOfRangeException on the
            // now empty list.
            return;
        }
        schedule.RemoveAt(index);
    }
}
