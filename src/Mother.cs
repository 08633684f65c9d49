/*
 * Mother runs a virtual-pet game as a singleton MonoBehaviour that holds static game state: the
 * screen state, the pet, a game clock and a list of scheduled events. While the state is neither
 * Start nor Death, Update advances the clock once per accumulated real second and fires any event
 * whose time matches the clock. Every 30 seconds in Wait, Update may also make the pet misbehave.
 * Static button handlers change the pet's stats and switch screens by toggling GameObjects and
 * setting currentState, which the other handlers check to decide what is allowed. ResetMother must
 * run before StartNewEgg because it creates the clock, event list and pet. Losing focus or pausing
 * saves, and regaining focus or resuming reloads scene 0.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mother : MonoBehaviour {
    public enum MotherState {
        Wait, Status, Feed, CardGame, Death, Start, Egg
    }
    /// <summary>
    /// Starts at Start. In Start and Death the clock, schedule and behaviour checks are all frozen,
    /// and the focus and pause handlers do not reload the scene.
    /// </summary>
    public static MotherState currentState = MotherState.Start;
    /// <summary>
    /// pets goes up by one for each egg StartNewEgg begins. poopStage is added to happiness when
    /// the toilet is flushed and is then zeroed.
    /// </summary>
    public static int pets, poopStage;
    public static int MAX_POOP_STAGE = 5;
    /// <summary>
    /// Set only by a tantrum in Behave. Brushing, flushing and disciplining all clear it, so each
    /// tantrum can be answered only once.
    /// </summary>
    public static bool canDiscipline;
    public AudioSource bb;
    public static int currentTrack;
    public PetRefClass petRef;
    public PaletteRefClass paletteRef;
    public static int currentPalette;
    public GameObject startMenuDir, gameplayObjsDir, eggObj, petObj, poopObj, DayObj;
    public Text LoadingButtonText;
    public static string ORIG_LOAD_TEXT = "Welcome back";
    public static string CURRENTLY_LOADING_TEXT = "Loading....";
    public ParticleSystem emitter;
    public GameObject alertObj, illObj, statusObj, feedObj, cardGameObj;
    public Image musicOverlay;
    public GameObject deathObj, creditsObj;
    /// <summary>
    /// Carries the real seconds not yet turned into clock ticks from one frame to the next.
    /// </summary>
    public static float oscillator;
    public static Timer gameClock;
    public static DateTime lastSystemTime;
    public static List<GameEvent> scheduledEvents;
    private bool runClock = true;
    private const float BEHAVIOR_INTERVAL = 30;
    /// <summary>
    /// Counts down only while the clock runs. It is reset to BEHAVIOR_INTERVAL only after Behave
    /// actually fires.
    /// </summary>
    private float behaviorCountdown = BEHAVIOR_INTERVAL;
    public static bool alert;
    public static Pet sPet;

    private static Mother _instance;
    /// <summary>
    /// Looks the Mother up in the scene on first use. If there is none, it creates a bare one and
    /// calls ResetMother; Inspector-assigned fields such as petObj or bb stay unassigned on a
    /// component created this way.
    /// </summary>
    public static Mother instance
    {
        get
        {
            // Unity's bool conversion also treats a destroyed object as missing, so the instance
            // is looked up again after a scene reload.
            if(!_instance)
            {
                _instance = FindObjectOfType(typeof(Mother)) as Mother;
                if(!_instance)
                {
                    GameObject obj = new GameObject("Mother");
                    _instance = obj.AddComponent<Mother>();
                    ResetMother();
                }
            }
            return _instance;
        }
    }

    void Update()
    {
        if(currentState == MotherState.Start || currentState == MotherState.Death) {
            runClock = false;
        }
        else{
            runClock = true;
        }

        if(runClock) {
            oscillator += Time.deltaTime;
            // Subtracting 1 rather than zeroing keeps the remainder. For example, 1.02 runs one
            // tick and leaves 0.02 toward the next second, so ticks do not drift with frame rate.
            if(oscillator >= 1) {
                gameClock.Run();
                oscillator -= 1;
            }
            CheckSchedule();
            if(currentState != MotherState.Death)
                behaviorCountdown -= Time.deltaTime;
            // If the countdown runs out outside Wait or while the pet is still an egg, it keeps
            // going negative. Behave then fires on the first frame all three conditions hold.
            if(behaviorCountdown < 0 && currentState == MotherState.Wait && sPet.lifeStage != Pet.LifeCycle.Egg) {
                Behave();
                behaviorCountdown = BEHAVIOR_INTERVAL;
            }
        }
        //Update parts of the Ui outside of clock section as they aren't affected
        if(sPet != null && sPet.appearance != 0)
            UpdateDisplays();
    }

    void Behave() {
        bool tantrum = false;
        //While the pet is a kid, they can mis-behave at random
        if(sPet.getDiscipline() < Pet.MAX_DISCIPLINE) {
            // The int overload of Range excludes its maximum, so rand lies in 0..discipline. At
            // discipline 0 to 2 a tantrum is certain; at 5 only 0, 1 or 2 of the six values hit,
            // which is 50%.
            int rand = UnityEngine.Random.Range(0, sPet.getDiscipline()+1);
            if(rand < 3) {
                tantrum = true;
            }
        }

        // An alert takes priority: only the hunger sound plays, and a rolled tantrum is dropped
        // without setting canDiscipline.
        if(alert)
            bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Hunger));
        else if(tantrum) {
            bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Hunger));
            instance.petObj.GetComponent<PetVis>().SetAnim("Sad");
            canDiscipline = true;
        }
    }

    void CheckSchedule() {
        if(currentState != MotherState.Death && scheduledEvents.Count > 0 ) {
            // CheckSchedule runs every frame, while the clock changes only once a second, so an
            // event matches on several frames. It fires only once because DoScheduledEvent removes
            // it.
            for(int i = 0; i < scheduledEvents.Count; i++) {
                if(gameClock.days == scheduledEvents[i].scheduledTime.days &&
                    gameClock.hours == scheduledEvents[i].scheduledTime.hours &&
                    gameClock.minutes == scheduledEvents[i].scheduledTime.minutes &&
                    gameClock.seconds == scheduledEvents[i].scheduledTime.seconds) {
                        DoScheduledEvent(i);
                }
            }
        }
    }

    /// <summary>
    /// Acts on the event by type, then removes it at index. A retry Grow is appended to the end, so
    /// this removal never touches the retry.
    /// </summary>
    void DoScheduledEvent(int index) {
        if(scheduledEvents[index].eventType == GameEvent.EventType.Grow) {
            // Hatching the egg is unconditional: the poop object is shown, 22 particles burst, the
            // win sound plays and the pet grows.
            if(sPet.lifeStage == Pet.LifeCycle.Egg) {
                instance.poopObj.SetActive(true);
                emitter.Emit(22);
                bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Win));
                sPet.Grow();
            }
            else {//There is generally a 5 min delay when a stage end comes up, but we still need to check pet state
                // Later growth needs maximum happiness, a stomach above 4, discipline above 0 and
                // no illness. Missing any one of these postpones the stage.
                if(sPet.getHappiness() == Pet.MAX_HAPPINESS && sPet.getStomach() > 4 &&
                sPet.getDiscipline() > 0 && sPet.illness == false) {
                    bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Grow));
                    emitter.Emit(22);
                    sPet.Grow();
                }//If it failed then set another check after 5 minutes
                else {
                    // Schedules another check five game minutes from now. minutes+5 is passed to
                    // Timer exactly as computed.
                    scheduledEvents.Add(new GameEvent(GameEvent.EventType.Grow,
                        new Timer(gameClock.seconds, gameClock.minutes+ 5, gameClock.hours, gameClock.days)));
                }
            }
        }
        else if(scheduledEvents[index].eventType == GameEvent.EventType.Digest) {
            sPet.Digest();
        }
        else if(scheduledEvents[index].eventType == GameEvent.EventType.Death) {
            GoToDeath();
        }
        scheduledEvents.RemoveAt(index);
    }

    /// <summary>
    /// Called every frame once the pet has a nonzero appearance. It checks activeInHierarchy before
    /// each SetActive, so the icons change only when the state they show differs.
    /// </summary>
    void UpdateDisplays() {
        if(currentState == MotherState.Start || currentState == MotherState.Death)
        {
            if(alertObj.activeInHierarchy) 
                alertObj.SetActive(false);
            if(illObj.activeInHierarchy) 
                illObj.SetActive(false);
        }
        else {
            /*We need to turn these off if we've fed the pet of course, but also when we transition stages
            because we immediately feed the pet afterwards and it won't otherwise turn off*/
            if(sPet.illness && !illObj.activeInHierarchy) 
                illObj.SetActive(true);
            else if(!sPet.illness && illObj.activeInHierarchy) 
                illObj.SetActive(false);

            // For example, a stomach of 2 sets alert. Behave then plays the hunger sound instead
            // of starting a tantrum.
            if(sPet.getStomach() < 3 || sPet.getHappiness() < 3 || sPet.illness)
                alert = true;
            else
                alert = false;

            if(alert && !alertObj.activeInHierarchy)
                alertObj.SetActive(true);
            else if(!alert && alertObj.activeInHierarchy)
                alertObj.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the clock, event list, pet, poop and track. currentState, pets, alert and
    /// currentPalette are left as they are. An existing list is cleared rather than replaced.
    /// </summary>
    public static void ResetMother() {
        poopStage = 0;
        canDiscipline = false;
        currentTrack = 0;

        gameClock = new Timer(0, 0, 0, 0);

        if(scheduledEvents != null)
            scheduledEvents.Clear();
        else
            scheduledEvents = new List<GameEvent>();

        sPet = new Pet();
    }

    /// <summary>
    /// Relies on ResetMother having created sPet, gameClock and scheduledEvents. Setting appearance
    /// to 1 makes Update start refreshing the alert and illness icons.
    /// </summary>
    public static void StartNewEgg() {
        instance.startMenuDir.SetActive(false);
        instance.eggObj.SetActive(true);
        currentState = MotherState.Egg;
        sPet.appearance = 1;
        pets++; 

        // Hatching is set 10 game seconds ahead and the first digestion 20 seconds ahead. The
        // seconds are added without carrying into minutes here.
        Timer hatchTime = new Timer(gameClock.seconds +10, gameClock.minutes, gameClock.hours, gameClock.days);
        scheduledEvents.Add(new GameEvent(GameEvent.EventType.Grow, hatchTime));
        Timer digestTime = new Timer(gameClock.seconds +20, gameClock.minutes, gameClock.hours, gameClock.days);
        scheduledEvents.Add(new GameEvent(GameEvent.EventType.Digest, digestTime));
    }

    /// <summary>
    /// Shows the loading text, loads the saved data, then shows the gameplay objects. Setting Wait
    /// last starts the clock in the next Update.
    /// </summary>
    public static void LoadPet() {
        string temp = instance.LoadingButtonText.text;
        instance.LoadingButtonText.text = CURRENTLY_LOADING_TEXT;
        Loading.LoadSavedData();
        instance.gameplayObjsDir.SetActive(true);
        instance.startMenuDir.SetActive(false);
        instance.petObj.SetActive(true);
        currentState = MotherState.Wait;
    }

    /// <summary>
    /// A single button stops the music if it is playing, otherwise it advances to the next track
    /// and plays it. The index is incremented before use, so the first play after a reset picks
    /// track 1.
    /// </summary>
    public static void ToggleMusic() {
        if(instance.bb.isPlaying) {
            instance.bb.Stop();
            instance.musicOverlay.enabled = true;
        }
        else{
            currentTrack++;
            Boombox bBox = instance.bb.GetComponent<Boombox>();
            // Wraps past the end of the playlist. With three clips, currentTrack 3 exceeds 2 and
            // becomes 0.
            if(currentTrack > bBox.playlist.Length-1) {
                currentTrack = 0;
                Debug.Log("Current track " + currentTrack);
            }
            instance.bb.clip = bBox.playlist[currentTrack];
            instance.bb.Play();
            instance.musicOverlay.enabled = false;
        }
    }

    /// <summary>
    /// Refused during a card game, after death or while ill. Any other screen returns to Wait
    /// first.
    /// </summary>
    public static void BrushPet() {
        if(currentState != MotherState.CardGame && currentState != MotherState.Death && !sPet.illness) {
            if(currentState != MotherState.Wait)
                GoToWait();
            // Brushing while a tantrum is pending rewards it: discipline goes down by one and the
            // chance is used up.
            if(canDiscipline) {
                canDiscipline = false;
                int discipline = sPet.getDiscipline();
                discipline--;
                sPet.setDiscipline(discipline);
            }

            int happiness = sPet.getHappiness();
            // Happiness rises by one, up to Pet.MAX_HAPPINESS.
            if(happiness < Pet.MAX_HAPPINESS) {
                happiness++;
                sPet.setHappiness(happiness);
            }
            instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Brush), 0.35f);
            instance.petObj.GetComponent<PetVis>().SetAnim("Happy");
        }    
    }

    /// <summary>
    /// Adds val to the stomach with no cap here and always ends by returning to Wait.
    /// </summary>
    public static void GiveFood(int val) {
        instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Eat), 0.6f);
        int stomach = sPet.getStomach();
        stomach += val;
        sPet.setStomach(stomach);
        /*Watch he doesn't run away, if he's not full/healthy, then increase happiness immediately by the
        same amount as the food we are giving*/
        int happiness = sPet.getHappiness();
        // The happiness bonus of val applies only while happiness is below 4.
        if(happiness < 4) {
            happiness += val;
            sPet.setHappiness(happiness);
        }
        // Uses the stomach value after adding val, so a meal that reaches Pet.MAX_STOMACH cures an
        // illness.
        if(sPet.illness && stomach >= Pet.MAX_STOMACH) {
            sPet.illness = false;
            Debug.Log("Cured illness");
        }

        instance.petObj.GetComponent<PetVis>().SetAnim("Happy");
        GoToWait();        
    }

    public static void FlushToilet() {
        //can't flush toilet during a card game
        if(currentState != MotherState.CardGame) {
            instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Flush), 0.6f);
            //If the poop stage is 0 you've already cleaned up (no additional penalty), otherwise when cleaning up increase happiness by number of stages
            if(poopStage > 0) {
                int happiness = sPet.getHappiness();
                happiness += poopStage;
                sPet.setHappiness(happiness);
                instance.petObj.GetComponent<PetVis>().SetAnim("Happy");
            }
            poopStage = 0;
        }

        // Runs even during a card game, so any flush attempt drops a pending tantrum.
        if(canDiscipline) {
            canDiscipline = false;
        }
    }

    /// <summary>
    /// Acts only while a tantrum is pending. Raising discipline narrows the tantrum roll in Behave,
    /// at the cost of one happiness point, which does not go below 0.
    /// </summary>
    public static void DisciplinePet() {
        if(currentState != MotherState.CardGame && 
            currentState != MotherState.Death && 
            currentState != MotherState.Status && canDiscipline) {

            canDiscipline = false;
            int happiness = sPet.getHappiness();
            if(happiness > 0) 
                happiness--;
            sPet.setHappiness(happiness);
            
            int discipline = sPet.getDiscipline();
            discipline++;
            sPet.setDiscipline(discipline);
            instance.petObj.GetComponent<PetVis>().SetAnim("Sad");
            instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Discipline), 0.8f);
        }
    }

    //The other screen objects handle their own buttons for simplicity, but the Wait button shows up in 2 separate screens
    public static void GoToWait() {
        // Has no state guard, so it also leaves CardGame and Death. It is the only transition
        // shown that can leave CardGame, since every other one refuses that state.
        instance.petObj.SetActive(true);
        instance.poopObj.SetActive(true);
        if(instance.statusObj.activeInHierarchy) instance.statusObj.SetActive(false);
        if(instance.feedObj.activeInHierarchy) instance.feedObj.SetActive(false);
        if(instance.cardGameObj.activeInHierarchy) instance.cardGameObj.SetActive(false);
        currentState = MotherState.Wait;
    }

    /// <summary>
    /// Acts as a toggle: calling it while on Status returns to Wait. It also hides the day banner.
    /// </summary>
    public static void GoToStatus() {
        if(currentState != MotherState.CardGame && currentState != MotherState.Death) {
            if(currentState != MotherState.Status) {
                instance.petObj.SetActive(false);
                instance.poopObj.SetActive(false);
                instance.statusObj.SetActive(true);
                instance.feedObj.SetActive(false);
                instance.cardGameObj.SetActive(false);
                if(instance.DayObj.activeInHierarchy) 
                    instance.DayObj.SetActive(false);
                instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Clipboard), 0.6f);
                currentState = MotherState.Status;
            }
            else {
                GoToWait();
            }
        }
    }

    /// <summary>
    /// Acts as a toggle like GoToStatus, but keeps the pet and poop visible behind the feed panel.
    /// </summary>
    public static void GoToFeed() {
        if(currentState != MotherState.CardGame && currentState != MotherState.Death) {
            if(currentState != MotherState.Feed) {
                instance.petObj.SetActive(true);
                instance.poopObj.SetActive(true);
                instance.statusObj.SetActive(false);
                instance.feedObj.SetActive(true);
                instance.cardGameObj.SetActive(false);
                currentState = MotherState.Feed;
            }
            else {
                GoToWait();
            }
        }
    }

    /// <summary>
    /// Hides the poop object but keeps the pet shown alongside the card game panel.
    /// </summary>
    public static void StartCardGame() {
        if(currentState != MotherState.CardGame && currentState != MotherState.Death) {
            instance.petObj.SetActive(true);
            instance.poopObj.SetActive(false);
            instance.statusObj.SetActive(false);
            instance.feedObj.SetActive(false);
            instance.cardGameObj.SetActive(true);
            currentState = MotherState.CardGame;
        }
    }

    /// <summary>
    /// Setting Death stops the clock and blocks the schedule, behaviour and most buttons. The
    /// gameplay root is hidden and the death screen shown.
    /// </summary>
    public static void GoToDeath() {
        if(instance.bb.isPlaying)
            instance.bb.Stop();

        instance.petObj.SetActive(false);
        instance.poopObj.SetActive(false);
        instance.statusObj.SetActive(false);
        instance.gameplayObjsDir.SetActive(false);
        instance.deathObj.SetActive(true);
        currentState = MotherState.Death;
    }

    public static void GoToCredits() {
        instance.creditsObj.SetActive(true);
        instance.deathObj.SetActive(false);
    }

    /// <summary>
    /// ResetMother rebuilds the clock, events and pet, then StartNewEgg counts a new pet and sets
    /// Egg. The death and credits objects are left unchanged.
    /// </summary>
    public static void GameOver() {
        instance.petObj.SetActive(false);
        instance.eggObj.SetActive(true);
        instance.eggObj.GetComponent<SpriteRenderer>().enabled = true;
        ResetMother();
        StartNewEgg();
    }

    public static void AnnounceDay() {
        // Days are counted from 0, so a clock on day 0 shows "Day 1".
        int day = gameClock.days+1;
        instance.DayObj.GetComponent<Text>().text = "Day " + day; 
        instance.DayObj.SetActive(true);
    }

