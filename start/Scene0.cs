// Scene 0, built in code as the engine would load it: the game's objects, their components and
// inspector references, with blank placeholders for art and sound.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene0
{
    /// <summary>
    /// RegisterScene has to come first, because the load looks the builder up by index. Outside a
    /// frame the load runs at once and destroys whatever root objects already exist, so the tests
    /// can call this again to restart from a fresh scene 0. Inside a click or frame, the load waits
    /// until that ends.
    /// </summary>
    public static void Load()
    {
        SceneManager.RegisterScene(0, Build);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Runs while the host is loading, so no component gets Awake or OnEnable until every reference
    /// below is set. Only then do the objects created shown receive their messages and Start.
    /// </summary>
    static void Build()
    {
        New("Camera").AddComponent<PaletteSwapLookup>();

        GameObject motherObj = New("Mother");
        Mother mother = motherObj.AddComponent<Mother>();
        mother.bb = motherObj.AddComponent<AudioSource>();
        Boombox boombox = motherObj.AddComponent<Boombox>();
        // One clip per SampleRef member, in the order of the enum's values, each named after its
        // member; a hunger sound therefore shows up as a one-shot named "Hunger".
        boombox.sampleBank = Enum.GetNames(typeof(Boombox.SampleRef)).Select(n => new AudioClip { name = n }).ToArray();
        boombox.playlist = Blanks<AudioClip>("Track", 3);
        mother.emitter = New("Sparkles", motherObj).AddComponent<ParticleSystem>();
        mother.petRef = ScriptableObject.CreateInstance<PetRefClass>();
        GameObject prefabs = New("Prefabs", null, false);
        // Pet 0 to Pet 31 sit under a hidden parent, so none is shown or started. The list index
        // is the appearance number, and copies come out named like "Pet 2(Clone)".
        for (int appearance = 0; appearance < 32; appearance++)
            mother.petRef.pets.Add(With<Animator>(New("Pet " + appearance, prefabs)));
        mother.paletteRef = ScriptableObject.CreateInstance<PaletteRefClass>();
        // Palette 1 to Palette 4, so index 0 is "Palette 1" and currentPalette 2 selects "Palette
        // 3".
        mother.paletteRef.palettes.AddRange(Blanks<Texture>("Palette", 4));

        GameObject menu = New("StartMenu");
        StartMenuHelper helper = menu.AddComponent<StartMenuHelper>();
        // Each handler is bound to this helper instance, and a click finds the button by its
        // object name.
        helper.FirstTimeButton = Button("FirstTime", menu, helper.FirstTime);
        helper.LoadPetButton = Button("LoadPet", menu, helper.LoadPet);
        // The LoadPet button's own Text, which starts with the original loading text and is later
        // rewritten by Mother.
        mother.LoadingButtonText = helper.LoadPetButton.AddComponent<Text>();
        mother.LoadingButtonText.text = Mother.ORIG_LOAD_TEXT;
        helper.NewPetButton = Button("NewPet", menu, helper.NewPet);
        helper.PaintButton = With<Animator>(Button("Paint", menu, helper.NextPalette));
        Button("Website", menu, helper.WebsiteButton);
        mother.startMenuDir = menu;

        GameObject gameplay = New("Gameplay", null, false);
        GameDisp disp = gameplay.AddComponent<GameDisp>();
        Button("Status", gameplay, disp.StatusButton);
        disp.brushButton = Bobbing(Button("Brush", gameplay, disp.BrushButton), false);
        Button("Feed", gameplay, disp.FeedButton);
        Button("Toilet", gameplay, disp.ToiletButton);
        disp.disciplineButton = Bobbing(Button("Discipline", gameplay, disp.DisciplineButton), true);
        // activeSelf stays false, so showing Gameplay later still leaves this button hidden.
        disp.disciplineButton.SetActive(false);
        Button("Cards", gameplay, disp.CardGameButton);
        Button("Music", gameplay, disp.MusicButton);
        mother.alertObj = New("Alert", gameplay, false);
        Picture(mother.alertObj, "Alert");
        mother.alertObj.AddComponent<SimpleFlicker>().flickerLength = 0.5f;
        mother.illObj = New("Ill", gameplay, false);
        SimpleToggle toggle = mother.illObj.AddComponent<SimpleToggle>();
        // The Image starts on "Ill 1"; "Ill 2" is attached to no object and is only the toggle's
        // second sprite.
        toggle.sprite1 = Picture(mother.illObj, "Ill 1").sprite;
        toggle.sprite2 = new Sprite { name = "Ill 2" };
        toggle.length = 0.5f;
        mother.gameplayObjsDir = gameplay;

        mother.eggObj = With<Animator>(New("Egg", null, false));
        mother.eggObj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Egg" };
        mother.petObj = With<PetVis>(New("Pet", null, false));
        mother.poopObj = With<SpriteRenderer>(New("Poop", null, false));
        mother.poopObj.AddComponent<PoopObj>().poopSprites = Blanks<Sprite>("Poop", 5);

        mother.statusObj = New("StatusScreen", null, false);
        StatusHelper status = mother.statusObj.AddComponent<StatusHelper>();
        // Values starts hidden and Bars shown; the Toggle button swaps the two.
        status.values = New("Values", mother.statusObj, false).AddComponent<Text>();
        status.fillBarDir = New("Bars", mother.statusObj);
        foreach (string bar in new[] { "StomachBar", "HappinessBar", "DisciplineBar" })
            With<FillBar>(With<Image>(New(bar, status.fillBarDir)));
        Button("Toggle", mother.statusObj, status.ToggleButton);

        mother.feedObj = New("FeedScreen", null, false);
        // The number is how much the choice feeds: after a hatch the stomach is 2, and a Meal
        // raises it to 5.
        Button("Snack", mother.feedObj, () => disp.FoodChoiceButton(1));
        Button("Meal", mother.feedObj, () => disp.FoodChoiceButton(3));

        mother.cardGameObj = New("CardGame", null, false);
        CardGameHelper cards = mother.cardGameObj.AddComponent<CardGameHelper>();
        cards.cardImages = Enum.GetNames(typeof(CardGameHelper.CardIndex)).Select(n => new Sprite { name = n + " card" }).ToArray();
        foreach (string card in new[] { "LeftCard", "RightCard" })
        {
            // Declared inside the loop body, so each card's lambda keeps its own pick: 0 for
            // LeftCard, 1 for RightCard.
            int pick = card == "LeftCard" ? 0 : 1;
            GameObject cardObj = Button(card, mother.cardGameObj, () => cards.PickCard(pick));
            // The enum value cast to int indexes the array built from the names in value order, so
            // both cards start on "Back card".
            cardObj.AddComponent<Image>().sprite = cards.cardImages[(int)CardGameHelper.CardIndex.Back];
            New("Glow", cardObj);
        }

        mother.DayObj = With<Text>(New("Day", null, false));
        mother.DayObj.AddComponent<DayObj>().fuse = 3;
        mother.deathObj = Button("Credits", null, disp.DeathButton);
        mother.deathObj.SetActive(false);
        mother.creditsObj = With<CreditsObj>(With<Animator>(New("CreditsRoll", null, false)));
        // The MusicOff object is shown, but its Image starts disabled; the music button toggles
        // the Image, not the object.
        mother.musicOverlay = Picture(New("MusicOff"), "Music off");
        mother.musicOverlay.enabled = false;
        With<Text>(New("Info", With<DebugPanel>(New("Debug"))));

        // The first track starts during the build, so the first press of Music stops it.
        mother.bb.clip = boombox.playlist[0];
        mother.bb.Play();
    }

    static GameObject New(string name, GameObject parent = null, bool shown = true)
    {
        GameObject obj = new GameObject(name);
        // Uses Object's bool conversion, so a null or destroyed parent leaves the object at the
        // root.
        obj.transform.parent = parent ? parent.transform : null;
        obj.SetActive(shown);
        return obj;
    }

    /// <summary>
    /// Returns the object rather than the component, so calls can nest and chain.
    /// </summary>
    static GameObject With<T>(GameObject obj) where T : Component, new()
    {
        obj.AddComponent<T>();
        return obj;
    }

    static GameObject Button(string name, GameObject parent, Action onClick)
    {
        GameObject obj = New(name, parent);
        obj.AddComponent<Button>().onClick = onClick;
        return obj;
    }

    static GameObject Bobbing(GameObject button, bool animateOnStart)
    {
        // SimpleBob moves this RectTransform's anchoredPosition.
        button.AddComponent<RectTransform>();
        SimpleBob bob = button.AddComponent<SimpleBob>();
        bob.bobLength = 0.5f;
        bob.bobPadding = 0.25f;
        bob.animateOnStart = animateOnStart;
        return button;
    }

    static Image Picture(GameObject obj, string sprite)
    {
        Image image = obj.AddComponent<Image>();
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        // Names count from 1: a count of 3 gives "Track 1", "Track 2", "Track 3".
        return Enumerable.Range(1, count).Select(i => new T { name = name + " " + i }).ToArray();
    }
}
