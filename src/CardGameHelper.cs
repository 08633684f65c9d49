/*
 * Runs a two-card guessing game. Enabling the object deals Life and Death to the left and right
 * cards at random and opens the Pick phase. PickCard accepts one choice, and a second later both
 * faces are shown and the pet gains or loses one point of happiness, with a sound and an
 * animation. Three seconds after that the cards turn face down again, the object deactivates
 * itself and Mother goes back to waiting, so the next enable deals afresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CardGameHelper : MonoBehaviour
{
    public enum GamePhase
    {
        Deal,
        Pick,
        Reveal,
        Results
    }

    public GamePhase currentPhase;

    public Sprite[] cardImages;
    public enum CardIndex
    {
        Death,
        Life,
        Back
    }

    private int cardLeft;
    /// <summary>
    /// Both hold CardIndex values and are used to index cardImages; Deal overwrites them on every
    /// deal.
    /// </summary>
    private int cardRight = 1;

    /// <summary>
    /// 0 picks the left card and 1 the right; any other value produces neither a win nor a loss.
    /// </summary>
    private int playerPick;

	

	void OnEnable ()
    {
	    Deal();
	}

    void Deal()
    {
        //flip a coin for Card Left
        var flip = Random.Range(0, 101);
       
        // flip runs from 0 to 100 inclusive, so Life goes on the left for 50 of the 101 outcomes.
        if(flip < 50)
        {
            cardLeft = (int)CardIndex.Life;
            cardRight = (int)CardIndex.Death;
        }
        else
        {
            cardLeft = (int)CardIndex.Death;
            cardRight = (int)CardIndex.Life;
        }

        currentPhase = GamePhase.Pick;
    }

    public void PickCard(int val)
    {
        // Clicks outside the Pick phase are ignored, so the choice cannot change while the cards
        // are being revealed.
        if(currentPhase == GamePhase.Pick)
        {
            playerPick = val;
            Reveal();
            currentPhase = GamePhase.Reveal;

        }
    }

    void Reveal()
    {
       StartCoroutine(SetCardSprites(1f));
    }
    

    IEnumerator SetCardSprites(float delay)
    {
        yield return new WaitForSeconds(delay);

        Image leftImg = transform.Find("LeftCard").GetComponent<Image>();
        leftImg.sprite = cardImages[cardLeft];

        Image rightImg = transform.Find("RightCard").GetComponent<Image>();
        rightImg.sprite = cardImages[cardRight];
        currentPhase = GamePhase.Results;
        Results();

        yield return null;
    }

    void Results()
    {
        // Hides the first child of whichever card holds Death; ClearCardGame turns both back on.
        if(cardLeft == (int)CardIndex.Life)
            transform.Find("RightCard").GetChild(0).gameObject.SetActive(false);
        else transform.Find("LeftCard").GetChild(0).gameObject.SetActive(false);

        if (playerPick == 0)
        {
           
            if (cardLeft == (int)CardIndex.Life)
            {
                Win();
            }
            else
            {
                Lose();
            }
        }
        else if (playerPick == 1)
        {
           
            if (cardRight == (int)CardIndex.Life)
            {
                //win
                Win();
            }
            else
            {
                Lose();
            }
        }

        StartCoroutine(ClearCardGame(3f));
    }

   IEnumerator ClearCardGame(float delay)
    {
        yield return new WaitForSeconds(delay);

        Image leftImg = transform.Find("LeftCard").GetComponent<Image>();
        leftImg.sprite = cardImages[(int)CardIndex.Back];

        Image rightImg = transform.Find("RightCard").GetComponent<Image>();
        rightImg.sprite = cardImages[(int)CardIndex.Back];

        transform.gameObject.SetActive(false);
        // The children are re-enabled so that both cards look unplayed on the next deal.
        transform.Find("LeftCard").GetChild(0).gameObject.SetActive(true);
        transform.Find("RightCard").GetChild(0).gameObject.SetActive(true);

        Mother.GoToWait();
        yield return null;
    }

    void Win()
    {
        //play win sound
        Mother.instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Win));
        //show happy animation
        Mother.instance.petObj.GetComponent<PetVis>().SetAnim("Happy");
        // Happiness rises only while it is below Pet.MAX_HAPPINESS, so a win never pushes it past
        // the cap.
        var hap = Mother.sPet.getHappiness();
        //increment happiness
        if (hap < Pet.MAX_HAPPINESS)
        {
            hap++;
            Mother.sPet.setHappiness(hap);
        }

    }

    void Lose()
    {
        //lose animation
        Mother.instance.petObj.GetComponent<PetVis>().SetAnim("Sad");
        //play lose sound
        Mother.instance.bb.PlayOneShot(Boombox.GetSample((int)Boombox.SampleRef.Lose));

        // Like Win, this adjusts happiness by one step only within range, so it never drops below
        // zero.
        var hap = Mother.sPet.getHappiness();

        //decrement happiness
        if (hap > 0)
        {
            hap--;
            Mother.sPet.setHappiness(hap);
        }
    }
}
