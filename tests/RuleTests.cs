/*
 * xUnit tests that pin down the game rules by driving the static Mother state and the pet
 * inherited from Game directly, then reading back the results. The constructor resets Mother
 * before each test. Setters and stages are set first so each test starts from known numbers.
 * Several tests reuse a shared helper that arms a two-hour catch-up. The last test writes a
 * foreign type into the save file to check that loading rejects it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : Game
{
    /// <summary>
    /// A serializable type that the save does not expect, so loading it must fail rather than
    /// accept it.
    /// </summary>
    [Serializable]
    public class Outside { }

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset clears static Mother state left by
    /// the previous test.
    /// </summary>
    public RuleTests()
    {
        Mother.ResetMother();
    }

    [Fact]
    public void TimerCarriesUpToDaysAndClampsNegatives()
    {
        // Arguments run seconds, minutes, hours, days: 90 s gives 1 minute and leaves 30 s, 59+1
        // minutes roll into 24 hours, and that rolls into 1 day.
        Timer carried = new Timer(90, 59, 23, 0);
        Assert.Equal(new[] { 30, 0, 0, 1 }, new[] { carried.seconds, carried.minutes, carried.hours, carried.days });
        // Negative parts become zero rather than borrowing from the next unit, so the 2 days
        // survive unchanged.
        Timer negative = new Timer(-5, -1, -1, 2);
        Assert.Equal(new[] { 0, 0, 0, 2 }, new[] { negative.seconds, negative.minutes, negative.hours, negative.days });
        // 1 day, 2 h, 3 min and 4 s: 86400 + 7200 + 180 + 4 = 93784.
        Assert.Equal(93784, new Timer(4, 3, 2, 1).TotalSeconds());
    }

    [Fact]
    public void PetSettersClampToZeroAndTheirMaximum()
    {
        pet.setStomach(10);
        pet.setHappiness(-1);
        pet.setDiscipline(9);
        // Stomach and discipline cap at 8, and happiness cannot go below 0.
        Assert.Equal(new[] { 8, 0, 8 }, new[] { pet.getStomach(), pet.getHappiness(), pet.getDiscipline() });
    }

    [Fact]
    public void DigestionDrainsStomachThenHappinessThenDisciplineNeverBelowZero()
    {
        pet.lifeStage = Pet.LifeCycle.Teen;
        pet.setStomach(1);
        pet.setDiscipline(8);
        pet.Digest();
        Assert.Equal(0, pet.getStomach());
        pet.setHappiness(3);
        // With the stomach empty, a teen's digest takes 2 from happiness: 3 becomes 1.
        pet.Digest();
        Assert.Equal(1, pet.getHappiness());
        pet.Digest();
        Assert.Equal(new[] { 0, 0, 8 }, new[] { pet.getStomach(), pet.getHappiness(), pet.getDiscipline() });
        // Only once stomach and happiness are both empty does discipline fall, here from 8 to 6.
        pet.Digest();
        Assert.Equal(6, pet.getDiscipline());
        pet.lifeStage = Pet.LifeCycle.Baby;
        pet.illness = true;
        pet.setStomach(3);
        // A sick baby digesting from a stomach of 3 still leaves happiness at zero.
        pet.Digest();
        Assert.Equal(0, pet.getHappiness());
        pet.setStomach(0);
        pet.setDiscipline(1);
        pet.Digest();
        Assert.Equal(new[] { 0, 0, 0 }, new[] { pet.getStomach(), pet.getHappiness(), pet.getDiscipline() });
    }

    [Fact]
    public void APileAtTheTopStageMakesThePetIll()
    {
        pet.lifeStage = Pet.LifeCycle.Teen;
        Mother.poopStage = 3;
        // At a teen, one Poop moves stage 3 to 5 and allows discipline, but the pet is not yet
        // ill.
        pet.Poop();
        Assert.Equal(5, Mother.poopStage);
        Assert.True(Mother.canDiscipline);
        Assert.False(pet.illness);
        pet.Poop();
        Assert.True(pet.illness);
    }

    [Fact]
    public void GrowingCostsDisciplineThreeWhenEnteringTeenAndEndsAtAdult()
    {
        pet.lifeStage = Pet.LifeCycle.Child;
        pet.appearance = 4;
        pet.setDiscipline(5);
        // Entering Teen from Child takes 3 discipline (5 to 2), while the next step to Adult takes
        // only 1.
        pet.Grow();
        Assert.Equal(Pet.LifeCycle.Teen, pet.lifeStage);
        Assert.Equal(2, pet.getDiscipline());
        Assert.Single(Mother.scheduledEvents);
        pet.Grow();
        Assert.Equal(Pet.LifeCycle.Adult, pet.lifeStage);
        Assert.Equal(1, pet.getDiscipline());
        Assert.Single(Mother.scheduledEvents);
    }

    [Fact]
    public void FeedingCuresAtEightAndSkipsAFullPet()
    {
        Hatch();
        GameDisp feeder = Mother.instance.gameplayObjsDir.GetComponent<GameDisp>();
        pet.illness = true;
        pet.setStomach(5);
        pet.setHappiness(4);
        // Food choice 3 cures the illness and fills the stomach from 5 to 8 without changing
        // happiness.
        feeder.FoodChoiceButton(3);
        Assert.False(pet.illness);
        Assert.Equal(new[] { 8, 4 }, new[] { pet.getStomach(), pet.getHappiness() });
        // Clearing the last one-shot first means a null afterwards can only come from the refused
        // feed.
        Mother.instance.bb.lastOneShot = null;
        feeder.FoodChoiceButton(1);
        Assert.Null(Mother.instance.bb.lastOneShot);
    }

    [Fact]
    public void BrushingClearsATantrumAtADisciplineAndIsRefusedWhileIll()
    {
        Hatch();
        Mother.canDiscipline = true;
        pet.setDiscipline(3);
        // The brush spends the tantrum chance and takes discipline from 3 to 2.
        Mother.BrushPet();
        Assert.False(Mother.canDiscipline);
        Assert.Equal(new[] { 2, 2 }, new[] { pet.getDiscipline(), pet.getHappiness() });
        pet.illness = true;
        Mother.BrushPet();
        Assert.Equal(2, pet.getHappiness());
    }

    [Fact]
    public void NothingIsFlushedDuringTheCardGame()
    {
        Mother.currentState = Mother.MotherState.CardGame;
        Mother.poopStage = 2;
        // In the CardGame state, the flush leaves the pile at 2 and happiness at 1.
        Mother.FlushToilet();
        Assert.Equal(2, Mother.poopStage);
        Assert.Equal(1, pet.getHappiness());
    }

    [Fact]
    public void CatchUpDoublesTheStomachDrainForTeensAndDropsOnlyAtNight()
    {
        CatchUp(Pet.LifeCycle.Teen, 12);
        // A teen at noon loses 6 stomach in two hours, while a baby at 23:00 loses only 3 and
        // gains a pile of 3.
        Assert.Equal(new[] { 2, 0 }, new[] { pet.getStomach(), Mother.poopStage });
        Mother.ResetMother();
        CatchUp(Pet.LifeCycle.Baby, 23);
        Assert.Equal(new[] { 5, 3 }, new[] { pet.getStomach(), Mother.poopStage });
    }

    // Two hours away from a clock at the given hour, with a Digest due then and a Grow far off.
    static void CatchUp(Pet.LifeCycle stage, int hour)
    {
        pet.lifeStage = stage;
        pet.setStomach(8);
        Mother.gameClock = new Timer(0, 0, hour, 0);
        Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Digest, new Timer(0, 0, hour, 0)));
        // The Grow is due on day 5, so it stays outside the two-hour window being replayed.
        Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Grow, new Timer(0, 0, 0, 5)));
        // Setting the last system time two hours back gives the catch-up two hours to replay.
        Mother.lastSystemTime = DateTime.Now.AddHours(-2);
        Loading.CatchUp();
    }

    [Fact]
    public void AReplayThatMeetsADueDeathEndsOnTheDeathScreen()
    {
        pet.Grow();
        Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Digest, new Timer(20, 0, 0, 0)));
        Mother.scheduledEvents.Add(new GameEvent(GameEvent.EventType.Death, new Timer(25, 0, 0, 0)));
        // With the clock at 30 s, both the Digest at 20 s and the Death at 25 s are already due.
        Mother.gameClock = new Timer(30, 0, 0, 0);
        Loading.HandleNextMissedEvent();
        Assert.Equal(Mother.MotherState.Death, Mother.currentState);
        Assert.Empty(Mother.scheduledEvents);
        Assert.True(Shown("Credits"));
    }

    [Fact]
    public void ASaveHoldingAnOutsideTypeIsRefused()
    {
        // The file goes to the save's own path and name, so Load reads exactly this foreign
        // content.
        using (FileStream file = File.Create(Path.Combine(UnityEngine.Application.persistentDataPath, PPSerialization.FILE_NAME)))
            new BinaryFormatter().Serialize(file, new Outside());
        Assert.Throws<SerializationException>(() => PPSerialization.Load());
    }
}
