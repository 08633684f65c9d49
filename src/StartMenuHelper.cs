/*
 * Runs the start menu. On Start it shows the load button or the first-time button depending on
 * whether the save file exists, and applies the saved palette when it does. The other buttons
 * reset Mother and then start or load a pet. NextPalette cycles the camera palette and records
 * that the player changed it, so LoadPet keeps that choice over the saved one.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartMenuHelper : MonoBehaviour {

    public GameObject FirstTimeButton, LoadPetButton, NewPetButton, PaintButton;
    private PaletteSwapLookup cameraPaletteSwapper;
    private bool paletteSwapped = false;
    private const string VALMETIX_WEB_ADDRESS = "https://jaldevia.itch.io";

    public void WebsiteButton()
    {
        Application.OpenURL(VALMETIX_WEB_ADDRESS);
    }

    public void FirstTime(){
        Mother.ResetMother();
        Mother.StartNewEgg();
    }

    public void LoadPet(){
        // The palette picked in the menu is held here across ResetMother and LoadPet and
        // re-applied afterwards.
        int loadedPalette = 0;
        if (paletteSwapped){
            loadedPalette = Mother.currentPalette;
        }
        Mother.ResetMother();
        Mother.LoadPet();
        if (paletteSwapped){
            paletteSwapped = false;
            Mother.currentPalette = loadedPalette;
            cameraPaletteSwapper.LookupTexture = Mother.instance.paletteRef.palettes[loadedPalette];
        }
    }

    public void NewPet(){
        Mother.ResetMother();
        Mother.StartNewEgg();
    }

    public void NextPalette(){
        // The camera is looked up lazily because Start only finds it when a save exists.
        if (cameraPaletteSwapper == null){ cameraPaletteSwapper = GameObject.Find("Camera").GetComponent<PaletteSwapLookup>(); }

        Mother.currentPalette++;
        // Wraps past the last palette: with 4 palettes, index 3 becomes 4 and then 0.
        if(Mother.currentPalette >= Mother.instance.paletteRef.palettes.Count){
            Mother.currentPalette = 0;
        }
        cameraPaletteSwapper.LookupTexture = Mother.instance.paletteRef.palettes[Mother.currentPalette];
        paletteSwapped = true;
        PaintButton.GetComponent<Animator>().Play(0);
    }

	// Use this for initialization
	void Start () {
        // set the current state of the INSTANCE
        Mother.currentState = Mother.MotherState.Start;

        if(File.Exists(Path.Combine(Application.persistentDataPath, PPSerialization.FILE_NAME))){
            LoadPetButton.SetActive(true);
            FirstTimeButton.SetActive(false);
            if (cameraPaletteSwapper == null){ cameraPaletteSwapper = GameObject.Find("Camera").GetComponent<PaletteSwapLookup>(); }
            // CheckPalette also runs PlugIn, so Mother's static state is already filled from the
            // save here.
            Mother.currentPalette = PPSerialization.CheckPalette();
            cameraPaletteSwapper.LookupTexture = Mother.instance.paletteRef.palettes[Mother.currentPalette];
        } else {
            FirstTimeButton.SetActive(true);
            LoadPetButton.SetActive(false);
        }
    }
}