#region Pausing Functions
    private void OnApplicationFocus(bool hasFocus) {
        // Regaining focus anywhere but the start menu reloads scene 0. Static state such as
        // currentState and sPet outlives the reload, while the scene objects are rebuilt.
        if(hasFocus && currentState != MotherState.Start) {
            Debug.Log("Application focus");
            SceneManager.LoadScene(0);
        }
        //losing focus saves state
        if(!hasFocus) {
            Debug.Log("Application losing focus....");
            // Nothing is saved on the start menu or while still an egg. SaveGame stamps the
            // system time before it saves.
            if(currentState != MotherState.Start && currentState != MotherState.Egg) {
                Saving.SaveGame();
            }
        }
    }

    private void OnApplicationPause(bool pause) {
        if(pause) {
            Debug.Log("Application pause");
            // Mirrors the focus handler: pausing saves except on the start menu or while still an
            // egg, and resuming reloads scene 0.
            if(currentState != MotherState.Start && currentState != MotherState.Egg) {
                Saving.SaveGame();
            }
        }
        else if(!pause && currentState != MotherState.Start) {
            Debug.Log("Application resume");
            SceneManager.LoadScene(0);
        }
    }
    //This saves the game on exit
    private void OnApplicationQuit() {
        Debug.Log("Application quit");
        // The same Start and Egg exclusion applies, so an egg that has not hatched is never saved
        // on quit.
        if(currentState != MotherState.Start && currentState != MotherState.Egg) {
            Saving.SaveGame();
        } 
    }
#endregion
}


/// <summary>
/// A ScriptableObject asset that holds palette textures. The 16 passed to the list only reserves
/// capacity, and the list starts empty until it is filled in the asset.
/// </summary>
[CreateAssetMenu(fileName = "PaletteRef", menuName = "Ref/Palette Ref", order = 1)]
public class PaletteRefClass : ScriptableObject {
    public List<Texture> palettes = new List<Texture>(16);
}
