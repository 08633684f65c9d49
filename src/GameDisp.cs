/*
 * Holds the handlers wired to the game's buttons, each of which forwards to a static Mother
 * method. It also keeps the discipline button's visibility in step with Mother.canDiscipline every
 * frame. Brush and discipline presses make their button bob for two seconds through SimpleBob.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameDisp : MonoBehaviour
{
    //control input flow unrelated to states
    public GameObject brushButton;
    public GameObject disciplineButton;

    public List<GameObject> playableUI = new List<GameObject>(16);

    void Update()
    {
        if(Mother.canDiscipline == true)
        {
            if (disciplineButton.activeSelf == false)
            {
                disciplineButton.SetActive(true); //sets visible and bobbing
            }
        }
        else
        {
            SimpleBob sb = disciplineButton.GetComponent<SimpleBob>();
            // The button is hidden only after its bob has stopped, so the two-second bob started
            // by DisciplineButton plays out even after discipline is no longer allowed.
            if (disciplineButton.activeSelf == true && sb.animate == false)
            {
                disciplineButton.SetActive(false); //sets hidden
            }
        }
    }

    public void StatusButton()
    {
        Mother.GoToStatus();
    }

    public void BrushButton()
    {
        Mother.BrushPet();
        brushButton.GetComponent<SimpleBob>().animate = true;
        StartCoroutine(DisableAnimate(2f, brushButton));

    }

    public void FeedButton()
    {
        Mother.GoToFeed();
    }

    public void FoodChoiceButton(int val)
    {
        // Food is given while the stomach is below Pet.MAX_STOMACH, or whenever the pet is ill
        // regardless of fullness; otherwise the menu closes back to waiting.
        if (Mother.sPet.getStomach() < Pet.MAX_STOMACH || Mother.sPet.illness)
            Mother.GiveFood(val);
        else
            Mother.GoToWait();
    }

    public void ToiletButton()
    {
        Mother.FlushToilet();
    }

    public void DisciplineButton()
    {
        Mother.DisciplinePet();
        disciplineButton.GetComponent<SimpleBob>().animate = true;
        StartCoroutine(DisableAnimate(2f, disciplineButton));
    }

    public void CardGameButton()
    {
        Mother.StartCardGame();
    }

    public void MusicButton()
    {
        Mother.ToggleMusic();
    }

    /// <summary>
    /// Turns the bob off after the delay; the button stays wherever the last toggle left it.
    /// </summary>
    IEnumerator DisableAnimate(float delay, GameObject target)
    {
        yield return new WaitForSeconds(delay);
        target.GetComponent<SimpleBob>().animate = false;
        yield return null;
    }

    public void DeathButton()
    {
        Mother.GoToCredits();
    }
}
