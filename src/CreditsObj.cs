/*
 * Plays the credits scroll when enabled and, 31 seconds later, erases the save data and reloads
 * the first scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CreditsObj : MonoBehaviour
{
    //animation to display credits and reset the game

    Animator anim;
    void OnEnable ()
    {
        // Caches the Animator on the first enable.
        if (!anim)
            anim = GetComponent<Animator>();

        anim.SetTrigger("Scroll");
        StartCoroutine(ResetAfterCredits());
    }

    IEnumerator ResetAfterCredits()
    {
        yield return new WaitForSeconds(31);
        PPSerialization.ClearSaveData();
        SceneManager.LoadScene(0); //main scene
        yield return null;
    }
}
