/*
 * Holds the pet's state: life stage, appearance index, birth time, and stomach, happiness and
 * discipline, each kept between 0 and 8 by its setter. Grow advances the stage, swaps the
 * appearance through GrowTable, reloads the visuals and schedules the next Grow. Digest drains the
 * stats in order, stomach, then happiness, then discipline. It queues Death when all three reach
 * zero and queues the next Digest an hour ahead. Poop raises the shared Mother.poopStage and makes
 * the pet ill once that stage is at its maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Pet
{
    public enum LifeCycle
    {
        Egg,
        Baby,
        Child,
        Teen,
        Adult
    }
    
    public LifeCycle lifeStage;
    public int appearance;
    public DateTime birthTime;
    
    public bool dead;

    /// <summary>
    /// A new pet starts with stomach 2, happiness 1 and discipline 0.
    /// </summary>
    int stomach = 2;
    int happiness = 1;
    int discipline;

    public bool illness;

    public const int MAX_STOMACH = 8;
    public const int MAX_HAPPINESS = 8;
    public const int MAX_DISCIPLINE = 8;

    const int BABY_LENGTH = 1;
    const int CHILD_LENGTH = 4;
    const int TEEN_LENGTH = 3;

    const int DIGEST_LENGTH = 1;

    public Pet()
    {

    }

    public int getStomach()
    {
        return stomach;
    }
    /// <summary>
    /// Each setter clamps to 0..MAX, so setStomach(-1) stores 0 and setStomach(10) stores 8, and
    /// callers can subtract without checks.
    /// </summary>
    public void setStomach(int val)
    {
        stomach = val;

        if (stomach < 0)
        {
            stomach = 0;
        }
        if(stomach > MAX_STOMACH)
        {
            stomach = MAX_STOMACH;
        }
    }

    public int getHappiness()
    {
        return happiness;
    }
    public void setHappiness(int val)
    {
        happiness = val;

        if (happiness < 0)
        {
            happiness = 0;
        }
        if (happiness > MAX_HAPPINESS)
        {
            happiness = MAX_HAPPINESS;
        }
    }

    public int getDiscipline()
    {
        return discipline;
    }
    public void setDiscipline(int val)
    {
        discipline = val;
        if(discipline < 0)
        {
            discipline = 0;
        }
        if(discipline > MAX_DISCIPLINE)
        {
            discipline = MAX_DISCIPLINE;
        }
    }

    public void Grow()
    {
        // Adds one to the stage's enum value, so Egg becomes Baby and Teen becomes Adult.
        int stage = (int)lifeStage;
        stage++;
        lifeStage = (LifeCycle)stage;
        appearance = GrowTable.LookupRelative(appearance);
        Mother.instance.petObj.GetComponent<PetVis>().LoadVisualization();

        // Every growth costs 1 discipline, and becoming a Teen costs 3, so 5 becomes 2.
        int newDiscipline = discipline - 1;
        if (lifeStage == LifeCycle.Teen)
        {
            newDiscipline -= 2;
        }
        setDiscipline(newDiscipline);

        // Length is the number of days until the next Grow: Baby 1, Child 4, Teen 3. Becoming an
        // Adult schedules no further Grow.
        int length = 0;
        if (lifeStage == LifeCycle.Baby)
        {
            birthTime = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
            length = BABY_LENGTH;
            Mother.currentState = Mother.MotherState.Wait;
            Mother.instance.eggObj.GetComponent<Animator>().SetTrigger("Hatch");
            // Pet is not a MonoBehaviour, so the coroutine runs on Mother.instance. It swaps the
            // egg for the pet after 3.2 s, giving the Hatch animation time to play.
            Mother.instance.StartCoroutine(RevealBaby(3.2f));
        }
        else if(lifeStage == LifeCycle.Child)
        {
            length = CHILD_LENGTH;
        }
        else if (lifeStage == LifeCycle.Teen)
        {
            length = TEEN_LENGTH;
        }
        
        if(lifeStage != LifeCycle.Adult)
        {
            Timer timer = new Timer(Mother.gameClock.seconds, Mother.gameClock.minutes, Mother.gameClock.hours, Mother.gameClock.days + length);
            timer.FixTime();
            Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Grow, timer));
        }                
    }

    public void Digest()
    {
        Mother.instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Digest), 0.6f);
        int stomachInt = getStomach();
        // Teen and Adult pets drain double, and illness adds one more. Example: an ill Adult with
        // stomach 0 and happiness 3 drops to happiness 0.
        if(stomachInt > 0)
        {
            stomachInt--;
            if(lifeStage == LifeCycle.Adult || lifeStage == LifeCycle.Teen)
            {
                stomachInt--;
            }
            setStomach(stomachInt);
            if (illness)
            {
                setHappiness(happiness - 1);
            }
        }
        else
        {
            if(happiness > 0)
            {
                setHappiness(happiness - 1);
                if (lifeStage == LifeCycle.Adult || lifeStage == LifeCycle.Teen)
                {
                    setHappiness(happiness - 1);
                }
                if (illness)
                {
                    setHappiness(happiness - 1);
                }
            }
            else
            {
                setDiscipline(discipline - 1);
                if (lifeStage == LifeCycle.Adult || lifeStage == LifeCycle.Teen)
                {
                    setDiscipline(discipline - 1);
                }
                if (illness)
                {
                    setDiscipline(discipline - 1);
                }
            }            
        }

        // The fields are checked after draining, and Death is queued one second past the clock.
        if(stomach < 1 && happiness < 1 && discipline < 1)
        {
            Timer deathTimer = new Timer(Mother.gameClock.seconds + 1, Mother.gameClock.minutes, Mother.gameClock.hours, Mother.gameClock.days);
            Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Death, deathTimer));
        }

        // Discipline is at most 8, so every Digest below 7 poops.
        if (getDiscipline() < 7)
        {
            
            Poop();

        }
        // The next Digest is set one hour after the current game clock, not after this event's
        // time.
        Timer digestTimer = new Timer(Mother.gameClock.seconds, Mother.gameClock.minutes, Mother.gameClock.hours + DIGEST_LENGTH, Mother.gameClock.days);
        Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Digest, digestTimer));                
    }

    public void Poop()
    {
        // When the stage is one below MAX_POOP_STAGE, a Teen or Adult reaches the maximum on the
        // first step and skips the second. A further call then sets illness.
        setHappiness(happiness - 1);
        if (Mother.poopStage < Mother.MAX_POOP_STAGE)
        {
            Mother.poopStage++;
        }
        else
        {
            illness = true;
        }        
        Mother.canDiscipline = true;
        if (Mother.poopStage < Mother.MAX_POOP_STAGE)
        {
            if(lifeStage == LifeCycle.Adult || lifeStage == LifeCycle.Teen)
            {
                Mother.poopStage++;
            }
        }
        
    }

    IEnumerator RevealBaby(float delay)
    {
        yield return new WaitForSeconds(delay);
        Mother.instance.petObj.SetActive(true);
        Mother.instance.eggObj.SetActive(false);
        Mother.instance.gameplayObjsDir.SetActive(true);
        yield return null;
    }
}
