/*
 * Drives the game the way a player would, by clicking buttons by name and letting game time pass
 * in 0.1 s frames, then reads the outcome from Mother's static fields and from the named objects
 * that are shown. Each test gets a freshly loaded scene 0 and an empty save folder from the Game
 * base class. Most tests call Hatch first, which leaves a Baby on the gameplay screen about 14 s
 * into the game clock. Later times are traced from that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, played through the start's scene 0.
public class JobTests : Game
{
    [Fact]
    public void NewPetHatchesIntoABabyAfterTenSeconds()
    {
        Click("FirstTime");
        Assert.True(Shown("Egg"));
        // At 9.5 s the egg has not hatched; by 10.5 s it has. The baby's appearance is 2 or 3, and
        // the first Grow is due at 86410 s, one day after the 10 s hatch.
        Wait(9.5f);
        Assert.Equal(Pet.LifeCycle.Egg, pet.lifeStage);
        Wait(1);
        Assert.Equal(Pet.LifeCycle.Baby, pet.lifeStage);
        Assert.Contains(pet.appearance, new[] { 2, 3 });
        Assert.Equal(22, Mother.instance.emitter.lastEmitted);
        Assert.False(Shown("Gameplay"));
        Wait(3);
        // Gameplay appears about 13 s after the click, together with the clone of the matching
        // pet.
        Assert.True(Shown("Gameplay") && Shown("Pet " + pet.appearance + "(Clone)"));
        Assert.False(Shown("Egg"));
        Assert.Contains(Mother.scheduledEvents, e => e.eventType == GameEvent.EventType.Grow && e.scheduledTime.TotalSeconds() == 86410);
    }

    [Fact]
    public void DigestionStartsAtTwentySecondsAndLeavesADropping()
    {
        Hatch();
        // Hatch's 14 s plus 6.5 s puts the clock at 20.5 s, past the first digestion at 20 s. The
        // stomach drops from 2 to 1, and the next Digest is due at 3620 = 20 + 3600.
        Wait(6.5f);
        Assert.Equal(1, pet.getStomach());
        Assert.Equal(1, Mother.poopStage);
        Assert.True(Mother.canDiscipline);
        Assert.Equal("Poop 1", Find<SpriteRenderer>("Poop").sprite.name);
        Assert.Contains(Mother.scheduledEvents, e => e.eventType == GameEvent.EventType.Digest && e.scheduledTime.TotalSeconds() == 3620);
    }

    [Fact]
    public void FeedOpensTheFeedScreenAndAMealFeeds()
    {
        Hatch();
        Click("Feed");
        // Feed toggles the screen: the first press opens it and the second closes it, so the third
        // press is needed to open it again.
        Click("Feed");
        Assert.False(Shown("FeedScreen"));
        Click("Feed");
        Assert.True(Shown("FeedScreen"));
        Click("Meal");
        // The meal takes the stomach from 2 to 5 and happiness from 1 to 4, then closes the screen
        // and returns Mother to Wait.
        Assert.Equal(5, pet.getStomach());
        Assert.Equal(4, pet.getHappiness());
        Assert.False(Shown("FeedScreen"));
        Assert.Equal(Mother.MotherState.Wait, Mother.currentState);
    }

    [Fact]
    public void BrushingCheersThePetAndBobsTheButton()
    {
        Hatch();
        Click("Brush");
        // Happiness goes from 1 to 2, and the button's bob stops again within 2.1 s.
        Assert.Equal(2, pet.getHappiness());
        Assert.True(Find<SimpleBob>("Brush").animate);
        Wait(2.1f);
        Assert.False(Find<SimpleBob>("Brush").animate);
    }

    [Fact]
    public void FlushingClearsTheDroppingsForHappiness()
    {
        Hatch();
        // At 20.5 s there is one dropping, which the flush clears; discipline stops being offered.
        Wait(6.5f);
        Click("Toilet");
        Assert.Equal(0, Mother.poopStage);
        Assert.Equal(1, pet.getHappiness());
        Assert.False(Mother.canDiscipline);
    }

    [Fact]
    public void DisciplineIsOfferedAfterADroppingAndTakenOnce()
    {
        Hatch();
        Click("Feed");
        Click("Meal");
        Assert.False(Shown("Discipline"));
        // Discipline is hidden until the dropping at 20 s makes it available. One press leaves
        // happiness at 2 and discipline at 1, and the button hides again within 2.2 s.
        Wait(6.5f);
        Assert.True(Shown("Discipline"));
        Click("Discipline");
        Assert.Equal(2, pet.getHappiness());
        Assert.Equal(1, pet.getDiscipline());
        Wait(2.2f);
        Assert.False(Shown("Discipline"));
    }

    [Fact]
    public void AnUndisciplinedPetThrowsATantrumOnTheWaitScreen()
    {
        Hatch();
        Click("Feed");
        Click("Meal");
        Wait(6.5f);
        Click("Toilet");
        // The dropping is flushed without disciplining the pet; 10 s later the pet's clone has
        // been triggered "Sad", discipline is open again, and the Hunger sound has played.
        Wait(10);
        Assert.Equal("Sad", Find<Animator>("Pet " + pet.appearance + "(Clone)").lastTrigger);
        Assert.True(Mother.canDiscipline);
        Assert.Equal("Hunger", Mother.instance.bb.lastOneShot.name);
    }

    [Fact]
    public void WithAnAlertUpTheAlertSoundPlaysInsteadOfATantrum()
    {
        Hatch();
        // 17 s after hatching, with no food given, the alert is up: the pet's clone gets no
        // trigger, but the Hunger sound still plays.
        Wait(17);
        Assert.Null(Find<Animator>("Pet " + pet.appearance + "(Clone)").lastTrigger);
        Assert.Equal("Hunger", Mother.instance.bb.lastOneShot.name);
    }

    [Fact]
    public void StatusShowsTheValuesAsNumbersAndBars()
    {
        Hatch();
        Click("Status");
        // One frame lets the screen fill in: stomach 2, happiness 1 and discipline 0, shown both
        // as lines of text and as fill-bar sprites of the same numbers.
        Wait(0.1f);
        Assert.Equal("2\n1\n0", Find<StatusHelper>("StatusScreen").values.text);
        Assert.Equal(new[] { "fill-bar_2", "fill-bar_1", "fill-bar_0" },
            new[] { "StomachBar", "HappinessBar", "DisciplineBar" }.Select(b => Find<Image>(b).sprite.name));
        Click("Toggle");
        Assert.True(Shown("Values") && !Shown("Bars"));
        // A second Status press closes the screen and shows the pet again.
        Click("Status");
        Assert.False(Shown("StatusScreen"));
        Assert.True(Shown("Pet"));
    }

    [Fact]
    public void TheCardGameRevealsWinsOrLosesAndClears()
    {
        Hatch();
        Click("Cards");
        Click("LeftCard");
        // After 1.1 s the left card is revealed: a Life card raises happiness from 1 to 2,
        // otherwise it falls to 0. The right card always shows the other face.
        Wait(1.1f);
        string left = Find<Image>("LeftCard").sprite.name;
        Assert.Equal(left == "Life card" ? 2 : 0, pet.getHappiness());
        Assert.Equal(left == "Life card" ? "Death card" : "Life card", Find<Image>("RightCard").sprite.name);
        // Three seconds later the game has closed, its cards are turned back, and Mother is in
        // Wait again.
        Wait(3);
        Assert.False(Shown("CardGame"));
        Assert.Equal("Back card", Mother.instance.cardGameObj.transform.Find("LeftCard").GetComponent<Image>().sprite.name);
        Assert.Equal(Mother.MotherState.Wait, Mother.currentState);
    }

    [Fact]
    public void MusicStopsThenPlaysTheNextTrackWrappingAfterTheLast()
    {
        Hatch();
        AudioSource music = Mother.instance.bb;
        string played = "";
        for (int press = 0; press < 6; press++)
        {
            Click("Music");
            played += (music.isPlaying ? music.clip.name : "stopped") + (Mother.instance.musicOverlay.enabled ? " overlay," : ",");
        }
        // Track 1 plays from the build. The presses alternate between stopping with the overlay on
        // and starting the next track, so after Track 3 comes Track 1.
        Assert.Equal("stopped overlay,Track 2,stopped overlay,Track 3,stopped overlay,Track 1,", played);
    }

    [Fact]
    public void GrowthNeedsAHappyFedDisciplinedHealthyPet()
    {
        Hatch();
        int baby = pet.appearance;
        pet.setHappiness(8);
        pet.setStomach(8);
        pet.setDiscipline(2);
        // The clock is moved so the Grow event falls due. With these values the baby becomes a
        // Child whose appearance is twice the baby's or one more, for example 2 becoming 4 or 5.
        Mother.gameClock = new Timer(5, 0, 0, 1);
        Wait(6);
        Assert.Equal(Pet.LifeCycle.Child, pet.lifeStage);
        Assert.Contains(pet.appearance, new[] { baby * 2, baby * 2 + 1 });
        Assert.True(Shown("Pet " + pet.appearance + "(Clone)"));
        pet.setHappiness(7);
        // With happiness at 7 the pet does not grow, and Grow is scheduled again at 5 × 86400 +
        // 310 = 432310 s.
        Mother.gameClock = new Timer(5, 0, 0, 5);
        Wait(6);
        Assert.Equal(Pet.LifeCycle.Child, pet.lifeStage);
        Assert.Contains(Mother.scheduledEvents, e => e.eventType == GameEvent.EventType.Grow && e.scheduledTime.TotalSeconds() == 5 * 86400 + 310);
    }

    [Fact]
    public void AlertAndIllnessIconsFollowThePetsNeeds()
    {
        Hatch();
        // Straight after hatching, the alert is shown and the illness icon is not; a meal clears
        // the alert after one frame.
        Assert.True(Shown("Alert") && !Shown("Ill"));
        Click("Feed");
        Click("Meal");
        Wait(0.1f);
        Assert.False(Shown("Alert"));
        pet.illness = true;
        Wait(0.1f);
        Assert.True(Shown("Alert") && Shown("Ill"));
    }

    [Fact]
    public void QuittingOrPausingSavesAHatchedPetOnly()
    {
        // A quit with no pet, and a quit during the egg, both leave no save file; a pause after
        // the hatch writes one.
        Host.Send("OnApplicationQuit");
        Click("NewPet");
        Host.Send("OnApplicationQuit");
        Assert.False(Saved);
        Wait(14);
        Host.Send("OnApplicationPause", true);
        Assert.True(Saved);
    }

    [Fact]
    public void LoadingCatchesUpOnTheHoursAway()
    {
        Hatch();
        Click("Feed");
        Click("Meal");
        Mother.currentPalette = 2;
        // The save is stamped three hours earlier, so loading it replays the missed time.
        Mother.lastSystemTime = DateTime.Now.AddHours(-3);
        PPSerialization.Save(Saving.GetNewSaveData());
        Scene0.Load();
        // Reloading finds the save: LoadPet is offered, and palette index 2 appears on the camera
        // as "Palette 3".
        Assert.True(Shown("LoadPet") && !Shown("FirstTime"));
        Assert.Equal("Palette 3", Find<PaletteSwapLookup>("Camera").LookupTexture.name);
        Click("LoadPet");
        // The clock reaches 3 h. Digestions at 20, 3620 and 7220 s fall within it, taking the
        // stomach from 5 to 2 and leaving three droppings.
        Assert.Equal(3, Mother.gameClock.hours);
        Assert.Equal(2, pet.getStomach());
        Assert.Equal(3, Mother.poopStage);
        Assert.Equal("Day 1", TextOf("Day"));
        Assert.Equal("Welcome back", Mother.instance.LoadingButtonText.text);
        Assert.True(Shown("Gameplay") && Shown("Pet") && !Shown("StartMenu"));
        // A save that holds no events loads too, with nothing to replay.
        Mother.scheduledEvents.Clear();
        PPSerialization.Save(Saving.GetNewSaveData());
        Scene0.Load();
        Click("LoadPet");
        Assert.True(Shown("Gameplay") && !Shown("StartMenu"));
    }

    [Fact]
    public void ComingBackFromTheBackgroundReturnsToTheStartMenu()
    {
        Hatch();
        // Losing focus, pausing, resuming and regaining focus, in that order, sends the game back
        // to the start menu in the Start state.
        Host.Send("OnApplicationFocus", false);
        Host.Send("OnApplicationPause", true);
        Host.Send("OnApplicationPause", false);
        Host.Send("OnApplicationFocus", true);
        Assert.True(Shown("LoadPet") && !Shown("Gameplay"));
        Assert.Equal(Mother.MotherState.Start, Mother.currentState);
    }

    [Fact]
    public void APalettePickedOnTheStartMenuWrapsAndStaysAfterLoading()
    {
        Hatch();
        // Quitting saves the pet, so the reloaded scene offers LoadPet.
        Host.Send("OnApplicationQuit");
        Scene0.Load();
        for (int press = 0; press < 4; press++)
            Click("Paint");
        // With four palettes, four presses wrap back to index 0, which is "Palette 1". A fifth
        // press gives index 1, and that choice survives loading the pet.
        Assert.Equal("Palette 1", Find<PaletteSwapLookup>("Camera").LookupTexture.name);
        Assert.Equal(0, Find<Animator>("Paint").lastPlayed);
        Click("Paint");
        Click("LoadPet");
        Assert.Equal("Palette 2", Find<PaletteSwapLookup>("Camera").LookupTexture.name);
        Assert.Equal(1, Mother.currentPalette);
    }

    [Fact]
    public void TheWebsiteButtonOpensTheGamesAddress()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // OpenURL only writes "Opens " and the address to standard output, so the test captures
        // it. The finally block restores the console even if the click fails.
        Console.SetOut(output);
        try
        {
            Click("Website");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.StartsWith("Opens https://", output.ToString());
    }

    [Fact]
    public void AStarvedPetDiesAndTheCreditsWipeTheSave()
    {
        Hatch();
        // Saved first, so the test can check that the credits delete the save file.
        Host.Send("OnApplicationQuit");
        pet.setStomach(1);
        pet.setHappiness(0);
        // At 21.5 s the digestion at 20 s empties the stomach from 1. With happiness at 0 the pet
        // dies, the credits button replaces gameplay, and the music stops.
        Wait(7.5f);
        Assert.Equal(Mother.MotherState.Death, Mother.currentState);
        Assert.True(Shown("Credits") && !Shown("Gameplay"));
        Assert.False(Mother.instance.bb.isPlaying);
        Click("Credits");
        Assert.Equal("Scroll", Find<Animator>("CreditsRoll").lastTrigger);
        // After the 31.2 s roll, the save is gone and the reloaded scene offers FirstTime.
        Wait(31.2f);
        Assert.False(Saved);
        Assert.True(Shown("FirstTime"));
    }

    [Fact]
    public void GameOverStartsANewEggOnAFreshClock()
    {
        Hatch();
        int pets = Mother.pets;
        // Called directly: the clock restarts at 0, the pet count rises by one, and a new egg
        // hatches after 10.5 s as before.
        Mother.GameOver();
        Assert.Equal(Mother.MotherState.Egg, Mother.currentState);
        Assert.Equal(0, Mother.gameClock.TotalSeconds());
        Assert.Equal(pets + 1, Mother.pets);
        Assert.True(Shown("Egg") && !Shown("Pet"));
        Wait(10.5f);
        Assert.Equal(Pet.LifeCycle.Baby, pet.lifeStage);
    }

    [Fact]
    public void MissedEventsAreAllRun()
    {
        Click("NewPet");
        // Thirty days pass at once. One call works through every missed event, the hatch and a
        // digestion among them, and leaves two events scheduled.
        Mother.gameClock = new Timer(30, 0, 0, 0);
        Loading.HandleNextMissedEvent();
        Assert.Equal(Pet.LifeCycle.Baby, pet.lifeStage);
        Assert.Equal(1, pet.getStomach());
        Assert.Equal(0, Loading.MissedEventCount());
        Assert.Equal(2, Mother.scheduledEvents.Count);
    }

    [Fact]
    public void GameTimeTicksTheClockThroughAJob()
    {
        Mother.ResetMother();
        // No scene objects are needed beyond Mother's reset state. Three seconds of frames leave
        // the clock's seconds at 4, and an object named JobManager is shown.
        new GameObject("Clock").AddComponent<GameTime>();
        Wait(3);
        Assert.Equal(4, Mother.gameClock.seconds);
        Assert.True(Shown("JobManager"));
    }

    [Fact]
    public void TheDayBannerHidesAfterItsFuse()
    {
        Mother.ResetMother();
        Mother.AnnounceDay();
        Assert.Equal("Day 1", TextOf("Day"));
        // The banner's fuse of 3 hides it within 3.2 s.
        Wait(3.2f);
        Assert.False(Shown("Day"));
    }

    [Fact]
    public void TheDebugPanelListsThePet()
    {
        Hatch();
        // One frame lets the panel list Mother's state, the baby's age of 14 s, the Digest due at
        // 20 s, and that discipline is not yet possible.
        Wait(0.1f);
        string info = TextOf("Info");
        Assert.Contains("Mother---Wait", info);
        Assert.Contains(pet.appearance + ". Baby", info);
        Assert.Contains("age 0d 0h 0m 14s", info);
        Assert.Contains("0d 0h 0m 20s  will Digest", info);
        Assert.Contains("cannot Discipline", info);
    }

    [Fact]
    public void ScreenEffectsRunOnTheirTimers()
    {
        Hatch();
        pet.illness = true;
        Click("Brush");
        RectTransform brush = Find<RectTransform>("Brush");
        Wait(0.1f);
        Image alert = Find<Image>("Alert"), ill = Find<Image>("Ill");
        Func<object>[] effects = { () => brush.anchoredPosition.y, () => alert.enabled, () => ill.sprite.name };
        List<object>[] seen = effects.Select(e => new List<object> { e() }).ToArray();
        // Each effect's value is recorded only when it changes, starting from its first value.
        // Over 3 s, the brush bob moves up once and returns, while the flicker and the toggle,
        // with 0.5 s lengths, change a handful of times.
        for (int frame = 0; frame < 30; frame++)
        {
            Wait(0.1f);
            for (int i = 0; i < effects.Length; i++)
                if (!seen[i].Last().Equals(effects[i]()))
                    seen[i].Add(effects[i]());
        }
        Assert.Equal(new object[] { 0f, 1f, 0f }, seen[0]);
        Assert.InRange(seen[1].Count, 4, 7);
        Assert.InRange(seen[2].Count, 4, 7);
    }
}
